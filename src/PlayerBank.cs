/*
 * Keeps the coin count, mirrored from the bank save file: whenever that file exists, Update
 * reloads the count from it every frame, so a change lasts only if it is saved at once. addCoin
 * increments, plays feedback and saves, and instances with isSpawned unset show the count in the
 * menu and shop labels. Awake registers the first instance as Instance.
 */
using UnityEngine;
using TMPro;

public class PlayerBank : MonoBehaviour
{
    public int collectedCoins;

    [SerializeField]
    AudioSource SFX;

    [SerializeField]
    GameObject coinNotifObj;
    [SerializeField]
    TextMeshProUGUI cointNotifTxt;
    [SerializeField]
    TextMeshProUGUI mainMenuCoinTxt;
    [SerializeField]
    TextMeshProUGUI shopCoinTxt;

    [SerializeField]
    Transform canvasParent;

    AudioManager audioManager;

    [SerializeField]
    bool isSpawned;
    public static PlayerBank Instance;
    private void Start()
    {
        audioManager = AudioManager.Instance;
    }
    void Update()
    {
        // Reloading every frame overwrites collectedCoins, including direct changes such as the
        // shop's deduction unless they are saved first.
        if (SavingSystem.CheckBankPath())
        {
            LoadData();
        }

        if (!isSpawned)
        {
            mainMenuCoinTxt.text = collectedCoins.ToString();
            shopCoinTxt.text = collectedCoins.ToString();
        }

    }

    public void addCoin()
    {
        collectedCoins++;

        // Only an instance with SFX assigned plays the sound and shows the notification; every
        // instance saves, as the next reload would replace an unsaved increment.
        if (SFX != null)
        {
            SFX.clip = audioManager.coinPickUpSFX;
            SFX.Play();
            GameObject coinNotif = Instantiate(coinNotifObj, canvasParent);
            cointNotifTxt = coinNotif.GetComponentInChildren<TextMeshProUGUI>();
            cointNotifTxt.text = collectedCoins.ToString();
        }
        saveData();
    }

    public void saveData()
    {
        SavingSystem.SaveDataWallet(this);
    }

    public void LoadData()
    {

        playerBank data = SavingSystem.LoadBank();
        collectedCoins = data.data_Coins;

    }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Only the duplicate component is removed; its GameObject stays.
            Destroy(this);
        }
    }
}
