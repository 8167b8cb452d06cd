using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The health bar on the character root: fill shows blood / maxBlood, green for the player's team
/// and red for the opponents; a blood change shown while critical is set turns it white until the
/// next change.
/// </summary>
public class BloodPanel : MonoBehaviour
{
    public Image fill;

    public Renderer barRenderer;

    /// <summary>
    /// Set while the blood change of a critical hit is shown.
    /// </summary>
    [HideInInspector]
    public bool critical;

    private Color barColor;

    public void Init(int sortingOrder, float blood, float maxBlood, bool isPlayer)
    {
        barRenderer.sortingOrder = sortingOrder;
        barColor = isPlayer ? Color.green : Color.red;
        ChangeBlood(blood, maxBlood);
    }

    public void ChangeBlood(float blood, float maxBlood)
    {
        fill.fillAmount = blood / maxBlood;
        fill.color = critical ? Color.white : barColor;
    }
}
