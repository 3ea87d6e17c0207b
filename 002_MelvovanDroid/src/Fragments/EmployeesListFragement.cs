/*
 * Presents a searchable, paged employee list inside an AlertDialog and reports the tapped employee
 * through EmployeeSelected. OnCreate reads the request parameters from the arguments.
 * OnCreateDialog then builds the view, wires its handlers, creates the empty backing list with its
 * adapter and requests page 1. Searching by icon or keyboard and pulling to refresh all reset the
 * adapter and go back to page 1. The load-more label asks for the next page of 50 with the same
 * search text. Tapping a row dismisses the dialog and raises the event, while tapping an avatar
 * opens a short profile instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Helpers;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using FFImageLoading.Views;

namespace Melvovan.Droid.Fragments
{
    public class EmployeesListFragement : DialogFragment
    {
        /// <summary>
        /// These query values are sent with every page request; each keeps its default unless the
        /// arguments contain its key.
        /// </summary>
        private long notificationID = -1;
        private string action = "";
        private string columnName = "";
        private string language = "AR";
        private string employeesListUrl = "";
        /// <summary>
        /// Page number for the next request: search and refresh reset it to 1, and load more
        /// increments it.
        /// </summary>
        private int pageNumber = 1;

        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        private AdvancedEditText uiSearchBox;
        private SwipeRefreshLayout uiEmployeesListSwipeRefresh;
        private RecyclerView uiEmployeesList;
        private RecyclerViewAdaptor<EmployeeList> employeesListAdaptor;
        private TextView uiLoadMore;

        /// <summary>
        /// Backing list handed to the adapter. Row and avatar clicks index it by adapter position,
        /// so it has to stay in step with the rows the adapter shows.
        /// </summary>
        private List<EmployeeList> employeesListData;

        public event EventHandler<DialogListEventArgs<EmployeeList>> EmployeeSelected;

        //------------------------------------
        // This event is triggered when the fragment
        // is created.
        //------------------------------------
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // PrepareLayout runs before PrepareData because PrepareData uses uiEmployeesList and
            // uiSearchBox, which PrepareLayout assigns.
            AlertDialog dialog = ClientTheme.RegisterDialog(PrepareLayout(), false);

            PrepareData();

            return dialog;
        }

        //------------------------------------
        // This method is used to prepare the fragment
        // layout.
        //------------------------------------
        private AlertDialog.Builder PrepareLayout()
        {
            var mainView = ClientTheme.InflateThemedContent(Activity, Resource.Layout.frmEmployeesListDialog, null, false);
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            var customTitle = Utils.CreateDialogTitle(Context, columnName, Resource.Mipmap.people);
            builder.SetCustomTitle(customTitle);

            builder.SetView(mainView);
            // Cancel needs no extra action; an AlertDialog button closes the dialog on its own.
            builder.SetNegativeButton(Resource.String.str_cancel, delegate
            {
                //Its not important..wont use it
            });

            uiSearchBox = mainView.FindViewById<AdvancedEditText>(Resource.Id.uiSearchBox);
            uiEmployeesListSwipeRefresh = mainView.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeesListSwipeRefresh);
            uiEmployeesList = mainView.FindViewById<RecyclerView>(Resource.Id.uiEmployeesList);
            uiLoadMore = mainView.FindViewById<TextView>(Resource.Id.uiLoadMore);
            // The layout manager is set here, so the null check in PrepareData does not fire on
            // this path.
            uiEmployeesList.SetLayoutManager(new LinearLayoutManager(Context));

            uiSearchBox.IconClick += UiSearchBox_IconClick;
            uiSearchBox.EditorAction += UiSearchBox_EditorAction;
            uiEmployeesListSwipeRefresh.Refresh += UiEmployeesListSwipeRefresh_Refresh;
            uiLoadMore.Click += UiLoadMore_Click;

            return builder;
        }

        private void PrepareData()
        {
            if (uiEmployeesList.GetLayoutManager() == null)
            {
                var linearLayoutManager = new LinearLayoutManager(this.Context);
                uiEmployeesList.SetLayoutManager(linearLayoutManager);
            }

            // A fresh empty list and adapter are made each time the dialog is created; later pages
            // reach the adapter through NotifyEndLoading.
            employeesListData = new List<EmployeeList>();
            employeesListAdaptor = new RecyclerViewAdaptor<EmployeeList>(employeesListData, Resource.Layout.frmEmployeesListDialogItem);
            employeesListAdaptor.CreatingRecyclerViewHolder += EmployeesListAdaptor_CreatingRecyclerViewHolder; ;
            employeesListAdaptor.BindingRecyclerViewHolder += EmployeesListAdaptor_BindingRecyclerViewHolder; ;
            employeesListAdaptor.ItemClick += EmployeesListAdaptor_ItemClick;
            uiEmployeesList.SetAdapter(employeesListAdaptor);
            // First request: page 1, 50 rows, the trimmed search box text, matched with Contains.
            // It is not awaited, so the dialog is returned while loading continues.
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        //------------------------------------
        // This method is used to read arguments.
        //------------------------------------
        private void ReadArguments()
        {
            if (Arguments.ContainsKey("notificationID"))
            {
                notificationID = Arguments.GetLong("notificationID");
            }

            if (Arguments.ContainsKey("action"))
            {
                action = Arguments.GetString("action");
            }

            if (Arguments.ContainsKey("language"))
            {
                language = Arguments.GetString("language");
            }

            if (Arguments.ContainsKey("employeesListUrl"))
            {
                employeesListUrl = Arguments.GetString("employeesListUrl");
            }
        }

        //------------------------------------
        // This method is used to add a load items
        // on to the itemCollection
        //------------------------------------
        private async Task LoadData(int pageNumber, int pageSize, string searchExpression, SearchOperatorType searchOperator)
        {
            // Stays null when the request fails or is cancelled; NotifyEndLoading then receives
            // null, and the load-more label is hidden below.
            List<EmployeeList> listData = null;
            // With a blank URL nothing happens: no spinner, no adapter notification, and the
            // controls keep their current state.
            if (!string.IsNullOrWhiteSpace(employeesListUrl))
            {
                try
                {
                    // Search and load more are disabled while the request runs, so they cannot
                    // start another one before it finishes.
                    uiSearchBox.Enabled = false;
                    uiLoadMore.Text = GetString(Resource.String.str_loadingMore);
                    uiLoadMore.Enabled = false;
                    uiLoadMore.Visibility = ViewStates.Visible;

                    uiEmployeesListSwipeRefresh.Post(new CustomRunnable(() => ShowLoadingProgress()));

                    // Paired with NotifyEndLoading in the finally block, which runs whether the
                    // request succeeds, fails or is cancelled.
                    employeesListAdaptor.NotifyStartLoading();

                    //Load new items
                    listData = await EmployeeSelfServiceDataService.GetEmployeesList(employeesListUrl, notificationID, action, language, pageSize, pageNumber, searchExpression, searchOperator);
                }
                catch (System.OperationCanceledException)
                {
                    //The operation was cancelled
                    return;
                }
                catch (Exception exc)
                {
                    MelvovanApp.HandleException(exc, Activity, AlertDisplayMode.Dialog);
                }
                finally
                {
                    // The finally block also runs after the return in the cancellation catch, so
                    // the controls are re-enabled after a cancelled request too.
                    uiEmployeesListSwipeRefresh.Post(new CustomRunnable(() => HideLoadingProgress()));

                    employeesListAdaptor.NotifyEndLoading(listData);

                    uiSearchBox.Enabled = true;
                    uiLoadMore.Text = GetString(Resource.String.str_loadMore);
                    uiLoadMore.Enabled = true;
                    // A short page means there is no more data. Asking for 50 and getting 37 hides
                    // the label, while exactly 50 keeps it visible for the next page. A null
                    // result, from an error or a cancellation, also hides it.
                    if (listData == null || listData.Count == 0 || listData.Count < pageSize) uiLoadMore.Visibility = ViewStates.Gone;
                }
            }
        }

        //------------------------------------
        // This method is used to show the loading progress.
        //------------------------------------
        private void ShowLoadingProgress()
        {
            uiEmployeesListSwipeRefresh.Refreshing = true;
        }

        //------------------------------------
        // This method is used to hide the loading progress.
        //------------------------------------
        private void HideLoadingProgress()
        {
            uiEmployeesListSwipeRefresh.Refreshing = false;
        }

        //------------------------------------
        // This event is triggered when an icon
        // of the uiSearchBox is clicked.
        //------------------------------------
        private void UiSearchBox_IconClick(object sender, IconPositionConstants iconLocation)
        {
            //The user pressed the search icon..Start search with current search expression
            if (iconLocation == IconPositionConstants.End)
            {
                //Reset the employees list
                pageNumber = 1;
                // Only the end icon starts a search; taps on an icon in any other position are
                // ignored. The adapter is reset and pageNumber set back to 1 before the request,
                // so results start from the first page.
                employeesListAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
            }
        }

        //------------------------------------
        // This event is triggered when uiSearchBox_EditorAction
        // is triggered by the uiSearchBox.
        //------------------------------------
        private void UiSearchBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            //User pressed the enter key
            if (e.ActionId == ImeAction.Search)
            {
                //Reset the employees list
                pageNumber = 1;
                employeesListAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
                // The event is marked handled only for the Search action; other editor actions are
                // left to the default handling.
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        //------------------------------------
        // This event is triggered when 
        // uiEmployeesListSwipeRefresh is refreshed,
        // i.e when the user releases his finger from the list.
        //------------------------------------
        private void UiEmployeesListSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            //The user pulled to refresh, so reset the adaptor
            employeesListAdaptor.ResetAdaptor();
            // Same reset-then-load order as the search handlers, again with page 1 and 50 rows.
            pageNumber = 1;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        private void UiLoadMore_Click(object sender, EventArgs e)
        {
            // Incremented before the request, so the first load-more click asks for page 2. The
            // search text is read and trimmed again from the box, so any edit made since the last
            // search is included.
            pageNumber++;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        private void EmployeesListAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // The bind handler reads these keys back. The avatar click handler is attached here,
            // once per holder, rather than on every bind, so recycled holders do not collect
            // duplicate handlers.
            viewHolder.ReferencedViews.Add("employeeAvatar", itemView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeeAvatar));
            viewHolder.ReferencedViews.Add("employeeNumber", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeNumber));
            viewHolder.ReferencedViews.Add("employeeName", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeName));
            viewHolder.ReferencedViews.Add("employeePosition", itemView.FindViewById<TextView>(Resource.Id.uiEmployeePosition));
            viewHolder.ReferencedViews.Add("employeeEmail", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeEmail));

            ((ImageViewAsync)viewHolder.ReferencedViews["employeeAvatar"]).Click += EmployeeAvatar_Click;
        }

        private void EmployeesListAdaptor_BindingRecyclerViewHolder(object sender, EmployeeList dataItem, RecyclerViewHolder viewHolder)
        {
            ImageViewAsync uiEmployeeAvatar = (ImageViewAsync)viewHolder.ReferencedViews["employeeAvatar"];
            TextView uiEmployeeNumber = (TextView)viewHolder.ReferencedViews["employeeNumber"];
            TextView uiEmployeeName = (TextView)viewHolder.ReferencedViews["employeeName"];
            TextView uiEmployeePosition = (TextView)viewHolder.ReferencedViews["employeePosition"];
            TextView uiEmployeeEmail = (TextView)viewHolder.ReferencedViews["employeeEmail"];
            // The holder is stored in the avatar's Tag so EmployeeAvatar_Click can find the row's
            // position from the clicked view.
            uiEmployeeAvatar.Tag = viewHolder;

            // The default image is set first, so a recycled row does not keep a previous
            // employee's picture before LoadAvatar is asked for this one.
            uiEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);

            uiEmployeeNumber.Text = dataItem.EMP_NO;
            uiEmployeeName.Text = dataItem.EMP_NAME;
            uiEmployeePosition.Text = (MelvovanApp.IsArabicLocale ? dataItem.EMPLOYEE_POSITION_AR : dataItem.EMPLOYEE_POSITION_EN);
            uiEmployeeEmail.Text = dataItem.EMAIL_ADDRESS;

            string employeeImageUrl = "";
            // The link lookup is skipped when apiLinks is null, and LoadAvatar is then called with
            // an empty URL.
            if (dataItem != null && dataItem.apiLinks != null) employeeImageUrl = Common.GetLinkUrl(dataItem.apiLinks, "employeeAvatar");
            Graphics.LoadAvatar(employeeImageUrl, uiEmployeeAvatar, AvatarSizeConstants.Small, true);
        }

        private void EmployeesListAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // The employee is taken from the backing list by position; listeners are notified only
            // after the dialog has been dismissed.
            var employee = employeesListData[viewHolder.AdapterPosition];
            Dismiss();
            EmployeeSelected?.Invoke(this, new DialogListEventArgs<EmployeeList>(employee));
        }

        private void EmployeeAvatar_Click(object sender, EventArgs e)
        {
            var sourceViewHolder = (RecyclerViewHolder)((View)sender).Tag;
            // Uses the same position lookup as row clicks and depends on the Tag set during
            // binding.
            var employee = employeesListData[sourceViewHolder.AdapterPosition];

            string employeeShortProfileUrl = Common.GetLinkUrl(employee.apiLinks, "employeeShortProfile");
            string employeeAvatarUrl = Common.GetLinkUrl(employee.apiLinks, "employeeAvatar");

            // Casting Activity to BaseActivity throws InvalidCastException if the host activity is
            // of another type.
            Utils.ShowEmployeeShortProfile((BaseActivity)Activity, employeeShortProfileUrl, employeeAvatarUrl);
        }
    }
}
