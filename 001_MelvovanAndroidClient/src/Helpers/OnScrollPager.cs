/*
 * Adds endless paging to a RecyclerView by attaching itself as a scroll listener when it is
 * constructed. On each downward scroll it finds the last visible position for linear, grid or
 * staggered layouts. When that position comes within the threshold of the end, it raises LoadMore
 * with the next page number and then waits in a loading state. It leaves that state once the
 * adapter's item count grows, and it resets its paging when the count shrinks.
 * LoadMoreDataEventArgs carries the view, the page and the item count at the moment of the
 * request.
 */
using Android.Support.V7.Widget;

namespace Melvovan.AndroidClient.Helpers
{
    public class OnScrollPager : RecyclerView.OnScrollListener
    {
        #region Delegates & Events

        /// <summary>
        /// Handlers are expected to append items. The pager only becomes ready to request again
        /// after the item count exceeds the previous count.
        /// </summary>
        public event LoadMoreDataDelegate LoadMore;

        public delegate void LoadMoreDataDelegate(object sender, LoadMoreDataEventArgs e);

        #endregion

        #region Overrides

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // Only downward movement is checked. Upward scrolls and calls with dy of 0 never
            // request a page.
            if (dy > 0)
                ManageData();
        }

        #endregion

        #region Instance Properties

        RecyclerView uiRecyclerView;
        RecyclerView.LayoutManager layoutManager;

        /// <summary>
        /// The threshold is measured in items. Grids multiply it by their span count, so 3 columns
        /// give 15 items, which is five rows.
        /// </summary>
        int visibleThreshold = 5;
        int currentPage;
        int previousTotalItemCount;
        bool loading;
        /// <summary>
        /// This stays at its default of 0, so the first page passed to LoadMore is 1.
        /// </summary>
        int startingPageIndex;

        #endregion

        #region Constructors

        public OnScrollPager(RecyclerView recyclerView)
        {
            this.uiRecyclerView = recyclerView;

            this.layoutManager = uiRecyclerView.GetLayoutManager();

            if (layoutManager is GridLayoutManager)
                this.visibleThreshold *= ((GridLayoutManager)layoutManager).SpanCount;
            else if (layoutManager is StaggeredGridLayoutManager)
                this.visibleThreshold *= ((StaggeredGridLayoutManager)layoutManager).SpanCount;

            this.uiRecyclerView.AddOnScrollListener(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Returns the largest of the per-span last positions. An empty array returns 0.
        /// </summary>
        public int GetLastVisibleItem(int[] lastVisibleItemPositions)
        {
            int maxSize = 0;
            for (int i = 0; i < lastVisibleItemPositions.Length; i++)
            {
                if (i == 0)
                {
                    maxSize = lastVisibleItemPositions[i];
                }
                else if (lastVisibleItemPositions[i] > maxSize)
                {
                    maxSize = lastVisibleItemPositions[i];
                }
            }

            return maxSize;
        }

        /// <summary>
        /// Example with a linear layout: 20 items and a last visible position of 16 give 16 + 5 =
        /// 21 &gt; 20. That raises page 1 and sets loading. Later scrolls do nothing until the
        /// count rises above 20.
        /// </summary>
        public void ManageData()
        {
            int lastVisibleItemPosition = 0;
            int totalItemCount = layoutManager.ItemCount;

            if (layoutManager is StaggeredGridLayoutManager)
            {
                // Passing null lets the layout manager allocate the array itself, with one slot
                // per span.
                int[] lastVisibleItemPositions = ((StaggeredGridLayoutManager)layoutManager).FindLastVisibleItemPositions(null);
                lastVisibleItemPosition = GetLastVisibleItem(lastVisibleItemPositions);
            }
            else if (layoutManager is GridLayoutManager)
            {
                lastVisibleItemPosition = ((GridLayoutManager)layoutManager).FindLastVisibleItemPosition();
            }
            else if (layoutManager is LinearLayoutManager)
            {
                lastVisibleItemPosition = ((LinearLayoutManager)layoutManager).FindLastVisibleItemPosition();
            }

            // If total item count is less than previous count, then data source has 
            // changed with new dataset.  Reset the paging information and return.
            if (totalItemCount < previousTotalItemCount)
            {
                currentPage = this.startingPageIndex;
                previousTotalItemCount = totalItemCount;
                // An empty list is held in the loading state. The next nonzero count then clears
                // it through the check below.
                if (totalItemCount == 0) { this.loading = true; }
            }

            // If it’s still loading, we check to see if the new item count is
            // bigger than what we had before.
            // if so, we’ve finished loading and update our position and item count.
            if (loading && (totalItemCount > previousTotalItemCount))
            {
                loading = false;
                previousTotalItemCount = totalItemCount;
            }

            // If it isn’t currently loading, we check to see if we have
            // breached the visibleThreshold and need to reload more data.
            if (!loading && (lastVisibleItemPosition + visibleThreshold) > totalItemCount)
            {
                // The page is incremented before raising the event, so handlers receive the page
                // they should fetch.
                this.currentPage++;
                this.LoadMore?.Invoke(this, new LoadMoreDataEventArgs(uiRecyclerView, this.currentPage, totalItemCount));
                loading = true;
            }
        }

        /// <summary>
        /// Call this when the list is cleared for new data. Loading stays set until the first
        /// nonzero item count arrives.
        /// </summary>
        public void ResetState()
        {
            this.currentPage = this.startingPageIndex;
            this.previousTotalItemCount = 0;
            this.loading = true;
        }

        #endregion
    }

    public class LoadMoreDataEventArgs
    {
        RecyclerView recyclerView;
        int currentPage;
        int totalItemCount;
        /// <summary>
        /// No code in this class sets this value. It stays 0 unless a handler sets it.
        /// </summary>
        int itemsLoaded;

        public LoadMoreDataEventArgs(RecyclerView view, int pageNumber, int itemsCount)
        {
            recyclerView = view;
            currentPage = pageNumber;
            totalItemCount = itemsCount;
        }

        public RecyclerView View { get { return recyclerView; } }

        public int CurrentPage { get { return currentPage; } }

        public int TotalItemsCount { get { return totalItemCount; } }
        public int ItemsLoaded { get { return itemsLoaded; } set { itemsLoaded = value; } }
    }
}
