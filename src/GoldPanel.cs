/*
 * Animates a change in the displayed gold: Play records the old and new totals, shows a plus or
 * minus tip through HUDText and plays a grow animation, then Update counts the text toward the new
 * value for half a second before settling on the profile's current gold. Init sets the text
 * straight to the profile value with no animation.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 增减金币UI表现
/// </summary>
public class GoldPanel : MonoBehaviour
{
    public Text goldText;
    public HUDText tip;
    public Animator goldAnimator;

    private float oldGold;
    private float newGold;

    private int oldGoldInt;
    private int newGoldInt;

    float time;
    bool play;
    int cost;
    float delta;

    public void Play(int oldGold, int newGold)
    {
        this.oldGold = oldGold;
        this.newGold = newGold;
        this.oldGoldInt = oldGold;
        cost = (newGold - oldGold);
        delta = 0;

        tip.gameObject.SetActive(true);
        //增减提示
        if (newGold > oldGold)
        {

            // Controller index 0 animates gains and index 1 animates losses.
            tip.Add("+" + (newGold - oldGold), 0, 0, 3f, true);
        }
        else
        {
            tip.Add("-" + (oldGold - newGold), 0, 1, 3f, true);
        }

        //UI表现
        goldAnimator.Play("BeBig");


        time = 0;
        play = true;
    }

    void Awake()
    {
        tip.gameObject.SetActive(false);
    }

    public void Init()
    {
        newGoldInt = StrategyGameData.Instance.profile.Gold;
        newGold = newGoldInt * 1f;
        oldGold = newGold;
        goldText.text = StrategyGameData.Instance.profile.Gold + string.Empty;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (play)
        {
            if (time > 0.5f)
            {
                oldGold = newGold;
                oldGoldInt = StrategyGameData.Instance.profile.Gold;
                goldText.text = oldGoldInt + string.Empty;
                if (time > 0.7f)
                {
                    tip.gameObject.SetActive(false);
                }
                play = false;
            }
            else
            {
                if (StrategyGameData.Instance.profile.Gold < 999999)
                {
                    // Each frame moves a tenth of the remaining gap, so going from 100 to 200 the
                    // text reads 110, 119, 127 and so on.
                    oldGold = Mathf.Lerp(oldGold, newGold, 0.1f);
                    oldGoldInt = (int)oldGold;
                    goldText.text = oldGoldInt + string.Empty;
                    tip.gameObject.SetActive(true);
                }
                else
                {
                    // At 999999 gold or more it counts linearly instead: delta gains cost times
                    // deltaTime divided by 0.5, so it reaches cost after half a second and the
                    // text runs from Gold minus cost up to Gold.
                    delta += cost / (0.5f / Time.deltaTime);
                    oldGoldInt = (int)(StrategyGameData.Instance.profile.Gold - cost + delta);
                    goldText.text = oldGoldInt + string.Empty;
                    tip.gameObject.SetActive(true);
                }

            }
        }


    }
}
