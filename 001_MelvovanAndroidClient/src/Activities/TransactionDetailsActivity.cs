/*
 * Shows one employee self-service transaction and lets the user start an update or delete of it.
 * OnCreate sets the layout, and OnPostCreate then reads the service, target employee and
 * transaction ID from the intent, finds the views and calls LoadData. LoadData fetches the
 * transaction from the self-service service and fills the title, field table, attachment list and
 * a reusable action dialog; pull-to-refresh runs the same path again. Update and Delete dismiss
 * the dialog and open SelfServiceActivity for a result. When that activity returns Ok, this one
 * returns Ok to its caller and closes.
 */
using System;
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

using Calligraphy;

using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.SelfService;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// Locked to portrait, so no orientation change recreates the activity and repeats the load.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TransactionDetailsActivity : BaseActivity
    {
        #region " Controls "

        private AppBarLayout uiEmployeeTransactionDetailsAppBar = null;
        private Android.Support.V7.Widget.Toolbar uiEmployeeTransactionDetailsToolbar = null;
        private LinearLayout uiTargetEmployeeInfo = null;
        private ImageView uiTargetEmployeeAvatar = null;
        private TextView uiTargetEmployeeName = null;
        private TextView uiTargetEmployeePosition = null;
        private SwipeRefreshLayout uiEmployeeTransactiondetailsSwipeRefresh = null;
        private FloatingActionButton uiEmployeeTransactionDetailsAction = null;
        private ImageView uiEmployeeTransactionDetailsTitleIcon = null;
        private TextView uiEmployeeTransactionDetailsTitleText = null;
        private TableLayout uiEmployeeTransactionDetailsFieldTable = null;
        private ImageView uiEmployeeTransactionDetailsAttachmentsIcon = null;
        private LinearLayout uiEmployeeTransactionDetailsAttachments = null;
        private AdvancedRecyclerView uiEmployeeTransactionDetailsAttachmentsList = null;
        private TableLayout uiEmployeeTransactionActions = null;

        /// <summary>
        /// Rebuilt by CreateActions on each successful load and shown when the floating action
        /// button is tapped.
        /// </summary>
        private AlertDialog transactionActionDialog = null;

        #endregion

        #region " Private Members "

        /// <summary>
        /// -1 means no transaction ID came in the intent; LoadTransactionDetails then skips the
        /// fetch.
        /// </summary>
        private long transactionID = -1;

        /// <summary>
        /// Reset to null at the start of every load and set only once the service call returns.
        /// </summary>
        private EmployeeTransaction transaction = null;
        private EmployeeSelfService serviceInfo = null;
        private TargetEmployee targetEmployeeInfo = null;

        /// <summary>
        /// True from the start of LoadData until its finally block; the avatar click is ignored
        /// while it is set.
        /// </summary>
        private bool isLoading = false;

        #endregion

        #region " Constructrs and Destructors "

        /// <summary>
        /// Only the layout is inflated here; the views are looked up in OnPostCreate, after this
        /// has run.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.X_TransactionDetails);
        }

        /// <summary>
        /// ReadArguments must come first, because the load reads serviceInfo and transactionID.
        /// PrepareLayout must come before LoadData, which uses the view fields it assigns. LoadData
        /// is called without await, so this method returns while the fetch is still pending.
        /// </summary>
        protected override void OnPostCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            ReadArguments();
            PrepareLayout();
            LoadData();
        }

        /// <summary>
        /// Finishes without calling SetResult, so the caller gets Android's default canceled
        /// result.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        #endregion

        #region " Methods "

        /// <summary>
        /// Binds each view field once, hooks the avatar and refresh handlers, and inflates the
        /// action table that every later CreateActions call reuses.
        /// </summary>
        private void PrepareLayout()
        {
            uiEmployeeTransactionDetailsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeTransactionDetailsAppBar);
            uiEmployeeTransactionDetailsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeeTransactionDetailsToolbar);
            uiEmployeeTransactiondetailsSwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeTransactiondetailsSwipeRefresh);
            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);
            uiEmployeeTransactionDetailsAction = FindViewById<FloatingActionButton>(Resource.Id.uiEmployeeTransactionDetailsAction);
            uiEmployeeTransactionDetailsTitleIcon = FindViewById<ImageView>(Resource.Id.uiEmployeeTransactionDetailsTitleIcon);
            uiEmployeeTransactionDetailsTitleText = FindViewById<TextView>(Resource.Id.uiEmployeeTransactionDetailsTitleText);
            uiEmployeeTransactionDetailsFieldTable = FindViewById<TableLayout>(Resource.Id.uiEmployeeTransactionDetailsFieldTable);
            uiEmployeeTransactionDetailsAttachmentsIcon = FindViewById<ImageView>(Resource.Id.uiEmployeeTransactionDetailsAttachmentsIcon);
            uiEmployeeTransactionDetailsAttachments = FindViewById<LinearLayout>(Resource.Id.uiEmployeeTransactionDetailsAttachments);
            uiEmployeeTransactionDetailsAttachmentsList = FindViewById<AdvancedRecyclerView>(Resource.Id.uiEmployeeTransactionDetailsAttachmentsList);

            // Event handlers.
            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;
            // Pull-to-refresh runs the full LoadData again.
            uiEmployeeTransactiondetailsSwipeRefresh.Refresh += UiEmployeeTransactiondetailsSwipeRefresh_Refresh;

            // Set appearances.
            uiEmployeeTransactiondetailsSwipeRefresh.SetColorSchemeResources(new int[] { Resource.Color.MelvovanMainColor });

            // Inflated with no parent so it can become the content of the action dialog. The same
            // instance is kept for the life of the activity.
            uiEmployeeTransactionActions = (TableLayout)LayoutInflater.Inflate(Resource.Layout.X_TransactionActions, null, false);
            uiEmployeeTransactionActions.Background = null;

            SetFloatingActionButton();
        }

        private void SetFloatingActionButton()
        {
            // The floating button only opens the dialog that CreateActions prepared.
            uiEmployeeTransactionDetailsAction.Click += uiNotificationDetailsAction_Click;
        }

        /// <summary>
        /// Both JSON extras are optional: a missing or whitespace-only string leaves the field
        /// null. Each extra is read twice, once for the test and once for the value.
        /// </summary>
        private void ReadArguments()
        {
            serviceInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra(AppConstants.EXTRA_KEY_SERVICE_INFO)) ? 
                            Intent.GetStringExtra(AppConstants.EXTRA_KEY_SERVICE_INFO).DeserializeObjectJson<EmployeeSelfService>() : null;

            targetEmployeeInfo = targetEmployeeInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO)) ? 
                                    Intent.GetStringExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO).DeserializeObjectJson<TargetEmployee>() : null;

            // A present extra goes through long.Parse: "42" gives 42, and a non-numeric string
            // throws FormatException. A missing extra gives -1.
            transactionID = Intent.GetStringExtra(AppConstants.EXTRA_KEY_TRANSACTION_ID) != null ? long.Parse(Intent.GetStringExtra(AppConstants.EXTRA_KEY_TRANSACTION_ID)) : -1;
        }

        /// <summary>
        /// Posts the spinner on, shows the target header, awaits the fetch, then renders. Any
        /// exception goes to MelvovanApp.HandleException. The finally block posts the spinner off
        /// and clears isLoading on both paths.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // Post puts the change on the view's message queue, so it runs after the view is
                // ready instead of being set straight away.
                uiEmployeeTransactiondetailsSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                ShowTargetEmployeeInfo();
                await LoadTransactionDetails();
                ShowTransactionDetails();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                uiEmployeeTransactiondetailsSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeTransactiondetailsSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeTransactiondetailsSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// The header appears only when a target employee was passed in; without one the row is set
        /// to Gone.
        /// </summary>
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

        /// <summary>
        /// Clears the previous result before fetching, so a skipped or failed fetch never leaves
        /// stale data.
        /// </summary>
        private async Task LoadTransactionDetails()
        {
            transaction = null;
            // Without service info or a real ID nothing is requested and transaction stays null.
            if ((serviceInfo != null) && (transactionID != -1))
            {
                // Sends the target employee's number when one was given, otherwise the cached
                // user's number. The ?. operator turns that into null if no user is cached.
                EmployeeTransaction transactionDetails = await MelvovanApp.SelfServiceManagementService.GetEmployeeSelfServiceTransactionDetails(
                                                                targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber,
                                                                serviceInfo.ServiceID, transactionID, MelvovanApp.CurrentLanguage);
                transaction = transactionDetails;
            }
        }

        /// <summary>
        /// Uses the service's own icon when it has one, otherwise the settings icon tinted with the
        /// accent color. It then fills fields and attachments and rebuilds the actions.
        /// </summary>
        private void ShowTransactionDetails()
        {
            if (!string.IsNullOrWhiteSpace(serviceInfo.Icon))
            {
                uiEmployeeTransactionDetailsTitleIcon.SetImageDrawable(Graphics.GetSelfServiceIcon(serviceInfo.Icon));
            }
            else
            {
                uiEmployeeTransactionDetailsTitleIcon.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.settings_black_18dp), (int)Graphics.DefaultAccentColor));
            }

            ShowRequestDetailsFields();
            ShowRequestDetailsAttachments();
            CreateActions();
        }

        /// <summary>
        /// Clears the table first so a refresh replaces rows instead of appending duplicates. The
        /// title text follows the app's Arabic or English locale.
        /// </summary>
        private void ShowRequestDetailsFields()
        {
            uiEmployeeTransactionDetailsFieldTable.RemoveAllViews();

            uiEmployeeTransactionDetailsTitleText.Text = MelvovanApp.IsArabicLocale ? serviceInfo.DescriptionAR : serviceInfo.DescriptionEN;

            if (transaction.Fields != null)
            {
                TableRow fieldRow = null;
                TextView fieldTitle = null;
                TextView fieldValue = null;

                foreach (RequestField field in transaction.Fields)
                {
                    fieldRow = (TableRow)LayoutInflater.Inflate(Resource.Layout.X_TransactionDetailsField, uiEmployeeTransactionDetailsFieldTable, false);
                    fieldTitle = fieldRow.FindViewById<TextView>(Resource.Id.uiFieldTitle);
                    fieldValue = fieldRow.FindViewById<TextView>(Resource.Id.uiFieldValue);

                    // Strips tab characters and adds a colon, so "Start\tDate" becomes
                    // "StartDate:".
                    fieldTitle.Text = field.FieldName.Replace("\t", "") + ":";
                    // U+2068 starts a first-strong isolate, so the value's text direction comes
                    // from its own first strong character, not from the surrounding layout.
                    fieldValue.Text = '\u2068' + field.FieldValue.ListDescription;       // First strong isolate

                    uiEmployeeTransactionDetailsFieldTable.AddView(fieldRow);
                }
            }
        }

        /// <summary>
        /// A new adapter is built over transaction.Attachments on each load. The section is made
        /// visible only when HasAttachments is true and is never hidden here again.
        /// </summary>
        private void ShowRequestDetailsAttachments()
        {
            if (transaction.HasAttachments)
            {
                // The adapter reuses the transactions list-item layout; only its uiTransactionName
                // text view is used for the attachment title.
                RecyclerViewAdaptor<Attachment> recyclerViewAdaptor = new RecyclerViewAdaptor<Attachment>(transaction.Attachments, Resource.Layout.X_EmployeeTransactionsListItem);
                recyclerViewAdaptor.CreatingRecyclerViewHolder += EmployeeTransactionDetailsAttachmentsAdaptor_CreatingRecyclerViewHolder;
                recyclerViewAdaptor.BindingRecyclerViewHolder += EmployeeTransactionDetailsAttachmentsAdaptor_BindingRecyclerViewHolder;
                recyclerViewAdaptor.ItemClick += EmployeeTransactionDetailsAttachmentsAdaptor_ItemClick;
                uiEmployeeTransactionDetailsAttachmentsList.SetLayoutManager(new LinearLayoutManager(this));
                uiEmployeeTransactionDetailsAttachmentsList.SetAdapter(recyclerViewAdaptor);

                uiEmployeeTransactionDetailsAttachments.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Builds a fresh dialog around the single shared actions table and sets which actions and
        /// buttons are visible from the service's permissions.
        /// </summary>
        private void CreateActions()
        {
            // An Android view can have only one parent. The table is detached from the previous
            // dialog's container first, because adding a view that already has a parent throws
            // IllegalStateException.
            if (uiEmployeeTransactionActions.Parent != null)
            {
                ((ViewGroup)uiEmployeeTransactionActions.Parent).RemoveView(uiEmployeeTransactionActions);
            }

            AlertDialog.Builder dlg = new AlertDialog.Builder(this);
            View title = Utils.CreateDialogTitle(this, GetString(Resource.String.title_employee_request_actions), Resource.Drawable.settings_black_18dp);
            dlg.SetCustomTitle(title);
            dlg.SetView(uiEmployeeTransactionActions);
            // The Close handler does nothing itself; the dialog dismisses through its default
            // button behavior.
            dlg.SetNegativeButton(GetString(Resource.String.btn_close), (o, e) => { return; });

            TextView uiTransactionActionComment = uiEmployeeTransactionActions.FindViewById<TextView>(Resource.Id.uiTransactionActionComment);
            TextView uiTransactionActionUpdate = uiEmployeeTransactionActions.FindViewById<TextView>(Resource.Id.uiTransactionActionUpdate);
            TextView uiTransactionActionDelete = uiEmployeeTransactionActions.FindViewById<TextView>(Resource.Id.uiTransactionActionDelete);

            // The comment action is always hidden, and table column 0 is collapsed with it.
            uiTransactionActionComment.Visibility = ViewStates.Gone;
            uiEmployeeTransactionActions.SetColumnCollapsed(0, true);

            uiTransactionActionUpdate.Visibility = serviceInfo.CanUpdate ? ViewStates.Visible : ViewStates.Gone;
            // Unsubscribing before subscribing keeps exactly one handler on the shared view,
            // however many times a refresh rebuilds the dialog.
            uiTransactionActionUpdate.Click -= UiTransactionActionUpdate_Click;
            uiTransactionActionUpdate.Click += UiTransactionActionUpdate_Click;

            uiTransactionActionDelete.Visibility = serviceInfo.CanDelete ? ViewStates.Visible : ViewStates.Gone;
            uiTransactionActionDelete.Click -= UiTransactionActionDelete_Click;
            uiTransactionActionDelete.Click += UiTransactionActionDelete_Click;

            // The floating button is hidden only when the service allows neither update nor
            // delete.
            uiEmployeeTransactionDetailsAction.Visibility = (!serviceInfo.CanUpdate && !serviceInfo.CanDelete) ? ViewStates.Gone : ViewStates.Visible;

            transactionActionDialog = dlg.Create();
        }

        /// <summary>
        /// Does nothing until CreateActions has run at least once after a successful load.
        /// </summary>
        private void ShowActionButtons()
        {
            if (transactionActionDialog != null)
            {
                transactionActionDialog.Show();
            }
        }

        /// <summary>
        /// Packs the current service and transaction IDs into a request with empty string IDs and
        /// NotificationID -1. ProcessAttachments is true for Update, View and Delete. The progress
        /// dialog is dismissed on both the success and the failure path.
        /// </summary>
        private void ShowSelfServiceForm(SelfServiceRequestActionType actionType)
        {
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.msg_loading));

            try
            {
                SelfServiceRequest selfServiceRequest = new SelfServiceRequest()
                {
                    SelfServiceID = serviceInfo.ServiceID,
                    SelfServiceRequestID = "",
                    Action = actionType,
                    NotificationID = -1,
                    TransactionID = transactionID,
                    SyncFieldCode = "",
                    ProcessAttachments = (actionType == SelfServiceRequestActionType.Update) || (actionType == SelfServiceRequestActionType.View) ||
                                            (actionType == SelfServiceRequestActionType.Delete),
                };

                // Initiating self-service.
                Intent intent = new Intent(this, typeof(SelfServiceActivity));
                // The target employee is serialized even when null, so the next activity gets the
                // same "no target" state.
                intent.PutExtra(AppConstants.EXTRA_KEY_TARGET_EMPLOYEE_INFO, CommonOperations.SerializeObjectJson(targetEmployeeInfo));
                intent.PutExtra(AppConstants.EXTRA_KEY_SELF_SERVICE_REQUEST, CommonOperations.SerializeObjectJson(selfServiceRequest));

                progress.Dismiss();
                // Request code 0; OnActivityResult does not check it.
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                progress.Dismiss();
                MelvovanApp.HandleException(ex, this);
            }
        }

        #endregion

        #region " Event Handlers "

        /// <summary>
        /// The toolbar's Home or Up item closes the screen, like the back button.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void UiEmployeeTransactiondetailsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Skipped during a load. It reads targetEmployeeInfo directly, and the avatar sits inside
        /// the header that is hidden when no target employee exists.
        /// </summary>
        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            if (!isLoading)
            {
                Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
            }
        }

        private void uiNotificationDetailsAction_Click(object sender, System.EventArgs e)
        {
            ShowActionButtons();
        }

        private void UiTransactionActionUpdate_Click(object sender, EventArgs e)
        {
            transactionActionDialog.Dismiss();
            ShowSelfServiceForm(SelfServiceRequestActionType.Update);
        }

        private void UiTransactionActionDelete_Click(object sender, EventArgs e)
        {
            transactionActionDialog.Dismiss();
            ShowSelfServiceForm(SelfServiceRequestActionType.Delete);
        }

        #region " Attachments List Event Handlers "

        /// <summary>
        /// Caches the title view under the key "attachmentTitle" so binding does not call
        /// FindViewById for every row.
        /// </summary>
        private void EmployeeTransactionDetailsAttachmentsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("attachmentTitle", itemView.FindViewById<TextView>(Resource.Id.uiTransactionName));
        }

        private void EmployeeTransactionDetailsAttachmentsAdaptor_BindingRecyclerViewHolder(object sender, Attachment dataItem, RecyclerViewHolder viewHolder)
        {
            ((TextView)viewHolder.ReferencedViews["attachmentTitle"]).Text = dataItem.Title;
        }

        /// <summary>
        /// AdapterPosition indexes transaction.Attachments, the same list handed to the adapter, so
        /// positions match. The endpoint is built with the cached user's employee number, not the
        /// target employee's. Only a toast is shown here; the download is handed to
        /// Utils.DownloadFile.
        /// </summary>
        private void EmployeeTransactionDetailsAttachmentsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            Attachment attachment = transaction.Attachments[viewHolder.AdapterPosition];

            FileDownloadEndpointInfo endpoint = MelvovanApp.SelfServiceManagementService.GetAttachmentEndpoint(CachedDataObjects.User?.EmployeeNumber,
                                                        transaction.PageCode, attachment.MediaID, "",
                                                        -1, MelvovanApp.CurrentLanguage);
            Utils.DownloadFile(this, endpoint, attachment.MediaID.ToString(), attachment.Title, attachment.Description);
            MelvovanApp.ShowMessage(this, AlertDisplayMode.Toast, "", GetString(Resource.String.msg_downloading));
        }

        #endregion

        /// <summary>
        /// Only an Ok result matters: it is passed on to this activity's caller and the screen
        /// closes. Any other result leaves the screen as it is, without reloading.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                SetResult(Result.Ok);
                Finish();
            }
        }

        #endregion
    }
}
