/*
 * Builds each level from tagged spawn points. Randomize finds the active spawn points for each tag
 * and picks how many goals, platforms, hazards and coins to place. BeginGame instantiates them
 * under levelParent and records each one in clearObjs. ClearGame destroys the recorded objects and
 * zeroes the counts, while HideGame and ShowGame toggle them for game over and continue.
 * GameManagerSystem calls ClearGame, Randomize and then BeginGame, in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProceduralGenerationSystem : MonoBehaviour
{
    [Header("Tags")]

    [SerializeField] private string platformTag;
    [SerializeField] private string goaltag;
    [SerializeField] private string harmfulTag;
    [SerializeField] private string coinTag;


    [Space]
    [Header("GameObjects")]

    [SerializeField]private GameObject[] platformPrefab;
    [SerializeField] private GameObject goalPrefab;
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject[] harmfulPrefab;

    [Space]
    [Header("Spawnpoints")]

    [SerializeField]private GameObject[] goalSpawnPoints;
    [SerializeField]private GameObject[] platformSpawnPoints;
    [SerializeField]private GameObject[] harmfulSpawnPoints;
    /// <summary>
    /// Not serialized, unlike the other spawn arrays; only Randomize fills it.
    /// </summary>
    private GameObject[] coinSpawnPoints;


    

    [Space]
    [Header("Variables")]
    public int goalCount;

    [SerializeField]private int platformCount;
    [SerializeField]private int harmfulCount;
    int coinCount;

    [SerializeField]private Transform levelParent;
    [Space]
    [Header("GameObjects To Clear")]

    [SerializeField] private List<GameObject> clearObjs= new List<GameObject>();

    public static ProceduralGenerationSystem Instance;

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Start()
    {
    }

    public void RestartLevel(int sceneIndex)
    {
        // Time.timeScale is a global value that carries across scene loads, and a pause leaves it
        // at 0, so it is reset before loading.
        Time.timeScale =1;
        SceneManager.LoadScene(sceneIndex);
    }

    public void Randomize()
    {
        // FindGameObjectsWithTag returns only active objects, so only the spawn points of the
        // active layout count.
        goalSpawnPoints = GameObject.FindGameObjectsWithTag(goaltag);
        platformSpawnPoints = GameObject.FindGameObjectsWithTag(platformTag);
        harmfulSpawnPoints = GameObject.FindGameObjectsWithTag(harmfulTag);
        coinSpawnPoints = GameObject.FindGameObjectsWithTag(coinTag);

        // The integer Random.Range excludes its upper bound. With 4 goal points this yields 1 to 3
        // goals; goals and platforms start at one, while hazards and coins may be zero.
        goalCount = Random.Range(1, goalSpawnPoints.Length);
        platformCount = Random.Range(1, platformSpawnPoints.Length);
        harmfulCount = Random.Range(0, harmfulSpawnPoints.Length);
        coinCount = Random.Range(0,coinSpawnPoints.Length);

    }

    public void BeginGame()
    {
        for (int i = 0; i < goalCount; i++)
        {
            // Points are drawn with replacement, so several objects can land on the same spawn
            // point.
            GameObject goal = Instantiate(goalPrefab,
                                            goalSpawnPoints[Random.Range(0,goalSpawnPoints.Length)].transform.position,
                                            Quaternion.identity,
                                            levelParent);
            clearObjs.Add(goal);
        }

        for (int i = 0; i <platformCount; i++)
        {
            GameObject platform= Instantiate(platformPrefab[Random.Range(0,platformPrefab.Length)],
                                                platformSpawnPoints[Random.Range(0,platformSpawnPoints.Length)].transform.position,
                                                Quaternion.identity,
                                                levelParent);
            
            // Width is random between a fixed minimum and the prefab's own x scale; y keeps the
            // prefab value and z matches x.
            float size = Random.Range(0.05906761f,platform.transform.localScale.x);

            platform.transform.localScale = new Vector3(size,platform.transform.localScale.y,size);

            clearObjs.Add(platform);
        }

        for (int i = 0; i < harmfulCount; i++)
        {
            GameObject harmful = Instantiate(harmfulPrefab[Random.Range(0,harmfulPrefab.Length)],
                                                harmfulSpawnPoints[Random.Range(0,harmfulSpawnPoints.Length)].transform.position,
                                                Quaternion.identity,
                                                levelParent);
            float size = Random.Range(0.05906761f,harmful.transform.localScale.x);

            // Hazards scale uniformly on all three axes.
            harmful.transform.localScale = new Vector3(size,size,size);                              
            clearObjs.Add(harmful);

        }

        for (int i = 0; i < coinCount; i++)
        {
            GameObject coin = Instantiate(coinPrefab,
                                            coinSpawnPoints[Random.Range(0,coinSpawnPoints.Length)].transform.position,
                                            Quaternion.identity,
                                            levelParent);
            clearObjs.Add(coin);
        }

    }

    public void ClearGame()
    {
        for (int i = 0; i < clearObjs.Count; i++)
        {
            // Coins collected during play have already destroyed themselves; their entries are
            // cleared from the list along with the rest.
            Destroy(clearObjs[i]);
        }
      
        clearObjs.Clear();
        // With the counts zeroed, calling BeginGame without a new Randomize spawns nothing.
        goalCount=0;
        platformCount=0;
        harmfulCount=0;
        coinCount=0; 

    
    }

    public void HideGame()
    {
        
        for (int i = 0; i < clearObjs.Count; i++)
        {
            // Unity's == treats destroyed objects as null, so entries already gone, such as
            // collected coins, are skipped.
            if(clearObjs[i] != null)
            {
                clearObjs[i].SetActive(false);
            }
            
        }
    }

    public void ShowGame()
    {
       
        for (int i = 0; i < clearObjs.Count; i++)
        {
            if(clearObjs[i] !=null)
            {
                clearObjs[i].SetActive(true);
            }
            
        }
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
