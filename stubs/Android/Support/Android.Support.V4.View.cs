// Stand-in for the support v4 pager (Android.Support.V4.View, Android host): ViewPager creates
// the current page and its neighbours from its adapter and keeps them as children; page changes
// raise the pager's events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    /// <summary>
    /// Supplies the pages of a ViewPager.
    /// </summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        /// <summary>
        /// Raised by NotifyDataSetChanged; the pager listens.
        /// </summary>
        internal event EventHandler DataSetChanged;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue);

        public virtual int GetItemPosition(Java.Lang.Object objectValue)
        {
            return PositionUnchanged;
        }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        public string GetPageTitle(int position)
        {
            return GetPageTitleFormatted(position)?.ToString();
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Shows one page at a time. The current page and one page either side are instantiated; the
    /// first population waits for the UI queue, as a device waits for the first layout.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        private const int OffscreenPages = 1;

        private PagerAdapter adapter;
        private int currentItem;
        private bool firstLayout = true;
        private readonly List<ItemInfo> items = new List<ItemInfo>();

        private class ItemInfo
        {
            public Java.Lang.Object Object;
            public int Position;
        }

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        /// <summary>
        /// Raised when the adapter is replaced or its data changes; a TabLayout set up with this
        /// pager listens.
        /// </summary>
        internal event EventHandler AdapterContentChanged;

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.DataSetChanged -= Adapter_DataSetChanged;
                    adapter.StartUpdate(this);
                    foreach (ItemInfo item in items)
                    {
                        adapter.DestroyItem(this, item.Position, item.Object);
                    }
                    adapter.FinishUpdate(this);
                    items.Clear();
                    currentItem = 0;
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.DataSetChanged += Adapter_DataSetChanged;
                    if (firstLayout)
                    {
                        Post(FirstLayout);
                    }
                    else
                    {
                        Populate();
                    }
                }
                AdapterContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int CurrentItem
        {
            get { return currentItem; }
            set { SetCurrentItem(value, !firstLayout); }
        }

        /// <summary>
        /// Moves to a page; PageSelected is raised when the page changes, and a smooth scroll also
        /// reports settling and then idle.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count <= 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            bool changed = item != currentItem;
            if (!changed && !firstLayout && items.Count > 0)
            {
                return;
            }
            currentItem = item;
            if (smoothScroll && changed)
            {
                PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(ScrollStateSettling));
            }
            if (!firstLayout)
            {
                Populate();
            }
            if (changed)
            {
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
            if (smoothScroll && changed)
            {
                PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(ScrollStateIdle));
            }
        }

        /// <summary>
        /// Device side: true when a child view is the current page (the adapter knows it as the
        /// current page's object).
        /// </summary>
        public bool IsCurrentPage(Android.Views.View page)
        {
            return adapter != null && items.Any(i => i.Position == currentItem && adapter.IsViewFromObject(page, i.Object));
        }

        private void FirstLayout()
        {
            if (firstLayout && adapter != null)
            {
                firstLayout = false;
                Populate();
            }
        }

        /// <summary>
        /// Instantiates the pages near the current one and destroys the others.
        /// </summary>
        private void Populate()
        {
            if (adapter == null)
            {
                return;
            }
            int count = adapter.Count;
            int first = Math.Max(0, currentItem - OffscreenPages);
            int last = Math.Min(count - 1, currentItem + OffscreenPages);
            adapter.StartUpdate(this);
            foreach (ItemInfo item in items.Where(i => i.Position < first || i.Position > last).ToList())
            {
                items.Remove(item);
                adapter.DestroyItem(this, item.Position, item.Object);
            }
            for (int position = first; position <= last; position++)
            {
                if (!items.Any(i => i.Position == position))
                {
                    items.Add(new ItemInfo { Object = adapter.InstantiateItem(this, position), Position = position });
                }
            }
            items.Sort((a, b) => a.Position.CompareTo(b.Position));
            adapter.FinishUpdate(this);
        }

        /// <summary>
        /// Asks the adapter where each page went: PositionNone pages are destroyed, moved pages
        /// keep their object, and the pager populates again.
        /// </summary>
        private void Adapter_DataSetChanged(object sender, EventArgs e)
        {
            int count = adapter.Count;
            int newCurrentItem = currentItem;
            adapter.StartUpdate(this);
            foreach (ItemInfo item in items.ToList())
            {
                int newPosition = adapter.GetItemPosition(item.Object);
                if (newPosition == PagerAdapter.PositionUnchanged)
                {
                    continue;
                }
                if (newPosition == PagerAdapter.PositionNone)
                {
                    items.Remove(item);
                    adapter.DestroyItem(this, item.Position, item.Object);
                    continue;
                }
                if (item.Position == currentItem)
                {
                    newCurrentItem = newPosition;
                }
                item.Position = newPosition;
            }
            adapter.FinishUpdate(this);
            currentItem = Math.Max(0, Math.Min(count - 1, newCurrentItem));
            if (!firstLayout)
            {
                Populate();
            }
            AdapterContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state)
            {
                State = state;
            }

            public int State { get; private set; }
        }
    }
}
