using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera m_Camera;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Captured once in Start. Color changes made elsewhere later are overwritten every frame.
    /// </summary>
    private Color originalColor; // لحفظ اللون الأصلي

    void Start()
    {
        // جلب الكاميرا الرئيسية (تأكد من وجود كاميرا في المشهد)
        m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        
        // الحصول على مكون SpriteRenderer
        spriteRenderer = GetComponent<SpriteRenderer>();
        
        // حفظ اللون الأصلي
        originalColor = spriteRenderer.color;
    }

    void LateUpdate()
    {
        Vector3 directionToTarget = m_Camera.transform.position - transform.position;
        // Flattening the direction keeps the sprite upright, so it only turns around the vertical
        // axis.
        directionToTarget.y = 0; // Ignore vertical component
    
        // Invert the direction vector
        directionToTarget = -directionToTarget;
    
        Quaternion lookAtRotation = Quaternion.LookRotation(directionToTarget);
    
        // Only the yaw is replaced. The existing x and z tilt stay as set.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, lookAtRotation.eulerAngles.y, transform.rotation.eulerAngles.z);

        // تطبيق تأثير الضباب على الصورة على أساس المسافة
        ApplyFog();
    }

    void ApplyFog()
    {
        if (RenderSettings.fog)
        {
            Color fogColor = RenderSettings.fogColor;
            float fogDensity = RenderSettings.fogDensity;

            // حساب المسافة بين الكاميرا والصورة
            float distance = Vector3.Distance(m_Camera.transform.position, transform.position);

            // حساب عامل الضباب
            float fogFactor = 0.0f;

            // تحديد نوع الضباب بناءً على RenderSettings.fogMode
            if (RenderSettings.fogMode == FogMode.Exponential)
            {
                // الضباب الأسّي
                fogFactor = 1.0f - Mathf.Exp(-fogDensity * distance);
            }
            else if (RenderSettings.fogMode == FogMode.ExponentialSquared)
            {
                // الضباب الأسّي التربيعي
                fogFactor = 1.0f - Mathf.Exp(-(fogDensity * distance) * (fogDensity * distance));
            }
            else if (RenderSettings.fogMode == FogMode.Linear)
            {
                // الضباب الخطي
                fogFactor = Mathf.Clamp01((distance - RenderSettings.fogStartDistance) / (RenderSettings.fogEndDistance - RenderSettings.fogStartDistance));
            }

            // تغيير لون الصورة بناءً على عامل الضباب
            Color blendedColor = Color.Lerp(originalColor, fogColor, fogFactor);
            spriteRenderer.color = blendedColor;
        }
        else
        {
            spriteRenderer.color = originalColor;
        }
    }
}
