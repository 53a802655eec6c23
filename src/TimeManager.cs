using UnityEngine;

/// <summary>
/// Slows game time to slowFactor for slowLength seconds of real time. Setting offSlowMo ends it
/// early; time scale is touched only while its own slow motion runs, so a pause holds.
/// </summary>
public class TimeManager : MonoBehaviour
{
    [SerializeField] private float slowFactor = 0.2f;
    [SerializeField] private float slowLength = 1f;

    public bool offSlowMo;
    bool slowing;
    float slowTimeLeft;

    public static TimeManager Instance;

    public void DoSlowMotion()
    {
        offSlowMo = false;
        slowing = true;
        slowTimeLeft = slowLength;
        Time.timeScale = slowFactor;
    }

    void Update()
    {
        if (slowing)
        {
            slowTimeLeft -= Time.unscaledDeltaTime;
            if (slowTimeLeft <= 0 || offSlowMo)
            {
                slowing = false;
                if (Time.timeScale > 0)
                {
                    Time.timeScale = 1;
                }
            }
        }
    }

    void Awake()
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
