/*
 * Drives paged loading for a RecyclerView. The constructor registers the pager as a scroll
 * listener, and each downward scroll runs ManageData, which compares the last visible position
 * with the item count and raises LoadMore when the user nears the end. The loading flag and
 * previousTotalItemCount act as a gate: after LoadMore fires, no further request is raised until
 * the item count grows. ResetState restarts paging from the starting page, and the layout manager
 * is read only once, in the constructor.
 */
using Android.OS;
using Android.Support.V7.Widget;

namespace Melvovan.Droid.Helpers
{ 
    public class OnScrollPager : RecyclerView.OnScrollListener
    {
        // The minimum amount of items to have below your current scroll position before loading more.
        private int visibleThreshold = 5;
        // The current offset index of data you have loaded
        private int currentPage = 0;
        // The total number of items in the dataset after the last load
        private int previousTotalItemCount = 0;
        // True if we are still waiting for the last set of data to load.
        private bool loading = true;
        // Sets the starting page index
        private int startingPageIndex = 0;

        private RecyclerView uiRecyclerView;
        private RecyclerView.LayoutManager layoutManager;

        /// <summary>
        /// The RecyclerView must already have its layout manager set. For grids the threshold is
        /// scaled by the span count, e.g. 5 × 3 spans = 15 items, since one row holds several
        /// items.
        /// </summary>
        public OnScrollPager(RecyclerView recyclerView)
        {
            this.uiRecyclerView = recyclerView;
            this.layoutManager = uiRecyclerView.GetLayoutManager();

            if (layoutManager is GridLayoutManager)
            {
                visibleThreshold *= ((GridLayoutManager)layoutManager).SpanCount;
            }
            else if (layoutManager is StaggeredGridLayoutManager)
            {
                visibleThreshold *= ((StaggeredGridLayoutManager)layoutManager).SpanCount;
            }

            uiRecyclerView.AddOnScrollListener(this);
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // Only downward scrolling (positive dy) checks for more data; upward scrolls and dy of
            // 0 never trigger a load.
            if (dy > 0)
            {
                ManageData();
            }
        }

        /// <summary>
        /// Returns the largest of the per-span last positions; for example, [7, 9, 8] gives 9. An
        /// empty array returns 0.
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

        public void ManageData()
        {
            int lastVisibleItemPosition = 0;
            var totalItemCount = layoutManager.ItemCount;

            // GridLayoutManager derives from LinearLayoutManager, so it has to be tested before
            // the linear case. Passing null makes the staggered manager allocate the positions
            // array itself.
            if (layoutManager is StaggeredGridLayoutManager)
            {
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

            // A smaller item count means the list was cleared or replaced, so the page counter
            // returns to its start. A count of 0 puts the pager back into waiting, as in its
            // initial state.
            if (totalItemCount < previousTotalItemCount)
            {
                currentPage = this.startingPageIndex;
                previousTotalItemCount = totalItemCount;
                if (totalItemCount == 0) { loading = true; }
            }

            // New items have arrived since the last request, so the gate reopens and the new count
            // becomes the baseline.
            if (loading && (totalItemCount > previousTotalItemCount))
            {
                loading = false;
                previousTotalItemCount = totalItemCount;
            }

            // For example, with 20 items, a threshold of 5 and last visible position 16, 21 > 20,
            // so page 1 is requested with a total of 20. Setting loading then blocks repeat
            // requests on later scroll events until the count exceeds 20.
            if (!loading && (lastVisibleItemPosition + visibleThreshold) > totalItemCount)
            {
                currentPage++;
                LoadMore?.Invoke(this, new LoadMoreDataEventArgs(this.uiRecyclerView, currentPage, totalItemCount));
                loading = true;
            }
        }

        /// <summary>
        /// Unlike the initial state, this leaves loading false, so the next downward scroll near
        /// the end can request at once.
        /// </summary>
        public void ResetState()
        {
            this.currentPage = this.startingPageIndex;
            this.previousTotalItemCount = 0;
            this.loading = false;
        }

        public event LoadMoreDataDelegate LoadMore;
        public delegate void LoadMoreDataDelegate(object sender, LoadMoreDataEventArgs e);
    }

    /// <summary>
    /// Carries the recycler view, the page number just requested and the item count at request
    /// time. ItemsLoaded is never set here and is left for handlers to fill.
    /// </summary>
    public class LoadMoreDataEventArgs
    {
        private RecyclerView recyclerView;
        private int currentPage;
        private int totalItemCount;
        private int itemsLoaded;

        public LoadMoreDataEventArgs(RecyclerView view, int pageNumber, int itemsCount)
        {
            this.recyclerView = view;
            this.currentPage = pageNumber;
            this.totalItemCount = itemsCount;
        }

        public RecyclerView View
        {
            get { return recyclerView; }
        }

        public int CurrentPage
        {
            get { return currentPage; }
        }

        public int TotalItemsCount
        {
            get { return totalItemCount; }
        }

        public int ItemsLoaded
        {
            get { return this.itemsLoaded; }
            set { this.itemsLoaded = value; }
        }
    }
}
