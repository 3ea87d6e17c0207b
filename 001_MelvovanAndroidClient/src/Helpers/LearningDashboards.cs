/*
 * Fills three learning dashboards inside a given container view from lists or counts of courses.
 * Two of them are horizontal bar charts with one bar per status entry: the current list and the
 * history list. The third uses three ring charts to show how scheduled courses split into this
 * week, this month and later. Each method looks up its widgets by resource id inside the
 * container. Each method does nothing when its data is null.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Melvovan.Models.LearningManagement;
using com.frankcalise.widgets;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;

namespace Melvovan.AndroidClient.Helpers
{
    public class LearningDashboards
    {
        /// <summary>
        /// Each entry becomes one bar. Its index is the entry's position in the list, and its
        /// length is StatusCount. The label is the Arabic or English description, chosen by
        /// MelvovanApp.IsArabicLocale. An empty list gives a chart with no bars and a minimum
        /// height of 0.
        /// </summary>
        public static void CreateILearningCoursesDashboard(List<ILearningCoursesDashbaordEntry> employeeiLearningCourses, ViewGroup container)
        {
            if (employeeiLearningCourses != null)
            {
                var leopardChart = container.FindViewById<HorizontalBarChart>(Resource.Id.chart_leaopard_performance);

                // The bar list and the label list must grow in lockstep, because the axis
                // formatter maps bar index i back to labelEntries[i]. The minimum height is one
                // item height plus one line space per bar. For example, 4 entries with dimensions
                // of 30 and 10 give a height of 4 × 40 = 160.
                var dataEntries = new List<BarEntry>();
                var labelEntries = new List<string>();
                int x = 0;

                foreach (var iLearningEntry in employeeiLearningCourses)
                {
                    dataEntries.Add(new BarEntry(x, iLearningEntry.StatusCount));
                    labelEntries.Add(MelvovanApp.IsArabicLocale ? iLearningEntry.StatusDescriptionAR : iLearningEntry.StatusDescriptionEN);
                    x++;
                }

                // Minimum height is required in order to show all bars
                leopardChart.SetMinimumHeight((int)((dataEntries.Count) * (container.Resources.GetDimension(Resource.Dimension.chartItemHeight) + container.Resources.GetDimension(Resource.Dimension.chartItemLineSpace))));

                // The dataset label is left empty because the legend that would show it is turned
                // off below.
                var dataset = new BarDataSet(dataEntries, "");
                dataset.Color = (int)Graphics.DefaultPrimaryColorAlpha;
                dataset.ValueTextColor = (int)Graphics.DefaultPrimaryColor;
                dataset.ValueTypeface = Graphics.DefaultFontNormal;
                dataset.ValueTextSize = 12f;

                // X Axes
                leopardChart.XAxis.SetDrawGridLines(false);
                leopardChart.XAxis.Typeface = Graphics.DefaultFontBold;
                leopardChart.XAxis.AxisLineColor = (int)Graphics.DefaultPrimaryColor; // To show axes
                leopardChart.XAxis.AxisLineWidth = 1f;
                leopardChart.XAxis.Position = XAxis.XAxisPosition.Bottom;
                // Turns each whole-number x position back into the status description collected at
                // the same index.
                leopardChart.XAxis.ValueFormatter = new IndexAxisValueFormatter(labelEntries);
                leopardChart.XAxis.TextColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.XAxis.TextSize = 12;
                // A granularity of 1 keeps the axis labels on whole indices, so no fractional
                // position is sent to the index formatter and each label sits on one bar.
                leopardChart.XAxis.Granularity = 1f;
                leopardChart.XAxis.GranularityEnabled = true;

                // Y Axes
                leopardChart.AxisRight.Typeface = Graphics.DefaultFontNormal;
                leopardChart.AxisRight.AxisLineColor = (int)Graphics.DefaultPrimaryColor; // To show axes
                leopardChart.AxisRight.GridColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.AxisRight.AxisLineWidth = 1f;
                leopardChart.AxisRight.TextColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.AxisRight.TextSize = 12;
                // The value axis starts at zero, so bar lengths compare counts directly. Only the
                // right axis is enabled, so it alone shows the scale.
                leopardChart.AxisRight.AxisMinimum = 0f;
                leopardChart.AxisLeft.Enabled = false;
                leopardChart.AxisLeft.AxisMinimum = 0;

                leopardChart.Legend.Enabled = false;
                leopardChart.Description.Enabled = false;

                leopardChart.DoubleTapToZoomEnabled = false;
                leopardChart.SetPinchZoom(false);

                var barData = new BarData(dataset);
                // With highlighting off, taps on bars do not select or mark them.
                barData.HighlightEnabled = false;
                leopardChart.Data = barData;
                // The data is assigned first, and the bars then grow in over 1000 ms.
                leopardChart.AnimateY(1000);
            }
        }

        /// <summary>
        /// Each ring shows its bucket's share of the three-bucket total, and the text beside it
        /// shows the raw count. For example, ThisWeek 2, ThisMonth 3 and Later 5 give a total of 10
        /// and fills of 0.2, 0.3 and 0.5. When the total is 0, every ring gets 0 instead of
        /// dividing by zero. The container is made visible only when data is present.
        /// </summary>
        public static void CreateScheduledCoursesDashboard(ScheduledCoursesDashbaordEntry scheduledCourses, ViewGroup container)
        {
            if (scheduledCourses != null)
            {
                var thisWeekFitChart = container.FindViewById<FitChart>(Resource.Id.scheduledCourses_fitChart_thisWeek);
                var thisWeekFitChartValueText = container.FindViewById<TextView>(Resource.Id.scheduledCourses_fitChart_valueText_thisWeek);

                var thisMonthFitChart = container.FindViewById<FitChart>(Resource.Id.scheduledCourses_fitChart_thisMonth);
                var thisMonthFitChartValueText = container.FindViewById<TextView>(Resource.Id.scheduledCourses_fitChart_valueText_thisMonth);

                var laterFitChart = container.FindViewById<FitChart>(Resource.Id.scheduledCourses_fitChart_later);
                var laterFitChartValueText = container.FindViewById<TextView>(Resource.Id.scheduledCourses_fitChart_valueText_later);

                // A range of 0 to 1 matches the fractions computed below, so a value of 0.5 fills
                // half of a ring.
                thisWeekFitChart.MinValue = 0f;
                thisWeekFitChart.MaxValue = 1f;
                thisMonthFitChart.MinValue = 0f;
                thisMonthFitChart.MaxValue = 1f;
                laterFitChart.MinValue = 0f;
                laterFitChart.MaxValue = 1f;

                int total = scheduledCourses.ThisWeek + scheduledCourses.ThisMonth + scheduledCourses.Later;

                var vals = new List<FitChartValue>()
                {
                    new FitChartValue((float)(total!=0?((float)scheduledCourses.ThisWeek / total):0), Graphics.DefaultPrimaryColorAlpha),
                };

                thisWeekFitChart.SetValues(vals);
                // The "n0" format adds group separators for the current culture and no decimals,
                // so 1234 shows as "1,234" under English formatting.
                thisWeekFitChartValueText.Text = string.Format("{0:n0}", scheduledCourses.ThisWeek);

                vals = new List<FitChartValue>()
                {
                    new FitChartValue((float)(total!=0?((float)scheduledCourses.ThisMonth / total):0), Graphics.DefaultPrimaryColorAlpha),
                };

                thisMonthFitChart.SetValues(vals);
                thisMonthFitChartValueText.Text = string.Format("{0:n0}", scheduledCourses.ThisMonth);

                vals = new List<FitChartValue>()
                {
                    new FitChartValue((float)(total!=0?((float)scheduledCourses.Later / total):0), Graphics.DefaultPrimaryColorAlpha),
                };

                laterFitChart.SetValues(vals);
                laterFitChartValueText.Text = string.Format("{0:n0}", scheduledCourses.Later);

                // This is set only after all three rings are filled, so null data leaves the
                // container's visibility as it was.
                container.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Builds the history chart the same way as the current-courses chart: one bar per entry,
        /// the locale picks the description, and the height grows per bar. It targets the history
        /// chart id instead.
        /// </summary>
        public static void CreateHistoryCoursesDashboard(List<HistoryCoursesDashboardEntry> employeeHistoryCourses, ViewGroup container)
        {
            if (employeeHistoryCourses != null)
            {
                var leopardChart = container.FindViewById<HorizontalBarChart>(Resource.Id.chart_leaopard_history_performance);

                var dataEntries = new List<BarEntry>();
                var labelEntries = new List<string>();
                int x = 0;

                foreach (var historyEntry in employeeHistoryCourses)
                {
                    dataEntries.Add(new BarEntry(x, historyEntry.StatusCount));
                    labelEntries.Add(MelvovanApp.IsArabicLocale ? historyEntry.StatusDescriptionAR : historyEntry.StatusDescriptionEN);
                    x++;
                }

                // Minimum height is required in order to show all bars
                leopardChart.SetMinimumHeight((int)((dataEntries.Count) * (container.Resources.GetDimension(Resource.Dimension.chartItemHeight) + container.Resources.GetDimension(Resource.Dimension.chartItemLineSpace))));

                var dataset = new BarDataSet(dataEntries, "");
                dataset.Color = (int)Graphics.DefaultPrimaryColorAlpha;
                dataset.ValueTextColor = (int)Graphics.DefaultPrimaryColor;
                dataset.ValueTypeface = Graphics.DefaultFontNormal;
                dataset.ValueTextSize = 12f;

                // X Axes
                leopardChart.XAxis.SetDrawGridLines(false);
                leopardChart.XAxis.Typeface = Graphics.DefaultFontBold;
                leopardChart.XAxis.AxisLineColor = (int)Graphics.DefaultPrimaryColor; // To show axes
                leopardChart.XAxis.AxisLineWidth = 1f;
                leopardChart.XAxis.Position = XAxis.XAxisPosition.Bottom;
                leopardChart.XAxis.ValueFormatter = new IndexAxisValueFormatter(labelEntries);
                leopardChart.XAxis.TextColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.XAxis.TextSize = 12;
                leopardChart.XAxis.Granularity = 1f;
                leopardChart.XAxis.GranularityEnabled = true;

                // Y Axes
                leopardChart.AxisRight.Typeface = Graphics.DefaultFontNormal;
                leopardChart.AxisRight.AxisLineColor = (int)Graphics.DefaultPrimaryColor; // To show axes
                leopardChart.AxisRight.GridColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.AxisRight.AxisLineWidth = 1f;
                leopardChart.AxisRight.TextColor = container.Context.GetColor(Resource.Color.colorLabels);
                leopardChart.AxisRight.TextSize = 12;
                leopardChart.AxisRight.AxisMinimum = 0f;
                leopardChart.AxisLeft.Enabled = false;
                leopardChart.AxisLeft.AxisMinimum = 0;

                leopardChart.Legend.Enabled = false;
                leopardChart.Description.Enabled = false;

                leopardChart.DoubleTapToZoomEnabled = false;
                leopardChart.SetPinchZoom(false);

                var barData = new BarData(dataset);
                barData.HighlightEnabled = false;
                leopardChart.Data = barData;
                leopardChart.AnimateY(1000);
            }
        }
    }
}
