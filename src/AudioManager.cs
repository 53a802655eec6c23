/*
 * Holds the game's sound effect clips and music tracks for other scripts to read through a static
 * instance. It plays nothing itself, and only the first copy to wake keeps the Instance slot.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip hitSFX;
    public AudioClip deathSFX;
    public AudioClip offWallSFX;
    public AudioClip coinPickUpSFX;
    public AudioClip buttonPress;
    public AudioClip ballDisappear;

    public AudioClip enterGoalSFX;

    public AudioClip cannonFireSFX;



     public AudioClip oneUpSFX;
    public AudioClip[] gameMusic;

    public static AudioManager Instance;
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
