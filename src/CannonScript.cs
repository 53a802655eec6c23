/*
 * Runs the cannon and the life cycle of a round. A click or a touch fires one ball from the muzzle
 * and blocks further shots until ResetCannon runs; Bullet and Death call it when a ball ends,
 * after lowering bulletCount. When lives are gone after a reset, GameOver hides the level through
 * ProceduralGenerationSystem and shows the game-over window. ContinueGame reverses this with one
 * life while continues remain. Pausing sets the time scale to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CannonScript : MonoBehaviour
{
    [SerializeField] private float angle;
    [SerializeField] private float rotateSpeed;

    public float shootSpeed;
    private int maxSlowMo = 1;
    [SerializeField] private float slowMoGauge ;
    float baseSlowMoGauge;
    [SerializeField]private int slowMoCounter;


    [SerializeField]private Transform muzzlePos;
    [SerializeField]private GameObject bulletPrefab;
    /// <summary>
    /// Lives remaining. Start sets this to 3 and ContinueGame to 1, and callers decrement it before
    /// ResetCannon.
    /// </summary>
    public int bulletCount;
    [SerializeField] private GameObject bulletWindow;
    [SerializeField] private GameObject gameOverWindow;
    [SerializeField] private GameObject gameGUI;
    [SerializeField] private GameObject offObj;
    [SerializeField] private GameObject pauseWindow;
    [SerializeField] private Animator anim;
    [SerializeField] private TextMeshProUGUI bulletCountText;

    [SerializeField] private Button contButton;
    [SerializeField] private AudioSource cannonSFX;
    [SerializeField] private int continueLimit;
    /// <summary>
    /// Counts every ContinueGame call, including calls refused past the limit.
    /// </summary>
    [SerializeField] private int continueCounter;

    bool canRotate;
    /// <summary>
    /// Only ResetCannon sets this, and each shot clears it. The game-over check therefore waits
    /// until the last ball has ended instead of firing while it is still in flight.
    /// </summary>
    bool reset;
    public bool canShoot;

    TimeManager timeManager;
    ProceduralGenerationSystem proc;
    AudioManager audioMan;
    AdmobManager ads;
    
    public bool bulletTime;
    public bool doneSlowMo;
    public bool gameOver;
    public bool isPaused;
    public static CannonScript Instance;


    void Start()
    {
        gameOver = false;

        canShoot = true;

        gameGUI.SetActive(true);
        gameOverWindow.SetActive(false);

        anim = GetComponent<Animator>();
        timeManager= TimeManager.Instance;
        audioMan = AudioManager.Instance;
        proc = ProceduralGenerationSystem.Instance;
        ads = AdmobManager.Instance;

        cannonSFX = GetComponent<AudioSource>();
       
        baseSlowMoGauge = slowMoGauge;

        bulletCount = 3;
        bulletWindow.SetActive(false);
        // Turning the window off and on in the same frame makes its components receive OnDisable
        // and then OnEnable again.
        bulletWindow.SetActive(true);
        pauseWindow.SetActive(false);
        
        bulletCountText.text =bulletCount+" lives left";
    }

    
    void Update()
    {
        // The animator's animSpeed is 0 whenever shooting is blocked, so the animation freezes
        // while a ball is out or after game over.
        StopAnim();
        
        // Mouse and touch are checked separately. If a tap also raises the mouse-down event, this
        // branch clears canShoot first, so the touch branch cannot fire a second ball in the same
        // frame.
        if(Input.GetMouseButtonDown(0) && canShoot && !isPaused)
        {
            cannonSFX.clip = audioMan.cannonFireSFX;
            cannonSFX.Play();

            slowMoCounter = 0 ;
            canShoot = false;
            canRotate = false;
            reset = false;
            
            Rigidbody2D bullet = Instantiate(bulletPrefab,muzzlePos.position,muzzlePos.rotation).GetComponent<Rigidbody2D>();
            
            // The impulse goes along the cannon's local up axis, so the ball leaves along the
            // barrel's direction at that moment.
            bullet.AddForce(transform.up *shootSpeed,ForceMode2D.Impulse);
           

        }

        if(Input.touchCount >0 && canShoot && !isPaused)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
            

                cannonSFX.clip = audioMan.cannonFireSFX;
                cannonSFX.Play();

                slowMoCounter = 0 ;
                canShoot = false;
                canRotate = false;
                reset = false;
                
                Rigidbody2D bullet = Instantiate(bulletPrefab,muzzlePos.position,muzzlePos.rotation).GetComponent<Rigidbody2D>();
                
                bullet.AddForce(transform.up *shootSpeed,ForceMode2D.Impulse);
            

            }
        }

        // GameOver deactivates this object, which stops Update, so this fires once until
        // ContinueGame reactivates it.
        if(bulletCount <=0 && reset )
        {
            GameOver();
        }

    }

    public void StopAnim()
    {
        if(canShoot == false)
        {
            anim.SetFloat("animSpeed",0);
        }
        else
        {
            anim.SetFloat("animSpeed", 1);
        }

    }

    public void ContinueGame()
    {
        continueCounter ++;

        // For example, with continueLimit 2 the first two calls restore play and the third only
        // disables the button.
        if(continueCounter <= continueLimit)
        {
            proc.ShowGame();

            gameOver=false;
            
            gameGUI.SetActive(true);
            gameOverWindow.SetActive(false);
            
            gameObject.SetActive(true);
            offObj.SetActive(true);
            // One life, and ResetCannon sets reset. Since bulletCount is above zero, the game-over
            // check does not trigger.
            bulletCount=1;
            ResetCannon();

        }
        else
        {
            contButton.interactable = false;
            contButton.transform.GetChild(0).gameObject.SetActive(false);
        }

    }
    public void GameOver()
    {
      
        bulletCountText.text = "Game Over";
        canShoot = false;
        proc.HideGame();
        gameOverWindow.SetActive(true);
        gameGUI.SetActive(false);
        
        gameObject.SetActive(false);
        offObj.SetActive(false);
        gameOver=true;

        // Uses >= because the counter holds continues already granted. With a limit of 1, the game
        // over after the first continue disables the button at once.
        if(continueCounter >= continueLimit)
        {
            contButton.interactable = false;
            contButton.transform.GetChild(0).gameObject.SetActive(false);
        }
 
      
    }

    public void ResetCannon()
    {
        
        slowMoCounter = 0 ;
        canRotate = true;
        canShoot = true;

        doneSlowMo = false;

        timeManager.offSlowMo =false;

        bulletWindow.SetActive(false);
        bulletWindow.SetActive(true);

        // The plural form is used only above one, so both 1 and 0 use the singular text.
        if(bulletCount >1)
        {
            bulletCountText.text =bulletCount+" lives left";
        }
        else
        {
            bulletCountText.text = bulletCount+" life left";
        }
        // Set last; Update's game-over check reads it together with bulletCount.
        reset = true;
    }
    
    public void PauseGame()
    {
        // A time scale of zero stops physics and deltaTime timers such as Bullet's lifetime.
        // Update still runs, so isPaused is what blocks shooting.
        Time.timeScale = 0;
        
        isPaused = true;
        pauseWindow.SetActive(true);

    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        
          isPaused = false;
          pauseWindow.SetActive(false);

    }

      void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    
}
