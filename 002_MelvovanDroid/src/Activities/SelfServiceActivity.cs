/*
 * Runs a self-service request form whose input fields are described by a server page layout, so
 * the screen is built at run time from column definitions. OnPostCreate reads the intent extras,
 * wires the views, then LoadData fetches the layout. One themed input is inflated per displayed
 * column, and then default values, flex value sets and any previous request's values are applied.
 * Every column's PropertyChanged goes through Column_PropertyChanged, which mirrors the value into
 * its edit text and, once synchronization is enabled, re-evaluates dependent columns and may
 * splice in a context-field sub-layout ordered by COL_SEQ. Attachments are copied into a working
 * list, tracked by status letters, validated against the service limits and uploaded before the
 * final submit. Submission is sent twice: first as a validate-only call, then as the real call
 * after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.IO;
using System.Globalization;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget.Helper;
using Android.Views.InputMethods;
using Android.App.Job;
using Android.Provider;
using Android.Database;
using FFImageLoading.Views;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.CustomControls;
using Melvovan.Droid.Data;
using Melvovan.Droid.Fragments;

namespace Melvovan.Droid.Activities
{
	/// <summary>
	/// Portrait-only activity; the whole form is rebuilt from the server layout on every start.
	/// </summary>
	[Activity(Theme = "@style/Theme.Melvovan",
			  ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class SelfServiceActivity : BaseActivity
	{ 
        /// <summary>
        /// The four action types arrive in the "actionType" intent extra. They drive the toolbar
        /// subtitle, the save button icon, the instruction message chosen, read-only mode, the
        /// "nothing changed" check and the work-item broadcast after success.
        /// </summary>
        public const string ACTION_TYPE_CREATE = "CREATE";
        public const string ACTION_TYPE_UPDATE = "UPDATE";
        public const string ACTION_TYPE_UPDATE_APPROVED = "UPDATE_APPROVED";
        public const string ACTION_TYPE_DELETE_APPROVED = "DELETE_APPROVED";
        /// <summary>
        /// Compared with the upper-cased SELF_SERVICE_ID in ReadArguments. A match switches on
        /// changePictureMode: files are picked without the title/description dialog and images are
        /// downsampled before upload.
        /// </summary>
        public const string CHANGE_PIC_SERVICE_NAME = "XXX_MOBILE_REQ_CHANGE_PIC";

        // Action bar views references
        AppBarLayout uiSelfServiceAppBar;
		Android.Support.V7.Widget.Toolbar uiSelfServiceToolbar;
		FloatingActionButton uiSelfServiceSave;

		// Main UI references
		NestedScrollView uiSelfServiceScollView;
		LinearLayout uiSelfServiceMainContainer;
		LinearLayout uiSelfServiceInstructionMessage;
		ImageButton uiSelfServiceInstructionMessageIcon;
        TextView uiSelfServiceInstructionMessageText;
        /// <summary>
        /// Filled by LoadInstructionMessage and shown in a dialog when the banner is tapped. While
        /// it is blank the banner stays hidden.
        /// </summary>
        string instructionMessage = "";

        // Self service page layout
        List<DynamicSelfServiceColumn> selfServicePageColumns;
        /// <summary>
        /// Central lookup by COL_CODE used by every event handler, because each edit text carries
        /// its column code in Tag. LoadSelfServiceDetails replaces it through ToDictionary, which
        /// throws on a duplicate COL_CODE; the outer catch there handles that. Context-field
        /// columns are added to and removed from this same table.
        /// </summary>
        Dictionary<string, ColumnCacheEntry> selfServicePageColumnsTable = new Dictionary<string, ColumnCacheEntry>();
        LinearLayout uiSelfServiceContentContainer;
        /// <summary>
        /// Raw columns returned for the current context value. They are cleared and set to null by
        /// DeAttachContextFieldPageLayout before another context layout is loaded.
        /// </summary>
        List<DynamicSelfServiceColumn> contextFieldPageColumns;
        /// <summary>
        /// Context columns whose value changed while columnsSynchronizationEnabled was false, such
        /// as during initial binding. LoadSelfServiceDetails replays SyncWithDependentColumns for
        /// each of them once the page is ready, then empties the list.
        /// </summary>
        List<DynamicSelfServiceColumn> pendingContextFieldsWaitingForSynch = new List<DynamicSelfServiceColumn>();
        /// <summary>
        /// Every column in COL_SEQ order, hidden ones included. Validation and request building
        /// iterate this list. Context entries are inserted in sequence position, not appended.
        /// </summary>
        List<ColumnCacheEntry> orderedSelfServicePageColumns;
        /// <summary>
        /// Cache entries of the context sub-layout in COL_SEQ order. DeAttachContextFieldPageLayout
        /// uses this list to know what to remove.
        /// </summary>
        List<ColumnCacheEntry> orderedContextFieldPageColumns;
        /// <summary>
        /// Field container views keyed by COL_CODE. Entries exist only for columns displayed in
        /// entry mode, so code that reads it first checks that the entry has a ColumnEditText.
        /// </summary>
        Dictionary<string, ViewGroup> selfServiceFieldsContainers = new Dictionary<string, ViewGroup>();

        // Approvers listing page layout
        List<Approver> approvers;

        Drawable editIcon;
		Drawable editIconSmall;

        // Columns layout synchronization variables
        ProgressDialog columnsSyncronizationProgress = null;
        /// <summary>
        /// Depth of running SyncWithDependentColumns calls. The shared dialog is dismissed only
        /// when this drops below 1.
        /// </summary>
        int columnsSynchronizationLevel = 0;
        /// <summary>
        /// False while defaults, flex value sets and previous values are first applied, so value
        /// changes during that phase do not start dependent synchronization. Context columns
        /// changed in that window are queued in pendingContextFieldsWaitingForSynch instead.
        /// </summary>
        bool columnsSynchronizationEnabled = false;
        ColumnCacheEntry currentDateColumn = null;
        ColumnCacheEntry currentTimeColumn = null;

        // Action data parameters
        private long notificationID = -1;
        /// <summary>
        /// Replaced in ReadArguments by the intent extra, which may be null when the extra is
        /// missing.
        /// </summary>
        private string actionType = ACTION_TYPE_CREATE;
        /// <summary>
        /// -1 when the "transactionID" extra is absent; it is sent as an invariant-culture string
        /// on submit.
        /// </summary>
        private long transactionID = -1;
		EmployeeSelfService serviceInfo = null;
		TargetEmployee targetEmployeeInfo = null;
        /// <summary>
        /// Fields of the request being updated or viewed. They come from CachedDataObjects only in
        /// the three non-create modes; create mode keeps this empty list.
        /// </summary>
        List<RequestField> previousRequestFields = new List<RequestField>();

        #region Self service request attachments

        // Self service attachments types from the service info MIME
        string[] attachmentTypesMIME = null;
        /// <summary>
        /// Attachments of the previous request as cached. They are kept unchanged so
        /// IsPreviousRequestAttachmentsChanged can compare against them.
        /// </summary>
        List<Attachment> previousRequestAttachmentsList = new List<Attachment>();

        // Self service main attachment UI controls
        LinearLayout uiAttachmentContentContainer;
        AdvancedRecyclerView uiAttachmentsList;
        ImageViewAsync uiAttachmentsIcon;
        ImageButton uiAddAttachment;
        TextView uiAttachmentsListError;

        // Self service attachment fields UI controls
        TextInputLayout uiAttachmentTitleLayout;
        EditText uiAttachmentTitleValue;
        TextInputLayout uiAttachmentDescriptionLayout;
        EditText uiAttachmentDescriptionValue;
        TextInputLayout uiAttachmentFileLayout;
        AdvancedEditText uiAttachmentFile;
        /// <summary>
        /// Adapter over currentRequestAttachmentsList. Every change to that list must be followed
        /// by a matching Notify call on this adapter.
        /// </summary>
        RecyclerViewAdaptor<AttachmentEx> attachmentsListAdaptor;
        /// <summary>
        /// Working copy shown in the list. Status letters mark entries as new "N", updated "U" or
        /// deleted "D"; the upload skips entries whose status is "L".
        /// </summary>
        List<AttachmentEx> currentRequestAttachmentsList = new List<AttachmentEx>();
        /// <summary>
        /// Position of the attachment whose action row is open, or -1 when none is open. Only one
        /// row is kept open at a time.
        /// </summary>
        int lastSelectedAttachmentIndex = -1;
        /// <summary>
        /// Request code for the file picker, matched in OnActivityResult.
        /// </summary>
        public static readonly int PickAttachId = 1000;

        // Change person picture attachment rules
        bool changePictureMode = false;
        /// <summary>
        /// Picked file bytes, MIME type and path. OnActivityResult fills them and
        /// UpdateAttachmentList copies them into an attachment, so a pick must happen before the
        /// entry is saved.
        /// </summary>
        byte[] tempFileData;
        string tempFileContentType;
        string tempFilePath;

        #endregion

        // Form view mode flag
        bool formIsReadOnly =  false;

        #region View Item mode support methods

        /// <summary>
        /// Only inflates the layout. Everything that depends on intent data waits for OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.SelfServiceView);
		}

		/// <summary>
		/// Steps must run in this order. ReadArguments sets actionType, which SetFloatingButton
		/// inside PrepareLayout reads, and LoadData needs the view references PrepareLayout finds.
		/// LoadData is not awaited, so this method returns at its first await and the loading
		/// continues on the UI thread.
		/// </summary>
		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			ReadArguments();

			PrepareLayout();

			LoadData();
		}

		/// <summary>
		/// The base back handling is not called, so the activity closes only through
		/// ConfirmFormClosing.
		/// </summary>
		public override void OnBackPressed()
		{
			ConfirmFormClosing();
		}

		private void PrepareLayout()
		{ 
			// Two separate drawables are loaded so each gets its own tint.
			editIcon = GetDrawable(Resource.Drawable.ic_edit_black_36dp);
			editIcon = Graphics.SetDrawableTint(editIcon, TintOption.AccentColor);

			editIconSmall = GetDrawable(Resource.Drawable.ic_edit_black_36dp);
			editIconSmall = Graphics.SetDrawableTint(editIconSmall, TintOption.AccentColor);

			// Main containers
			uiSelfServiceAppBar = FindViewById<AppBarLayout>(Resource.Id.selfServiceAppBar);
			uiSelfServiceToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.selfServiceToolbar);
			uiSelfServiceSave = FindViewById<FloatingActionButton>(Resource.Id.selfServiceSave);
			uiSelfServiceScollView = FindViewById<NestedScrollView>(Resource.Id.selfServiceScollView);
			uiSelfServiceMainContainer = FindViewById<LinearLayout>(Resource.Id.selfServiceMainContainer);

			// Instruction message
			uiSelfServiceInstructionMessage = FindViewById<LinearLayout>(Resource.Id.selfServiceInstructionMessage);
			uiSelfServiceInstructionMessageIcon = FindViewById<ImageButton>(Resource.Id.selfServiceInstructionMessageIcon);
			uiSelfServiceInstructionMessageText = FindViewById<TextView>(Resource.Id.selfServiceInstructionMessageText);

			// Self service contents
			uiSelfServiceContentContainer = FindViewById<LinearLayout>(Resource.Id.selfServiceContentContainer);

			// Attachment contents container
			uiAttachmentContentContainer = FindViewById<LinearLayout>(Resource.Id.attachmentContentContainer);
			uiAttachmentsList = FindViewById<AdvancedRecyclerView>(Resource.Id.attachmentsList);
			uiAttachmentsListError = FindViewById<TextView>(Resource.Id.attachmentsListError);
            uiAttachmentsIcon = FindViewById<ImageViewAsync>(Resource.Id.attachmentsIcon);
            uiAddAttachment = FindViewById<ImageButton>(Resource.Id.addAttachment);

            // Event handlers
            uiSelfServiceMainContainer.Click += UiSelfServiceMainContainer_Click;
			uiSelfServiceInstructionMessageIcon.Click += UiSelfServiceInstructionMessage_Click;
			uiSelfServiceInstructionMessageText.Click += UiSelfServiceInstructionMessage_Click;
            uiAddAttachment.Click += UiAddAttachment_Click;
            uiAttachmentContentContainer.Click += UiAttachmentContentContainer_Click;

            // Prepare toolbar
            SetToolbar();

			// Prepare floating buttom
			SetFloatingButton();

		}

		/// <summary>
		/// The toolbar title is set to a blank space until SetSelfServiceTitle puts the service
		/// description there after the layout loads.
		/// </summary>
		private void SetToolbar()
		{
			Utils.SetupToolbar(uiSelfServiceToolbar, GetDrawable(Resource.Drawable.ic_back_white_24dp), this);
			uiSelfServiceToolbar.Title = " ";
		}

		/// <summary>
		/// The save button starts invisible. LoadSelfServiceDetails shows it only after a layout
		/// has been built.
		/// </summary>
		private void SetFloatingButton()
		{
			int resource;

			// Set Main Save button
			resource = actionType == ACTION_TYPE_DELETE_APPROVED ? Resource.Drawable.ic_delete_white_36dp : Resource.Drawable.ic_check_black_36dp;
			uiSelfServiceSave.SetImageDrawable(GetDrawable(resource));
			uiSelfServiceSave.Visibility = ViewStates.Invisible;

			// Set the floating button touch listener
			uiSelfServiceSave.Click += UiSelfServiceSave_Click;

		}

		/// <summary>
		/// The serviceInfo extra is required: its SELF_SERVICE_ID is read at the end without a null
		/// check. The numeric extras go through long.Parse, which throws on non-numeric text.
		/// </summary>
		private void ReadArguments()
		{
			serviceInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra("serviceInfo")) ? Common.DeserializeObjectJson<EmployeeSelfService>(Intent.GetStringExtra("serviceInfo")) : null;
			targetEmployeeInfo = targetEmployeeInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? Common.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
            notificationID = Intent.GetStringExtra("notificationID") != null ? long.Parse(Intent.GetStringExtra("notificationID")) : -1;
			actionType = Intent.GetStringExtra("actionType");

            // Previous fields and attachments are read from the shared cache only when a previous
            // request exists, that is in the update and delete modes.
            if ((actionType == ACTION_TYPE_UPDATE) || (actionType == ACTION_TYPE_UPDATE_APPROVED) || (actionType == ACTION_TYPE_DELETE_APPROVED))
            {
                previousRequestFields = CachedDataObjects.PreviousRequestFields;
                previousRequestAttachmentsList = CachedDataObjects.PreviousRequestAttachments;
            }

            transactionID = Intent.GetStringExtra("transactionID") != null ? long.Parse(Intent.GetStringExtra("transactionID")) : -1;

            // Read-only mode follows from the action type alone. ApplyInputFieldSettings,
            // LoadFlexValueSet and the attachment views all check it.
            formIsReadOnly = actionType == ACTION_TYPE_DELETE_APPROVED;

            // ToUpper makes the match case-insensitive; for example "xxx_mobile_req_change_pic"
            // also enables picture mode.
            changePictureMode = serviceInfo.SELF_SERVICE_ID.ToUpper() == CHANGE_PIC_SERVICE_NAME;

        }

        /// <summary>
        /// Loads the data from the server for the first time and bind the data levels as well
        /// </summary>
        private async Task LoadData()
		{
			// One progress dialog covers the whole first load. LoadSelfServiceDetails must finish
			// before LoadInstructionMessage, because the instruction defaults are read from
			// selfServicePageColumns[0]. Both methods catch their own exceptions, so Dismiss is
			// reached.
			var progressTitle = GetString(Resource.String.pleaseWait);
			var progress = MelvovanApp.ShowProgressDialog(this, progressTitle, false);

            await LoadSelfServiceDetails();

            await LoadInstructionMessage();

            ProcessAttachmentTypes();

			progress.Dismiss();
        }

        #endregion

        #region Loading Views and Data from network

        /// <summary>
        /// Fetches the page layout and builds the form. Every column then gets a cache entry, a
        /// view if displayed, default values (create mode only), flex value sets and
        /// previous-request values. Synchronization stays off during this, is switched on at the
        /// end, and queued context columns are replayed last. If there is no layout URL or the
        /// service returns nothing, no fields are built and the save button stays hidden.
        /// </summary>
        private async Task LoadSelfServiceDetails()
        {
            // Hide Save button first
            uiSelfServiceSave.Visibility = ViewStates.Invisible;

            // Clear fields cache
            if (selfServicePageColumnsTable != null)
            {
                selfServicePageColumnsTable.Clear();
            }

            try
            {
                var url = Common.GetLinkUrl(serviceInfo.apiLinks, "servicePageLayout");
                if (!string.IsNullOrWhiteSpace(url))
                {
                    // The same layout URL is used again with a context value in
                    // LoadContextFieldPageLayout.
                    selfServicePageColumns = await EmployeeSelfServiceDataService.GetEmployeeSelfServicePageLayoutAsync(url, DateTime.Now);

                    // Create the columns cache
                    if (selfServicePageColumns != null)
                    {
                        // Each entry starts without an edit text and with empty parameter
                        // dictionaries. BuildLayout and the Prepare*Parameters methods fill them
                        // later.
                        selfServicePageColumnsTable = selfServicePageColumns.ToDictionary(
                            c => c.COL_CODE,
                            c => new ColumnCacheEntry()
                            {
                                Column = c,
                                ColumnEditText = null,
                                DefaultValueParameters = new Dictionary<string, string>(),
                                FlexValueSetParameters = new Dictionary<string, string>()
                            });
                    }
                    // If the fetch returned null, the table is the cleared one from above, the
                    // ordered list is empty and BuildLayout returns without touching the views.
                    if (selfServicePageColumnsTable != null)
                    {
                        // Order the table based on the original sequence
                        orderedSelfServicePageColumns = selfServicePageColumnsTable.Values.OrderBy((item) => item.Column.COL_SEQ).ToList();

                        // Set the self service title
                        SetSelfServiceTitle();

                        // Build the layout of the entry fields
                        BuildLayout(orderedSelfServicePageColumns);

                        // Prepare the attachments page first
                        uiAttachmentContentContainer.Visibility = serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE ? ViewStates.Visible : ViewStates.Gone;
                        uiAddAttachment.Visibility = serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE && !formIsReadOnly ? ViewStates.Visible : ViewStates.Gone;

                        uiSelfServiceSave.Visibility = ViewStates.Visible;
                        // Turned off so that values written while defaults and previous fields are
                        // applied do not start dependent-column synchronization for each change.
                        columnsSynchronizationEnabled = false;

                        // Do for create mode only 
                        try
                        {
                            // Only create mode computes defaults. Update and delete modes get
                            // their values from previous request fields below, but flex value sets
                            // are loaded in every mode.
                            if (actionType == ACTION_TYPE_CREATE)
                            {
                                await EvaluateDefaultValues(orderedSelfServicePageColumns);
                            }

                            // Evaluate the flex value sets
                            await EvaluateFlexValueSets(orderedSelfServicePageColumns);
                        }
                        catch (Exception ex)
                        {
                            MelvovanApp.HandleException(ex, this);
                        }

                        // Bind previous request fields
                        BindPreviousRequestFields(orderedSelfServicePageColumns);

                        // Note: re-enable the synchronization at the end of the whole process
                        columnsSynchronizationEnabled = true;

                        // Prepare the attachments page
                        PrepareAttachmentsList();
                    }
                }

                // Process pending synchronization
                if (pendingContextFieldsWaitingForSynch.Count > 0)
                {
                    foreach (var column in pendingContextFieldsWaitingForSynch)
                    {
                        await SyncWithDependentColumns(selfServicePageColumnsTable[column.COL_CODE]);
                    }
                    pendingContextFieldsWaitingForSynch.Clear();
                }
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                // Runs whether or not loading succeeded, so the form always opens at its top.
                uiSelfServiceScollView.ScrollTo(0, 0);
            }
        }

        /// <summary>
        /// Loads the extra columns that belong to a given context value and splices them into the
        /// main form. It calls the main layout URL with the value as an extra argument, builds the
        /// columns as a context layout, and always computes defaults and flex value sets for them,
        /// in every action type. It then binds previous values. A blank value returns at once,
        /// leaving the form without context fields.
        /// </summary>
        private async Task LoadContextFieldPageLayout(string contextFieldValue)
        {
            if (string.IsNullOrWhiteSpace(contextFieldValue))
            {
                return;
            }

            try
            {
                var url = Common.GetLinkUrl(serviceInfo.apiLinks, "servicePageLayout");
                if (!string.IsNullOrWhiteSpace(url))
                {
                    contextFieldPageColumns = await EmployeeSelfServiceDataService.GetEmployeeSelfServicePageLayoutAsync(url, DateTime.Now, contextFieldValue);

                    // Create the columns cache
                    if (contextFieldPageColumns != null)
                    {
                        // Entries are sorted by COL_SEQ before BuildLayout, so each one is
                        // inserted relative to the main columns in sequence order.
                        orderedContextFieldPageColumns =
                            contextFieldPageColumns
                            .OrderBy((item) => item.COL_SEQ)
                            .Select(
                                c => new ColumnCacheEntry()
                                {
                                    Column = c,
                                    ColumnEditText = null,
                                    DefaultValueParameters = new Dictionary<string, string>(),
                                    FlexValueSetParameters = new Dictionary<string, string>()
                                }).ToList();
                    }

                    // Build the layout of the entry fields
                    BuildLayout(orderedContextFieldPageColumns, true);

                    // Process context fields default columns values and flex value sets
                    columnsSynchronizationEnabled = false;
                    // try/finally turns synchronization back on even if evaluation throws. The
                    // outer catch then reports the error.
                    try
                    {
                        await EvaluateDefaultValues(orderedContextFieldPageColumns);
                        await EvaluateFlexValueSets(orderedContextFieldPageColumns);
                        BindPreviousRequestFields(orderedContextFieldPageColumns);
                    }
                    finally
                    {
                        columnsSynchronizationEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Picks which instruction message to request and shows the banner only when the translated
        /// result is non-blank. It needs the layout loaded first, because the defaults live on the
        /// first layout column; with no columns nothing is requested and the banner keeps its
        /// layout visibility.
        /// </summary>
        private async Task LoadInstructionMessage()
        {
            try
            {
                var url = Common.GetLinkUrl(serviceInfo.apiLinks, "servicePageLayoutInstructionMessage");
                if (!string.IsNullOrWhiteSpace(url))
                {
                    if ((selfServicePageColumns != null) && (selfServicePageColumns.Count > 0))
                    {
                        var baseColumn = selfServicePageColumns[0];
                        // The app-level message prefers INSTRUCTION_MESSAGE_APP and falls back to
                        // DEFAULT_INS_MSG_APP when that is blank.
                        var defaultInstructionMessage = !string.IsNullOrWhiteSpace(baseColumn.INSTRUCTION_MESSAGE_APP) ? baseColumn.INSTRUCTION_MESSAGE_APP : baseColumn.DEFAULT_INS_MSG_APP;
                        string instructionMessageCode = baseColumn.INSTRUCTION_MESSAGE;

                        // An explicit message code wins. Otherwise the per-action default is
                        // chosen: create uses the CRT default, both update types use UPD and
                        // delete uses DEL. An unknown action type leaves the code blank.
                        if (string.IsNullOrWhiteSpace(instructionMessageCode))
                        {
                            if (actionType == ACTION_TYPE_CREATE)
                            {
                                instructionMessageCode = baseColumn.DEFAULT_INS_MSG_CRT;
                            }
                            else if ((actionType == ACTION_TYPE_UPDATE) || (actionType == ACTION_TYPE_UPDATE_APPROVED))
                            {
                                instructionMessageCode = baseColumn.DEFAULT_INS_MSG_UPD;
                            }
                            else if (actionType == ACTION_TYPE_DELETE_APPROVED)
                            {
                                instructionMessageCode = baseColumn.DEFAULT_INS_MSG_DEL;
                            }
                        }
                        // Language is "AR" when the app runs in an Arabic locale, otherwise "EN";
                        // the same rule is used for every server call here.
                        var translationResult = await EmployeeSelfServiceDataService.GetEmployeeSelfServicePageLayoutInstructionMessageAsync(url, defaultInstructionMessage, instructionMessageCode, MelvovanApp.IsArabicLocale ? "AR" : "EN");
                        instructionMessage = translationResult?.Result;
                        uiSelfServiceInstructionMessage.Visibility = !string.IsNullOrWhiteSpace(instructionMessage) ? ViewStates.Visible : ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
        }

        #endregion

        #region Setting up the page Views

        /// <summary>
        /// Convert the list of attachments into MIME format to be used by file picker
        /// Expected form: #ext,ext#ext,ext,ext#ext,ext,ex
        /// where ext stands for extension such as .pdf, .txt, .png, .csv and so on
        /// </summary>
        private void ProcessAttachmentTypes()
        {
            // Remove leasing and trailing # from attachments supported types
            if (!string.IsNullOrWhiteSpace(serviceInfo.SELF_SERVICE_ATTACH_TYPES) && serviceInfo.SELF_SERVICE_ATTACH_TYPES.StartsWith("#"))
            {
                // Only one '#' is removed from each end. Example: "#.pdf,.png#.txt#" becomes
                // ".pdf,.png#.txt#" here, ".pdf,.png#.txt" below, and splits into [".pdf,.png",
                // ".txt"].
                serviceInfo.SELF_SERVICE_ATTACH_TYPES = serviceInfo.SELF_SERVICE_ATTACH_TYPES.Remove(0, 1);
            }
            // This check uses IsNullOrEmpty while the first uses IsNullOrWhiteSpace. A
            // whitespace-only value passes both checks unchanged, because it neither starts nor
            // ends with '#'.
            if (!string.IsNullOrEmpty(serviceInfo.SELF_SERVICE_ATTACH_TYPES) && serviceInfo.SELF_SERVICE_ATTACH_TYPES.EndsWith("#"))
            {
                serviceInfo.SELF_SERVICE_ATTACH_TYPES = serviceInfo.SELF_SERVICE_ATTACH_TYPES.Remove(serviceInfo.SELF_SERVICE_ATTACH_TYPES.Length - 1);
            }
            // The result stays null when the service defines no attachment types.
            attachmentTypesMIME = serviceInfo.SELF_SERVICE_ATTACH_TYPES?.Split('#');
        }

        /// <summary>
        /// Creates the views for a list of column entries and, for a context layout, merges the
        /// entries into the main collections. For every entry it resets the value and the
        /// requirement flags and hooks PropertyChanged. Displayed columns then get an inflated
        /// field view registered in selfServiceFieldsContainers. The main layout first empties the
        /// content container; a context layout inserts each view before the first later displayed
        /// field instead. A null or empty list returns before anything is cleared.
        /// </summary>
        private void BuildLayout(List<ColumnCacheEntry> columnsList, bool isContextFieldLayout = false)
        {
            if (columnsList == null || columnsList.Count == 0)
            {
                return;
            }

            // Clean up container view first
            if (!isContextFieldLayout)
            {
                uiSelfServiceContentContainer.RemoveAllViews();
            }

            FrameLayout selfServiceFieldContainer = null;
            TextInputLayout selfServiceFieldInputLayout = null;
            
            // Build the content tree
            LinearLayout.LayoutParams layoutParams = null;
            int selfServiceEntryMargin = (int)Resources.GetDimension(Resource.Dimension.selfServiceEntryMargin);
            foreach (var columnCache in columnsList)
            {
                // Reset the column value before proceeding
                columnCache.Column.TrySetColumnValue(null, true);

                // Reset evel validation flags
                columnCache.DefaultValueRequirementsSatisfied = true;
                columnCache.FlexValueSetRequirementsSatisfied = true;

                // Add property changed event hook
                columnCache.Column.PropertyChanged += Column_PropertyChanged;

                // Check if the page is context field page, then update the main page collection
                if (isContextFieldLayout)
                {
                    // Context columns join every main collection. Dictionary.Add throws if a
                    // context COL_CODE already exists in the main table.
                    selfServicePageColumns.Add(columnCache.Column);
                    selfServicePageColumnsTable.Add(columnCache.Column.COL_CODE, columnCache);
                    // Splices by sequence. Example: main seqs 10, 20, 30 and a context seq 25
                    // gives 10, 20, 25, 30; a seq of 40 with no later column is appended.
                    var nextColumn = orderedSelfServicePageColumns.Where(c => (c.Column.COL_SEQ > columnCache.Column.COL_SEQ)).FirstOrDefault();
                    if (nextColumn != null)
                    {
                        orderedSelfServicePageColumns.Insert(orderedSelfServicePageColumns.IndexOf(nextColumn), columnCache);
                    }
                    else
                    {
                        orderedSelfServicePageColumns.Add(columnCache);
                    }
                }
                
                // Visible in UI fields only should have a layout
                if (columnCache.Column.COL_DISPLAY_FLAG && (columnCache.Column.COL_DISPLAY_IN_SSHR_ENTRY))
                {
                    // Get container view
                    selfServiceFieldContainer = (FrameLayout)Helpers.ClientTheme.InflateThemedContent(this, Resource.Layout.SelfServiceFieldView, uiSelfServiceContentContainer, false);

                    // Input layout reference
                    selfServiceFieldInputLayout = selfServiceFieldContainer.FindViewById<TextInputLayout>(Resource.Id.selfServiceFieldInputLayout);

                    // Register the input layout in the cache table
                    selfServiceFieldsContainers.Add(columnCache.Column.COL_CODE, selfServiceFieldContainer);

                    // Call input field layout settings
                    layoutParams = ApplyInputFieldSettings(columnCache, selfServiceFieldInputLayout);

                    // Only a top margin is applied, giving the spacing between stacked fields.
                    layoutParams.SetMargins(0, selfServiceEntryMargin, 0, 0);

                    // Append to root container
                    if (!isContextFieldLayout)
                    {
                        uiSelfServiceContentContainer.AddView(selfServiceFieldContainer, layoutParams);
                    }
                    else
                    {
                        // The entry was already spliced into the ordered list, so the search looks
                        // for a strictly greater COL_SEQ to skip itself. It also skips hidden
                        // columns, which have no view to position against. Example: context seq 25
                        // before a displayed 30 is added at 30's child index.
                        var lastColumn = orderedSelfServicePageColumns.Where(c => (c.Column.COL_DISPLAY_FLAG && c.Column.COL_DISPLAY_IN_SSHR_ENTRY && (c.Column.COL_SEQ > columnCache.Column.COL_SEQ))).FirstOrDefault();
                        if (lastColumn != null)
                        {
                            uiSelfServiceContentContainer.AddView(selfServiceFieldContainer, uiSelfServiceContentContainer.IndexOfChild(selfServiceFieldsContainers[lastColumn.Column.COL_CODE]), layoutParams);
                        }
                        else
                        {
                            uiSelfServiceContentContainer.AddView(selfServiceFieldContainer, layoutParams);
                        }
                    }

                    // Relay the click event the container view
                    selfServiceFieldInputLayout.Touch += UiSelfServiceFieldInputLayout_Touch;

                }
            }
        }

		/// <summary>
		/// Fills the header: the localized service description becomes the toolbar title and the
		/// action name the subtitle. A target employee strip with a default avatar is shown when a
		/// target employee was passed, and the real avatar loads later. UPDATE and UPDATE_APPROVED
		/// share the same label.
		/// </summary>
		private void SetSelfServiceTitle()
		{
			try
			{
				LinearLayout uiTargetEmployeeContainer = FindViewById<LinearLayout>(Resource.Id.selfServiceActionTargetEmployee);
				TextView uiSelfServiceActionTitle = FindViewById<TextView>(Resource.Id.selfServiceActionTitle);
				TextView uiSelfServiceActionSubtitle = FindViewById<TextView>(Resource.Id.selfServiceActionSubtitle);
				ImageViewAsync uiSelfServiceActionTargetEmployeeAvatar = FindViewById<ImageViewAsync>(Resource.Id.selfServiceActionTargetEmployeeAvatar);
				TextView uiSelfServiceActionTargetEmployeeName = FindViewById<TextView>(Resource.Id.selfServiceActionTargetEmployeeName);
				TextView uiSelfServiceActionTargetEmployeeTitle = FindViewById<TextView>(Resource.Id.selfServiceActionTargetEmployeeTitle);

				string actionName = "";
				switch (actionType)
				{
					case ACTION_TYPE_CREATE:
						actionName = GetString(Resource.String.selfServiceTypeCreate);
					break;
					case ACTION_TYPE_UPDATE:
						actionName = GetString(Resource.String.selfServiceTypeUpdate);
					break;
					case ACTION_TYPE_UPDATE_APPROVED:
						actionName = GetString(Resource.String.selfServiceTypeUpdate);
					break;
					case ACTION_TYPE_DELETE_APPROVED:
						actionName = GetString(Resource.String.selfServiceTypeDelete);
					break;
					default:
					break;
				}
				uiSelfServiceToolbar.Title = MelvovanApp.IsArabicLocale ? serviceInfo.SELF_SERVICE_DESC_AR : serviceInfo.SELF_SERVICE_DESC_EN;
				uiSelfServiceActionTitle.Text = actionName;

				if (targetEmployeeInfo != null)
				{
					uiTargetEmployeeContainer.Visibility = ViewStates.Visible;
					uiSelfServiceActionTargetEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
					uiSelfServiceActionTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
					uiSelfServiceActionTargetEmployeeTitle.Text = targetEmployeeInfo.TargetEmployeePosition;

					// The default drawable set just above stays visible until this load replaces
					// it.
					Graphics.LoadAvatar(targetEmployeeInfo.TargetEmployeeAvatarUrl, uiSelfServiceActionTargetEmployeeAvatar, AvatarSizeConstants.Small, true);
				}
				else
				{
					uiTargetEmployeeContainer.Visibility = ViewStates.Gone;
				}

                // When there is no target employee the container is gone, so this avatar click
                // cannot fire.
                uiSelfServiceActionTargetEmployeeAvatar.Click += UiSelfServiceActionTargetEmployeeAvatar_Click;
            }
            catch (Exception ex)
			{
				ex.ToString();
			}
		}

        /// <summary>
        /// Configures one field's edit text from its column and returns layout params whose width
        /// depends on the input type. The inflated field layout must contain selfServiceFieldInput;
        /// otherwise nothing is configured and null is returned.
        /// </summary>
        private LinearLayout.LayoutParams ApplyInputFieldSettings(ColumnCacheEntry columnCache, TextInputLayout selfServiceFieldInputLayout)
        {
            // For different input types, different icons are set
            AdvancedEditText editText = null;

            // Container weight
            LinearLayout.LayoutParams layoutParams = null;

            // Set container views and the needed properties
            editText = selfServiceFieldInputLayout.FindViewById<AdvancedEditText>(Resource.Id.selfServiceFieldInput);
            // The frame is drawn by the input layout so it surrounds both hint and text.
            // SetFieldError later swaps only the edit text background to show the error frame.
            editText.Background = null;
            selfServiceFieldInputLayout.Background = Graphics.CreateSelfServiceInputFieldBackground(this);

            // Field data binding
            selfServiceFieldInputLayout.Hint = MelvovanApp.IsArabicLocale ? columnCache.Column.COL_NAME_AR : columnCache.Column.COL_NAME_US;
            // Required fields get a trailing marker; for example the hint "Start Date" becomes
            // "Start Date *".
            selfServiceFieldInputLayout.Hint = columnCache.Column.COL_REQUIRED_FLAG ? selfServiceFieldInputLayout.Hint + " *" : selfServiceFieldInputLayout.Hint;

            if (editText != null)
            {
                // Keep the view reference
                columnCache.ColumnEditText = editText;

                // Column value changing events
                editText.Tag = columnCache.Column.COL_CODE;
                editText.IconClick += SelfServiceFieldInput_IconClick;
                editText.FocusChange += SelfServiceFieldInput_FocusChange;
                editText.TextChanged += SelfServiceFieldInput_TextChanged;

                // Enabled state here comes only from the column flag and read-only mode.
                // LoadFlexValueSet refines it later with flex requirements and
                // COL_READONALY_IN_SSHR.
                editText.Enabled = columnCache.Column.COL_ENABLED_FLAG && !formIsReadOnly;
                selfServiceFieldInputLayout.Enabled = columnCache.Column.COL_ENABLED_FLAG && !formIsReadOnly;

                // Limit the maximum allowed characters
                editText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(columnCache.Column.COL_FLEX_VALUE_MAX_SIZE) });

                // String, flex value set and list types take the full width, while number, date
                // and time use the fixed bounded width. Date and time show an end icon that opens
                // a picker through SelfServiceFieldInput_IconClick.
                switch (columnCache.Column.COL_INPUT_TYPE)
                {
                    case InputTypeConstants.InputTypeString:
                        editText.InputType = InputTypes.ClassText;
                        layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        break;
                    case InputTypeConstants.InputTypeNumber:
                        editText.InputType = InputTypes.ClassNumber;
                        layoutParams = new LinearLayout.LayoutParams((int)this.Resources.GetDimension(Resource.Dimension.boundedInputFieldWidth), LinearLayout.LayoutParams.WrapContent);
                        break;
                    case InputTypeConstants.InputTypeDate:
                        editText.InputType = InputTypes.ClassDatetime | InputTypes.DatetimeVariationDate;
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.Ic_date_range_black_24dp), editText.CompoundDrawableTintList), null);
                        layoutParams = new LinearLayout.LayoutParams((int)this.Resources.GetDimension(Resource.Dimension.boundedInputFieldWidth), LinearLayout.LayoutParams.WrapContent);
                        break;
                    case InputTypeConstants.InputTypeTime:
                        editText.InputType = InputTypes.ClassDatetime | InputTypes.DatetimeVariationTime;
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.ic_access_time_black_24dp), editText.CompoundDrawableTintList), null);
                        layoutParams = new LinearLayout.LayoutParams((int)this.Resources.GetDimension(Resource.Dimension.boundedInputFieldWidth), LinearLayout.LayoutParams.WrapContent);
                        break;
                    // No keyboard input is possible: InputType Null and no key listener mean
                    // values arrive only from the popup list filled by EvaluateColumnFlexValueSet.
                    case InputTypeConstants.InputTypeFlexValueSet:
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.ic_arrow_drop_down_black_24dp), editText.CompoundDrawableTintList), null);
                        editText.InputType = InputTypes.Null;
                        editText.KeyListener = null;
                        layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        RegisterForContextMenu(editText);
                        break;
                    // Every other type, including list of values and dependent flex value sets, is
                    // also keyboard-free. Its end icon opens the ShowListOfValues dialog.
                    default:
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.ic_list_black_24dp), editText.CompoundDrawableTintList), null);
                        editText.InputType = InputTypes.Null;
                        editText.KeyListener = null;
                        layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        RegisterForContextMenu(editText);
                        break;
                }
            }
            return layoutParams;
        }

        #endregion

        #region Processing default values for fields and flex value sets

        /// <summary>
        /// Re-evaluates everything that depends on one column after its value changes. For a
        /// context column, the old context fields are removed first and fields for the new value
        /// are loaded. Then each column named in COL_VALUE_AFFECTS gets its default value and flex
        /// value set again, in COL_SEQ order. Setting a dependent value fires
        /// Column_PropertyChanged, which can start a nested call of this method.
        /// </summary>
        private async Task SyncWithDependentColumns(ColumnCacheEntry columnCache)
        {
            // Show progress dialog first
            if (columnsSyncronizationProgress == null)
            {
                columnsSyncronizationProgress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.pleaseWait), false);
            }
            else
            {
                columnsSyncronizationProgress.Show();
            }

            // Increase the level
            columnsSynchronizationLevel++;

            try
            {
                // Check if this is a context field
                if (columnCache.Column.IS_CONTEXT)
                {
                    // Detaching runs even when the new value is blank, so clearing a context
                    // column removes its old sub-layout without loading another.
                    DeAttachContextFieldPageLayout();   // Remove non-displayed fields from base layout, as they will be calculated again for the new context value
                    if (!string.IsNullOrWhiteSpace(columnCache.Column.COL_VALUE_TEXT))
                    {
                        await LoadContextFieldPageLayout(columnCache.Column.COL_VALUE_TEXT);
                    }
                }

                // Get the columns to be synchronized and their order
                List<ColumnCacheEntry> dependentColumns = new List<ColumnCacheEntry>();
                // Every name in COL_VALUE_AFFECTS must be a key of the table. A missing key throws
                // KeyNotFoundException, which the catch below reports, and the remaining
                // dependents are skipped.
                foreach (string columnName in columnCache.Column.COL_VALUE_AFFECTS)
                {
                    dependentColumns.Add(selfServicePageColumnsTable[columnName]);
                }
                dependentColumns = dependentColumns.OrderBy((item) => item.Column.COL_SEQ).ToList();

                // Prepare dependent fields : process default values and load the flex value set entries
                foreach (var dependantColumn in dependentColumns)
                {
                    // The default is set before the flex value set is loaded, so the flex
                    // parameters can read values the default step just wrote.
                    await EvaluateColumnDefaultValue(dependantColumn);
                    await EvaluateColumnFlexValueSet(dependantColumn);
                }
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                columnsSynchronizationLevel--;
                // The dialog is dismissed at zero rather than reset, so the next call shows the
                // same instance again.
                if (columnsSynchronizationLevel < 1)
                {
                    columnsSyncronizationProgress.Dismiss();
                }
            }
        }

        /// <summary>
        /// Columns are awaited one by one in list order, so each default can use values set by
        /// earlier columns as parameters.
        /// </summary>
        private async Task EvaluateDefaultValues(List<ColumnCacheEntry> columnsList)
        {
            foreach (var columnCache in columnsList)
            {
                await EvaluateColumnDefaultValue(columnCache);
            }
        }

        /// <summary>
        /// Computes and writes one column's default value. Type "S" asks the server, with
        /// parameters built from other columns. Type "A" copies the code and display text of the
        /// column named by the first default parameter. Any other type uses COL_DEFAULT_VALUE as
        /// both code and description. COL_DEFAULT_TYPE must not be null, since ToUpper is called on
        /// it.
        /// </summary>
        private async Task EvaluateColumnDefaultValue(ColumnCacheEntry columnCache)
        {
            // Starting from an empty entry means a missing URL, missing required parameters or a
            // server failure write an empty value instead of keeping the old one.
            ListOfValuesEntry value = new ListOfValuesEntry() { LIST_CODE = "", LIST_DESC = "" };
            if (columnCache.Column.COL_DEFAULT_TYPE.ToUpper() == "S")
            {
                string url = Common.GetLinkUrl(columnCache.Column.apiLinks, "columnDefaultValue");
                if (!string.IsNullOrWhiteSpace(url))
                {
                    if (PrepareDefaultValueParameters(columnCache))
                    {
                        try
                        {
                            // ConfigureAwait(true) brings the continuation back to the UI thread,
                            // which is needed because the edit text is touched afterwards.
                            value = await EmployeeSelfServiceDataService.GetSelfServicePageColumnDefaultValue(url, MelvovanApp.IsArabicLocale ? "AR" : "EN", columnCache.DefaultValueParameters).ConfigureAwait(true);
                        }
                        catch (Exception ex)
                        {
                            MelvovanApp.HandleException(ex, this);
                        }
                    }
                }
            }
            // Automatic default value taken from the column named by the first default value parameter
            else if ((columnCache.Column.COL_DEFAULT_TYPE.ToUpper() == "A") && (columnCache.Column.COL_DEFAULT_VALUE_PARAMS.Count > 0) && selfServicePageColumnsTable.ContainsKey(columnCache.Column.COL_DEFAULT_VALUE_PARAMS[0].PARAMETER_NAME))
            {
                var parentColumn = selfServicePageColumnsTable[columnCache.Column.COL_DEFAULT_VALUE_PARAMS[0].PARAMETER_NAME];
                value = new ListOfValuesEntry() { LIST_CODE = parentColumn.Column.COL_VALUE_TEXT, LIST_DESC = parentColumn.Column.COL_DISPLAY_TEXT };
            }
            else
            {
                value = new ListOfValuesEntry() { LIST_CODE = columnCache.Column.COL_DEFAULT_VALUE, LIST_DESC = columnCache.Column.COL_DEFAULT_VALUE };
            }

            if (columnCache.ColumnEditText != null)
            {
                // An earlier error on the field is cleared because its value is about to be
                // replaced.
                SetFieldError(columnCache.ColumnEditText, "");
            }

            // For these selection columns the description is looked up in the flex value set and
            // replaced by the first server match, so the stored code comes from the set. A
            // description with no match yields null, which clears the column.
            if (columnCache.Column.IS_SELECTION_COLUMN && (columnCache.Column.COL_DEFAULT_TYPE.ToUpper() == "C") && (columnCache.Column.COL_FLEX_VALUE_VALIDATION_TYPE.ToUpper() != "N"))
            {
                if (!string.IsNullOrWhiteSpace(value.LIST_DESC))
                {
                    // Match default value with passed match
                    value = await MatchFlexValueSetEntry(columnCache, value.LIST_DESC);
                }
            }

            // Selection columns store the whole entry, code and description; other columns store
            // only LIST_CODE as text.
            if (columnCache.Column.IS_SELECTION_COLUMN)
            {
                columnCache.Column.TrySetColumnValue(value, true);
            }
            else
            {
                columnCache.Column.TrySetColumnValue(value.LIST_CODE, false);
            }
        }

        /// <summary>
        /// Rebuilds DefaultValueParameters from COL_DEFAULT_VALUE_PARAMS. Each parameter names
        /// another column whose COL_VALUE_TEXT becomes the value. The first required parameter with
        /// a blank value stops the loop, sets DefaultValueRequirementsSatisfied to false and makes
        /// the method return false. Every parameter name must exist in the table, otherwise the
        /// lookup throws to the caller.
        /// </summary>
        private bool PrepareDefaultValueParameters(ColumnCacheEntry columnCache)
        {
            bool allRequiredExists = true;

            columnCache.DefaultValueRequirementsSatisfied = true;
            columnCache.DefaultValueParameters.Clear();
            foreach (DynamicSelfServiceParameter param in columnCache.Column.COL_DEFAULT_VALUE_PARAMS)
            {
                // Optional parameters are added even when blank. Example: DEPT required = "10" and
                // GRADE optional = "" gives {DEPT: "10", GRADE: ""} and true; DEPT = "" stops at
                // once with false.
                if ((param.REQUIRED && !string.IsNullOrWhiteSpace(selfServicePageColumnsTable[param.PARAMETER_NAME].Column.COL_VALUE_TEXT)) || (!param.REQUIRED))
                {
                    // A repeated parameter name keeps its first value.
                    if (!columnCache.DefaultValueParameters.ContainsKey(param.PARAMETER_NAME))
                    {
                        columnCache.DefaultValueParameters.Add(param.PARAMETER_NAME, selfServicePageColumnsTable[param.PARAMETER_NAME].Column.COL_VALUE_TEXT);
                    }
                }
                else
                {
                    allRequiredExists = false;
                    columnCache.DefaultValueRequirementsSatisfied = false;
                    break;
                }
            }
            // Support selecting list flex value set parameters only
            if (!string.IsNullOrWhiteSpace(columnCache.Column.COL_FLEX_VALUE_SET_CODE))
            {
                // Flex parameters are merged with TryAdd, so a default parameter with the same
                // name wins. The flex check result does not change this method's return value.
                PrepareFlexValueSetParameters(columnCache);
                foreach (var param in columnCache.FlexValueSetParameters)
                {
                    columnCache.DefaultValueParameters.TryAdd(param.Key, param.Value);
                }
            }
            return allRequiredExists;
        }

        /// <summary>
        /// Sequential, in list order, like EvaluateDefaultValues.
        /// </summary>
        private async Task EvaluateFlexValueSets(List<ColumnCacheEntry> columnsList)
        {
            foreach (var columnCache in columnsList)
            {
                await EvaluateColumnFlexValueSet(columnCache);
            }
        }

        /// <summary>
        /// Attaches the loaded flex value set to the field as a popup list with its icon at the
        /// end. A null result removes the popup, for example when required parameters are missing.
        /// </summary>
        private async Task EvaluateColumnFlexValueSet(ColumnCacheEntry columnCache)
        {
            var result = await LoadFlexValueSet(columnCache);
            if (columnCache.ColumnEditText != null)
            {
                if (result != null)
                {
                    columnCache.ColumnEditText.PopupListIconLocation = IconPositionConstants.End;
                    columnCache.ColumnEditText.PopupListAdaptor = result;
                    columnCache.ColumnEditText.PopupListItemSelected += ColumnEditText_PopupListItemSelected;
                }
                else
                {
                    columnCache.ColumnEditText.PopupListAdaptor = null;
                }
            }

        }

        /// <summary>
        /// Loads a column's flex value set and refreshes the field's enabled state. Entries are
        /// fetched only for flex value set input columns that have a view, a URL and all required
        /// parameters. Other list types use the dialog in ShowListOfValues instead.
        /// </summary>
        private async Task<List<ListOfValuesEntry>> LoadFlexValueSet(ColumnCacheEntry columnCache)
        {
            List<ListOfValuesEntry> result = null;

            if (!string.IsNullOrWhiteSpace(columnCache.Column.COL_FLEX_VALUE_SET_CODE) && (columnCache.ColumnEditText != null))
            {
                string url = Common.GetLinkUrl(columnCache.Column.apiLinks, "columnFlexValueSet");
                // Short-circuit order matters: PrepareFlexValueSetParameters runs only when a URL
                // exists, and it also updates FlexValueSetRequirementsSatisfied, which the enabled
                // check below reads.
                if (!string.IsNullOrWhiteSpace(url) && PrepareFlexValueSetParameters(columnCache) && (columnCache.Column.COL_INPUT_TYPE == InputTypeConstants.InputTypeFlexValueSet))
                {
                    result = await EmployeeSelfServiceDataService.GetSelfServicePageColumnFlexValueSetEntries(url, MelvovanApp.IsArabicLocale ? "AR" : "EN", columnCache.FlexValueSetParameters).ConfigureAwait(true);
                    if (result != null)
                    {
                        // A blank first entry lets the user clear the selection from the popup.
                        result.Insert(0, new ListOfValuesEntry() { LIST_CODE = "", LIST_DESC = "", LIST_ADDITIONAL_DESC = "" });
                    }
                }
            }

            // The enabled state is refreshed even when nothing was fetched. Example: a dependent
            // field whose required parent is blank gets FlexValueSetRequirementsSatisfied false
            // and stays disabled until the parent is chosen and synchronization runs again.
            if (columnCache.ColumnEditText != null)
            {
                // Then refresh validation rules with respect of flex value set enablement
                var enabledField = columnCache.Column.COL_ENABLED_FLAG && columnCache.FlexValueSetRequirementsSatisfied && !columnCache.Column.COL_READONALY_IN_SSHR && !formIsReadOnly;
                selfServiceFieldsContainers[columnCache.Column.COL_CODE].Enabled =
                    enabledField;
                selfServiceFieldsContainers[columnCache.Column.COL_CODE].FindViewById<TextInputLayout>(Resource.Id.selfServiceFieldInputLayout).Enabled = enabledField;
                columnCache.ColumnEditText.Enabled = enabledField;
            }

            return result;
        }

        /// <summary>
        /// Same rules as PrepareDefaultValueParameters, for COL_FLEX_VALUE_SET_PARAMS. The values
        /// come from the named columns, optional blanks are kept, duplicates keep their first
        /// value, and the first required blank stops with false.
        /// </summary>
        private bool PrepareFlexValueSetParameters(ColumnCacheEntry columnCache)
        {
            bool allRequiredExists = true;

            columnCache.FlexValueSetRequirementsSatisfied = true;
            columnCache.FlexValueSetParameters.Clear();
            foreach (DynamicSelfServiceParameter param in columnCache.Column.COL_FLEX_VALUE_SET_PARAMS)
            {
                if ((param.REQUIRED && !string.IsNullOrWhiteSpace(selfServicePageColumnsTable[param.PARAMETER_NAME].Column.COL_VALUE_TEXT)) || (!param.REQUIRED))
                {
                    if (!columnCache.FlexValueSetParameters.ContainsKey(param.PARAMETER_NAME))
                    {
                        columnCache.FlexValueSetParameters.Add(param.PARAMETER_NAME, selfServicePageColumnsTable[param.PARAMETER_NAME].Column.COL_VALUE_TEXT);
                    }
                }
                else
                {
                    allRequiredExists = false;
                    columnCache.FlexValueSetRequirementsSatisfied = false;
                    break;
                }
            }
            return allRequiredExists;
        }

        /// <summary>
        /// Looks up a typed or default description in the column's flex value set and returns the
        /// first entry the server sends back, passing the description and the arguments 1 and 1.
        /// Returns null when there is no URL, a required parameter is missing, the list is empty or
        /// the call throws. It shows its own progress dialog, which is always dismissed in finally.
        /// </summary>
        private async Task<ListOfValuesEntry> MatchFlexValueSetEntry(ColumnCacheEntry columnCache, string listDescription)
        {
            var progressTitle = GetString(Resource.String.pleaseWait);
            var progress = MelvovanApp.ShowProgressDialog(this, progressTitle, false);

            ListOfValuesEntry match = null;
            try
            {
                string url = Common.GetLinkUrl(columnCache.Column.apiLinks, "columnFlexValueSet");
                if (!string.IsNullOrWhiteSpace(url) && PrepareFlexValueSetParameters(columnCache))
                {
                    var matches = await EmployeeSelfServiceDataService.GetSelfServicePageColumnFlexValueSetEntries(url, MelvovanApp.IsArabicLocale ? "AR" : "EN", columnCache.FlexValueSetParameters, 1, 1, listDescription).ConfigureAwait(true);
                    if ((matches != null) && (matches.Count > 0))
                    {
                        match = matches[0];
                    }
                }
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                progress.Dismiss();
            }
            return match;
        }

        /// <summary>
        /// Writes the previous request's values into matching columns, matched by FieldName against
        /// COL_CODE. Fields with a null FieldValue and columns with no match are left as they are.
        /// The flag set meanwhile keeps Column_PropertyChanged from updating rollback buttons in
        /// UPDATE_APPROVED mode; UPDATE mode still updates them.
        /// </summary>
        private void BindPreviousRequestFields(List<ColumnCacheEntry> columnsList)
        {
            if ((previousRequestFields != null) && (previousRequestFields.Count > 0))
            {
                bindingPreviousRequestFieldsInProgress = true;
                try
                {
                    foreach (var columnCache in columnsList)
                    {
                        var field = previousRequestFields.Find(f => f.FieldName == columnCache.Column.COL_CODE);
                        if (field != null)
                        {
                            if (field.FieldValue != null)
                            {
                                // Selection columns take the whole previous entry; other columns
                                // take only its LIST_CODE.
                                if (columnCache.Column.IS_SELECTION_COLUMN)
                                {
                                    columnCache.Column.TrySetColumnValue(field.FieldValue, false);
                                }
                                else
                                {
                                    columnCache.Column.TrySetColumnValue(field.FieldValue.LIST_CODE, false);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MelvovanApp.HandleException(ex, this);
                }
                finally
                {
                    bindingPreviousRequestFieldsInProgress = false;
                }
                
            }
        }

        #endregion

        #region Validate and Submit Self Service Request

        /// <summary>
        /// Returns true as soon as any column's current code differs from the previous request's
        /// LIST_CODE. Columns with no previous field, such as new context columns, are ignored. A
        /// null previous value counts as unchanged only when COL_VALUE_TEXT is also null. Without
        /// previous fields the result is always false.
        /// </summary>
        private bool IsPreviousRequestFieldsChanged(List<ColumnCacheEntry> columnsList)
        {
            if ((previousRequestFields != null) && (previousRequestFields.Count > 0))
            {
                foreach (var columnCache in columnsList)
                {
                    var field = previousRequestFields.Find(f => f.FieldName == columnCache.Column.COL_CODE);
                    if(field != null)
                    {
                        if (field.FieldValue?.LIST_CODE != columnCache.Column.COL_VALUE_TEXT)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the current context sub-layout everywhere it was merged by BuildLayout: its
        /// views, container entries, the base column list, the lookup table and the ordered list.
        /// It then drops both context lists. Only displayed context columns have containers, which
        /// is why view removal is guarded by the display flags.
        /// </summary>
        private void DeAttachContextFieldPageLayout()
        {
            if (orderedContextFieldPageColumns == null)
            {
                return;
            }
            foreach (var columnCache in orderedContextFieldPageColumns)
            {
                // UI De-attachment
                if (columnCache.Column.COL_DISPLAY_FLAG && (columnCache.Column.COL_DISPLAY_IN_SSHR_ENTRY))
                {
                    // Container reference
                    ViewGroup selfServiceFieldContainer = selfServiceFieldsContainers[columnCache.Column.COL_CODE];

                    // Remove from the cache table
                    selfServiceFieldsContainers.Remove(columnCache.Column.COL_CODE);

                    // Remove container from its Parent
                    uiSelfServiceContentContainer.RemoveView(selfServiceFieldContainer);
                    selfServiceFieldContainer = null;
                }

                // Cache de-attachment
                selfServicePageColumns.Remove(columnCache.Column);
                selfServicePageColumnsTable.Remove(columnCache.Column.COL_CODE);
                orderedSelfServicePageColumns.Remove(columnCache);
            }
            orderedContextFieldPageColumns.Clear();
            contextFieldPageColumns.Clear();
            orderedContextFieldPageColumns = null;
            contextFieldPageColumns = null;
        }

        /// <summary>
        /// Opens the list-of-values dialog for a column, passing the label, language, set URL and
        /// parameters. The parameter names and values go as two parallel string lists built from
        /// the same unchanged dictionary, so their orders match. Those parameters are whatever the
        /// last PrepareFlexValueSetParameters call produced; they are not rebuilt here. The
        /// selection is written to the column, and Column_PropertyChanged updates the text and
        /// dependents.
        /// </summary>
        private void ShowListOfValues(ColumnCacheEntry columnCache)
        {
            string url = Common.GetLinkUrl(columnCache.Column.apiLinks, "columnFlexValueSet");
            if (!string.IsNullOrWhiteSpace(url))
            {
                var transaction = FragmentManager.BeginTransaction();
                var dialog = new ListOfValuesFragement();
                Bundle bundle = new Bundle();
                bundle.PutString("columnName", MelvovanApp.IsArabicLocale ? columnCache.Column.COL_NAME_AR : columnCache.Column.COL_NAME_US);
                bundle.PutString("language", MelvovanApp.IsArabicLocale ? "AR" : "EN");
                bundle.PutString("flexValueSetUrl", url);
                bundle.PutStringArrayList("parameterNames", columnCache.FlexValueSetParameters.Select((p) => p.Key).ToList());
                bundle.PutStringArrayList("parameterValues", columnCache.FlexValueSetParameters.Select((p) => p.Value).ToList());
                dialog.Arguments = bundle;
                dialog.ListOfValuesSelected += (s, e) =>
                {
                    columnCache.Column.TrySetColumnValue(e.SelectedItem, true);
                };
                dialog.Show(transaction, "listOfValuesFragment");
            }
        }

        private void ShowCalendar(ColumnCacheEntry columnCache)
        {
            // Date columns must hold a DateTime in COL_VALUE, or the cast throws. An empty column
            // opens on today's date.
            DateTime currentDate = (columnCache.Column.COL_VALUE != null) ? (DateTime)columnCache.Column.COL_VALUE : DateTime.Now;

            var transaction = FragmentManager.BeginTransaction();
            var dialog = new CalendarFragement();

            Bundle bundle = new Bundle();
            bundle.PutString("columnName", MelvovanApp.IsArabicLocale ? columnCache.Column.COL_NAME_AR : columnCache.Column.COL_NAME_US);
            bundle.PutBoolean("enableHijri", columnCache.Column.IsHijriCalendar);
            // The date is passed as ticks because Bundle has no DateTime type.
            bundle.PutLong("selectedDate", currentDate.Ticks);
            dialog.Arguments = bundle;
            dialog.DateSelected += (s, e) =>
            {
                columnCache.Column.TrySetColumnValue(e, true);
                // The validation task is started but not awaited, so the handler returns at once.
                ValidateInputField(columnCache).ConfigureAwait(true);
            };
            dialog.Show(transaction, "calendarFragement");
        }

        private void ShowTimePicker(ColumnCacheEntry columnCache)
        {
            // Only Hour and Minute of the stored DateTime reach the picker; an empty value starts
            // at the current time.
            DateTime currentDate = (columnCache.Column.COL_VALUE != null) ? (DateTime)columnCache.Column.COL_VALUE : DateTime.Now;

            var transaction = FragmentManager.BeginTransaction();
            var dialog = new TimePickerFragment();
            Bundle bundle = new Bundle();
            bundle.PutString("columnName", MelvovanApp.IsArabicLocale ? columnCache.Column.COL_NAME_AR : columnCache.Column.COL_NAME_US);
            bundle.PutInt("hours", currentDate.Hour);
            bundle.PutInt("minutes", currentDate.Minute);
            dialog.Arguments = bundle;
            dialog.TimeSelected += (s, e) =>
            {
                columnCache.Column.TrySetColumnValue(e, true);
                ValidateInputField(columnCache).ConfigureAwait(true);
            };
            dialog.Show(transaction, "timePickerFragement");
        }

        /// <summary>
        /// Checks one field and commits typed text into its column, then shows or clears the field
        /// error. A required, enabled, blank field fails at once. If the text differs from the
        /// column's display text, it is written back: selection columns must match a flex set entry
        /// first, others go straight to TrySetColumnValue. Text equal to the display text is not
        /// re-parsed and passes. The result is true when no error message was produced, and always
        /// true for a column without a view.
        /// </summary>
        private async Task<bool> ValidateInputField(ColumnCacheEntry columnCache)
        {
            string errorMessage = "";
            bool valid = false;

            if (columnCache.ColumnEditText != null)
            {
                SetFieldError(columnCache.ColumnEditText, "");

                // The required check skips disabled fields, so a field disabled for missing parent
                // values does not block saving.
                if ((columnCache.Column.COL_REQUIRED_FLAG) && (columnCache.ColumnEditText.Enabled) && (string.IsNullOrWhiteSpace(columnCache.ColumnEditText.Text)))
                {
                    errorMessage = GetString(Resource.String.requiredFieldValueMissing);
                }
                else if (columnCache.Column.COL_DISPLAY_TEXT != columnCache.ColumnEditText.Text)
                {
                    if (columnCache.Column.IS_SELECTION_COLUMN)
                    {
                        // Flex value set
                        if ((columnCache.Column.COL_DISPLAY_TEXT != columnCache.ColumnEditText.Text) && (!string.IsNullOrWhiteSpace(columnCache.ColumnEditText.Text)))
                        {
                            // Need to check the value before setting it into the column
                            var entry = await MatchFlexValueSetEntry(columnCache, columnCache.ColumnEditText.Text);
                            valid = entry != null ? columnCache.Column.TrySetColumnValue(entry, true) : false;
                        }
                        else if ((columnCache.Column.COL_DISPLAY_TEXT == columnCache.ColumnEditText.Text) && (!string.IsNullOrWhiteSpace(columnCache.ColumnEditText.Text)))
                        {
                            // Modifiction where the user reset the text to the currnt display value
                            valid = columnCache.Column.TrySetColumnValue(new ListOfValuesEntry() { LIST_CODE = columnCache.ColumnEditText.Value, LIST_DESC = columnCache.ColumnEditText.Text }, true);
                        }
                        else
                        {
                            // Clear input: user has deleted all text and left the field
                            valid = columnCache.Column.TrySetColumnValue(null, true);
                        }
                    }
                    else
                    {
                        // Non-selection columns pass the raw text to TrySetColumnValue, whose
                        // return value decides valid.
                        valid = columnCache.Column.TrySetColumnValue(columnCache.ColumnEditText.Text, true);
                    }

                    if (!valid)
                    {
                        // The message is chosen by input type. String and all list types share the
                        // flex value set message.
                        switch (columnCache.Column.COL_INPUT_TYPE)
                        {
                            case InputTypeConstants.InputTypeNumber:
                                errorMessage = GetString(Resource.String.invalidFieldInputTypeNumber);
                                break;
                            case InputTypeConstants.InputTypeDate:
                                errorMessage = GetString(Resource.String.invalidFieldInputTypeDate);
                                break;
                            case InputTypeConstants.InputTypeTime:
                                errorMessage = GetString(Resource.String.invalidFieldInputTypeTime);
                                break;
                            case InputTypeConstants.InputTypeString:
                                errorMessage = GetString(Resource.String.invalidFieldValueFlexValueSet);
                                break;
                            case InputTypeConstants.InputTypeFlexValueSet:
                                errorMessage = GetString(Resource.String.invalidFieldValueFlexValueSet);
                                break;
                            case InputTypeConstants.InputTypeDependentFlexValueSer:
                                errorMessage = GetString(Resource.String.invalidFieldValueFlexValueSet);
                                break;
                            case InputTypeConstants.InputTypeListOfValues:
                                errorMessage = GetString(Resource.String.invalidFieldValueFlexValueSet);
                                break;
                            default:
                                break;
                        }
                    }
                }

                // This overload finds the error host through selfServiceFieldsContainers by
                // COL_CODE, so it only works for displayed columns, the only ones with an edit
                // text.
                SetFieldError(columnCache.Column.COL_CODE, columnCache.ColumnEditText, errorMessage);
                // Validation always shows the save button again; SelfServiceFieldInput_TextChanged
                // hides it while text is uncommitted.
                uiSelfServiceSave.Visibility = ViewStates.Visible;

                return string.IsNullOrWhiteSpace(errorMessage);
            }
            uiSelfServiceSave.Visibility = ViewStates.Visible;

            return true;    // Default behavior for the unlikely event that the control is not initialized
        }

        /// <summary>
        /// Shows or clears a field error, finding the input layout through the field container. The
        /// message is wrapped in a span with the app's default font. An empty message turns the
        /// error off and restores the empty edit text background set in ApplyInputFieldSettings.
        /// </summary>
        private void SetFieldError(string columnCode, AdvancedEditText editText, string errorMessage)
        {
            TextInputLayout selfServiceFieldInputLayout = selfServiceFieldsContainers[columnCode].FindViewById<TextInputLayout>(Resource.Id.selfServiceFieldInputLayout);
            if (selfServiceFieldInputLayout != null)
            {
                SpannableString sp = new SpannableString(errorMessage);
                sp.SetSpan(new TypefaceSpan(Graphics.DefaultFontNormal), 0, sp.Length(), SpanTypes.ExclusiveExclusive);
                selfServiceFieldInputLayout.ErrorEnabled = !string.IsNullOrWhiteSpace(errorMessage);
                selfServiceFieldInputLayout.ErrorFormatted = sp;

                if (selfServiceFieldInputLayout.ErrorEnabled)
                {
                    // Show error frame
                    selfServiceFieldInputLayout.EditText.Background = GetDrawable(Resource.Drawable.frame_self_service_field_border_error);
                }
                else
                {
                    // Normal frame
                    selfServiceFieldInputLayout.EditText.Background = null;
                }
            }
        }

        /// <summary>
        /// Same error display, but the input layout is found as the edit text's direct parent. It
        /// is used where no container key exists, such as the attachment dialog fields, and when a
        /// default value is recalculated. Nothing happens when the parent is not a TextInputLayout.
        /// </summary>
        private void SetFieldError(EditText editText, string errorMessage)
        {
            TextInputLayout selfServiceFieldInputLayout;
            if (editText.Parent is TextInputLayout)
            {
                SpannableString sp = new SpannableString(errorMessage);
                sp.SetSpan(new TypefaceSpan(Graphics.DefaultFontNormal), 0, sp.Length(), SpanTypes.ExclusiveExclusive);
                selfServiceFieldInputLayout = editText.Parent as TextInputLayout;
                selfServiceFieldInputLayout.ErrorEnabled = !string.IsNullOrWhiteSpace(errorMessage);
                selfServiceFieldInputLayout.ErrorFormatted = sp;

                if (selfServiceFieldInputLayout.ErrorEnabled)
                {
                    // Show error frame
                    selfServiceFieldInputLayout.EditText.Background = GetDrawable(Resource.Drawable.frame_self_service_field_border_error);
                }
                else
                {
                    // Normal frame
                    selfServiceFieldInputLayout.EditText.Background = null;
                }
            }
        }

        /// <summary>
        /// Sends the request twice. The first call carries validateOnly "1" and uploadAttachment
        /// "N", so the server only validates. If STATE comes back blank, a confirmation dialog
        /// appears; continuing switches the flags to "0" and "Y", uploads the attachments and sends
        /// the request again. A failed upload shows an error and skips the second send.
        /// </summary>
        private async Task SubmitSelfServiceRequest()
        {
            // Hide save button to prevent double submitting of the request
            uiSelfServiceSave.Visibility = ViewStates.Invisible;

            // First validate self service request
            var selfServiceFields = PrepareSelfServiceRequest();
            // Dictionary.Add throws on a duplicate key, so no column COL_CODE may equal one of
            // these control keys.
            selfServiceFields.Add("validateOnly", "1");
            selfServiceFields.Add("transactionID", transactionID.ToString(CultureInfo.InvariantCulture));
            selfServiceFields.Add("notificationID", notificationID.ToString(CultureInfo.InvariantCulture));
            selfServiceFields.Add("actionType", actionType);
            selfServiceFields.Add("deviceID", Utils.GetDeviceID(this));
            selfServiceFields.Add("uploadAttachment", "N");
            // Attachments whose status is "L" are not counted. hasAttachment is "Y" only when at
            // least one other entry exists, the same filter UploadAttachments uses.
            if (currentRequestAttachmentsList.Where(t => t.STATUS != "L").Count() > 0)
            {
                selfServiceFields.Add("hasAttachment", "Y");
            }
            else
            {
                selfServiceFields.Add("hasAttachment", "N");
            }


            var resultSubmit = await SendSelfServiceRequest(selfServiceFields);
            // Check for print message if success
            if ((resultSubmit != null) && string.IsNullOrWhiteSpace(resultSubmit.STATE))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetMessage(GetString(Resource.String.confirmSelfServiceRequest));
                builder.SetPositiveButton(GetString(Resource.String.selfServiceContinueText), async (o, e) =>
                {
                    bool successUpload = true;

                    // Change validate only flag to 0, and register submit timestamp
                    selfServiceFields["validateOnly"] = "0";
                    selfServiceFields["uploadAttachment"] = "Y";

                    // UI Pre-Actions
                    // Upload attachments
                    if (currentRequestAttachmentsList.Where(t => t.STATUS != "L").Count() > 0)
                    {
                        var attachmentResult = await UploadAttachments();
                        // An upload counts as failed when the last result is null or its Result is
                        // blank. UploadAttachments stops at its first failure, so that failure is
                        // what is returned.
                        if ((attachmentResult == null) || string.IsNullOrWhiteSpace(attachmentResult.Result))
                        {
                            successUpload = false;
                        }
                    }

                    // Submit the self service request
                    resultSubmit = null;
                    if (successUpload)
                    {
                        resultSubmit = await SendSelfServiceRequest(selfServiceFields);
                    }
                    else
                    {
                        MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), GetString(Resource.String.attachmentsError), -1, "");
                    }

                    // Success is a non-null response with a blank STATE. SendSelfServiceRequest
                    // has already shown any non-blank STATE as an error.
                    if ((resultSubmit != null) && string.IsNullOrWhiteSpace(resultSubmit.STATE))
                    {
                        OnSuccessSelfServiceRequest(resultSubmit);
                    }
                });
                builder.SetNegativeButton(GetString(Resource.String.selfServiceCancelText), (o, e) =>
                {
                    // Do nothing
                });
                builder.RegisterDialog().Show();
            }

            // Reached as soon as the confirmation dialog is shown, without waiting for the user,
            // so the save button comes back while the dialog is open.
            uiSelfServiceSave.Visibility = ViewStates.Visible;
        }

		/// <summary>
		/// Builds a map of every column, hidden and context columns included, from COL_CODE to
		/// COL_VALUE_TEXT, in COL_SEQ order.
		/// </summary>
		private Dictionary<string, string> PrepareSelfServiceRequest()
		{
			Dictionary<string, string> selfServiceFields = new Dictionary<string, string>();
            foreach (var columnCache in orderedSelfServicePageColumns)
			{
				selfServiceFields.Add(columnCache.Column.COL_CODE, columnCache.Column.COL_VALUE_TEXT);
			}
			return selfServiceFields;
		}

		/// <summary>
		/// Posts the fields to the service's "serviceInfo" link and reports problems. A null
		/// response shows a generic error, and a non-blank STATE is shown as the server's message.
		/// An exception shows a server error whose callback closes the form. With no URL the method
		/// returns null without any message.
		/// </summary>
		private async Task<SelfServiceResponse> SendSelfServiceRequest(Dictionary<string, string> selfServiceFields)
		{
			SelfServiceResponse result = null;

			string url = Common.GetLinkUrl(serviceInfo.apiLinks, "serviceInfo");
			if (!string.IsNullOrWhiteSpace(url))
			{
				var progressTitle = GetString(Resource.String.sshrProcessingRequest);
				var progress = MelvovanApp.ShowProgressDialog(this, progressTitle, false);

				try
				{
					result = await EmployeeSelfServiceDataService.SubmitSelfServiceRequest(url, MelvovanApp.IsArabicLocale ? "AR" : "EN", selfServiceFields, "AOID");

					progress.Dismiss();

                    if (result == null)
                    {
                        MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), GetString(Resource.String.sshrActionError), -1, "");
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(result.STATE))
                        {
                            MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), result.STATE, -1, "");
                        }
                    }
				}
				catch (Exception ex)
				{
					progress.Dismiss();
					MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), GetString(Resource.String.sshrActionServerError),
									Resource.Drawable.Ic_warning_black_24dp, ex.Message, ShutDownSelfServiceForm);
				}
			}
			return result;
		}

        /// <summary>
        /// Callback for the server-error message; it closes the form.
        /// </summary>
        private void ShutDownSelfServiceForm()
        {
            Finish();
        }
		/// <summary>
		/// After a successful submit, reports Ok to the caller and shows the approval chain in a
		/// dialog that cannot be cancelled; Close finishes the activity. In UPDATE mode only, a
		/// WorkItemClosed broadcast carries the notification id and current user name.
		/// </summary>
		private void OnSuccessSelfServiceRequest(SelfServiceResponse response)
		{
            // Keep the original intended result to the parent as the form is still active
            SetResult(Result.Ok);

            if (actionType == ACTION_TYPE_UPDATE)
            {
                var localBroadcastIntent = new Intent(BroadcastMessageTypes.WorkItemClosed.ToString());
                localBroadcastIntent.PutExtra("notificationIDs", notificationID.ToString());
                localBroadcastIntent.PutExtra("userName", CachedDataObjects.LoginInfo.UserName);
                SendBroadcast(localBroadcastIntent);
            }

            // Construct approvers list UI
            var contentView = (ScrollView)Helpers.ClientTheme.InflateThemedContent(
                                                this,
                                                Resource.Layout.SelfServiceApprovers,
                                                null,
                                                false);
            var uiApproversContainer = contentView.FindViewById<LinearLayout>(Resource.Id.approversContainer);
            var uiApproversList = contentView.FindViewById<TextView>(Resource.Id.approversList);

            if ((response.Approvers != null) && (response.Approvers.Count > 0))
            {
                uiApproversList.Text = GetString(Resource.String.selfServiceAprrovalsWaiting);

                LinearLayout uiApproverContainer = null;
                TextView uiApproverSeq = null;
                ImageViewAsync uiApproverAvatar = null;
                ImageViewAsync uiApproverState = null;
                TextView uiApproverName = null;
                TextView uiApproverTite = null;
                View uiSeparator = null;

                // approverSet starts at -1 and is incremented first in the loop, so it equals the
                // index in approvers; the last index hides the separator.
                int approverSet = -1;
                int displaySeq = 0;

                // Sort the list of approvers by the sequence field
                approvers = response.Approvers.OrderBy((a) => a.SEQ).ToList();

                foreach (var approver in approvers)
                {
                    approverSet++;
                    // Inflate and populate the approver's details view
                    uiApproverContainer = (LinearLayout)Helpers.ClientTheme.InflateThemedContent(
                                                    this,
                                                    Resource.Layout.SelfServiceApprover,
                                                    uiApproversContainer,
                                                    false);

                    uiApproverSeq = uiApproverContainer.FindViewById<TextView>(Resource.Id.approverSeq);
                    uiApproverAvatar = uiApproverContainer.FindViewById<ImageViewAsync>(Resource.Id.approverAvatar);
                    uiApproverState = uiApproverContainer.FindViewById<ImageViewAsync>(Resource.Id.approverState);
                    uiApproverName = uiApproverContainer.FindViewById<TextView>(Resource.Id.approverName);
                    uiApproverTite = uiApproverContainer.FindViewById<TextView>(Resource.Id.approverTitle);
                    uiSeparator = uiApproverContainer.FindViewById<View>(Resource.Id.separator);

                    // Only approvers whose ACTION_TYPE is "a", compared case-insensitively, get a
                    // running number and the clock mark. Others get no number, a check mark and
                    // half opacity. Example: types x, a, a are numbered "", "1", "2".
                    if (approver.ACTION_TYPE.ToLower() == "a")
                    {
                        displaySeq++;
                        // Highlighted
                        uiApproverSeq.Text = displaySeq.ToString();

                        uiApproverState.SetImageDrawable(Graphics.CreateMark(this,
                                                                                Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ic_access_time_available_24dp), TintOption.AccentTextColor),
                                                                                TintOption.AccentColor,
                                                                                0,
                                                                                TintOption.AccentTextColor));
                    }
                    else
                    {
                        uiApproverSeq.Text = "";
                        
                        uiApproverState.SetImageDrawable(Graphics.CreateMark(this,
                                                                                Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ic_check_black_24dp), TintOption.AccentTextColor),
                                                                                TintOption.AccentColor,
                                                                                0,
                                                                                TintOption.AccentTextColor));
                        uiApproverAvatar.Alpha = 0.5f;
                        uiApproverName.Alpha = 0.5f;
                        uiApproverTite.Alpha = 0.5f;
                    }

                    uiApproverAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
                    // The index stored in Tag is what UiApproverAvatar_Click parses to find the
                    // approver.
                    uiApproverAvatar.Tag = approverSet.ToString();   // Keep the reference to the approver list entry for later use
                    Graphics.LoadAvatar(Common.GetLinkUrl(approver.apiLinks, "employeeAvatar"), uiApproverAvatar, AvatarSizeConstants.Small, true);

                    uiApproverName.Text = MelvovanApp.IsArabicLocale ? approver.EMP_NAME_AR : approver.EMP_NAME_EN;
                    uiApproverTite.Text = MelvovanApp.IsArabicLocale ? approver.POS_SHORT_NAME_AR : approver.POS_SHORT_NAME_EN;

                    // Hide the last separator
                    if (approverSet == (approvers.Count - 1))
                    {
                        uiSeparator.Visibility = ViewStates.Gone;
                    }

                    uiApproversContainer.AddView(uiApproverContainer);
                }
            }
            else
            {
                // Message only, no approver list
                uiApproversList.Text = GetString(Resource.String.selfServiceActionNotApproved);
            }

            // Present the message in a dialog
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
			builder.SetView(contentView);
			builder.SetCancelable(false);
			builder.SetPositiveButton(GetString(Resource.String.close), (o, e) =>
			{
                // Finish the self service activity
                Finish();
			});
			builder.RegisterDialog().Show();

        }
        /// <summary>
        /// Validates every column one by one, then the attachments, without stopping early, so
        /// every failing field shows its error at once. Only an error-free form is submitted. In
        /// DELETE_APPROVED mode validation is skipped and the request is sent as is.
        /// </summary>
        private async Task HandleSelfServiceSaveClick(object sender)
        {
            bool errors = false;

            // Evaluate all inputs again
            if (actionType != ACTION_TYPE_DELETE_APPROVED)
            {
                foreach (var columnCache in orderedSelfServicePageColumns)
                {
                    var valid = await ValidateInputField(columnCache);
                    if (!valid)
                    {
                        errors = true;
                    }
                }

                // Validate the attachments also
                if (!ValidateAttachments())
                {
                    errors = true;
                }
            }

            if (errors)
			{
				MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), GetString(Resource.String.validationError), -1, "");
			}
			else
			{
				await SubmitSelfServiceRequest();
			}
		}

		/// <summary>
		/// Losing focus validates and commits the field. Gaining focus records the field in
		/// currentField, which the save click checks for uncommitted text.
		/// </summary>
		private async Task ValidateFieldInputFocusChange(object sender, View.FocusChangeEventArgs e)
		{
            AdvancedEditText text = (AdvancedEditText)sender;
            var columnCache = selfServicePageColumnsTable[text.Tag.ToString()];
			if (!e.HasFocus)
			{
                await ValidateInputField(columnCache);
			}
            else
            {
                currentField = columnCache;
            }
        }

		/// <summary>
		/// Asks before leaving an editable form. The delete view closes at once because it has
		/// nothing to lose.
		/// </summary>
		private void ConfirmFormClosing()
		{
            // Do not ask in case of viewing delete actions
            if (actionType != ACTION_TYPE_DELETE_APPROVED)
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetMessage(GetString(Resource.String.comfirmFormClosingText));
                builder.SetPositiveButton(GetString(Resource.String.selfServiceContinueText), async (o, e) =>
                {
                    Finish();
                });
                builder.SetNegativeButton(GetString(Resource.String.selfServiceCancelText), (o, e) =>
                {
                    // Do nothing
                });
                builder.RegisterDialog().Show();
            }
            else
            {
                // Just close the form
                Finish();
            }
        }

        #endregion

        #region Attachments handling

        /// <summary>
        /// Copies the previous attachments into fresh AttachmentEx objects so status and
        /// LAST_UPDATE_DATE changes leave previousRequestAttachmentsList as it was for
        /// IsPreviousRequestAttachmentsChanged. It then binds the list view and sets the add
        /// button. It does nothing when the service takes no attachments; a null previous list
        /// becomes an empty one.
        /// </summary>
        private void PrepareAttachmentsList()
		{
            if (!serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE)
            {
                return;
            }
            if (previousRequestAttachmentsList == null)
            {
                previousRequestAttachmentsList = new List<Attachment>();
            }

            currentRequestAttachmentsList = previousRequestAttachmentsList.Select(attachment => new AttachmentEx()    //  Use a different instances of the objects
            {
                // Original data
                ENTITY_NAME = attachment.ENTITY_NAME,
                CREATION_DATE = attachment.CREATION_DATE,
                CREATED_BY = attachment.CREATED_BY,
                LAST_UPDATE_DATE = attachment.LAST_UPDATE_DATE,
                LAST_UPDATED_BY = attachment.LAST_UPDATED_BY,
                SEQ_NUM = attachment.SEQ_NUM,
                AUTOMATICALLY_ADDED_FLAG = attachment.AUTOMATICALLY_ADDED_FLAG,
                DATATYPE_ID = attachment.DATATYPE_ID,
                CATEGORY_ID = attachment.CATEGORY_ID,
                SECURITY_TYPE = attachment.SECURITY_TYPE,
                PUBLISH_FLAG = attachment.PUBLISH_FLAG,
                FILE_NAME = attachment.FILE_NAME,
                MEDIA_ID = attachment.MEDIA_ID,
                FILE_CONTENT_TYPE = attachment.FILE_CONTENT_TYPE,
                URL = attachment.URL,
                TITLE = attachment.TITLE,
                DESCRIPTION = attachment.DESCRIPTION,
                ATTACHED_DOCUMENT_ID = attachment.ATTACHED_DOCUMENT_ID,
                DOCUMENT_ID = attachment.DOCUMENT_ID,
                STATUS = attachment.STATUS,
                FILE_DATA = attachment.FILE_DATA,
                URI = attachment.URI,
                // Additional helper data
                ErrorMessage = "",
                IsSelected = false,
                apiLinks = attachment.apiLinks
            }).ToList();

			attachmentsListAdaptor = new RecyclerViewAdaptor<AttachmentEx>(currentRequestAttachmentsList, Resource.Layout.AttachmentCell);
			attachmentsListAdaptor.CreatingRecyclerViewHolder += AttachmentsListAdaptor_CreatingRecyclerViewHolder;
			attachmentsListAdaptor.BindingRecyclerViewHolder += AttachmentsListAdaptor_BindingRecyclerViewHolder;
			attachmentsListAdaptor.ItemClick += AttachmentsListAdaptor_ItemClick;

			uiAttachmentsList.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(this));
			uiAttachmentsList.SetAdapter(attachmentsListAdaptor);

            HandleAddAttachmentVisibility();
        }

        /// <summary>
        /// Picks the row icon from the status letter. Any other status, such as one loaded from the
        /// server, gets the plain file icon.
        /// </summary>
        private Drawable GetAttachmentIcon(AttachmentEx attachment)
        {
            if (attachment.STATUS == "N")
            {
                return GetDrawable(Resource.Drawable.Ic_file_new_black_24dp);    // New
            }
            else if (attachment.STATUS == "U")
            {
                return GetDrawable(Resource.Drawable.Ic_file_edit_black_24dp);    // Updated
            }
            else if (attachment.STATUS == "D")
            {
                return GetDrawable(Resource.Drawable.Ic_file_delete_black_24dp);    // Deleted
            }
            else
            {
                return GetDrawable(Resource.Drawable.Ic_file_black_24dp);    // Loaded from database - no actions
            }
        }

        /// <summary>
        /// Opens the attachment entry dialog. A null attachment means add; otherwise the entry is
        /// edited and its title and description are pre-filled, except in picture mode. The file
        /// field is never pre-filled, so a file must be picked again on each save. The positive
        /// button starts with a null listener and gets its real handler in ShowEvent, so a
        /// validation failure keeps the dialog open.
        /// </summary>
        private void CreateAttachmentDialog(AttachmentEx attachment = null)
        {
			var builder = new AlertDialog.Builder(this);
			var contentView = (LinearLayout)Helpers.ClientTheme.InflateThemedContent(
																		this,
                                                                        Resource.Layout.AttachmentEntry,
                                                                        null,
                                                                        false);
            uiAttachmentTitleLayout = contentView.FindViewById<TextInputLayout>(Resource.Id.attachmentTitleLayout);
            uiAttachmentTitleValue = contentView.FindViewById<EditText>(Resource.Id.attachmentTitleValue);
            uiAttachmentDescriptionLayout = contentView.FindViewById<TextInputLayout>(Resource.Id.attachmentDescriptionLayout);
            uiAttachmentDescriptionValue = contentView.FindViewById<EditText>(Resource.Id.attachmentDescriptionValue);
            uiAttachmentFileLayout = contentView.FindViewById<TextInputLayout>(Resource.Id.attachmentFileLayout);
            uiAttachmentFile = contentView.FindViewById<AdvancedEditText>(Resource.Id.attachmentFile);

            // The file field's icon opens the picker; OnActivityResult then fills this field and
            // the temp file data.
            uiAttachmentFile.IconClick += (s, e) =>
            {
                ShowBrowseForFile();
            };

            if ((attachment != null)&&(!changePictureMode))
            {
                uiAttachmentTitleValue.Text = attachment.TITLE;
                uiAttachmentDescriptionValue.Text = attachment.DESCRIPTION;
            }

            var dialogTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.attachmentData), Resource.Drawable.ic_attach_file_white_36dp);

            builder.SetCustomTitle(dialogTitle);
            builder.SetView(contentView);
            builder.SetCancelable(false);
            builder.SetPositiveButton(GetString(Resource.String.close), ((EventHandler<DialogClickEventArgs>)null));
            builder.SetNegativeButton(GetString(Resource.String.cancel), (o, e) =>
            {
                // Do nothing
            });

            var dialog = builder.RegisterDialog();
            dialog.ShowEvent += (s, e) =>
            {
                // Handle the save data action locally
                Button saveButton = dialog.GetButton((int)DialogButtonType.Positive);
                if (saveButton != null)
                {
                    saveButton.Click += (o, args) =>
                    {
                        bool errors = false;

                        // Validate for empty values
                        if (string.IsNullOrWhiteSpace(uiAttachmentTitleValue.Text.Trim()))
                        {
                            // Title and file are required; description is optional. Both errors
                            // are shown together before the dialog is allowed to close.
                            SetFieldError(uiAttachmentTitleValue, GetString(Resource.String.requiredFieldValueMissing));
                            errors = true;
                        }
                        if (string.IsNullOrWhiteSpace(uiAttachmentFile.Text.Trim()))
                        {
                            SetFieldError(uiAttachmentFile, GetString(Resource.String.requiredFieldValueMissing));
                            errors = true;
                        }

                        if (!errors)
                        {
                            dialog.Dismiss();

                            UpdateAttachmentList(attachment);
                        }
                    };
                }
            };
            dialog.Show();
        }

        /// <summary>
        /// Opens the document picker with any MIME type allowed and attachmentTypesMIME passed as
        /// ExtraMimeTypes. The result comes back to OnActivityResult under PickAttachId.
        /// </summary>
        private void ShowBrowseForFile()
        {
            // Cannot use ACTION_GET_CONTENT directly now, as it is not possible to receive *.tiff extension MIME type
            // For the rest of mimetypes, see link below
            // https://stackoverflow.com/questions/5229531/mimetype-for-tiff-files
            // https://www.sitepoint.com/web-foundations/mime-types-complete-list/
            var intent = new Intent();
            intent.SetType("*/*");                      // Needed to enable varaties of file types as MIME, however, MIME types is filtered by the intent extras
            intent.SetAction(Intent.ActionOpenDocument);    // Enable selecting files from different sources: My file, gallery, drive, email attachments, camera, etc.
            intent.PutExtra(Intent.ExtraMimeTypes, attachmentTypesMIME);
            StartActivityForResult(Intent.CreateChooser(intent, GetString(Resource.String.selectAttachment)), PickAttachId);
        }

        /// <summary>
        /// Applies the last picked file and dialog text to an attachment. A null argument creates a
        /// new entry with status "N"; the flag updatingExistingAttachment is set to true in exactly
        /// that case and leads to an insert rather than an item refresh. An existing entry that is
        /// not new becomes "U". LAST_UPDATE_DATE is stamped so IsPreviousRequestAttachmentsChanged
        /// sees the edit.
        /// </summary>
        private void UpdateAttachmentList(AttachmentEx attachment)
        {
            bool updatingExistingAttachment = false;

            // Create a new attachment entry if entry == null
            if (attachment == null)
            {
                updatingExistingAttachment = true;

                // Create new attachment record
                attachment = new AttachmentEx();
                // The new SEQ_NUM is one past the highest existing value, not the count. Example:
                // sequences 1 and 3 give 4; an empty list gives 1.
                attachment.SEQ_NUM = (currentRequestAttachmentsList.Count > 0) ? currentRequestAttachmentsList.Max(t => t.SEQ_NUM) + 1 : 1;
                attachment.STATUS = "N";
            }
            else
            {
                // Update action status
                if (attachment.STATUS != "N")
                {
                    attachment.STATUS = "U";    // Show all others of not new as updated
                }
            }
            attachment.URI = tempFilePath;   // URI
            attachment.FILE_DATA = tempFileData;
            attachment.FILE_CONTENT_TYPE = tempFileContentType;

            if (changePictureMode)
            {
                // Picture mode takes its title and description from a fixed resource string
                // because no dialog was shown.
                attachment.TITLE = GetString(Resource.String.actionsTtitlesChangePic);
                attachment.DESCRIPTION = GetString(Resource.String.actionsTtitlesChangePic);
            }
            else
            {
                attachment.TITLE = uiAttachmentTitleValue.Text;
                attachment.DESCRIPTION = uiAttachmentDescriptionValue.Text;
            }

            // Update UI according to modification
            if (updatingExistingAttachment)
            {
                currentRequestAttachmentsList.Add(attachment);
                attachmentsListAdaptor.NotifyItemInserted(currentRequestAttachmentsList.Count - 1);
            }
            else
            {
                attachmentsListAdaptor.NotifyItemChanged(currentRequestAttachmentsList.IndexOf(attachment));
            }

            // Capture date and time
            attachment.LAST_UPDATE_DATE = DateTime.Now;

            // Hide/show adding ne attachments button
            HandleAddAttachmentVisibility();
        }

        /// <summary>
        /// Confirms and removes an attachment. A new "N" entry is dropped from the list because the
        /// server never had it. Any other entry is marked "D" and kept, so UploadAttachments sends
        /// the deletion. The deletion dialog reuses the comments entry layout for its text.
        /// </summary>
        private void ShowAttachmentDeleteConfirmation(int position)
        {
            var builder = new AlertDialog.Builder(this);
            var dialogTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.titleDeleteAttachment), Resource.Drawable.ic_delete_white_36dp);
            var attachmentActionParameters = (LinearLayout)Helpers.ClientTheme.InflateThemedContent(
                                                   this,
                                                   Resource.Layout.DynamicFieldLoadingLevelCommentsEntry,
                                                   null,
                                                   false);
            attachmentActionParameters.FindViewById<TextView>(Resource.Id.commentValue).Text = GetString(Resource.String.messageComfirmAttachmentDelete);
            builder.SetCustomTitle(dialogTitle);
            builder.SetView(attachmentActionParameters);        // Share the same layout for the action
            builder.SetPositiveButton(GetString(Resource.String.selfServiceContinueText), (s, e) =>
            {
                // Change adapter
                AttachmentEx attachment = currentRequestAttachmentsList[position];
                if (attachment.STATUS != "N")
                {
                    attachment.STATUS = "D";
                    attachment.IsSelected = false;
                    attachmentsListAdaptor.NotifyItemChanged(position);
                    attachment.LAST_UPDATE_DATE = DateTime.Now;
                }
                else
                {
                    currentRequestAttachmentsList.RemoveAt(position);
                    attachmentsListAdaptor.NotifyItemRemoved(position);
                }
                // The open row is closed or gone, so the selection index resets.
                lastSelectedAttachmentIndex = -1;

                // Hide/show adding ne attachments button
                HandleAddAttachmentVisibility();
            });
            builder.SetNegativeButton(GetString(Resource.String.selfServiceCancelText), (s, e) =>
            {
                // Do nothing and roll back
            });
            builder.RegisterDialog().Show();
        }

        /// <summary>
        /// Counts attachments that are not marked "D" and shows the add button only for an editable
        /// form of a service that takes attachments, while below SELF_SERVICE_ATTACH_MAX. A maximum
        /// of 3 with 2 kept shows it; with 3 kept it hides.
        /// </summary>
        private void HandleAddAttachmentVisibility()
        {
            int attachmentsCount = 0;

            // Get the count of non-deleted attachments
            attachmentsCount = currentRequestAttachmentsList.Where((t) => t.STATUS != "D").ToList().Count;

            // Adding is allowed only below the maximum count of non-deleted attachments. A maximum
            // of 0 means there is no upper limit.
            uiAddAttachment.Visibility = serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE && !formIsReadOnly && ((serviceInfo.SELF_SERVICE_ATTACH_MAX == 0) || (attachmentsCount < serviceInfo.SELF_SERVICE_ATTACH_MAX)) ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Reports a change when the counts differ, when an attachment's SEQ_NUM has no previous
        /// match, or when its LAST_UPDATE_DATE differs from the previous one. UpdateAttachmentList
        /// and the delete confirmation both stamp that date. Adding or removing a new entry changes
        /// the count. A null previous list returns false.
        /// </summary>
        private bool IsPreviousRequestAttachmentsChanged()
        {
            if (previousRequestAttachmentsList != null)
            {
                if (previousRequestAttachmentsList.Count != currentRequestAttachmentsList.Count)
                {
                    return true;
                }

                foreach(var currentAttachment in currentRequestAttachmentsList)
                {
                    // Locate previous attachment entry
                    var previousAttachment = previousRequestAttachmentsList.Where(att => att.SEQ_NUM == currentAttachment.SEQ_NUM).FirstOrDefault();
                    if (previousAttachment != null)
                    {
                        if (currentAttachment.LAST_UPDATE_DATE != previousAttachment.LAST_UPDATE_DATE)
                        {
                            // Changes were done to the attachment; return true
                            return true;
                        }
                    }
                    else
                    {
                        // A new attachment was added
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks attachment rules and shows both a list-level message and per-item errors. Earlier
        /// errors are cleared first. Only the first failing count rule is reported: required with
        /// none, required below the minimum, or above a non-zero maximum. Each attachment over the
        /// size limit gets its own error. When the service takes no attachments the result is
        /// always valid.
        /// </summary>
        private bool ValidateAttachments()
        {
            string errorMessage = "";
            bool errors = false;

            uiAttachmentsListError.Text = "";
            uiAttachmentsListError.Visibility = ViewStates.Gone;
            foreach (AttachmentEx attachment in currentRequestAttachmentsList)
            {
                attachment.ErrorMessage = "";
                attachmentsListAdaptor.NotifyItemChanged(currentRequestAttachmentsList.IndexOf(attachment));
            }

            if (serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE)
            {
                int attachmentsCount = 0;
                // Entries marked "D" are excluded from all count rules.
                attachmentsCount = currentRequestAttachmentsList.Where((t) => t.STATUS != "D").ToList().Count;

                if (serviceInfo.SELF_SERVICE_ATTACH_REQ && (attachmentsCount == 0))
                {
                    // The missing of required attachment
                    errorMessage = GetString(Resource.String.attachmentsRequiredError);
                    errors = true;
                }
                else if (serviceInfo.SELF_SERVICE_ATTACH_REQ && (serviceInfo.SELF_SERVICE_ATTACH_MIN > 0) && (attachmentsCount < serviceInfo.SELF_SERVICE_ATTACH_MIN))
                {
                    // Minimum attachment number not satisfied
                    errorMessage = string.Format(GetString(Resource.String.attachmentsMinError), (serviceInfo.SELF_SERVICE_ATTACH_MIN).ToString("n0"));
                    errors = true;
                }
                else if ((serviceInfo.SELF_SERVICE_ATTACH_MAX != 0) && (attachmentsCount > serviceInfo.SELF_SERVICE_ATTACH_MAX))
                {
                    // Maximum attachment number breached
                    errorMessage = string.Format(GetString(Resource.String.attachmentsMaxError), (serviceInfo.SELF_SERVICE_ATTACH_MAX).ToString("n0"));
                    errors = true;
                }

                foreach (AttachmentEx attachment in currentRequestAttachmentsList)
                {
                    // SELF_SERVICE_ATTACH_MAXSIZE is treated as kilobytes. Example: 2048 gives a
                    // limit of 2,097,152 bytes. Entries without FILE_DATA are not size-checked.
                    if ((attachment.FILE_DATA != null) && (attachment.FILE_DATA.Length > (serviceInfo.SELF_SERVICE_ATTACH_MAXSIZE * 1024f)))
                    {
                        // Single attachment too large
                        attachment.ErrorMessage = string.Format(GetString(Resource.String.attachmentsSizeExceed), serviceInfo.SELF_SERVICE_ATTACH_MAXSIZE);
                        attachmentsListAdaptor.NotifyItemChanged(currentRequestAttachmentsList.IndexOf(attachment));
                        errors = true;
                    }
                }
            }

            uiAttachmentsListError.Text = errorMessage;
            uiAttachmentsListError.Visibility = errors ? ViewStates.Visible : ViewStates.Gone;

            return !errors;
        }
        

        /// <summary>
        /// Uploads every attachment whose status is not "L", one at a time, to the
        /// "serviceAttachments" link. It stops at the first failure, marks that entry's error and
        /// shows a message. The last result is returned; it is null when the URL is missing or a
        /// call threw.
        /// </summary>
        private async Task<GenericResult> UploadAttachments()
        {
            GenericResult result = null;

            var progressTitle = GetString(Resource.String.uploadAttachments);
            var progress = MelvovanApp.ShowProgressDialog(this, progressTitle, false);

            // Upload attachment URL
            string employeeAttachmentsUrl = Common.GetLinkUrl(serviceInfo.apiLinks, "serviceAttachments");

            if (!string.IsNullOrWhiteSpace(employeeAttachmentsUrl))
            {
                var attachments = currentRequestAttachmentsList.Where((t) => t.STATUS != "L");
                foreach (var attachment in attachments)
                {
                    result = null;
                    Dictionary<string, string> attachmentSttribute = new Dictionary<string, string>();

                    attachmentSttribute.Add("deviceID", Utils.GetDeviceID(this));
                    attachmentSttribute.Add("sequence", (attachment.SEQ_NUM).ToString(CultureInfo.InvariantCulture));
                    attachmentSttribute.Add("title", attachment.TITLE);
                    attachmentSttribute.Add("description", attachment.DESCRIPTION);
                    attachmentSttribute.Add("contentType", attachment.FILE_CONTENT_TYPE);
                    // New "N" entries send blank server ids; updated and deleted entries send
                    // their existing attachment, document and media ids.
                    attachmentSttribute.Add("attachedDocumentID", (attachment.STATUS != "N") ? (attachment.ATTACHED_DOCUMENT_ID).ToString(CultureInfo.InvariantCulture) : "");
                    attachmentSttribute.Add("documentID", (attachment.STATUS != "N") ? (attachment.DOCUMENT_ID).ToString(CultureInfo.InvariantCulture) : "");
                    attachmentSttribute.Add("mediaID", (attachment.STATUS != "N") ? (attachment.MEDIA_ID).ToString(CultureInfo.InvariantCulture) : "");
                    // The status letter itself tells the server whether to add, update or delete.
                    attachmentSttribute.Add("attachmentAction", attachment.STATUS);
                    // Deletions send no content, so they need no FILE_DATA; every other uploaded
                    // entry must have FILE_DATA.
                    var byteContent = attachment.STATUS == "D" ? null : new ByteArrayContent(attachment.FILE_DATA);
                    try
                    {
                        result = await AttachmentDataService.UploadAttachment(employeeAttachmentsUrl, "AOID", attachmentSttribute, byteContent, attachment.URI);

                        // Stop at first error
                        if ((result == null) || string.IsNullOrWhiteSpace(result.Result))
                        {
                            progress.Dismiss();
                            attachment.ErrorMessage = GetString(Resource.String.uploadAttachmentErrorMessage);
                            attachmentsListAdaptor.NotifyItemChanged(currentRequestAttachmentsList.IndexOf(attachment));
                            MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert), GetString(Resource.String.uploadAttachmentMessage), -1, "");
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Stop at first error
                        result = null;
                        progress.Dismiss();
                        MelvovanApp.HandleException(ex, this);
                        break;
                    }
                }
            }
            progress.Dismiss();
            return result;
        }

        #endregion

        #region Menu items handling

        /// <summary>
        /// The toolbar's home button goes through the same closing confirmation as the back key.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Android.Resource.Id.Home:
					{
						ConfirmFormClosing();
						return true;
					}
				default:
					break;
			}
			return base.OnOptionsItemSelected(item);
		}
        #endregion

        #region Controls and List Views event handlers

        private void UiSelfServiceMainContainer_Click(object sender, EventArgs e)
        {
            uiSelfServiceMainContainer.RequestFocus();
        }

        /// <summary>
        /// Uses the target employee's profile and avatar links; it only fires when the target
        /// employee strip is visible.
        /// </summary>
        private void UiSelfServiceActionTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Dismiss keyboard
            ((View)sender).RequestFocus();

            // Show employee short profile
            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeShortProfileUrl, targetEmployeeInfo.TargetEmployeeAvatarUrl);
        }

        /// <summary>
        /// Shows the full instruction message in a dialog. Moving focus to the banner first takes
        /// focus away from any edited field.
        /// </summary>
        private void UiSelfServiceInstructionMessage_Click(object sender, EventArgs e)
		{
			// Dismiss keyboard
			uiSelfServiceInstructionMessage.RequestFocus();

			// Present the message in a dialog
			AlertDialog.Builder builder = new AlertDialog.Builder(this);
            var instructionTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.limitedAccessTextTitle), Resource.Drawable.ic_warning_24dp);

			builder.SetCustomTitle(instructionTitle);

			var contentView = (LinearLayout)Helpers.ClientTheme.InflateThemedContent(
																		this,
																		Resource.Layout.InstructionMessageEntry,
																		null,
																		false);
			contentView.FindViewById<TextView>(Resource.Id.instructionMessageValue).Text = instructionMessage;

			builder.SetView(contentView);
			builder.SetPositiveButton(GetString(Resource.String.close), (o, ee) =>
			{
				// Do nothing
			});

			builder.RegisterDialog().Show();
		}

		/// <summary>
		/// In both update modes, an unchanged request shows a message instead of submitting. If the
		/// focused field still has text different from its column's display text, this click only
		/// validates that field and does not submit, so the user presses save again after the value
		/// is committed. Otherwise the full validation and submit runs.
		/// </summary>
		private async void UiSelfServiceSave_Click(object sender, EventArgs e)
		{
            // On update mode, verify that the request is different from the old one before saving
            if ((actionType == ACTION_TYPE_UPDATE) || (actionType == ACTION_TYPE_UPDATE_APPROVED))
            {
                if (!IsPreviousRequestFieldsChanged(orderedSelfServicePageColumns) && !IsPreviousRequestAttachmentsChanged())
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.confirm), GetString(Resource.String.requestNotChangedMessage), -1, "");
                }
                else
                {
                    if ((currentField != null) && (currentField.ColumnEditText.Text != currentField.Column.COL_DISPLAY_TEXT))
                    {
                        await ValidateInputField(currentField);
                    }
                    else
                    {
                        await HandleSelfServiceSaveClick(sender);
                    }
                }
            }
            else
            {
                if ((currentField != null) && (currentField.ColumnEditText.Text != currentField.Column.COL_DISPLAY_TEXT))
                {
                    await ValidateInputField(currentField);
                }
                else
                {
                    await HandleSelfServiceSaveClick(sender);
                }
            }
		}

		/// <summary>
		/// Reacts only to COL_VALUE changes. It copies display text and value into the field's edit
		/// text, comparing first so unchanged text is not rewritten. In update modes it shows or
		/// hides the rollback button. It then either synchronizes dependent columns now or queues a
		/// context column for later.
		/// </summary>
		private async void Column_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            var column = (DynamicSelfServiceColumn)sender;

			if (e.PropertyName == "COL_VALUE")
			{
                // Cross binding of display value and actual selection
                if (selfServicePageColumnsTable[column.COL_CODE].ColumnEditText != null)
                {
                    AdvancedEditText editText = selfServicePageColumnsTable[column.COL_CODE].ColumnEditText;
                    if (editText.Text != column.COL_DISPLAY_TEXT)
                    {
                        editText.Text = column.COL_DISPLAY_TEXT;
                    }
                    if (editText.Value != column.COL_VALUE_TEXT)
                    {
                        editText.Value = column.COL_VALUE_TEXT;
                    }


                    // In UPDATE mode the rollback check always runs; in UPDATE_APPROVED it is
                    // skipped while previous values are being bound.
                    if ((actionType == ACTION_TYPE_UPDATE) || ((actionType == ACTION_TYPE_UPDATE_APPROVED) && (bindingPreviousRequestFieldsInProgress == false)))
                    {
                        // Highlight changed value in the case of update
                        var field = previousRequestFields.Find(f => f.FieldName == column.COL_CODE);
                        if (field != null && (field.FieldValue != null))
                        {
                            // The button shows when the previous description differs from the
                            // current display text and hides again when the user returns to the
                            // previous value.
                            if (field.FieldValue.LIST_DESC != column.COL_DISPLAY_TEXT)
                            {
                                selfServiceFieldsContainers[column.COL_CODE].FindViewById<ImageViewAsync>(Resource.Id.selfServiceFieldActionRollbackButton).Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                selfServiceFieldsContainers[column.COL_CODE].FindViewById<ImageViewAsync>(Resource.Id.selfServiceFieldActionRollbackButton).Visibility = ViewStates.Gone;
                            }
                        }
                    }
                }

                // Process dependent columns. Moved out of the above, as the fields might not be displayed
                if (columnsSynchronizationEnabled)
                {
                    // Synchronize first 
                    await SyncWithDependentColumns(selfServicePageColumnsTable[column.COL_CODE]);
                }
                else
                {
                    // Check if the column is a context field and store it for later processing
                    if (column.IS_CONTEXT && !pendingContextFieldsWaitingForSynch.Contains(column))
                    {
                        pendingContextFieldsWaitingForSynch.Add(column);
                    }
                }
            }
		}

        private void UiSelfServiceFieldInputLayout_Touch(object sender, View.TouchEventArgs e)
        {
            var selfServiceFieldInput = ((TextInputLayout)sender).EditText;
            selfServiceFieldInput.RequestFocus();
        }

        /// <summary>
        /// Handles a field's end icon, and only while the field is enabled. List-of-values and
        /// dependent flex columns open the list dialog, date columns the calendar and time columns
        /// the time picker. Other types ignore the click.
        /// </summary>
        private void SelfServiceFieldInput_IconClick(object sender, IconPositionConstants iconLocation)
        {
            AdvancedEditText text = (AdvancedEditText)sender;

            // Cached result
            var columnCache = selfServicePageColumnsTable[text.Tag.ToString()];
            if (
                (columnCache.Column.COL_INPUT_TYPE == InputTypeConstants.InputTypeDependentFlexValueSer) ||
                (columnCache.Column.COL_INPUT_TYPE == InputTypeConstants.InputTypeListOfValues)
                )
            {
                // Show list of values or suggestion drop down, depending on the size
                if ((iconLocation == IconPositionConstants.End) && (columnCache.ColumnEditText.Enabled))
                {
                    ShowListOfValues(columnCache);
                }
            }
            else if (columnCache.Column.COL_INPUT_TYPE == InputTypeConstants.InputTypeDate)
            {
                // Show date picker
                if ((iconLocation == IconPositionConstants.End) && (columnCache.ColumnEditText.Enabled))
                {
                    ShowCalendar(columnCache);
                }
            }
            else if (columnCache.Column.COL_INPUT_TYPE == InputTypeConstants.InputTypeTime)
            {
                // Show time picker
                if ((iconLocation == IconPositionConstants.End) && (columnCache.ColumnEditText.Enabled))
                {
                    ShowTimePicker(columnCache);
                }
            }
        }

        /// <summary>
        /// Writes the chosen popup entry into the column, then starts validation without awaiting
        /// it.
        /// </summary>
        private void ColumnEditText_PopupListItemSelected(object sender, int position, string itemKey)
        {
            AdvancedEditText text = (AdvancedEditText)sender;
            ListOfValuesEntry entry = text.PopupListAdaptor[position];
            var columnCache = selfServicePageColumnsTable[text.Tag.ToString()];

            columnCache.Column.TrySetColumnValue(entry, true);

            // Ignoring the return value
            var temp = ValidateInputField(columnCache);
        }

        private void DatePicker_DateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            currentDateColumn.Column.TrySetColumnValue(e.Date, true);
        }

        private void DatePickerDialog_DismissEvent(object sender, EventArgs e)
        {
            currentDateColumn = null;
        }

        private void TimePicker_TimeSet(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            // The time is stored as zero-padded "HH:mm" text; for example hour 9 and minute 5 give
            // "09:05".
            currentTimeColumn.Column.TrySetColumnValue((e.HourOfDay.ToString("00") + ":" + e.Minute.ToString("00")), true);
        }

        private void TimePickerDialog_DismissEvent(object sender, EventArgs e)
        {
            currentTimeColumn = null;
        }

        /// <summary>
        /// async void wrapper so the awaited validation can run from an event.
        /// </summary>
        private async void SelfServiceFieldInput_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			await ValidateFieldInputFocusChange(sender, e);
		}

		/// <summary>
		/// Hides save while the focused field holds text that differs from the column's display
		/// text, so the user cannot save uncommitted input. Changes made by code while the field is
		/// not focused, or text equal to the display text, show it again.
		/// </summary>
		private void SelfServiceFieldInput_TextChanged(object sender, TextChangedEventArgs e)
		{
            AdvancedEditText text = (AdvancedEditText)sender;
            var columnCache = selfServicePageColumnsTable[text.Tag.ToString()];
            // Don't allow saving until the current input went valid
            if (text.HasFocus && (text.Text != columnCache.Column.COL_DISPLAY_TEXT))
            {
                uiSelfServiceSave.Visibility = ViewStates.Invisible;
            }
			else
            {
                uiSelfServiceSave.Visibility = ViewStates.Visible;
            }
		}

		private void UiAttachmentContentContainer_Click(object sender, EventArgs e)
		{
			uiAttachmentContentContainer.RequestFocus();
		}

		/// <summary>
		/// Caches each row's child views under fixed keys once per holder, so binding reads them
		/// from the dictionary.
		/// </summary>
		private void AttachmentsListAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
		{
			viewHolder.ReferencedViews.Add("attachmentIcon", itemView.FindViewById<ImageViewAsync>(Resource.Id.attachmentIcon));
            viewHolder.ReferencedViews.Add("attachmentActions", itemView.FindViewById<TableLayout>(Resource.Id.attachmentActions));
			viewHolder.ReferencedViews.Add("attachmentTitle", itemView.FindViewById<TextView>(Resource.Id.attachmentTitle));
			viewHolder.ReferencedViews.Add("attachmentError", itemView.FindViewById<TextView>(Resource.Id.attachmentError));
			viewHolder.ReferencedViews.Add("downloadAttachment", itemView.FindViewById<TextView>(Resource.Id.downloadAttachment));
			viewHolder.ReferencedViews.Add("editAttachment", itemView.FindViewById<TextView>(Resource.Id.editAttachment));
			viewHolder.ReferencedViews.Add("deleteAttachment", itemView.FindViewById<TextView>(Resource.Id.deleteAttachment));

		}

		/// <summary>
		/// Fills a row from an attachment. Deleted entries are greyed out and their action row
		/// stays closed. The action row shows only for the selected entry. Edit and delete appear
		/// only for an editable form of a service that takes attachments.
		/// </summary>
		private void AttachmentsListAdaptor_BindingRecyclerViewHolder(object sender, AttachmentEx dataItem, RecyclerViewHolder viewHolder)
		{
			ImageViewAsync uiAttachmentIcon = (ImageViewAsync)viewHolder.ReferencedViews["attachmentIcon"];
            TableLayout uiAttachmentActions = (TableLayout)viewHolder.ReferencedViews["attachmentActions"];
			TextView uiAttachmentTitle = (TextView)viewHolder.ReferencedViews["attachmentTitle"];
			TextView uiAttachmentError = (TextView)viewHolder.ReferencedViews["attachmentError"];
			TextView uiDownloadAttachment = (TextView)viewHolder.ReferencedViews["downloadAttachment"];
			TextView uiEditAttachment = (TextView)viewHolder.ReferencedViews["editAttachment"];
			TextView uiDeleteAttachment = (TextView)viewHolder.ReferencedViews["deleteAttachment"];

			uiAttachmentIcon.SetImageDrawable(GetAttachmentIcon(dataItem));
			uiAttachmentTitle.Text = dataItem.TITLE;
			uiAttachmentError.Text = dataItem.ErrorMessage;

			// The view holder is stored in Tag so the click handlers can read its current
			// AdapterPosition.
			uiDownloadAttachment.Tag = viewHolder;
			uiEditAttachment.Tag = viewHolder;
			uiDeleteAttachment.Tag = viewHolder;

			uiAttachmentTitle.SetTextColor(dataItem.STATUS == "D" ? Graphics.GetColorObject(GetColor(Resource.Color.textDisabledColor)) : Graphics.TextNormalColor);
			uiAttachmentIcon.ImageTintList = (dataItem.STATUS == "D" ? Graphics.CreateUniColorStateList(TintOption.Custom, GetColor(Resource.Color.textDisabledColor)) : Graphics.CreateUniColorStateList(TintOption.AccentColor));
			uiAttachmentError.Visibility = !string.IsNullOrWhiteSpace(dataItem.ErrorMessage) ? ViewStates.Visible : ViewStates.Gone;
			uiAttachmentActions.Visibility = (dataItem.IsSelected && (dataItem.STATUS != "D")) ? ViewStates.Visible : ViewStates.Gone;
            uiDeleteAttachment.Visibility = serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE && !formIsReadOnly ? ViewStates.Visible : ViewStates.Gone;
            uiEditAttachment.Visibility = serviceInfo.SELF_SERVICE_ATTACH_AVAILABLE && !formIsReadOnly ? ViewStates.Visible : ViewStates.Gone;

            // Handlers are removed before being added, so a recycled holder keeps exactly one
            // subscription per button.
            uiDownloadAttachment.Click -= UiDownloadAttachment_Click;
			uiEditAttachment.Click -= UiEditAttachment_Click;
			uiDeleteAttachment.Click -= UiDeleteAttachment_Click;
			uiDownloadAttachment.Click += UiDownloadAttachment_Click;
			uiEditAttachment.Click += UiEditAttachment_Click;
			uiDeleteAttachment.Click += UiDeleteAttachment_Click;

        }

		/// <summary>
		/// Toggles a row's action panel and keeps at most one open. Deleted rows do not react.
		/// Example: with row 0 open, tapping row 2 closes 0 and opens 2; tapping 2 again closes it
		/// and resets the index to -1.
		/// </summary>
		private void AttachmentsListAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
		{
			uiAttachmentsList.RequestFocus();

			AttachmentEx attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];

			if (attachment.STATUS != "D")
			{
				// Make sure that only one item open for selection
				if ((lastSelectedAttachmentIndex != -1) && (lastSelectedAttachmentIndex != viewHolder.AdapterPosition))
				{
					currentRequestAttachmentsList[lastSelectedAttachmentIndex].IsSelected = false;
					attachmentsListAdaptor.NotifyItemChanged(lastSelectedAttachmentIndex);
				}

				// Open last view
				attachment.IsSelected = !attachment.IsSelected;
				lastSelectedAttachmentIndex = attachment.IsSelected ? viewHolder.AdapterPosition : -1;
				attachmentsListAdaptor.NotifyItemChanged(viewHolder.AdapterPosition);
			}
		}

		/// <summary>
		/// Entries with any status other than "N" or "U" are fetched from their "mediaContent" link
		/// through the download helper, with a toast. New or changed entries open their local URI
		/// with a view chooser and a read grant, because their content is on the device.
		/// </summary>
		private void UiDownloadAttachment_Click(object sender, EventArgs e)
		{
			uiAttachmentsList.RequestFocus();

			RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;
			AttachmentEx attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];

			if ((attachment.STATUS != "N") && (attachment.STATUS != "U"))
            {
                string url = Common.GetLinkUrl(attachment.apiLinks, "mediaContent");
                // Attachment is still online, the server can share the attachment through DownloadManager
                Utils.DownloadFile(this, url, attachment.FILE_NAME, attachment.TITLE, attachment.DESCRIPTION);
                MelvovanApp.ShowMessage(this, AlertDisplayMode.Toast, "", GetString(Resource.String.downloadInProgress), -1, "");
            }
            else
			{
                // File is loaded locally, hence to be used locally by using the Content Provider that is allowed to access local file system path
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(attachment.URI));
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
				StartActivity(Intent.CreateChooser(intent, ""));
            }
        }

		/// <summary>
		/// Picture mode skips the entry dialog and goes straight to the picker; OnActivityResult
		/// then creates or replaces the single picture entry.
		/// </summary>
		private void UiAddAttachment_Click(object sender, EventArgs e)
		{
			uiAttachmentsList.RequestFocus();
            if (changePictureMode)
            {
                ShowBrowseForFile();
            }
            else
            {
                CreateAttachmentDialog();
            }
        }

		/// <summary>
		/// Picture mode again goes straight to the picker. Otherwise the dialog edits the row's
		/// entry in place.
		/// </summary>
		private void UiEditAttachment_Click(object sender, EventArgs e)
		{
			uiAttachmentsList.RequestFocus();

			RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;
			AttachmentEx attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];

            // For change picture action, do not show dialog, just browse for file
            if (changePictureMode)
            {
                ShowBrowseForFile();
            }
            else
            {
                CreateAttachmentDialog(attachment);
            }
		}

		private void UiDeleteAttachment_Click(object sender, EventArgs e)
		{
			uiAttachmentsList.RequestFocus();

			RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;

			ShowAttachmentDeleteConfirmation(viewHolder.AdapterPosition);
		}

        /// <summary>
        /// Tag holds the approver's index in approvers, as set in OnSuccessSelfServiceRequest. The
        /// short profile opens only when the approver has an "employeeShortProfile" link.
        /// </summary>
        private void UiApproverAvatar_Click(object sender, EventArgs e)
        {
            // Get the approver
            int approverId = int.Parse(((View)sender).Tag.ToString());
            Approver approver = approvers[approverId];
            var url = Common.GetLinkUrl(approver.apiLinks, "employeeShortProfile");
            var avatar = Common.GetLinkUrl(approver.apiLinks, "employeeAvatar");
            if (url != null)
            {
                Utils.ShowEmployeeShortProfile(this, url, avatar != null ? avatar : "");
            }
        }

        #endregion

        #region Activity Requests Results
        /// <summary>
        /// Receives the picked file. Its MIME type and path always go to the temp fields. In
        /// picture mode the image is downsampled to the client's avatar thumbnail size, the path is
        /// given a .jpg extension, and the first attachment, if any, is replaced at once. Otherwise
        /// the whole file is read into memory and its path is shown in the open attachment dialog,
        /// which saves it. Any failure is reported through HandleException.
        /// </summary>
        protected async override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if ((requestCode == PickAttachId) && (resultCode == Result.Ok) && (data != null))
            {
                try
                {
                    tempFileContentType = ContentResolver.GetType(data.Data);
                    tempFilePath = Utils.GetAndroidFileName(this, data.Data);

                    // Process user image differently by downgrading its resolution before uploading it to the server
                    if (changePictureMode)
                    {
                        var clientInfo = CachedDataObjects.ClientAPIInfo;

                        tempFileData = await Graphics.GetDownSampledImage(this, data.Data, clientInfo.AvatarThumbnailWidth, clientInfo.AvatarThumbnailHeight);

                        if (tempFileData != null)
                        {
                            // Update temp file path to JPG
                            tempFilePath = Path.ChangeExtension(tempFilePath, "jpg");

                            // Prepare a copy of URI in the temp file data and process it after decoding the local OS Uri
                            AttachmentEx attachment = currentRequestAttachmentsList.Count > 0 ? currentRequestAttachmentsList[0] : null;
                            UpdateAttachmentList(attachment);
                        }
                        else
                        {
                            // Error message
                            MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.alert),
                                                    GetString(Resource.String.localAttachmentProcessingError), Resource.Drawable.Ic_warning_black_24dp, "");
                        }
                    }
                    else
                    {
                        Java.IO.BufferedInputStream inputStream = new Java.IO.BufferedInputStream(ContentResolver.OpenInputStream(data.Data));
                        byte[] buffer = new byte[1024]; // adjust buffer size to your needs
                        Java.IO.ByteArrayOutputStream outputStreamWriter = new Java.IO.ByteArrayOutputStream();

                        int bytesRead;
                        // Reads in 1024-byte chunks until Read returns -1 at end of stream,
                        // collecting everything in memory; the size limit is checked later in
                        // ValidateAttachments.
                        while ((bytesRead = inputStream.Read(buffer)) != -1)
                        {
                            outputStreamWriter.Write(buffer, 0, bytesRead);
                        }
                        outputStreamWriter.Flush();

                        inputStream.Close();
                        tempFileData = outputStreamWriter.ToByteArray();
                        outputStreamWriter.Close();

                        // uiAttachmentFile exists only after CreateAttachmentDialog has run.
                        // Outside picture mode the picker is opened only from that dialog, so it
                        // is set here.
                        uiAttachmentFile.Text = tempFilePath;
                    }

                }
                catch (Exception ex)
                {
                    MelvovanApp.HandleException(ex, this);
                }
            }
        }
        #endregion

        #region Columns registry

        /// <summary>
        /// True only while BindPreviousRequestFields runs. Column_PropertyChanged reads it to skip
        /// rollback updates in UPDATE_APPROVED mode.
        /// </summary>
        bool bindingPreviousRequestFieldsInProgress = false;
        /// <summary>
        /// The field that last gained focus. The save click checks it for text not yet committed to
        /// its column.
        /// </summary>
        ColumnCacheEntry currentField = null;
        #endregion


        /// <summary>
        /// Everything the form keeps per column. It holds the column model, its edit text (null for
        /// hidden columns), the parameter dictionaries rebuilt before each server call, and flags
        /// recording whether the required default and flex parameters were present.
        /// FlexValueSetRequirementsSatisfied decides whether LoadFlexValueSet enables the field.
        /// </summary>
        public class ColumnCacheEntry
        {
            public DynamicSelfServiceColumn Column { get; set; }
            public AdvancedEditText ColumnEditText { get; set; }
            public Dictionary<string, string> DefaultValueParameters { get; set; }
            public Dictionary<string, string> FlexValueSetParameters { get; set; }
            public bool DefaultValueRequirementsSatisfied;
            public bool FlexValueSetRequirementsSatisfied;
        }
    }
}
