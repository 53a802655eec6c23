/*
 * Provides a shared camera shake: ShakeCamera fires the animator's Shake trigger only while the
 * serialized canShake flag is set. Instance is assigned in Awake, so scripts that read it in their
 * own Start can find it.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    Animator anim;
    [SerializeField]bool canShake;

    public static CameraManager Instance;

    // Start is called before the first frame update
    void Start()
    {
       anim = GetComponent<Animator>();
    }

    public void ShakeCamera()
    {
        if(canShake)
        {

            anim.SetTrigger("Shake");
            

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
