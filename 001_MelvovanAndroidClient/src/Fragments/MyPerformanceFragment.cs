/*
 * Builds the signed-in user's performance screen, which has three sections: a line chart of
 * appraisal ratings by year, a donut chart of objective counts by status with its own legend rows,
 * and a list of objective cards. OnViewCreated resolves the views and then calls LoadData, which
 * starts all three service calls at once. Each load stores its result in a field and then renders
 * only its own section, so the sections can appear in any order. The swipe gesture runs the same
 * LoadData again. Item clicks and card binding share selectedObjectiveIndex, and the measure link
 * on a card opens another activity with the objective passed as JSON.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using System.Linq;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Activities;
using Newtonsoft.Json;
using MikePhil.Charting.Animation;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Data;
using Melvovan.Shared;
using MikePhil.Charting.Util;
using Melvovan.Models.Common;
using Android.Runtime;
using Android.Content;

namespace Melvovan.AndroidClient.Fragments
{
    public class MyPerformanceFragment : Android.Support.V4.App.Fragment
    {
        private SwipeRefreshLayout uiMyPerformanceSwipeRefresh;
        private LinearLayout uiMyAppraisalHistoryBodyLayout;
        private LinearLayout uiMyObjectivesStatusBodyLayout;
        private ImageButton uiMyAppraisalHistoryToggle;
        private ImageButton uiMyObjectivesStatusToggle;
        private View uiMyAppraisalHistoryLine;
        private View uiMyObjectivesStatusLine;
        private LineChart uiMyAppraisalHistoryChart;
        private PieChart uiMyObjectivesStatusChart;
        private LinearLayout uiMyObjectivesStatusChartLegend;
        private AdvancedRecyclerView uiMyObjectivesItemsList;
        /// <summary>
        /// These three data fields are written by the matching Load method and read by the matching
        /// Show method. Each one is replaced on every refresh, and the first two may be null when
        /// the service returns nothing.
        /// </summary>
        private AppraisalHistoryChartViewModel myAppraisalHistory;
        private StatusChartViewModel<ObjectiveStatusViewModel> myObjectivesStatus;
        private List<ObjectiveViewModel> myObjectives;
        private RecyclerViewAdaptor<ObjectiveViewModel> objectivesAdaptor;
        private TextView uiNoObjectives;
        /// <summary>
        /// True from the start of LoadData until its finally block runs, whether the loads
        /// succeeded or threw.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Holds the adapter position of the one card whose action bar is expanded. -1 means no
        /// card is expanded.
        /// </summary>
        private int selectedObjectiveIndex = -1;
        /// <summary>
        /// Maps each recycled measure TextView to the click handler attached at its last bind.
        /// Rebinding can then detach that handler before attaching a new one. Without this, a
        /// reused view would open every objective it had ever shown.
        /// </summary>
        private readonly Dictionary<View, EventHandler> objectiveMeasureClickHandlers = new Dictionary<View, EventHandler>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.fragment_my_performance, container, false);
        }

        /// <summary>
        /// PrepareLayout must run before LoadData, because the load and show methods dereference
        /// the view fields it assigns.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            PrepareLayout();

            LoadData();
        }

        /// <summary>
        /// Resolves every view from the fragment's root View, so it only works after OnCreateView
        /// has returned. It also hooks up the refresh and collapse handlers and sets the
        /// placeholder text that each chart draws while it has no data.
        /// </summary>
        private void PrepareLayout()
        {
            uiMyPerformanceSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiMyPerformanceSwipeRefresh);
            uiMyAppraisalHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiMyAppraisalHistoryBodyLayout);
            uiMyObjectivesStatusBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiMyObjectivesStatusBodyLayout);
            uiMyAppraisalHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiMyAppraisalHistoryToggle);
            uiMyObjectivesStatusToggle = View.FindViewById<ImageButton>(Resource.Id.uiMyObjectivesStatusToggle);
            uiMyAppraisalHistoryLine = View.FindViewById<View>(Resource.Id.uiMyAppraisalHistoryLine);
            uiMyObjectivesStatusLine = View.FindViewById<View>(Resource.Id.uiMyObjectivesStatusLine);
            uiMyAppraisalHistoryChart = View.FindViewById<LineChart>(Resource.Id.uiMyAppraisalHistoryChart);
            uiMyObjectivesStatusChart = View.FindViewById<PieChart>(Resource.Id.uiMyObjectivesStatusChart);
            uiMyObjectivesStatusChartLegend = View.FindViewById<LinearLayout>(Resource.Id.uiMyObjectivesStatusChartLegend);
            uiMyObjectivesItemsList = View.FindViewById<AdvancedRecyclerView>(Resource.Id.uiMyObjectivesItemsList);
            uiNoObjectives = View.FindViewById<TextView>(Resource.Id.uiNoObjectives);
            
            uiMyPerformanceSwipeRefresh.Refresh += UiMyPerformanceSwipeRefresh_Refresh;
            uiMyPerformanceSwipeRefresh.SetColorSchemeResources(Resource.Color.colorPrimaryFade);
            uiMyAppraisalHistoryToggle.Click += UiMyAppraisalHistoryToggle_Click;
            uiMyObjectivesStatusToggle.Click += UiMyObjectivesStatusToggle_Click;

            // Configuring Performance History Chart
            uiMyAppraisalHistoryChart.SetNoDataTextTypeface(Graphics.DefaultFontNormal);
            uiMyAppraisalHistoryChart.SetNoDataText(Context.GetString(Resource.String.label_no_data_msg));
            uiMyAppraisalHistoryChart.SetNoDataTextColor(Context.GetColor(Resource.Color.extraLightGrayFade));

            // Configuring Objectives Status Chart
            uiMyObjectivesStatusChart.SetNoDataTextTypeface(Graphics.DefaultFontNormal);
            uiMyObjectivesStatusChart.SetNoDataText(Context.GetString(Resource.String.label_no_data));
            uiMyObjectivesStatusChart.SetNoDataTextColor(Context.GetColor(Resource.Color.extraLightGrayFade));
        }

        /// <summary>
        /// The three loads are all started before WhenAll awaits them, so they run concurrently and
        /// one failure does not stop the others. The await rethrows a failure, which is passed to
        /// HandleException. The finally block hides the spinner in every case.
        /// </summary>
        public async System.Threading.Tasks.Task LoadData()
        {
            try
            {
                isLoading = true;

                // Post queues the runnable on the view's UI message queue, so the spinner state
                // changes on the UI thread after the current layout work has finished.
                uiMyPerformanceSwipeRefresh.Post(new CustomRunnable(() => ShowLoadingProgress()));
                
                // Each task renders its own section as soon as its own call returns. A slow
                // objectives call therefore does not hold back the charts.
                await System.Threading.Tasks.Task.WhenAll(LoadMyAppraisalHistory(), LoadMyObjectivesStatus(), LoadMyObjectives());
            }
            catch (Exception exp)
            {
                MelvovanApp.HandleException(exp, Context);
            }
            finally
            {
                uiMyPerformanceSwipeRefresh.Post(new CustomRunnable(() => HideLoadingProgress()));
                isLoading = false;
            }
        }

        private async System.Threading.Tasks.Task LoadMyAppraisalHistory()
        {
            // The null-conditional passes a null employee number when no user is cached.
            myAppraisalHistory = await MelvovanApp.PerformanceManagementService.GetAppraisalHistoryChartAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

            ShowMyAppraisalHistory();
        }

        private async System.Threading.Tasks.Task LoadMyObjectivesStatus()
        {
            myObjectivesStatus = await MelvovanApp.PerformanceManagementService.GetObjectivesStatusChartAsync(CachedDataObjects.User?.EmployeeNumber, null, MelvovanApp.CurrentLanguage);

            ShowMyObjectivesStatus();
        }

        private async System.Threading.Tasks.Task LoadMyObjectives()
        {
            var dataset = await MelvovanApp.PerformanceManagementService.GetObjectivesAsync(CachedDataObjects.User?.EmployeeNumber, null, MelvovanApp.CurrentLanguage);

            // Copies the results into a new list. A null dataset becomes an empty list, so
            // ShowMyObjectives takes its "no objectives" branch rather than failing.
            myObjectives = dataset != null ? new List<ObjectiveViewModel>(dataset) : new List<ObjectiveViewModel>();

            ShowMyObjectives();
        }

        private void ShowLoadingProgress()
        {
            uiMyPerformanceSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiMyPerformanceSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Clears the chart first so that points from a previous refresh do not remain. The chart
        /// is configured only when there is at least one appraisal. Otherwise the selection
        /// listener is removed, and the cleared chart shows its no-data text.
        /// </summary>
        private void ShowMyAppraisalHistory()
        {
            uiMyAppraisalHistoryChart.Clear();

            if (myAppraisalHistory != null && myAppraisalHistory.AppraisalDataset != null && myAppraisalHistory.AppraisalDataset.Count() > 0)
            {
                var xAxisFormatter = new AppraisalHistoryXAxisFormatter();
                var yAxisFormatter = new AppraisalHistoryYAxisFormatter(myAppraisalHistory.PerformanceLookup);
                var markerView = new ChartMarkerView(Context, uiMyAppraisalHistoryChart, Resource.Layout.marker_view_layout);

                // Add the data entries
                List<Entry> linedataEntries = new List<Entry>();
                foreach (var performance in myAppraisalHistory.AppraisalDataset)
                {
                    // X is the appraisal year, Hijri or Gregorian according to the user's setting,
                    // and Y is the star-rate order. An appraisal with year N and order 3 becomes
                    // the point (N, 3). CachedDataObjects.User must be non-null here.
                    linedataEntries.Add(new Entry(
                                        (float)(CachedDataObjects.User.IsHijriCalendar ? performance.AppraisalYearHijri : performance.AppraisalYear), 
                                        (float)(performance.StarRateOrder)));
                }

                // Creating Chart DataSet
                LineDataSet dataSet = new LineDataSet(linedataEntries, "");

                dataSet.Color = (int)Graphics.DefaultPrimaryColorAlpha;
                dataSet.SetCircleColor((int)Graphics.DefaultPrimaryColor);
                dataSet.ValueTextColor = (int)Graphics.DefaultPrimaryColor; 
                dataSet.ValueTypeface = Graphics.DefaultFontNormal;
                dataSet.ValueTextSize = 12f;
                // Point values are not drawn on the line. A tapped point shows its value through
                // the marker view instead.
                dataSet.SetDrawValues(false);

                dataSet.FillColor = (int)Graphics.DefaultPrimaryColor;
                // An alpha of 30 out of 255 gives a faint tint under the line.
                dataSet.FillAlpha = 30;
                dataSet.SetDrawFilled(true);

                dataSet.HighlightEnabled = true;
                dataSet.HighLightColor = Context.GetColor(Resource.Color.transGray);
                // The highlight crosshair lines are turned off, so a tap shows only the marker
                // bubble.
                dataSet.SetDrawHighlightIndicators(false);

                // X Axis
                uiMyAppraisalHistoryChart.XAxis.Typeface = Graphics.DefaultFontBold;
                uiMyAppraisalHistoryChart.XAxis.AxisLineColor = (int)Graphics.DefaultPrimaryColor;
                uiMyAppraisalHistoryChart.XAxis.AxisLineWidth = 1f;
                uiMyAppraisalHistoryChart.XAxis.SetDrawGridLines(false);
                uiMyAppraisalHistoryChart.XAxis.Position = MikePhil.Charting.Components.XAxis.XAxisPosition.Bottom;
                uiMyAppraisalHistoryChart.XAxis.ValueFormatter = xAxisFormatter;
                uiMyAppraisalHistoryChart.XAxis.TextColor = Context.GetColor(Resource.Color.gray);
                uiMyAppraisalHistoryChart.XAxis.TextSize = 10f;
                // The spacing is added in axis units before the first year and after the last
                // year, so the end points and their markers are not cut off at the chart edges.
                uiMyAppraisalHistoryChart.XAxis.SpaceMin = 0.35f;
                uiMyAppraisalHistoryChart.XAxis.SpaceMax = 0.5f;
                // A granularity of 1 keeps the axis to whole years. Fractional steps would be
                // rounded by the "0" formatter into repeated labels.
                uiMyAppraisalHistoryChart.XAxis.Granularity = 1;
                uiMyAppraisalHistoryChart.XAxis.GranularityEnabled = true;
                uiMyAppraisalHistoryChart.XAxis.XOffset = 0f;
                uiMyAppraisalHistoryChart.XAxis.YOffset = 0f;

                // Left Y Axis
                uiMyAppraisalHistoryChart.AxisLeft.Typeface = Graphics.DefaultFontNormal;
                uiMyAppraisalHistoryChart.AxisLeft.AxisLineColor = (int)Graphics.DefaultPrimaryColor;
                uiMyAppraisalHistoryChart.AxisLeft.AxisLineWidth = 1f;
                uiMyAppraisalHistoryChart.AxisLeft.GridColor = Context.GetColor(Resource.Color.extraLightGray);
                uiMyAppraisalHistoryChart.AxisLeft.TextColor = Context.GetColor(Resource.Color.gray);
                uiMyAppraisalHistoryChart.AxisLeft.TextSize = 10f;
                // The Y range comes from the rating lookup, not from the data, so every rating
                // level has room even if it was never awarded. For example, lookup orders 1 to 5
                // give an axis from 1 to 5 with 5 labels, one per level. PerformanceLookup must be
                // non-empty, because Min and Max throw on an empty sequence.
                uiMyAppraisalHistoryChart.AxisLeft.AxisMinimum = (float)(myAppraisalHistory.PerformanceLookup.Min(p => p.StarRateOrder));
                uiMyAppraisalHistoryChart.AxisLeft.AxisMaximum = (float)(myAppraisalHistory.PerformanceLookup.Max(p => p.StarRateOrder));
                uiMyAppraisalHistoryChart.AxisLeft.ValueFormatter = yAxisFormatter;
                uiMyAppraisalHistoryChart.AxisLeft.Granularity = 1f;
                uiMyAppraisalHistoryChart.AxisLeft.GranularityEnabled = true;
                // Combined with a granularity of 1, this places one label at each rating level,
                // and the Y formatter turns each level into its description.
                uiMyAppraisalHistoryChart.AxisLeft.LabelCount = myAppraisalHistory.PerformanceLookup.Count();
                uiMyAppraisalHistoryChart.AxisLeft.RemoveAllLimitLines();

                // Right Y Axis
                uiMyAppraisalHistoryChart.AxisRight.Enabled = false;
                // The right axis is hidden. Its minimum is pinned at 0.
                uiMyAppraisalHistoryChart.AxisRight.AxisMinimum = 0f;

                // Labels and descriptions
                uiMyAppraisalHistoryChart.Legend.Enabled = false;
                uiMyAppraisalHistoryChart.Description.Enabled = false;

                // Configuring interaction and animation
                uiMyAppraisalHistoryChart.HighlightPerTapEnabled = true;
                uiMyAppraisalHistoryChart.SetTouchEnabled(true);
                // A tap that lands farther than this distance from every point selects nothing.
                uiMyAppraisalHistoryChart.MaxHighlightDistance = 25f;
                
                // Zooming, scaling and dragging are all off, so the chart always shows every year
                // at once and touch is used only for highlighting.
                uiMyAppraisalHistoryChart.SetPinchZoom(false);
                uiMyAppraisalHistoryChart.DoubleTapToZoomEnabled = false;
                uiMyAppraisalHistoryChart.DragEnabled = false;
                uiMyAppraisalHistoryChart.SetScaleEnabled(false);

                uiMyAppraisalHistoryChart.SetDrawMarkers(true);
                uiMyAppraisalHistoryChart.Marker = markerView;

                LineData lineObj = new LineData(dataSet);
                lineObj.HighlightEnabled = true;

                uiMyAppraisalHistoryChart.Data = lineObj;
                // Both callbacks of this listener have empty bodies, so a tap only produces the
                // chart's own highlight and marker.
                uiMyAppraisalHistoryChart.SetOnChartValueSelectedListener(new ChartValueSelectedListener(uiMyAppraisalHistoryChart));
            }
            else
            {
				uiMyAppraisalHistoryChart.SetOnChartValueSelectedListener(null);
			}

            // Runs the one-second rise animation in both branches, including when the chart is
            // empty.
            uiMyAppraisalHistoryChart.AnimateY(1000);
        }

        private void ShowMyObjectivesStatus()
        {
            // The legend container is also emptied because legend rows are appended on every call.
            // Without this, a refresh would duplicate them.
            uiMyObjectivesStatusChart.Clear();
            uiMyObjectivesStatusChartLegend.RemoveAllViews();

            // total is null when no status model was returned. In that case, or when the counts
            // add up to 0, the chart stays cleared and the legend stays empty.
            var total = myObjectivesStatus?.Dataset.Sum(o => o.StatusFlagCount);

            if (total.HasValue && total.Value > 0)
            {
                // Add the data entries
                List<PieEntry> pieDataEntries = new List<PieEntry>();
                List<int> pieColors = new List<int>();
                foreach (var item in myObjectivesStatus.Dataset)
                {
                    // Each slice is sized by its count and labelled with the localized status name
                    // and the count, for example a status with 4 objectives gives a slice of
                    // weight 4 labelled "Name: 4".
                    pieDataEntries.Add(new PieEntry(item.StatusFlagCount, $"{(MelvovanApp.IsArabicLocale ? item.StatusFlagAR : item.StatusFlagEN)}: {item.StatusFlagCount}"));
                    // Colors are collected in the same order as the entries, so color i belongs to
                    // slice i. ParseColor throws on a string it cannot parse.
                    pieColors.Add((int)Color.ParseColor(item.StatusColor));
                }

                PieDataSet dataSet = new PieDataSet(pieDataEntries, "");
                dataSet.SelectionShift = 5f;
                dataSet.ValueTypeface = Graphics.DefaultFontNormal;
                dataSet.SetDrawValues(false);

                // Clears the data set's default colors so that only the per-status colors are
                // applied, in entry order.
                dataSet.Colors?.Clear();
                foreach (int c in pieColors)
                    dataSet.AddColor(c);

                // Create Pie Chart Data    
                PieData pieData = new PieData(dataSet);

                // Assign to Chart
                uiMyObjectivesStatusChart.Data = pieData;

                uiMyObjectivesStatusChart.SetEntryLabelTypeface(Graphics.DefaultFontNormal);
                uiMyObjectivesStatusChart.SetEntryLabelColor((int)Graphics.DefaultPrimaryColor);
                uiMyObjectivesStatusChart.SetDrawEntryLabels(false);
                uiMyObjectivesStatusChart.SetUsePercentValues(false);

                //Description
                uiMyObjectivesStatusChart.Description.Enabled = false;

                // Other config options
                uiMyObjectivesStatusChart.DragDecelerationFrictionCoef = 0.95f;
                uiMyObjectivesStatusChart.SetDrawCenterText(true);

                uiMyObjectivesStatusChart.SetCenterTextTypeface(Graphics.DefaultFontNormal);
                // Shows the total in the hole, for example a total of 7 gives "7" followed by the
                // objectives label. Of the two typeface calls around this line, the later bold one
                // is the one in effect.
                uiMyObjectivesStatusChart.CenterText = $"{total.Value.ToString("#")} {Context.GetString(Resource.String.label_objectives)}";
                uiMyObjectivesStatusChart.SetCenterTextTypeface(Graphics.DefaultFontBold);
                uiMyObjectivesStatusChart.SetCenterTextColor((int)Graphics.DefaultPrimaryColor);

                uiMyObjectivesStatusChart.DrawHoleEnabled = true;
                // Both radii are percentages of the pie's radius. A hole of 85 leaves a thin ring.
                uiMyObjectivesStatusChart.HoleRadius = 85f;
                uiMyObjectivesStatusChart.SetHoleColor(Context.GetColor(Android.Resource.Color.Transparent));

                uiMyObjectivesStatusChart.SetTransparentCircleColor(Context.GetColor(Resource.Color.extraLightGray));
                uiMyObjectivesStatusChart.SetTransparentCircleAlpha(255);
                uiMyObjectivesStatusChart.TransparentCircleRadius = 70f;

                // Rotation is allowed but starts at angle 0 on every render.
                uiMyObjectivesStatusChart.RotationAngle = 0;
                uiMyObjectivesStatusChart.RotationEnabled = true;
                uiMyObjectivesStatusChart.HighlightPerTapEnabled = true;

                // The library legend is hidden in favour of the card rows below. Those rows come
                // from the model's separate Legend list, not from Dataset.
                uiMyObjectivesStatusChart.Legend.Enabled = false;

                // Creating card legend
                foreach (var stat in myObjectivesStatus.Legend)
                {
                    // attachToRoot is false, and the row is added explicitly at the end of the
                    // loop. This keeps the inflated LinearLayout as the return value that the cast
                    // expects.
                    var itemView = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.data_card_status_item, uiMyObjectivesStatusChartLegend, false);
                    TextView colorView = itemView.FindViewById<TextView>(Resource.Id.uiColorView);
                    TextView labelView = itemView.FindViewById<TextView>(Resource.Id.uiSatusLabel);

                    colorView.Background = Graphics.CreateRoundedRectangleBackground(35, (int)Color.ParseColor(stat.Color));
                    // A zero count shows "--" because the "#" format renders 0 as an empty string.
                    // For example, 12 shows "12".
                    colorView.Text = stat.Count == 0 ? "--" : stat.Count.ToString("#");

                    labelView.Text = MelvovanApp.IsArabicLocale ? stat.NameAr : stat.NameEn;
                    labelView.SetTextColor(Graphics.DefaultPrimaryColor);

                    uiMyObjectivesStatusChartLegend.AddView(itemView);
                }
            }

            // Animates even when no data was set, in which case only the no-data text is drawn.
            uiMyObjectivesStatusChart.AnimateY(1000, Easing.EasingOption.EaseInOutQuad);
        }

        /// <summary>
        /// An empty or null list detaches the adapter and shows the empty message. Otherwise the
        /// adapter is created once and reused, and later loads only replace its data source and
        /// notify it.
        /// </summary>
        private void ShowMyObjectives()
        {
            // Determine if the items are null or empty
            if (myObjectives == null || myObjectives.Count == 0)
            {
                uiMyObjectivesItemsList.SetAdapter(null);

                uiNoObjectives.Visibility = ViewStates.Visible;
                return;
            }
            else
            {
                uiNoObjectives.Visibility = ViewStates.Gone;
            }

            if (objectivesAdaptor == null)
            {
                // The layout manager is set only if none exists, so a manager set in the layout
                // file or earlier is kept.
                if (uiMyObjectivesItemsList.GetLayoutManager() == null)
                {
                    LinearLayoutManager layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
                    uiMyObjectivesItemsList.SetLayoutManager(layoutManager);
                }

                // Creating-holder handlers cache each card's subviews once per view holder.
                // Binding handlers then fill them for each position, so FindViewById is not
                // repeated while scrolling.
                objectivesAdaptor = new RecyclerViewAdaptor<ObjectiveViewModel>(myObjectives, Resource.Layout.data_card_objective);
                objectivesAdaptor.CreatingRecyclerViewHolder += ObjectivesAdaptor_CreatingRecyclerViewHolder; ;
                objectivesAdaptor.BindingRecyclerViewHolder += ObjectivesAdaptor_BindingRecyclerViewHolder;
                objectivesAdaptor.ItemClick += ObjectivesAdaptor_ItemClick;
                uiMyObjectivesItemsList.SetAdapter(objectivesAdaptor);
            }
            else
            {
                // Each load builds a new list, so the adapter is pointed at it before being
                // notified. Otherwise it would keep showing the old list.
                objectivesAdaptor.ItemsDataSource = myObjectives;
                // An earlier empty load may have set the list's adapter to null, so the adapter is
                // attached again here.
                if (uiMyObjectivesItemsList.GetAdapter() == null)
                    uiMyObjectivesItemsList.SetAdapter(objectivesAdaptor);
                objectivesAdaptor.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Passes the whole objective as JSON under the "objective" extra. The receiving activity
        /// must read the same key and deserialize into a compatible type.
        /// </summary>
        private void ShowObjectiveMeasurementStyle(ObjectiveViewModel objective)
        {
            var intent = new Intent(Context, typeof(ObjectiveMeasurementStyle));
            intent.PutExtra("objective", JsonConvert.SerializeObject(objective));

            StartActivity(intent);
        }

        // Events
        private void UiMyPerformanceSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Reloads all three sections. LoadData hides the spinner that the gesture showed once
            // it finishes.
            LoadData();
        }

        /// <summary>
        /// Switches the body between Visible and Gone, so a collapsed body also gives up its space.
        /// The chevron points up while the body is shown and down while it is collapsed.
        /// </summary>
        private void UiMyAppraisalHistoryToggle_Click(object sender, EventArgs e)
        {
            uiMyAppraisalHistoryBodyLayout.Visibility = uiMyAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiMyAppraisalHistoryToggle.SetImageDrawable(uiMyAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_chevron_up) : Context.GetDrawable(Resource.Drawable.ic_chevron_down));
        }

        private void UiMyObjectivesStatusToggle_Click(object sender, EventArgs e)
        {
            uiMyObjectivesStatusBodyLayout.Visibility = uiMyObjectivesStatusBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiMyObjectivesStatusToggle.SetImageDrawable(uiMyObjectivesStatusBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_chevron_up) : Context.GetDrawable(Resource.Drawable.ic_chevron_down));
        }

        /// <summary>
        /// The keys stored here are the exact strings that the binding handler reads back, so the
        /// two methods must be changed together.
        /// </summary>
        private void ObjectivesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("objectiveImage", itemView.FindViewById<ImageView>(Resource.Id.uiObjectiveImage));
            viewHolder.ReferencedViews.Add("objectiveName", itemView.FindViewById<TextView>(Resource.Id.uiObjectiveName));
            viewHolder.ReferencedViews.Add("objectiveStatus", itemView.FindViewById<TextView>(Resource.Id.uiObjectiveStatus));

            viewHolder.ReferencedViews.Add("targetValueLabel", itemView.FindViewById<TextView>(Resource.Id.uiTargetValueLabel));
            viewHolder.ReferencedViews.Add("actualValueLabel", itemView.FindViewById<TextView>(Resource.Id.uiActualValueLabel));
            viewHolder.ReferencedViews.Add("targetValue", itemView.FindViewById<TextView>(Resource.Id.uiTargetValue));
            viewHolder.ReferencedViews.Add("actualValue", itemView.FindViewById<TextView>(Resource.Id.uiActualValue));

            viewHolder.ReferencedViews.Add("startDate", itemView.FindViewById<TextView>(Resource.Id.uiStartDate));
            viewHolder.ReferencedViews.Add("targetDate", itemView.FindViewById<TextView>(Resource.Id.uiTargetDate));

            viewHolder.ReferencedViews.Add("objectiveActions", itemView.FindViewById<FrameLayout>(Resource.Id.uiObjectiveActions));
            viewHolder.ReferencedViews.Add("objectiveMeasure", itemView.FindViewById<TextView>(Resource.Id.uiObjectiveMeasure));
            viewHolder.ReferencedViews.Add("objectiveTrackHistory", itemView.FindViewById<TextView>(Resource.Id.uiObjectiveTrackHistory));
        }

        private void ObjectivesAdaptor_BindingRecyclerViewHolder(object sender, ObjectiveViewModel dataItem, RecyclerViewHolder viewHolder)
        {
            // Get references to the views of xml file defined for the item template
            ImageView objectiveImage = (ImageView)viewHolder.ReferencedViews["objectiveImage"];
            TextView objectiveName = (TextView)viewHolder.ReferencedViews["objectiveName"];
            TextView objectiveStatus = (TextView)viewHolder.ReferencedViews["objectiveStatus"];
            TextView targetValueLabel = (TextView)viewHolder.ReferencedViews["targetValueLabel"];
            TextView actualValueLabel = (TextView)viewHolder.ReferencedViews["actualValueLabel"];
            TextView targetValue = (TextView)viewHolder.ReferencedViews["targetValue"];
            TextView actualValue = (TextView)viewHolder.ReferencedViews["actualValue"];
            TextView startDate = (TextView)viewHolder.ReferencedViews["startDate"];
            TextView targetDate = (TextView)viewHolder.ReferencedViews["targetDate"];
            FrameLayout objectiveActions = (FrameLayout)viewHolder.ReferencedViews["objectiveActions"];
            TextView objectiveMeasure = (TextView)viewHolder.ReferencedViews["objectiveMeasure"];
            TextView objectiveTrackHistory = (TextView)viewHolder.ReferencedViews["objectiveTrackHistory"];

            // Assign item's data to the views
            targetValue.SetTextColor(Graphics.DefaultPrimaryColor);
            actualValue.SetTextColor(Graphics.DefaultPrimaryColor);
            startDate.SetTextColor(Graphics.DefaultPrimaryColor);
            targetDate.SetTextColor(Graphics.DefaultPrimaryColor);

            var user = CachedDataObjects.User;
            var dateFormat = user.DefaultDateFormat;

            // An UOM code of "PER" in any letter case switches the card to the percentage labels
            // and appends "%" to both values.
            var isPercentageUOM = dataItem.UOMCode.ToUpper() == "PER";

            // Assign objective fields
            objectiveImage.SetImageDrawable(Graphics.GetObjectiveImage(dataItem.UOMCode));
            objectiveName.Text = dataItem.Name;
            objectiveStatus.Text = MelvovanApp.IsArabicLocale ? dataItem.StatusFlagAR : dataItem.StatusFlagEN;
            objectiveStatus.Background = Graphics.CreateRoundedRectangleBackground(50, (int)Color.ParseColor(dataItem.StatusColor));

            targetValueLabel.Text = isPercentageUOM ? Context.GetString(Resource.String.field_percentage_target) : Context.GetString(Resource.String.field_numeric_target);
            actualValueLabel.Text = isPercentageUOM ? Context.GetString(Resource.String.field_percentage_actual) : Context.GetString(Resource.String.field_numeric_actual);

            // "0.##" keeps at most two decimals and drops trailing zeros. For example, 12.50 shows
            // "12.5", a percentage value of 80 shows "80%", and a missing value shows "0".
            targetValue.Text = $"{ (dataItem.TargetValue != null ? dataItem.TargetValue.Value.ToString("0.##") : "0")}{(isPercentageUOM ? "%" : "")}";
            actualValue.Text = $"{(dataItem.ActualValue != null ? dataItem.ActualValue.Value.ToString("0.##") : "0")}{(isPercentageUOM ? "%" : "")}";

            // Hijri dates are shown as the strings supplied. Gregorian dates are formatted with
            // the user's date format, and a missing target date shows as empty.
            startDate.Text = user.IsHijriCalendar ? dataItem.StartDateHijri : CommonOperations.GetDateString(dataItem.StartDate, dateFormat, false);
            targetDate.Text = user.IsHijriCalendar ? dataItem.TargetDateHijri : dataItem.TargetDate != null ? CommonOperations.GetDateString(dataItem.TargetDate.Value, dateFormat, false) : "";

            // Show actions only for the selected item
            objectiveActions.Visibility = selectedObjectiveIndex == viewHolder.AdapterPosition ? ViewStates.Visible : ViewStates.Gone;

            // Attach events to the nested view of the layout
            if (objectiveMeasureClickHandlers.TryGetValue(objectiveMeasure, out EventHandler previousMeasureHandler))
                objectiveMeasure.Click -= previousMeasureHandler;

            // The delegate captures this bind's dataItem, so a tap opens the objective the card
            // currently shows rather than one shown before recycling.
            EventHandler measureHandler = delegate
            {
                ShowObjectiveMeasurementStyle(dataItem);
            };
            objectiveMeasureClickHandlers[objectiveMeasure] = measureHandler;
            objectiveMeasure.Click += measureHandler;

            objectiveTrackHistory.Click += delegate
            {
            };
        }

        /// <summary>
        /// Tapping the selected card collapses it, and tapping another card moves the selection
        /// there. For example, with 2 selected, tapping 5 sets 5 and notifies 2 and then 5. Tapping
        /// 5 again sets -1 and notifies 5.
        /// </summary>
        private void ObjectivesAdaptor_ItemClick(object sender, RecyclerViewHolder e)
        {
            // Updating selected item index
            int lastSelectedItem = selectedObjectiveIndex;
            selectedObjectiveIndex = selectedObjectiveIndex != e.AdapterPosition ? e.AdapterPosition : -1;

            if (lastSelectedItem != -1)
            {
                // Updating previous selected items
                objectivesAdaptor.NotifyItemChanged(lastSelectedItem);
            }

            // Updating currently selected item
            objectivesAdaptor.NotifyItemChanged(e.AdapterPosition);
        }

        // Classes
        protected class AppraisalHistoryXAxisFormatter : Java.Lang.Throwable, MikePhil.Charting.Formatter.IAxisValueFormatter
        {
            public string GetFormattedValue(float value, MikePhil.Charting.Components.AxisBase axis)
            {
                // Rounds the axis value to a whole number, for example 1440.0 is shown as "1440".
                return value.ToString($"0");
            }
        }

        /// <summary>
        /// Turns a star-rate order on the Y axis back into the localized rating description taken
        /// from the performance lookup.
        /// </summary>
        protected class AppraisalHistoryYAxisFormatter : Java.Lang.Throwable, MikePhil.Charting.Formatter.IAxisValueFormatter
        {
            IEnumerable<Lookup> mapping;

            public AppraisalHistoryYAxisFormatter(IEnumerable<Lookup> performanceMapping)
            {
                mapping = performanceMapping;
            }

            public string GetFormattedValue(float value, MikePhil.Charting.Components.AxisBase axis)
            {
                // Uses exact equality, so only values that land exactly on a rating level get a
                // label. Any other value gets an empty string.
                var map = mapping.FirstOrDefault(p => p.StarRateOrder == value);

                if (map != null)
                    return MelvovanApp.IsArabicLocale ? map.LookupDescriptionAR : map.LookupDescriptionEN;

                return "";
            }
        }

        protected class ChartValueSelectedListener : Java.Lang.Object, MikePhil.Charting.Listener.IOnChartValueSelectedListenerSupport
        {
            LineChart Chart { get; }

            public ChartValueSelectedListener(LineChart chart)
            {
                this.Chart = chart;
            }

            public void OnNothingSelected()
            {
            }

            public void OnValueSelected(Entry e, MikePhil.Charting.Highlight.Highlight h)
            {
            }
        }

        /// <summary>
        /// Draws the bubble over a tapped point on the appraisal chart, using a rounded background
        /// in the primary color.
        /// </summary>
        protected class ChartMarkerView : MikePhil.Charting.Components.MarkerView
        {
            Context _context;
            LineChart chart;

            TextView uiMarkerContent;
            MPPointF offset;
            Drawable background;

            public ChartMarkerView(Context context, LineChart lineChart, int layoutResource) : base (context, layoutResource)
            {
                _context = context;
                chart = lineChart;

                uiMarkerContent = FindViewById<TextView>(Resource.Id.uiMarkerContent);
                background = Graphics.CreateRoundedRectangleBackground(10, (int)Graphics.DefaultPrimaryColor);
            }

            public override void RefreshContent(Entry e, MikePhil.Charting.Highlight.Highlight highlight)
            {
                // Reuses the chart's own axis formatters, so the bubble matches the axis labels.
                // For example, the point (1440, 3) reads "1440: " followed by the description for
                // level 3.
                uiMarkerContent.Text = (chart.XAxis.ValueFormatter.GetFormattedValue(e.GetX(), chart.XAxis)) + ": " + chart.AxisLeft.ValueFormatter.GetFormattedValue(e.GetY(), chart.AxisLeft);

                uiMarkerContent.SetTextColor(Graphics.DefaultPrimaryColor);
                uiMarkerContent.Background = background;

                // The base call comes after the text is set, because the library's MarkerView
                // re-measures and lays out the view there.
                base.RefreshContent(e, highlight);
			}

            public override MPPointF Offset
            {
                get
                {
                    if (offset == null)
                    {
                        // Centres the bubble horizontally over the point and lifts it by its full
                        // height, for example a 120 by 40 view gives an offset of (-60, -40). The
                        // value is computed from the size at the first read and then reused.
                        offset = new MPPointF(-(Width / 2), -Height);
                    }

                    return offset;
                }

                set
                {
                    base.Offset = value;
                }
            }
        }
    }
}
