/*
 * Displays an assigned skin and equips it by copying its sprite onto BallIcon; each frame, Update
 * sets the Equipped label by comparing that sprite with the skin's, and hides the icon when no
 * skin is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class skinSlot : MonoBehaviour
{
    public skinsScriptable skin;

    public Image itemIcon;

    [SerializeField] Image BallIcon;

    [SerializeField]
    TextMeshProUGUI equipText;

    private void Update()
    {
        if (skin != null)
        {
            itemIcon.gameObject.SetActive(true);
            itemIcon.sprite = skin.skin;
            equipText.text = BallIcon.sprite == skin.skin ? "Equipped" : "Equip";
        }
        else
        {
            itemIcon.gameObject.SetActive(false);
            equipText.text = "";
        }
    }

    public void EquipBall()
    {
        BallIcon.sprite = skin.skin;
        equipText.text = "Equipped";
    }
}
