/*
 * Holds purchased skins and shows them in shop slots: AddSkin appends a skin and rewrites the skin
 * save file, and Update copies each purchased skin into the slot at the same index. Every
 * instance's GameObject is kept across scene loads, and the first becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkins : MonoBehaviour
{
    public List<skinsScriptable> purchasedSkins = new List<skinsScriptable>();
    public List<skinSlot> slots= new List<skinSlot>();
    public static PlayerSkins Instance;

    public void AddSkin(skinsScriptable newSkin)
    {
        if (SavingSystem.CheckSkinPath())
        {
            SavingSystem.LoadSkin();
        }
        purchasedSkins.Add(newSkin);
        SavingSystem.SaveSkins(this);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
            SavingSystem.ResetData();

        // slots needs at least as many entries as purchasedSkins; a null entry leaves its slot
        // unchanged.
        for(int i = 0; i < purchasedSkins.Count; i++)
        {
            if (purchasedSkins[i]!=null)
            {
                slots[i].skin = purchasedSkins[i];
            }
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // The kept instance fills this scene's slots, not the destroyed ones.
            Instance.slots = slots;
            Destroy(this);
        }
    }
}
