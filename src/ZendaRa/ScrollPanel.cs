/*
 * Spins a horizontal strip of pooled items inside containerRT and lands it on an index. Init lays
 * out count items at itemSpacing and measures the world spacing and the wrap bounds. DoScroll
 * tweens the container by a whole number of spacings, while Update moves items that leave one side
 * to the other end so the strip looks endless. When the tween ends, SetPosition snaps the
 * container and items into a clean layout for the landed index, and the callback receives that
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

namespace ZendaRa
{
    public class ScrollPanel : MonoBehaviour
    {
        [Tooltip("元素预设路径")]
        public string itemPrefabPath;
        
        /// <summary>
        /// Number of items laid out by Init; landing indices wrap modulo this.
        /// </summary>
        private int itemCount;

        [Tooltip("元素之间的距离")]
        public int itemSpacing;
        
        [Tooltip("元素缩放值")]
        public Vector3 scale;

        [Tooltip("元素滚动时间")]
        public float scrollTime;

        [Tooltip("元素滚动多少倍于总元素数")]
        public int scrollRange;

        /// <summary>
        /// itemShow / 2 is integer division, so 5 gives 2 items on each side.
        /// </summary>
        [Tooltip("界面中可显示元素的数量,奇数个")]
        public int itemShow;

        /// <summary>
        /// Index the strip last landed on; DoScroll counts its move from here.
        /// </summary>
        [HideInInspector]
        public int selectItemIndex;

        [Tooltip("元素容器")]
        public RectTransform containerRT;

        private List<ScrollPanelItem> itemList = new List<ScrollPanelItem>();

        private List<Transform> itemTransformList = new List<Transform>();

        /// <summary>
        /// World x bounds past which Update wraps an item, set by Init.
        /// </summary>
        private float minShift;

        private float maxShift;

        private float moveDistance;

        /// <summary>
        /// True when no spin runs; Update wraps items only while it is false, and SetPosition does
        /// nothing until it is true.
        /// </summary>
        private bool stopRunning;

        /// <summary>
        /// World distance between neighbouring items, so it includes the container's scale.
        /// </summary>
        private float spacingInWorldSpace;

        private Direction moveDirection;

        public void Init(int count)
        {
            // Stops wrapping and pools any previous items before rebuilding. The container's x
            // goes back to 0 so the positions measured below start from a known place.
            stopRunning = true;
            ClearItemList();

            containerRT.anchoredPosition = new Vector2(0, containerRT.anchoredPosition.y);
            

            itemCount = count;

            for (int i = 0; i < itemCount; i++)
            {
                ScrollPanelItem item = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true, 10, typeof(ScrollPanelItem)).GetComponent<ScrollPanelItem>();
                item.Init(i);
                itemList.Add(item);
                item.transform.SetParent(containerRT);
                item.transform.localScale = scale;
                item.transform.localPosition = new Vector3(i * itemSpacing, 0, 0);
                itemTransformList.Add(item.transform);
            }

            // Needs at least two items, because it reads the second one.
            spacingInWorldSpace = Mathf.Abs(itemTransformList[0].position.x - itemTransformList[1].position.x);

            // Bounds lie one spacing beyond the shown half-width on either side of item 0: with
            // itemShow 5, world spacing 100 and item 0 at x 0, they are -300 and 300.
            minShift = (itemTransformList[0].position.x - spacingInWorldSpace * (Mathf.CeilToInt(itemShow / 2) + 1));
            maxShift = (itemTransformList[0].position.x + spacingInWorldSpace * (Mathf.CeilToInt(itemShow / 2) + 1));
        }

        private void Update()
        {
            if (stopRunning == false)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    // Moving left, an item past minShift jumps one spacing right of the previous
                    // item in list order, with item 0 following the last. Moving right mirrors
                    // this; y is kept and z is set to 0.
                    if (moveDirection == Direction.Left)
                    {
                        if (itemTransformList[i].position.x < minShift)
                        {
                            int toChangeIndex;
                            if (i == 0)
                                toChangeIndex = itemList.Count - 1;
                            else
                                toChangeIndex = i - 1;
                            itemTransformList[i].position = new Vector3(itemTransformList[toChangeIndex].position.x + spacingInWorldSpace, itemTransformList[i].position.y, 0);
                        }
                    }
                    else if (moveDirection == Direction.Right)
                    {
                        if (itemTransformList[i].position.x > maxShift)
                        {
                            int toChangeIndex;
                            if (i == itemList.Count - 1)
                                toChangeIndex = 0;
                            else
                                toChangeIndex = i + 1;
                            itemTransformList[i].position = new Vector3(itemTransformList[toChangeIndex].position.x - spacingInWorldSpace, itemTransformList[i].position.y, 0);
                        }
                    }
                }
                 
            }
        }


        /// <summary>
        /// Rebinds each item to its list position.
        /// </summary>
        public void RefreshItemList()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].Init(i);
            }
        }

        // 将元素归还对象池
        public void ClearItemList()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                ResourceManager.Instance.ReturnObjectToPool(itemList[i].gameObject);
            }
            itemList.Clear();
            itemTransformList.Clear();
        }

        /// <summary>
        /// distination -1 picks a random landing, and any other value is the index to land on.
        /// direction is -1 for a left spin and 1 for a right one.
        /// </summary>
        public void DoScroll(Action<int> completeCallback, Direction moveDirection = Direction.Left, int distination = -1)
        {
            this.moveDirection = moveDirection;
            stopRunning = false;

            int direction = moveDirection == Direction.Left? -1 : 1;

            int moveCount;
            float distance;
            if (distination == -1)
            {
                // Random.Range with ints excludes the upper bound. With itemCount 10, scrollRange
                // 3 and selectItemIndex 4, a pick of 25 gives moveCount 21, and a left spin then
                // lands on index 5.
                moveCount = UnityEngine.Random.Range((scrollRange - 1) * itemCount, scrollRange * itemCount) - selectItemIndex;
                distance = moveCount * spacingInWorldSpace;
            }
            else
            {
                // Chosen landing: scrollRange full laps plus the step from the current index to
                // the destination in the direction of the spin.
                moveCount = scrollRange * itemCount - direction * (distination - selectItemIndex);
                // With itemCount 10, scrollRange 3, current 4 and destination 7, a left spin gives
                // moveCount 30 + 3 = 33 and a right spin gives 30 - 3 = 27; both land on 7.
                distance = moveCount * spacingInWorldSpace;
            }

            // Moves the container by world units, matching spacingInWorldSpace; the easing makes
            // the spin start and stop slowly.
            containerRT.DOBlendableMoveBy(new Vector3(direction * distance, 0, 0), scrollTime).SetEase(Ease.InOutQuint).
                OnComplete(() =>
                {
                    // Set before SetPosition, which does nothing while a spin is marked running.
                    // The double modulo keeps the index in 0 to itemCount - 1 when the difference
                    // is negative: (4 - 27) % 10 is -3, and -3 + 10 gives 7.
                    stopRunning = true;
                    // The centred index moves against the strip: up for a left spin, down for a right one.
                    SetPosition(((selectItemIndex - direction * moveCount) % itemCount + itemCount) % itemCount);
                    // The callback is optional and receives the landed index.
                    if(completeCallback != null)
                    {
                        completeCallback.Invoke(selectItemIndex);
                    }
                });
        }

        /// <summary>
        /// Ignored during a spin. Otherwise it sets the container to -index spacings, stores the
        /// index, and lays every item out afresh at i * itemSpacing before wrapping the ends.
        /// </summary>
        public void SetPosition(int index)
        {
            if (stopRunning == false)
                return;
            float deltaX = -index * itemSpacing;
            containerRT.anchoredPosition = new Vector2(deltaX, containerRT.anchoredPosition.y);
            selectItemIndex = index;

            int i;
            for (i = 0; i < itemTransformList.Count; i++)
            {
                itemTransformList[i].transform.localPosition = new Vector3(i * itemSpacing, 0, 0);
            }

            // Items kept on each side of the landed one; with itemShow 5 this is 2.
            int leftShowCount = Mathf.CeilToInt(itemShow / 2);
            // 小于左侧数,最右的移动到最左侧
            if (index < leftShowCount)
            {
                // With itemCount 10 and index 1, item 9 goes one spacing left of item 0 and item 8
                // one left of that, so neighbours show on the left.
                for (i = itemList.Count  - 1; i >= itemList.Count - leftShowCount; i--)
                {
                    int toChangeIndex;
                    if (i == itemList.Count - 1)
                        toChangeIndex = 0;
                    else
                        toChangeIndex = i + 1;
                    itemTransformList[i].localPosition = new Vector3(itemTransformList[toChangeIndex].localPosition.x - itemSpacing, itemTransformList[i].localPosition.y, 0);
                }
            }
            // 大于总数-右侧,最左边移动到最右侧
            else if (index >= itemCount - leftShowCount)
            {
                // With index 8 or 9 of 10, item 0 goes one spacing right of item 9 and item 1 one
                // right of that.
                for (i = 0; i < leftShowCount; i++)
                {
                    int toChangeIndex;
                    if (i == 0)
                        toChangeIndex = itemList.Count - 1;
                    else
                        toChangeIndex = i - 1;
                    itemTransformList[i].localPosition = new Vector3(itemTransformList[toChangeIndex].localPosition.x + itemSpacing, itemTransformList[i].localPosition.y, 0);
                }
            }
        }
    }
}
