// Stand-in for the support v7 widgets (Android.Support.V7.Widget and .Helper, Android host):
// RecyclerView creates and binds a holder per item and keeps the item views as its children, so
// items can be read and clicked; Toolbar and CardView keep what is set on them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    /// <summary>
    /// A list whose item views come from its adapter. Nothing is scrolled away, so every item has
    /// a holder and a child view, in adapter order.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        private Adapter adapter;
        private LayoutManager layoutManager;
        private readonly List<ViewHolder> holders = new List<ViewHolder>();
        private readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Adapter GetAdapter()
        {
            return adapter;
        }

        /// <summary>
        /// Drops the old adapter's holders and creates and binds one holder per item of the new one.
        /// </summary>
        public virtual void SetAdapter(Adapter newAdapter)
        {
            if (adapter != null)
            {
                adapter.Detach(this);
            }
            adapter = newAdapter;
            if (adapter != null)
            {
                adapter.Attach(this);
            }
            Rebuild();
        }

        public LayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            if (layoutManager != null)
            {
                layoutManager.RecyclerView = null;
            }
            layoutManager = layout;
            if (layoutManager != null)
            {
                layoutManager.RecyclerView = this;
            }
        }

        public void AddOnScrollListener(OnScrollListener listener)
        {
            scrollListeners.Add(listener);
        }

        /// <summary>
        /// The holders of the items, in adapter order, for the host to read.
        /// </summary>
        public IList<ViewHolder> ViewHolders
        {
            get { return holders.AsReadOnly(); }
        }

        #region "Holders"
        private ViewHolder CreateAndBind(int position)
        {
            int viewType = adapter.GetItemViewType(position);
            ViewHolder holder = adapter.OnCreateViewHolder(this, viewType);
            holder.ItemViewType = viewType;
            holder.AdapterPosition = position;
            adapter.OnBindViewHolder(holder, position);
            return holder;
        }

        private void Renumber()
        {
            for (int i = 0; i < holders.Count; i++)
            {
                holders[i].AdapterPosition = i;
            }
        }

        internal void Rebuild()
        {
            foreach (ViewHolder holder in holders)
            {
                holder.AdapterPosition = NoPosition;
            }
            holders.Clear();
            RemoveAllViews();
            if (adapter == null)
            {
                return;
            }
            int count = adapter.ItemCount;
            for (int position = 0; position < count; position++)
            {
                ViewHolder holder = CreateAndBind(position);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        internal void ItemRangeChanged(int positionStart, int itemCount)
        {
            // A position before the first item (e.g. -1 for "none") changes nothing, as on a device.
            for (int position = System.Math.Max(positionStart, 0); position < positionStart + itemCount && position < holders.Count; position++)
            {
                ViewHolder holder = holders[position];
                int viewType = adapter.GetItemViewType(position);
                if (viewType == holder.ItemViewType)
                {
                    adapter.OnBindViewHolder(holder, position);
                }
                else
                {
                    // A new view type needs a new holder in the same place.
                    RemoveView(holder.ItemView);
                    holder.AdapterPosition = NoPosition;
                    holder = CreateAndBind(position);
                    holders[position] = holder;
                    AddView(holder.ItemView, position);
                }
            }
        }

        internal void ItemRangeInserted(int positionStart, int itemCount)
        {
            if (positionStart < 0 || positionStart > holders.Count)
            {
                Rebuild();
                return;
            }
            // Later holders move on first, so the new holders bind with final positions.
            for (int i = positionStart; i < holders.Count; i++)
            {
                holders[i].AdapterPosition = i + itemCount;
            }
            for (int i = 0; i < itemCount; i++)
            {
                int position = positionStart + i;
                ViewHolder holder = CreateAndBind(position);
                holders.Insert(position, holder);
                AddView(holder.ItemView, position);
            }
        }

        internal void ItemRangeRemoved(int positionStart, int itemCount)
        {
            for (int i = 0; i < itemCount && positionStart < holders.Count; i++)
            {
                ViewHolder holder = holders[positionStart];
                holders.RemoveAt(positionStart);
                RemoveView(holder.ItemView);
                holder.AdapterPosition = NoPosition;
            }
            Renumber();
        }
        #endregion

        /// <summary>
        /// Supplies the item views: one holder per item, created by OnCreateViewHolder and filled
        /// by OnBindViewHolder.
        /// </summary>
        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> recyclerViews = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            internal void Attach(RecyclerView recyclerView)
            {
                recyclerViews.Add(recyclerView);
            }

            internal void Detach(RecyclerView recyclerView)
            {
                recyclerViews.Remove(recyclerView);
            }

            public void NotifyDataSetChanged()
            {
                foreach (RecyclerView recyclerView in recyclerViews.ToArray())
                {
                    recyclerView.Rebuild();
                }
            }

            public void NotifyItemChanged(int position)
            {
                foreach (RecyclerView recyclerView in recyclerViews.ToArray())
                {
                    recyclerView.ItemRangeChanged(position, 1);
                }
            }

            public void NotifyItemInserted(int position)
            {
                NotifyItemRangeInserted(position, 1);
            }

            public void NotifyItemRangeInserted(int positionStart, int itemCount)
            {
                foreach (RecyclerView recyclerView in recyclerViews.ToArray())
                {
                    recyclerView.ItemRangeInserted(positionStart, itemCount);
                }
            }

            public void NotifyItemRemoved(int position)
            {
                foreach (RecyclerView recyclerView in recyclerViews.ToArray())
                {
                    recyclerView.ItemRangeRemoved(position, 1);
                }
            }
        }

        /// <summary>
        /// One item's view and its place in the adapter (NoPosition once it is gone).
        /// </summary>
        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                if (itemView == null)
                {
                    throw new Java.Lang.IllegalArgumentException("itemView may not be null");
                }
                ItemView = itemView;
                AdapterPosition = NoPosition;
            }

            public View ItemView { get; private set; }

            public int AdapterPosition { get; internal set; }

            public int ItemViewType { get; internal set; }
        }

        /// <summary>
        /// Places the item views. Nothing is scrolled away, so every item counts as visible.
        /// </summary>
        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }

            public int ItemCount
            {
                get
                {
                    Adapter adapter = RecyclerView?.GetAdapter();
                    return adapter != null ? adapter.ItemCount : 0;
                }
            }

            internal int LastVisiblePosition
            {
                get { return RecyclerView != null && RecyclerView.holders.Count > 0 ? RecyclerView.holders.Count - 1 : NoPosition; }
            }
        }

        /// <summary>
        /// Told when the list scrolls; the host scrolls by calling OnScrolled.
        /// </summary>
        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public int FindLastVisibleItemPosition()
        {
            return LastVisiblePosition;
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public StaggeredGridLayoutManager(int spanCount, int orientation)
        {
            SpanCount = spanCount;
            Orientation = orientation;
        }

        public int SpanCount { get; set; }

        public int Orientation { get; set; }

        /// <summary>
        /// The last visible position of every span; with nothing scrolled away each span ends at
        /// the last item.
        /// </summary>
        public int[] FindLastVisibleItemPositions(int[] into)
        {
            int[] positions = into != null && into.Length >= SpanCount ? into : new int[SpanCount];
            for (int i = 0; i < SpanCount; i++)
            {
                positions[i] = LastVisiblePosition;
            }
            return positions;
        }
    }

    /// <summary>
    /// The app bar of the support library; it keeps its titles and navigation icon.
    /// </summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public Drawable NavigationIcon { get; set; }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>
    /// Swipe and drag support for RecyclerView items. The app imports this namespace but uses no
    /// member of it.
    /// </summary>
    public class ItemTouchHelper : Java.Lang.Object
    {
    }
}
