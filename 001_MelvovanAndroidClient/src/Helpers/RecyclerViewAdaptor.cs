/*
 * Binds a caller-owned List<T> to a RecyclerView and passes view creation and binding to event
 * subscribers. A null entry in the list marks a loading row at the end. NotifyStartLoading appends
 * that row, and NotifyEndLoading removes it and appends the next batch, so the two must be called
 * as a pair. Row clicks reach ItemClick and ItemLongClick through the holder, and only for real
 * item rows.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Melvovan.AndroidClient;

namespace Melvovan.AndroidClient.Helpers
{
    public class RecyclerViewAdaptor<T> : RecyclerView.Adapter
    {
        #region Properties & Members
        public const int VIEW_TYPE_ITEM = 0;
        public const int VIEW_TYPE_PROGRESS = 1;
        public List<T> ItemsDataSource { get; set; }
        public int ItemsLayoutResourceId { get; private set; }
        /// <summary>
        /// A null data source counts as zero rows.
        /// </summary>
        public override int ItemCount => this.ItemsDataSource != null ? this.ItemsDataSource.Count : 0;
        public bool ShowLoadingProgress { get; set; }
        private bool isInLoadingState = false;
        #endregion

        #region Delegates & Events
        public event CreatingRecyclerViewHolderDelegate CreatingRecyclerViewHolder;

        public event BindingRecyclerViewHolderDelegate<T> BindingRecyclerViewHolder;

        public event EventHandler<RecyclerViewHolder> ItemClick;

        public event EventHandler<RecyclerViewHolder> ItemLongClick;
        #endregion

        #region Constructors
        public RecyclerViewAdaptor(List<T> dataSource, int layoutResourceId)
        {
            ItemsDataSource = dataSource;
            ItemsLayoutResourceId = layoutResourceId;
        }
        #endregion

        #region General Events
        /// <summary>
        /// Null entries are the loading placeholders added by NotifyStartLoading, and they get the
        /// progress view type.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (ItemsDataSource[position] != null)
                return VIEW_TYPE_ITEM;
            else
                return VIEW_TYPE_PROGRESS;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == VIEW_TYPE_ITEM)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(this.ItemsLayoutResourceId, parent, false);
                RecyclerViewHolder viewHolder = new RecyclerViewHolder(itemView, OnItemClick, OnItemLongClick);
                this.CreatingRecyclerViewHolder?.Invoke(this, itemView, viewHolder);
                return viewHolder;
            }
            else if (viewType == VIEW_TYPE_PROGRESS)
            {
                View itemView;
                // When progress display is off, the placeholder row still takes up a position, but
                // as an empty View.
                if (ShowLoadingProgress)
                {
                    itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.loading_more_data_progress_item, parent, false);
                }
                else
                {
                    itemView = new View(parent.Context);
                }
                // Placeholder rows get no listeners, so tapping them raises no event.
                return new RecyclerViewHolder(itemView,null, null );
            }

            return null;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as RecyclerViewHolder;

            // Placeholder rows are never passed to BindingRecyclerViewHolder, so subscribers only
            // ever see real items.
            if (viewHolder != null && holder.ItemViewType == VIEW_TYPE_ITEM)
            {
                this.BindingRecyclerViewHolder?.Invoke(this, this.ItemsDataSource[position], viewHolder);
            }
        }

        private void OnItemClick(RecyclerViewHolder viewHolder)
        {
            // The AdapterPosition is NoPosition while a holder is being removed. This guard also
            // stops clicks on placeholder rows.
            if (viewHolder.AdapterPosition != RecyclerView.NoPosition && GetItemViewType(viewHolder.AdapterPosition) == VIEW_TYPE_ITEM)
                this.ItemClick?.Invoke(this, viewHolder);
        }

        private void OnItemLongClick(RecyclerViewHolder viewHolder)
        {
            if (viewHolder.AdapterPosition != RecyclerView.NoPosition && GetItemViewType(viewHolder.AdapterPosition) == VIEW_TYPE_ITEM)
                this.ItemLongClick?.Invoke(this, viewHolder);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The flag stops a second placeholder from being added while one is already showing.
        /// </summary>
        public void NotifyStartLoading()
        {
            if (!isInLoadingState)
            {
                isInLoadingState = true;
                ItemsDataSource.Add(default(T));
                base.NotifyItemInserted(ItemsDataSource.Count - 1);
            }
        }

        /// <summary>
        /// Example: 10 items plus a placeholder make 11 rows. Removing the placeholder leaves 10,
        /// and 5 new items are inserted at positions 10 to 14. Null or empty newData only removes
        /// the placeholder. Calls made without a prior NotifyStartLoading do nothing.
        /// </summary>
        public void NotifyEndLoading(List<T> newData)
        {
            if (isInLoadingState)
            {
                if (ItemsDataSource.Count>0 && GetItemViewType(ItemsDataSource.Count-1) == VIEW_TYPE_PROGRESS)
                {
                    ItemsDataSource.RemoveAt(ItemsDataSource.Count-1);
                    // After RemoveAt, Count equals the removed row's old index, so this reports
                    // the right position.
                    base.NotifyItemRemoved(ItemsDataSource.Count);
                }

                if (newData!=null && newData.Count > 0)
                {
                    int curSize = ItemsDataSource.Count >0? ItemsDataSource.Count:0;
                    ItemsDataSource.AddRange(newData);
                    base.NotifyItemRangeInserted(curSize, newData.Count);
                }

                isInLoadingState = false;
            }
        }

        public void ResetAdaptor()
        {
            // This clears the caller's own list, because the adaptor holds that list and not a
            // copy.
            this.ItemsDataSource.Clear();
            base.NotifyDataSetChanged();
        }
        #endregion
    }

    public class RecyclerViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// The adaptor never fills this dictionary. Subscribers can store child views in it when
        /// holders are created, so binding can reuse them.
        /// </summary>
        public Dictionary<string, View> ReferencedViews { get; private set; }

        /// <summary>
        /// The handlers capture the holder itself, so AdapterPosition is read at click time rather
        /// than when the holder is created.
        /// </summary>
        public RecyclerViewHolder(View itemView, Action<RecyclerViewHolder> clickListener, Action<RecyclerViewHolder> longClickListener) : base(itemView)
        {
            this.ReferencedViews = new Dictionary<string, View>();

            // Setup Click Event
            if (clickListener != null)
                itemView.Click += (sender, e) => clickListener(this);

            // Setup Long Click Event
            if (longClickListener != null)
                itemView.LongClick += (sender, e) => longClickListener(this);
        }
    }
}
