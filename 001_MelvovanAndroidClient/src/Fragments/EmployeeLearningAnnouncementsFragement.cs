/*
 * Shows a refreshable list of learning announcements in a fragment. After the view is inflated,
 * OnViewCreated runs PrepareLayout and then LoadData. LoadData reads the announcements URL from
 * the arguments, rebuilds the RecyclerView adapter from employeeLearningAnnouncements, and raises
 * EmployeeLearningAnnouncementsLoaded whether or not loading succeeded. The swipe gesture runs the
 * same LoadData path again. Row views are cached in each holder under string keys at creation time
 * and filled with Arabic or English text at bind time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Melvovan.AndroidClient.Helpers;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Melvovan.Models.LearningManagement;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeeLearningAnnouncementsFragement : Fragment
    {
        public event EventHandler EmployeeLearningAnnouncementsLoaded;

        /// <summary>
        /// Overwritten from the "employeeLearningAnnouncementsUrl" argument on every load, so the
        /// empty default only holds before the first LoadData.
        /// </summary>
        private string employeeLearningAnnouncementsUrl = "";
        private int currentSelectedIndex = -1;

        private SwipeRefreshLayout uiLearningAnnouncementsSwipeRefresh;
        private RecyclerView uiLearningAnnouncementsList;
        private RecyclerViewAdaptor<LearningAnnouncement> learningAnnouncementsAdaptor;
        /// <summary>
        /// Stays null until a load assigns it. SubordinatesCount and
        /// ShowEmployeeLearningAnnouncements both read it.
        /// </summary>
        private List<LearningAnnouncement> employeeLearningAnnouncements;

        /// <summary>
        /// Returns 0 when the list is null or empty, and otherwise its Count.
        /// </summary>
        public int SubordinatesCount
        {
            get
            {
                if (employeeLearningAnnouncements == null || employeeLearningAnnouncements.Count <= 0)
                    return 0;

                return employeeLearningAnnouncements.Count;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View fragmentView = inflater.Inflate(Resource.Layout.layout_mylearningannouncements_fragment, container, false);
            return fragmentView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout has to run first because LoadData posts to the swipe layout that
            // PrepareLayout looks up. Both need this.View, which exists only after OnCreateView
            // has returned.
            PrepareLayout();
            LoadData();
        }

        private void PrepareLayout()
        {
            uiLearningAnnouncementsSwipeRefresh = this.View.FindViewById<SwipeRefreshLayout>(Resource.Id.layoutLearningAnnouncements_SwipeRefresh);
            uiLearningAnnouncementsList = this.View.FindViewById<RecyclerView>(Resource.Id.layoutLearningAnnouncements_List);

            uiLearningAnnouncementsSwipeRefresh.Refresh += UiLearningAnnouncementsSwipeRefresh_Refresh;
            uiLearningAnnouncementsSwipeRefresh.SetColorSchemeResources(Resource.Color.sys_colorPrimary);
        }

        public async Task LoadData()
        {
            try
            {
                // Posting queues the spinner change on the swipe layout's message queue instead of
                // setting Refreshing immediately.
                this.uiLearningAnnouncementsSwipeRefresh.Post(new CustomRunnable(this.ShowLoadingProgress));

                await this.LoadEmployeeLearningAnnouncements();
                this.ShowEmployeeLearningAnnouncements();
            }
            catch (Exception exc)
            {
                MelvovanApp.HandleException(exc, this.Context, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs on success and on failure, so the spinner is always cleared and listeners
                // always hear that loading finished, even when an exception was shown in a dialog.
                this.uiLearningAnnouncementsSwipeRefresh.Post(new CustomRunnable(this.HideLoadingProgress));

                this.EmployeeLearningAnnouncementsLoaded?.Invoke(this, new EventArgs());
            }
        }

        private void ShowLoadingProgress()
        {
            this.uiLearningAnnouncementsSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            this.uiLearningAnnouncementsSwipeRefresh.Refreshing = false;
        }

        private async Task LoadEmployeeLearningAnnouncements()
        {
            // Arguments must be set and hold this key; GetString yields null when the key is
            // missing.
            employeeLearningAnnouncementsUrl = Arguments.GetString("employeeLearningAnnouncementsUrl");
            this.employeeLearningAnnouncements = null;
        }

        private void ShowEmployeeLearningAnnouncements()
        {
            if (this.uiLearningAnnouncementsList.GetLayoutManager() == null)
            {
                LinearLayoutManager layoutManager = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
                this.uiLearningAnnouncementsList.SetLayoutManager(layoutManager);
            }

            // The old adapter's handlers are detached before the adapter is dropped, so it stops
            // calling back into this fragment.
            if (learningAnnouncementsAdaptor != null)
            {
                learningAnnouncementsAdaptor.CreatingRecyclerViewHolder -= LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder;
                learningAnnouncementsAdaptor.BindingRecyclerViewHolder -= LearningAnnouncementsAdaptor_BindingRecyclerViewHolder;

                learningAnnouncementsAdaptor = null;
            }

            // When the list is null, no new adapter is created and SetAdapter is not called.
            if (this.employeeLearningAnnouncements != null)
            {
                learningAnnouncementsAdaptor = new RecyclerViewAdaptor<LearningAnnouncement>(this.employeeLearningAnnouncements, Resource.Layout.layout_mylearningannouncements_fragment_item);
                learningAnnouncementsAdaptor.CreatingRecyclerViewHolder += LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder;
                learningAnnouncementsAdaptor.BindingRecyclerViewHolder += LearningAnnouncementsAdaptor_BindingRecyclerViewHolder;

                this.uiLearningAnnouncementsList.SetAdapter(learningAnnouncementsAdaptor);
            }
        }

        /// <summary>
        /// LoadData is started without being awaited. Its exceptions are caught and shown inside
        /// LoadData itself.
        /// </summary>
        private void UiLearningAnnouncementsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            this.LoadData();
        }

        private void LearningAnnouncementsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // These keys must match the ones the binding handler reads back. Add is called once
            // per new holder.
            viewHolder.ReferencedViews.Add("announcementTitle", itemView.FindViewById<TextView>(Resource.Id.announcementItem_Title));
            viewHolder.ReferencedViews.Add("announcementBody", itemView.FindViewById<TextView>(Resource.Id.announcementItem_Body));
        }

        private void LearningAnnouncementsAdaptor_BindingRecyclerViewHolder(object sender, LearningAnnouncement dataItem, RecyclerViewHolder viewHolder)
        {
            TextView uiAnnouncementTitle = (TextView)viewHolder.ReferencedViews["announcementTitle"];
            TextView uiAnnouncementBody = (TextView)viewHolder.ReferencedViews["announcementBody"];
            
            // The locale decides both fields, so a row shows either the AR pair or the EN pair,
            // never a mix.
            uiAnnouncementTitle.Text = MelvovanApp.IsArabicLocale ? dataItem.AnnouncementTitleAR : dataItem.AnnouncementTitleEN; 
            uiAnnouncementBody.Text = MelvovanApp.IsArabicLocale ? dataItem.AnnouncementBodyAR : dataItem.AnnouncementBodyEN; 
        }
    }
}
