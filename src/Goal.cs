/*
 * Removes a ball that reaches this goal and credits it, and drives slow motion and
 * background-music pitch from what a rightward circle cast from the goal hits. Start caches the
 * singletons, so they must be registered before this object's first frame. Each frame, Update
 * ramps the pitch toward its low or high limit and casts; a Ball hit triggers slow motion once,
 * and any other hit sets offSlowMo, re-arms the trigger and lets the pitch rise back. The trigger
 * handler scores the ball, tints the goal with the ball's color, resets the cannon and sets
 * achieved, which makes the next Update deactivate the goal.
 */
using UnityEngine;
using TMPro;

public class Goal : MonoBehaviour
{
    SpriteRenderer rend;
    [SerializeField]
    Color32 winnerColor;
    [SerializeField]
    float radius;
    [SerializeField]
    LayerMask ballLayer;
    CannonScript cannon;
    bool achieved = false;
    GameManagerSystem gameManager;
    TimeManager timeManager;
    ScoreSystem scoreSystem;
    [SerializeField] GameObject goalAudio;
    AudioManager audioManager;
    public bool doSloMo;
    public bool lowPitch;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        audioManager = AudioManager.Instance;
        cannon = CannonScript.Instance;
        gameManager = GameManagerSystem.Instance;
        timeManager = TimeManager.Instance;
        scoreSystem = ScoreSystem.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (achieved)
        {
            gameObject.SetActive(false);
        }

        if (lowPitch)
        {
            // Unscaled time keeps the ramp at full speed during slow motion; at 2 per second,
            // going from 1 down to the 0.5 floor takes 0.25 s.
            gameManager.BGMAudio.pitch -= Time.unscaledDeltaTime * 2;
            gameManager.BGMAudio.pitch = Mathf.Clamp(gameManager.BGMAudio.pitch, 0.5f, 1);
        }
        else
        {
            gameManager.BGMAudio.pitch += Time.unscaledDeltaTime * 2;
            gameManager.BGMAudio.pitch = Mathf.Clamp(gameManager.BGMAudio.pitch, 0.5f, 1);
        }


        RaycastHit2D circleHit = Physics2D.CircleCast(transform.position, radius, Vector2.right,ballLayer);
        if (circleHit)
        {
            if (circleHit.transform.CompareTag("Ball"))
            {
                if (doSloMo)
                {
                    timeManager.DoSlowMotion();
                    doSloMo = false;
                    lowPitch = true;
                }
            }
            else
            {
                timeManager.offSlowMo = true;
                doSloMo = true;
                lowPitch = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The achieved check stops a second ball from scoring this goal before Update gets to
        // deactivate it.
        if (collision.CompareTag("Ball") && achieved == false)
        {
            GameObject Audio= Instantiate(goalAudio, transform.position, Quaternion.identity);
            Audio.GetComponent<AudioSource>().clip = audioManager.enterGoalSFX;
            Audio.GetComponent<AudioSource>().Play();
            Destroy(Audio, 0.25F);
            scoreSystem.AddToFinalText();
            rend.color = collision.GetComponent<SpriteRenderer>().color;
            Destroy(collision.gameObject);
            cannon.ResetCannon();
            achieved = true;
            gameManager.goalCount++;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
