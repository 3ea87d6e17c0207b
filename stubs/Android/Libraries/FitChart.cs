// Stand-in for the FitChart ring widget (com.frankcalise.widgets, Android host): the chart keeps
// its range and values; nothing is drawn.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace com.frankcalise.widgets
{
    /// <summary>
    /// One coloured part of the ring.
    /// </summary>
    public class FitChartValue : Java.Lang.Object
    {
        public FitChartValue(float value, int color)
        {
            Value = value;
            Color = color;
        }

        public float Value { get; private set; }

        public int Color { get; private set; }
    }

    public class FitChart : View
    {
        private readonly List<FitChartValue> values = new List<FitChartValue>();

        public FitChart(Context context) : base(context)
        {
            MaxValue = 100f;
        }

        public FitChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            MaxValue = 100f;
        }

        public float MinValue { get; set; }

        public float MaxValue { get; set; }

        /// <summary>
        /// The values last given to SetValues, for the host to read.
        /// </summary>
        public IList<FitChartValue> Values
        {
            get { return values.AsReadOnly(); }
        }

        public void SetValues(ICollection<FitChartValue> newValues)
        {
            values.Clear();
            if (newValues != null)
            {
                values.AddRange(newValues);
            }
            Invalidate();
        }
    }
}
