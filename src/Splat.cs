/*
 * Sticks to the first object tagged Objects it enters, pinning its y to that object's y at contact
 * and its z to -1.5 every frame.
 */
using UnityEngine;

public class Splat : MonoBehaviour
{
    bool connected;
    Transform target;
    float targetY;
    Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    void Update()
    {
        if (connected)
        {
            Vector3 targetPosition = new Vector3(transform.position.x, targetY,-1.5f);

            transform.position = targetPosition; 
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Objects"))
        {
            connected = true;
            target = collision.transform;
            targetY = collision.transform.position.y;

            // Disabling the collider keeps later triggers from moving the pin.
            col.enabled = false;
        }
    }
}
