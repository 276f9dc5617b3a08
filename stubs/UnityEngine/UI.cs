// A stand-in for the Unity engine: UnityEvent, the uGUI components, the EventSystem and TextMeshPro's text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyPersistent();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        internal override UnityEventBase CopyPersistent()
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType(), true);
            e.calls = new List<UnityAction>(calls);
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
        internal override UnityEventBase CopyPersistent()
        {
            var e = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            e.calls = new List<UnityAction<T0>>(calls);
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour, IRectComponent
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Reads the scene for any EventSystem on every access, unlike Unity, where current is the
        /// enabled system that registered itself as current.
        /// </summary>
        public static EventSystem current => FindObjectOfType<EventSystem>();

        // Whether the mouse is over a graphic that takes pointer events.
        public bool IsPointerOverGameObject()
        {
            Vector2 m = Input.mousePosition;
            // Any active, enabled raycast-target graphic whose screen rectangle holds the mouse
            // counts here, with no canvas, raycaster or sorting involved, unlike Unity, which asks
            // the current event system's raycasters.
            return FindObjectsOfType<UI.Graphic>().Any(g => g.isActiveAndEnabled && g.raycastTarget && g.BlocksRaycasts() && g.ScreenRect().Contains(m));
        }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour, IRectComponent
    {
        public RenderMode renderMode;
        // A root canvas on the screen covers it, centred.
        internal override void EngineAwake()
        {
            if (transform.parent != null || renderMode == RenderMode.WorldSpace) return;
            var rt = (RectTransform)transform;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public class CanvasGroup : Behaviour, IRectComponent
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float a) => alpha = a;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        // A cross-fade runs from where it starts to its target over its duration.
        float fadeFrom = 1f, fadeTo = 1f, fadeDuration;
        double fadeStart;
        bool fadeUnscaled;

        public float CurrentAlpha()
        {
            if (fadeDuration <= 0) return fadeTo;
            double now = fadeUnscaled ? Time.unscaledTimeD : Time.timeD;
            return Mathf.Lerp(fadeFrom, fadeTo, (float)((now - fadeStart) / fadeDuration));
        }
        public CanvasRenderer canvasRenderer
        {
            // Adds the renderer on first read and pushes the cross-fade's alpha, worked out from
            // the clock, into it on each read; in Unity the renderer is required up front and the
            // fade's alpha is driven each frame by a tween instead.
            get { var cr = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); cr.SetAlpha(CurrentAlpha()); return cr; }
        }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = CurrentAlpha(); fadeTo = alpha; fadeDuration = duration; fadeUnscaled = ignoreTimeScale;
            fadeStart = ignoreTimeScale ? Time.unscaledTimeD : Time.timeD;
        }

        internal bool BlocksRaycasts()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
            }
            return true;
        }
        // Where the graphic stands on the screen: its position, its size and its pivot.
        internal Rect ScreenRect()
        {
            var rt = rectTransform;
            Vector3 p = rt.position, s = rt.lossyScale;
            Vector2 size = new Vector2(rt.sizeDelta.x * s.x, rt.sizeDelta.y * s.y);
            return new Rect(p.x - size.x * rt.pivot.x, p.y - size.y * rt.pivot.y, size.x, size.y);
        }
    }


    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite, overrideSprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => (targetGraphic ?? GetComponent<Graphic>()) as Image; set => targetGraphic = value; }
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return true;
        }

        // What the event system does around a pointer or keyboard event: a listener that throws is logged, and the game goes on.
        internal static void Handle(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // What a pointer click does: only an active, interactable button acts.
        internal bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            Handle(onClick.Invoke);
            return true;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1f, current;
        bool whole;
        public float minValue { get => min; set { min = value; Set(current, true); } }
        public float maxValue { get => max; set { max = value; Set(current, true); } }
        public bool wholeNumbers { get => whole; set { whole = value; Set(current, true); } }
        public float value { get => current; set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, min, max);
            if (whole) v = Mathf.Round(v);
            if (v == current) return;
            current = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        public Text textComponent;
        string current = "";
        public bool isFocused { get; private set; }
        public string text
        {
            get => current;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == current) return;
                current = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        // What typing does: the field takes the text and ends its edit.
        internal void Type(string typed)
        {
            isFocused = true;
            Handle(() => text = typed);
            isFocused = false;
            Handle(() => onEndEdit.Invoke(current));
        }
    }

}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace TMPro
{

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
    public class TextMeshProUGUI : TMP_Text { }
}
