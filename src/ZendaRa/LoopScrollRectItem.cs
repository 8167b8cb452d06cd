/*
 * Base for recycled cells that remember the data index they show; ScrollCellIndex rebinds a cell
 * through the overridable Init, so subclasses refresh themselves there.
 */
using UnityEngine;

namespace ZendaRa
{
    public class LoopScrollRectItem : PoolObject
    {
        public virtual int Index
        {
            get;
            protected set;
        }

        public virtual void Init(int index)
        {
            Index = index;
        }

        public void ScrollCellIndex(int index)
        {
            Init(index);
        }
    }

    public class ScrollPanelItem : LoopScrollRectItem
    {

    }
}
