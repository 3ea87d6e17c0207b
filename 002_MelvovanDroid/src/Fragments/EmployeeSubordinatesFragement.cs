/*
 * Loads an employee's subordinates from a link passed in the fragment arguments and shows them in
 * a pull-to-refresh RecyclerView whose rows expand to reveal action buttons. OnViewCreated calls
 * PrepareLayout to find the views and then LoadData, which fetches the list through
 * LoadEmployeeSubordinates and hands it to ShowEmployeeSubordinates, which builds the adapter once
 * and later only swaps its data. Tapping a row moves the single expanded position kept in
 * currentSelectedIndex. The profile, subordinates, dashboards and services buttons read the
 * subordinate at that position and start other activities, with the data passed in intent extras.
 * While a load runs, isLoading makes every click handler return early, and each load attempt ends
 * by raising EmployeeSubordinatesLoaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Localization;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Android.Support.V4.App;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using Newtonsoft.Json;
using TaskStackBuilder = Android.Support.V4.App.TaskStackBuilder;

namespace Melvovan.Droid.Fragments
{
    /// <summary>
    /// A fragment that shows the subordinates of a specific employee.
    /// </summary>
    public class EmployeeSubordinatesFragement : Fragment
    {
        #region Events

        /// <summary>
        /// Raised when the employee subordinates are loaded.
        /// </summary>
        public event EventHandler EmployeeSubordinatesLoaded;

        #endregion


        #region Private Fields

        /// <summary>
        /// Adapter position of the one row whose action table is expanded, or -1 when none is.
        /// Binding compares each row's position with it, and the action button handlers use it to
        /// pick their subordinate.
        /// </summary>
        int currentSelectedIndex = -1;

        /// <summary>
        /// Found in PrepareLayout. Its Refreshing flag drives the progress spinner, and pulling it
        /// down reloads the list.
        /// </summary>
        SwipeRefreshLayout uiEmployeeSubordinatesSwipeRefresh;

        RecyclerView uiSubordinatesList;

        /// <summary>
        /// Created by the first successful ShowEmployeeSubordinates and reused afterwards, so its
        /// event handlers are attached only once.
        /// </summary>
        RecyclerViewAdaptor<Subordinate> subordinatesAdaptor = null;

        /// <summary>
        /// Latest loaded list. It is null before the first load, and each load resets it before
        /// fetching, so a failed or skipped fetch leaves it null.
        /// </summary>
        List<Subordinate> subordinates = null;

        /// <summary>
        /// Built once in PrepareLayout and shared by every bound row whose manager flag is "AMGR",
        /// so the mark is not rebuilt for each row.
        /// </summary>
        Drawable indirectManagerMark;

        /// <summary>
        /// Chooses both the layout manager orientation and the item layout, and is read only when
        /// the adapter is first created.
        /// </summary>
        bool horizontal = false;

        /// <summary>
        /// True from the start of LoadData until its finally block, and the click handlers ignore
        /// taps while it is set.
        /// </summary>
        bool isLoading = false;

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the count of items in the displayed list of subordinates.
        /// </summary>
        public int SubordinatesCount
        {
            get
            {
                // A missing list and an empty list both report zero, so listeners of
                // EmployeeSubordinatesLoaded can read the count even after a failed load.
                if (subordinates == null || subordinates.Count <= 0)
                {
                    return 0;
                }

                return subordinates.Count;
            }
        }

        #endregion


        #region Overriden Methods

        /// <summary>
        /// Called to do initial creation of a fragment.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Instantiate and return the view for this fragment from a layout resource.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.FragmentEmployeeSubordinates, container, false);
        }

        /// <summary>
        /// Called immediately after <see cref="OnCreateView(LayoutInflater, ViewGroup, Bundle)"/> has returned and before
        /// any saved state has been restored in to the view.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout has to run first, because LoadData posts to the swipe layout and fills
            // the RecyclerView that it looks up.
            this.PrepareLayout();

            // The returned task is not awaited, so OnViewCreated returns while the request is
            // still running. Progress and errors are handled inside LoadData.
            this.LoadData();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Loads the view data.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                this.isLoading = true;

                // Post queues the change on the view's message queue, so the spinner is turned on
                // from the UI thread after the view is laid out.
                uiEmployeeSubordinatesSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                await this.LoadEmployeeSubordinates();

                this.ShowEmployeeSubordinates();
            }
            catch (Exception ex)
            {
                // LoadEmployeeSubordinates clears the list before fetching, so a failed request
                // leaves it null and the adapter is detached to avoid showing stale rows. If the
                // failure came later, during display, the list is kept.
                if (this.subordinates == null)
                {
                    uiSubordinatesList.SetAdapter(null);
                }

                MelvovanApp.HandleException(ex, this.Context, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs on success and on failure alike, so the spinner never stays on. Clicks are
                // accepted again and listeners are told the attempt finished, even when it failed.
                uiEmployeeSubordinatesSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));

                this.isLoading = false;

                this.EmployeeSubordinatesLoaded?.Invoke(this, new EventArgs());
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Prepares the fragment's layout.
        /// </summary>
        void PrepareLayout()
        {
            // this.View is the view returned by OnCreateView, so these lookups work only after it
            // exists.
            uiEmployeeSubordinatesSwipeRefresh = this.View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeSubordinatesSwipeRefresh);

            uiSubordinatesList = this.View.FindViewById<RecyclerView>(Resource.Id.uiSubordinatesList);

            // Clearing the adapter makes the next display build a fresh adapter and attach it to
            // the newly found RecyclerView.
            this.subordinatesAdaptor = null;

            // A pull-to-refresh gesture runs the same LoadData path as the first load.
            uiEmployeeSubordinatesSwipeRefresh.Refresh += UiEmployeeSubordinatesSwipeRefresh_Refresh;

            this.indirectManagerMark = Graphics.CreateMark(Context, Context.GetDrawable(Resource.Drawable.userTypeIndirect_small),
                TintOption.AccentColor, 0, TintOption.AccentTextColor);
        }

        /// <summary>
        /// Load the employee subordinates.
        /// </summary>
        async Task LoadEmployeeSubordinates()
        {
            // The caller must supply the fragment arguments with this key. A blank value means
            // there is nothing to fetch.
            string employeeSubordinatesUrl = this.Arguments.GetString("employeeSubordinates");

            // Reset before the request, so an exception or a blank link leaves the list null
            // rather than keeping the previous result.
            this.subordinates = null;

            if (!string.IsNullOrWhiteSpace(employeeSubordinatesUrl))
            {
                // When the link is blank, the list stays null and ShowEmployeeSubordinates only
                // detaches the adapter, with no error shown.
                this.subordinates = await EmployeeDataService.GetEmployeeSubordinatesAsync(employeeSubordinatesUrl);
            }
        }

        /// <summary>
        /// Displays the list of subordinates.
        /// </summary>
        void ShowEmployeeSubordinates()
        {
            // With no list, the adapter is detached and the list view goes empty. The current
            // adapter field is kept, so a later successful load swaps its data and reattaches it.
            if (subordinates == null)
            {
                uiSubordinatesList.SetAdapter(null);

                return;
            }

            // First display: add a layout manager only if the RecyclerView has none, then build
            // the adapter with the row layout that matches the orientation.
            if (subordinatesAdaptor == null)
            {
                if (uiSubordinatesList.GetLayoutManager() == null)
                {
                    LinearLayoutManager uiSubordinatesListLm = new LinearLayoutManager(Context, horizontal ? LinearLayoutManager.Horizontal : LinearLayoutManager.Vertical, false);

                    uiSubordinatesList.SetLayoutManager(uiSubordinatesListLm);
                }

                subordinatesAdaptor = new RecyclerViewAdaptor<Subordinate>(subordinates,
                    horizontal ? Resource.Layout.EmployeeSubordinatesLayoutItem_Horizontal : Resource.Layout.EmployeeSubordinatesLayoutItem);

                // Handlers are attached once, when the adapter is created. Later loads reuse this
                // adapter, so they never add duplicate handlers.
                subordinatesAdaptor.CreatingRecyclerViewHolder += this.SubordinatesAdaptor_CreatingRecyclerViewHolder;

                subordinatesAdaptor.BindingRecyclerViewHolder += this.SubordinatesAdaptor_BindingRecyclerViewHolder;

                subordinatesAdaptor.ItemClick += this.SubordinatesAdaptor_ItemClick;

                uiSubordinatesList.SetAdapter(subordinatesAdaptor);
            }
            else
            {
                // Later loads swap the adapter's data and refresh every row.
                subordinatesAdaptor.ItemsDataSource = subordinates;

                subordinatesAdaptor.NotifyDataSetChanged();

                // The adapter may have been detached by an earlier empty or failed load, so it is
                // attached again when needed.
                if (uiSubordinatesList.GetAdapter() != subordinatesAdaptor)
                {
                    uiSubordinatesList.SetAdapter(subordinatesAdaptor);
                }
            }
        }

        #endregion


        #region Event Handlers

        /// <summary>
        /// Raised when the SwipeRefreshLayout is pulled to refresh.
        /// </summary>
        private void UiEmployeeSubordinatesSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // The returned task is not awaited. LoadData handles its own errors and turns the
            // spinner off when it finishes.
            this.LoadData();
        }

        /// <summary>
        /// Raised when a subordinate item is created.
        /// </summary>
        private void SubordinatesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // Runs once for each new holder. The child views are looked up here and cached under
            // the string keys that the binding handler reads back, so recycled rows skip the
            // FindViewById calls.
            viewHolder.ReferencedViews.Add("subordinateAvatar", itemView.FindViewById<ImageViewAsync>(Resource.Id.uiSubordinateAvatar));
            viewHolder.ReferencedViews.Add("subordinateAvatarIndirectManagerMark", itemView.FindViewById<ImageViewAsync>(Resource.Id.uiSubordinateAvatarIndirectManagerMark));
            viewHolder.ReferencedViews.Add("subordinateNumber", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateNumber));
            viewHolder.ReferencedViews.Add("subordinateName", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateName));
            viewHolder.ReferencedViews.Add("subordinatePosition", itemView.FindViewById<TextView>(Resource.Id.uiSubordinatePosition));
            viewHolder.ReferencedViews.Add("subordinateActionsToggleIcon", itemView.FindViewById<ImageViewAsync>(Resource.Id.uiSubordinateActionsToggleIcon));
            viewHolder.ReferencedViews.Add("subordinateActions", itemView.FindViewById<TableLayout>(Resource.Id.uiSubordinateActions));
            viewHolder.ReferencedViews.Add("subordinateProfile", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateProfile));
            viewHolder.ReferencedViews.Add("subordinateSubordinates", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateSubordinates));
            viewHolder.ReferencedViews.Add("subordinateDashboards", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateDashboards));
            viewHolder.ReferencedViews.Add("subordinateServices", itemView.FindViewById<TextView>(Resource.Id.uiSubordinateServices));

            // Click handlers are attached here and not when a row is bound, so a recycled holder
            // never collects duplicate handlers. The avatar handler finds its row through the
            // avatar's Tag. The action handlers use currentSelectedIndex, since the action table
            // is visible only on the expanded row.
            viewHolder.ReferencedViews["subordinateAvatar"].Click += SubordinateAvatar_Click;
            viewHolder.ReferencedViews["subordinateProfile"].Click += this.EmployeeSubordinateProfile_Click;
            viewHolder.ReferencedViews["subordinateSubordinates"].Click += this.EmployeeSubordinateSubordinates_Click;
            viewHolder.ReferencedViews["subordinateDashboards"].Click += this.EmployeeSubordinateDashboards_Click;
            viewHolder.ReferencedViews["subordinateServices"].Click += this.EmployeeSubordinateServices_Click;
        }

        /// <summary>
        /// Raised when a subordinate item is binded.
        /// </summary>
        private void SubordinatesAdaptor_BindingRecyclerViewHolder(object sender, Subordinate dataItem, RecyclerViewHolder viewHolder)
        {
            // Reads back the views cached by SubordinatesAdaptor_CreatingRecyclerViewHolder, using
            // the same keys.
            ImageViewAsync uiSubordinateAvatar = (ImageViewAsync)viewHolder.ReferencedViews["subordinateAvatar"];
            ImageViewAsync uiSubordinateAvatarIndirectManagerMark = (ImageViewAsync)viewHolder.ReferencedViews["subordinateAvatarIndirectManagerMark"];
            TextView uiSubordinateNumber = (TextView)viewHolder.ReferencedViews["subordinateNumber"];
            TextView uiSubordinateName = (TextView)viewHolder.ReferencedViews["subordinateName"];
            TextView uiSubordinatePosition = (TextView)viewHolder.ReferencedViews["subordinatePosition"];
            ImageViewAsync uiSubordinateActionsToggleIcon = (ImageViewAsync)viewHolder.ReferencedViews["subordinateActionsToggleIcon"];
            TableLayout uiSubordinateActions = (TableLayout)viewHolder.ReferencedViews["subordinateActions"];
            TextView uiSubordinateProfile = (TextView)viewHolder.ReferencedViews["subordinateProfile"];
            TextView uiSubordinateSubordinates = (TextView)viewHolder.ReferencedViews["subordinateSubordinates"];
            TextView uiSubordinateDashboards = (TextView)viewHolder.ReferencedViews["subordinateDashboards"];
            TextView uiSubordinateServices = (TextView)viewHolder.ReferencedViews["subordinateServices"];

            // The avatar link is looked up by the name "employeeAvatar" in the subordinate's API
            // links.
            string subordinateAvatarUrl = Common.GetLinkUrl(dataItem.apiLinks, "employeeAvatar");
            // Name and position follow the app locale, using the Arabic fields when
            // MelvovanApp.IsArabicLocale is true and the English fields otherwise.
            string subordinateName = MelvovanApp.IsArabicLocale ? dataItem.EMP_NAME_AR : dataItem.EMP_NAME_EN;
            string subordinatePosition = MelvovanApp.IsArabicLocale ? dataItem.EMP_POS_SHORT_NAME_AR : dataItem.EMP_POS_SHORT_NAME_EN;

            // The default avatar is set first, so a recycled holder does not show the previous
            // row's picture while the new one loads.
            uiSubordinateAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
            // Stores the holder on the avatar, so SubordinateAvatar_Click can find the clicked
            // row's current position.
            uiSubordinateAvatar.Tag = viewHolder;
            // The flag is compared in upper case, so "amgr" also shows the mark. Any other value
            // sets a null drawable, which clears a mark left by a recycled row.
            uiSubordinateAvatarIndirectManagerMark.SetImageDrawable(dataItem.NATIVE_MGR_FLAG.ToUpper() == "AMGR" ? this.indirectManagerMark : null);
            uiSubordinateNumber.Text = dataItem.EMPLOYEE_NUMBER;
            uiSubordinateName.Text = subordinateName;
            uiSubordinatePosition.Text = subordinatePosition;

            // Only the row at currentSelectedIndex shows its action table, with a minus icon.
            // Every other row is collapsed and shows a plus icon.
            uiSubordinateActions.Visibility = viewHolder.AdapterPosition == this.currentSelectedIndex ? ViewStates.Visible : ViewStates.Gone;
            uiSubordinateActionsToggleIcon.SetImageDrawable(Graphics.SetDrawableTint(Activity.GetDrawable(viewHolder.AdapterPosition == this.currentSelectedIndex ? Resource.Drawable.iconMinus : Resource.Drawable.iconPlus), TintOption.Custom, Activity.GetColor(Resource.Color.text_dark_primary)));
            // For a vacant manager row, only the subordinates action stays visible. Profile,
            // dashboards and services are hidden.
            uiSubordinateProfile.Visibility = dataItem.VACANT_MGR_FLAG ? ViewStates.Gone : ViewStates.Visible;
            uiSubordinateSubordinates.Visibility = ViewStates.Visible;
            uiSubordinateDashboards.Visibility = dataItem.VACANT_MGR_FLAG ? ViewStates.Gone : ViewStates.Visible;
            uiSubordinateServices.Visibility = dataItem.VACANT_MGR_FLAG ? ViewStates.Gone : ViewStates.Visible;

            // Vacant rows show a tinted placeholder icon instead of loading an avatar from the
            // link.
            if (dataItem.VACANT_MGR_FLAG)
            {
                uiSubordinateAvatar.SetImageDrawable(Graphics.SetDrawableTint(Activity.GetDrawable(Resource.Drawable.userTypeVacant_small), TintOption.AccentColorAlpha));
            }
            else
            {
                Graphics.LoadAvatar(subordinateAvatarUrl, uiSubordinateAvatar, AvatarSizeConstants.Small, true);
            }
        }

        /// <summary>
        /// Raised when a subordinate item is clicked.
        /// </summary>
        private void SubordinatesAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // Taps are ignored while a load is running.
            if (this.isLoading)
            {
                return;
            }

            // Tapping the expanded row collapses it to -1, and tapping any other row moves the
            // expansion there. For example, with row 2 expanded, a tap on row 5 gives prev 2 and
            // current 5.
            int prevSelectedIndex = this.currentSelectedIndex;

            if (this.currentSelectedIndex == viewHolder.AdapterPosition)
            {
                this.currentSelectedIndex = -1;
            }
            else
            {
                this.currentSelectedIndex = viewHolder.AdapterPosition;
            }

            // Both positions are rebound, so the old row collapses and the new row expands in the
            // same pass, using the check in the binding handler.
            subordinatesAdaptor.NotifyItemChanged(prevSelectedIndex);
            subordinatesAdaptor.NotifyItemChanged(this.currentSelectedIndex);
        }

        /// <summary>
        /// Raised when an employee subordinate's avatar is clicked.
        /// </summary>
        private void SubordinateAvatar_Click(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return;
            }

            // The Tag was set to this holder at bind time, and its AdapterPosition indexes the
            // loaded list.
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)((ImageViewAsync)sender).Tag;

            Subordinate subordinate = subordinates[viewHolder.AdapterPosition];

            // Vacant manager rows have no short profile to open.
            if (subordinate.VACANT_MGR_FLAG)
            {
                return;
            }

            string shortEmpProfileUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeShortProfile");

            string empAvatarUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeAvatar");

            // Without a short profile link nothing opens. A missing avatar link is passed on as an
            // empty string.
            if (shortEmpProfileUrl == null)
            {
                return;
            }

            Utils.ShowEmployeeShortProfile((Activities.BaseActivity)this.Activity, shortEmpProfileUrl, empAvatarUrl ?? "");
        }

        /// <summary>
        /// Raised when the profile option is clicked.
        /// </summary>
        private void EmployeeSubordinateProfile_Click(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return;
            }

            // The action buttons are visible only on the expanded row, so currentSelectedIndex
            // identifies which subordinate's button was tapped.
            Subordinate subordinate = subordinates[this.currentSelectedIndex];

            string employeeName = MelvovanApp.IsArabicLocale ? subordinate.EMP_NAME_AR : subordinate.EMP_NAME_EN;
            string employeePosition = MelvovanApp.IsArabicLocale ? subordinate.EMP_POS_SHORT_NAME_AR : subordinate.EMP_POS_SHORT_NAME_EN;
            string employeeProfileUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeProfile");
            string employeeAvatarUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeAvatar");
            string employeeSubordinates = Common.GetLinkUrl(subordinate.apiLinks, "employeeSubordinates");

            // Every value is passed as an intent extra. The tabIndex and differentEmployee values
            // are strings, and IsVacantManager is a boolean.
            Intent profileActivityIntent = new Intent(this.Context, typeof(Activities.ProfileActivity));

            profileActivityIntent.PutExtra("employeeName", employeeName);
            profileActivityIntent.PutExtra("employeePosition", employeePosition);
            profileActivityIntent.PutExtra("employeeProfileUrl", employeeProfileUrl);
            profileActivityIntent.PutExtra("employeeAvatarUrl", employeeAvatarUrl);
            profileActivityIntent.PutExtra("employeeSubordinates", employeeSubordinates);
            // The subordinates handler builds the same intent with "1" here, and that is the only
            // difference between the two.
            profileActivityIntent.PutExtra("tabIndex", "0");
            profileActivityIntent.PutExtra("differentEmployee", "1");
            profileActivityIntent.PutExtra("IsVacantManager", subordinate.VACANT_MGR_FLAG);

            this.StartActivity(profileActivityIntent);
        }

        /// <summary>
        /// Raised when the subordinates option is clicked.
        /// </summary>
        private void EmployeeSubordinateSubordinates_Click(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return;
            }

            // Same lookup as the profile handler: the expanded row is the one whose button was
            // tapped.
            Subordinate subordinate = subordinates[this.currentSelectedIndex];

            string employeeName = MelvovanApp.IsArabicLocale ? subordinate.EMP_NAME_AR : subordinate.EMP_NAME_EN;
            string employeePosition = MelvovanApp.IsArabicLocale ? subordinate.EMP_POS_SHORT_NAME_AR : subordinate.EMP_POS_SHORT_NAME_EN;
            string employeeProfileUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeProfile");
            string employeeAvatarUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeAvatar");
            string employeeSubordinates = Common.GetLinkUrl(subordinate.apiLinks, "employeeSubordinates");

            Intent profileActivityIntent = new Intent(this.Context, typeof(Activities.ProfileActivity));

            profileActivityIntent.PutExtra("employeeName", employeeName);
            profileActivityIntent.PutExtra("employeePosition", employeePosition);
            profileActivityIntent.PutExtra("employeeProfileUrl", employeeProfileUrl);
            profileActivityIntent.PutExtra("employeeAvatarUrl", employeeAvatarUrl);
            profileActivityIntent.PutExtra("employeeSubordinates", employeeSubordinates);
            // Differs from the profile handler only in this value.
            profileActivityIntent.PutExtra("tabIndex", "1");
            profileActivityIntent.PutExtra("differentEmployee", "1");
            profileActivityIntent.PutExtra("IsVacantManager", subordinate.VACANT_MGR_FLAG);

            this.StartActivity(profileActivityIntent);
        }

        /// <summary>
        /// Raised when the dashboards option is clicked.
        /// </summary>
        private void EmployeeSubordinateDashboards_Click(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return;
            }

            // The subordinate comes from the expanded row, as in the other action handlers.
            Subordinate subordinate = subordinates[this.currentSelectedIndex];

            Intent dashboardsActivityIntent = new Intent(this.Context, typeof(SubordinateDashboardsActivity));

            string subordinateName = MelvovanApp.IsArabicLocale ? subordinate.EMP_NAME_AR : subordinate.EMP_NAME_EN;
            string subordinatePosition = MelvovanApp.IsArabicLocale ? subordinate.EMP_POS_SHORT_NAME_AR : subordinate.EMP_POS_SHORT_NAME_EN;
            string subordinateEmployeeNumber = subordinate.EMPLOYEE_NUMBER;
            string subordinateDashboardsUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeDashboards");
            string subordinateShortProfileUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeShortProfile");
            string subordinateAvatarUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeAvatar");

            // If the localized name is blank, the Arabic name is used when present, otherwise the
            // English one. For example, with an English locale, a blank English name and a present
            // Arabic name, the Arabic name is used.
            if (string.IsNullOrWhiteSpace(subordinateName))
            {
                subordinateName = !string.IsNullOrWhiteSpace(subordinate.EMP_NAME_AR) ? subordinate.EMP_NAME_AR : subordinate.EMP_NAME_EN;
            }

            // The target employee's details are serialized to a JSON string for the extra, rather
            // than placed in several separate extras.
            TargetEmployee employeeInfo = new TargetEmployee()
            {
                TargetEmployeeShortProfileUrl = subordinateShortProfileUrl,
                TargetEmployeeAvatarUrl = subordinateAvatarUrl,
                TargetEmployeeNumber = subordinateEmployeeNumber,
                TargetEmployeeName = subordinateName,
                TargetEmployeePosition = subordinatePosition
            };

            dashboardsActivityIntent.PutExtra("employeeDashboardsUrl", subordinateDashboardsUrl);
            dashboardsActivityIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(employeeInfo));

            this.StartActivity(dashboardsActivityIntent);
        }

        /// <summary>
        /// Raised when the services option is clicked.
        /// </summary>
        private void EmployeeSubordinateServices_Click(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return;
            }

            // Built from the host activity. Unlike the dashboards handler, the name here is taken
            // as is, with no fallback to the other language.
            Intent selfServicesListActivityIntent = new Intent(this.Activity, typeof(SelfServicesListActivity));

            Subordinate subordinate = subordinates[this.currentSelectedIndex];

            string subordinateServicesUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeServices");
            string subordinateShortProfileUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeShortProfile");
            string subordinateAvatarUrl = Common.GetLinkUrl(subordinate.apiLinks, "employeeAvatar");
            string subordinateEmployeeNumber = subordinate.EMPLOYEE_NUMBER;
            string subordinateName = MelvovanApp.IsArabicLocale ? subordinate.EMP_NAME_AR : subordinate.EMP_NAME_EN;
            string subordinatePosition = MelvovanApp.IsArabicLocale ? subordinate.EMP_POS_SHORT_NAME_AR : subordinate.EMP_POS_SHORT_NAME_EN;

            TargetEmployee employeeInfo = new TargetEmployee()
            {
                TargetEmployeeShortProfileUrl = subordinateShortProfileUrl,
                TargetEmployeeAvatarUrl = subordinateAvatarUrl,
                TargetEmployeeNumber = subordinateEmployeeNumber,
                TargetEmployeeName = subordinateName,
                TargetEmployeePosition = subordinatePosition
            };

            // Same TargetEmployee JSON extra as the dashboards handler, but the link is read from
            // "employeeServices".
            selfServicesListActivityIntent.PutExtra("employeeServicesUrl", subordinateServicesUrl);
            selfServicesListActivityIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(employeeInfo));

            this.StartActivity(selfServicesListActivityIntent);
        }

        /// <summary>
        /// Shows the loading progress while fetching the subordinates.
        /// </summary>
        void ShowLoadingProgress()
        {
            // Posted from LoadData when a load starts, so the change runs on the UI thread.
            this.uiEmployeeSubordinatesSwipeRefresh.Refreshing = true;
        }

        /// <summary>
        /// Hides the loading progress.
        /// </summary>
        void HideLoadingProgress()
        {
            // Posted from LoadData's finally block, so it runs after every load, whether it
            // succeeded or failed.
            this.uiEmployeeSubordinatesSwipeRefresh.Refreshing = false;
        }

        #endregion
    }
}
