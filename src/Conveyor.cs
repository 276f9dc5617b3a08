/*
 * Scrolls this object's texture to look like a moving belt and pushes any rigidbody touching it
 * along the object's forward axis.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour
{
    public float speed;
    public float visualSpeedScalar;
    Vector3 direction;
    float currentScroll;


    void Update()
    {
        // The offset grows each frame in the opposite sign to speed × scalar. The scalar only
        // changes how fast the texture moves, not the push.
        currentScroll += Time.deltaTime * speed * visualSpeedScalar * -1;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(currentScroll, 0);
    }

    void OnCollisionStay(Collision otherThing)
    {
        direction = transform.forward;
        direction *= speed;
        // Acceleration mode ignores mass. The push is reapplied on every physics step for as long
        // as contact lasts.
        otherThing.rigidbody.AddForce(direction, ForceMode.Acceleration);
    }
}
