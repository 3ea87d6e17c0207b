// Stand-in for Android.Views (Android host): views that keep their id, state, layout parameters,
// parent and children; click, touch and focus events that the host raises through PerformClick,
// DispatchTouchEvent and RequestFocus; the layout and menu inflaters (filled in by the device
// runtime through their hooks); menus, windows and input events. Nothing is drawn or measured.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    #region "Enums"
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Fill = 119,
        Start = 8388611,
        End = 8388613
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
        Inherit = 2,
        Locale = 3
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        AdjustUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48
    }
    #endregion

    #region "Context"
    /// <summary>
    /// The context wrapper that activities derive from; the theme comes from the base context.
    /// </summary>
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
            : base(null)
        {
        }

        public ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
    #endregion

    #region "Input events"
    public sealed class MotionEvent : Java.Lang.Object
    {
        private float x;
        private float y;

        private MotionEvent()
        {
        }

        public MotionEventActions Action { get; private set; }

        /// <summary>
        /// Only the action and the coordinates are kept, and downTime, eventTime and metaState are
        /// dropped. Android's MotionEvent.obtain records all of them, and they can be read back
        /// later.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, x = x, y = y };
        }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }

    public sealed class KeyEvent : Java.Lang.Object
    {
    }
    #endregion

    #region "View"
    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }

    /// <summary>
    /// The base of every widget. It keeps what the app sets and reads; events are real C# events
    /// that PerformClick, PerformLongClick, DispatchTouchEvent and RequestFocus raise.
    /// </summary>
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private EventHandler click;
        private EventHandler<LongClickEventArgs> longClick;
        private ViewStates visibility = ViewStates.Visible;
        private bool enabled = true;
        private bool focused;
        internal IBinder windowToken;

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// This stub ignores the attribute set, and the next constructor also ignores the default
        /// style. Android's View reads attributes such as the id and visibility from them.
        /// </summary>
        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        #region "Properties"
        public Context Context { get; private set; }

        public Resources Resources
        {
            get { return Context.Resources; }
        }

        public int Id { get; set; } = NoId;

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View)
                {
                    view = (View)view.Parent;
                }
                return view;
            }
        }

        public virtual Drawable Background { get; set; }

        public float Alpha { get; set; } = 1f;

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public LayoutDirection LayoutDirection { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width
        {
            get { return Right - Left; }
        }

        public int Height
        {
            get { return Bottom - Top; }
        }

        public int MinimumHeight { get; private set; }

        public bool IsFocused
        {
            get { return focused; }
        }

        /// <summary>
        /// True when this view or a view inside it has the focus.
        /// </summary>
        public virtual bool HasFocus
        {
            get { return focused; }
        }

        /// <summary>
        /// True when this view and all its parents are visible.
        /// </summary>
        public bool IsShown
        {
            get
            {
                // A view with no parent counts as shown here if every view up the chain is
                // Visible. Android's isShown gives false for a view whose chain of parents is not
                // attached to a window.
                View view = this;
                while (view != null)
                {
                    if (view.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                    view = view.Parent as View;
                }
                return true;
            }
        }

        /// <summary>
        /// The token of the window the view is in; null while the view is not in a window.
        /// </summary>
        public IBinder WindowToken
        {
            get { return RootView.windowToken; }
        }

        public Handler Handler
        {
            // This stub makes a new Handler on the main looper on each read, even for a view that
            // is in no window. Post therefore always goes to the main looper. Android's getHandler
            // returns the handler of the window the view is attached to, and null while the view
            // is detached.
            get { return new Handler(Looper.MainLooper); }
        }
        #endregion

        #region "Events"
        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove { click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                longClick += value;
                LongClickable = true;
            }
            remove { longClick -= value; }
        }

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>
        /// Raises Click as a tap on the view does; false when nobody listens.
        /// </summary>
        public virtual bool PerformClick()
        {
            if (click == null)
            {
                return false;
            }
            click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (longClick == null)
            {
                return false;
            }
            var args = new LongClickEventArgs(true);
            longClick(this, args);
            return args.Handled;
        }

        /// <summary>
        /// Hands a touch to the Touch listeners first and, when none handles it, to OnTouchEvent.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch != null && Enabled)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// A clickable view clicks when the finger is lifted.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable && !LongClickable)
            {
                return false;
            }
            // Here any Up on an enabled, clickable view clicks at once, with no Down needed before
            // it. Android's onTouchEvent clicks only after a press that began with a Down.
            if (Enabled && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }
            return true;
        }
        #endregion

        #region "Focus"
        /// <summary>
        /// Moves the focus of the view tree to this view; the view that had it loses it.
        /// </summary>
        public bool RequestFocus()
        {
            // This stub checks no focusable flag, so any enabled, shown view takes the focus,
            // including a plain View or a ViewGroup. On Android a view must be focusable to take
            // the focus, and a ViewGroup may pass the request on to a child.
            if (!Enabled || !IsShown)
            {
                return false;
            }
            if (focused)
            {
                return true;
            }
            View current = RootView.FindFocus();
            if (current != null)
            {
                current.SetFocused(false);
            }
            SetFocused(true);
            return true;
        }

        public void ClearFocus()
        {
            if (focused)
            {
                SetFocused(false);
            }
        }

        public virtual View FindFocus()
        {
            return focused ? this : null;
        }

        private void SetFocused(bool value)
        {
            focused = value;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(value));
        }
        #endregion

        #region "Methods"
        public View FindViewById(int id)
        {
            if (id == NoId)
            {
                return null;
            }
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return (T)FindViewById(id);
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            return id == Id ? this : null;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Asks for a redraw; nothing is drawn, so there is nothing to do.
        /// </summary>
        public void Invalidate()
        {
        }

        public virtual void SetMinimumHeight(int minHeight)
        {
            MinimumHeight = minHeight;
        }

        public bool Post(Action action)
        {
            return Handler.Post(action);
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            return Handler.Post(action);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        /// <summary>
        /// Places the view; OnSizeChanged runs when its size changes.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width, oldHeight = Height;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (oldWidth != Width || oldHeight != Height)
            {
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }
        }
        #endregion

        #region "Event args"
        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; private set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; private set; }
        }
        #endregion
    }
    #endregion

    #region "ViewGroup"
    /// <summary>
    /// A view holding child views in order. FindViewById searches the whole tree, depth first.
    /// </summary>
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public bool ClipToPadding { get; private set; } = true;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        /// <summary>
        /// Adds the child at index (-1 for the end). A view that already has a parent throws, as
        /// on a device.
        /// </summary>
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            }
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (@params != null)
            {
                child.LayoutParameters = @params;
            }
            child.Parent = this;
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
        }

        public virtual void RemoveView(View view)
        {
            int index = children.IndexOf(view);
            if (index >= 0)
            {
                RemoveViewAt(index);
            }
        }

        public virtual void RemoveViewAt(int index)
        {
            View child = children[index];
            children.RemoveAt(index);
            child.FindFocus()?.ClearFocus();
            child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            while (children.Count > 0)
            {
                RemoveViewAt(children.Count - 1);
            }
        }

        public virtual void SetClipToPadding(bool clipToPadding)
        {
            ClipToPadding = clipToPadding;
        }

        public override bool HasFocus
        {
            get
            {
                return FindFocus() != null;
            }
        }

        public override View FindFocus()
        {
            if (IsFocused)
            {
                return this;
            }
            foreach (View child in children)
            {
                View focusedView = child.FindFocus();
                if (focusedView != null)
                {
                    return focusedView;
                }
            }
            return null;
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (id == Id)
            {
                return this;
            }
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
                : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public int MarginStart { get; set; }

            public int MarginEnd { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
    #endregion

    #region "Inflaters"
    /// <summary>
    /// Builds view trees from layout resources. The device runtime sets CreateViewHook to read
    /// Resources/layout/&lt;name&gt;.xml; until then every layout is an empty vertical LinearLayout.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// Creates the view tree of a layout resource: (context, layout id, the root that lends
        /// its layout parameters or null) → the top view of the layout, not yet attached.
        /// </summary>
        public static Func<Context, int, ViewGroup, View> CreateViewHook { get; set; }

        public Context Context { get; private set; }

        public static LayoutInflater From(Context context)
        {
            if (context == null)
            {
                throw new Java.Lang.IllegalArgumentException("context == null");
            }
            return new LayoutInflater(context);
        }

        public static LayoutInflater FromContext(Context context)
        {
            return From(context);
        }

        public virtual View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// With a root and attachToRoot the new tree is added to the root and the root is
        /// returned; otherwise the new tree is returned on its own.
        /// </summary>
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = CreateViewHook != null
                ? CreateViewHook(Context, resource, root)
                : new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    /// <summary>
    /// Fills menus from menu resources. The device runtime sets InflateHook to read
    /// Resources/menu/&lt;name&gt;.xml; until then menus stay as they are.
    /// </summary>
    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// Adds the items of a menu resource: (context, menu id, the menu to fill).
        /// </summary>
        public static Action<Context, int, IMenu> InflateHook { get; set; }

        public Context Context { get; private set; }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            InflateHook?.Invoke(Context, menuRes, menu);
        }
    }
    #endregion

    #region "Menus"
    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();

        void Clear();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        int GroupId { get; }

        int Order { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        bool IsChecked { get; }

        Drawable Icon { get; }

        bool HasSubMenu { get; }

        ISubMenu SubMenu { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetChecked(bool @checked);

        IMenuItem SetIcon(Drawable icon);
    }

    /// <summary>
    /// A plain menu: items in the order they were added. Menus of the options menu, the drawer
    /// and popups are all of this kind.
    /// </summary>
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        private readonly List<IMenuItem> items = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // The order argument is only stored on the item, and the item always goes to the end
            // of the list. Android's menu inserts items by their order value.
            var item = new MenuItemImpl(groupId, itemId, order, title, null);
            items.Add(item);
            return item;
        }

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var subMenu = new SubMenuBuilder();
            var item = new MenuItemImpl(groupId, itemId, order, title, subMenu);
            subMenu.Item = item;
            items.Add(item);
            return subMenu;
        }

        /// <summary>
        /// Finds an item by id, also inside submenus.
        /// </summary>
        public IMenuItem FindItem(int id)
        {
            foreach (IMenuItem item in items)
            {
                if (item.ItemId == id)
                {
                    return item;
                }
                if (item.HasSubMenu)
                {
                    IMenuItem found = item.SubMenu.FindItem(id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public int Size()
        {
            return items.Count;
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        public IMenuItem Item { get; internal set; }
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        public MenuItemImpl(int groupId, int itemId, int order, string title, ISubMenu subMenu)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            TitleFormatted = title != null ? new Java.Lang.String(title) : null;
            SubMenu = subMenu;
        }

        public int ItemId { get; private set; }

        public int GroupId { get; private set; }

        public int Order { get; private set; }

        public Java.Lang.ICharSequence TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public bool IsChecked { get; private set; }

        public Drawable Icon { get; private set; }

        public bool HasSubMenu
        {
            get { return SubMenu != null; }
        }

        public ISubMenu SubMenu { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            TitleFormatted = title != null ? new Java.Lang.String(title) : null;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public override string ToString()
        {
            return TitleFormatted?.ToString();
        }
    }
    #endregion

    #region "Window"
    /// <summary>
    /// The window of an activity or dialog: a decor view that holds the content view.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        private FrameLayout decorView;

        public Window(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        /// <summary>
        /// The top view of the window; its views share one window token.
        /// </summary>
        public View DecorView
        {
            get
            {
                if (decorView == null)
                {
                    decorView = new FrameLayout(Context);
                    decorView.windowToken = new Binder();
                }
                return decorView;
            }
        }

        /// <summary>
        /// The content goes straight into the decor view, so the content view's Parent is the decor
        /// view itself. On a device there is a content frame between the decor view and the
        /// content.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, (ViewGroup)DecorView, true);
        }

        public void SetContentView(View view)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            ((ViewGroup)DecorView).AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public View FindViewById(int id)
        {
            return DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return DecorView.FindViewById<T>(id);
        }
    }
    #endregion
}
