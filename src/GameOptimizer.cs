using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies quality, shadow, texture filtering, light range and optional colour reduction once at
/// start. It also keeps five slider values in PlayerPrefs, and P shows or hides the "Settings"
/// object.
/// </summary>
public class GameOptimizer : MonoBehaviour
{
    [Header("Quality Settings")]
    [Range(0, 5)] // Assuming 0 = lowest, 5 = highest
    public int qualityLevel = 2;

    [Header("Shadow Settings")]
    [Range(0, 200)]
    public float shadowDistance = 50f;   // Max shadow draw distance (meters).

    [Header("Anisotropic Filtering")]
    [Range(1, 16)]
    public int anisoLevel = 1;          // 1 = no aniso, up to 16 for max detail.

    [Header("Light Source Settings")]
    [Range(0, 100)]
    public float lightSourceDistance = 20f; // Limits how far Lights can shine.

    [Header("Color Settings")]
    public bool reduceColors;            // If true, do color-quantize hack on textures.
    [Range(30, 256)]
    public int colorCount = 256;         // Palette size if reduceColors = true.
    
    private Slider gra1;
    private Slider gra2;
    private Slider gra3;
    private Slider gra4;
    private Slider gra5;
    GameObject settings;
    void Start()
    {
        // Sliders are found by exact GameObject name, and GameObject.Find only returns active
        // objects, so each "GraN" object must be active when Start runs.
        gra1 = GameObject.Find("Gra1").GetComponent<Slider>();
        gra2 = GameObject.Find("Gra2").GetComponent<Slider>();
        gra3 = GameObject.Find("Gra3").GetComponent<Slider>();
        gra4 = GameObject.Find("Gra4").GetComponent<Slider>();
        gra5 = GameObject.Find("Gra5").GetComponent<Slider>();
        // The current slider value is the fallback, so the scene value stands until a value has
        // been saved.
        gra1.value = PlayerPrefs.GetFloat("Gra1", gra1.value);
        gra2.value = PlayerPrefs.GetFloat("Gra2", gra2.value);
        gra3.value = PlayerPrefs.GetFloat("Gra3", gra3.value);
        gra4.value = PlayerPrefs.GetFloat("Gra4", gra4.value);
        gra5.value = PlayerPrefs.GetFloat("Gra5", gra5.value);
        // Only the first run, with no "FirstLaunch" key, forces quality level 0; later runs use
        // the inspector value.
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            PlayerPrefs.SetInt("FirstLaunch", 1);
            qualityLevel = 0;
        }

        // If this is null, P only logs a warning.
        settings = GameObject.Find("Settings");
        ApplySettings();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            ToggleSettings();
        }
    }

    void OnApplicationQuit()
    {
        // Slider values are written only here, on quit.
        PlayerPrefs.SetFloat("Gra1", gra1.value);
        PlayerPrefs.SetFloat("Gra2", gra2.value);
        PlayerPrefs.SetFloat("Gra3", gra3.value);
        PlayerPrefs.SetFloat("Gra4", gra4.value);
        PlayerPrefs.SetFloat("Gra5", gra5.value);
    }

    public void ApplySettings()
    {
        // 1) Apply quality level.
        QualitySettings.SetQualityLevel(qualityLevel, true);

        // 2) Shadows
        QualitySettings.shadowDistance = shadowDistance;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;

        // 3) Anisotropic Filtering.
        // Only works if QualitySettings.anisotropicFiltering = Enable or ForceEnable
        Texture[] allTextures = Resources.FindObjectsOfTypeAll<Texture>();

        foreach (Texture tex in allTextures)
        {
            // Both sides must exceed 300 px; a 300x512 texture keeps its own anisoLevel.
            if (tex.width > 300 && tex.height > 300)
                tex.anisoLevel = anisoLevel;
        }

        // 4) Light Source Distance - e.g., reduce each Light's range
        // This is a simple approach to lower lighting overhead.
        Light[] allLights = FindObjectsOfType<Light>();
        foreach (Light l in allLights)
        {
            // Every light gets the same range whatever its type; range has no effect on
            // directional lights.
            l.range = lightSourceDistance;
        }

        // 5) Color Reduction (super-crude example).
        //    If reduceColors == true, we quantize colors in all Renderers' materials.
        if (reduceColors)
        {
            ReduceColors();
        }

        Debug.Log("Game settings optimized!");
    }

    // Example approach for color reduction. 
    private void ReduceColors()
    {
        // Generate a “palette” of colorCount colors (in a very simple uniform way).
        // In real scenarios, you can do more sophisticated nearest-color lookup
        // or existing fancy color quantization techniques.
        List<Color> palette = GeneratePalette(colorCount);

        // Retrieve all enabled Materials in the scene
        Renderer[] allRenderers = FindObjectsOfType<Renderer>();
        foreach (Renderer r in allRenderers)
        {
            // Reading r.materials gives this renderer its own material instances, so other
            // renderers sharing a material are changed separately.
            foreach (Material m in r.materials)
            {
                if (m.mainTexture != null)
                {
                    // This is extremely simplistic. 
                    // We copy the texture data, transform each pixel color to the nearest palette color,
                    // then apply the new texture.
                    Texture2D tex = m.mainTexture as Texture2D;
                    if (tex != null)
                    {
                        // GetPixel needs a CPU-readable source texture, or it throws.
                        Texture2D newTex = new Texture2D(tex.width, tex.height);
                        for (int y = 0; y < tex.height; y++)
                        {
                            for (int x = 0; x < tex.width; x++)
                            {
                                // Cost is width*height*colorCount distance checks: 512x512 at 256
                                // colours is about 67 million per texture.
                                Color oldColor = tex.GetPixel(x, y);
                                Color newColor = FindClosestColor(oldColor, palette);
                                newTex.SetPixel(x, y, newColor);
                            }
                        }
                        newTex.Apply();
                        Destroy(tex); // optional - clean up original
                        m.mainTexture = newTex;
                    }
                }
            }
        }
    }

    private List<Color> GeneratePalette(int count)
    {
        List<Color> p = new List<Color>();
        for (int i = 0; i < count; i++)
        {
            // Simple hue variation across the color space.
            float hue = (float)i / count;
            Color c = Color.HSVToRGB(hue, 1f, 1f);
            p.Add(c);
        }
        return p;
    }
    
    private Color FindClosestColor(Color original, List<Color> palette)
    {
        // Very basic distance check
        Color best = palette[0];
        float dist = Vector3.Distance(
            new Vector3(original.r, original.g, original.b),
            new Vector3(best.r, best.g, best.b)
        );
        
        foreach (Color c in palette)
        {
            float d = Vector3.Distance(
                new Vector3(original.r, original.g, original.b),
                new Vector3(c.r,       c.g,       c.b)
            );
            // Strict less-than keeps the earlier palette entry on ties.
            if (d < dist)
            {
                dist = d;
                best = c;
            }
        }
        return best;
    }

    private void ToggleSettings()
    {
        if (settings != null)
        {
            settings.SetActive(!settings.activeSelf);
            Debug.Log("Settings toggled: " + settings.activeSelf);
        }
        else
        {
            Debug.LogWarning("Settings GameObject not found!");
        }
    }
}
