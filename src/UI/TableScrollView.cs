using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.UI
{
    /// <summary>
    /// Scrolling list of data items, one cell per item, laid out top to bottom in rows of rowSize
    /// cells inside offset, with spacing between cells and rows. Every cell keeps its view while it
    /// is in the list: the view is made from the prefab when the item is added and destroyed when
    /// it is removed. onCellInitialized and onCellTerminated are called once each per view.
    /// </summary>
    public class TableScrollView : ScrollToView
    {
        public class Cell
        {
            public Cell(object data)
            {
                Data = data;
            }

            public object Data { get; private set; }

            /// <summary>
            /// The view showing the item; null once the cell is removed.
            /// </summary>
            public TableScrollViewCell View { get; internal set; }

            /// <summary>
            /// While set, the view is not taken back when the cell scrolls out of sight.
            /// </summary>
            public bool DoNotHide { get; set; }
        }

        public Vector2 spacing;
        public RectOffset offset = new RectOffset();
        public int rowSize = 1;

        public Action<TableScrollViewCell> onCellInitialized;
        public Action<TableScrollViewCell> onCellTerminated;

        private readonly List<Cell> cells = new List<Cell>();

        /// <summary>
        /// Cells are placed in the scroll content, or under this object when there is none.
        /// </summary>
        private RectTransform Container
        {
            get
            {
                if (scrollRect != null && scrollRect.content != null)
                {
                    return scrollRect.content;
                }
                return transform as RectTransform;
            }
        }

        public Cell AddData(object data, TableScrollViewCell prefab)
        {
            var cell = new Cell(data);
            cells.Add(cell);
            ShowCell(cell, prefab);
            Layout();
            return cell;
        }

        /// <summary>
        /// Adds one cell per item; the cells are returned in the order of the items.
        /// </summary>
        public List<Cell> AddDataList(IEnumerable dataList, TableScrollViewCell prefab)
        {
            var added = new List<Cell>();
            foreach (var data in dataList)
            {
                var cell = new Cell(data);
                cells.Add(cell);
                added.Add(cell);
                ShowCell(cell, prefab);
            }
            Layout();
            return added;
        }

        /// <summary>
        /// Removes the given cells of this list; other cells in the argument are ignored.
        /// </summary>
        public void RemoveCells(List<Cell> cellsToRemove)
        {
            foreach (var cell in cellsToRemove.ToArray())
            {
                if (cells.Remove(cell))
                {
                    HideCell(cell);
                }
            }
            Layout();
        }

        public void RemoveAllCells()
        {
            var removed = cells.ToArray();
            cells.Clear();
            foreach (var cell in removed)
            {
                HideCell(cell);
            }
            Layout();
        }

        public void GoToCell(Cell cell, Vector2 viewPivot)
        {
            GoToCell(cell, viewPivot, viewPivot);
        }

        /// <summary>
        /// Scrolls so that the point viewPivot of the cell's view lines up with the point
        /// viewportPivot of the viewport.
        /// </summary>
        public void GoToCell(Cell cell, Vector2 viewPivot, Vector2 viewportPivot, bool instantly = false)
        {
            if (cell == null || cell.View == null || scrollRect == null)
            {
                return;
            }
            ScrollTo(cell.View.RectTransform, viewPivot, viewportPivot, instantly);
        }

        public void SetOffset(RectOffset newOffset)
        {
            offset = newOffset;
            Layout();
        }

        private void ShowCell(Cell cell, TableScrollViewCell prefab)
        {
            var view = Instantiate(prefab, Container);
            view.gameObject.SetActive(true);
            cell.View = view;
            view.SetVisible(cell.Data);
            if (onCellInitialized != null)
            {
                onCellInitialized(view);
            }
        }

        private void HideCell(Cell cell)
        {
            var view = cell.View;
            // Every initialized view is terminated, even one destroyed with its scene.
            if (ReferenceEquals(view, null))
            {
                return;
            }
            cell.View = null;

            if (onCellTerminated != null)
            {
                onCellTerminated(view);
            }
            if (view != null)
            {
                view.SetInvisible();
                Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// Places each view by its top left corner, row by row, and sizes the content to hold them.
        /// </summary>
        private void Layout()
        {
            int columns = Mathf.Max(1, rowSize);
            float top = offset.top;
            float left = offset.left;
            float rowHeight = 0;

            for (int i = 0; i < cells.Count; i++)
            {
                if (i > 0 && i % columns == 0)
                {
                    top += rowHeight + spacing.y;
                    left = offset.left;
                    rowHeight = 0;
                }

                var view = cells[i].View;
                if (view == null)
                {
                    continue;
                }

                var viewTransform = view.RectTransform;
                viewTransform.anchorMin = Vector2.up;
                viewTransform.anchorMax = Vector2.up;
                viewTransform.SetPivotAnchoredPosition(new Vector2(left, -top), Vector2.up);

                Rect rect = viewTransform.rect;
                left += rect.width + spacing.x;
                rowHeight = Mathf.Max(rowHeight, rect.height);
            }

            if (scrollRect != null && scrollRect.content != null)
            {
                var content = scrollRect.content;
                content.sizeDelta = new Vector2(content.sizeDelta.x, top + rowHeight + offset.bottom);
            }
        }
    }
}
