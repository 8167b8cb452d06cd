/*
 * Creates a UI context bound to the HomeSceneMainMenuView type from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class HomeSceneMainMenuContext : BaseContext
{
    public HomeSceneMainMenuContext()
        : base(Singleton<UIManager>.Instance.GetUIType("HomeSceneMainMenuView"))
    {
    }
}
