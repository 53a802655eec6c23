/*
 * Advances play level by level. Each time goalCount, which is raised outside this class, reaches
 * the target chosen by ProceduralGenerationSystem, the level is cleared and rebuilt and a progress
 * counter rises. After gameLevelSize such rebuilds, the background, spawn-point layout, light ray
 * and music are picked again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerSystem : MonoBehaviour
{

    [Header("Constant Variables")]

    [SerializeField] private int gameLevelSize;
    [SerializeField] private SpriteRenderer BG;
    [SerializeField] private Sprite[] BGSprites;
    [SerializeField]private GameObject[] spawnPointsLayOut;
    [SerializeField] private AudioManager audioM;

    [Space]
    [Header("Public Variables")]

    public int goalCount;
    
    


    public AudioSource BGMAudio;

    [SerializeField]private int levelProgressionCounter;
    bool isDone;
    bool changeDifficulty;
    bool isLoaded;


    /// <summary>
    /// Goal target for the current level, copied from the generator right after Randomize.
    /// </summary>
    int baseGoal;

    [SerializeField]private int currentLevel ;

    [SerializeField] private GameObject[] lightRays;
    ProceduralGenerationSystem proceduralSystem;

    public static GameManagerSystem Instance;

    // Start is called before the first frame update
    void Start()
    {

        proceduralSystem = ProceduralGenerationSystem.Instance;
        BeginGame();


    }
    // Update is called once per frame
    void Update()
    {
        // Uses >= so overshooting still counts. With baseGoal 3, reaching the third goal rebuilds
        // the level on the next Update.
        if(goalCount >= baseGoal)
        {
            isDone = true;
        }

        if(levelProgressionCounter >= gameLevelSize)
        {
            changeDifficulty = true;
        }

        if(isDone)
        {
            BeginGame();
            // For example, with gameLevelSize 3 the counter reaches 3 after three rebuilds; the
            // next Update changes the layout and resets it. The level already built stays, so the
            // new layout applies from the next rebuild.
            levelProgressionCounter++;

            isDone =false;
        }

        if(changeDifficulty)
        {
            BG.sprite = BGSprites[Random.Range(0,BGSprites.Length)];

            ChangeLayout();

            changeDifficulty = false;
            levelProgressionCounter = 0;
            
        }
      

    }

    void BeginGame()
    {
        proceduralSystem.ClearGame();
        proceduralSystem.Randomize();
        baseGoal = proceduralSystem.goalCount;
        proceduralSystem.BeginGame();
        goalCount= 0;

    }


    void ChangeLayout()
    {
        currentLevel++;

        
        // Same as currentLevel >= gameLevelSize. With gameLevelSize 3 and currentLevel starting at
        // 0, the first two changes activate layout 0, and the third picks a random layout and sets
        // currentLevel back to 0.
        if(currentLevel-1 >= gameLevelSize-1)
        {
            int filterLevel = Random.Range(0,spawnPointsLayOut.Length);

            for (int i = 0; i < spawnPointsLayOut.Length; i++)
        {

            if(filterLevel == i)
            {
                spawnPointsLayOut[i].SetActive(true);
                currentLevel = 0;
            }
            else
            {
                spawnPointsLayOut[i].SetActive(false);
            }
            
        }
        }
        else
        {
            spawnPointsLayOut[0].SetActive(true);
        }

        // Exactly one light ray stays active. The integer Random.Range excludes its upper bound,
        // so every index can be picked.
        int activeLightRays = Random.Range(0,lightRays.Length);

        for(int i = 0; i < lightRays.Length;i++)
        {
            if(activeLightRays == i)
            {
                lightRays[i].SetActive(true);
            }
            else
            {
                lightRays[i].SetActive(false);
            }
        }

        // gameMusic must hold at least one clip.
        BGMAudio.clip = audioM.gameMusic[Random.Range(0,audioM.gameMusic.Length)];

        BGMAudio.Play();
    }

    public void ShowPauseMenu()
    {
        CannonScript.Instance.PauseGame();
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
        // Runs in Awake, before Start builds the first level. Randomize finds spawn points by tag,
        // which returns only active objects, so the layout chosen here decides the first level's
        // points.
        ChangeLayout();
        
    }

}
