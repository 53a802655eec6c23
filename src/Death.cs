/*
 * A hazard that ends a ball touching it, in two ways depending on collider type. A trigger entry
 * only resets the cannon and removes the ball, with no life lost and the score kept. A solid
 * collision clears the score, costs a life, plays the death sound and removes the ball.
 */
using UnityEngine;

public class Death : MonoBehaviour
{
    CannonScript cannon;
    ScoreSystem scoreSystem;

    AudioSource deathAudio;
    AudioManager audioManager;

    // Start is called before the first frame update
    void Start()
    {
        cannon = CannonScript.Instance;
        scoreSystem = ScoreSystem.Instance;
        deathAudio = GetComponent<AudioSource>();
        audioManager = AudioManager.Instance;

    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Ball"))
        {
            cannon.ResetCannon();
            Destroy(collision.gameObject);
        }

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.CompareTag("Ball"))
        {
            scoreSystem.ClearScore();

            // Lowered before ResetCannon, so CannonScript's game-over check sees the new count
            // together with the reset flag.
            cannon.bulletCount--;             
            cannon.ResetCannon();

            deathAudio.clip = audioManager.deathSFX;
            deathAudio.Play();

          Destroy(collision.gameObject);
            
        }
    }
}
