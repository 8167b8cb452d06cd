// Stand-in for the LoopScrollRect package (UnityEngine.UI.LoopScrollRect), a recycling list.
// Nothing scrolls here: when enabled with no cells it shows the first cellsShown indices, each cell
// a copy of cellPrefab under content, told its index by SendMessage("ScrollCellIndex", index).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LoopScrollRect : MonoBehaviour
    {
        public int totalCount;
        public GameObject cellPrefab;
        public RectTransform content;
        /// <summary>
        /// A fixed cap on the cells built, whereas the package creates as many cells as fit in its
        /// viewport.
        /// </summary>
        public int cellsShown = 8;
        private readonly List<Transform> cells = new List<Transform>();
        private readonly List<int> cellIndices = new List<int>();

        private void OnEnable()
        {
            if (cells.Count == 0)
                RefillCells();
        }

        public void RefillCells()
        {
            ClearCells();
            for (int i = 0; i < totalCount && i < cellsShown; i++)
            {
                GameObject cell = (GameObject)Instantiate(cellPrefab, content != null ? content : transform);
                // Cells are placed one unit apart along x; the package lets the content's layout
                // group position them instead.
                cell.transform.localPosition = new Vector3(i, 0f, 0f);
                cells.Add(cell.transform);
                cellIndices.Add(i);
                cell.SendMessage("ScrollCellIndex", i);
            }
        }

        public Transform GetCellTransform(int index)
        {
            int at = cellIndices.IndexOf(index);
            return at < 0 ? null : cells[at];
        }

        public void RefreshCell(int index)
        {
            Transform cell = GetCellTransform(index);
            if (cell != null)
                cell.SendMessage("ScrollCellIndex", index);
        }

        public void RefreshCells()
        {
            for (int i = 0; i < cells.Count; i++)
                cells[i].SendMessage("ScrollCellIndex", cellIndices[i]);
        }

        public void ClearCells()
        {
            foreach (Transform cell in cells)
                Destroy(cell.gameObject);
            cells.Clear();
            cellIndices.Clear();
        }
    }
}
