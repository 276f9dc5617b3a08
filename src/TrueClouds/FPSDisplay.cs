/*
 * Shows the latest frame's unscaled time in milliseconds, with the matching frame rate, in a label
 * at the top-left.
 */
using UnityEngine;

namespace TrueClouds
{
    public class FPSDisplay : MonoBehaviour
    {
        private string _text;
        private System.Diagnostics.Stopwatch _stopwatch;
        private float _delta;

        // Update is called once per frame
        void Update()
        {

            // A lerp factor of 1 returns the new delta unchanged; for example, 0.02 s shows as
            // 20.0 ms (50 fps).
            _delta = Mathf.Lerp(_delta, Time.unscaledDeltaTime, 1f);
            var fps = 1f / _delta;
            _text = string.Format("{0:0.0} ms ({1:0.} fps)", _delta * 1000, fps);

        }

        void OnGUI()
        {
            GUILayout.BeginArea(new Rect(10f, 10f, 300, 20f));
            GUILayout.Label(_text);
            GUILayout.EndArea();
        }
    }
}
