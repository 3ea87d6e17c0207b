// Stand-in for the adapter side of Android.Widget (Android host): adapters, the adapter views
// that hold them (list, spinner) with their item events, and the list popup. Item views are
// created from the adapter and kept as children; the host raises item clicks and selections
// through PerformItemClick and SetSelection.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    #region "Adapters"
    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    /// <summary>
    /// The common base of list and spinner adapters. NotifyDataSetChanged tells the views that
    /// hold the adapter to rebuild their items.
    /// </summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter()
        {
        }

        /// <summary>
        /// Raised by NotifyDataSetChanged for the views that show this adapter.
        /// </summary>
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An adapter over .NET items, read through the indexer.
    /// </summary>
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return this[position] as Java.Lang.Object;
        }
    }

    /// <summary>
    /// Shows each item's ToString in a row inflated from a layout whose top view is a TextView.
    /// </summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly List<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            Resource = textViewResourceId;
            this.objects = new List<T>(objects);
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
            : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public Context Context { get; private set; }

        public int Resource { get; private set; }

        public override int Count
        {
            get { return objects.Count; }
        }

        public override T this[int position]
        {
            get { return objects[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(Context).Inflate(Resource, parent, false);
            var textView = view as TextView;
            if (textView == null)
            {
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            }
            T item = objects[position];
            textView.Text = item != null ? item.ToString() : "null";
            return view;
        }
    }
    #endregion

    #region "Adapter views"
    /// <summary>
    /// A view whose items come from an adapter. PerformItemClick and SetSelection raise the item
    /// events; SelectedItemPosition is -1 until an item is selected.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        protected abstract IAdapter RawAdapter { get; }

        public int Count
        {
            get { return RawAdapter != null ? RawAdapter.Count : 0; }
        }

        public Java.Lang.Object SelectedItem
        {
            get { return SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItem(SelectedItemPosition) : null; }
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>
        /// Selects an item; a change to a valid position raises ItemSelected.
        /// </summary>
        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition)
            {
                return;
            }
            SelectedItemPosition = position;
            if (position >= 0 && position < Count)
            {
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, RawAdapter.GetItemId(position)));
            }
            else
            {
                SelectedItemPosition = InvalidPosition;
            }
        }

        protected void OnAdapterChanged(IAdapter oldAdapter, IAdapter newAdapter)
        {
            SelectedItemPosition = InvalidPosition;
            if (oldAdapter is BaseAdapter)
            {
                ((BaseAdapter)oldAdapter).DataSetChanged -= Adapter_DataSetChanged;
            }
            if (newAdapter is BaseAdapter)
            {
                ((BaseAdapter)newAdapter).DataSetChanged += Adapter_DataSetChanged;
            }
            RebuildItems();
        }

        private void Adapter_DataSetChanged(object sender, EventArgs e)
        {
            RebuildItems();
        }

        /// <summary>
        /// Nothing is scrolled away, so every item has its view from the adapter, kept as the
        /// view's children in adapter order, so items can be read and clicked.
        /// </summary>
        private void RebuildItems()
        {
            RemoveAllViews();
            for (int position = 0; position < Count; position++)
            {
                View item = RawAdapter.GetView(position, null, this);
                if (item != null)
                {
                    (item.Parent as ViewGroup)?.RemoveView(item);
                    AddView(item);
                }
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }
    }

    public abstract class AdapterView<T> : AdapterView
        where T : class, IAdapter
    {
        private T adapter;

        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public T Adapter
        {
            get { return adapter; }
            set
            {
                T oldAdapter = adapter;
                adapter = value;
                OnAdapterChanged(oldAdapter, value);
            }
        }

        protected override IAdapter RawAdapter
        {
            get { return adapter; }
        }
    }

    public class ListView : AdapterView<IListAdapter>
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// A drop-down of one selected item. Setting an adapter with items selects the first, as on
    /// a device.
    /// </summary>
    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context)
            : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public new ISpinnerAdapter Adapter
        {
            get { return base.Adapter; }
            set
            {
                base.Adapter = value;
                if (value != null && value.Count > 0)
                {
                    SetSelection(0);
                }
            }
        }
    }
    #endregion

    #region "List popup"
    /// <summary>
    /// A popup list anchored to a view. The host picks an item with PerformItemClick while it is
    /// showing; Dismiss raises DismissEvent.
    /// </summary>
    public class ListPopupWindow : Java.Lang.Object
    {
        private readonly ListView list;

        public ListPopupWindow(Context context)
        {
            Context = context;
            list = new ListView(context);
            list.ItemClick += (sender, e) => ItemClick?.Invoke(this, e);
            list.ItemSelected += (sender, e) => ItemSelected?.Invoke(this, e);
        }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

        public event EventHandler DismissEvent;

        public Context Context { get; private set; }

        public View AnchorView { get; set; }

        public bool Modal { get; set; }

        public bool IsShowing { get; private set; }

        public ListView ListView
        {
            get { return IsShowing ? list : null; }
        }

        public void SetAdapter(IListAdapter adapter)
        {
            list.Adapter = adapter;
        }

        public int SelectedItemPosition { get; private set; } = AdapterView.InvalidPosition;

        /// <summary>
        /// Marks an item of the showing list; as in touch mode, this raises no ItemSelected, and
        /// before Show it does nothing.
        /// </summary>
        public void SetSelection(int position)
        {
            if (IsShowing)
            {
                SelectedItemPosition = position;
            }
        }

        /// <summary>
        /// Device side: the popups on the screen, oldest first.
        /// </summary>
        public static IList<ListPopupWindow> Showing { get; } = new List<ListPopupWindow>();

        public void Show()
        {
            IsShowing = true;
            Showing.Remove(this);
            Showing.Add(this);
        }

        public void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Showing.Remove(this);
                SelectedItemPosition = AdapterView.InvalidPosition;
                DismissEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool PerformItemClick(int position)
        {
            if (!IsShowing)
            {
                return false;
            }
            return list.PerformItemClick(list.GetChildAt(position), position, list.Adapter.GetItemId(position));
        }
    }
    #endregion
}
