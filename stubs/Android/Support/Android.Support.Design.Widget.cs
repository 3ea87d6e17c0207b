// Stand-in for the design support widgets (Android.Support.Design.Widget, Android host): tabs
// that follow their pager, the navigation drawer's menu and header, the app bar's expanded state,
// input layouts with their hint and error, and snackbars recorded for the host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// A row of tabs. Each tab has a view among the layout's children (clicking it selects the
    /// tab); a tab's custom view goes inside it. Set up with a pager, the tabs are the pager's
    /// pages and selection follows the pager both ways.
    /// </summary>
    public class TabLayout : HorizontalScrollView
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;

        private readonly List<Tab> tabs = new List<Tab>();
        private Tab selectedTab;
        private ViewPager viewPager;

        public TabLayout(Context context) : base(context)
        {
            TabMode = ModeFixed;
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TabMode = ModeFixed;
        }

        public int TabCount
        {
            get { return tabs.Count; }
        }

        public int TabMode { get; set; }

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        /// <summary>
        /// Makes one tab per page with the page's title and selects the pager's current page; the
        /// tabs are made again when the pager's adapter or its data change.
        /// </summary>
        public void SetupWithViewPager(ViewPager pager)
        {
            if (viewPager != null)
            {
                viewPager.PageSelected -= ViewPager_PageSelected;
                viewPager.AdapterContentChanged -= ViewPager_AdapterContentChanged;
            }
            viewPager = pager;
            if (viewPager != null)
            {
                viewPager.PageSelected += ViewPager_PageSelected;
                viewPager.AdapterContentChanged += ViewPager_AdapterContentChanged;
            }
            PopulateFromPager();
        }

        private void PopulateFromPager()
        {
            foreach (Tab tab in tabs)
            {
                RemoveView(tab.TabView);
            }
            tabs.Clear();
            selectedTab = null;
            PagerAdapter adapter = viewPager?.Adapter;
            if (adapter == null)
            {
                return;
            }
            for (int position = 0; position < adapter.Count; position++)
            {
                var tab = new Tab(this, position);
                tab.SetText(adapter.GetPageTitle(position));
                tabs.Add(tab);
                AddView(tab.TabView);
            }
            if (tabs.Count > 0)
            {
                selectedTab = GetTabAt(Math.Min(viewPager.CurrentItem, tabs.Count - 1));
            }
        }

        internal void SelectTab(Tab tab)
        {
            selectedTab = tab;
            if (viewPager != null && tab != null && viewPager.CurrentItem != tab.Position)
            {
                viewPager.CurrentItem = tab.Position;
            }
        }

        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            Tab tab = GetTabAt(e.Position);
            if (tab != null)
            {
                selectedTab = tab;
            }
        }

        private void ViewPager_AdapterContentChanged(object sender, EventArgs e)
        {
            PopulateFromPager();
        }

        public sealed class Tab : Java.Lang.Object
        {
            private readonly TabLayout parent;

            internal Tab(TabLayout parent, int position)
            {
                this.parent = parent;
                Position = position;
                TabView = new LinearLayout(parent.Context);
                TabView.Click += (sender, e) => Select();
            }

            /// <summary>
            /// The tab's own view among the layout's children; it holds the custom view.
            /// </summary>
            internal LinearLayout TabView { get; private set; }

            public int Position { get; private set; }

            public string Text { get; private set; }

            public Android.Views.View CustomView { get; private set; }

            public bool IsSelected
            {
                get { return parent.selectedTab == this; }
            }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetCustomView(Android.Views.View view)
            {
                TabView.RemoveAllViews();
                CustomView = view;
                if (view != null)
                {
                    TabView.AddView(view);
                }
                return this;
            }

            public void Select()
            {
                parent.SelectTab(this);
            }
        }
    }

    /// <summary>
    /// The drawer's menu with header views above it; the header views are children of the view.
    /// </summary>
    public class NavigationView : FrameLayout
    {
        private readonly List<Android.Views.View> headerViews = new List<Android.Views.View>();

        public NavigationView(Context context) : base(context)
        {
            Menu = new MenuBuilder();
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Menu = new MenuBuilder();
        }

        /// <summary>
        /// Raised when the user picks a menu item.
        /// </summary>
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu { get; private set; }

        public Android.Views.View GetHeaderView(int index)
        {
            return index >= 0 && index < headerViews.Count ? headerViews[index] : null;
        }

        /// <summary>
        /// Inflates a layout as the next header view (what app:headerLayout does).
        /// </summary>
        public Android.Views.View InflateHeaderView(int res)
        {
            Android.Views.View header = LayoutInflater.From(Context).Inflate(res, this, false);
            headerViews.Add(header);
            AddView(header);
            return header;
        }

        /// <summary>
        /// What a tap on a menu item does on a device (the host's entry point); true when a
        /// handler marked the selection handled.
        /// </summary>
        public bool PerformItemSelected(IMenuItem menuItem)
        {
            var args = new NavigationItemSelectedEventArgs(true, menuItem);
            NavigationItemSelected?.Invoke(this, args);
            return args.Handled;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; private set; }
        }
    }

    /// <summary>
    /// The top layout of a screen with an app bar and floating buttons; it only holds its
    /// children, since nothing is laid out.
    /// </summary>
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// A short message at the bottom of the screen. Show records the snackbar in Shown and raises
    /// Showing, so the host can print it.
    /// </summary>
    public sealed class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private static readonly List<Snackbar> shown = new List<Snackbar>();

        private Snackbar(Android.Views.View parentView, string text, int duration)
        {
            ParentView = parentView;
            Text = text;
            Duration = duration;
        }

        /// <summary>
        /// Raised for every snackbar shown.
        /// </summary>
        public static event EventHandler Showing;

        /// <summary>
        /// The snackbars shown so far, oldest first.
        /// </summary>
        public static IList<Snackbar> Shown
        {
            get { return shown; }
        }

        /// <summary>
        /// The view the snackbar was made for.
        /// </summary>
        public Android.Views.View ParentView { get; private set; }

        public string Text { get; private set; }

        public int Duration { get; private set; }

        public bool IsShown { get; private set; }

        public static Snackbar Make(Android.Views.View view, string text, int duration)
        {
            return new Snackbar(view, text, duration);
        }

        public void Show()
        {
            IsShown = true;
            lock (shown)
            {
                shown.Add(this);
            }
            Showing?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// The app bar. It scrolls by the heights its children lose when collapsed (0 until they are
    /// laid out); SetExpanded reports the new offset to OffsetChanged from the UI queue.
    /// </summary>
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            Expanded = true;
        }

        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            Expanded = true;
        }

        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

        public bool Expanded { get; private set; }

        public int TotalScrollRange
        {
            get
            {
                int range = 0;
                for (int i = 0; i < ChildCount; i++)
                {
                    Android.Views.View child = GetChildAt(i);
                    range += Math.Max(0, child.Height - child.MinimumHeight);
                }
                return range;
            }
        }

        public void SetExpanded(bool expanded)
        {
            Expanded = expanded;
            Post(() => OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, expanded ? 0 : -TotalScrollRange)));
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Children always carry app bar layout params (with scroll flags), as on a device.
        /// </summary>
        public override void AddView(Android.Views.View child, int index, ViewGroup.LayoutParams @params)
        {
            if (@params != null && !(@params is LayoutParams))
            {
                var appBarParams = new LayoutParams(@params.Width, @params.Height);
                var margins = @params as ViewGroup.MarginLayoutParams;
                if (margins != null)
                {
                    appBarParams.SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
                }
                @params = appBarParams;
            }
            base.AddView(child, index, @params);
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagScroll = 1;
            public const int ScrollFlagExitUntilCollapsed = 2;
            public const int ScrollFlagEnterAlways = 4;
            public const int ScrollFlagEnterAlwaysCollapsed = 8;
            public const int ScrollFlagSnap = 16;

            public LayoutParams(int width, int height) : base(width, height)
            {
                ScrollFlags = ScrollFlagScroll;
            }

            public int ScrollFlags { get; set; }
        }

        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset)
            {
                AppBarLayout = appBarLayout;
                VerticalOffset = verticalOffset;
            }

            public AppBarLayout AppBarLayout { get; private set; }

            public int VerticalOffset { get; private set; }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context)
        {
            TitleEnabled = true;
        }

        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TitleEnabled = true;
        }

        public string Title { get; set; }

        public bool TitleEnabled { get; set; }
    }

    /// <summary>
    /// Wraps an EditText with a floating hint and an error text. Enabling or disabling it does the
    /// same to everything inside it.
    /// </summary>
    public class TextInputLayout : LinearLayout
    {
        private Java.Lang.ICharSequence error;
        private bool errorEnabled;

        public TextInputLayout(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public string Hint { get; set; }

        /// <summary>
        /// The first EditText inside the layout.
        /// </summary>
        public EditText EditText
        {
            get { return FindEditText(this); }
        }

        public bool ErrorEnabled
        {
            get { return errorEnabled; }
            set
            {
                errorEnabled = value;
                if (!value)
                {
                    error = null;
                }
            }
        }

        /// <summary>
        /// Null while errors are off; a non-empty error turns them on.
        /// </summary>
        public Java.Lang.ICharSequence ErrorFormatted
        {
            get { return errorEnabled ? error : null; }
            set
            {
                bool empty = value == null || value.Length() == 0;
                if (!errorEnabled && empty)
                {
                    return;
                }
                if (!empty)
                {
                    errorEnabled = true;
                }
                error = empty ? null : value;
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                SetEnabledInside(this, value);
            }
        }

        private static void SetEnabledInside(ViewGroup group, bool enabled)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                Android.Views.View child = group.GetChildAt(i);
                child.Enabled = enabled;
                if (child is ViewGroup && !(child is TextInputLayout))
                {
                    SetEnabledInside((ViewGroup)child, enabled);
                }
            }
        }

        private static EditText FindEditText(ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                Android.Views.View child = group.GetChildAt(i);
                if (child is EditText)
                {
                    return (EditText)child;
                }
                if (child is ViewGroup)
                {
                    EditText found = FindEditText((ViewGroup)child);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
