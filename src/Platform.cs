/*
 * Spins a platform at a random speed and direction when rotating is set, and adds a score bonus
 * each time the ball collides with it.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    [SerializeField]
    bool rotating;
    [SerializeField]
    float rotateSpeed;
    bool isCCW;

    ScoreSystem scoreSystem;

    void Start()
    {
        scoreSystem = ScoreSystem.Instance;

        // Int overload: whole degrees per second from 50 to 99.
        rotateSpeed = Random.Range(50, 100);

        // Gives 0 to 5, so 0 to 3, four chances in six, spin clockwise and 4 to 5
        // counter-clockwise.
        int controller = Random.Range(0, 6);
        if (controller >= 0 && controller <= 3)
        {
            isCCW = false;
        }
        else if (controller >= 4 && controller <= 6)
        {
            isCCW = true;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Ball"))
        {
            scoreSystem.AddBonus();
        }
    }
    void Update()
    {
        if (rotating)
        {
            if (isCCW)
                transform.Rotate(transform.forward * rotateSpeed * Time.deltaTime);
            else if (!isCCW)
                transform.Rotate(-transform.forward * rotateSpeed * Time.deltaTime);
        }
    }
}
