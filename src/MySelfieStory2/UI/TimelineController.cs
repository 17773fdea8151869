/*
 * Base for timeline panels that show a view model's published photo ids as cells in a
 * TableScrollView, with a column count set per subclass. Showing the panel adds the ids, scrolls
 * back to the last selected photo if there is one, and subscribes to new items. Hiding it
 * unsubscribes and removes only the cells this controller added. Cell lifetime events hook each
 * TimelineItemView's selection event, and selections are forwarded through onPhotoSelected only
 * while the controller is active.
 */
using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public abstract class TimelineController : MonoBehaviour
    {
        /// <summary>
        /// Raised with the photo id when a cell is selected while this controller is active.
        /// </summary>
        public Action<string> onPhotoSelected;
        public TableScrollView tableView;
        public TimelineItemView tableItemPrefab;
        public bool isActive;

        /// <summary>
        /// Id of the last photo selected while active. On the next show the table scrolls to it and
        /// clears it; if no cell has that id, it is kept.
        /// </summary>
        private string lastPhotoId;
        
        protected abstract TimelineViewModel ViewModel { get; }

        public int columnNum = 1;

        /// <summary>
        /// Tracks only the cells this controller added, so hiding removes just those.
        /// </summary>
        private List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();
        
        public virtual void SetActive(bool activate)
        {
            if (isActive == activate)
            {
                return;
            }

            isActive = activate;
            
            if (isActive)
            {
                // rowSize is set on every show, so this controller's columnNum takes effect before
                // its cells are added.
                tableView.rowSize = columnNum;
                var cells = tableView.AddDataList(ViewModel.PublishedPhotoIds, tableItemPrefab);
                // Photos added while active go through AddData and join this list too, so
                // RemoveCells on hide removes them as well.
                this.cells.AddRange(cells);
                
                if (!string.IsNullOrEmpty(lastPhotoId))
                {
                    foreach (var cell in this.cells)
                    {
                        // Each cell's data is the photo id string passed to AddDataList or
                        // AddData.
                        if ((cell.Data as string) == lastPhotoId)
                        {
                            var half = 0.5f * Vector2.one;
                            tableView.GoToCell(cell, half, half, true);
                            lastPhotoId = null;
                            break;
                        }
                    }
                }
                
                ViewModel.onItemAdded += OnPhotoAddedHandler;
            }
            else
            {
                ViewModel.onItemAdded -= OnPhotoAddedHandler;
                tableView.RemoveCells(cells);
                cells.Clear();
            }
        }

        /// <summary>
        /// TimelinePhotoOfYouController declares its own Awake and calls SubscribeForCells there
        /// itself.
        /// </summary>
        private void Awake()
        {
            SubscribeForCells();
        }
        
        protected void SubscribeForCells()
        {
            tableView.onCellInitialized += OnCellInitialized;
            tableView.onCellTerminated += OnCellTerminated;
        }
        
        private void OnPhotoAddedHandler(string photoId)
        {
            cells.Add(tableView.AddData(photoId, tableItemPrefab));
        }

        /// <summary>
        /// Runs for every cell the table initializes, and the type check skips cells that are not
        /// timeline items.
        /// </summary>
        private void OnCellInitialized(TableScrollViewCell cell)
        {
            var photoItem = cell as TimelineItemView;
            if (photoItem != null)
            {
                photoItem.onSelfieSelected += OnPhotoSelected;
            }
        }
        
        private void OnCellTerminated(TableScrollViewCell cell)
        {
            var photoItem = cell as TimelineItemView;
            if (photoItem != null)
            {
                photoItem.onSelfieSelected -= OnPhotoSelected;
            }
        }
        
        private void OnPhotoSelected(string photoId)
        {
            // Selections made while inactive are dropped and do not update lastPhotoId.
            if (!isActive)
            {
                return;
            }
            
            lastPhotoId = photoId;

            if (onPhotoSelected != null)
            {
                onPhotoSelected(photoId);
            }
        }
    }
}
