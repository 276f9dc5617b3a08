/*
 * Each frame, places this object three units from "first" along its forward direction, rounded to
 * whole steps on x and z. A forward of (0.7, 0, 0.7) rounds to (1, 0, 1), giving an offset of (3,
 * 0, 3).
 */
using UnityEngine;

public class DebugFirstPrizeScript : MonoBehaviour
{
    public Transform player;
    public Transform first;

    void Start()
    {

    }

    void Update()
    {
        transform.position = first.position + new Vector3(Mathf.RoundToInt(first.forward.x), 0, Mathf.RoundToInt(first.forward.z)) * 3;
    }
}
