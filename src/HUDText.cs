/*
 * Spawns short-lived text labels under targetPoint, each a stretched, centred Text with a chosen
 * font and an Animator driving its effect, destroyed after lifeCycle seconds. The overloads store
 * font, controller index or colour in fields and then call the core Add, so settings not passed
 * carry over from earlier calls. With singleton set, earlier labels are cleared first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDText : MonoBehaviour
{
    public int fontSize = 14;
    public System.Collections.Generic.List<RuntimeAnimatorController> controllers;//特效列表
    public Transform targetPoint;//特效位置
    public System.Collections.Generic.List<Font> fonts;//字体
    int fontIndex;//字体
    int controllerIndex;//动画
    GameObject hudText;//实例化的对象
    Text txt;//实例化对象组件

    bool singleton;//是否单例
    float lifeCycle;

    Color color;

    public void Add(string text, int fontIndex, int controllerIndex, float lifeCycle = 3f,bool singleton=false)
    {
        this.controllerIndex = controllerIndex;
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle,singleton);
    }

    public void Add(string text, Color color, float lifeCycle = 3f, bool singleton = false)
    {
        this.color = color;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    public void Add(string text, int fontIndex, float lifeCycle = 3f, bool singleton = false)
    {
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="text">文本</param>
    /// <param name="lifeCycle">生命周期</param>
    public void Add(string text, float lifeCycle = 3f,bool singleton=false)
    {
        if (singleton)
        {
            //若设置了单例
            DestroyAll();
        }

        hudText = new GameObject();
        hudText.name = "HUDText_"+text;
        hudText.transform.SetParent(targetPoint);
        hudText.transform.localPosition = Vector3.zero;
        hudText.transform.localRotation = Quaternion.identity;
        txt = hudText.AddComponent<Text>();
        RectTransform trans = txt.GetComponent<RectTransform>();
        // Full-range anchors with zero offsets make the label fill targetPoint's rect.
        trans.anchorMin = Vector2.zero;
        trans.anchorMax = Vector2.one;
        trans.offsetMin = Vector2.zero;
        trans.offsetMax = Vector2.zero;
        txt.alignment = TextAnchor.MiddleCenter;
        // fontIndex and controllerIndex must be valid indexes into fonts and controllers.
        txt.font = fonts[fontIndex];
        txt.fontSize = fontSize;
        txt.color = color;
        txt.text = text;
        Animator animator = hudText.AddComponent<Animator>();
        animator.runtimeAnimatorController = controllers[controllerIndex];

        // The delayed Destroy removes the label after lifeCycle seconds, 3 by default.
        Destroy(hudText,lifeCycle );
    }

    /// <summary>
    /// Removes every child of this component's own transform; Destroy is deferred to the end of the
    /// frame, so childCount does not shrink during the loop.
    /// </summary>
    public void DestroyAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
