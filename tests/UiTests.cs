/*
 * UI component tests. Node builds named children through BattleScene.Child. Hud adds a HUDText
 * with two fonts and two animator controllers loaded from Resources, with index 0 as A/Up and
 * index 1 as B/Down, and points it at its own transform. Label reads a HUD label's Text by child
 * index. The tests cover the coin display and gold panel following the profile, HUD label styles
 * and lifetimes, the detail panel in two languages, XJText language settings, and the view types
 * that contexts name.
 */
using System.Collections.Generic;
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class UiTests : SceneTest
{
    private static GameObject Node(GameObject parent, string name)
    {
        return BattleScene.Child(parent, name);
    }

    private static HUDText Hud(GameObject go)
    {
        HUDText hud = go.AddComponent<HUDText>();
        hud.fonts = new List<Font> { Resources.Load<Font>("Fonts/A"), Resources.Load<Font>("Fonts/B") };
        hud.controllers = new List<RuntimeAnimatorController> { Resources.Load<RuntimeAnimatorController>("Anim/Up"), Resources.Load<RuntimeAnimatorController>("Anim/Down") };
        hud.targetPoint = go.transform;
        return hud;
    }

    private static Text Label(HUDText hud, int index)
    {
        return hud.transform.GetChild(index).GetComponent<Text>();
    }

    [Fact]
    public void CoinDisplayAndGoldPanelFollowTheProfileGold()
    {
        BattleScene.Create(DataPath);
        StrategyGameProfile profile = StrategyGameData.Instance.profile;
        GameObject coinObject = new GameObject("Coin");
        Text coinText = coinObject.AddComponent<Text>();
        CoinDisplay coin = coinObject.AddComponent<CoinDisplay>();
        profile.Gold = 45;
        // No coinText is assigned yet, so the gold change shows nothing.
        Assert.Empty(coinText.text);
        coin.coinText = coinText;
        // Re-enabling after the text is assigned shows the current 45. The display then follows
        // gold changes until it is disabled, after which 40 is not shown.
        coin.enabled = false;
        coin.enabled = true;
        Assert.Equal("45", coinText.text);
        profile.Gold = 70;
        Assert.Equal("70", coinText.text);
        coin.enabled = false;
        profile.Gold = 40;
        Assert.Equal("70", coinText.text);

        GameObject root = new GameObject("GoldPanel");
        // The root stays inactive while the panel is wired, and the tip starts hidden once it is
        // activated.
        root.SetActive(false);
        GoldPanel panel = root.AddComponent<GoldPanel>();
        panel.goldText = Node(root, "Gold").AddComponent<Text>();
        panel.goldAnimator = root.AddComponent<Animator>();
        panel.tip = Hud(Node(root, "Tip"));
        root.SetActive(true);
        Assert.False(panel.tip.gameObject.activeSelf);
        // Init shows the profile's current gold, which is 40 here.
        panel.Init();
        Assert.Equal("40", panel.goldText.text);

        profile.Gold = 55;
        // Play(40, 55) shows a "+15" tip and starts the BeBig state. The number counts through
        // values between 41 and 54 and reaches 55 by 0.6 s.
        panel.Play(40, 55);
        Assert.True(panel.tip.gameObject.activeSelf);
        Assert.Equal("+15", Label(panel.tip, 0).text);
        Assert.True(panel.goldAnimator.GetCurrentAnimatorStateInfo(0).IsName("BeBig"));
        Run(0.1f);
        int rolling = int.Parse(panel.goldText.text);
        Assert.InRange(rolling, 41, 54);
        Run(0.5f);
        Assert.Equal("55", panel.goldText.text);

        profile.Gold = 40;
        panel.Play(55, 40);
        Host.RunFrame(0.02f);
        // Only one tip label exists: "-15" with the Down controller.
        Assert.Equal(1, panel.tip.transform.childCount);
        Assert.Equal("-15", Label(panel.tip, 0).text);
        Assert.Equal("Anim/Down", Label(panel.tip, 0).GetComponent<Animator>().runtimeAnimatorController.name);
        Run(0.6f);
        Assert.Equal("40", panel.goldText.text);
    }

    [Fact]
    public void HudTextLabelsTakeTheirStyleAndExpire()
    {
        HUDText hud = Hud(new GameObject("Hud"));
        hud.fontSize = 30;
        // The two ints pick font index 1 (B) and controller index 1 (Down), and the float is a 1 s
        // lifetime. The colour overload also uses font B, with a 2 s lifetime.
        hud.Add("hit", 1, 1, 1f);
        hud.Add("heal", Color.green, 2f);
        Text hit = Label(hud, 0);
        Assert.Equal("hit", hit.text);
        Assert.Equal("Fonts/B", hit.font.name);
        Assert.Equal(30, hit.fontSize);
        Assert.Equal("Anim/Down", hit.GetComponent<Animator>().runtimeAnimatorController.name);
        Text heal = Label(hud, 1);
        Assert.Equal(Color.green, heal.color);
        Assert.Equal("Fonts/B", heal.font.name);

        Run(1.1f);
        // Unity's == reports the expired label as destroyed after 1.1 s, while the 2 s label stays
        // until 2.1 s.
        Assert.True(hit == null);
        Assert.Equal(1, hud.transform.childCount);
        Run(1f);
        Assert.Equal(0, hud.transform.childCount);

        hud.Add("a", 0, 0, 3f);
        hud.Add("b", 0, 0, 3f);
        // With the trailing true, only "only" remains after a frame, and its index 0 gives font A.
        hud.Add("only", 0, 0, 3f, true);
        Host.RunFrame(0.02f);
        Assert.Equal(1, hud.transform.childCount);
        Assert.Equal("only", Label(hud, 0).text);
        Assert.Equal("Fonts/A", Label(hud, 0).font.name);
    }

    /// <summary>
    /// Builds the child hierarchy the DetailPanel looks up by path before the component is added:
    /// UpBox with SpineArea, JobBox/JobIcon and Name; MiddleBox with six starred slots in each of
    /// two areas; and DownPanel/Special.
    /// </summary>
    private static DetailPanel BuildDetailPanel(GameObject parent)
    {
        GameObject root = new GameObject("DetailPanel");
        root.transform.SetParent(parent.transform, false);
        GameObject up = Node(root, "UpBox");
        Node(up, "SpineArea");
        Node(Node(up, "JobBox"), "JobIcon").AddComponent<Image>();
        Node(up, "Name").AddComponent<Text>();
        GameObject middle = Node(root, "MiddleBox");
        foreach (string area in new[] { "HPStarArea", "ATKStarArea" })
        {
            GameObject stars = Node(middle, area);
            for (int i = 0; i < 6; i++)
                Node(Node(stars, "Slot" + i), "Star");
        }
        Node(Node(root, "DownPanel"), "Special").AddComponent<Text>();
        return root.AddComponent<DetailPanel>();
    }

    /// <summary>
    /// Counts the active Star children in one area.
    /// </summary>
    private static int LitStars(DetailPanel panel, string area)
    {
        Transform stars = panel.transform.Find("MiddleBox/" + area);
        int lit = 0;
        for (int i = 0; i < stars.childCount; i++)
            lit += stars.GetChild(i).GetChild(0).gameObject.activeSelf ? 1 : 0;
        return lit;
    }

    /// <summary>
    /// After a frame, exactly one model sits under SpineArea playing WALK, with no Character or
    /// Attacks components.
    /// </summary>
    private static GameObject ShownModel(DetailPanel panel)
    {
        Host.RunFrame(0.02f);
        Transform area = panel.transform.Find("UpBox/SpineArea");
        Assert.Equal(1, area.childCount);
        GameObject model = area.GetChild(0).gameObject;
        Assert.Equal("WALK", model.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        Assert.True(model.GetComponent<Character>() == null);
        Assert.True(model.GetComponent<Attacks>() == null);
        return model;
    }

    [Fact]
    public void DetailPanelShowsTheCharacterInTheCurrentLanguage()
    {
        BattleScene.Create(DataPath);
        LTLocalization.LanguageType = LanguageType.CN;
        string id = StrategyGameData.Instance.characterDataConfig.AddCharacter("102");
        GameObject compound = new GameObject("CompoundView");
        DetailPanel panel = BuildDetailPanel(compound);
        Text name = panel.transform.Find("UpBox/Name").GetComponent<Text>();
        Text special = panel.transform.Find("DownPanel/Special").GetComponent<Text>();
        Image icon = panel.transform.Find("UpBox/JobBox/JobIcon").GetComponent<Image>();
        // Name's font size is already 22 before anything is shown.
        Assert.Equal(22, name.fontSize);

        // Model 102 in CN shows 5 HP stars, 2 ATK stars and the Job3 icon. Its model sits at y −55
        // at scale 70, on the UI layer at order −1, under CompoundView.
        panel.Show(id);
        GameObject model = ShownModel(panel);
        Assert.Equal("蛮兵", name.text);
        Assert.Equal("击中的敌人会被击晕。", special.text);
        Assert.Equal(5, LitStars(panel, "HPStarArea"));
        Assert.Equal(2, LitStars(panel, "ATKStarArea"));
        Assert.Equal("Sprites/Job3", icon.sprite.name);
        Assert.Equal(new Vector3(0, -55, 0), model.transform.localPosition);
        Assert.Equal(Vector3.one * 70, model.transform.localScale);
        MeshRenderer renderer = model.GetComponentInChildren<SkeletonAnimation>().GetComponent<MeshRenderer>();
        Assert.Equal("UI", renderer.sortingLayerName);
        Assert.Equal(-1, renderer.sortingOrder);

        LTLocalization.LanguageType = LanguageType.EN;
        // Showing model 100 in EN replaces the previous model, so there is still one child. It
        // sits at y −25 with sorting order 0.
        panel.ShowByModelId("100");
        model = ShownModel(panel);
        Assert.Equal("Knight", name.text);
        Assert.Equal("A sturdy sword fighter who knocks foes into the air.", special.text);
        Assert.Equal(4, LitStars(panel, "HPStarArea"));
        Assert.Equal(3, LitStars(panel, "ATKStarArea"));
        Assert.Equal("Sprites/Job1", icon.sprite.name);
        Assert.Equal(new Vector3(0, -25, 0), model.transform.localPosition);
        Assert.Equal(0, model.GetComponentInChildren<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder);

        // Under a HeroView parent, model 104 renders at sorting order 1.
        panel.transform.SetParent(new GameObject("HeroView").transform, false);
        panel.ShowByModelId("104");
        model = ShownModel(panel);
        Assert.Equal("Sprites/Job5", icon.sprite.name);
        Assert.Equal(1, model.GetComponentInChildren<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder);
    }

    private static XJText LocalizedText(int key, params LanguageToFont[] entries)
    {
        GameObject go = new GameObject("Text" + key);
        go.AddComponent<Text>();
        // Scale 2 lets the test see whether a language entry replaces the scale.
        go.transform.localScale = Vector3.one * 2;
        XJText text = go.AddComponent<XJText>();
        text.textKey = key;
        text.languageToFontArray.AddRange(entries);
        return text;
    }

    [Fact]
    public void XJTextTakesTheFontColourAndScaleOfTheLanguage()
    {
        BattleScene.Create(DataPath);
        LTLocalization.LanguageType = LanguageType.CN;
        LanguageToFont en = new LanguageToFont { languageType = LanguageType.EN, fontType = FontType.Normal, useDefaultFontColor = true };
        LanguageToFont cn = new LanguageToFont { languageType = LanguageType.CN, fontType = FontType.Title, fontColor = Color.red, scalefactor = 1.5f };
        XJText configured = LocalizedText(1001, en, cn);
        XJText fallback = LocalizedText(1002, en);
        Host.RunFrame(0.02f);

        // The CN entry gives the Title font, red and scale 1.5, replacing the 2.
        Text text = configured.GetComponent<Text>();
        Assert.Equal("金币", text.text);
        Assert.Equal("Fonts/Title", text.font.name);
        Assert.Equal(Color.red, text.color);
        Assert.Equal(Vector3.one * 1.5f, configured.transform.localScale);

        // With no CN entry, the text falls back to the Default font and white.
        text = fallback.GetComponent<Text>();
        Assert.Equal("战斗", text.text);
        Assert.Equal("Fonts/Default", text.font.name);
        Assert.Equal(Color.white, text.color);

        LTLocalization.LanguageType = LanguageType.EN;
        // Reset switches the key and applies the text of the current language, EN.
        fallback.Reset(1001);
        Assert.Equal("Gold", text.text);
        XJText english = LocalizedText(1002, en, cn);
        Host.RunFrame(0.02f);
        Assert.Equal("Battle", english.GetComponent<Text>().text);
        // The EN entry with useDefaultFontColor gives the Normal font with white text.
        Assert.Equal("Fonts/Normal", english.GetComponent<Text>().font.name);
        Assert.Equal(Color.white, english.GetComponent<Text>().color);
    }

    [Fact]
    public void ContextsNameTheirViews()
    {
        UIType menu = new HomeSceneMainMenuContext().ViewType;
        Assert.Equal("HomeSceneMainMenuView", menu.Name);
        // Two instances return the same ViewType object.
        Assert.Same(menu, new HomeSceneMainMenuContext().ViewType);

        ToastContext first = new ToastContext("saved", ToastStyle.Normal);
        ToastContext last = new ToastContext("no gold", ToastStyle.Warning);
        // Instance is the most recently constructed toast, and both toasts share one "Toast" view
        // type.
        Assert.Same(last, ToastContext.Instance);
        Assert.Equal("no gold", ToastContext.Instance.content);
        Assert.Equal(ToastStyle.Warning, ToastContext.Instance.toastStyle);
        Assert.Equal("Toast", first.ViewType.Name);
        Assert.Same(first.ViewType, last.ViewType);
    }
}
