// Stand-in for MPAndroidChart's data classes (MikePhil.Charting.Data and .Interfaces.Datasets,
// Android host): entries, data sets and chart data keep what they are given; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Interfaces.Datasets;

namespace MikePhil.Charting.Data
{
    /// <summary>
    /// One value of a chart: an x position and a y value.
    /// </summary>
    public class Entry : Java.Lang.Object
    {
        private float x;
        private float y;

        public Entry()
        {
        }

        public Entry(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public virtual float GetX()
        {
            return x;
        }

        public virtual void SetX(float value)
        {
            x = value;
        }

        public virtual float GetY()
        {
            return y;
        }
    }

    public class BarEntry : Entry
    {
        public BarEntry(float x, float y) : base(x, y)
        {
        }
    }

    /// <summary>
    /// A pie slice: its value is the entry's y, its label the slice name.
    /// </summary>
    public class PieEntry : Entry
    {
        public PieEntry(float value, string label) : base(0, value)
        {
            Label = label;
        }

        public string Label { get; set; }
    }

    /// <summary>
    /// Style of a data set; the colour list starts with the library's default colour.
    /// </summary>
    public abstract class BaseDataSet : Java.Lang.Object, IDataSet
    {
        private const int DefaultColor = unchecked((int)0xFF8CEAFF);
        private bool drawValues = true;

        protected BaseDataSet(string label)
        {
            Label = label;
            Colors = new List<int> { DefaultColor };
            ValueTextColor = unchecked((int)0xFF000000);
            ValueTextSize = 17f;
            HighlightEnabled = true;
        }

        public string Label { get; set; }

        public IList<int> Colors { get; private set; }

        /// <summary>
        /// The first colour; setting it replaces the whole list.
        /// </summary>
        public int Color
        {
            get { return Colors.Count > 0 ? Colors[0] : DefaultColor; }
            set
            {
                Colors.Clear();
                Colors.Add(value);
            }
        }

        public int ValueTextColor { get; set; }

        public Typeface ValueTypeface { get; set; }

        public float ValueTextSize { get; set; }

        public IValueFormatter ValueFormatter { get; set; }

        public bool HighlightEnabled { get; set; }

        public bool IsDrawValuesEnabled
        {
            get { return drawValues; }
        }

        public abstract int EntryCount { get; }

        public void AddColor(int color)
        {
            Colors.Add(color);
        }

        public void SetDrawValues(bool enabled)
        {
            drawValues = enabled;
        }
    }

    /// <summary>
    /// A data set that holds its entries.
    /// </summary>
    public abstract class DataSet : BaseDataSet
    {
        protected DataSet(IEnumerable<Entry> values, string label) : base(label)
        {
            // The stub copies the given entries into a new list, so adding to or removing from the
            // caller's list afterwards does not change this data set; MPAndroidChart keeps the
            // list it is given.
            Values = values != null ? new List<Entry>(values) : new List<Entry>();
        }

        public IList<Entry> Values { get; private set; }

        public override int EntryCount
        {
            get { return Values.Count; }
        }

        public Entry GetEntryForIndex(int index)
        {
            return Values[index];
        }
    }

    public abstract class BarLineScatterCandleBubbleDataSet : DataSet
    {
        protected BarLineScatterCandleBubbleDataSet(IEnumerable<Entry> values, string label) : base(values, label)
        {
            HighLightColor = unchecked((int)0xFFBB7350);
        }

        public int HighLightColor { get; set; }
    }

    public class BarDataSet : BarLineScatterCandleBubbleDataSet, IBarDataSet
    {
        public BarDataSet(IList<BarEntry> values, string label) : base(values, label)
        {
        }
    }

    public abstract class LineScatterCandleRadarDataSet : BarLineScatterCandleBubbleDataSet
    {
        private bool drawHighlightIndicators = true;

        protected LineScatterCandleRadarDataSet(IEnumerable<Entry> values, string label) : base(values, label)
        {
        }

        public bool IsDrawHighlightIndicatorsEnabled
        {
            get { return drawHighlightIndicators; }
        }

        public void SetDrawHighlightIndicators(bool enabled)
        {
            drawHighlightIndicators = enabled;
        }
    }

    public abstract class LineRadarDataSet : LineScatterCandleRadarDataSet
    {
        private bool drawFilled;

        protected LineRadarDataSet(IEnumerable<Entry> values, string label) : base(values, label)
        {
            FillColor = unchecked((int)0xFF8CEAFF);
            FillAlpha = 85;
        }

        public int FillColor { get; set; }

