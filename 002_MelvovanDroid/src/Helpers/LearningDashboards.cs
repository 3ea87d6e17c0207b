/*
 * Fills three dashboard panels from course-status data: two horizontal bar charts, one for
 * iLearning courses and one for course history, go through identical styling steps, and a
 * scheduled-courses panel shows three ring charts. Each method finds its views inside the given
 * container by resource id and does nothing when its data argument is null. The shared static
 * Graphics fonts and colors style every chart, and MelvovanApp.IsArabicLocale decides whether bar
 * labels come from STATUS_AR or STATUS_US. Only the scheduled-courses method changes the
 * container's visibility; the bar-chart methods leave it as it is.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Melvovan.Shared.Models;
using com.frankcalise.widgets;
using FFImageLoading.Work;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using Color = Android.Graphics.Color;

namespace Melvovan.Droid.Helpers
{
    public class LearningDashboards
    {
        /// <summary>
        /// Draws one bar per status entry, with its STATUS_CNT as the bar length. A null list
        /// leaves the chart untouched, while an empty list still assigns empty data and a minimum
        /// height of zero.
        /// </summary>
        public static void CreateILearningCoursesDashboard(List<ILearningCoursesDashbaordEntry> employeeiLearningCourses, ViewGroup container)
        {
            if (employeeiLearningCourses != null)
            {
                var uiDashboardContainer = container.FindViewById<MikePhil.Charting.Charts.HorizontalBarChart>(Resource.Id.iLearningCoursesBarChart);

                List<BarEntry> entries = new List<BarEntry>();
                List<string> xValues = new List<string>();

                // Bars take consecutive x positions 0, 1, 2 and so on, and IndexAxisValueFormatter
                // maps position i to xValues[i], so entries and labels must be added in the same
                // loop to stay in step.
                int entryIndex = 0;
                foreach (var dataEntry in employeeiLearningCourses)
                {
                    entries.Add(new BarEntry(entryIndex, dataEntry.STATUS_CNT));
                    xValues.Add(MelvovanApp.IsArabicLocale ? dataEntry.STATUS_AR : dataEntry.STATUS_US);

                    entryIndex++;
                }

                // The minimum height grows linearly with the number of bars, since each bar
                // reserves one normal margin plus one bar thickness. For example, 4 entries with a
                // 16 px margin and a 24 px thickness give 4 × 40 = 160 px; the float total is
                // truncated to int.
                uiDashboardContainer.SetMinimumHeight((int)(entries.Count * (container.Resources.GetDimension(Resource.Dimension.margin_normal) + container.Resources.GetDimension(Resource.Dimension.bar_chart_bar_thickness))));

                // The dataset label is empty because the legend that would show it is disabled
                // further down.
                BarDataSet dataset = new BarDataSet(entries, "");
                dataset.Color = Graphics.ClientPrimaryColorAlpha;
                dataset.ValueTextColor = Graphics.ClientPrimaryColor;
                dataset.ValueTypeface = Graphics.DefaultFontNormal;
                dataset.ValueTextSize = 12f;

                uiDashboardContainer.XAxis.SetDrawGridLines(false);
                uiDashboardContainer.XAxis.Typeface = Graphics.DefaultFontBold;
                uiDashboardContainer.XAxis.AxisLineColor = Graphics.ClientPrimaryColor;
                uiDashboardContainer.XAxis.AxisLineWidth = 1f;
                uiDashboardContainer.XAxis.Position = XAxis.XAxisPosition.Bottom;
                // Turns the numeric x positions into status names, so the category axis shows text
                // instead of 0, 1, 2.
                uiDashboardContainer.XAxis.ValueFormatter = new IndexAxisValueFormatter(xValues);
                uiDashboardContainer.XAxis.TextColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.XAxis.TextSize = 12f;
                // A granularity of 1 keeps axis labels on whole indices; fractional positions
                // would have no entry in xValues to label them.
                uiDashboardContainer.XAxis.Granularity = 1;
                uiDashboardContainer.XAxis.GranularityEnabled = true;

                uiDashboardContainer.AxisRight.Typeface = Graphics.DefaultFontNormal;
                uiDashboardContainer.AxisRight.AxisLineColor = Graphics.ClientPrimaryColor;
                uiDashboardContainer.AxisRight.GridColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.AxisRight.AxisLineWidth = 1f;
                uiDashboardContainer.AxisRight.TextColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.AxisRight.TextSize = 12f;
                // The value axis starts at zero so bar lengths stay proportional to the counts.
                // The hidden left axis gets the same minimum so that both value axes share one
                // range.
                uiDashboardContainer.AxisRight.AxisMinimum = 0f;

                uiDashboardContainer.AxisLeft.Enabled = false;
                uiDashboardContainer.AxisLeft.AxisMinimum = 0f;

                uiDashboardContainer.Legend.Enabled = false;
                uiDashboardContainer.Description.Enabled = false;
                uiDashboardContainer.DoubleTapToZoomEnabled = false;
                uiDashboardContainer.SetPinchZoom(false);

                BarData data = new BarData(dataset);
                // With highlighting off, tapping a bar does not mark it.
                data.HighlightEnabled = false;

                uiDashboardContainer.Data = data;
                // Bars grow in along the value axis over 1000 ms each time the chart is rebuilt.
                uiDashboardContainer.AnimateY(1000);
            }
        }

        /// <summary>
        /// Shows each scheduling bucket (this week, this month, later) as its share of all
        /// scheduled courses in its own ring chart, with the raw count in the label beside it.
        /// </summary>
        public static void CreateScheduledCoursesDashboard(ScheduledCoursesDashbaordEntry scheduledCourses, ViewGroup container)
        {
            if (scheduledCourses != null)
            {
                var uiDashboardThisWeekChart = container.FindViewById<FitChart>(Resource.Id.scheduledCoursesThisWeekPieChart);
                var uiDashboardThisWeekChartLabel = container.FindViewById<TextView>(Resource.Id.scheduledCoursesThisWeekLabel);
                var uiDashboardThisMonthChart = container.FindViewById<FitChart>(Resource.Id.scheduledCoursesThisMonthPieChart);
                var uiDashboardThisMonthChartLabel = container.FindViewById<TextView>(Resource.Id.scheduledCoursesThisMonthLabel);
                var uiDashboardLaterChart = container.FindViewById<FitChart>(Resource.Id.scheduledCoursesLaterPieChart);
                var uiDashboardLaterChartLabel = container.FindViewById<TextView>(Resource.Id.scheduledCoursesLaterLabel);

                // Every ring runs from 0 to 1, so the values set below are fractions of the
                // overall count rather than raw counts.
                uiDashboardThisWeekChart.MinValue = 0f;
                uiDashboardThisWeekChart.MaxValue = 1f;
                uiDashboardThisMonthChart.MinValue = 0f;
                uiDashboardThisMonthChart.MaxValue = 1f;
                uiDashboardLaterChart.MinValue = 0f;
                uiDashboardLaterChart.MaxValue = 1f;

                // For example, THIS_WEEK 2, THIS_MONTH 3 and LATER 5 give a total of 10. The rings
                // then show 0.2, 0.3 and 0.5, and the labels read "2", "3" and "5".
                int overAllCount = scheduledCourses.THIS_WEEK + scheduledCourses.THIS_MONTH + scheduledCourses.LATER;

                List<FitChartValue> thisWeekValues = new List<FitChartValue>();
                // When all three counts are zero, the ternary yields 0 instead of dividing by
                // zero. The count is cast to float before the division so that 2 / 10 gives 0.2
                // and not an integer 0.
                thisWeekValues.Add(new FitChartValue((float)(overAllCount != 0 ? (float)scheduledCourses.THIS_WEEK / overAllCount : 0), Graphics.ClientPrimaryColorAlpha));
 
                uiDashboardThisWeekChart.SetValues(thisWeekValues);
                // The n0 format adds group separators for the current culture and no decimals,
                // e.g. 1234 becomes "1,234" under an English culture.
                uiDashboardThisWeekChartLabel.Text = $"{scheduledCourses.THIS_WEEK:n0}";

                List<FitChartValue> thisMonthValues = new List<FitChartValue>();
                thisMonthValues.Add(new FitChartValue((float)(overAllCount != 0 ? (float)scheduledCourses.THIS_MONTH / overAllCount : 0), Graphics.ClientPrimaryColorAlpha));

                uiDashboardThisMonthChart.SetValues(thisMonthValues);
                uiDashboardThisMonthChartLabel.Text = $"{scheduledCourses.THIS_MONTH:n0}";

                List<FitChartValue> LaterValues = new List<FitChartValue>();
                LaterValues.Add(new FitChartValue((float)(overAllCount != 0 ? (float)scheduledCourses.LATER / overAllCount : 0), Graphics.ClientPrimaryColorAlpha));

                uiDashboardLaterChart.SetValues(LaterValues);
                uiDashboardLaterChartLabel.Text = $"{scheduledCourses.LATER:n0}";

                // The panel is made visible only after all three rings and labels are filled; with
                // null input its visibility is not changed.
                container.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Builds the history-courses bar chart with exactly the same data mapping and styling as
        /// the iLearning chart; only the chart resource id and the entry type differ, so a styling
        /// change has to be made in both methods.
        /// </summary>
        public static void CreateHistoryCoursesDashboard(List<HistoryCoursesDashboardEntry> employeeHistoryCourses, ViewGroup container)
        {
            if (employeeHistoryCourses != null)
            {
                var uiDashboardContainer = container.FindViewById<MikePhil.Charting.Charts.HorizontalBarChart>(Resource.Id.historyCoursesBarChart);

                List<BarEntry> entries = new List<BarEntry>();
                List<string> xValues = new List<string>();

                int entryIndex = 0;
                foreach (var dataEntry in employeeHistoryCourses)
                {
                    entries.Add(new BarEntry(entryIndex, dataEntry.STATUS_CNT));
                    xValues.Add(MelvovanApp.IsArabicLocale ? dataEntry.STATUS_AR : dataEntry.STATUS_US);

                    entryIndex++;
                }

                uiDashboardContainer.SetMinimumHeight((int)(entries.Count * (container.Resources.GetDimension(Resource.Dimension.margin_normal) + container.Resources.GetDimension(Resource.Dimension.bar_chart_bar_thickness))));

                BarDataSet dataset = new BarDataSet(entries, "");
                dataset.Color = Graphics.ClientPrimaryColorAlpha;
                dataset.ValueTextColor = Graphics.ClientPrimaryColor;
                dataset.ValueTypeface = Graphics.DefaultFontNormal;
                dataset.ValueTextSize = 12f;

                uiDashboardContainer.XAxis.SetDrawGridLines(false);
                uiDashboardContainer.XAxis.Typeface = Graphics.DefaultFontBold;
                uiDashboardContainer.XAxis.AxisLineColor = Graphics.ClientPrimaryColor;
                uiDashboardContainer.XAxis.AxisLineWidth = 1f;
                uiDashboardContainer.XAxis.Position = XAxis.XAxisPosition.Bottom;
                uiDashboardContainer.XAxis.ValueFormatter = new IndexAxisValueFormatter(xValues);
                uiDashboardContainer.XAxis.TextColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.XAxis.TextSize = 12f;
                uiDashboardContainer.XAxis.Granularity = 1;
                uiDashboardContainer.XAxis.GranularityEnabled = true;

                uiDashboardContainer.AxisRight.Typeface = Graphics.DefaultFontNormal;
                uiDashboardContainer.AxisRight.AxisLineColor = Graphics.ClientPrimaryColor;
                uiDashboardContainer.AxisRight.GridColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.AxisRight.AxisLineWidth = 1f;
                uiDashboardContainer.AxisRight.TextColor = container.Context.GetColor(Resource.Color.colorSecondaryText);
                uiDashboardContainer.AxisRight.TextSize = 12f;
                uiDashboardContainer.AxisRight.AxisMinimum = 0f;

                uiDashboardContainer.AxisLeft.Enabled = false;
                uiDashboardContainer.AxisLeft.AxisMinimum = 0f;

                uiDashboardContainer.Legend.Enabled = false;
                uiDashboardContainer.Description.Enabled = false;
                uiDashboardContainer.DoubleTapToZoomEnabled = false;
                uiDashboardContainer.SetPinchZoom(false);

                BarData data = new BarData(dataset);
                data.HighlightEnabled = false;

                uiDashboardContainer.Data = data;
                uiDashboardContainer.AnimateY(1000);
            }
        }
    }
}
