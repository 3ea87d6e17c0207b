/*
 * A dialog that lets the user pick one entry from a server-supplied list of values for a
 * self-service request field, with search, pull-to-refresh and pages of 50. OnCreate reads the
 * arguments (employee, service, field, context value and JSON request fields). OnCreateDialog
 * builds the views and then PrepareData wires the adapter and loads page 1. Every search, refresh
 * or load-more goes through LoadData, which locks the controls, fetches one page and hands it to
 * the adapter. Page 1 gets a blank entry at the top, shown as a remove option. Tapping a row
 * dismisses the dialog and raises ListOfValuesSelected with that entry.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.SelfService;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.Fragments
{
    public class ListOfValuesFragement : DialogFragment
    {
        string employeeNumber = "";
        string serviceID = "";
        private string fieldCode = "";
        private string fieldName = "";
        /// <summary>
        /// Request field values sent with every list query; they come from the "requestFields" JSON
        /// argument.
        /// </summary>
        private Dictionary<string, RequestField> parameters = new Dictionary<string, RequestField>();
        string contextFieldValue = "";
        /// <summary>
        /// Page most recently requested; search and refresh reset it to 1, and load-more increments
        /// it.
        /// </summary>
        private int pageNumber = 1;

        private AdvancedEditText uiSearchBox;
        private SwipeRefreshLayout uiListOfValuesSwipeRefresh;
        private RecyclerView uiListOfValues;
        private RecyclerViewAdaptor<ListOfValuesEntry> listOfValuesAdaptor;
        private TextView uiLoadMore;

        /// <summary>
        /// ItemClick reads entries from this list by adapter position, so it has to be the list the
        /// adapter displays.
        /// </summary>
        private List<ListOfValuesEntry> listOfValuesData;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Runs before OnCreateDialog in the fragment lifecycle, so fieldName is ready for the
            // dialog title.
            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Create runs before PrepareData because PrepareData uses the views that PrepareLayout
            // assigns.
            var dialog = PrepareLayout().Create();
            PrepareData();
            return dialog;
        }

        private AlertDialog.Builder PrepareLayout()
        {
            View dialogView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.dialog_list_of_values, null);

            AlertDialog.Builder alertBuilder = new AlertDialog.Builder(Activity);
            View titleView = Utils.CreateDialogTitle(Context, fieldName, Resource.Drawable.ic_lov_lg);
            alertBuilder.SetCustomTitle(titleView);
            alertBuilder.SetView(dialogView);
            // The empty handler only gives a Cancel button; the alert dialog closes itself when
            // the button is pressed.
            alertBuilder.SetNegativeButton(Resource.String.global_cancel, (s, a) => { });

            uiSearchBox = dialogView.FindViewById<AdvancedEditText>(Resource.Id.searchBox);
            uiListOfValuesSwipeRefresh = dialogView.FindViewById<SwipeRefreshLayout>(Resource.Id.listOfValuesSwipeRefresh);
            uiListOfValues = dialogView.FindViewById<RecyclerView>(Resource.Id.list_of_values);
            uiLoadMore = dialogView.FindViewById<TextView>(Resource.Id.loadMore);

            uiListOfValues.SetLayoutManager(new LinearLayoutManager(Context));

            uiSearchBox.IconClick += UiSearchBox_IconClick;
            uiSearchBox.EditorAction += UiSearchBox_EditorAction;
            uiListOfValuesSwipeRefresh.Refresh += UiListOfValuesSwipeRefresh_Refresh;
            uiLoadMore.Click += UiLoadMore_Click;

            return alertBuilder;
        }

        private void ReadArguments()
        {
            employeeNumber = Arguments.GetString("employeeNumber", "");
            serviceID = Arguments.GetString("serviceID", "");
            fieldCode = Arguments.GetString("fieldCode", "");
            fieldName = Arguments.GetString("fieldName", "");
            contextFieldValue = Arguments.GetString("contextFieldValue", "");
            // The "{}" default yields an empty dictionary when no request fields were passed.
            parameters = Arguments.GetString("requestFields", "{}").DeserializeObjectJson<Dictionary<string, RequestField>>();
        }
        private void PrepareData()
        {
            // PrepareLayout has already set a manager, so this branch only acts if that did not
            // happen.
            if (uiListOfValues.GetLayoutManager() == null)
            {
                var layoutManager = new LinearLayoutManager(Context);
                uiListOfValues.SetLayoutManager(layoutManager);
            }
            listOfValuesData = new List<ListOfValuesEntry>();
            listOfValuesAdaptor = new RecyclerViewAdaptor<ListOfValuesEntry>(listOfValuesData, Resource.Layout.list_item_lov);
            listOfValuesAdaptor.CreatingRecyclerViewHolder += ListOfValuesAdaptor_CreatingRecyclerViewHolder;
            listOfValuesAdaptor.BindingRecyclerViewHolder += ListOfValuesAdaptor_BindingRecyclerViewHolder;
            listOfValuesAdaptor.ItemClick += ListOfValuesAdaptor_ItemClick;
            uiListOfValues.SetAdapter(listOfValuesAdaptor);

            // The first load uses whatever the search box holds, trimmed, with a StartsWith match.
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.StartsWith);
        }
        /// <summary>
        /// Callers don't await this, so overlapping loads are kept down by disabling the search box
        /// and load-more button until the finally block turns them back on.
        /// </summary>
        private async Task LoadData(int pageNumber, int pageSize, string searchExpression, SearchOperatorType searchOperator)
        {
            List<ListOfValuesEntry> listData = null;
            try
            {
                uiSearchBox.Enabled = false;
                uiLoadMore.Text = GetString(Resource.String.global_loading);
                uiLoadMore.Enabled = false;
                uiLoadMore.Visibility = ViewStates.Visible;
                // The refresh indicator change is posted to the view's queue rather than set
                // directly.
                uiListOfValuesSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));
                listOfValuesAdaptor.NotifyStartLoading();

                listData = await MelvovanApp.SelfServiceManagementService.SyncSelfServiceRequestFieldAsync(employeeNumber, serviceID, fieldCode, parameters, searchExpression, searchOperator, pageNumber, pageSize, contextFieldValue, MelvovanApp.CurrentLanguage);

                // Only page 1 gets the blank entry, so it appears once at the top and lets the
                // user clear the field.
                if (listData != null && pageNumber == 1)
                {
                    listData.Insert(0, new ListOfValuesEntry());
                }
            }
            catch (OperationCanceledException)
            {
                // the operation has been canceled by the user
            }
            catch (Exception ex)
            {
                // Any other failure goes to the app's exception handler with the host activity;
                // listData stays null.
                MelvovanApp.HandleException(ex, Activity);
            }
            finally
            {
                uiListOfValuesSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                // The adapter receives null when the request failed or was canceled.
                listOfValuesAdaptor.NotifyEndLoading(listData);

                uiSearchBox.Enabled = true;
                uiLoadMore.Text = GetString(Resource.String.global_load_more);
                uiLoadMore.Enabled = true;
                // A page shorter than pageSize is treated as the last one. For example, page 1
                // with 30 server rows plus the blank entry is 31 < 50, so load-more hides; 50 rows
                // plus the blank is 51 and keeps it visible.
                if (listData == null || listData.Count == 0 || listData.Count < pageSize)
                {
                    uiLoadMore.Visibility = ViewStates.Gone;
                }
            }
        }

        private void ShowLoadingProgress()
        {
            uiListOfValuesSwipeRefresh.Refreshing = true;
        }
        private void HideLoadingProgress()
        {
            uiListOfValuesSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Only a tap on the end icon searches; it restarts from page 1 on an emptied adapter.
        /// </summary>
        private void UiSearchBox_IconClick(object sender, IconPositionConstants iconLocation)
        {
            if (iconLocation == IconPositionConstants.End)
            {
                pageNumber = 1;
                listOfValuesAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.StartsWith);
            }
        }
        /// <summary>
        /// Only the IME search action starts a search; other actions stay unhandled so the default
        /// behaviour still applies.
        /// </summary>
        private void UiSearchBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
            {
                pageNumber = 1;
                listOfValuesAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.StartsWith);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        private void UiListOfValuesSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            listOfValuesAdaptor.ResetAdaptor();
            pageNumber = 1;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.StartsWith);
        }
        private void UiLoadMore_Click(object sender, EventArgs e)
        {
            // Requests the next page with the current search text and keeps the rows already
            // shown.
            pageNumber++;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.StartsWith);
        }

        /// <summary>
        /// Stores the two row text views under keys that the binding handler reads back, so the
        /// keys must match in both places.
        /// </summary>
        private void ListOfValuesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("listOfValuesEntryDescription", itemView.FindViewById<TextView>(Resource.Id.listOfValuesEntryDescription));
            viewHolder.ReferencedViews.Add("listOfValuesEntryAdditionalDescription", itemView.FindViewById<TextView>(Resource.Id.listOfValuesEntryAdditionalDescription));
        }

        private void ListOfValuesAdaptor_BindingRecyclerViewHolder(object sender, ListOfValuesEntry dataItem, RecyclerViewHolder viewHolder)
        {
            TextView listOfValuesEntryDescription = (TextView)viewHolder.ReferencedViews["listOfValuesEntryDescription"];
            TextView listOfValuesEntryAdditionalDescription = (TextView)viewHolder.ReferencedViews["listOfValuesEntryAdditionalDescription"];

            // Blank code and description mark the inserted placeholder, shown as the remove text
            // with its icon. Other rows clear the drawable because a recycled holder may still
            // carry the remove icon from an earlier binding.
            if (string.IsNullOrWhiteSpace(dataItem.ListCode) && string.IsNullOrWhiteSpace(dataItem.ListDescription))
            {
                listOfValuesEntryDescription.Text = GetString(Resource.String.global_remove);
                listOfValuesEntryDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.ic_remove), null, null, null);
            }
            else
            {
                listOfValuesEntryDescription.Text = dataItem.ListDescription;
                listOfValuesEntryDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            }
            listOfValuesEntryAdditionalDescription.Text = dataItem.ListAdditionalDescription;
        }

        private void ListOfValuesAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // The dialog is dismissed before the event fires; listeners get the tapped entry,
            // which is the blank placeholder when "remove" was chosen.
            var listOfValuesEntry = listOfValuesData[viewHolder.AdapterPosition];
            Dismiss();
            ListOfValuesSelected?.Invoke(this, new DialogListEventArgs<ListOfValuesEntry>(listOfValuesEntry));
        }

        public event EventHandler<DialogListEventArgs<ListOfValuesEntry>> ListOfValuesSelected;
    }
}
