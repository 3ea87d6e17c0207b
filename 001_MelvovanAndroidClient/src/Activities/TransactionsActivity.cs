using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.SelfService;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// The requests made earlier through one self-service, opened from a leaf of the self-services
    /// list. An item opens its details, and the menu's add item starts a new request of this
    /// service when the service allows it.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TransactionsActivity : BaseActivity
    {
        #region " Controls "

        private AppBarLayout uiEmployeeTransactionsAppBar = null;
        private Android.Support.V7.Widget.Toolbar uiEmployeeTransactionsToolbar = null;
        private LinearLayout uiTargetEmployeeInfo = null;
        private ImageView uiTargetEmployeeAvatar = null;
        private TextView uiTargetEmployeeName = null;
        private TextView uiTargetEmployeePosition = null;
        private SwipeRefreshLayout uiEmployeeTransactionsSwipeRefresh = null;
        private RecyclerView uiEmployeeTransactionsList = null;

        #endregion

        #region " Private Members "

        // Request codes of the screens started from here; both answer Ok after a change.
        private const int REQUEST_CODE_TRANSACTION_DETAILS = 1;
        private const int REQUEST_CODE_NEW_REQUEST = 2;

        private List<EmployeeTransaction> transactions = null;
        private RecyclerViewAdaptor<EmployeeTransaction> transactionsAdaptor = null;
        private EmployeeSelfService serviceInfo = null;
        private TargetEmployee targetEmployeeInfo = null;

        private bool isLoading = false;

        #endregion

        #region " Constructrs and Destructors "

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.X_EmployeeTransactions);
        }

        /// <summary>
        /// Arguments are read before the layout is prepared and the data is loaded, because the
        /// title and the request both depend on the service info and target employee.
        /// </summary>
        protected override void OnPostCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            ReadArguments();
            PrepareLayout();
            LoadData();
        }

        #endregion

        #region " Methods "

        private void PrepareLayout()
        {
            uiEmployeeTransactionsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeTransactionsAppBar);
            uiEmployeeTransactionsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeeTransactionsToolbar);
            uiEmployeeTransactionsSwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeTransactionsSwipeRefresh);
            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);
            uiEmployeeTransactionsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeTransactionsList);

            // Event handlers.
            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;
            uiEmployeeTransactionsSwipeRefresh.Refresh += UiEmployeeTransactionsSwipeRefresh_Refresh;

            // Set appearances.
            uiEmployeeTransactionsSwipeRefresh.SetColorSchemeResources(new int[] { Resource.Color.MelvovanMainColor });

            // The title follows the app locale, as in the self-services list.
            if (serviceInfo != null)
            {
                uiEmployeeTransactionsToolbar.Title = MelvovanApp.IsArabicLocale ? serviceInfo.DescriptionAR : serviceInfo.DescriptionEN;
            }
        }

        private void ReadArguments()
        {
            // A missing or whitespace-only extra gives null rather than being deserialized.
            serviceInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra(AppConstants.EXTRA_KEY_SERVICE_INFO)) ?
                            Intent.GetStringExtra(AppConstants.EXTRA_KEY_SERVICE_INFO).DeserializeObjectJson<EmployeeSelfService>() : null;

            // A null target employee means the requests are the signed-in user's own.
            targetEmployeeInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO)) ?
                                    Intent.GetStringExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO).DeserializeObjectJson<TargetEmployee>() : null;
        }

        private async Task LoadData()
        {
            try
            {
                // isLoading stays true until the finally block, which keeps item taps, the avatar
                // and the add item from acting on a list that is being replaced.
                isLoading = true;
                uiEmployeeTransactionsSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                ShowTargetEmployeeInfo();
                await LoadTransactions();
                ShowTransactions();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                // Runs on success and failure alike, so the spinner is always stopped and
                // isLoading is reset.
                uiEmployeeTransactionsSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeTransactionsSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeTransactionsSwipeRefresh.Refreshing = false;
        }

        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiTargetEmployeeAvatar,
                                        AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
            }
        }

        private async Task LoadTransactions()
        {
            transactions = null;
            // Without a service there is nothing to ask for, and the list stays empty.
            if (serviceInfo != null)
            {
                // When the screen concerns another employee, that employee's number is used;
                // otherwise the signed-in user's number is used.
                List<EmployeeTransaction> employeeTransactions = await MelvovanApp.SelfServiceManagementService.GetEmployeeSelfServiceTransactions(
                                                                        targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber,
                                                                        serviceInfo.ServiceID, language: MelvovanApp.CurrentLanguage);
                // Newest first: a later request has a higher transaction ID.
                transactions = employeeTransactions?.OrderByDescending(t => t.TransactionID).ToList();
            }
        }

        private void ShowTransactions()
        {
            // The count uses the "n0" format, e.g. 1234 becomes "1,234"; no list shows "0".
            uiEmployeeTransactionsToolbar.Subtitle = string.Format(GetString(Resource.String.TransactionsCount), (transactions != null && transactions.Count > 0 ? transactions.Count.ToString("n0") : "0"));

            if (transactions == null)
            {
                uiEmployeeTransactionsList.SetAdapter(null);
            }
            else if (transactionsAdaptor == null)
            {
                if (uiEmployeeTransactionsList.GetLayoutManager() == null)
                {
                    uiEmployeeTransactionsList.SetLayoutManager(new LinearLayoutManager(this));
                }

                transactionsAdaptor = new RecyclerViewAdaptor<EmployeeTransaction>(transactions, Resource.Layout.X_EmployeeTransactionsListItem);
                transactionsAdaptor.CreatingRecyclerViewHolder += TransactionsAdaptor_CreatingRecyclerViewHolder;
                transactionsAdaptor.BindingRecyclerViewHolder += TransactionsAdaptor_BindingRecyclerViewHolder;
                transactionsAdaptor.ItemClick += TransactionsAdaptor_ItemClick;

                uiEmployeeTransactionsList.SetAdapter(transactionsAdaptor);
            }
            else
            {
                // The click handler indexes transactions, so the adaptor must read the same list.
                transactionsAdaptor.ItemsDataSource = transactions;
                if (uiEmployeeTransactionsList.GetAdapter() == null)
                {
                    uiEmployeeTransactionsList.SetAdapter(transactionsAdaptor);
                }
                transactionsAdaptor.NotifyDataSetChanged();
            }
        }

        private void ShowTransactionDetails(EmployeeTransaction transaction)
        {
            Intent intent = new Intent(this, typeof(TransactionDetailsActivity));
            intent.PutExtra(AppConstants.EXTRA_KEY_SERVICE_INFO, CommonOperations.SerializeObjectJson(serviceInfo));
            intent.PutExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO, CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            // The details screen reads the ID as a string.
            intent.PutExtra(AppConstants.EXTRA_KEY_TRANSACTION_ID, transaction.TransactionID.ToString());
            StartActivityForResult(intent, REQUEST_CODE_TRANSACTION_DETAILS);
        }

        /// <summary>
        /// Opens the self-service form for a new request of this service, for the same employee
        /// this screen shows.
        /// </summary>
        private void ShowNewRequestForm()
        {
            // -1 and empty strings fill the identifiers a new request does not have yet.
            SelfServiceRequest selfServiceRequest = new SelfServiceRequest()
            {
                SelfServiceID = serviceInfo.ServiceID,
                SelfServiceRequestID = "",
                Action = SelfServiceRequestActionType.New,
                NotificationID = -1,
                TransactionID = -1,
                SyncFieldCode = "",
                ProcessAttachments = false
            };

            Intent intent = new Intent(this, typeof(SelfServiceActivity));
            intent.PutExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO, CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            intent.PutExtra(AppConstants.EXTRA_KEY_SELF_SERVICE_REQUEST, CommonOperations.SerializeObjectJson(selfServiceRequest));
            StartActivityForResult(intent, REQUEST_CODE_NEW_REQUEST);
        }

        #endregion

        #region " Event Handlers "

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.transactions_menu, menu);
            // A new request is offered only when the service allows creating one.
            menu.FindItem(Resource.Id.uiTransactionsMenuAdd)?.SetVisible(serviceInfo != null && serviceInfo.CanCreate);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home button closes the screen the same way back does.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            else if (item.ItemId == Resource.Id.uiTransactionsMenuAdd)
            {
                if (!isLoading && serviceInfo != null)
                {
                    ShowNewRequestForm();
                }
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void UiEmployeeTransactionsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // LoadData is started without being awaited; its own try block handles any failure.
            LoadData();
        }

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            if (!isLoading && targetEmployeeInfo != null)
            {
                Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
            }
        }

        #region " Transactions List Event Handlers "

        private void TransactionsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("transactionIcon", itemView.FindViewById<ImageView>(Resource.Id.uiTransactionIcon));
            viewHolder.ReferencedViews.Add("transactionTitle", itemView.FindViewById<TextView>(Resource.Id.uiTransactionName));
            viewHolder.ReferencedViews.Add("transactionFields", itemView.FindViewById<TableLayout>(Resource.Id.uiEmployeeTransactionFieldsTable));
        }

        /// <summary>
        /// The title is the request's number; below it each field of the request is a row of its
        /// name and value, as on the details screen.
        /// </summary>
        private void TransactionsAdaptor_BindingRecyclerViewHolder(object sender, EmployeeTransaction dataItem, RecyclerViewHolder viewHolder)
        {
            ImageView transactionIcon = (ImageView)viewHolder.ReferencedViews["transactionIcon"];
            TableLayout transactionFields = (TableLayout)viewHolder.ReferencedViews["transactionFields"];

            // A service without an icon name falls back to the settings drawable tinted with the
            // default accent color, as on the details screen.
            if (!string.IsNullOrWhiteSpace(serviceInfo.Icon))
            {
                transactionIcon.SetImageDrawable(Graphics.GetSelfServiceIcon(serviceInfo.Icon));
            }
            else
            {
                transactionIcon.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.settings_black_18dp), (int)Graphics.DefaultAccentColor));
            }

            ((TextView)viewHolder.ReferencedViews["transactionTitle"]).Text = string.Format(GetString(Resource.String.TransactionNumber), dataItem.TransactionID);

            // Holders are reused, so the rows of the item bound before are removed first.
            transactionFields.RemoveAllViews();
            if (dataItem.Fields != null)
            {
                foreach (RequestField field in dataItem.Fields)
                {
                    TableRow fieldRow = (TableRow)LayoutInflater.Inflate(Resource.Layout.X_TransactionDetailsField, transactionFields, false);
                    // Tabs are stripped from the field name before the colon is appended.
                    fieldRow.FindViewById<TextView>(Resource.Id.uiFieldTitle).Text = field.FieldName.Replace("\t", "") + ":";
                    // The first strong isolate keeps Latin values and digits in order inside
                    // Arabic text and the reverse.
                    fieldRow.FindViewById<TextView>(Resource.Id.uiFieldValue).Text = '\u2068' + field.FieldValue?.ListDescription;
                    transactionFields.AddView(fieldRow);
                }
            }
        }

        private void TransactionsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (isLoading || transactions == null)
                return;

            // AdapterPosition indexes the same list handed to the adaptor.
            ShowTransactionDetails(transactions[viewHolder.AdapterPosition]);
        }

        #endregion

        /// <summary>
        /// An Ok answer means a request was made, updated or deleted, so the list is loaded again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                SetResult(Result.Ok);
                LoadData();
            }
        }

        #endregion
    }
}
