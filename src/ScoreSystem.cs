/*
 * Tracks a pending score that grows while the ball flies and a final score it is banked into at
 * each goal, unlocking extra cannon bullets at rising thresholds and showing and saving the high
 * score once the game is over. AddScore accumulates time multiplied by scoreMult while canAdd is
 * set, AddBonus raises the pending score by ten percent, and AddToFinalText moves it into
 * finalScore and clears it. Update checks the bonus threshold every frame and, after game over,
 * refreshes the game-over texts. Scores are kept raw and displayed multiplied by 10.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ScoreSystem : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI finalScoreText;
    [SerializeField]
    TextMeshProUGUI addScoreText;
    [SerializeField]
    float finalScore;
    [SerializeField]
    float addScore;
    [SerializeField]
    float tempScore;

    [SerializeField]
    float thresholdMult = 3;
    [SerializeField]
    float bonusBallTreshold;
    float factor = 20;
    [SerializeField]
    float[] thresholdArr;

    [SerializeField]
    Transform CanvasParent;
    [SerializeField]
    GameObject addNotifTextPrefab;
    [SerializeField]
    GameObject newPersonalBestObj;
    [SerializeField]
    AudioSource sfxSource;
    [HideInInspector]
    public float openFinalScore;
    [SerializeField, Header("GameOver Relay"), Space]
    TextMeshProUGUI currentScoreText;
    [SerializeField]
    TextMeshProUGUI highScoreText;
    [SerializeField, Space]
    float scoreMult;
    CannonScript cannon;
    int index;
    [SerializeField]
    float highScore;
    [SerializeField]
    AudioManager audioMan;
    public bool canAdd;
    public bool fail;
    public static ScoreSystem Instance;
    private void Start()
    {
        newPersonalBestObj.SetActive(false);
        cannon = CannonScript.Instance;
    }
    private void Update()
    {
        tempScore = finalScore;
        // Copies the score into openFinalScore, the public value that playerData saves.
        openFinalScore = tempScore;

        // At most one tier unlocks per frame. Example: scoreMult 1, thresholdArr[index] 2 and
        // factor 20 give scoreMult 2 and a next threshold of 40, after which factor becomes 22.
        if (tempScore >= bonusBallTreshold)
        {
            Debug.Log("Tier Unlock");

            scoreMult *= thresholdArr[index];
            bonusBallTreshold = scoreMult * factor;

            cannon.bulletCount++;
            Destroy(Instantiate(addNotifTextPrefab, CanvasParent), 2);
            sfxSource.clip = audioMan.oneUpSFX;
            sfxSource.Play();
            // index stops at the last element, so every later tier multiplies by that element.
            if (index < thresholdArr.Length - 1)
            {
                index++;
            }
            factor += 2;

        }

        if (cannon.gameOver)
        {


            float displayScore = finalScore * 10f;
            currentScoreText.text = displayScore.ToString("0");

            // Runs every frame after game over, loading the stored best so the comparison below
            // uses it; with no file, highScore keeps its current value.
            if (SavingSystem.CheckPath())
            {
                loadData();
            }

            // A tie also counts as a new best and is saved again.
            if (finalScore >= highScore)
            {
                newPersonalBestObj.SetActive(true);
                saveData();
            }

            if (highScore > 0)
            {
                if (finalScore >= highScore)
                {
                    newPersonalBestObj.SetActive(true);
                }
                else
                {
                    newPersonalBestObj.SetActive(false);
                }
                highScoreText.text = "Highscore: " + (highScore * 10f).ToString("0");
            }
            else
            {

                newPersonalBestObj.SetActive(false);
                highScoreText.text = "Highscore: ";
            }
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Clear Data");
            ResetData();
        }
    }

    public void saveData()
    {
        SavingSystem.SaveData(this);
    }

    public void loadData()
    {
        playerData data = SavingSystem.LoadData();
        highScore = data.data_HighScore;
    }
    public void ResetData()
    {
        SavingSystem.ResetData();
    }

    public void AddToFinalText()
    {
        finalScore += addScore;
        float displayScore = finalScore * 10f;
        finalScoreText.text = displayScore.ToString("0");
        ClearScore();
    }

    public void AddBonus()
    {
        // Compounds by ten percent each bounce: 5 becomes 5.5, then 6.05.
        addScore += addScore * 0.1f;
        addScoreText.GetComponent<Animator>().SetTrigger("Bonus");
    }
   
    public void AddScore()
    {
        if (canAdd)
        {
            addScore += Time.deltaTime * scoreMult;
        }
    }

    public void ClearScore()
    {
        addScore = 0;
        UpdateUI();
    }

    public void UpdateUI()
    {
        float scoreDisplay = addScore *10f;
        // An addScore of 0.55 shows as +5.5.
        addScoreText.text = "+" + scoreDisplay.ToString("0.0");
    }

   private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
}
