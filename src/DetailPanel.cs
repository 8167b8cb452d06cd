/*
 * Fills a hero detail panel from character config data. Awake caches the panel's parts by
 * hierarchy path, Show looks a character up by id, ShowByModelId looks it up by model id, and
 * Clear hides the panel's sections. Both show methods follow the same sequence: reactivate the
 * section children, switch off all stars, pick the job icon, replace the model under SpineArea
 * with a fresh instance of the character prefab, strip that copy of its gameplay components, then
 * fill in the name, stars and description. AddY finishes by adjusting the model's position and
 * scale per model id. Awake must have run first, since every other method reads the arrays it
 * fills.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 英雄查看面板
/// </summary>
public class DetailPanel : MonoBehaviour {


    /// <summary>
    /// Parent of the displayed character model; each show call destroys its children and
    /// instantiates the new model here.
    /// </summary>
    private Transform spineArea;
    private Image jobIcon;
    private Text nameText;
    private Transform HPStarArea;
    private Transform ATKStarArea;
    /// <summary>
    /// Each entry is the first child of one slot under HPStarArea, so toggling it leaves the slot
    /// object itself active; the area may hold at most six slots, since Awake stores one entry per
    /// child.
    /// </summary>
    private GameObject[] HPstar;
    private GameObject[] ATKstar;
    private Text special;
    private Transform UpBox;
    private Transform MiddleBox;
    private Transform DownBox;
    /// <summary>
    /// Direct children of the three boxes, at most five per box; entries past a box's child count
    /// stay null, which is why Clear and the show methods check for null before toggling.
    /// </summary>
    private GameObject[] UpBoxChildern;
    private GameObject[] MiddleBoxChildern;
    private GameObject[] DownBoxChildern;
    /// <summary>
    /// Character most recently shown; each show call overwrites it.
    /// </summary>
    private ZendaRa.StrategyGameKit.CharacterData characterData;
    void Awake () {
        HPstar = new GameObject[6];
        ATKstar = new GameObject[6];
        UpBoxChildern = new GameObject[5];
        MiddleBoxChildern = new GameObject[5];
        DownBoxChildern = new GameObject[5];
        // Paths follow the panel prefab's layout; if a child is renamed, Find returns null and the
        // GetComponent call on that result throws. DownBox is the object named DownPanel, which
        // also holds the Special text.
        spineArea = transform.Find("UpBox/SpineArea");
        jobIcon = transform.Find("UpBox/JobBox/JobIcon").GetComponent<Image>();
        nameText = transform.Find("UpBox/Name").GetComponent<Text>();
        HPStarArea = transform.Find("MiddleBox/HPStarArea");
        ATKStarArea = transform.Find("MiddleBox/ATKStarArea");
        special = transform.Find("DownPanel/Special").GetComponent<Text>();
        UpBox = transform.Find("UpBox");
        MiddleBox = transform.Find("MiddleBox");
        DownBox = transform.Find("DownPanel");
        
        // Slots are stored in sibling order, so the stars lit later are always the first ones in
        // the area.
        for (int i = 0;i< HPStarArea.childCount;i++)
        {
            HPstar[i] = HPStarArea.GetChild(i).GetChild(0).gameObject;
        }

        for(int i = 0;i< ATKStarArea.childCount;i++)
        {
            ATKstar[i] = ATKStarArea.GetChild(i).GetChild(0).gameObject;
        }

        for(int i = 0;i< UpBox.childCount;i++)
        {
            UpBoxChildern[i] = UpBox.GetChild(i).gameObject;
        }

        for (int i = 0; i < MiddleBox.childCount; i++)
        {
            MiddleBoxChildern[i] = MiddleBox.GetChild(i).gameObject;
        }

        for (int i = 0; i < DownBox.childCount; i++)
        {
            DownBoxChildern[i] = DownBox.GetChild(i).gameObject;
        }

        // Chinese text gets smaller fonts, 22 for the name and 20 for the description; other
        // languages keep the sizes set on the components.
        if(ZendaRa.LTLocalization.LanguageType == ZendaRa.LanguageType.CN)
        {
            nameText.fontSize = 22;
            special.fontSize = 20;
        }
    }

    /// <summary>
    /// Hides every cached section child. This also hides the model, because SpineArea sits inside
    /// UpBox. The model and the star states are left in place for the next show call to overwrite.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < UpBoxChildern.Length; i++)
        {
            if (UpBoxChildern[i] != null)
            {
                UpBoxChildern[i].SetActive(false);
            }
        }
        for (int i = 0; i < MiddleBoxChildern.Length; i++)
        {
            if (MiddleBoxChildern[i] != null)
            {
                MiddleBoxChildern[i].SetActive(false);
            }
        }
        for (int i = 0; i < DownBoxChildern.Length; i++)
        {
            if (DownBoxChildern[i] != null)
            {
                DownBoxChildern[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Rebuilds the whole panel from the character stored under id; sections are reactivated first,
    /// so a panel hidden by Clear becomes visible again.
    /// </summary>
    public void Show(string id)
    {
        for (int i = 0; i < UpBoxChildern.Length; i++)
        {
            if (UpBoxChildern[i] != null)
            {
                UpBoxChildern[i].SetActive(true);
            }
        }
        for (int i = 0; i < MiddleBoxChildern.Length; i++)
        {
            if (MiddleBoxChildern[i] != null)
            {
                MiddleBoxChildern[i].SetActive(true);
            }
        }
        for (int i = 0; i < DownBoxChildern.Length; i++)
        {
            if (DownBoxChildern[i] != null)
            {
                DownBoxChildern[i].SetActive(true);
            }
        }
        // All stars are switched off before the counts are applied, so a character with fewer
        // stars than the previous one doesn't keep the extra stars lit.
        for (int i = 0; i < HPstar.Length; i++)
        {
            HPstar[i].SetActive(false);
        }
        for (int i = 0; i < ATKstar.Length; i++)
        {
            ATKstar[i].SetActive(false);
        }
       
        characterData = ZendaRa.StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataDictionary[id];
        // A code tb-N selects JobSpriteArray[N-1]; any other value leaves the icon from the
        // previously shown character.
        switch (characterData.specialDescription)
        {
            case "tb-1":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[0];
                break;
            case "tb-2":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[1];
                break;
            case "tb-3":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[2];
                break;
            case "tb-4":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[3];
                break;
            case "tb-5":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[4];
                break;
        }

        // Destroy is deferred to end of frame, so childCount stays unchanged and GetChild(i)
        // queues every old model.
        for (int i = 0; i < spineArea.childCount; i++)
            Destroy(spineArea.GetChild(i).gameObject);

        // The prefab is instantiated under SpineArea at its origin; a scale of 70 is the default,
        // which AddY may lower for some models.
        GameObject photo = Instantiate(Resources.Load(characterData.resourcePath), spineArea) as GameObject;
        photo.transform.localPosition = Vector3.zero;
        photo.transform.localScale = Vector3.one * 70;
        // Sets the WALK animation on the first SkeletonAnimation found in the copy.
        photo.GetComponentInChildren<SkeletonAnimation>().AnimationName = "WALK";
        MeshRenderer meshRenderer = photo.GetComponentInChildren<SkeletonAnimation>().GetComponent<MeshRenderer>();
        // Order -1 on the UI sorting layer places the mesh among the UI elements; ShowByModelId
        // uses 0 or 1 instead.
        meshRenderer.sortingLayerName = "UI";
        meshRenderer.sortingOrder = -1;
        // Removing these components leaves a display-only copy; like the old model's destruction,
        // their removal takes effect at the end of the frame.
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.Character>());
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.Attacks>());
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.GroundMovement>());
        Destroy(photo.GetComponentInChildren<BoxCollider2D>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.CharacterHurtBox>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.AnimationBridge>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.UnitySpriteDirectionFacer>());
        Destroy(photo.GetComponent<BloodPanel>());
        // Relies on the prefab having an object at child 1, then child 0, then child 0; that
        // object is removed from the copy.
        Destroy( photo.transform.GetChild(1).GetChild(0).GetChild(0).gameObject);

        nameText.text = ZendaRa.LTLocalization.GetText(characterData.name);
        // bloodStars and attackStars light stars from index 0 upward, so each must stay between 0
        // and the number of star slots; for example, 3 lights HPstar[0] through HPstar[2].
        for (int i=0;i < characterData.bloodStars; i++)
        {
            HPstar[i].SetActive(true);
        }
        for (int i = 0; i < characterData.attackStars; i++)
        {
            ATKstar[i].SetActive(true);
        }
        special.text= ZendaRa.LTLocalization.GetText(characterData.destription);

        // Runs last, so its per-model values override the zero position and the scale of 70 set
        // above.
        AddY(photo.transform, characterData.modelId);
    }

    /// <summary>
    /// Same flow as Show, but looked up by model id in characterDataModelDictionary, and with a
    /// sorting order that depends on the panel's parent.
    /// </summary>
    public void ShowByModelId(string modelId)
    { 
        for (int i = 0; i < UpBoxChildern.Length; i++)
        {
            if (UpBoxChildern[i] != null)
            {
                UpBoxChildern[i].SetActive(true);
            }
        }
        for (int i = 0; i < MiddleBoxChildern.Length; i++)
        {
            if (MiddleBoxChildern[i] != null)
            {
                MiddleBoxChildern[i].SetActive(true);
            }
        }
        for (int i = 0; i < DownBoxChildern.Length; i++)
        {
            if (DownBoxChildern[i] != null)
            {
                DownBoxChildern[i].SetActive(true);
            }
        }
        for (int i = 0; i < HPstar.Length; i++)
        {
            HPstar[i].SetActive(false);
        }
        for (int i = 0; i < ATKstar.Length; i++)
        {
            ATKstar[i].SetActive(false);
        }

        characterData = ZendaRa.StrategyGameKit.StrategyGameData.Instance.characterDataConfig.characterDataModelDictionary[modelId];
        switch (characterData.specialDescription)
        {
            case "tb-1":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[0];
                break;
            case "tb-2":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[1];
                break;
            case "tb-3":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[2];
                break;
            case "tb-4":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[3];
                break;
            case "tb-5":
                jobIcon.sprite = MonsterCraftGameData.Instance.UISpriteArray.JobSpriteArray[4];
                break;
        }

        for (int i = 0; i < spineArea.childCount; i++)
            Destroy(spineArea.GetChild(i).gameObject);

        GameObject photo = Instantiate(Resources.Load(characterData.resourcePath), spineArea) as GameObject;
        photo.transform.localPosition = Vector3.zero;
        photo.transform.localScale = Vector3.one * 70;
        photo.GetComponentInChildren<SkeletonAnimation>().AnimationName = "WALK";
        MeshRenderer meshRenderer = photo.GetComponentInChildren<SkeletonAnimation>().GetComponent<MeshRenderer>();
        meshRenderer.sortingLayerName = "UI";
        // A panel whose parent is named CompoundView draws the model at order 0; any other parent
        // gives order 1. Both sort above the -1 that Show uses.
        if(gameObject.transform.parent.gameObject.name.Equals("CompoundView"))
        {
            meshRenderer.sortingOrder = 0;
        }
        else
        {
            meshRenderer.sortingOrder = 1;
        }
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.Character>());
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.Attacks>());
        Destroy(photo.GetComponent<ZendaRa.StrategyGameKit.GroundMovement>());
        Destroy(photo.GetComponentInChildren<BoxCollider2D>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.CharacterHurtBox>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.AnimationBridge>());
        Destroy(photo.GetComponentInChildren<ZendaRa.StrategyGameKit.UnitySpriteDirectionFacer>());
        Destroy(photo.GetComponent<BloodPanel>());
        Destroy(photo.transform.GetChild(1).GetChild(0).GetChild(0).gameObject);

        nameText.text = ZendaRa.LTLocalization.GetText(characterData.name);
        for (int i = 0; i < characterData.bloodStars; i++)
        {
            HPstar[i].SetActive(true);
        }
        for (int i = 0; i < characterData.attackStars; i++)
        {
            ATKstar[i].SetActive(true);
        }
        special.text = ZendaRa.LTLocalization.GetText(characterData.destription);

        AddY(photo.transform, characterData.modelId);

    }
    /// <summary>
    /// Moves the model down by a per-model amount and shrinks some models from 70. For example,
    /// model 106 ends at y -65 with scale 65, and model 111 at y -60 with scale 60. Ids outside 100
    /// to 119 keep the position and scale the caller set. photo is already the Transform, so
    /// photo.transform is the same object.
    /// </summary>
    private void AddY(Transform photo, string modelId)
    {
        switch (modelId)
        {
            case "100":
                photo.localPosition = new Vector3(0, -25, 0);
                break;
            case "101":
                photo.localPosition = new Vector3(0, -50, 0);
                break;
            case "102":
                photo.localPosition = new Vector3(0, -55, 0);
                break;
            case "103":
                photo.localPosition = new Vector3(0, -55, 0);
                break;
            case "104":
                photo.localPosition = new Vector3(0, -55, 0);
                break;
            case "105":
                photo.localPosition = new Vector3(0, -63, 0);
                break;
            case "106":
                photo.localPosition = new Vector3(0, -65, 0);
                photo.transform.localScale = Vector3.one * 65;
                break;
            case "107":
                photo.localPosition = new Vector3(0, -58, 0);
                break;
            case "108":
                photo.localPosition = new Vector3(0, -65, 0);
                photo.transform.localScale = Vector3.one * 60;
                break;
            case "109":
                photo.localPosition = new Vector3(0, -55, 0);
                break;
            case "110":
                photo.localPosition = new Vector3(0, -50, 0);
                break;
            case "111":
                photo.localPosition = new Vector3(0, -60, 0);
                photo.transform.localScale = Vector3.one * 60;
                break;
            case "112":
                photo.localPosition = new Vector3(0, -65, 0);
                break;
            case "113":
                photo.localPosition = new Vector3(0, -66, 0);
                photo.transform.localScale = Vector3.one * 60;
                break;
            case "114":
                photo.localPosition = new Vector3(0, -62, 0);
                photo.transform.localScale = Vector3.one * 65;
                break;
            case "115":
                photo.localPosition = new Vector3(0, -66, 0);
                photo.transform.localScale = Vector3.one * 60;
                break;
            case "116":
                photo.localPosition = new Vector3(0, -64, 0);
                break;
            case "117":
                photo.localPosition = new Vector3(0, -50, 0);
                break;
            case "118":
                photo.localPosition = new Vector3(0, -50, 0);
                break;
            case "119":
                photo.localPosition = new Vector3(0, -50, 0);
                break;
        }
    }

}
