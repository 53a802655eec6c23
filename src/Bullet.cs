/*
 * Drives one fired ball for its limited lifetime. On each frame while time remains it adds to the
 * score and counts the time down. When time runs out the ball costs a life, clears the score,
 * resets the cannon, plays a vanish sound on a spawned effect object and destroys itself. Every
 * collision recolors the ball, and hits on anything not tagged Walls also shake the camera and
 * leave a matching splatter and particle burst.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    /// <summary>
    /// Seconds left for this ball, reduced by Time.deltaTime each frame; for example, 5 lasts about
    /// five seconds of scaled time.
    /// </summary>
    [SerializeField] private float bulletLife;
    CannonScript cannon;
    Rigidbody2D bulletRigidbody;
    RandomColor RC;

    Animator anim;

    CameraManager cam;

    ScoreSystem scoreSystem;

    bool addForce;
    AudioSource bulletAudio;
    AudioManager audioManager;

    [SerializeField] GameObject arrowGameObject;

    [SerializeField] GameObject hitSfx;
    [SerializeField] GameObject hitFx;
    [SerializeField] GameObject splatterFX;


    void Start()
    {
        arrowGameObject.SetActive(false);
        cannon = CannonScript.Instance;
        cam = CameraManager.Instance;
        RC = RandomColor.Instance;
        
        scoreSystem = ScoreSystem.Instance;
        audioManager = AudioManager.Instance;

        bulletRigidbody = GetComponent<Rigidbody2D>();

        anim = GetComponent<Animator>();
        bulletAudio = GetComponent<AudioSource>();
        
        addForce = true;

        // Turns scoring on for the new ball; the timeout branch turns it off again.
        scoreSystem.canAdd = true;
    }   
    
    // Update is called once per frame
    void Update()
    {
        if(bulletLife <= 0)
        {
            scoreSystem.canAdd = false;
            scoreSystem.ClearScore();

            // This branch runs only once, because the object is destroyed at the end of this frame
            // and Update does not reach it again.
            cannon.bulletCount--;             
            cannon.ResetCannon();

            // The sound plays from a separate object because this one is destroyed right after.
            GameObject deathFx = Instantiate(hitSfx,transform.position,Quaternion.identity);
            deathFx.GetComponent<AudioSource>().clip= audioManager.ballDisappear;
            deathFx.GetComponent<AudioSource>().Play();
            
            Destroy(gameObject);
            
        }
        else
        {
            scoreSystem.UpdateUI();
            scoreSystem.AddScore();
            bulletLife -= Time.deltaTime;

        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(!collision.transform.CompareTag("Walls"))
        {
            
        
            RC.ChangeColor(GetComponent<SpriteRenderer>());

            // The color is read after ChangeColor, so the splatter and particles match the ball's
            // new color.
            Color color = GetComponent<SpriteRenderer>().color ;

            cam.ShakeCamera();

            Vector3 hitFxPos = new Vector3(transform.position.x,transform.position.y,-1.5f);
            // The splatter takes the ball's x and the struck object's y, at the same z of -1.5 as
            // the hit effect.
            Vector3 splatterPos = new Vector3(transform.position.x,collision.transform.position.y,-1.5f);
            GameObject splatter = Instantiate(splatterFX,splatterPos,Quaternion.identity);
            float size = Random.Range(0.08f,0.25f);
            splatter.transform.localScale = new Vector3(size,size,size);
            // The same random size is reused as rotation angles, so the tilt stays between 0.08
            // and 0.25 degrees.
            splatter.transform.eulerAngles = new Vector3(size,size,size);
            splatter.GetComponent<SpriteRenderer>().color = color;
            // The splatter lasts 10 seconds; the impact effect below lasts 1 second.
            Destroy(splatter,10);


            GameObject impactEffect = Instantiate(hitFx,hitFxPos,Quaternion.identity);
            impactEffect.GetComponent<ParticleSystem>().startColor = color;
            Destroy(impactEffect,1);

            bulletAudio.clip = audioManager.hitSFX;
            bulletAudio.Play();

        }
        else
        {
            RC.ChangeColor(GetComponent<SpriteRenderer>());

            bulletAudio.clip = audioManager.offWallSFX;
            bulletAudio.Play();

        }
    }

}
