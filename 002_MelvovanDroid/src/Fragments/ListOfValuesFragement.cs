/*
 * A searchable, paged picker dialog that loads entries from flexValueSetUrl through
 * EmployeeSelfServiceDataService and shows them in a RecyclerView. OnCreate reads the arguments.
 * OnCreateDialog then builds the alert dialog and its views before PrepareData attaches the
 * adapter and requests page one. Searching from the box's end icon or the keyboard, or pulling to
 * refresh, resets the adapter and reloads page one with the trimmed search text, while the
 * load-more label requests the next page of 50. Tapping an entry dismisses the dialog and raises
 * ListOfValuesSelected with that entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.CustomControls;
using Melvovan.Shared;

namespace Melvovan.Droid.Fragments
{
    public class ListOfValuesFragement : DialogFragment
    {
        public event EventHandler<DialogListEventArgs<ListOfValuesEntry>> ListOfValuesSelected;

        AdvancedEditText uiSearchBox;
        SwipeRefreshLayout uiListOfValuesSwipeRefresh;
        RecyclerView uiListOfValues;
        RecyclerViewAdaptor<ListOfValuesEntry> listOfValuesAdaptor;
        TextView uiLoadMore;

        /// <summary>
        /// These defaults are used when an argument is absent. pageNumber is the last page
        /// requested and is shared by all the handlers below.
        /// </summary>
        string columnName = "";
        string language = "AR";
        string flexValueSetUrl = "";
        int pageNumber = 1;
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        List<ListOfValuesEntry> listOfValuesData;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Order matters: PrepareLayout assigns the view fields that PrepareData and LoadData
            // use.
            var dialog = PrepareLayout().RegisterDialog(false);
            PrepareData();

            return dialog;
        }

        Android.App.AlertDialog.Builder PrepareLayout()
        {
            var view = ClientTheme.InflateThemedContent(Activity, Resource.Layout.fragment_listofvalues, null, false);
            var dialogBuilder = new AlertDialog.Builder(Activity);
            var dialogTitle = Utils.CreateDialogTitle(Context, columnName, Resource.Drawable.magnify);
            dialogBuilder.SetCustomTitle(dialogTitle);
            dialogBuilder.SetView(view);
            dialogBuilder.SetNegativeButton(Resource.String.cancel, (s, a) => { });

            uiSearchBox = view.FindViewById<AdvancedEditText>(Resource.Id.uiSearchBox);
            uiListOfValuesSwipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.uiListOfValuesSwipeRefresh);
            uiListOfValues = view.FindViewById<RecyclerView>(Resource.Id.uiListOfValues);
            uiLoadMore = view.FindViewById<TextView>(Resource.Id.uiLoadMore);

            uiListOfValues.SetLayoutManager(new LinearLayoutManager(Context));

            uiSearchBox.IconClick += UiSearchBox_IconClick;
            uiSearchBox.EditorAction += UiSearchBox_EditorAction;
            uiListOfValuesSwipeRefresh.Refresh += UiListOfValuesSwipeRefresh_Refresh;
            uiLoadMore.Click += UiLoadMore_Click;
            return dialogBuilder;
        }

        void ReadArguments()
        {
            if (Arguments.ContainsKey("columnName"))
            {
                columnName = Arguments.GetString("columnName");
            }

            if (Arguments.ContainsKey("language"))
            {
                language = Arguments.GetString("language");
            }

            if(Arguments.ContainsKey("flexValueSetUrl"))
            {
                flexValueSetUrl = Arguments.GetString("flexValueSetUrl");
            }

            if(Arguments.ContainsKey("parameterNames") && Arguments.ContainsKey("parameterValues"))
            {
                var parameterNames = Arguments.GetStringArrayList("parameterNames");
                var parameterValues = Arguments.GetStringArrayList("parameterValues");

                // Names and values are paired by position, so parameterValues needs at least as
                // many items as parameterNames; a repeated name makes Dictionary.Add throw.
                for (int i = 0; i < parameterNames.Count; i++)
                {
                    parameters.Add(parameterNames[i], parameterValues[i]);
                }
            }
        }

        void PrepareData()
        {
            if (uiListOfValues.GetLayoutManager() == null)
            {
                LinearLayoutManager layoutManager = new LinearLayoutManager(Context);
                uiListOfValues.SetLayoutManager(layoutManager);
            }

            listOfValuesData = new List<ListOfValuesEntry>();
            // ItemClick indexes listOfValuesData by adapter position, so positions must line up
            // with the list given here.
            listOfValuesAdaptor = new RecyclerViewAdaptor<ListOfValuesEntry>(listOfValuesData, Resource.Layout.list_row_listofvalues);
            listOfValuesAdaptor.CreatingRecyclerViewHolder += ListOfValuesAdaptor_CreatingRecyclerViewHolder;
            listOfValuesAdaptor.BindingRecyclerViewHolder += ListOfValuesAdaptor_BindingRecyclerViewHolder;
            listOfValuesAdaptor.ItemClick += ListOfValuesAdaptor_ItemClick;
            uiListOfValues.SetAdapter(listOfValuesAdaptor);

            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        async Task LoadData(int pageNumber, int pageSize, string searchExpression, SearchOperatorType searchOperator)
        {
            List<ListOfValuesEntry> listData = null;

            // With no URL, nothing is loaded and the views stay as they are.
            if (!string.IsNullOrWhiteSpace(flexValueSetUrl))
            {
                try
                {
                    // While a request runs, the search box and load-more label are disabled and
                    // the label reads "loading", so these controls cannot start an overlapping
                    // load.
                    uiSearchBox.Enabled = false;
                    uiLoadMore.Text = GetString(Resource.String.loading);
                    uiLoadMore.Enabled = false;
                    uiLoadMore.Visibility = ViewStates.Visible;
                    uiListOfValuesSwipeRefresh.Post(new CustomRunnable(() =>
                    {
                        ShowLoadingProgress();
                    }));
                    // Paired with NotifyEndLoading in the finally block, which runs on every path.
                    listOfValuesAdaptor.NotifyStartLoading();

                    listData = await EmployeeSelfServiceDataService.GetSelfServicePageColumnFlexValueSetEntries(flexValueSetUrl, language, parameters, pageSize, pageNumber, searchExpression, searchOperator);

                    if (listData != null)
                    {
                        // Only page one gets the blank row; it is placed at index 0 so it stays at
                        // the top, and the binder shows it as the reset-search entry.
                        if (pageNumber == 1)
                        {
                            listData.Insert(0, new ListOfValuesEntry()
                            {
                                LIST_CODE = "",
                                LIST_DESC = "",
                                LIST_ADDITIONAL_DESC = ""
                            });
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    // Cancellation is caught separately above and shows nothing; any other error
                    // is shown as a dialog.
                    MelvovanApp.HandleException(e, Activity, AlertDisplayMode.Dialog, null, false, null);
                }
                finally
                {
                    uiListOfValuesSwipeRefresh.Post(new CustomRunnable(() =>
                    {
                        HideLoadingProgress();
                    }));

                    // Receives null after a failure or cancellation, and the page on success.
                    listOfValuesAdaptor.NotifyEndLoading(listData);

                    uiSearchBox.Enabled = true;
                    uiLoadMore.Text = GetString(Resource.String.more);
                    uiLoadMore.Enabled = true;
                    // The count includes the blank row on page one. With 30 results it becomes 31,
                    // which is under 50, so the label is hidden; with 50 results it becomes 51 and
                    // the label stays. The label is made visible again at the start of every load.
                    if (listData == null || listData.Count == 0 || listData.Count < pageSize)
                    {
                        uiLoadMore.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        void ShowLoadingProgress()
        {
            uiListOfValuesSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress()
        {
            uiListOfValuesSwipeRefresh.Refreshing = false;
        }

        void UiSearchBox_IconClick(object sender, IconPositionConstants iconLocation)
        {
            // Only the end icon searches; a tap on the start icon is ignored.
            if (iconLocation == IconPositionConstants.End)
            {
                pageNumber = 1;
                listOfValuesAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
            }
        }

        void UiSearchBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Other IME actions are left unhandled, so the editor's default behaviour still runs.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
            {
                pageNumber = 1;
                listOfValuesAdaptor.ResetAdaptor();
                LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        void UiListOfValuesSwipeRefresh_Refresh(object sender, System.EventArgs e)
        {
            // Reuses whatever text is currently in the search box.
            listOfValuesAdaptor.ResetAdaptor();
            pageNumber = 1;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        void UiLoadMore_Click(object sender, System.EventArgs e)
        {
            // The field is advanced before the call and the box's current text is used, so text
            // typed without searching changes the filter for the next page.
            pageNumber = pageNumber + 1;
            LoadData(pageNumber, 50, uiSearchBox.Text.Trim(), SearchOperatorType.Contains);
        }

        void ListOfValuesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // These keys must match the ones read in the binder below.
            viewHolder.ReferencedViews.Add("listOfValuesEntryDescription", itemView.FindViewById<TextView>(Resource.Id.listOfValuesEntryDescription));
            viewHolder.ReferencedViews.Add("listOfValuesEntryAdditionalDescription", itemView.FindViewById<TextView>(Resource.Id.listOfValuesEntryAdditionalDescription));
        }

        void ListOfValuesAdaptor_BindingRecyclerViewHolder(object sender, ListOfValuesEntry dataItem, RecyclerViewHolder viewHolder)
        {
            TextView uiListOfValuesEntryDescription = (TextView)viewHolder.ReferencedViews["listOfValuesEntryDescription"];
            TextView uiListOfValuesEntryAdditionalDescription = (TextView)viewHolder.ReferencedViews["listOfValuesEntryAdditionalDescription"];

            // A blank code and description mark the inserted reset row, which is shown with the
            // reset-search text and a close icon.
            if (string.IsNullOrWhiteSpace(dataItem.LIST_CODE) && string.IsNullOrWhiteSpace(dataItem.LIST_DESC))
            {
                uiListOfValuesEntryDescription.Text = GetString(Resource.String.resetSearch);
                uiListOfValuesEntryDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.close), null, null, null);
            }
            else
            {
                uiListOfValuesEntryDescription.Text = dataItem.LIST_DESC;
                // Drawables are cleared explicitly because holders are recycled, and a holder last
                // used for the reset row would otherwise keep its icon.
                uiListOfValuesEntryDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            }

            uiListOfValuesEntryAdditionalDescription.Text = dataItem.LIST_ADDITIONAL_DESC;
        }

        void ListOfValuesAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            ListOfValuesEntry itemTapped = listOfValuesData[viewHolder.AdapterPosition];
            // The dialog is dismissed before the event is raised; choosing the reset row passes
            // the blank entry to listeners.
            Dismiss();

            ListOfValuesSelected?.Invoke(this, new DialogListEventArgs<ListOfValuesEntry>(itemTapped));
        }
    }
}
