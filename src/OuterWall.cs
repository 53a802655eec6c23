/*
 * Reverses objects tagged Objects when they touch this wall, by flipping both direction flags of
 * their movingObjects component; the collision and trigger handlers do the same work, so either
 * collider setup reverses the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class OuterWall : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Objects"))
        {
            Debug.Log("Boop");
            // Every Objects-tagged body must carry movingObjects, since script is used without a
            // null test.
            movingObjects script = collision.transform.GetComponent<movingObjects>();

            // Each branch negates the flag, so both flags always flip; only the one matching
            // isVertical changes the motion.
            if (script.goingLeft)
                script.goingLeft = !script.goingLeft;
            else if (!script.goingLeft)
                script.goingLeft = !script.goingLeft;

            if (script.goingUp)
                script.goingUp = !script.goingUp;
            else if (!script.goingUp)
                script.goingUp = !script.goingUp;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Objects"))
        {
            movingObjects script = collision.transform.GetComponent<movingObjects>();

            if (script.goingLeft)
                script.goingLeft = !script.goingLeft;
            else if (!script.goingLeft)
                script.goingLeft = !script.goingLeft;

            if (script.goingUp)
                script.goingUp = !script.goingUp;
            else if (!script.goingUp)
                script.goingUp = !script.goingUp;
        }
    }
}
