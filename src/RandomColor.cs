/*
 * Gives a sprite a random color of any hue, full saturation and brightness from 0.5 to 1, through
 * a shared Instance.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour
{
    public static RandomColor Instance;

    public void ChangeColor(SpriteRenderer rend)
    {

        rend.color = Random.ColorHSV(0, 1, 1, 1, 0.5f, 1);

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
