/*
 * Generic RecyclerView adapter whose rows are inflated from one layout and filled in by the caller
 * through events: CreatingRecyclerViewHolder runs once a holder is built, and
 * BindingRecyclerViewHolder runs on each bind. A null entry in ItemsDataSource marks a loading
 * row. NotifyStartLoading appends one, and NotifyEndLoading removes it and appends the next page,
 * so the two are meant to be called as a pair around each fetch. Clicks and long clicks reach
 * ItemClick and ItemLongClick only for real item rows.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Java.Lang;
using Android.Views;

namespace Melvovan.Droid.Helpers
{
    public class RecyclerViewAdaptor<T> : RecyclerView.Adapter
    {
        public RecyclerViewAdaptor(List<T> dataSource, int layoutResourceId) : base()
        {
            this.ItemsDataSource = dataSource;
            this.ItemsLayoutResourceId = layoutResourceId;
        }

        public const int VIEW_TYPE_ITEM = 0;
        public const int VIEW_TYPE_PROGRESS = 1;

        /// <summary>
        /// Stops a second placeholder from being appended, and makes NotifyEndLoading ignore calls
        /// when no load was started.
        /// </summary>
        bool isInLoadingState;

        public List<T> ItemsDataSource { get; set; }
        public int ItemsLayoutResourceId { get; private set; }

        /* Events */
        public event CreatingRecyclerViewHolderDelegate CreatingRecyclerViewHolder;
        public event BindingRecyclerViewHolderDelegate<T> BindingRecyclerViewHolder;
        public event EventHandler<RecyclerViewHolder> ItemClick;
        public event EventHandler<RecyclerViewHolder> ItemLongClick;

        public override int ItemCount
        {
            get { return (ItemsDataSource != null) ? ItemsDataSource.Count : 0; }
        }

        public bool ShowLoadingProgress { get; set; }

        /// <summary>
        /// The view type depends only on whether the entry is null, so any null entry, not just the
        /// placeholder, renders as a loading row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if(ItemsDataSource[position] != null)
            {
                return VIEW_TYPE_ITEM;
            }
            else
            {
                return VIEW_TYPE_PROGRESS;
            }
        }

        /// <summary>
        /// Loading rows use the progress layout only when ShowLoadingProgress is true; otherwise
        /// they get an empty View that shows nothing. Any other viewType returns null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            /* If ITEM */ 
            if (viewType == VIEW_TYPE_ITEM)
            {
                View itemView = ClientTheme.InflateThemedContent(parent.Context, this.ItemsLayoutResourceId, parent, false);

                RecyclerViewHolder viewHolder = new RecyclerViewHolder(itemView, this.OnItemClick, this.OnItemLongClick);

                CreatingRecyclerViewHolder?.Invoke(this, itemView, viewHolder);

                return viewHolder;
            }
            /* If LOADING */
            else if (viewType == VIEW_TYPE_PROGRESS)
            {
                View loadingllView = null;

                if (this.ShowLoadingProgress)
                {
                    loadingllView = ClientTheme.InflateThemedContent(parent.Context, Resource.Layout.recyclerview_progressing, parent, false);
                }
                else
                {
                    loadingllView = new View(parent.Context);
                }

                // Loading rows get no click listeners, so they never react to taps.
                return new RecyclerViewHolder(loadingllView, null, null);
            }

            return null;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as RecyclerViewHolder;

            if(viewHolder != null && holder.ItemViewType == VIEW_TYPE_ITEM)
            {
                // The bound item is looked up by the holder's current adapter position.
                BindingRecyclerViewHolder?.Invoke(this, this.ItemsDataSource[viewHolder.AdapterPosition], viewHolder);
            }
        }

        void OnItemClick(RecyclerViewHolder viewHolder)
        {
            // Clicks on a holder with no adapter position, or on a loading row, are ignored.
            if(viewHolder.AdapterPosition != RecyclerView.NoPosition && GetItemViewType(viewHolder.AdapterPosition) == VIEW_TYPE_ITEM)
            {
                ItemClick?.Invoke(this, viewHolder);
            }
        }

        void OnItemLongClick(RecyclerViewHolder viewHolder)
        {
            if (viewHolder.AdapterPosition != RecyclerView.NoPosition && GetItemViewType(viewHolder.AdapterPosition) == VIEW_TYPE_ITEM)
            {
                ItemLongClick?.Invoke(this, viewHolder);
            }
        }

        /// <summary>
        /// For example, with 10 items the placeholder is appended at index 10 and the count becomes
        /// 11.
        /// </summary>
        public void NotifyStartLoading()
        {
            if(!this.isInLoadingState)
            {
                this.isInLoadingState = true;
                ItemsDataSource.Add(default(T));
                NotifyItemInserted(ItemsDataSource.Count - 1);
            }
        }

        // NB : Call this method to update the List using this method!
        public void NotifyEndLoading(List<T> newData)
        {
            // If no load is in progress, the whole call does nothing and newData is ignored.
            if (this.isInLoadingState)
            {
                /* Remove the loading item from the queue */ 
                if (this.ItemsDataSource.Count > 0 && GetItemViewType(this.ItemsDataSource.Count - 1) == VIEW_TYPE_PROGRESS)
                {
                    this.ItemsDataSource.RemoveAt(this.ItemsDataSource.Count - 1);
                    // After the removal, Count equals the removed index, e.g. 11 becomes 10, so
                    // index 10 is the one reported.
                    this.NotifyItemRemoved(ItemsDataSource.Count);
                }

                /* Add the new data */
                if (newData != null && newData.Count > 0)
                {
                    /* Determine the insert point*/
                    int insertPoint = (ItemsDataSource.Count > 0) ? ItemsDataSource.Count : 0;

                    /* Insert the new data */
                    this.ItemsDataSource.AddRange(newData);
                    // New rows start right after the existing ones, e.g. 10 items plus 5 new ones
                    // are reported as inserted at 10 through 14.
                    this.NotifyItemRangeInserted(insertPoint, newData.Count);
                }

                /* Reset the flag */
                this.isInLoadingState = false;
            }
        }

        /// <summary>
        /// Clears the shared list and redraws everything. isInLoadingState is left as it is, so a
        /// pending NotifyEndLoading still appends its data to the now-empty list.
        /// </summary>
        public void ResetAdaptor()
        {
            this.ItemsDataSource.Clear();
            base.NotifyDataSetChanged();
        }
    }
}
