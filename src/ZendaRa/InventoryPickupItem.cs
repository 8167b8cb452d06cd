/*
 * Makes list and slot items pressable. A press on an item in the list or in a slot sets
 * InventoryManager.ITEM_MOVEING and, after TIME_GAP seconds, hands the item to
 * InventoryManager.OnHeroBeginDrag. A click before that cancels the wait and calls OnClick
 * instead. ItemStatus records where the item is, and its setter calls OnStatusChanged so
 * subclasses can react.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace ZendaRa
{
    public class InventoryPickupItem : LoopScrollRectItem, IPointerDownHandler, IPointerClickHandler
    {
        /// <summary>
        /// Seconds a press must last before it becomes a drag.
        /// </summary>
        private const float TIME_GAP = 0.25f;

        private Coroutine dragCoroutine;

        private InventoryItemStatus itemStatus;

        public virtual int IndexAtTargetGroup
        {
            get;
            set;
        }

        public InventoryItemStatus ItemStatus
        {
            get
            {
                return itemStatus;
            }
            set
            {
                itemStatus = value;
                OnStatusChanged();
            }
        }

        /// <summary>
        /// Chooses the starting status by whether the Index is already in a slot, writing the field
        /// directly so OnStatusChanged does not fire. InventoryManager.Instance must exist and have
        /// run Init.
        /// </summary>
        public override void Init(int index)
        {
            base.Init(index);

            transform.localScale = Vector3.one;
            IndexAtTargetGroup = -1;
            if(InventoryManager.Instance.SelectedItemIDSet.Contains(Index))
            {
                itemStatus = InventoryItemStatus.DISABLE;
            }
            else
            {
                itemStatus = InventoryItemStatus.IN_INVENTORY;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only one press is handled until the current drag or tap ends.
            if (InventoryManager.ITEM_MOVEING)
                return;

            #region state test
            switch (ItemStatus)
            {
                case InventoryItemStatus.IN_INVENTORY:
                case InventoryItemStatus.IN_TARGET_GROUP:
                    StartCoroutine(TouchStart());
                    break;
                case InventoryItemStatus.OUT_INVENTORY:    
                default:
                    break;
            }
            #endregion
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A tap during a drag is ignored.
            if (InventoryManager.Instance.CurrentPickupItem != null)
                return;

            // Cancels a pending TouchStart and lowers its flag, so a tap neither begins a drag nor
            // blocks later presses.
            StopAllCoroutines();
            InventoryManager.ITEM_MOVEING = false;

            if (ItemStatus == InventoryItemStatus.IN_INVENTORY || ItemStatus == InventoryItemStatus.IN_TARGET_GROUP)
            {
                OnClick();
            }
        }

        private IEnumerator TouchStart()
        {
            InventoryManager.ITEM_MOVEING = true;

            yield return new WaitForSeconds(TIME_GAP);

            InventoryManager.Instance.OnHeroBeginDrag(this);
        }

        public virtual void OnClick()
        {

        }

        public virtual void OnStatusChanged()
        {

        }
    }
}
