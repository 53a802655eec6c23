/*
 * Moves an object along one axis at a random whole-number speed, with its direction held in public
 * flags that OuterWall flips on contact.
 */
using UnityEngine;

public class movingObjects : MonoBehaviour
{
    [SerializeField]
    float speed;
    [SerializeField]
    bool isVertical;
    [SerializeField]
    float clampDestination;
    public bool goingLeft;
    public bool goingUp;

    void Start()
    {
        // The int overload excludes the upper bound, so speed is 2, 3 or 4.
        speed = Random.Range(2, 5);
        // Yields 1 to 9; values 1 to 5, five chances in nine, start it moving left and up.
        int randomChance = Random.Range(1, 10);
        if (randomChance >= 1 && randomChance <= 5)
        {
            goingLeft = true;
            goingUp = true;
        }
    }

    void Update()
    {

        if (!goingLeft && !isVertical)
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        else if (goingLeft && !isVertical)
            transform.Translate(-Vector2.right * speed * Time.deltaTime);

        if (goingUp && isVertical)
            transform.Translate(Vector2.up * speed * Time.deltaTime);
        else if (!goingUp && isVertical)
            transform.Translate(-Vector2.up * speed * Time.deltaTime);

    }
}
