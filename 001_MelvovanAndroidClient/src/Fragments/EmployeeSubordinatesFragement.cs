/*
 * Lists the subordinates of the employee named by the "employeeNumber" fragment argument in a
 * RecyclerView and opens other screens for the one the user picks. OnViewCreated finds views in
 * PrepareLayout, then calls LoadData. LoadData fetches the list into subordinates, builds or
 * refreshes the generic adapter, and raises EmployeeSubordinatesLoaded whether or not the fetch
 * succeeded. Tapping a row opens its action panel and stores its position in currentSelectedIndex,
 * which the profile, subordinates, dashboards and services handlers use to pick the subordinate
 * they act on. Each selection and action handler returns early while isLoading is set, because
 * subordinates is cleared and replaced during a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;

using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.HumanResources;
using Melvovan.Models.Common;
using Melvovan.Shared;

using FFImageLoading;
using FFImageLoading.Transformations;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeeSubordinatesFragement: Android.Support.V4.App.Fragment
    {
        #region Private Members

        private SwipeRefreshLayout uiEmployeeSubordinatesSwipeRefresh;
        private RecyclerView uiSubordinatesList;

        /// <summary>
        /// Position of the row whose action panel is open, or -1 when none is. Only
        /// SubordinatesAdaptor_ItemClick changes it, and binding compares each row's
        /// AdapterPosition against it.
        /// </summary>
        private int currentSelectedIndex = -1;

        /// <summary>
        /// Created from the first non-null list and dropped when a load leaves the list null;
        /// otherwise kept and pointed at each new list.
        /// </summary>
        private RecyclerViewAdaptor<Subordinate> subordinatesAdaptor;
        private List<Subordinate> subordinates;

        /// <summary>
        /// Built once in PrepareLayout and shared by every row that shows an indirect subordinate.
        /// </summary>
        private Drawable indirectManagerMark;

        /// <summary>
        /// Chooses both the layout manager orientation and the row layout; it is read only when a
        /// new adapter is created.
        /// </summary>
        private bool horizontal = false;
        /// <summary>
        /// True from the start of LoadData until its finally block; the click handlers check it to
        /// ignore taps while the list is being replaced.
        /// </summary>
        private bool isLoading = false;

        #endregion

        #region Events Delegates

        /// <summary>
        /// Raised after every load attempt, including failed ones; SubordinatesCount gives the
        /// resulting size.
        /// </summary>
        public event EventHandler EmployeeSubordinatesLoaded;

        #endregion

        #region Memebers Properties

        /// <summary>
        /// Returns the number of loaded subordinates, or 0 when nothing is loaded.
        /// </summary>
        public int SubordinatesCount
        {
            get
            {
                if (subordinates == null || subordinates.Count <= 0)
                    return 0;
                return subordinates.Count;
            }
        }

        #endregion

        #region Lifecycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates without attaching (false) because the fragment manager adds the returned
            // view to the container itself.
            return inflater.Inflate(Resource.Layout.fragement_employee_subordinates, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Prepare Fragement layout
            PrepareLayout();

            // Load data
            LoadData();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Must run before LoadData, which uses the swipe-refresh and list views found here. The
        /// indirect-manager mark is built here so every row bound later reuses the same drawable.
        /// </summary>
        private void PrepareLayout()
        {
            // Get references to views
            uiEmployeeSubordinatesSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeSubordinatesSwipeRefresh);
            uiSubordinatesList = View.FindViewById<RecyclerView>(Resource.Id.uiSubordinatesList);

            // Setup Swipe refresh

            uiEmployeeSubordinatesSwipeRefresh.Refresh += UiEmployeeSubordinatesSwipeRefresh_Refresh;
            uiEmployeeSubordinatesSwipeRefresh.SetColorSchemeResources(Resource.Color.accent);

            // Load graphics

            indirectManagerMark = Graphics.CreateMark(Context.GetDrawable(Resource.Drawable.ic_account_check_white_24dp), Graphics.DefaultAccentColor, Graphics.DefaultAccentTextColor);
        }

        /// <summary>
        /// Public so a host can reload. An exception is reported and not rethrown, so the returned
        /// task completes normally and the loaded event still fires.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                // Set member state
                isLoading = true;

                // Show Progress
                uiEmployeeSubordinatesSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    // Posted to the view's queue ahead of the hide request from finally, so the
                    // queue runs show before hide and the spinner ends hidden.
                    ShowLoadingProgress();
                }));

                // Load Data
                await LoadEmployeeSubordinates();

                // Show Data
                ShowEmployeeSubordinates();
            }
            catch (Exception exception)
            {
                // Context is the fragment's host; the error is reported here and the method
                // carries on to the finally block.
                MelvovanApp.HandleException(exception, Context);

                // Keeps the rows in step with the list after a failed load.
                ShowEmployeeSubordinates();
            }
            finally
            {
                // Hide Progress
                uiEmployeeSubordinatesSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    HideLoadingProgress();
                }));

                // Reset member state
                isLoading = false;

                // Raise Loaded Event
                EmployeeSubordinatesLoaded?.Invoke(this, new EventArgs());
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeSubordinatesSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeSubordinatesSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// A missing or whitespace employee number skips the fetch and leaves subordinates as it
        /// was.
        /// </summary>
        private async Task LoadEmployeeSubordinates()
        {
            string employeeNumber = Arguments.GetString("employeeNumber", "");

            if (!string.IsNullOrWhiteSpace(employeeNumber))
            {
                // Cleared before the await so that if the fetch throws, subordinates is null
                // rather than still holding the previous result.
                subordinates = null;

                subordinates = await MelvovanApp.HumanResourcesService.GetEmployeeSubordinatesAsync(employeeNumber, MelvovanApp.CurrentLanguage);
            }
        }

        /// <summary>
        /// A null list detaches the adapter and drops subordinatesAdaptor, so the next successful
        /// load creates and attaches a new one.
        /// </summary>
        private void ShowEmployeeSubordinates()
        {
            if (subordinates == null)
            {
                uiSubordinatesList.SetAdapter(null);
                subordinatesAdaptor = null;
                return;
            }

            // Check to create or update the adaptor and the layout

            if (subordinatesAdaptor == null)
            {
                // A layout manager stays on the list after the adapter is dropped, so a new
                // adapter created after a failed load reuses it.
                if (uiSubordinatesList.GetLayoutManager() == null)
                {
                    // Configure Layout
                    var mLayoutManager = new LinearLayoutManager(Context, horizontal ? LinearLayoutManager.Horizontal : LinearLayoutManager.Vertical, false);
                    uiSubordinatesList.SetLayoutManager(mLayoutManager);
                }

                // Configure Adaptor
                subordinatesAdaptor = new RecyclerViewAdaptor<Subordinate>(subordinates, horizontal ? Resource.Layout.recycler_item_subordinates_horiz : Resource.Layout.recycler_item_subordinates);
                // Handlers are attached once, when this adapter is created. Later loads only swap
                // ItemsDataSource on the same instance and do not attach them again.
                subordinatesAdaptor.CreatingRecyclerViewHolder += SubordinatesAdaptor_CreatingRecyclerViewHolder;
                subordinatesAdaptor.BindingRecyclerViewHolder += SubordinatesAdaptor_BindingRecyclerViewHolder;
                subordinatesAdaptor.ItemClick += SubordinatesAdaptor_ItemClick;

                uiSubordinatesList.SetAdapter(subordinatesAdaptor);
            }
            else
            {
                // Reuses the adapter and redraws every row. currentSelectedIndex is not reset
                // here, so the same position stays open after a refresh.
                subordinatesAdaptor.ItemsDataSource = subordinates;
                subordinatesAdaptor.NotifyDataSetChanged();
            }
        }

        #endregion

        #region Events Handling

        private void UiEmployeeSubordinatesSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Runs once per new view holder. It stores each row view under a string key that the
        /// binding handler reads back; those keys must match exactly. Click handlers are attached
        /// here rather than at bind time, so a recycled holder never gets them twice.
        /// </summary>
        private void SubordinatesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("subordinateAvatar", itemView.FindViewById<ImageView>(Resource.Id.subordinateAvatar));
            viewHolder.ReferencedViews.Add("subordinateAvatarIndirectManagerMark", itemView.FindViewById<ImageView>(Resource.Id.subordinateAvatarIndirectManagerMark));
            viewHolder.ReferencedViews.Add("subordinateNumber", itemView.FindViewById<TextView>(Resource.Id.subordinateNumber));
            viewHolder.ReferencedViews.Add("subordinateName", itemView.FindViewById<TextView>(Resource.Id.subordinateName));
            viewHolder.ReferencedViews.Add("subordinatePosition", itemView.FindViewById<TextView>(Resource.Id.subordinatePosition));

            viewHolder.ReferencedViews.Add("subordinateActionsToggleIcon", itemView.FindViewById<ImageView>(Resource.Id.subordinateActionsToggleIcon));
            viewHolder.ReferencedViews.Add("subordinateActions", itemView.FindViewById<TableLayout>(Resource.Id.subordinateActions));
            viewHolder.ReferencedViews.Add("subordinateProfile", itemView.FindViewById<TextView>(Resource.Id.subordinateProfile));
            viewHolder.ReferencedViews.Add("subordinateSubordinates", itemView.FindViewById<TextView>(Resource.Id.subordinateSubordinates));
            viewHolder.ReferencedViews.Add("subordinateDashboards", itemView.FindViewById<TextView>(Resource.Id.subordinateDashboards));
            viewHolder.ReferencedViews.Add("subordinateServices", itemView.FindViewById<TextView>(Resource.Id.subordinateServices));

            // The action handlers do not receive the row; they act on the subordinate at
            // currentSelectedIndex, which is the open row. Only the avatar handler finds its own
            // row, through the Tag set at bind time.
            viewHolder.ReferencedViews["subordinateAvatar"].Click += SubordinateAvatar_Click;
            viewHolder.ReferencedViews["subordinateProfile"].Click += EmployeeSubordinateProfile_Click;
            viewHolder.ReferencedViews["subordinateSubordinates"].Click += EmployeeSubordinateSubordinates_Click;
            viewHolder.ReferencedViews["subordinateDashboards"].Click += EmployeeSubordinateDashboards_Click;
            viewHolder.ReferencedViews["subordinateServices"].Click += EmployeeSubordinateServices_Click;
        }

        /// <summary>
        /// Runs on every bind, including for recycled holders, so each per-row view state is set in
        /// both directions rather than only when a condition holds.
        /// </summary>
        private void SubordinatesAdaptor_BindingRecyclerViewHolder(object sender, Subordinate dataItem, RecyclerViewHolder viewHolder)
        {
            ImageView subordinateAvatar = (ImageView)viewHolder.ReferencedViews["subordinateAvatar"];
            ImageView subordinateAvatarIndirectManagerMark = (ImageView)viewHolder.ReferencedViews["subordinateAvatarIndirectManagerMark"];
            TextView subordinateNumber = (TextView)viewHolder.ReferencedViews["subordinateNumber"];
            TextView subordinateName = (TextView)viewHolder.ReferencedViews["subordinateName"];
            TextView subordinatePosition = (TextView)viewHolder.ReferencedViews["subordinatePosition"];

            ImageView subordinateActionsToggleIcon = (ImageView)viewHolder.ReferencedViews["subordinateActionsToggleIcon"];
            TableLayout subordinateActions = (TableLayout)viewHolder.ReferencedViews["subordinateActions"];

            TextView subordinateProfile = (TextView)viewHolder.ReferencedViews["subordinateProfile"];
            TextView subordinateSubordinates = (TextView)viewHolder.ReferencedViews["subordinateSubordinates"];

            TextView subordinateDashboards = (TextView)viewHolder.ReferencedViews["subordinateDashboards"];
            TextView subordinateServices = (TextView)viewHolder.ReferencedViews["subordinateServices"];

            string subordinatePicAddress = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(dataItem.EmployeeNumber, MelvovanApp.CurrentLanguage).Url;
            string subordinateNameStr = MelvovanApp.IsArabicLocale ? dataItem.FullNameAR : dataItem.FullNameEN;
            string subordinatePositionStr = MelvovanApp.IsArabicLocale ? dataItem.PositionShortNameAR : dataItem.PositionShortNameEN;

            // Sets the default avatar first so a recycled row does not show the previous
            // subordinate's picture while the new one loads.
            subordinateAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
            
            // Assign view holder object to avatar imageview for click event
            subordinateAvatar.Tag = viewHolder;

            // Null for non-indirect subordinates clears a mark that a recycled row may still show.
            subordinateAvatarIndirectManagerMark.SetImageDrawable(dataItem.NativeManagerFlag == NativeManagerFlags.Indirect ? indirectManagerMark : null);

            subordinateNumber.Text = dataItem.EmployeeNumber;
            subordinateName.Text = subordinateNameStr;
            subordinatePosition.Text = subordinatePositionStr;

            // Check selection
            subordinateActions.Visibility = viewHolder.AdapterPosition == currentSelectedIndex ? ViewStates.Visible: ViewStates.Gone;
            // The open row, whose position equals currentSelectedIndex, shows its panel with the
            // down-circle icon; every other row is collapsed with the up-circle icon.
            subordinateActionsToggleIcon.SetImageDrawable(Activity.GetDrawable(viewHolder.AdapterPosition == currentSelectedIndex ? Resource.Drawable.ic_arrow_drop_down_circle_white_24dp : Resource.Drawable.ic_arrow_drop_up_circle_white_24dp));

            // Check Vacancy flag
            subordinateProfile.Visibility = dataItem.IsVacantPosition ? ViewStates.Gone : ViewStates.Visible;
            // A vacant position keeps only the subordinates action visible; profile, dashboards
            // and services are hidden for it.
            subordinateSubordinates.Visibility = ViewStates.Visible;
            subordinateDashboards.Visibility = dataItem.IsVacantPosition ? ViewStates.Gone : ViewStates.Visible;
            subordinateServices.Visibility = dataItem.IsVacantPosition ? ViewStates.Gone : ViewStates.Visible;

            // Load Avatar
            if (dataItem.IsVacantPosition)
            {
                // Vacant positions get a tinted placeholder image instead of a network load.
                subordinateAvatar.SetImageDrawable(Graphics.SetDrawableTint(Activity.GetDrawable(Resource.Drawable.user_default_question_light), Graphics.DefaultAccentColorAlpha));
            }
            else
            {
                // Non-vacant rows load the picture from the service URL at small avatar size,
                // replacing the default drawable set above.
                Graphics.LoadAvatar(subordinatePicAddress, subordinateAvatar, AvatarSizeConstants.Small, Graphics.DefaultAccentColorAlpha);
            }
        }

        /// <summary>
        /// Tapping the open row closes it; tapping another row moves the selection there. Both the
        /// old and new positions are notified so binding re-evaluates panel visibility. For
        /// example, with row 2 open, tapping row 5 sets currentSelectedIndex to 5 and notifies 2
        /// and 5; tapping row 5 again sets it to -1 and notifies 5 and -1.
        /// </summary>
        private void SubordinatesAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (isLoading)
                return;

            // Reset members
            int prevSelectedIndex = currentSelectedIndex;

            // Update selection
            if (currentSelectedIndex == viewHolder.AdapterPosition)
            {
                currentSelectedIndex = -1;
            }
            else
            {
                currentSelectedIndex = viewHolder.AdapterPosition;
            }

            // Update UI
            subordinatesAdaptor.NotifyItemChanged(prevSelectedIndex);
            subordinatesAdaptor.NotifyItemChanged(currentSelectedIndex);
        }

        /// <summary>
        /// Reads the holder from the Tag set at bind time and uses its current AdapterPosition to
        /// index subordinates; a vacant position opens nothing.
        /// </summary>
        private void SubordinateAvatar_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            var viewHolder = (RecyclerViewHolder)((View)sender).Tag;
            Subordinate subordinate = subordinates[viewHolder.AdapterPosition];
            
            // Check to show the profile
            if (!subordinate.IsVacantPosition)
            {
                Utils.ShowEmployeeShortProfile((BaseActivity)Activity, subordinate.EmployeeNumber);
            }
        }

        /// <summary>
        /// Opens ProfileActivity on tab "0" for the selected subordinate. The tab index and
        /// differentEmployee flag are passed as strings, while isVacantManager is passed as a bool.
        /// </summary>
        private void EmployeeSubordinateProfile_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            Subordinate selectedSubordinate = subordinates[currentSelectedIndex];

            string employeeName = MelvovanApp.IsArabicLocale ? selectedSubordinate.FullNameAR : selectedSubordinate.FullNameEN;
            string employeePosition = MelvovanApp.IsArabicLocale ? selectedSubordinate.PositionShortNameAR : selectedSubordinate.PositionShortNameEN;

            Android.Content.Intent intent = new Android.Content.Intent(Context, typeof(ProfileActivity));
            intent.PutExtra("employeeNumber", selectedSubordinate.EmployeeNumber);
            intent.PutExtra("employeeName", employeeName);
            intent.PutExtra("employeePosition", employeePosition);
            intent.PutExtra("tabIndex", "0");
            intent.PutExtra("differentEmployee", "1");
            intent.PutExtra("isVacantManager", selectedSubordinate.IsVacantPosition);

            StartActivity(intent);
        }

        /// <summary>
        /// Passes the same extras as the profile action but with tabIndex "1", so ProfileActivity
        /// opens on its second tab.
        /// </summary>
        private void EmployeeSubordinateSubordinates_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            Subordinate selectedSubordinate = subordinates[currentSelectedIndex];

            string employeeName = MelvovanApp.IsArabicLocale ? selectedSubordinate.FullNameAR : selectedSubordinate.FullNameEN;
            string employeePosition = MelvovanApp.IsArabicLocale ? selectedSubordinate.PositionShortNameAR : selectedSubordinate.PositionShortNameEN;

            Android.Content.Intent intent = new Android.Content.Intent(Context, typeof(ProfileActivity));
            intent.PutExtra("employeeNumber", selectedSubordinate.EmployeeNumber);
            intent.PutExtra("employeeName", employeeName);
            intent.PutExtra("employeePosition", employeePosition);
            intent.PutExtra("tabIndex", "1");
            intent.PutExtra("differentEmployee", "1");
            intent.PutExtra("isVacantManager", selectedSubordinate.IsVacantPosition);

            StartActivity(intent);
        }

        /// <summary>
        /// Passes the target to the dashboards screen as one JSON-serialized TargetEmployee rather
        /// than as separate extras.
        /// </summary>
        private void EmployeeSubordinateDashboards_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            Subordinate selectedSubordinate = subordinates[currentSelectedIndex];

            Intent intent = new Intent(Context, typeof(SubordinateDashboardsActivity));

            string employeeName = MelvovanApp.IsArabicLocale ? selectedSubordinate.FullNameAR : selectedSubordinate.FullNameEN;
            string employeePosition = MelvovanApp.IsArabicLocale ? selectedSubordinate.PositionShortNameAR : selectedSubordinate.PositionShortNameEN;

            // When the name in the current language is blank, it falls back to the Arabic name if
            // that has text, otherwise to the English one.
            if (string.IsNullOrWhiteSpace(employeeName))
            {
                employeeName = !string.IsNullOrWhiteSpace(selectedSubordinate.FullNameAR) ? selectedSubordinate.FullNameAR : selectedSubordinate.FullNameEN;
            }

            TargetEmployee targetEmployeeInfo = new TargetEmployee();
            targetEmployeeInfo.TargetEmployeeNumber = selectedSubordinate.EmployeeNumber;
            targetEmployeeInfo.TargetEmployeeName = employeeName;
            targetEmployeeInfo.TargetEmployeePosition = employeePosition;

            intent.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(intent);
        }

        /// <summary>
        /// Builds the same JSON TargetEmployee as the dashboards action but opens
        /// SelfServicesListActivity. It has no name fallback, so a blank localized name is passed
        /// as it is.
        /// </summary>
        private void EmployeeSubordinateServices_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            Intent intent = new Intent(Activity, typeof(SelfServicesListActivity));

            Subordinate selectedSubordinate = subordinates[currentSelectedIndex];

            // Set the user params to pass
            string employeeNumber = selectedSubordinate.EmployeeNumber;
            string employeeName = MelvovanApp.IsArabicLocale ? selectedSubordinate.FullNameAR : selectedSubordinate.FullNameEN;
            string employeePosition = MelvovanApp.IsArabicLocale ? selectedSubordinate.PositionShortNameAR : selectedSubordinate.PositionShortNameEN;

            TargetEmployee targetEmployeeInfo = new TargetEmployee();
            targetEmployeeInfo.TargetEmployeeNumber = employeeNumber;
            targetEmployeeInfo.TargetEmployeeName = employeeName;
            targetEmployeeInfo.TargetEmployeePosition = employeePosition;

            intent.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(intent);
        }

        #endregion
    }
}
