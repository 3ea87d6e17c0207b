// Stand-in for Android.Widget (Android host): text views that keep their text, hint, colours,
// input type, filters and compound drawables and raise TextChanged and EditorAction; buttons,
// switches and images; the layouts with their layout parameters; time picker; toasts that
// record themselves for the host. Nothing is drawn or measured.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    #region "Enums"
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21
    }
    #endregion

    #region "Text views"
    /// <summary>
    /// A view showing text. Setting the text raises TextChanged, as the text watchers of a device
    /// are called on every setText; length filters cut the text as they do on a device.
    /// </summary>
    public class TextView : View
    {
        private Java.Lang.ICharSequence text = new Java.Lang.String("");
        private IInputFilter[] filters = new IInputFilter[0];
        private Drawable[] compoundDrawablesRelative = new Drawable[4];

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        #region "Text"
        public string Text
        {
            get { return text.ToString(); }
            set { TextFormatted = new Java.Lang.String(value ?? ""); }
        }

        /// <summary>
        /// The text with its spans; setting it applies the filters and raises TextChanged.
        /// </summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get { return text; }
            set
            {
                Java.Lang.ICharSequence newText = value ?? new Java.Lang.String("");
                // Only length filters take effect here, and text they cut becomes a plain string
                // without spans. Android runs the Filter method of every filter on the new text
                // and keeps the spans in what a length filter returns.
                foreach (IInputFilter filter in filters)
                {
                    var lengthFilter = filter as InputFilterLengthFilter;
                    if (lengthFilter != null && newText.Length() > lengthFilter.Max)
                    {
                        newText = new Java.Lang.String(newText.ToString().Substring(0, lengthFilter.Max));
                    }
                }
                int oldLength = text.Length();
                text = newText;
                TextChanged?.Invoke(this, new TextChangedEventArgs(newText.ToString(), 0, oldLength, newText.Length()));
            }
        }

        public string Hint { get; set; }

        public ColorStateList TextColors { get; private set; }

        /// <summary>
        /// Every text view starts with ClassText in this stub, including a plain TextView and a
        /// Button. On Android only editable text views get a text class by default, and the others
        /// have no input type.
        /// </summary>
        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public IKeyListener KeyListener { get; set; }

        public void SetTextColor(Color color)
        {
            TextColors = ColorStateList.ValueOf(color);
        }

        public void SetTextColor(ColorStateList colors)
        {
            TextColors = colors;
        }

        public void SetFilters(IInputFilter[] filters)
        {
            this.filters = filters ?? new IInputFilter[0];
        }

        /// <summary>
        /// Called by the keyboard's action key; EditorAction listeners may handle it.
        /// </summary>
        public virtual bool OnEditorAction(ImeAction actionCode)
        {
            // Nothing follows the listeners in this stub, and with no listener the call just
            // returns false. Android's TextView also runs a default action when no listener
            // handles the key, such as moving focus for Next or closing the keyboard for Done.
            if (EditorAction == null)
            {
                return false;
            }
            var args = new EditorActionEventArgs(true, actionCode, null);
            EditorAction(this, args);
            return args.Handled;
        }
        #endregion

        #region "Compound drawables"
        public ColorStateList CompoundDrawableTintList { get; set; }

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
        {
            foreach (Drawable drawable in new[] { start, top, end, bottom })
            {
                if (drawable != null)
                {
                    drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                }
            }
            compoundDrawablesRelative = new[] { start, top, end, bottom };
        }

        /// <summary>
        /// Left, top, right and bottom drawables; a copy, so changing the array changes nothing.
        /// </summary>
        public Drawable[] GetCompoundDrawables()
        {
            bool rtl = LayoutDirection == LayoutDirection.Rtl;
            return new[]
            {
                rtl ? compoundDrawablesRelative[2] : compoundDrawablesRelative[0],
                compoundDrawablesRelative[1],
                rtl ? compoundDrawablesRelative[0] : compoundDrawablesRelative[2],
                compoundDrawablesRelative[3]
            };
        }

        /// <summary>
        /// Start, top, end and bottom drawables; a copy, so changing the array changes nothing.
        /// </summary>
        public Drawable[] GetCompoundDrawablesRelative()
        {
            return (Drawable[])compoundDrawablesRelative.Clone();
        }
        #endregion

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; private set; }

            public KeyEvent Event { get; private set; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public EditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// A two-state button; a click toggles Checked, and changing Checked raises CheckedChange.
    /// </summary>
    public abstract class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context)
            : base(context)
        {
            Clickable = true;
        }

        protected CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // This stub always returns true. Android's CompoundButton returns what
            // View.PerformClick returns, which is false when no click listener is set.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context)
            : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        public ColorStateList ImageTintList { get; set; }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }
    }

    /// <summary>
    /// A progress indicator; nothing is drawn, so it only keeps its place in the layout.
    /// </summary>
    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
    #endregion

    #region "Layouts"
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Horizontal
                ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context)
            : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int w, int h)
                : base(w, h)
            {
            }

            public void AddRule(LayoutRules verb, int subject)
            {
                rules[verb] = subject;
            }

            public int GetRule(LayoutRules verb)
            {
                int subject;
                return rules.TryGetValue(verb, out subject) ? subject : 0;
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context)
            : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int ScrollX { get; private set; }

        /// <summary>
        /// Scrolls to the left or right edge; the content width is not measured, so the right edge
        /// is recorded as the largest scroll.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction)
        {
            // The position is always 0 or int.MaxValue, and the result is always true. Android
            // scrolls only as far as the content width minus the view width, and returns false
            // when no scroll was needed.
            ScrollX = direction == FocusSearchDirection.Right ? int.MaxValue : 0;
            return true;
        }
    }

    public class TableLayout : LinearLayout
    {
        private readonly HashSet<int> collapsedColumns = new HashSet<int>();

        public TableLayout(Context context)
            : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public TableLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public void SetColumnCollapsed(int columnIndex, bool isCollapsed)
        {
            if (isCollapsed)
            {
                collapsedColumns.Add(columnIndex);
            }
            else
            {
                collapsedColumns.Remove(columnIndex);
            }
        }

        public bool IsColumnCollapsed(int columnIndex)
        {
            return collapsedColumns.Contains(columnIndex);
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context)
            : base(context)
        {
            Orientation = Orientation.Horizontal;
        }

        public TableRow(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context)
            : base(context)
        {
        }

        public GridLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int RowCount { get; set; }

        public int ColumnCount { get; set; }

        public static Alignment Fill { get; } = new Alignment();

        public static Spec InvokeSpec(int start, Alignment alignment)
        {
            return new Spec(start, alignment, 0f);
        }

        public static Spec InvokeSpec(int start, Alignment alignment, float weight)
        {
            return new Spec(start, alignment, weight);
        }

        public class Alignment : Java.Lang.Object
        {
            internal Alignment()
            {
            }
        }

        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, Alignment alignment, float weight)
            {
                Start = start;
                Alignment = alignment;
                Weight = weight;
            }

            public int Start { get; private set; }

            public Alignment Alignment { get; private set; }

            public float Weight { get; private set; }
        }
    }
    #endregion

    #region "Pickers"
    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context)
            : base(context)
        {
            Hour = DateTime.Now.Hour;
            Minute = DateTime.Now.Minute;
        }

        public TimePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Hour = DateTime.Now.Hour;
            Minute = DateTime.Now.Minute;
        }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
            Is24HourView = is24HourView.BooleanValue();
        }
    }
    #endregion

    #region "Toast"
    /// <summary>
    /// A short message. Show records the toast in Shown and raises Showing, so the host can print
    /// it.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        private static readonly List<Toast> shown = new List<Toast>();

        public Toast(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// Raised for every toast shown.
        /// </summary>
        public static event EventHandler Showing;

        /// <summary>
        /// The toasts shown so far, oldest first.
        /// </summary>
        public static IList<Toast> Shown
        {
            get { return shown; }
        }

        public Context Context { get; private set; }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public virtual void Show()
        {
            // Nothing is displayed or timed, and Duration is only stored. A toast made with the
            // constructor shows here with a null Text, where Android throws because no view or
            // text was set.
            lock (shown)
            {
                shown.Add(this);
            }
            Showing?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            // Returns the message text, or null for a toast built with the constructor. The
            // default Java toString gives the class name and hash instead.
            return Text;
        }
    }
    #endregion
}
