/*
 * Runs a drag-and-drop between a recycled scrolling item list and a fixed row of slot frames.
 * InventoryPickupItem calls OnHeroBeginDrag after a press is held. From then on, currentPickupItem
 * is non-null, and Update feeds single-touch moves to MouseMove and the release to MouseUp.
 * MouseUp snaps the item into the nearest frame within MIN_DRAG_GAP, shifts or swaps the slot
 * contents, or sends the item back to its list cell. selectedItemArray and selectedItemIDSet
 * record slot contents and must change together, because list cells read the set to grey out
 * chosen items. Init must run before any drag or InitStartSelectItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZendaRa
{
    public class InventoryManager : MonoBehaviour
    {

        /// <summary>
        /// Global one-drag lock. A press on any item sets it, InventoryPickupItem.OnPointerDown
        /// reads it to ignore further presses, and it is cleared when a drop finishes, on a tap, in
        /// Clear and in OnEnable.
        /// </summary>
        public static bool ITEM_MOVEING;

        /// <summary>
        /// World-space radius. A frame counts as a drop or highlight target only when the carried
        /// item's position is closer than this, and the nearest such frame wins: with frames at 0.8
        /// and 0.3 the 0.3 one is chosen, and at 1.2 none is.
        /// </summary>
        private const float MIN_DRAG_GAP = 1f;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; items reach the manager through it, so the last
        /// instance to wake replaces any earlier one.
        /// </summary>
        public static InventoryManager Instance;

        /// <summary>
        /// Pool key for the carried copy and for the items InitStartSelectItem places.
        /// </summary>
        public string itemPrefabPath;

        /// <summary>
        /// Drop positions of the slots; selectedItemArray and highLightFrameArray are indexed in
        /// parallel with it.
        /// </summary>
        public Transform[] selectedFrameArray;

        public Transform[] highLightFrameArray;

        /// <summary>
        /// Number of entries the list shows, handed to scrollRect in Init.
        /// </summary>
        public int totalCount;

        /// <summary>
        /// Item placed in each slot, or null; Init sizes it to selectedFrameArray.
        /// </summary>
        [HideInInspector]
        public InventoryPickupItem[] selectedItemArray;

        /// <summary>
        /// Index values of the items currently in slots, kept in step with selectedItemArray.
        /// </summary>
        private HashSet<int> selectedItemIDSet;

        public LoopScrollRect scrollRect;

        /// <summary>
        /// Item following the finger; non-null means a drag is in progress, and Update acts only
        /// then.
        /// </summary>
        private InventoryPickupItem currentPickupItem;

        /// <summary>
        /// True while a dropped item flies to its place, so that a tap meanwhile does not drop it
        /// again.
        /// </summary>
        private bool dropSettling;

        /// <summary>
        /// Scratch reference reused while InitStartSelectItem fills slots.
        /// </summary>
        private InventoryPickupItem ipi;

        /// <summary>
        /// Space the touch point is converted into by MouseMove; fetched in Init.
        /// </summary>
        private RectTransform rectTransform;

        public HashSet<int> SelectedItemIDSet   
        {
            get
            {
                return selectedItemIDSet;
            }
        }

        public InventoryPickupItem CurrentPickupItem
        {
            get
            {
                return currentPickupItem;
            }
        }
        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Creates the slot array and ID set empty, so a second call forgets anything placed
        /// before.
        /// </summary>
        public void Init()
        {
            scrollRect.totalCount = totalCount;

            rectTransform = GetComponent<RectTransform>();

            selectedItemArray = new InventoryPickupItem[selectedFrameArray.Length];

            selectedItemIDSet = new HashSet<int>();
        }

        private void OnEnable()
        {
            ITEM_MOVEING = false;

            // A carried item goes back to the pool, and the list is freed and rebuilt, so that its
            // source cell is no longer greyed.
            if (currentPickupItem != null)
            {
                ResourceManager.Instance.ReturnTransformToPool(currentPickupItem.transform);
                scrollRect.enabled = true;
                scrollRect.RefreshCells();
            }

            currentPickupItem = null;

            HightLightSelectedFrame();

            // Slot items are put back exactly on their frames.
            for (int i = 0; i < selectedItemArray.Length; i++)
            {
                if (selectedItemArray[i] != null)
                {
                    selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                }
            }
        }

        // 拾取
        public void OnHeroBeginDrag(InventoryPickupItem item)
        {
            switch (item.ItemStatus)
            {
                case InventoryItemStatus.IN_INVENTORY:     // 从盘中拿出来，道具置灰
                    // The list cell stays in place but greyed, and the finger carries a pooled
                    // copy with the same Index, enlarged by 1.1 to show it is lifted.
                    item.ItemStatus = InventoryItemStatus.DISABLE;
                    currentPickupItem = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true).GetComponent<InventoryPickupItem>();
                    currentPickupItem.Init(item.Index);
                    currentPickupItem.ItemStatus = InventoryItemStatus.OUT_INVENTORY;
                    currentPickupItem.transform.SetParent(transform);
                    currentPickupItem.transform.localScale = Vector3.one * 1.1f;
                    currentPickupItem.transform.position = item.transform.position;

                    // The list cannot scroll while the copy is carried; the drop paths in MouseUp
                    // turn it back on.
                    scrollRect.enabled = false;
                    break;
                case InventoryItemStatus.OUT_INVENTORY:    // 外部拿出，拖动中，无需特殊处理
                    
                    break;
                case InventoryItemStatus.IN_TARGET_GROUP:  // 准备离开道具栏，从道具列表中删除
                    // A slot item is carried itself, with no copy. It leaves the slot array and ID
                    // set now, so a drop elsewhere or back into the list finds the slot free.
                    currentPickupItem = item;

                    currentPickupItem.ItemStatus = InventoryItemStatus.OUT_TARGET_GROUP;

                    selectedItemArray[item.IndexAtTargetGroup] = null;
                    
                    selectedItemIDSet.Remove(item.Index);

                    currentPickupItem.IndexAtTargetGroup = -1;

                    // Drawn above its siblings while dragged.
                    currentPickupItem.transform.SetAsLastSibling();
                    break;
                default:
                    break;
            }
        }

        // 拖动
        private void MouseMove(Vector3 position)
        {
            // Takes Input.mousePosition, converts it into this rect's local space with
            // Camera.main, and puts the carried item there.
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, Camera.main, out localPosition);
            currentPickupItem.transform.localPosition = localPosition;
        }

        private void MouseUp(Vector3 position)
        {
            // Picks the nearest frame closer than MIN_DRAG_GAP with the same test
            // HightLightSelectedFrame uses, so the item lands on the frame that was shown
            // highlighted.
            float minDis = float.MaxValue;
            int selectIndex = -1;
            for (int i = 0;  i < selectedFrameArray.Length; i++)
            {
                float currentDis = Vector2.Distance(currentPickupItem.transform.position, selectedFrameArray[i].position);
                if (currentDis < MIN_DRAG_GAP && minDis > currentDis)
                {
                    minDis = currentDis;
                    selectIndex = i;
                }
            }

            if (selectIndex != -1)
            {
                // 如果拖拽到一个空的道具位置上,直接放入
                if (selectedItemArray[selectIndex] ==  null)
                {
                    // Every completed drop ends the same way: the item is placed at scale one and
                    // the list is re-enabled. currentPickupItem is cleared so Update stops
                    // tracking, highlights go off and ITEM_MOVEING is lowered.
                    selectedItemArray[selectIndex] = currentPickupItem;

                    selectedItemIDSet.Add(currentPickupItem.Index);

                    currentPickupItem.IndexAtTargetGroup = selectIndex;

                    currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;

                    currentPickupItem.transform.position = selectedFrameArray[selectIndex].transform.position;
                    currentPickupItem.transform.localScale = Vector3.one;

                    scrollRect.enabled = true;
                    currentPickupItem = null;
                    HightLightSelectedFrame();

                    ITEM_MOVEING = false;
                }
                // 如果拖拽到一个非空的道具位置上,顺移到空位上,然后放下
                else
                {
                    // The slot the carried item was lifted from was set to null in
                    // OnHeroBeginDrag, so the array holds a gap for one of the two searches below
                    // to find.
                    int slotCount = selectedItemArray.Length;
                    int nextEmptyIndex = -1;
                    // 如果是从选中状态拖过来的,顺移
                    if (currentPickupItem.ItemStatus == InventoryItemStatus.OUT_TARGET_GROUP)
                    {
                        // Looks right from the target for the first gap and pushes the run in
                        // between one slot right. With [A, B, null, C] and a drop on slot 0, the
                        // gap is 2, B moves to 2, A to 1, and the item takes 0, giving [item, A,
                        // B, C].
                        for (int i = selectIndex; i < slotCount; i++)
                        {
                            if (selectedItemArray[i] == null)
                            {
                                nextEmptyIndex = i;
                                break;
                            }
                        }
                        if (nextEmptyIndex != -1)
                        {
                            for (int i = nextEmptyIndex; i > selectIndex; i--)
                            {
                                selectedItemArray[i] = selectedItemArray[i - 1];
                                selectedItemArray[i].IndexAtTargetGroup = i;
                                selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                            }
                            selectedItemArray[selectIndex] = currentPickupItem;

                            selectedItemIDSet.Add(currentPickupItem.Index);

                            currentPickupItem.IndexAtTargetGroup = selectIndex;

                            currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;

                            currentPickupItem.transform.position = selectedFrameArray[selectIndex].transform.position;
                            currentPickupItem.transform.localScale = Vector3.one;

                            scrollRect.enabled = true;
                            currentPickupItem = null;
                            HightLightSelectedFrame();

                            ITEM_MOVEING = false;
                        }
                        else
                        {
                            // No gap to the right, so it looks left and pulls the run one slot
                            // left. With [A, null, B, C] and a drop on slot 3, the gap is 1, B
                            // moves to 1, C to 2, and the item takes 3.
                            nextEmptyIndex = -1;
                            for (int i = selectIndex; i >= 0; i--)
                            {
                                if (selectedItemArray[i] == null)
                                {
                                    nextEmptyIndex = i;
                                    break;
                                }
                            }
                            if (nextEmptyIndex != -1)
                            {
                                for (int i = nextEmptyIndex; i < selectIndex; i++)
                                {
                                    selectedItemArray[i] = selectedItemArray[i + 1];
                                    selectedItemArray[i].IndexAtTargetGroup = i;
                                    selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                                }
                                selectedItemArray[selectIndex] = currentPickupItem;

                                selectedItemIDSet.Add(currentPickupItem.Index);

                                currentPickupItem.IndexAtTargetGroup = selectIndex;

                                currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;

                                currentPickupItem.transform.position = selectedFrameArray[selectIndex].transform.position;
                                currentPickupItem.transform.localScale = Vector3.one;

                                scrollRect.enabled = true;
                                currentPickupItem = null;
                                HightLightSelectedFrame();

                                ITEM_MOVEING = false;
                            }
                        }

                        

                    }
                    // 如果是从筹码盘拖过来的,替换该位置的数据，并将替换出来的道具归位
                    else
                    {
                        // The carried copy came from the list, so it takes the slot and the
                        // occupant goes back to the list.
                        InventoryPickupItem removeItem = selectedItemArray[selectIndex];

                        // 有可能是同一个
                        selectedItemIDSet.Remove(removeItem.Index);

                        selectedItemArray[selectIndex] = currentPickupItem;

                        // Because the old ID is removed before the new one is added, the ID still
                        // ends up in the set when both items share an Index.
                        selectedItemIDSet.Add(currentPickupItem.Index);

                        currentPickupItem.IndexAtTargetGroup = selectIndex;

                        currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;

                        currentPickupItem.transform.position = selectedFrameArray[selectIndex].transform.position;

                        currentPickupItem.transform.localScale = Vector3.one;

                        // Stays off until the displaced item has been put away.
                        scrollRect.enabled = false;

                        // The cell showing the displaced item's Index is where it returns.
                        Transform removeItemTargetTransform = scrollRect.GetCellTransform(removeItem.Index);

                        // Without a cell transform, the displaced item is pooled at once.
                        if(removeItemTargetTransform == null)
                        {
                            removeItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                            removeItem.IndexAtTargetGroup = -1;

                            ResourceManager.Instance.ReturnTransformToPool(removeItem.transform);

                            scrollRect.enabled = true;
                            currentPickupItem = null;
                            HightLightSelectedFrame();

                            ITEM_MOVEING = false;
                        }
                        else
                        {
                            // Blocks Update's input handling during the 0.05 s flight. The
                            // completion lowers the flag, pools the flown item, sets the list cell
                            // back to IN_INVENTORY and refreshes that one cell.
                            dropSettling = true;
                            removeItem.transform.DOMove(removeItemTargetTransform.position, 0.05f).OnComplete(() =>
                            {
                                dropSettling = false;
                                removeItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                                removeItem.IndexAtTargetGroup = -1;

                                ResourceManager.Instance.ReturnTransformToPool(removeItem.transform);

                                InventoryPickupItem removeItemInTargetTransform = removeItemTargetTransform.GetComponent<InventoryPickupItem>();
                                removeItemInTargetTransform.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                                removeItemInTargetTransform.IndexAtTargetGroup = -1;
                                scrollRect.RefreshCell(removeItem.Index);

                                scrollRect.enabled = true;
                                currentPickupItem = null;
                                HightLightSelectedFrame();

                                ITEM_MOVEING = false;
                            });
                        }
                    }
                }

            }
            else
            {
                // No frame in range, so the item returns to the list cell for its Index. This also
                // covers a slot item dragged away, which OnHeroBeginDrag already removed from the
                // slot records.
                Transform removeItemTargetTransform = scrollRect.GetCellTransform(currentPickupItem.Index);
                // With no cell transform the item is pooled at once; otherwise it flies there over
                // 0.2 s with dropSettling raised, and the whole list is refreshed when it lands.
                if (removeItemTargetTransform == null)
                {
                    currentPickupItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                    currentPickupItem.IndexAtTargetGroup = -1;

                    ResourceManager.Instance.ReturnTransformToPool(currentPickupItem.transform);
                    scrollRect.enabled = true;
                    currentPickupItem = null;
                    HightLightSelectedFrame();

                    ITEM_MOVEING = false;
                }
                else
                {
                    dropSettling = true;
                    currentPickupItem.transform.DOMove(removeItemTargetTransform.position, 0.2f).OnComplete(() =>
                    {
                        dropSettling = false;
                        scrollRect.enabled = true;

                        // The lambda reads the field at completion, and it still holds this item
                        // then, because ITEM_MOVEING stays raised and blocks any new press until
                        // the end.
                        currentPickupItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                        currentPickupItem.IndexAtTargetGroup = -1;

                        ResourceManager.Instance.ReturnTransformToPool(currentPickupItem.transform);

                        InventoryPickupItem removeItemInTargetTransform = removeItemTargetTransform.GetComponent<InventoryPickupItem>();
                        removeItemInTargetTransform.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                        removeItemInTargetTransform.IndexAtTargetGroup = -1;
                        scrollRect.RefreshCells();

                        currentPickupItem = null;
                        HightLightSelectedFrame();

                        ITEM_MOVEING = false;
                    });
                }
            }

        }

        // 等级奖励中需要初始化选择道具
        public void InitStartSelectItem(int[] idArray)
        {
            // Works only on empty slots: any filled slot makes it return without change.
            for (int i = 0; i < selectedItemArray.Length; i++)
            {
                if (selectedItemArray[i] != null)
                    return;
            }

            // Entry i fills slot i, so idArray must be no longer than selectedFrameArray, and -1
            // leaves a slot empty. Each other entry becomes a pooled item already in
            // IN_TARGET_GROUP state with its ID in the set.
            for (int i = 0; i < idArray.Length; i++)
            {
                if (idArray[i] != -1)
                {
                    ipi = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true).GetComponent<InventoryPickupItem>();
                    ipi.transform.SetParent(transform);
                    ipi.transform.position = selectedFrameArray[i].position;
                    ipi.transform.localScale = Vector3.one;

                    ipi.Init(idArray[i]);

                    selectedItemArray[i] = ipi;

                    ipi.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;

                    ipi.IndexAtTargetGroup = i;

                    selectedItemIDSet.Add(idArray[i]);
                }
            }
        }

        /// <summary>
        /// Lights the highlight with the same index as the nearest frame within MIN_DRAG_GAP of the
        /// carried item and turns the rest off. With nothing carried or nothing in range, every
        /// highlight is off.
        /// </summary>
        private void HightLightSelectedFrame()
        {
            float minDis = float.MaxValue;
            int selectIndex = -1;
            if (currentPickupItem != null)
            {
                for (int i = 0; i < selectedFrameArray.Length; i++)
                {
                    float currentDis = Vector2.Distance(currentPickupItem.transform.position, selectedFrameArray[i].position);
                    if (currentDis < MIN_DRAG_GAP && minDis > currentDis)
                    {
                        minDis = currentDis;
                        selectIndex = i;
                    }
                }
            }
            if (selectIndex != -1)
            {
                for (int i = 0; i < highLightFrameArray.Length; i++)
                {
                    if (i == selectIndex)
                    {
                        highLightFrameArray[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        highLightFrameArray[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < highLightFrameArray.Length; i++)
                {
                    highLightFrameArray[i].gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Reads only single-touch input while an item is carried and no drop tween runs. Began and
        /// Stationary phases and multi-touch frames change nothing but the highlight.
        /// </summary>
        private void Update()
        {
            if (currentPickupItem != null && !dropSettling)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch0 = Input.GetTouch(0);
                    if (touch0.phase == TouchPhase.Ended)       // 抬起
                    {
                        MouseUp(touch0.position);
                    }
                    else if(touch0.phase == TouchPhase.Moved) // 移动
                    {
                        MouseMove(touch0.position);
                    }
                }

                HightLightSelectedFrame();
            }
        }

        /// <summary>
        /// Pools every slot item and empties the ID set and the list; currentPickupItem is left as
        /// it is.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < selectedItemArray.Length; i++)
            {
                if (selectedItemArray[i] != null)
                {
                    ResourceManager.Instance.ReturnObjectToPool(selectedItemArray[i].gameObject);

                    selectedItemArray[i] = null;
                }
            }
            selectedItemIDSet.Clear();
            scrollRect.ClearCells();

            ITEM_MOVEING = false;
        }
    }
}
