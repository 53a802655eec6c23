/*
 * A pickup: when a collider tagged Ball enters its trigger, it adds a coin to PlayerBank, spawns
 * an effect that is removed after one second, and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    PlayerBank bank ;
    [SerializeField] GameObject coinFX;
    // Start is called before the first frame update
    void Start()
    {
        bank = PlayerBank.Instance; 
        
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Ball"))
        {
            bank.addCoin();
            Destroy(Instantiate(coinFX,transform.position,Quaternion.identity),1);
            Destroy(gameObject);
        }
    }
}
