/*
 * Shows a manager's team performance on one screen: a grouped bar chart of appraisal results per
 * year, two donut charts for appraisal status and objective status, and a list of objectives, each
 * with a horizontal row of employee avatars. OnViewCreated calls PrepareLayout first, which
 * resolves every view and wires the handlers, and then LoadData, which starts four service
 * requests at once. Each loader stores its result in a field and then calls its own Show method to
 * rebuild that section. A swipe refresh runs LoadData again. Tapping an avatar serializes that
 * employee's objective to JSON and opens EmployeeObjectiveStatusFragment as a dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.PerformanceManagement.ViewModels;
using MikePhil.Charting.Animation;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Highlight;
using MikePhil.Charting.Interfaces.Datasets;
using MikePhil.Charting.Listener;
using MikePhil.Charting.Util;
using Newtonsoft.Json;

namespace Melvovan.AndroidClient.Fragments
{
    /// <summary>
    /// Every ui field stays null until PrepareLayout runs from OnViewCreated, so no loader or Show
    /// method may run before that.
    /// </summary>
    public class MyTeamPerformanceFragment : Android.Support.V4.App.Fragment
    {
        #region Properties

        /// <summary>
        /// Each collapsible section is made of a toggle button, a body layout and a chart with a
        /// separate legend layout, and all of them are filled from the MyTeamPerformance layout.
        /// </summary>
        SwipeRefreshLayout uiMyTeamPerformanceSwipeRefresh;
        LinearLayout uiMyTeamAppraisalHistoryBodyLayout;
        LinearLayout uiMyTeamAppraisalStatusBodyLayout;
        LinearLayout uiMyTeamObjectivesStatusBodyLayout;
        ImageButton uiMyTeamAppraisalHistoryToggle;
        ImageButton uiMyTeamAppraisalStatusToggle;
        ImageButton uiMyTeamObjectivesStatusToggle;
        View uiMyTeamAppraisalHistoryLine;
        View uiMyTeamAppraisalStatusLine;
        View uiMyTeamObjectivesStatusLine;
        BarChart uiMyTeamAppraisalHistoryChart;
        LinearLayout uiMyTeamAppraisalHistoryChartLegend;
        PieChart uiMyTeamAppraisalStatusChart;
        LinearLayout uiMyTeamAppraisalStatusChartLegend;
        PieChart uiMyTeamObjectivesStatusChart;
        LinearLayout uiMyTeamObjectivesStatusChartLegend;
        AdvancedRecyclerView uiMyTeamObjectivesItemsList;
        TextView uiNoTeamObjectives;

        /// <summary>
        /// Hold the latest service results. Each loader replaces its field and the matching Show
        /// method reads it. The appraisal and objective chart results may be null, and their Show
        /// methods then treat the section as having no data.
        /// </summary>
        AppraisalTeamHistoryChartViewModel myTeamAppraisalHistory;
        StatusChartViewModel<AppraisalStatusViewModel> myTeamAppraisalStatus;
        StatusChartViewModel<ObjectiveStatusViewModel> myTeamObjectivesStatus;
        /// <summary>
        /// Never null once LoadMyTeamObjectives has finished, because a null service result is
        /// turned into an empty list.
        /// </summary>
        List<ObjectiveGroupViewModel> myTeamObjectives;
        /// <summary>
        /// Built on the first non-empty objectives load and kept afterwards, so later loads only
        /// replace its ItemsDataSource.
        /// </summary>
        RecyclerViewAdaptor<ObjectiveGroupViewModel> objectivesAdaptor;

        /// <summary>
        /// Set to true at the start of LoadData and back to false in its finally block.
        /// </summary>
        bool isLoading;

        /// <summary>
        /// Pixel size from the dimension resources, truncated by the cast (for example 48.75
        /// becomes 48), and passed to Graphics.LoadAvatar for every avatar.
        /// </summary>
        int avatarCircleSizeLarge;
        #endregion

        #region Event Handlers
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// attachToRoot is false because the fragment manager adds the returned view to container
        /// itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = inflater.Inflate(Resource.Layout.MyTeamPerformance, container, false);
            return view;
        }

        /// <summary>
        /// PrepareLayout must come first, since the loaders started by LoadData render into the
        /// view fields it assigns. LoadData is not awaited, so this method returns while the
        /// requests are still pending.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            PrepareLayout();
            LoadData();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads everything from the fragment's root View, so it can only run after OnCreateView
        /// has returned one. It subscribes the handlers each time it is called, which is once per
        /// OnViewCreated.
        /// </summary>
        void PrepareLayout() {
            avatarCircleSizeLarge = (int)Context.Resources.GetDimension(Resource.Dimension.AvatarCircleSizeLarge);

            //setup ui
            uiMyTeamPerformanceSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiMyTeamPerformanceSwipeRefresh);

            uiMyTeamAppraisalHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamAppraisalHistoryBodyLayout);
            uiMyTeamAppraisalStatusBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamAppraisalStatusBodyLayout);
            uiMyTeamObjectivesStatusBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamObjectivesStatusBodyLayout);

            uiMyTeamAppraisalHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiMyTeamAppraisalHistoryToggle);
            uiMyTeamAppraisalStatusToggle = View.FindViewById<ImageButton>(Resource.Id.uiMyTeamAppraisalStatusToggle);
            uiMyTeamObjectivesStatusToggle = View.FindViewById<ImageButton>(Resource.Id.uiMyTeamObjectivesStatusToggle);

            uiMyTeamAppraisalHistoryLine = View.FindViewById<View>(Resource.Id.uiMyTeamAppraisalHistoryLine);
            uiMyTeamAppraisalStatusLine = View.FindViewById<View>(Resource.Id.uiMyTeamAppraisalStatusLine);
            uiMyTeamObjectivesStatusLine = View.FindViewById<View>(Resource.Id.uiMyTeamObjectivesStatusLine);

            uiMyTeamAppraisalHistoryChart = View.FindViewById<BarChart>(Resource.Id.uiMyTeamAppraisalHistoryChart);
            uiMyTeamAppraisalHistoryChartLegend = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamAppraisalHistoryChartLegend);
            uiMyTeamAppraisalStatusChart = View.FindViewById<PieChart>(Resource.Id.uiMyTeamAppraisalStatusChart);
            uiMyTeamAppraisalStatusChartLegend = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamAppraisalStatusChartLegend);
            uiMyTeamObjectivesStatusChart = View.FindViewById<PieChart>(Resource.Id.uiMyTeamObjectivesStatusChart);
            uiMyTeamObjectivesStatusChartLegend = View.FindViewById<LinearLayout>(Resource.Id.uiMyTeamObjectivesStatusChartLegend);
            uiMyTeamObjectivesItemsList = View.FindViewById<AdvancedRecyclerView>(Resource.Id.uiMyTeamObjectivesItemsList);
            uiNoTeamObjectives = View.FindViewById<TextView>(Resource.Id.uiNoTeamObjectives);

            // setup layout event handlers

            uiMyTeamPerformanceSwipeRefresh.Refresh += UiMyTeamPerformanceSwipeRefresh_Refresh;
            // The spinner also serves as the loading indicator for the first load, because
            // LoadData shows it on this same layout.
            uiMyTeamPerformanceSwipeRefresh.SetColorSchemeResources(Resource.Color.ColorAccent);

            // Each toggle collapses or expands only its own section body.
            uiMyTeamAppraisalHistoryToggle.Click += UiMyTeamAppraisalHistoryToggle_Click;
            uiMyTeamAppraisalStatusToggle.Click += UiMyTeamAppraisalStatusToggle_Click;
            uiMyTeamObjectivesStatusToggle.Click += UiMyTeamObjectivesStatusToggle_Click;

            // Setup layout

            // uiMyTeamAppraisalHistoryChart Chart
            uiMyTeamAppraisalHistoryChart.SetNoDataTextTypeface(Graphics.DefaultFontNormal);
            // This text appears whenever ShowMyTeamAppraisalHistory clears the chart and adds no
            // data, which happens on a null or empty result.
            uiMyTeamAppraisalHistoryChart.SetNoDataText(Context.GetString(Resource.String.AlertMessage_ChartNoDataMessage));
            uiMyTeamAppraisalHistoryChart.SetNoDataTextColor(Context.GetColor(Resource.Color.DefaultSecondaryTextColor));

            // uiMyTeamAppraisalStatusChart 
            uiMyTeamAppraisalStatusChart.SetNoDataTextTypeface(Graphics.DefaultFontNormal);
            uiMyTeamAppraisalStatusChart.SetNoDataText(Context.GetString(Resource.String.AlertMessage_ChartNoAppraisalStatusMessage));
            uiMyTeamAppraisalStatusChart.SetNoDataTextColor(Context.GetColor(Resource.Color.DefaultSecondaryTextColor));

            // uiMyTeamObjectivesStatusChart
            uiMyTeamObjectivesStatusChart.SetNoDataTextTypeface(Graphics.DefaultFontNormal);
            uiMyTeamObjectivesStatusChart.SetNoDataText(Context.GetString(Resource.String.AlertMessage_ChartNoDataForObjectivesMessage));
            uiMyTeamObjectivesStatusChart.SetNoDataTextColor(Context.GetColor(Resource.Color.DefaultSecondaryTextColor));
        }

        /// <summary>
        /// Runs all four section loads at once and keeps the swipe spinner on while they run.
        /// Task.WhenAll waits for every loader, so the sections that succeed still render, and a
        /// failure is reported once as a dialog; if several loaders fail, the await rethrows only
        /// the first exception.
        /// </summary>
        public async Task LoadData() {
            try {
                isLoading = true;

                // Post queues the change on the UI thread's message loop rather than applying it
                // here. Hiding the spinner in finally uses the same path.
                uiMyTeamPerformanceSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // All four tasks are created before the await, so the requests overlap, and each
                // section renders when its own request completes, in whatever order that happens.
                await Task.WhenAll(LoadMyTeamAppraisalHistory(), LoadMyTeamAppraisalStatus(), LoadMyTeamObjectivesStatus(), LoadMyTeamObjectives());
            }
            catch (Exception ex) {
                MelvovanApp.HandleException(ex, Context, AlertDisplayMode.Dialog);
            }
            finally {
                // Placed in finally so the spinner stops on success and on failure alike.
                uiMyTeamPerformanceSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));

                isLoading = false;
            }
        }

        async Task LoadMyTeamAppraisalHistory() {
            // When no user is cached, the null-conditional passes null as the employee number.
            myTeamAppraisalHistory = await MelvovanApp.PerformanceManagementService.GetAppraisalTeamHistoryChartAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

            ShowMyTeamAppraisalHistory();
        }

        async Task LoadMyTeamAppraisalStatus() {
            myTeamAppraisalStatus = await MelvovanApp.PerformanceManagementService.GetAppraisalTeamStatusChartAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

            ShowMyTeamAppraisalStatus();
        }

        async Task LoadMyTeamObjectivesStatus() {
            myTeamObjectivesStatus = await MelvovanApp.PerformanceManagementService.GetMyEmployeesObjectivesStatusChartAsync(CachedDataObjects.User?.EmployeeNumber, null, MelvovanApp.CurrentLanguage);

            ShowMyTeamObjectivesStatus();
        }

        async Task LoadMyTeamObjectives() {
            var myTeamObjectiveList = await MelvovanApp.PerformanceManagementService.GetMyEmployeesObjectivesAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            // Copies the result into a list owned by the fragment. A null result becomes an empty
            // list, which ShowMyTeamObjectives shows as the empty-state text.
            myTeamObjectives = myTeamObjectiveList != null ? new List<ObjectiveGroupViewModel>(myTeamObjectiveList) : new List<ObjectiveGroupViewModel>();

            ShowMyTeamObjectives();
        }

        void ShowLoadingProgress() {
            uiMyTeamPerformanceSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress() {
            uiMyTeamPerformanceSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Rebuilds the grouped bar chart: one BarDataSet for each performance-level group, one bar
        /// for each appraisal year in that group, and the years laid side by side as groups along
        /// the x axis. Clearing first means a reload with no data shows the no-data text instead of
        /// stale bars.
        /// </summary>
        void ShowMyTeamAppraisalHistory() {
            uiMyTeamAppraisalHistoryChart.Clear();
            uiMyTeamAppraisalHistoryChartLegend.RemoveAllViews();

            // With a null result, a null dataset or no groups, the else branch runs and the
            // cleared chart stays empty.
            if (myTeamAppraisalHistory != null && myTeamAppraisalHistory.AppraisalTeamDataset != null && myTeamAppraisalHistory.AppraisalTeamDataset.Count() > 0) {
                // These widths are fractions of one x unit. Together with the bar width worked out
                // below, each group of bars spans exactly 1.0.
                float barSpace = 0.01f;
                float groupSpace = 0.45f;

                var xAxisValues = new List<int>();
                int initialXAxisValue = 0;
                var datasets = new List<BarDataSet>();

                var xAxisFormatter = new AppraisalTeamHistoryXAxisFormatter();
                var yAxisFormatter = new AppraisaTeamlHistoryYAxisFormatter();

                var chartMarker = new ChartMarkerView(Context, uiMyTeamAppraisalHistoryChart, Resource.Layout.chart_marker_view);

                foreach (var groupItem in myTeamAppraisalHistory.AppraisalTeamDataset) {
                    var values = new List<BarEntry>();

                    foreach (var item in groupItem.AppraisalTeamHistory) {
                        // Users on the Hijri calendar see Hijri years. The chosen year is the
                        // entry's x value until GroupBars assigns grouped positions, and it is
                        // also the key for the distinct-year list.
                        int xAxisValue = CachedDataObjects.User.IsHijriCalendar ? item.AppraisalYearHijri : item.AppraisalYear;

                        values.Add(new BarEntry(xAxisValue, item.OverallPerformanceLevelCount));

                        // Keeps only distinct years, and their count sets how many one-unit groups
                        // the x axis covers.
                        if (!xAxisValues.Contains(xAxisValue)) {
                            xAxisValues.Add(xAxisValue);
                        }
                    }

                    // The label is the group's localized description, and ChartMarkerView shows it
                    // when a bar is tapped.
                    var barDataSet = new BarDataSet(values, MelvovanApp.IsArabicLocale ? groupItem.OverallPerformanceLevelDescriptionAR : groupItem.OverallPerformanceLevelDescriptionEN);
                    // Color.ParseColor accepts strings such as "#RRGGBB" and throws on an
                    // unrecognised format, which LoadData's catch then reports.
                    barDataSet.Color = Color.ParseColor(groupItem.Color);
                    barDataSet.ValueTextColor = Graphics.DefaultPrimaryColor;
                    barDataSet.ValueTypeface = Graphics.DefaultFontNormal;
                    // Bar values are not drawn on the bars. The tapped bar's count appears in the
                    // marker instead.
                    barDataSet.SetDrawValues(false);
                    barDataSet.ValueTextSize = 12;

                    barDataSet.HighlightEnabled = true;
                    barDataSet.HighLightColor = Context.GetColor(Resource.Color.DefaultAccentLightColor);

                    datasets.Add(barDataSet);
                }

                IBarDataSet[] dataSets = datasets.ToArray();

                var data = new BarData(dataSets);
                uiMyTeamAppraisalHistoryChart.Data = data;
                data.HighlightEnabled = true;

                // Per-bar width, chosen so that the library's group width, count × (barWidth +
                // barSpace) + groupSpace, equals 1. For example, 3 sets give (0.55 / 3) − 0.01 ≈
                // 0.1733, and 3 × 0.1833 + 0.45 = 1.0. From 56 sets upward the result is negative,
                // so the default BarWidth is kept and groups become wider than one unit.
                float groupWidth = (1f - groupSpace) / data.DataSetCount - barSpace;
                data.BarWidth = groupWidth >= 0 ? groupWidth : data.BarWidth;

                // try to auto adjust with the min 
                initialXAxisValue = xAxisValues.Min(y => y);

                // x-axis limit line
                uiMyTeamAppraisalHistoryChart.XAxis.Typeface = Graphics.DefaultFontBold;
                uiMyTeamAppraisalHistoryChart.XAxis.AxisLineColor = Graphics.DefaultPrimaryColor;
                uiMyTeamAppraisalHistoryChart.XAxis.AxisLineWidth = 1;
                uiMyTeamAppraisalHistoryChart.XAxis.SetDrawGridLines(false);
                uiMyTeamAppraisalHistoryChart.XAxis.Position = XAxis.XAxisPosition.Bottom;
                uiMyTeamAppraisalHistoryChart.XAxis.ValueFormatter = xAxisFormatter;
                uiMyTeamAppraisalHistoryChart.XAxis.TextColor = Context.GetColor(Resource.Color.DefaultLightTextColor);
                uiMyTeamAppraisalHistoryChart.XAxis.TextSize = 10f;
                uiMyTeamAppraisalHistoryChart.XAxis.SpaceMin = 0f;
                uiMyTeamAppraisalHistoryChart.XAxis.SpaceMax = 0f;
                uiMyTeamAppraisalHistoryChart.XAxis.Granularity = 1;
                uiMyTeamAppraisalHistoryChart.XAxis.GranularityEnabled = true;
                uiMyTeamAppraisalHistoryChart.XAxis.XOffset = 10f;
                uiMyTeamAppraisalHistoryChart.XAxis.YOffset = 0f;
                uiMyTeamAppraisalHistoryChart.XAxis.AxisMinimum = initialXAxisValue;
                // Covers one group width per distinct year. Three years from 2019, with a group
                // width of 1.0, give an axis from 2019 to 2022.
                uiMyTeamAppraisalHistoryChart.XAxis.AxisMaximum = initialXAxisValue + (uiMyTeamAppraisalHistoryChart.BarData.GetGroupWidth(groupSpace, barSpace) * xAxisValues.Count);
                // Labels are drawn in the middle of each group instead of on its left edge.
                uiMyTeamAppraisalHistoryChart.XAxis.SetCenterAxisLabels(true);

                // y-axis limit line
                uiMyTeamAppraisalHistoryChart.AxisLeft.Typeface = Graphics.DefaultFontNormal;
                uiMyTeamAppraisalHistoryChart.AxisLeft.AxisLineColor = Graphics.DefaultPrimaryColor;
                uiMyTeamAppraisalHistoryChart.AxisLeft.AxisLineWidth = 1;
                uiMyTeamAppraisalHistoryChart.AxisLeft.GridColor = Context.GetColor(Resource.Color.DefaultPrimaryLightColor);
                uiMyTeamAppraisalHistoryChart.AxisLeft.TextColor = Context.GetColor(Resource.Color.DefaultLightTextColor);
                uiMyTeamAppraisalHistoryChart.AxisLeft.TextSize = 10f;
                // The left axis starts at zero, so every bar's height matches its count. An empty
                // AppraisalTeamHistory in any group makes the inner Max throw.
                uiMyTeamAppraisalHistoryChart.AxisLeft.AxisMinimum = 0f;
                // The top is the largest single count in any group and year, so counts of 3, 7 and
                // 5 give 7 and the tallest bar reaches the top of the axis.
                uiMyTeamAppraisalHistoryChart.AxisLeft.AxisMaximum = myTeamAppraisalHistory.AppraisalTeamDataset.Max(a => a.AppraisalTeamHistory.Max(ad => ad.OverallPerformanceLevelCount));
                uiMyTeamAppraisalHistoryChart.AxisLeft.ValueFormatter = yAxisFormatter;
                // A granularity of 1 keeps the count labels on whole numbers.
                uiMyTeamAppraisalHistoryChart.AxisLeft.Granularity = 1;
                uiMyTeamAppraisalHistoryChart.AxisLeft.GranularityEnabled = true;
                uiMyTeamAppraisalHistoryChart.AxisLeft.RemoveAllLimitLines();

                uiMyTeamAppraisalHistoryChart.AxisRight.Enabled = false;
                uiMyTeamAppraisalHistoryChart.AxisRight.AxisMinimum = 0f;

                // The chart's own legend is turned off because a custom legend is built below from
                // myTeamAppraisalHistory.Legend.
                uiMyTeamAppraisalHistoryChart.Legend.Enabled = false;
                uiMyTeamAppraisalHistoryChart.Description.Enabled = false;

                uiMyTeamAppraisalHistoryChart.HighlightPerTapEnabled = true;
                uiMyTeamAppraisalHistoryChart.SetTouchEnabled(true);
                // A tap selects a bar only if it lands within 25 dp of that bar.
                uiMyTeamAppraisalHistoryChart.MaxHighlightDistance = 25;

                // Zoom, drag and scale are all turned off, so the axis range set above stays fixed
                // and taps only highlight bars.
                uiMyTeamAppraisalHistoryChart.SetPinchZoom(false);
                uiMyTeamAppraisalHistoryChart.DoubleTapToZoomEnabled = false;
                uiMyTeamAppraisalHistoryChart.DragEnabled = false;
                uiMyTeamAppraisalHistoryChart.SetScaleEnabled(false);
                uiMyTeamAppraisalHistoryChart.SetDrawMarkers(true);
                uiMyTeamAppraisalHistoryChart.Marker = chartMarker;

                // GroupBars reads the attached BarData and its BarWidth, so it must come after
                // both are set. It places the groups from initialXAxisValue onward.
                uiMyTeamAppraisalHistoryChart.GroupBars(initialXAxisValue, groupSpace, barSpace);

                // Tap event handler
                uiMyTeamAppraisalHistoryChart.SetOnChartValueSelectedListener(new ChartValueSelectedListener(uiMyTeamAppraisalHistoryChart));

                // Built from the separate Legend collection rather than from the datasets, so its
                // entries and colours come straight from the service.
                foreach (var item in myTeamAppraisalHistory.Legend) {
                    var legendItem = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.legend_item, uiMyTeamAppraisalHistoryChartLegend, false);

                    var legendItemBullet = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemBullet);
                    var legendItemText = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemText);

                    legendItemBullet.Background = Graphics.CreateRoundedRectangleBackground(35, Color.ParseColor(item.Color));
                    // The bullet is left blank here, while the status legends print a count in
                    // theirs.
                    legendItemBullet.Text = "";

                    legendItemText.Text = MelvovanApp.IsArabicLocale ? item.NameAr : item.NameEn;
                    legendItemText.SetTextColor(new Color(Context.GetColor(Resource.Color.DefaultSecondaryColor)));

                    uiMyTeamAppraisalHistoryChartLegend.AddView(legendItem);
                }
            }
            else {
                // With no data there is nothing to select, so the tap listener is removed.
                uiMyTeamAppraisalHistoryChart.SetOnChartValueSelectedListener(null);
            }

            // Runs on both branches and takes 1000 ms.
            uiMyTeamAppraisalHistoryChart.AnimateY(1000);
        }

        /// <summary>
        /// Rebuilds the appraisal-status donut, with one slice per status, and the total shown in
        /// the centre as a number of employees.
        /// </summary>
        void ShowMyTeamAppraisalStatus() {
            uiMyTeamAppraisalStatusChart.Clear();
            uiMyTeamAppraisalStatusChartLegend.RemoveAllViews();

            // Null when there is no result. For counts 4, 0 and 6 the total is 10.
            float? chartValuesCount = myTeamAppraisalStatus?.Dataset.Sum(o => o.StatusCount);

            // This is a lifted comparison, so both a null total and a zero total skip the branch
            // and leave the no-data text.
            if (chartValuesCount > 0) {
                var chartValues = new List<PieEntry>();
                var chartValuesColor = new List<int>();

                foreach (var item in myTeamAppraisalStatus.Dataset) {
                    // Each entry's label joins the localized description and the count, for
                    // example "Description: 4".
                    chartValues.Add(new PieEntry(item.StatusCount, $"{(MelvovanApp.IsArabicLocale ? item.StatusDescriptionAR : item.StatusDescriptionEN)}: {item.StatusCount}"));
                    chartValuesColor.Add(Color.ParseColor(item.StatusColor));
                }

                var pieDataSet = new PieDataSet(chartValues, "");
                pieDataSet.SelectionShift = 5f;
                pieDataSet.ValueTypeface = Graphics.DefaultFontNormal;
                pieDataSet.SetDrawValues(false);

                // Removes the data set's default colours, so that slice i gets colour i in Dataset
                // order.
                pieDataSet.Colors?.Clear();

                foreach (var color in chartValuesColor) {
                    pieDataSet.AddColor(color);
                }

                var pieData = new PieData(pieDataSet);

                uiMyTeamAppraisalStatusChart.Data = pieData;
                uiMyTeamAppraisalStatusChart.SetEntryLabelTypeface(Graphics.DefaultFontNormal);
                uiMyTeamAppraisalStatusChart.SetEntryLabelColor(Graphics.DefaultPrimaryColor);
                uiMyTeamAppraisalStatusChart.SetDrawEntryLabels(false);

                uiMyTeamAppraisalStatusChart.SetUsePercentValues(false);

                uiMyTeamAppraisalStatusChart.Description.Enabled = false;

                uiMyTeamAppraisalStatusChart.DragDecelerationFrictionCoef = 0.95f;

                uiMyTeamAppraisalStatusChart.SetDrawCenterText(true);

                uiMyTeamAppraisalStatusChart.SetCenterTextTypeface(Graphics.DefaultFontNormal);
                // chartValuesCount is greater than zero here, so .Value cannot fail. The "#"
                // format prints whole numbers, so 10 becomes "10".
                uiMyTeamAppraisalStatusChart.CenterText = $"{chartValuesCount.Value.ToString("#")} {Context.GetString(Resource.String.ApplicationWord_Employees)}";
                uiMyTeamAppraisalStatusChart.SetCenterTextTypeface(Graphics.DefaultFontBold);
                uiMyTeamAppraisalStatusChart.SetCenterTextColor(Graphics.DefaultPrimaryColor);

                uiMyTeamAppraisalStatusChart.DrawHoleEnabled = true;
                // Both radii are percentages of the chart radius. With a hole of 85, the slices
                // form the outer 15 percent ring.
                uiMyTeamAppraisalStatusChart.HoleRadius = 85f;
                uiMyTeamAppraisalStatusChart.SetHoleColor(Context.GetColor(Android.Resource.Color.Transparent));
                uiMyTeamAppraisalStatusChart.SetTransparentCircleColor(Context.GetColor(Resource.Color.DefaultPrimaryLightColor));
                uiMyTeamAppraisalStatusChart.SetTransparentCircleAlpha(255);
                uiMyTeamAppraisalStatusChart.TransparentCircleRadius = 70f;

                uiMyTeamAppraisalStatusChart.RotationAngle = 0;
                uiMyTeamAppraisalStatusChart.RotationEnabled = true;

                // Highlight
                uiMyTeamAppraisalStatusChart.HighlightPerTapEnabled = true;

                // uiMyTeamAppraisalStatusChart Chart Legend
                uiMyTeamAppraisalStatusChart.Legend.Enabled = false;
                foreach (var item in myTeamAppraisalStatus.Legend) {
                    var legendItem = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.legend_item, uiMyTeamAppraisalStatusChartLegend, false);

                    var legendItemBullet = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemBullet);
                    var legendItemText = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemText);

                    legendItemBullet.Background = Graphics.CreateRoundedRectangleBackground(35, Color.ParseColor(item.Color));
                    // The "#" format prints an empty string for 0, so zero is shown as "--"
                    // instead. A count of 12 prints "12".
                    legendItemBullet.Text = item.Count == 0 ? "--" : item.Count.ToString("#");

                    legendItemText.Text = MelvovanApp.IsArabicLocale ? item.NameAr : item.NameEn;
                    legendItemText.SetTextColor(Graphics.DefaultPrimaryColor);

                    uiMyTeamAppraisalStatusChartLegend.AddView(legendItem);
                }
            }

            // Runs even when no data was set, and takes 1000 ms with ease-in-out.
            uiMyTeamAppraisalStatusChart.AnimateY(1000, Easing.EasingOption.EaseInOutQuad);
        }

        /// <summary>
        /// Works like ShowMyTeamAppraisalStatus but uses the objective-status flags, and labels the
        /// centre total as a number of objectives.
        /// </summary>
        void ShowMyTeamObjectivesStatus() {
            uiMyTeamObjectivesStatusChart.Clear();
            uiMyTeamObjectivesStatusChartLegend.RemoveAllViews();

            // Null when there is no result. The branch below runs only when this total is above
            // zero.
            float? chartValuesCount = myTeamObjectivesStatus?.Dataset.Sum(o => o.StatusFlagCount);

            if (chartValuesCount > 0) {
                var chartValues = new List<PieEntry>();
                var chartValuesColor = new List<int>();

                foreach (var item in myTeamObjectivesStatus.Dataset) {
                    chartValues.Add(new PieEntry(item.StatusFlagCount, $"{(MelvovanApp.IsArabicLocale ? item.StatusFlagAR : item.StatusFlagEN)}: {item.StatusFlagCount}"));
                    chartValuesColor.Add(Color.ParseColor(item.StatusColor));
                }

                var pieDataSet = new PieDataSet(chartValues, "");
                pieDataSet.SelectionShift = 5f;
                pieDataSet.ValueTypeface = Graphics.DefaultFontNormal;
                pieDataSet.SetDrawValues(false);

                pieDataSet.Colors?.Clear();

                foreach (var color in chartValuesColor) {
                    pieDataSet.AddColor(color);
                }

                var pieData = new PieData(pieDataSet);

                uiMyTeamObjectivesStatusChart.Data = pieData;
                uiMyTeamObjectivesStatusChart.SetEntryLabelTypeface(Graphics.DefaultFontNormal);
                uiMyTeamObjectivesStatusChart.SetEntryLabelColor(Graphics.DefaultPrimaryColor);
                uiMyTeamObjectivesStatusChart.SetDrawEntryLabels(false);

                uiMyTeamObjectivesStatusChart.SetUsePercentValues(false);

                uiMyTeamObjectivesStatusChart.Description.Enabled = false;

                uiMyTeamObjectivesStatusChart.DragDecelerationFrictionCoef = 0.95f;

                uiMyTeamObjectivesStatusChart.SetDrawCenterText(true);

                uiMyTeamObjectivesStatusChart.SetCenterTextTypeface(Graphics.DefaultFontNormal);
                // The total is known to be positive here, so .Value is safe to read. A total of 25
                // shows as "25" followed by the objectives word.
                uiMyTeamObjectivesStatusChart.CenterText = $"{chartValuesCount.Value.ToString("#")} {Context.GetString(Resource.String.PerformanceWord_Objectives)}";
                uiMyTeamObjectivesStatusChart.SetCenterTextTypeface(Graphics.DefaultFontBold);
                uiMyTeamObjectivesStatusChart.SetCenterTextColor(Graphics.DefaultPrimaryColor);

                uiMyTeamObjectivesStatusChart.DrawHoleEnabled = true;
                uiMyTeamObjectivesStatusChart.HoleRadius = 85f;
                uiMyTeamObjectivesStatusChart.SetHoleColor(Context.GetColor(Android.Resource.Color.Transparent));
                uiMyTeamObjectivesStatusChart.SetTransparentCircleColor(Context.GetColor(Resource.Color.DefaultPrimaryLightColor));
                uiMyTeamObjectivesStatusChart.SetTransparentCircleAlpha(255);
                uiMyTeamObjectivesStatusChart.TransparentCircleRadius = 70f;

                uiMyTeamObjectivesStatusChart.RotationAngle = 0;
                uiMyTeamObjectivesStatusChart.RotationEnabled = true;

                // Highlight
                uiMyTeamObjectivesStatusChart.HighlightPerTapEnabled = true;

                // uiMyTeamObjectivesStatusChart Chart Legend
                uiMyTeamObjectivesStatusChart.Legend.Enabled = false;
                foreach (var item in myTeamObjectivesStatus.Legend) {
                    var legendItem = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.legend_item, uiMyTeamObjectivesStatusChartLegend, false);

                    var legendItemBullet = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemBullet);
                    var legendItemText = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemText);

                    legendItemBullet.Background = Graphics.CreateRoundedRectangleBackground(35, Color.ParseColor(item.Color));
                    // Shows "--" for zero, because the "#" format would print nothing for 0.
                    legendItemBullet.Text = item.Count == 0 ? "--" : item.Count.ToString("#");

                    legendItemText.Text = MelvovanApp.IsArabicLocale ? item.NameAr : item.NameEn;
                    legendItemText.SetTextColor(Graphics.DefaultPrimaryColor);

                    uiMyTeamObjectivesStatusChartLegend.AddView(legendItem);
                }
            }

            uiMyTeamObjectivesStatusChart.AnimateY(1000, Easing.EasingOption.EaseInOutQuad);
        }

        /// <summary>
        /// Shows the empty-state text when there are no objectives. Otherwise it builds the
        /// objectives adapter on the first call and reuses it on later calls.
        /// </summary>
        void ShowMyTeamObjectives() {
            if (myTeamObjectives == null || myTeamObjectives.Count == 0) {
                // The adapter is detached, but objectivesAdaptor stays assigned. A later non-empty
                // load goes through the else branch, updates that adapter's data and re-attaches
                // it to the list.
                uiMyTeamObjectivesItemsList.SetAdapter(null);

                uiNoTeamObjectives.Visibility = ViewStates.Visible;
            }
            else {
                uiNoTeamObjectives.Visibility = ViewStates.Gone;

                if (objectivesAdaptor == null) {
                    // A layout manager is created only if the list has none, so one set up in the
                    // layout resource is kept.
                    if (uiMyTeamObjectivesItemsList.GetLayoutManager() == null) {
                        var objectivesListViewLayoutManager = new LinearLayoutManager(Context);
                        uiMyTeamObjectivesItemsList.SetLayoutManager(objectivesListViewLayoutManager);
                    }

                    // Each row is inflated from MyTeam_ObjectiveStatus_ListItem, and its views are
                    // looked up and filled by the two handlers subscribed below.
                    objectivesAdaptor = new RecyclerViewAdaptor<ObjectiveGroupViewModel>(myTeamObjectives, Resource.Layout.MyTeam_ObjectiveStatus_ListItem);
                    objectivesAdaptor.CreatingRecyclerViewHolder += ObjectivesAdaptor_CreatingRecyclerViewHolder;
                    objectivesAdaptor.BindingRecyclerViewHolder += ObjectivesAdaptor_BindingRecyclerViewHolder;
                    objectivesAdaptor.ItemClick += ObjectivesAdaptor_ItemClick;

                    uiMyTeamObjectivesItemsList.SetAdapter(objectivesAdaptor);
                }
                else {
                    // Points the existing adapter at the new list and redraws every row.
                    objectivesAdaptor.ItemsDataSource = myTeamObjectives;
                    objectivesAdaptor.NotifyDataSetChanged();

                    // Re-attaches the adapter if an earlier empty load detached it.
                    if (uiMyTeamObjectivesItemsList.GetAdapter() == null) {
                        uiMyTeamObjectivesItemsList.SetAdapter(objectivesAdaptor);
                    }
                }
            }
        }

        /// <summary>
        /// LoadData reports its own errors and clears the spinner in its finally block, so the task
        /// it returns is not awaited here.
        /// </summary>
        void UiMyTeamPerformanceSwipeRefresh_Refresh(object sender, EventArgs e) {
            LoadData();
        }

        void UiMyTeamAppraisalHistoryToggle_Click(object sender, EventArgs e) {
            // Visible becomes Gone, and any other state, Invisible included, becomes Visible. The
            // arrow then points up when the section is open.
            uiMyTeamAppraisalHistoryBodyLayout.Visibility = uiMyTeamAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiMyTeamAppraisalHistoryToggle.SetImageDrawable(uiMyTeamAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_up_accent_36dp) : Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_accent_36dp));
        }

        void UiMyTeamAppraisalStatusToggle_Click(object sender, EventArgs e) {
            uiMyTeamAppraisalStatusBodyLayout.Visibility = uiMyTeamAppraisalStatusBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiMyTeamAppraisalStatusToggle.SetImageDrawable(uiMyTeamAppraisalStatusBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_up_accent_36dp) : Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_accent_36dp));
        }

        void UiMyTeamObjectivesStatusToggle_Click(object sender, EventArgs e) {
            uiMyTeamObjectivesStatusBodyLayout.Visibility = uiMyTeamObjectivesStatusBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiMyTeamObjectivesStatusToggle.SetImageDrawable(uiMyTeamObjectivesStatusBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_up_accent_36dp) : Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_accent_36dp));
        }

        /// <summary>
        /// The keys stored here are the ones the binding handler reads, so the two must stay the
        /// same.
        /// </summary>
        void ObjectivesAdaptor_CreatingRecyclerViewHolder(object sender, Android.Views.View itemView, RecyclerViewHolder viewHolder) {
            // Assign references to view-holder controls.
            viewHolder.ReferencedViews.Add("objectiveImage", itemView.FindViewById<ImageView>(Resource.Id.uiObjectiveImage));
            viewHolder.ReferencedViews.Add("objectiveName", itemView.FindViewById<TextView>(Resource.Id.uiObjectiveName));
            viewHolder.ReferencedViews.Add("objectiveTeamList", itemView.FindViewById<AdvancedRecyclerView>(Resource.Id.uiObjectiveTeamList));
            viewHolder.ReferencedViews.Add("myTeamSingleObjectiveStatus", itemView.FindViewById<LinearLayout>(Resource.Id.uiMyTeamSingleObjectiveStatus));
        }

        /// <summary>
        /// Runs for every row that is bound, including rows reused from scrolled-off items, so all
        /// contents are rebuilt from dataItem.
        /// </summary>
        void ObjectivesAdaptor_BindingRecyclerViewHolder(object sender, ObjectiveGroupViewModel dataItem, RecyclerViewHolder viewHolder) {
            // Data-bind view-holder controls to data item.
            var objectiveImage = (ImageView)viewHolder.ReferencedViews["objectiveImage"];
            var objectiveName = (TextView)viewHolder.ReferencedViews["objectiveName"];
            var objectiveTeamList = (AdvancedRecyclerView)viewHolder.ReferencedViews["objectiveTeamList"];
            var myTeamSingleObjectiveStatus = (LinearLayout)viewHolder.ReferencedViews["myTeamSingleObjectiveStatus"];

            objectiveImage.SetImageDrawable(Graphics.GetObjectiveImage(dataItem.ObjectiveUomCode));

            objectiveName.Text = dataItem.ObjectiveName;

            // Removing the previous item's bullets first stops a reused row from piling up legend
            // entries.
            myTeamSingleObjectiveStatus.RemoveAllViews();
            foreach (var item in dataItem.Legend) {
                var legendItem = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.legend_item, myTeamSingleObjectiveStatus, false);

                var legendItemBullet = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemBullet);
                var legendItemText = legendItem.FindViewById<TextView>(Resource.Id.uiLegendItemText);

                legendItemBullet.Background = Graphics.CreateRoundedRectangleBackground(35, Color.ParseColor(item.Color));
                // Shows "--" for a zero count, since "#" formats 0 as an empty string.
                legendItemBullet.Text = item.Count == 0 ? "--" : item.Count.ToString("#");

                legendItemText.Text = MelvovanApp.IsArabicLocale ? item.NameAr : item.NameEn;

                myTeamSingleObjectiveStatus.AddView(legendItem);
            }

            // Hands the group's objectives, one per employee, to the horizontal avatar list inside
            // this row.
            SetObjectiveEmployeeList(new List<ObjectiveViewModel>(dataItem.Objectives), objectiveTeamList);
        }

        /// <summary>
        /// Fills the nested list for one objective row. A row seen for the first time gets a
        /// horizontal layout manager and a new adapter, and a reused row keeps its adapter and only
        /// gets new data.
        /// </summary>
        void SetObjectiveEmployeeList(List<ObjectiveViewModel> objectiveEmployees, AdvancedRecyclerView objectiveTeamList) {
            if (objectiveEmployees == null) {
                objectiveTeamList.SetAdapter(null);
            }
            else {
                var objectiveTeamListAdaptor = objectiveTeamList.GetAdapter();

                if (objectiveTeamListAdaptor == null) {
                    if (objectiveTeamList.GetLayoutManager() == null) {
                        objectiveTeamList.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
                    }

                    var itemsListAdaptor = new RecyclerViewAdaptor<ObjectiveViewModel>(objectiveEmployees, Resource.Layout.ObjectiveTeam_ItemList_Item);
                    itemsListAdaptor.CreatingRecyclerViewHolder += ObjectiveTeamAdaptor_CreatingRecyclerViewHolder;
                    itemsListAdaptor.BindingRecyclerViewHolder += ObjectiveTeamAdaptor_BindingRecyclerViewHolder;
                    itemsListAdaptor.ItemClick += ObjectiveTeamAdaptor_ItemClick;

                    objectiveTeamList.SetAdapter(itemsListAdaptor);
                }
                else {
                    // The cast relies on these inner lists only ever receiving adapters from this
                    // method.
                    var tempAdaptor = (RecyclerViewAdaptor<ObjectiveViewModel>)objectiveTeamListAdaptor;

                    tempAdaptor.ItemsDataSource = objectiveEmployees;
                    tempAdaptor.NotifyDataSetChanged();
                }
            }
        }

        void ObjectiveTeamAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder) {
            // Assign references to view-holder controls.
            viewHolder.ReferencedViews.Add("employeeAvatar", itemView.FindViewById<ImageView>(Resource.Id.uiEmployeeAvatar));
        }

        /// <summary>
        /// Binds one employee's avatar, with a ring in that employee's objective status colour.
        /// </summary>
        void ObjectiveTeamAdaptor_BindingRecyclerViewHolder(object sender, ObjectiveViewModel dataItem, RecyclerViewHolder viewHolder) {
            // Data-bind view-holder controls to data item.
            var employeeAvatar = (ImageView)viewHolder.ReferencedViews["employeeAvatar"];

            // The avatar URL comes from the human-resources service, using the employee number and
            // the current language.
            string avatarUrl = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(dataItem.Employee.Number, MelvovanApp.CurrentLanguage).Url;

            // The placeholder is set first, so a reused holder does not keep showing the previous
            // employee's picture while the new one loads.
            employeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
            Graphics.LoadAvatar(avatarUrl, employeeAvatar, AvatarSizeConstants.Small, Color.ParseColor(dataItem.StatusColor), avatarCircleSizeLarge);
        }

        void ObjectiveTeamAdaptor_ItemClick(object sender, RecyclerViewHolder e) {
            // sender is the nested adapter of the row that was tapped, so AdapterPosition indexes
            // into that row's own data source.
            ObjectiveViewModel objectiveEmployee = ((RecyclerViewAdaptor<ObjectiveViewModel>)sender).ItemsDataSource[e.AdapterPosition];

            FragmentTransaction transaction = Activity.FragmentManager.BeginTransaction();
            var itemDetailFragment = new EmployeeObjectiveStatusFragment();

            var fragmentArgs = new Bundle();
            
            // The whole objective is passed as a JSON string under the key "objective", and
            // EmployeeObjectiveStatusFragment reads that argument.
            fragmentArgs.PutString("objective", JsonConvert.SerializeObject(objectiveEmployee));

            itemDetailFragment.Arguments = fragmentArgs;

            // Shows the detail fragment as a dialog, tagged "employeeObjectiveStatus", using the
            // transaction begun above.
            itemDetailFragment.Show(transaction, "employeeObjectiveStatus");
        }
        
        void ObjectivesAdaptor_ItemClick(object sender, RecyclerViewHolder e) {
        }

        // Custom axis value formatter
        protected class AppraisalTeamHistoryXAxisFormatter : Java.Lang.Throwable, IAxisValueFormatter {
            /// <summary>
            /// Rounds the axis value to a whole number, so 2019.0 becomes "2019".
            /// </summary>
            public string GetFormattedValue(float value, AxisBase axis) {
                return value.ToString("0");
            }
        }

        protected class AppraisaTeamlHistoryYAxisFormatter : Java.Lang.Throwable, IAxisValueFormatter {
            /// <summary>
            /// Formats the counts on the left axis, and ChartMarkerView uses it for the tapped
            /// bar's value, so 7.0 shows as "7".
            /// </summary>
            public string GetFormattedValue(float value, AxisBase axis) {
                return value.ToString("0");
            }
        }

        /// <summary>
        /// Keeps a reference to the chart it was registered on. Both callbacks are empty, so a tap
        /// only produces the chart's built-in highlight and marker.
        /// </summary>
        protected class ChartValueSelectedListener : Java.Lang.Object, IOnChartValueSelectedListenerSupport {
            BarChart Chart { get; }

            public ChartValueSelectedListener(BarChart chart) {
                Chart = chart;
            }

            public void OnNothingSelected() {
                // Do nothing
            }

            public void OnValueSelected(Entry e, Highlight h) {
                // Do nothing
            }
        }

        /// <summary>
        /// Popup drawn over a tapped bar in the history chart. It shows the label of that bar's
        /// group and the bar's count.
        /// </summary>
        protected class ChartMarkerView : MarkerView {
            private Context _context;
            BarChart chart;
            TextView uiMarkerContent;
            MPPointF offset;
            Drawable background;

            public ChartMarkerView(Context context, BarChart barChart, int layoutResource) : base(context, layoutResource) {
                _context = context;
                chart = barChart;

                uiMarkerContent = FindViewById<TextView>(Resource.Id.uiMarkerContent);

                // The rounded background is created once here and reused on every refresh.
                background = Graphics.CreateRoundedRectangleBackground(10, (int)Graphics.DefaultPrimaryColor);
            }

            public override void RefreshContent(Entry e, Highlight highlight) {
                // DataSetIndex identifies which performance-level set the tapped bar belongs to.
                var selectedSet = (BarDataSet)chart.BarData.GetDataSetByIndex(highlight.DataSetIndex);

                // Produces text such as "Label: 7" by formatting the value with the left axis's
                // own formatter.
                uiMarkerContent.Text = ((BarDataSet)selectedSet).Label + ": "
                    + chart.AxisLeft.ValueFormatter.GetFormattedValue(e.GetY(), chart.AxisLeft);

                uiMarkerContent.SetTextColor(Graphics.DefaultPrimaryTextColor);
                uiMarkerContent.Background = background;
            }

            /// <summary>
            /// Centres the marker horizontally above the tapped point. A 121×40 view gives (−60,
            /// −40), since the integer division truncates.
            /// </summary>
            public override MPPointF Offset {
                get {
                    // Computed on the first read and cached, so later changes to the marker's size
                    // are not reflected.
                    if (offset == null) {
                        offset = new MPPointF(-(Width / 2), -Height);
                    }

                    return offset;
                }
                // A value set here goes to the base class, and the getter above keeps returning
                // its own cached point.
                set {
                    base.Offset = value;
                }
            }
        }
        #endregion
    }
}
