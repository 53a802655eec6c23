/*
 * Shows one skin's price and sells it: Purchase checks the coin count, deducts and saves the bank,
 * records the skin with PlayerSkins and marks the skin asset purchased, after which Update
 * disables the button and shows Sold.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItem : MonoBehaviour
{
    PlayerBank playerBank;
    PlayerSkins playerSkin;

    public Image itemIcon;

    [SerializeField]
    TextMeshProUGUI costText;

    [SerializeField]
    skinsScriptable skin;

    private void Start()
    {
        playerBank = PlayerBank.Instance;
        playerSkin = PlayerSkins.Instance;
        itemIcon.sprite = skin.skin;
    }

    private void Update()
    {
        if (skin.purchased)
        {
            gameObject.GetComponent<Button>().interactable = false;
            costText.text = "Sold";
        }
        else
            costText.text = skin.cost.ToString() + " Coins";
    }

    public void Purchase()
    {
        if (!skin.purchased)
        {
            if (playerBank.collectedCoins >= skin.cost)
            {
                playerBank.collectedCoins -= skin.cost;
                // Saved at once because PlayerBank reloads its count from the bank file every
                // frame.
                playerBank.saveData();
                playerSkin.AddSkin(skin);
                skin.purchased = true;
            }
            else
                Debug.LogError("No Money");
        }
    }
}
