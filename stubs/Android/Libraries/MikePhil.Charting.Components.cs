// Stand-in for MPAndroidChart's chart components (MikePhil.Charting.Components, Android host):
// axes, legend, description and the marker view keep their settings; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Util;

namespace MikePhil.Charting.Components
{
    public abstract class ComponentBase : Java.Lang.Object
    {
        protected ComponentBase()
        {
            Enabled = true;
            TextColor = unchecked((int)0xFF000000);
            TextSize = 10f;
            XOffset = 5f;
            YOffset = 5f;
        }

        public bool Enabled { get; set; }

        public Typeface Typeface { get; set; }

        public int TextColor { get; set; }

        public float TextSize { get; set; }

        public float XOffset { get; set; }

        public float YOffset { get; set; }
    }

    public abstract class AxisBase : ComponentBase
    {
        private IAxisValueFormatter valueFormatter;
        private int labelCount = 6;
        private bool drawGridLines = true;
        private bool centerAxisLabels;

        protected AxisBase()
        {
            AxisLineColor = unchecked((int)0xFF808080);
            AxisLineWidth = 1f;
            GridColor = unchecked((int)0xFF808080);
            Granularity = 1f;
            LimitLines = new List<LimitLine>();
        }

        public int AxisLineColor { get; set; }

        public float AxisLineWidth { get; set; }

        public int GridColor { get; set; }

        /// <summary>
        /// Plain values in this stub; in the library, setting either bound also marks it as custom
        /// so that automatic scaling keeps it, and updates the axis range.
        /// </summary>
        public float AxisMinimum { get; set; }

        public float AxisMaximum { get; set; }

        public float SpaceMin { get; set; }

        public float SpaceMax { get; set; }

        /// <summary>
        /// Setting this here leaves GranularityEnabled unchanged, while the library's setter also
        /// turns granularity on.
        /// </summary>
        public float Granularity { get; set; }

        public bool GranularityEnabled { get; set; }

        /// <summary>
        /// Kept between 2 and 25 as the library does.
        /// </summary>
        public int LabelCount
        {
            get { return labelCount; }
            set { labelCount = Math.Max(2, Math.Min(25, value)); }
        }

        /// <summary>
        /// The formatter set on the axis, or the library's default that prints the value.
        /// </summary>
        public IAxisValueFormatter ValueFormatter
        {
            // The stub always uses one decimal; the library rebuilds its default formatter with
            // the decimals it computes for the axis.
            get
            {
                if (valueFormatter == null)
                {
                    valueFormatter = new DefaultAxisValueFormatter(1);
                }
                return valueFormatter;
            }
            set { valueFormatter = value; }
        }

        public IList<LimitLine> LimitLines { get; private set; }

        public bool IsDrawGridLinesEnabled
        {
            get { return drawGridLines; }
        }

        public bool IsCenterAxisLabelsEnabled
        {
            get { return centerAxisLabels; }
        }

        public void SetDrawGridLines(bool enabled)
        {
            drawGridLines = enabled;
        }

        public void SetCenterAxisLabels(bool enabled)
        {
            centerAxisLabels = enabled;
        }

        public void RemoveAllLimitLines()
        {
            LimitLines.Clear();
        }
    }

    public class XAxis : AxisBase
    {
        public enum XAxisPosition
        {
            Top,
            Bottom,
            BothSided,
            TopInside,
            BottomInside
        }

        public XAxis()
        {
            Position = XAxisPosition.Top;
        }

        public XAxisPosition Position { get; set; }
    }

    public class YAxis : AxisBase
    {
    }

    public class LimitLine : ComponentBase
    {
        public LimitLine(float limit, string label)
        {
            Limit = limit;
            Label = label;
        }

        public float Limit { get; private set; }

        public string Label { get; set; }
    }

    public class Legend : ComponentBase
    {
    }

    public class Description : ComponentBase
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// What the chart shows over a highlighted value.
    /// </summary>
    public interface IMarker
    {
        MPPointF Offset { get; }

        void RefreshContent(Entry e, Highlight.Highlight highlight);
    }

    /// <summary>
    /// A marker built from a layout resource, inflated into the marker itself.
    /// </summary>
    public class MarkerView : RelativeLayout, IMarker
    {
        private MPPointF offset;

        public MarkerView(Context context, int layoutResource) : base(context)
        {
            LayoutInflater.FromContext(context).Inflate(layoutResource, this, true);
        }

        public virtual MPPointF Offset
        {
            get
            {
                if (offset == null)
                {
                    offset = new MPPointF(0, 0);
                }
                return offset;
            }
            set { offset = value; }
        }

        /// <summary>
        /// Empty in this stub; the library's version measures and lays out the inflated view.
        /// </summary>
        public virtual void RefreshContent(Entry e, Highlight.Highlight highlight)
        {
        }
    }
}
