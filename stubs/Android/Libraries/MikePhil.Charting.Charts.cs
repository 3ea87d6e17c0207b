// Stand-in for MPAndroidChart's chart views (MikePhil.Charting.Charts, Android host): a chart
// keeps its data, axes, marker, listener and settings so they can be read; nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using MikePhil.Charting.Animation;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Listener;

namespace MikePhil.Charting.Charts
{
    public abstract class Chart : ViewGroup
    {
        private bool touchEnabled = true;
        private bool drawMarkers = true;

        protected Chart(Context context) : base(context)
        {
            Init();
        }

        protected Chart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            XAxis = new XAxis();
            Description = new Description();
            Legend = new Legend();
            HighlightPerTapEnabled = true;
            DragDecelerationFrictionCoef = 0.9f;
            // The library converts this 500 dp default, and any later value, to pixels; here the
            // number is stored as given.
            MaxHighlightDistance = 500f;
            NoDataText = "No chart data available.";
        }

        /// <summary>
        /// The data shown; null until set and after Clear.
        /// </summary>
        public ChartData Data { get; set; }

        public XAxis XAxis { get; private set; }

        public Description Description { get; private set; }

        public Legend Legend { get; private set; }

        public IMarker Marker { get; set; }

        public bool HighlightPerTapEnabled { get; set; }

        public float DragDecelerationFrictionCoef { get; set; }

        public float MaxHighlightDistance { get; set; }

        public string NoDataText { get; private set; }

        /// <summary>
        /// This starts at 0 here, while the library gives the no-data text a visible colour from
        /// the start.
        /// </summary>
        public int NoDataTextColor { get; private set; }

        public Typeface NoDataTextTypeface { get; private set; }

        public IOnChartValueSelectedListenerSupport OnChartValueSelectedListener { get; private set; }

        public bool IsTouchEnabled
        {
            get { return touchEnabled; }
        }

        public bool IsDrawMarkersEnabled
        {
            get { return drawMarkers; }
        }

        public void SetNoDataText(string text)
        {
            NoDataText = text;
        }

        public void SetNoDataTextColor(int color)
        {
            NoDataTextColor = color;
        }

        public void SetNoDataTextTypeface(Typeface typeface)
        {
            NoDataTextTypeface = typeface;
        }

        public void SetTouchEnabled(bool enabled)
        {
            touchEnabled = enabled;
        }

        public void SetDrawMarkers(bool enabled)
        {
            drawMarkers = enabled;
        }

        public void SetOnChartValueSelectedListener(IOnChartValueSelectedListenerSupport listener)
        {
            OnChartValueSelectedListener = listener;
        }

        /// <summary>
        /// Drops the data; the chart then shows its no-data text.
        /// </summary>
        public virtual void Clear()
        {
            Data = null;
            Invalidate();
        }

        /// <summary>
        /// Nothing is drawn, so the animation has nothing to do.
        /// </summary>
        public void AnimateY(int durationMillis)
        {
        }

