/*
 * Provides a ViewPager adapter over a list of data items whose page views are built by the
 * subscriber of InstantiatingPage, not by the adapter. InstantiateItem hands the item and position
 * to that handler, adds the view it sets to the container and records which item each live view
 * shows. DestroyItem undoes both steps. GetItemPosition uses that record to keep or drop pages
 * after the list changes.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;

namespace Melvovan.AndroidClient.Helpers
{
    public class GenericPagerAdaptor<T> : PagerAdapter
    {
        /// <summary>
        /// When true, GetItemPosition reports every page as changed; Count is still the list's
        /// size.
        /// </summary>
        bool infinite;
        List<T> pagesDataSource;
        /// <summary>
        /// Maps each page view now in the container to the item it was built for; entries are added
        /// in InstantiateItem and removed in DestroyItem.
        /// </summary>
        Dictionary<View, T> pageItems = new Dictionary<View, T>();

        public GenericPagerAdaptor(List<T> dataSource, bool isInfinite)
        {
            pagesDataSource = dataSource;
            infinite = isInfinite;
        }

        public delegate void InstantiatingPageDelegate(object sender, InstantiatingPageEventArgs<T> e);
        public event InstantiatingPageDelegate InstantiatingPage;

        public List<T> PagesDataSource
        {
            get => pagesDataSource;
            set
            {
                pagesDataSource = value;
                // Replacing the list makes the pager ask GetItemPosition about each existing page.
                NotifyDataSetChanged();
            }
        }

        public override int Count => pagesDataSource.Count;

        /// <summary>
        /// In infinite mode PositionNone makes the pager rebuild every page on
        /// NotifyDataSetChanged. Otherwise the page view's data item is looked up in the data list.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            object dataValue = objectValue;

            // Example: a view whose item has moved from index 2 to 0 returns 0, and its page is
            // kept; a view whose item is no longer in the list returns PositionNone, and its page
            // is destroyed.
            if (infinite)
                return PositionNone;
            else if (pageItems.TryGetValue((View)dataValue, out T item) && pagesDataSource.IndexOf(item) >= 0)
                return pagesDataSource.IndexOf(item);
            else
                return PositionNone;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The handler must set ItemView, because the adapter adds whatever view it set; with
            // no handler, ItemView stays null.
            InstantiatingPageEventArgs<T> instpageEventArgs = new InstantiatingPageEventArgs<T>(PagesDataSource[position], position);
            InstantiatingPage?.Invoke(this, instpageEventArgs);

            container.AddView(instpageEventArgs.ItemView);
            pageItems[instpageEventArgs.ItemView] = instpageEventArgs.DataItem;
            // The view itself serves as the page key, which is why IsViewFromObject compares the
            // view with the key directly.
            return instpageEventArgs.ItemView;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view.Equals(objectValue);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            container.RemoveView((View)objectValue);
            pageItems.Remove((View)objectValue);
        }
    }

    public class InstantiatingPageEventArgs<T>
    {
        public InstantiatingPageEventArgs(T item, int itemPosition)
        {
            DataItem = item;
            Position = itemPosition;
        }

        public View ItemView { get; set; }

        public T DataItem { get; private set; }

        public int Position { get; private set; }
    }
}
