/*
 * Saves and loads the high score, coin count and purchased skin indices as JSON in three files
 * under Application.persistentDataPath. Each save builds a small serializable snapshot from the
 * live component and overwrites its whole file; each load reads a file back into a snapshot, or
 * logs an error and returns null when the file is missing. The Check methods let callers test for
 * a file first, and ResetData deletes whichever of the three files exist.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class playerData
{
    /// <summary>
    /// Raw score; the game-over screen shows it multiplied by 10.
    /// </summary>
    public float data_HighScore;
    public playerData() { }
    public playerData (ScoreSystem score)
    {
        data_HighScore = score.openFinalScore;
    }
}
[System.Serializable]
public class playerBank
{
    public int data_Coins;
    public playerBank() { }
    public playerBank (PlayerBank bank)
    {
        data_Coins = bank.collectedCoins;
    }
}
[System.Serializable]
public class playerSkinsList
{
   /// <summary>
   /// Stores each skin's skinIndex rather than the asset itself, in purchase order.
   /// </summary>
   public int[] data_skinIndex;
    public playerSkinsList() { }
    public playerSkinsList(PlayerSkins skins)
    {
        // Every purchased entry must be non-null, since skinIndex is read from each one.
        data_skinIndex = new int[skins.purchasedSkins.Count];
        for (int i = 0; i < data_skinIndex.Length; i++)
        {
            data_skinIndex[i] = skins.purchasedSkins[i].skinIndex;
        }
    }
}
public static class SavingSystem 
{
    public static void SaveData (ScoreSystem score)
    {
        string Path = Application.persistentDataPath + "/Highscore.HighScore";
        playerData data = new playerData(score);

        // WriteAllText replaces any earlier save at this path.
        File.WriteAllText(Path, JsonUtility.ToJson(data));
    }

    public static void SaveDataWallet(PlayerBank bank)
    {
        string BankPath = Application.persistentDataPath + "/Highscore.Bank";
        playerBank bankData = new playerBank(bank);

        File.WriteAllText(BankPath, JsonUtility.ToJson(bankData));
    }

    public static void SaveSkins(PlayerSkins skins)
    {
        string SkinPath = Application.persistentDataPath + "/Highscore.Skin";
        playerSkinsList skinsData = new playerSkinsList(skins);

        File.WriteAllText(SkinPath, JsonUtility.ToJson(skinsData));
    }
    public static playerBank LoadBank()
    {
        string path = Application.persistentDataPath + "/Highscore.Bank";
        if (File.Exists(path))
        {
            playerBank data = JsonUtility.FromJson<playerBank>(File.ReadAllText(path));

            return data;
        }
        else
        {
            Debug.LogError("Save file not found in: " + path);
            // PlayerBank and ScoreSystem read fields from the result without a null test, so they
            // call the matching Check method before loading.
            return null;
        }
    }

    public static playerSkinsList LoadSkin()
    {
        string path = Application.persistentDataPath + "/Highscore.Skin";
        if (File.Exists(path))
        {
            playerSkinsList data = JsonUtility.FromJson<playerSkinsList>(File.ReadAllText(path));

            return data;
        }
        else
        {
            Debug.LogError("Save file not found in: " + path);
            return null;
        }
    }

    public static playerData LoadData()
    {
        string path = Application.persistentDataPath + "/Highscore.HighScore";
        if (File.Exists(path))
        {
            playerData data = JsonUtility.FromJson<playerData>(File.ReadAllText(path));

            return data;
        }
        else
        {
            Debug.LogError("Save file not found in: " + path);
            return null;
        }
    }

    /// <summary>
    /// Removes all three save files, skipping any that are absent; PlayerSkins and ScoreSystem call
    /// it when P is pressed.
    /// </summary>
    public static void ResetData()
    {
        string path = Application.persistentDataPath + "/Highscore.HighScore";
        string pathBank = Application.persistentDataPath + "/Highscore.Bank";
        string pathSkins = Application.persistentDataPath + "/Highscore.Skin";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        if (File.Exists(pathBank))
        {
            File.Delete(pathBank);
        }
        if (File.Exists(pathSkins))
        {
            File.Delete(pathSkins);
        }
        Debug.Log("reset");
    }

    public static bool CheckPath()
    {
        if (File.Exists(Application.persistentDataPath + "/Highscore.HighScore"))
        {
            return true;
        }
        else
            return false;
    }

    public static bool CheckBankPath()
    {
        if (File.Exists(Application.persistentDataPath + "/Highscore.Bank"))
        {
            return true;
        }
        else
            return false;
    }

    public static bool CheckSkinPath()
    {
        if (File.Exists(Application.persistentDataPath + "/Highscore.Skin"))
        {
            return true;
        }
        else
            return false;
    }

   
}
