/*
 * Shows a searchable, paged employee picker as an alert dialog and reports the chosen entry
 * through EmployeeSelected. OnCreate reads the notification ID and action from the arguments.
 * OnCreateDialog then builds the views and wires the adapter, and only after that starts loading
 * page 1. LoadData requests pages of 50 from the notification management service, filtered by the
 * trimmed search text. It disables the search box while a request runs and hides "load more" once
 * a page comes back short. Searching and swipe-refresh reset the adapter to page 1, while "load
 * more" requests the next page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Melvovan.Models.Common;
using Android.Widget;
using Melvovan.AndroidClient.Helpers;
using Android.Util;
using Android.Support.V4.Widget;
using Melvovan.Models.NotificationsManagement;
using Android.Support.V7.Widget;
using static Android.Widget.RadioGroup;
using Android.Content;
using Android.Views.Animations;
using FFImageLoading.Transformations;
using Melvovan.AndroidClient.Activities;
using Android.Graphics;
using Melvovan.AndroidClient.Data;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeesListFragement : DialogFragment
    {
        /// <summary>
        /// Raised after the dialog is dismissed, carrying the tapped entry.
        /// </summary>
        public event EventHandler<DialogListEventArgs<EmployeeListEntry>> EmployeeSelected;

        private AdvancedEditText uiSearchBox;

        private SwipeRefreshLayout uiEmployeesListSwipeRefresh;
        private RecyclerView uiEmployeesList;
        private RecyclerViewAdaptor<EmployeeListEntry> employeesListAdaptor;

        private TextView uiLoadMore;

        /// <summary>
        /// These defaults (-1 and "") are sent to the service when the arguments lack
        /// "notificationID" or "action".
        /// </summary>
        private long notificationID = -1;
        private string action = "";
        /// <summary>
        /// Used as the dialog title text.
        /// </summary>
        private string columnName = "";

        private List<EmployeeListEntry> employeesListData;
        /// <summary>
        /// One-based number of the last page requested. Searching and refreshing set it back to 1,
        /// and "load more" increments it.
        /// </summary>
        private int pageNumber = 1;
        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Arguments must be read here, because OnCreateDialog runs after OnCreate and its
            // first load sends notificationID and action.
            this.ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // PrepareLayout must run before PrepareData, because PrepareData and LoadData use the
            // search box, list, swipe layout and "load more" views found there.
            Dialog dialog = PrepareLayout().Create();
            this.PrepareData();
            return dialog;
        }

        private AlertDialog.Builder PrepareLayout()
        {
            View fragmentView = LayoutInflater.FromContext((Context)this.Activity).Inflate(Resource.Layout.layout_employeeslist_fragment, null, false);

            AlertDialog.Builder alertBuilder = new AlertDialog.Builder((Context)this.Activity);

            View dialogTitleView = Utils.CreateDialogTitle((Context)this.Context, columnName, Resource.Mipmap.s3_assignedtoicon);
            alertBuilder.SetCustomTitle(dialogTitleView);
            alertBuilder.SetView(fragmentView);
            // The handler is empty; the button only closes the dialog.
            alertBuilder.SetNegativeButton(Resource.String.general_Cancel, (s, a) =>
            {

            });

            this.uiSearchBox = fragmentView.FindViewById<AdvancedEditText>(Resource.Id.layoutEmployeesList_SearchBox);
            this.uiEmployeesListSwipeRefresh = fragmentView.FindViewById<SwipeRefreshLayout>(Resource.Id.layoutEmployeesList_SwipeRefresh);
            this.uiEmployeesList = fragmentView.FindViewById<RecyclerView>(Resource.Id.layoutEmployeesList_List);
            this.uiLoadMore = fragmentView.FindViewById<TextView>(Resource.Id.layoutEmployeesList_LoadMore);

            this.uiEmployeesList.SetLayoutManager(new LinearLayoutManager(this.Context));

            this.uiSearchBox.IconClick += UiSearchBox_IconClick;
            this.uiSearchBox.EditorAction += UiSearchBox_EditorAction;

            this.uiEmployeesListSwipeRefresh.Refresh += UiEmployeesListSwipeRefresh_Refresh;

            this.uiLoadMore.Click += UiLoadMore_Click;
            return alertBuilder;

        }

        private void PrepareData()
        {
            // PrepareLayout already sets a layout manager, so this branch only acts if none is
            // present.
            if (this.uiEmployeesList.GetLayoutManager() == null)
            {
                LinearLayoutManager layoutManager = new LinearLayoutManager(this.Context);
                this.uiEmployeesList.SetLayoutManager(layoutManager);
            }

            // A new list is created each time the dialog is built. Item and avatar clicks index
            // this same list by adapter position.
            this.employeesListData = new List<EmployeeListEntry>();

            this.employeesListAdaptor = new RecyclerViewAdaptor<EmployeeListEntry>(this.employeesListData, Resource.Layout.layout_employeeslist_fragment_item);
            this.employeesListAdaptor.CreatingRecyclerViewHolder += EmployeesListAdaptor_CreatingRecyclerViewHolder;
            this.employeesListAdaptor.BindingRecyclerViewHolder += EmployeesListAdaptor_BindingRecyclerViewHolder;
            this.employeesListAdaptor.ItemClick += EmployeesListAdaptor_ItemClick;
            this.uiEmployeesList.SetAdapter(this.employeesListAdaptor);

            // Starts the first request without awaiting it, for page 1 with 50 rows and whatever
            // text the search box holds.
            LoadData(this.pageNumber, 50, this.uiSearchBox.Text.Trim(), SearchOperatorType.Possessive);
        }


        private void ReadArguments()
        {
            // Expects Arguments to be set. A missing key leaves the field at its default.
            if (this.Arguments.ContainsKey("notificationID"))
            {
                this.notificationID = this.Arguments.GetLong("notificationID");
            }

            if (this.Arguments.ContainsKey("action"))
            {
                this.action = this.Arguments.GetString("action");
            }
        }

        /// <summary>
        /// Each call fetches a single page. listData stays null if the call throws, and the finally
        /// block restores the UI in every case.
        /// </summary>
        private async Task LoadData(int pageNumber, int pageSize, string searchExpression, SearchOperatorType searchOperator)
        {
            List<EmployeeListEntry> listData = null;

            try
            {
                // The search box is disabled while the request runs, so the query cannot change
                // mid-load.
                this.uiSearchBox.Enabled = false;

                this.uiLoadMore.Text = this.GetString(Resource.String.general_Loading);
                this.uiLoadMore.Enabled = false;
                this.uiLoadMore.Visibility = ViewStates.Visible;

                this.uiEmployeesListSwipeRefresh.Post(new CustomRunnable(this.ShowLoadingProgress));

                this.employeesListAdaptor.NotifyStartLoading();

                // If no user is cached, the null-conditional passes a null employee number to the
                // service.
                listData = await MelvovanApp.NotificationManagementService.GetEmployeeListAsync(CachedDataObjects.User?.EmployeeNumber, this.notificationID, this.action, searchExpression, searchOperator, pageNumber, pageSize, MelvovanApp.CurrentLanguage);
            }
            catch (OperationCanceledException)
            {
                //No-op
            }
            catch (Exception exc)
            {
                MelvovanApp.HandleException(exc, this.Activity, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Always re-enables the controls and passes listData to the adapter. On
                // cancellation or failure that value is null.
                this.uiEmployeesListSwipeRefresh.Post(new CustomRunnable(this.HideLoadingProgress));

                this.employeesListAdaptor.NotifyEndLoading(listData);

                this.uiSearchBox.Enabled = true;

                this.uiLoadMore.Text = this.GetString(Resource.String.general_LoadMore);
                this.uiLoadMore.Enabled = true;

                // Hides "load more" on a short page. For example, with pageSize 50, a page of 37
                // hides it, while a full page of 50 leaves it visible for the next request.
                if (listData == null || listData.Count == 0 || listData.Count < pageSize)
                {
                    this.uiLoadMore.Visibility = ViewStates.Gone;
                }
            }
        }

        private void ShowLoadingProgress()
        {
            this.uiEmployeesListSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            this.uiEmployeesListSwipeRefresh.Refreshing = false;
        }

        private void UiSearchBox_IconClick(object sender, IconPositionConstants iconLocation)
        {
            // Only a tap on the end-position icon starts a search; other icon positions are
            // ignored.
            if (iconLocation == IconPositionConstants.End)
            {
                this.pageNumber = 1;
                this.employeesListAdaptor.ResetAdaptor();
                LoadData(this.pageNumber, 50, this.uiSearchBox.Text.Trim(), SearchOperatorType.Possessive);
            }
        }

        private void UiSearchBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
            {
                this.pageNumber = 1;
                this.employeesListAdaptor.ResetAdaptor();
                LoadData(this.pageNumber, 50, this.uiSearchBox.Text.Trim(), SearchOperatorType.Possessive);

                // Marking the Search action handled stops default processing of it. Other actions
                // are left unhandled so they behave normally.
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void UiEmployeesListSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // A swipe clears the adapter and reloads from page 1 using the current search text.
            this.employeesListAdaptor.ResetAdaptor();
            this.pageNumber = 1;
            LoadData(this.pageNumber, 50, this.uiSearchBox.Text.Trim(), SearchOperatorType.Possessive);
        }

        private void UiLoadMore_Click(object sender, EventArgs e)
        {
            // Asks for the following page with the same search text. For example, after pages 1
            // and 2 the next request is page 3.
            this.pageNumber++;
            LoadData(this.pageNumber, 50, this.uiSearchBox.Text.Trim(), SearchOperatorType.Possessive);
        }

        private void EmployeesListAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // The binding handler reads these views back by the same five keys.
            viewHolder.ReferencedViews.Add("employeeAvatar", itemView.FindViewById<ImageView>(Resource.Id.employeeListItem_Image));
            viewHolder.ReferencedViews.Add("employeeNumber", itemView.FindViewById<TextView>(Resource.Id.employeeListItem_EmployeeNumber));
            viewHolder.ReferencedViews.Add("employeeName", itemView.FindViewById<TextView>(Resource.Id.employeeListItem_EmployeeName));
            viewHolder.ReferencedViews.Add("employeePosition", itemView.FindViewById<TextView>(Resource.Id.employeeListItem_EmployeePosition));
            viewHolder.ReferencedViews.Add("employeeEmail", itemView.FindViewById<TextView>(Resource.Id.employeeListItem_EmployeeEmail));

            ((ImageView)viewHolder.ReferencedViews["employeeAvatar"]).Click += EmployeeAvatar_Click;
        }

        private void EmployeesListAdaptor_BindingRecyclerViewHolder(object sender, EmployeeListEntry dataItem, RecyclerViewHolder viewHolder)
        {
            ImageView uiEmployeeAvatar = (ImageView)viewHolder.ReferencedViews["employeeAvatar"];
            TextView uiEmployeeNumber = (TextView)viewHolder.ReferencedViews["employeeNumber"];
            TextView uiEmployeeName = (TextView)viewHolder.ReferencedViews["employeeName"];
            TextView uiEmployeePosition = (TextView)viewHolder.ReferencedViews["employeePosition"];
            TextView uiEmployeeEmail = (TextView)viewHolder.ReferencedViews["employeeEmail"];

            // The holder is stored in Tag so EmployeeAvatar_Click can find the row's current
            // position.
            uiEmployeeAvatar.Tag = viewHolder;
            // The avatar is reset to the default before LoadAvatar runs, so a recycled row does
            // not keep its previous employee's image.
            uiEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);

            uiEmployeeNumber.Text = dataItem.EmployeeNumber;
            uiEmployeeName.Text = dataItem.EmployeeName;
            uiEmployeePosition.Text = MelvovanApp.IsArabicLocale ? dataItem.EmployeePositionNameAR : dataItem.EmployeePositionNameEN;
            uiEmployeeEmail.Text = dataItem.EmailAddress;

            // The picture URL comes from the HR service endpoint for this employee number and the
            // current language.
            Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(dataItem.EmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
        }

        private void EmployeesListAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // Looks up the entry in employeesListData at the holder's current adapter position.
            EmployeeListEntry dataObject = this.employeesListData[viewHolder.AdapterPosition];
            // The dialog is dismissed before EmployeeSelected is raised, so listeners run after
            // the picker is closed.
            this.Dismiss();
            this.EmployeeSelected?.Invoke(this, new DialogListEventArgs<EmployeeListEntry>(dataObject));
        }

        private void EmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Recovers the holder from the Tag set at bind time and opens the short profile for
            // that row's employee.
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)((ImageView)sender).Tag;
            EmployeeListEntry dataObject = this.employeesListData[viewHolder.AdapterPosition];

            Utils.ShowEmployeeShortProfile((BaseActivity)this.Activity, dataObject.EmployeeNumber);

        }

    }
}
