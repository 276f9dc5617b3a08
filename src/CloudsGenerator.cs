/*
 * Scatters cloud prefabs at startup over rows of randomly spaced points between StartPos and
 * EndPos, keeping only points where the height map's green channel is at least 0.75. Kept clouds
 * become children of this object, which then drifts backward every frame.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CloudsGenerator : MonoBehaviour
{
    public float Density = 2;
    public Texture2D HeightMap;
    public GameObject[] Prefabs = new GameObject[0];
    public Vector3 StartPos = Vector3.zero;
    public Vector3 EndPos = new Vector3(100, 0, 100);

    void Start()
    {
        var Count = 0;
        var curPos = StartPos;
        while (curPos.z < EndPos.z)
        {
            // Each row advances by a random step from half to one-and-a-half times Density; with
            // Density 2 that is 1 to 3 units.
            curPos.z += Random.Range(Density / 2, Density * 1.5f);
            curPos.x = StartPos.x;
            while (curPos.x < EndPos.x)
            {
                curPos.x += Random.Range(Density / 5, Density * 5);
                // Converts a position to a pixel by its share of the span; for example, x = 50
                // over a span of 100 on a 256-wide map gives px 128.
                int px = (int)(HeightMap.width * curPos.x / (EndPos - StartPos).x);
                int py = (int)(HeightMap.height * curPos.z / (EndPos - StartPos).z);

                var treshold = HeightMap.GetPixel(px, py).g;
                if (treshold < 0.75f)
                    continue;
                var noise = HeightMap.GetPixel(px, py).g * 46 - 30;
                var scale = HeightMap.GetPixel(px, py).b * 40;
                // The width is the blue channel times 200; for example, blue 0.5 gives a scale of
                // 100.
                scale *= 5;

                curPos.y = 150;
                var prefabIndex = Random.Range(0, Prefabs.Length);
                Count++;
                var cloud = Instantiate(Prefabs[prefabIndex], curPos, Quaternion.identity);

                cloud.transform.localScale = new Vector3(scale, 10, scale);
                // Parenting lets the movement in Update carry every cloud along.
                cloud.transform.parent = transform;


            }
        }
        Debug.Log(Count);
    }

    void Update()
    {
        // The whole cloud field moves 100 units per second along negative z.
        transform.position += Vector3.back * Time.deltaTime * 100;
    }
}