        public void AnimateY(int durationMillis, Easing.EasingOption easing)
        {
        }
    }

    public abstract class BarLineChartBase : Chart
    {
        private bool pinchZoom;
        private bool scaleEnabled = true;

        protected BarLineChartBase(Context context) : base(context)
        {
            Init();
        }

        protected BarLineChartBase(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            AxisLeft = new YAxis();
            AxisRight = new YAxis();
            DoubleTapToZoomEnabled = true;
            DragEnabled = true;
        }

        public YAxis AxisLeft { get; private set; }

        public YAxis AxisRight { get; private set; }

        public bool DoubleTapToZoomEnabled { get; set; }

        public bool DragEnabled { get; set; }

        public bool IsPinchZoomEnabled
        {
            get { return pinchZoom; }
        }

        public bool IsScaleEnabled
        {
            get { return scaleEnabled; }
        }

        public void SetPinchZoom(bool enabled)
        {
            pinchZoom = enabled;
        }

        public void SetScaleEnabled(bool enabled)
        {
            scaleEnabled = enabled;
        }
    }

    public class BarChart : BarLineChartBase
    {
        public BarChart(Context context) : base(context)
        {
        }

        public BarChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BarData BarData
        {
            get { return Data as BarData; }
        }

        /// <summary>
        /// Places the bars of every data set side by side per x group (see BarData.GroupBars).
        /// </summary>
        public void GroupBars(float fromX, float groupSpace, float barSpace)
        {
            if (BarData == null)
            {
                throw new Java.Lang.RuntimeException("You need to set data for the chart before grouping bars.");
            }
            BarData.GroupBars(fromX, groupSpace, barSpace);
            Invalidate();
        }
    }

    public class HorizontalBarChart : BarChart
    {
        public HorizontalBarChart(Context context) : base(context)
        {
        }

        public HorizontalBarChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LineChart : BarLineChartBase
    {
        public LineChart(Context context) : base(context)
        {
        }

        public LineChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public abstract class PieRadarChartBase : Chart
    {
        protected PieRadarChartBase(Context context) : base(context)
        {
            RotationEnabled = true;
            RotationAngle = 270f;
        }

        protected PieRadarChartBase(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            RotationEnabled = true;
            RotationAngle = 270f;
        }

        public float RotationAngle { get; set; }

        public bool RotationEnabled { get; set; }
    }

    public class PieChart : PieRadarChartBase
    {
        private bool drawEntryLabels = true;
        private bool usePercentValues;
        private bool drawCenterText = true;

        public PieChart(Context context) : base(context)
        {
            Init();
        }

        public PieChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            DrawHoleEnabled = true;
            HoleRadius = 50f;
            TransparentCircleRadius = 55f;
            CenterText = "";
        }

        public string CenterText { get; set; }

        public bool DrawHoleEnabled { get; set; }

        public float HoleRadius { get; set; }

        public float TransparentCircleRadius { get; set; }

        public Typeface EntryLabelTypeface { get; private set; }

        /// <summary>
        /// EntryLabelColor, CenterTextColor, HoleColor, TransparentCircleColor and
        /// TransparentCircleAlpha start at 0 here. The library starts with a white hole, a partly
        /// see-through white circle and visible label and center-text colours.
        /// </summary>
        public int EntryLabelColor { get; private set; }

        public Typeface CenterTextTypeface { get; private set; }

        public int CenterTextColor { get; private set; }

        public int HoleColor { get; private set; }

        public int TransparentCircleColor { get; private set; }

        public int TransparentCircleAlpha { get; private set; }

        public bool IsDrawEntryLabelsEnabled
        {
            get { return drawEntryLabels; }
        }

        public bool IsUsePercentValuesEnabled
        {
            get { return usePercentValues; }
        }

        public bool IsDrawCenterTextEnabled
        {
            get { return drawCenterText; }
        }

        public void SetEntryLabelTypeface(Typeface typeface)
        {
            EntryLabelTypeface = typeface;
        }

        public void SetEntryLabelColor(int color)
        {
            EntryLabelColor = color;
        }

        public void SetDrawEntryLabels(bool enabled)
        {
            drawEntryLabels = enabled;
        }

        public void SetUsePercentValues(bool enabled)
        {
            usePercentValues = enabled;
        }

        public void SetDrawCenterText(bool enabled)
        {
            drawCenterText = enabled;
        }

        public void SetCenterTextTypeface(Typeface typeface)
        {
            CenterTextTypeface = typeface;
        }

        public void SetCenterTextColor(int color)
        {
            CenterTextColor = color;
        }

        public void SetHoleColor(int color)
        {
            HoleColor = color;
        }

        public void SetTransparentCircleColor(int color)
        {
            TransparentCircleColor = color;
        }

        public void SetTransparentCircleAlpha(int alpha)
        {
            TransparentCircleAlpha = alpha;
        }
    }
}
