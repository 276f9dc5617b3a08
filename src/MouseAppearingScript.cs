/*
 * Casts a ray from the centre of the main camera's view every frame. From the tag of the first
 * collider hit and its distance to playerTransform, it turns the interact and mouse cursor objects
 * on or off and sets the WoodenBars and LBSS values. The cursor branches are tested in order and
 * only the first match runs; both cursors are turned off only when none matches, including when
 * the ray hits nothing.
 */
using UnityEngine;

public class MouseAppearingScript : MonoBehaviour
{
    public GameObject MouseCursor;
    public float LBSS;
    public GameObject InteractCursor;
    public Transform playerTransform;
    public float WoodenBars;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The centre pixel, e.g. 960, 540 on a 1920x1080 screen, is the point the player aims
        // with.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

        RaycastHit hit;

        // A door closer than 2.2 sets WoodenBars to 1 and one from 2.2001 on sets it to 0. This
        // runs apart from the cursor chain below, and a distance between the two thresholds leaves
        // the value unchanged.
        if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Door" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 2.2f)
        {
            WoodenBars = 1f;
        }
        if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Door" & Vector3.Distance(playerTransform.position, hit.transform.position) >= 2.2001f)
        {
            WoodenBars = 0f;
        }

        // A door within 8 shows the interact cursor, and within 5 also the mouse cursor. This
        // branch never turns the mouse cursor off, so it stays on while moving from 5 out to 8
        // until a frame reaches the final else.
        if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Door" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 8f)
        {
            InteractCursor.SetActive(true);
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Door" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 5f)
            {
                MouseCursor.SetActive(true);
            }
            InteractCursor.SetActive(true);

            

        }

        else if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 10f)
        {
            // An item within 10 shows the interact cursor, and within 5 sets LBSS to 1 and shows
            // the mouse cursor; LBSS goes back to 0 only in the far-item branch.
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 5f)
            {
                LBSS = 1f;
                MouseCursor.SetActive(true);
            }
            InteractCursor.SetActive(true);
            

        }

		else if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Notebook" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 10f)
		{
			InteractCursor.SetActive(true);
			if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Notebook" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 5f)
			{
				MouseCursor.SetActive(true);
			}

		}

		else if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 8f)
        {
            InteractCursor.SetActive(true);
            LBSS = 1f;
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) <= 8f)
            {
                LBSS = 1f;
                InteractCursor.SetActive(true);

            }

        }
        else if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) >= 15f)
        {
            // Reached for items 15 or more away; it clears LBSS and hides only the interact
            // cursor, leaving the mouse cursor as it was.
            LBSS = 0;
            InteractCursor.SetActive(false);
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item" & Vector3.Distance(playerTransform.position, hit.transform.position) >= 15f)
            {
                LBSS = 0f;
            }
        }
        else
        {
            // Runs when the ray hits nothing or no branch above matches, e.g. an item 12 away.
            // This is the only place MouseCursor is turned off.
            MouseCursor.SetActive(false);
            InteractCursor.SetActive(false);
        }
    }
}
