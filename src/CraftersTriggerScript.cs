/*
 * Trigger volume that tells Crafters about the player: entering sends the go target with false,
 * and leaving sends the flee target with true.
 */
using UnityEngine;

public class CraftersTriggerScript : MonoBehaviour
{
    public Transform goTarget;
    public Transform fleeTarget;
    public CraftersScript crafters;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            crafters.GiveLocation(goTarget.position, false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            crafters.GiveLocation(fleeTarget.position, true);
        }

    }
}
