using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The teacher, on "Baldi". He heads for what he hears unless deafened, his NavMeshAgent runs at
/// speed (which the feeding scripts change), and he stands still while NoriStop is set.
/// </summary>
public class BaldiScript : MonoBehaviour
{
    public float speed;
    public float baldiAnger;
    public float baldiTempAnger;
    public float antiHearingTime;
    public float Talked;
    public float FoodCounter;
    public float Eating;
    public float LemonBerry;
    public float LemonTimer;
    public float BaldiSoda;
    public bool GivenFood;
    public bool NoriStop;
    public AudioSource FOOD;
    public AudioClip Meat1;
    public AudioClip Meat2;
    public AudioClip Meat3;
    public AudioClip Meat4;
    public AudioClip Regret;
    public AudioClip DIE;

    private NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (antiHearingTime > 0f)
        {
            antiHearingTime = Mathf.Max(0f, antiHearingTime - Time.deltaTime);
        }
        if (LemonTimer > 0f)
        {
            LemonTimer -= Time.deltaTime;
            if (LemonTimer <= 0f)
            {
                LemonTimer = 0f;
                LemonBerry = 0f;
            }
        }
        agent.speed = speed;
        agent.isStopped = NoriStop;
    }

    public void Hear(Vector3 soundLocation, float priority)
    {
        if (antiHearingTime <= 0f)
        {
            agent.SetDestination(soundLocation);
        }
    }

    public void ActivateAntiHearing(float t)
    {
        antiHearingTime = t;
    }
}
