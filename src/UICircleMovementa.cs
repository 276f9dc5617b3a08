/*
 * Moves every active RectTransform found at Start to the same point on a circle of the given
 * radius around its anchor, advancing speed radians per second.
 */
using UnityEngine;

public class UICircleMovementa : MonoBehaviour
{
    private float angle;
    private RectTransform[] uiElements;
    public float radius = 5f;
    public float speed = 1f;

    void Start()
    {
        // Elements created after Start are not moved.
        uiElements = FindObjectsOfType<RectTransform>();
    }

    void Update()
    {
        angle += speed * Time.deltaTime;
        float x = Mathf.Cos(angle) * radius;
        float y = Mathf.Sin(angle) * radius;
        foreach (RectTransform element in uiElements)
        {
            if (element.gameObject.activeInHierarchy)
            {
                element.anchoredPosition = new Vector2(x, y);
            }
        }
    }
}
