/*
 * Backs the main menu buttons: a random background, scene loading, quitting, and a click sound
 * taken from AudioManager. PlayGame resets the time scale to 1 before loading, since a paused game
 * leaves it at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainMenuManager : MonoBehaviour
{
    [SerializeField] private SpriteRenderer BG;
    [SerializeField] private Sprite[] BGList;
    [SerializeField] private AudioSource audioSFX;
    AudioManager audioMan;

    void Start()
    {

        // Replaces any source assigned in the Inspector with this object's own AudioSource.
        audioSFX = this.gameObject.GetComponent<AudioSource>();
        audioMan = AudioManager.Instance;
        
    }

    public void changeBG()
    {
        BG.sprite = BGList[Random.Range(0,BGList.Length)];
    } 

   public void PlayGame(int index)
    {
       Debug.Log("Load");
        Time.timeScale = 1;
        SceneManager.LoadScene(index);
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    public void playSound()
    {
        audioSFX.clip = audioMan.buttonPress;
        audioSFX.Play();
    }
}
