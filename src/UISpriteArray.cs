using UnityEngine;

[System.Serializable]
public class UISpriteArray
{
    /// <summary>
    /// The icons of the five jobs, tags tb-1 to tb-5.
    /// </summary>
    public Sprite[] JobSpriteArray;
}
