/*
 * Arranges views left to right in rows that wrap when the next view would pass the width inside
 * the padding. The rows stack downward from the parent's top-left corner. LayoutViews places the
 * actual RectTransforms by their sizeDelta and can grow the parent's height to fit. GetSize runs
 * the same row breaking on bare sizes to predict the height. FlowRow holds one row's item sizes;
 * it decides whether an item fits and gives each item's x offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.UI
{
    [System.Serializable]
    public class FlowLayout
    {
        /// <summary>
        /// Fraction of the row height at which each view's pivot is placed vertically: 0 is the
        /// row's bottom and 1 its top.
        /// </summary>
        public float rowVerticalPivot;
        public float verticalSpace;
        public float horizontalSpace;
        public Padding padding;

        public void LayoutViews(RectTransform parent, List<RectTransform> subviews, bool extendHeight = true)
        {
            float totalWidth = parent.rect.width - padding.left - padding.right;
            float vOffset = padding.top;

            // Rows hold only sizes, so views are matched to them by walking subviews in order with
            // rowStartIndex.
            var rows = GetRows(totalWidth, subviews);
            int rowStartIndex = 0;
            for (int j = 0; j < rows.Count; j++)
            {
                var row = rows[j];
                float height = row.Height;
                vOffset += height;
                // vOffset is now the row's bottom, measured down from the parent's top. Example:
                // padding.top 10, row height 20, pivot 0.5 gives vOffset 30 and y -20, the middle
                // of the band from 10 to 30.
                float rowYOffset = rowVerticalPivot * height - vOffset;

                var positions = row.GetPositions();
                for (int i = 0; i < positions.Count; ++i)
                {
                    var view = subviews[rowStartIndex];
                    // Anchoring to the top-left corner makes x grow rightward and negative y go
                    // down from the parent's top.
                    view.anchorMin = Vector2.up;
                    view.anchorMax = Vector2.up;

                    view.SetPivotAnchoredPosition(new Vector2(positions[i] + padding.left, rowYOffset), rowVerticalPivot * Vector2.up);
                    rowStartIndex++;
                }

                // No vertical gap is added after the last row, so the bottom padding follows the
                // last row directly.
                if (j < rows.Count - 1)
                {
                    vOffset += verticalSpace;
                }
            }

            if (extendHeight)
            {
                // With no subviews there is still one empty row of height 0, so the height becomes
                // padding.top plus padding.bottom.
                parent.sizeDelta = new Vector2(parent.sizeDelta.x, vOffset + padding.bottom);
            }
        }

        public Vector2 GetSize(RectTransform parent, List<Vector2> subviewSizes)
        {
            // As in LayoutViews, rows are measured against the width inside the padding, so they
            // wrap the same way.
            float width = parent.rect.width;
            var rows = GetRows(width - padding.left - padding.right, subviewSizes);

            // Example: three rows of height 20 with verticalSpace 5 and padding 10 top and bottom
            // give 10 + 20 + 5 + 20 + 5 + 20 + 10, that is, 2 gaps of 5 plus 60 plus 20, for a
            // total of 90.
            float height = rows.Count > 0 ? verticalSpace * (rows.Count - 1) : 0;
            height += padding.top + padding.bottom;

            foreach (var row in rows)
            {
                height += row.Height;
            }

            // The returned width is the parent's current width, not the width of the widest row.
            return new Vector2(width, height);
        }

        private List<FlowRow> GetRows(float width, List<RectTransform> subviews)
        {
            List<FlowRow> rows = new List<FlowRow>();
            // Every list of views produces at least one row, even an empty one.
            FlowRow row = new FlowRow(width, horizontalSpace);
            rows.Add(row);
            foreach (var subview in subviews)
            {
                if (!row.TryAddItem(subview.sizeDelta))
                {
                    row = new FlowRow(width, horizontalSpace);
                    rows.Add(row);
                    // The first item always goes into an empty row, so a view wider than the row
                    // gets a row to itself.
                    row.TryAddItem(subview.sizeDelta);
                }
            }
            return rows;
        }

        private List<FlowRow> GetRows(float width, List<Vector2> subviewSizes)
        {
            List<FlowRow> rows = new List<FlowRow>();
            FlowRow row = new FlowRow(width, horizontalSpace);
            rows.Add(row);
            foreach (var subview in subviewSizes)
            {
                if (!row.TryAddItem(subview))
                {
                    row = new FlowRow(width, horizontalSpace);
                    rows.Add(row);
                    row.TryAddItem(subview);
                }
            }
            return rows;
        }

        private class FlowRow
        {
            private float maxWidth;
            private float hSpace;
            private List<Vector2> items = new List<Vector2>();

            public FlowRow(float maxWidth, float hSpace)
            {
                this.maxWidth = maxWidth;
                this.hSpace = hSpace;
            }

            public float Height
            {
                get
                {
                    float height = 0;
                    foreach (var itemSize in items)
                    {
                        height = Mathf.Max(itemSize.y, height);
                    }
                    return height;
                }
            }

            public bool TryAddItem(Vector2 itemSize)
            {
                if (items.Count == 0)
                {
                    items.Add(itemSize);
                    return true;
                }

                // Width used so far is the item widths plus one gap per item already in the row,
                // which counts the gap before the new item. Example: max 100, gap 10 and one item
                // of 40 give 50, so an item of 50 fits exactly.
                float width = hSpace * items.Count;
                foreach (var item in items)
                {
                    width += item.x;
                }
                if (width + itemSize.x <= maxWidth)
                {
                    items.Add(itemSize);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Each offset is the left edge of an item: the widths and gaps before it added up from
            /// 0.
            /// </summary>
            public List<float> GetPositions()
            {
                List<float> positions = new List<float>();
                float offset = 0;
                foreach (var item in items)
                {
                    positions.Add(offset);
                    offset += item.x + hSpace;
                }

                return positions;
            }
        }
    }
}
