/*
 * Deactivates this object when a left click's ray from the main camera first hits an object named
 * "MathNotebook".
 */
using UnityEngine;

public class ClickableTest : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {
              
            if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.name == "MathNotebook")
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