        public int FillAlpha { get; set; }

        public bool IsDrawFilledEnabled
        {
            get { return drawFilled; }
        }

        public void SetDrawFilled(bool filled)
        {
            drawFilled = filled;
        }
    }

    public class LineDataSet : LineRadarDataSet, ILineDataSet
    {
        public LineDataSet(IList<Entry> values, string label) : base(values, label)
        {
            CircleColors = new List<int> { unchecked((int)0xFF8CEAFF) };
        }

        public IList<int> CircleColors { get; private set; }

        /// <summary>
        /// One colour for every circle; replaces the list.
        /// </summary>
        public void SetCircleColor(int color)
        {
            CircleColors.Clear();
            CircleColors.Add(color);
        }
    }

    public class PieDataSet : DataSet, IPieDataSet
    {
        public PieDataSet(IList<PieEntry> values, string label) : base(values, label)
        {
            SelectionShift = 18f;
        }

        public float SelectionShift { get; set; }
    }

    /// <summary>
    /// The data sets a chart shows.
    /// </summary>
    public class ChartData : Java.Lang.Object
    {
        private readonly List<IDataSet> dataSets;

        public ChartData(IEnumerable<IDataSet> dataSets)
        {
            this.dataSets = dataSets != null ? new List<IDataSet>(dataSets.Where(d => d != null)) : new List<IDataSet>();
        }

        public IList<IDataSet> DataSets
        {
            get { return dataSets; }
        }

        public int DataSetCount
        {
            get { return dataSets.Count; }
        }

        /// <summary>
        /// True when every data set may be highlighted; setting it sets every data set.
        /// </summary>
        public bool HighlightEnabled
        {
            get { return dataSets.All(d => d.HighlightEnabled); }
            set
            {
                foreach (IDataSet dataSet in dataSets)
                {
                    dataSet.HighlightEnabled = value;
                }
            }
        }

        public Java.Lang.Object GetDataSetByIndex(int index)
        {
            return index < 0 || index >= dataSets.Count ? null : (Java.Lang.Object)dataSets[index];
        }
    }

    public class BarLineScatterCandleBubbleData : ChartData
    {
        public BarLineScatterCandleBubbleData(IEnumerable<IDataSet> dataSets) : base(dataSets)
        {
        }
    }

    public class BarData : BarLineScatterCandleBubbleData
    {
        public BarData(params IBarDataSet[] dataSets) : base(dataSets)
        {
            BarWidth = 0.85f;
        }

        public float BarWidth { get; set; }

        /// <summary>
        /// The x width of one group: every data set's bar and bar space, plus the group space.
        /// </summary>
        public float GetGroupWidth(float groupSpace, float barSpace)
        {
            return DataSetCount * (BarWidth + barSpace) + groupSpace;
        }

        /// <summary>
        /// Puts the i-th entry of every data set side by side in group i, the groups starting at
        /// fromX one group width apart; the entries' x values are changed.
        /// </summary>
        public void GroupBars(float fromX, float groupSpace, float barSpace)
        {
            // This stub groups any number of data sets, even zero or one; MPAndroidChart's
            // GroupBars throws when the chart data holds fewer than two data sets.
            float groupWidth = GetGroupWidth(groupSpace, barSpace);
            int groupCount = DataSets.Count == 0 ? 0 : DataSets.Max(d => d.EntryCount);
            for (int group = 0; group < groupCount; group++)
            {
                float x = fromX + group * groupWidth + groupSpace / 2f;
                foreach (IDataSet dataSet in DataSets)
                {
                    x += barSpace / 2f + BarWidth / 2f;
                    DataSet values = dataSet as DataSet;
                    if (values != null && group < values.EntryCount)
                    {
                        values.GetEntryForIndex(group).SetX(x);
                    }
                    x += BarWidth / 2f + barSpace / 2f;
                }
            }
        }
    }

    public class LineData : BarLineScatterCandleBubbleData
    {
        public LineData(params ILineDataSet[] dataSets) : base(dataSets)
        {
        }
    }

    public class PieData : ChartData
    {
        public PieData(IPieDataSet dataSet) : base(new IDataSet[] { dataSet })
        {
        }
    }
}

namespace MikePhil.Charting.Interfaces.Datasets
{
    public interface IDataSet
    {
        string Label { get; set; }

        int EntryCount { get; }

        bool HighlightEnabled { get; set; }
    }

    public interface IBarDataSet : IDataSet
    {
    }

    public interface ILineDataSet : IDataSet
    {
    }

    public interface IPieDataSet : IDataSet
    {
    }
}
