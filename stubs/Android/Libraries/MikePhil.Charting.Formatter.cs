// Stand-in for MPAndroidChart's formatters, points, highlights, listeners and easing
// (MikePhil.Charting.Formatter, .Util, .Highlight, .Listener, .Animation; Android host).
using System.Collections.Generic;
using System.Globalization;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Util;

namespace MikePhil.Charting.Formatter
{
    /// <summary>
    /// Turns a data set's value into the text shown beside it.
    /// </summary>
    public interface IValueFormatter
    {
        string GetFormattedValue(float value, Entry entry, int dataSetIndex, ViewPortHandler viewPortHandler);
    }

    /// <summary>
    /// Turns an axis position into its label.
    /// </summary>
    public interface IAxisValueFormatter
    {
        string GetFormattedValue(float value, AxisBase axis);
    }

    /// <summary>
    /// Labels whole x positions by index into a list; other positions get an empty label.
    /// </summary>
    public class IndexAxisValueFormatter : Java.Lang.Object, IAxisValueFormatter
    {
        private readonly List<string> values;

        public IndexAxisValueFormatter(ICollection<string> values)
        {
            this.values = values != null ? new List<string>(values) : new List<string>();
        }

        public string GetFormattedValue(float value, AxisBase axis)
        {
            int index = (int)System.Math.Round(value);
            if (index < 0 || index >= values.Count || index != (int)value)
            {
                return "";
            }
            return values[index];
        }
    }

    /// <summary>
    /// The axis labels an axis uses when none is set: the value with a fixed number of decimals.
    /// </summary>
    public class DefaultAxisValueFormatter : Java.Lang.Object, IAxisValueFormatter
    {
        private readonly string format;

        public DefaultAxisValueFormatter(int digits)
        {
            format = "#,##0" + (digits > 0 ? "." + new string('0', digits) : "");
        }

        public string GetFormattedValue(float value, AxisBase axis)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }
    }
}

namespace MikePhil.Charting.Util
{
    /// <summary>
    /// A point of floats (used for marker offsets).
    /// </summary>
    public class MPPointF : Java.Lang.Object
    {
        public MPPointF()
        {
        }

        public MPPointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>
    /// The chart's drawing area; nothing is drawn here, so it carries no state.
    /// </summary>
    public class ViewPortHandler : Java.Lang.Object
    {
    }
}

namespace MikePhil.Charting.Highlight
{
    /// <summary>
    /// A selected value: its position and the index of its data set.
    /// </summary>
    public class Highlight : Java.Lang.Object
    {
        public Highlight(float x, float y, int dataSetIndex)
        {
            X = x;
            Y = y;
            DataSetIndex = dataSetIndex;
        }

        public float X { get; private set; }

        public float Y { get; private set; }

        public int DataSetIndex { get; private set; }
    }
}

namespace MikePhil.Charting.Listener
{
    /// <summary>
    /// Told when a value of the chart is selected or the selection is cleared.
    /// </summary>
    public interface IOnChartValueSelectedListenerSupport
    {
        void OnValueSelected(Entry e, Highlight.Highlight h);

        void OnNothingSelected();
    }
}

namespace MikePhil.Charting.Animation
{
    public class Easing : Java.Lang.Object
    {
        public enum EasingOption
        {
            Linear,
            EaseInQuad,
            EaseOutQuad,
            EaseInOutQuad,
            EaseInCubic,
            EaseOutCubic,
            EaseInOutCubic
        }
    }
}
