using UnityEngine;

/// <summary>
/// The wander target: its object moves to a random point of the scene's lists when a character
/// asks for a new place to go; the ambience, when set, may then play a sound there.
/// </summary>
public class AILocationSelectorScript : MonoBehaviour
{
    public Transform[] newLocation;
    public Transform[] hallwayLocation;
    public AmbienceScript ambience;

    public void GetNewTarget()
    {
        transform.position = newLocation[Random.Range(0, newLocation.Length)].position;
        if (ambience != null)
        {
            ambience.PlayAudio();
        }
    }

    public void GetNewTargetHallway()
    {
        transform.position = hallwayLocation[Random.Range(0, hallwayLocation.Length)].position;
        if (ambience != null)
        {
            ambience.PlayAudio();
        }
    }
}
