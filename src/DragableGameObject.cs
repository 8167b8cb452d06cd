/*
 * Drags a UI object with the pointer once the pointer has moved more than 50 pixels from where it
 * was pressed, recording progress in dragState. OnPointerDown starts a timer, Update decides
 * whether dragging is allowed, OnDrag moves the object, and OnPointerUp records RELEASE and calls
 * OnDragEnd through a delegate bound in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
/// <summary>
/// dragable game object UI
/// </summary>
public class DragableGameObject : MonoBehaviour,IDragHandler
    ,IPointerDownHandler,IPointerUpHandler
{
    /// <summary>
    /// With a wait of 0, the first Update after a press that sees elapsed time enables dragging.
    /// The exception is when the pointer has already moved past ignoreOffset in that frame: that
    /// resets the timer and keeps dragging blocked for the rest of the press.
    /// </summary>
    private const float dragWaitTime = 0;

    private Vector3 startPoint;
    private float time;

    //控制拖拽的运动条件
    private bool buxudong;
    private bool kaishijishi;
    /// <summary>
    /// 取消拖动的偏移值
    /// </summary>
    private const float ignoreOffset = 50;

    // store the drag object state
    protected DragState dragState;

    /// <summary>
    /// 离开了原位的点
    /// </summary>
    private bool leaveSlot;

    //拖拽对象的postion
    private RectTransform rectTransform;

    //松开之时 
    private System.Action OnDragEndDelegate;
    private Vector3 offsetPos = Vector3.zero;

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!buxudong)
        {
            if (!leaveSlot)
            { //没离开卡片位置的时候
                // Until leaveSlot is set, the object stays where it is; the first drag event more
                // than 50 pixels from the press point snaps the object to the pointer and marks it
                // DRAGGING.
                Vector3 curOffset = Input.mousePosition - startPoint;
                //计算鼠标和开始时候的偏移
                //如果偏移值退出去了 
                if (curOffset.magnitude > ignoreOffset)
                {
                    //鼠标直接拖拽set相应的坐标位置 
                    rectTransform.position = Input.mousePosition;
                    dragState = DragState.DRAGGING;
                    leaveSlot = true;
                }

            }
            else
            {
                //随着鼠标的移动，world 做相应位置的变化 
                transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Later moves follow the pointer in world space through the main camera, with z
                // forced to 100.
                transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                100
                );
            }
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (offsetPos == Vector3.zero)
        {
            offsetPos = Input.mousePosition;
        }

        time = 0;
        buxudong = true;
        kaishijishi = true;
        leaveSlot = false;
        startPoint = Input.mousePosition;

        dragState = DragState.START;

    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        kaishijishi = false;
        buxudong = true;
        dragState = DragState.RELEASE;

        // Calls the delegate assigned in Start, so Start must already have run; because it invokes
        // the virtual OnDragEnd, subclass overrides run.
        OnDragEndDelegate();
    }

    public virtual void OnDragEnd()
    {

    }
    private void Update()
    {
        if (kaishijishi)
        {
            time += Time.deltaTime;

            if ((Input.mousePosition - startPoint).magnitude > ignoreOffset)
            {
                time = 0;
                kaishijishi = false;
            }

            if (time > dragWaitTime)
            {
                buxudong = false;
            }
        }
    }


    // Use this for initialization
    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        OnDragEndDelegate = OnDragEnd;
    }



}
