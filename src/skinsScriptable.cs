/*
 * Asset holding a skin's sprite, price, save index and purchased flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Skins", menuName = "New skin")]
public class skinsScriptable : ScriptableObject
{
    public string tag;
    public int skinIndex;
    public Sprite skin;
    public int cost;
    public bool purchased;

}
