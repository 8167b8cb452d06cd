/*
 * Shows the profile's gold in a Text, refreshing on enable and on each gold-refresh event, and
 * unsubscribing on disable.
 */
using ZendaRa.StrategyGameKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示金币数量
/// </summary>
public class CoinDisplay : MonoBehaviour
{
    public Text coinText;

    void Start()
    {
        Refresh(0);
    }

    /// <summary>
    /// The gap argument is ignored; the shown value is always read from the profile.
    /// </summary>
    public void Refresh(int gap)
    {
        if (coinText != null)
        {
            coinText.text = StrategyGameData.Instance.profile.Gold.ToString();
        }
    }

    void OnEnable()
    {
        Refresh(0);
        StrategyGameData.Instance.profile.goldRefreshEvent += Refresh;
    }

    void OnDisable()
    {
        if (StrategyGameData.Instance != null)
        {
            StrategyGameData.Instance.profile.goldRefreshEvent -= Refresh;
        }

    }
}
