using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Crafters goes wherever its trigger sends it.
/// </summary>
public class CraftersScript : MonoBehaviour
{
    private NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    public void GiveLocation(Vector3 location, bool flee)
    {
        agent.SetDestination(location);
    }
}
