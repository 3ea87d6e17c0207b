/*
 * Shows a vertical list of learning announcements fetched from a URL that arrives in the fragment
 * arguments under "employeeLearningAnnouncementsUrl". Once the view exists, the swipe-refresh and
 * recycler views are looked up and a load starts, and pulling to refresh runs the same load again.
 * Each load shows the refresh spinner, replaces the stored list and rebuilds the adapter from it.
 * Whether the load succeeds or fails, it then hides the spinner and raises
 * EmployeeLearningAnnouncementsLoaded. Rows show the Arabic or US title and body depending on
 * MelvovanApp.IsArabicLocale.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;        //This is required for the SwipeRefresh
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;

namespace Melvovan.Droid.Fragments
{
    public class EmployeeLearningAnnouncementsFragement : Android.Support.V4.App.Fragment
    {
        private SwipeRefreshLayout uiLearningAnnouncementsSwipeRefresh;
        private RecyclerView uiLearningAnnouncementsList;

        /// <summary>
        /// Rebuilt on every successful load; ShowEmployeeLearningAnnouncements unhooks the previous
        /// instance before replacing it.
        /// </summary>
        private RecyclerViewAdaptor<LearningAnnouncement> learningAnnouncementsAdaptor;

        /// <summary>
        /// Set to null at the start of each load and replaced only when the service call returns,
        /// so it is null after a blank URL or a fetch that threw.
        /// </summary>
        private List<LearningAnnouncement> employeeLearningAnnouncements;

        /// <summary>
        /// Returns the number of loaded announcements, or 0 when the list is null or empty. For
        /// example, it reads 0 after a fetch that threw, because the list was cleared before the
        /// request was made.
        /// </summary>
        public int SubordinatesCount
        {
            get
            {
                if (employeeLearningAnnouncements == null || employeeLearningAnnouncements.Count <= 0)
                {
                    return 0;
                }
                else
                {
                    return employeeLearningAnnouncements.Count;
                }
            }
        }

        /// <summary>
        /// Raised from LoadData's finally block, so listeners hear about failed loads as well as
        /// successful ones and can read SubordinatesCount afterwards.
        /// </summary>
        public event EventHandler EmployeeLearningAnnouncementsLoaded;

        private string employeeLearningAnnouncementsUrl = "";

        private int currentSelectedIndex = -1;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        //-----------------------------------------------
        // Called to have the fragment instantiate
        // its user interface view.
        //-----------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.frmEmployeeLearningAnnouncements, container, false);
        }

        //-----------------------------------------------
        // Called once the fragment has been created
        // in order for you to interact with the user interface.
        //-----------------------------------------------
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout has to run first, because LoadData uses
            // uiLearningAnnouncementsSwipeRefresh straight away. LoadData is not awaited, so
            // OnViewCreated returns while the fetch is still running.
            PrepareLayout();
            LoadData();
        }

        //-----------------------------------------------
        // This method is used to prepare the layout
        //-----------------------------------------------
        private void PrepareLayout()
        {
            uiLearningAnnouncementsSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiLearningAnnouncementsSwipeRefresh);
            uiLearningAnnouncementsList = View.FindViewById<RecyclerView>(Resource.Id.uiLearningAnnouncementsList);

            // Besides OnViewCreated, pull-to-refresh is the only trigger for a reload.
            uiLearningAnnouncementsSwipeRefresh.Refresh += UiLearningAnnouncementsSwipeRefresh_Refresh;
        }

        //-----------------------------------------------
        // This method is used to load data from the data source.
        //-----------------------------------------------
        public async Task LoadData()
        {
            try
            {
                // The spinner is switched through Post, which queues the change on the view's
                // message queue instead of setting it directly.
                uiLearningAnnouncementsSwipeRefresh.Post(new CustomRunnable(() => ShowLoadingProgress()));

                // If the fetch throws, the display step below is skipped and the recycler view
                // keeps whatever adapter it already had.
                await LoadEmployeeLearningAnnouncements();
                ShowEmployeeLearningAnnouncements();
            }
            catch (Exception exc)
            {
                MelvovanApp.HandleException(exc, Context, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs on success and failure alike, so the spinner is switched off once the load
                // ends either way.
                uiLearningAnnouncementsSwipeRefresh.Post(new CustomRunnable(() => HideLoadingProgress()));

                EmployeeLearningAnnouncementsLoaded?.Invoke(this, new System.EventArgs());
            }
        }

        //-----------------------------------------------
        // This method is used to show the loading progress.
        //-----------------------------------------------
        private void ShowLoadingProgress()
        {
            uiLearningAnnouncementsSwipeRefresh.Refreshing = true;
        }

        //-----------------------------------------------
        // This method is used hide the loading progress.
        //-----------------------------------------------
        private void HideLoadingProgress()
        {
            uiLearningAnnouncementsSwipeRefresh.Refreshing = false;
        }

        //-----------------------------------------------
        // This method is used to load the data.
        //-----------------------------------------------
        private async Task LoadEmployeeLearningAnnouncements()
        {
            // Read again on every load rather than once, so each refresh uses whatever URL the
            // arguments hold at that moment.
            employeeLearningAnnouncementsUrl = Arguments.GetString("employeeLearningAnnouncementsUrl");
            // Cleared before the request so a blank URL or a thrown exception leaves no stale list
            // behind for SubordinatesCount.
            employeeLearningAnnouncements = null;
            if (!string.IsNullOrWhiteSpace(employeeLearningAnnouncementsUrl)) employeeLearningAnnouncements = await EmployeeLearningDataService.GetEmployeeLearningAnnouncementsAsync(employeeLearningAnnouncementsUrl);
        }

        //-----------------------------------------------
        // This method is used to show the data.
        //-----------------------------------------------
        private void ShowEmployeeLearningAnnouncements()
        {
            // The layout manager is created only on the first display; later reloads reuse it.
            if (uiLearningAnnouncementsList.GetLayoutManager() == null)
            {
                var linearLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
                uiLearningAnnouncementsList.SetLayoutManager(linearLayoutManager);
            }

            // Handlers are detached before the old adapter is dropped, so the discarded instance
            // keeps no references back into this fragment's methods.
            if (learningAnnouncementsAdaptor != null)
            {
                learningAnnouncementsAdaptor.CreatingRecyclerViewHolder -= LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder;
                learningAnnouncementsAdaptor.BindingRecyclerViewHolder -= LearningAnnouncementsAdaptor_BindingRecyclerViewHolder;
                learningAnnouncementsAdaptor = null;
            }
            // A new adapter is built and attached only when the service returned a list.
            if (employeeLearningAnnouncements != null)
            {
                learningAnnouncementsAdaptor = new RecyclerViewAdaptor<LearningAnnouncement>(employeeLearningAnnouncements, Resource.Layout.frmEmployeeLearningAnnouncementsItem);
                learningAnnouncementsAdaptor.CreatingRecyclerViewHolder += LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder;
                learningAnnouncementsAdaptor.BindingRecyclerViewHolder += LearningAnnouncementsAdaptor_BindingRecyclerViewHolder;
                uiLearningAnnouncementsList.SetAdapter(learningAnnouncementsAdaptor);
            }
        }

        //-----------------------------------------------
        // This event is triggered when uiLearningAnnouncementsSwipeRefresh
        // is requested to be refreshed.
        //-----------------------------------------------
        private void UiLearningAnnouncementsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        //-----------------------------------------------
        // This event is triggered when CreatingRecyclerViewHolder
        // is requested by learningAnnouncementsAdaptor.
        //-----------------------------------------------
        private void LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // The bind handler reads these same keys back, so both methods must use identical
            // strings.
            viewHolder.ReferencedViews.Add("announcementTitle", itemView.FindViewById<TextView>(Resource.Id.uiAnnouncementTitle));
            viewHolder.ReferencedViews.Add("announcementBody", itemView.FindViewById<TextView>(Resource.Id.uiAnnouncementBody));
        }

        //-----------------------------------------------
        // This event is triggered when BindingRecyclerViewHolder
        // is requested by learningAnnouncementsAdaptor.
        //-----------------------------------------------
        private void LearningAnnouncementsAdaptor_BindingRecyclerViewHolder(object sender, LearningAnnouncement dataItem, RecyclerViewHolder viewHolder)
        {
            TextView uiAnnouncementTitle = (TextView)viewHolder.ReferencedViews["announcementTitle"];
            TextView uiAnnouncementBody = (TextView)viewHolder.ReferencedViews["announcementBody"];

            // The locale is checked on every bind, so each row follows IsArabicLocale at the
            // moment it is bound.
            uiAnnouncementTitle.Text = (MelvovanApp.IsArabicLocale ? dataItem.ANNOUNCEMENT_TITLE_AR : dataItem.ANNOUNCEMENT_TITLE_US);
            uiAnnouncementBody.Text = (MelvovanApp.IsArabicLocale ? dataItem.ANNOUNCEMENT_BODY_AR : dataItem.ANNOUNCEMENT_BODY_US);
        }
    }
}
