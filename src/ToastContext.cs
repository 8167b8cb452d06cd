/*
 * A UI context of the manager's "Toast" type carrying message and style; each construction
 * replaces the static Instance.
 */
using UnityEngine;
using ZendaRa;

public class ToastContext : BaseContext
{
    public static ToastContext Instance;
    public string content;
    public ToastStyle toastStyle;


    public ToastContext(string content, ToastStyle toastStyle):base(Singleton<UIManager>.Instance.GetUIType("Toast"))
    {
        Instance = this;
        this.content = content;
        this.toastStyle = toastStyle;
    }
}
