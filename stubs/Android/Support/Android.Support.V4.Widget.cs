// Stand-in for the support v4 layouts (Android.Support.V4.Widget, Android host): the drawer
// keeps which drawers are open, the refresh layout its refreshing state and Refresh event, and
// the scroll view its scroll position. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        private readonly HashSet<int> openDrawers = new HashSet<int>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Opens the drawer at an edge (a GravityFlags value such as Start).
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            openDrawers.Add(gravity);
        }

        public void CloseDrawers()
        {
            openDrawers.Clear();
        }

        public bool IsDrawerOpen(int drawerGravity)
        {
            return openDrawers.Contains(drawerGravity);
        }
    }

    /// <summary>
    /// Pull to refresh: a pull sets Refreshing and raises Refresh.
    /// </summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        public int[] ColorSchemeResources { get; private set; }

        public void SetColorSchemeResources(params int[] colorResIds)
        {
            ColorSchemeResources = colorResIds;
        }

        /// <summary>
        /// What a pull does on a device (the host's entry point): the spinner shows and Refresh is
        /// raised.
        /// </summary>
        public void PerformRefresh()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>
        /// Nothing is measured, so a fling leaves the scroll position as it is.
        /// </summary>
        public void Fling(int velocityY)
        {
        }

        public void SmoothScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }
    }
}
