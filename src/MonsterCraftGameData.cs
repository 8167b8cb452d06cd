using UnityEngine;

/// <summary>
/// The game's UI data asset.
/// </summary>
public class MonsterCraftGameData : ScriptableObject
{
    public static MonsterCraftGameData Instance;

    public UISpriteArray UISpriteArray;

    public void Init()
    {
        Instance = this;
    }
}
