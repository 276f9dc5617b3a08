/*
 * Runs a press-to-fill meter. While ps.sweeping is true, it shows SweepSpace and each fresh Jump
 * press adds 0.5 to Space, while Space drains at 2 per second. Once Space passes 3, it sets
 * ps.Sweeper to 3 and ends sweeping.
 */
using UnityEngine;
using UnityEngine.UI;

public class SweepScript1 : MonoBehaviour
{

    public PlayerScript ps;
    public GameObject SweepSpace;
    /// <summary>
    /// Jump must return to zero between presses, so holding it adds only once.
    /// </summary>
    bool jumpKeyReleased = true;
    public float Space;

	public Slider spaceSlider;

	// Use this for initialization
	void Start()
    {

        SweepSpace.SetActive(false);
		spaceSlider.value = Space;
	}
	
	// Update is called once per frame
	void Update()
    {
		if (Space > 0) { Space -= 2 * Time.deltaTime; }

		if (ps.sweeping)
        {
            SweepSpace.SetActive(true);
			if (Input.GetAxis("Jump") > 0 && jumpKeyReleased)
			{
				Space += 0.5f;
				jumpKeyReleased = false;
			}
			else if (Input.GetAxis("Jump") <= 0)
			{
				jumpKeyReleased = true;
			}

            if(Space > 3)
            {
                ps.Sweeper = 3;
                ps.sweeping = false;

            }
		}

        else if (!ps.sweeping)
            SweepSpace.SetActive(false);

        spaceSlider.value = Space;
    }
}
