/*
 * Hosts one self-service request form whose fields, attachments and rules come from the server.
 * OnPostCreate reads the request and target employee from the intent, wires the views, then syncs
 * with the server; each sync copies the request ID and field values into selfServiceRequest, and
 * BuildLayout creates or reuses one input row per visible field, keyed by field code. Edits flow
 * through ValidateInputField, which stores the value and resyncs when the field affects others.
 * Attachments go to the server one action at a time. Saving validates every field and attachment,
 * then submits twice: a validate-only pass, then a confirmed pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Fragments;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.SelfService;
using Melvovan.Shared;
using Object = Java.Lang.Object;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelfServiceActivity : BaseActivity
    {
        /// <summary>
        /// Compared with the upper-cased SelfServiceID in ReadArguments. A match turns on picture
        /// mode. In that mode, add and edit open the file picker directly without the attachment
        /// dialog, the image is downsampled before upload, and the file name gets a jpg extension.
        /// </summary>
        public const string CHANGE_PIC_SERVICE_NAME = "XXX_MOBILE_REQ_CHANGE_PIC";

        private AppBarLayout uiSelfServiceAppBar;
        private Toolbar uiSelfServiceToolbar;
        private FloatingActionButton uiSelfServiceSave;
        private NestedScrollView uiSelfServiceScollView;
        private LinearLayout uiSelfServiceMainContainer;
        private LinearLayout uiSelfServiceInstructionMessage;
        private ImageButton uiSelfServiceInstructionMessageIcon;
        private TextView uiSelfServiceInstructionMessageText;
        private LinearLayout uiSelfServiceContentContainer;
        /// <summary>
        /// The request being edited. It is deserialized from the intent and mutated in place:
        /// fields, IDs and flags are written into it before every sync or submit call.
        /// </summary>
        private SelfServiceRequest selfServiceRequest;
        /// <summary>
        /// Latest sync result from the server. It stays null until the first sync returns one,
        /// which is why SyncSelfSelfServiceRequest tests it for null to detect the first sync. Its
        /// metadata drives the layout, validation and attachment limits.
        /// </summary>
        private SelfServiceRequestSync selfServiceRequestSync;
        /// <summary>
        /// Approvers from a successful submit, sorted by Sequence, and rendered into the success
        /// dialog.
        /// </summary>
        private List<Approver> approvers;
        /// <summary>
        /// Metadata of the field that last gained focus. The save click uses it to validate a
        /// pending edit in that field before anything else.
        /// </summary>
        private RequestFieldMetaData currentField;
        private RequestFieldMetaData currentDateColumn;
        private RequestFieldMetaData currentTimeColumn;

        /// <summary>
        /// Number of the employee the request is for. It comes from targetEmployeeInfo when the
        /// form acts on another employee, otherwise from the cached user. It is sent with every
        /// service call.
        /// </summary>
        private string targetEmployeeNumber = "";
        private TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// Inflated row for each currently shown field, keyed by field code. BuildLayout reuses
        /// these rows across syncs, so each row's views and event handlers are created only once.
        /// </summary>
        private Dictionary<string, ViewGroup> selfServiceFieldsInputContainers = new Dictionary<string, ViewGroup>();
        /// <summary>
        /// The TextInputLayout inside each row in selfServiceFieldsInputContainers, under the same
        /// keys. ValidateInputField treats a missing key as a field that is not shown and skips it.
        /// </summary>
        private Dictionary<string, TextInputLayout> selfServiceFieldsInput = new Dictionary<string, TextInputLayout>();
        /// <summary>
        /// Deep copy of the request fields taken at the first sync for any action other than New.
        /// It is the baseline for the per-field change flags and for the save click's no-change
        /// check.
        /// </summary>
        private Dictionary<string, RequestField> previousRequestFields = new Dictionary<string, RequestField>();
        /// <summary>
        /// True only for the View action. It hides the add, edit and delete attachment controls.
        /// </summary>
        private bool formIsReadOnly = false;

        /// <summary>
        /// Taken from the first sync only; later syncs keep this text. The instruction dialog shows
        /// it.
        /// </summary>
        private string instructionMessage = "";
        /// <summary>
        /// Code of the last field, in metadata order, whose metadata has IsContext set. Its current
        /// ListCode is passed as the context value to list lookups and to the typed-text field
        /// sync.
        /// </summary>
        private string contextFieldCode = "";

        private LinearLayout uiAttachmentContentContainer;
        private AdvancedRecyclerView uiAttachmentsList;
        private ImageView uiAttachmentsIcon;
        private ImageButton uiAddAttachment;
        private TextView uiAttachmentsListError;
        private TextInputLayout uiAttachmentTitleLayout;
        private EditText uiAttachmentTitleValue;
        private TextInputLayout uiAttachmentDescriptionLayout;
        private EditText uiAttachmentDescriptionValue;
        private TextInputLayout uiAttachmentFileLayout;
        private AdvancedEditText uiAttachmentFile;
        private RecyclerViewAdaptor<SelfServiceRequestAttachment> attachmentsListAdaptor;
        /// <summary>
        /// Attachments shown in the list, in list order. Add, update and remove change this list
        /// directly and then notify the adaptor by index, so list positions and adaptor positions
        /// must stay equal.
        /// </summary>
        private List<SelfServiceRequestAttachment> currentRequestAttachmentsList = new List<SelfServiceRequestAttachment>();
        /// <summary>
        /// Copy of the attachments as they were at the first sync. Update and remove compare
        /// sequence numbers against it to decide whether the request's saved attachments changed.
        /// </summary>
        private List<SelfServiceRequestAttachment> previousRequestAttachmentsList = new List<SelfServiceRequestAttachment>();
        /// <summary>
        /// Adaptor position of the row whose action bar is expanded, or -1 when none is. Binding
        /// shows the bar only on this row.
        /// </summary>
        private int lastSelectedAttachmentIndex = -1;
        private bool changePictureMode = false;
        /// <summary>
        /// File info from the latest picker result. OnActivityResult fills it; the attachment
        /// dialog's size check and ProcessAttachmentAction then read it.
        /// </summary>
        private AndroidFileInfo newAttachmentFileInfo;
        /// <summary>
        /// MIME types parsed from ServiceDetails.AttachmentTypes by ProcessAttachmentTypes, passed
        /// to the file picker as allowed types. It is null when the service gives no types.
        /// </summary>
        private string[] attachmentTypesMIME;

        /// <summary>
        /// True when any field in the snapshot now has a different ListCode from the same key in
        /// the current request fields. For example, snapshot {A:"01", B:"X"} against current
        /// {A:"02", B:"X"} gives true. An empty snapshot, as for New requests, always gives false.
        /// Only codes are compared, so a change to the description alone does not count.
        /// </summary>
        private bool IsPreviousRequestFieldsChanged
        {
            get
            {
                return (
                    previousRequestFields != null &&
                    previousRequestFields.Count > 0 &&
                    previousRequestFields.Where(f => f.Value.FieldValue.ListCode != selfServiceRequest.RequestFields[f.Key].FieldValue.ListCode).Count() > 0
                    );
            }
        }

        /// <summary>
        /// Set by attachment add, update and remove. Only the remove branch can set it back to
        /// false. The save click reads it together with IsPreviousRequestFieldsChanged.
        /// </summary>
        private bool IsPreviousRequestAttachmentsChanged { get; set; }

        /// <summary>
        /// Only inflates the layout. Reading arguments, finding views and loading data wait for
        /// OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SelfServiceActivity);
        }

        /// <summary>
        /// ReadArguments must run first, because PrepareLayout's SetFloatingButton reads
        /// selfServiceRequest.Action. LoadData is started without being awaited, so this callback
        /// returns while the sync is still running.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            ReadArguments();
            PrepareLayout();
            LoadData();
        }
        /// <summary>
        /// Back goes through the same close confirmation as the toolbar home button.
        /// </summary>
        public override void OnBackPressed()
        {
            ConfirmFormClosing();
        }
        /// <summary>
        /// Looks up every form view once. The main container, instruction message and attachments
        /// container take focus on click, which lets a field being edited lose focus and run its
        /// focus-lost validation.
        /// </summary>
        private void PrepareLayout()
        {
            uiSelfServiceAppBar = FindViewById<AppBarLayout>(Resource.Id.SelfServiceAppBar);
            uiSelfServiceToolbar = FindViewById<Toolbar>(Resource.Id.SelfServiceToolbar);
            uiSelfServiceSave = FindViewById<FloatingActionButton>(Resource.Id.SelfServiceSave);
            uiSelfServiceScollView = FindViewById<NestedScrollView>(Resource.Id.SelfServiceScollView);
            uiSelfServiceMainContainer = FindViewById<LinearLayout>(Resource.Id.SelfServiceMainContainer);
            uiSelfServiceInstructionMessage = FindViewById<LinearLayout>(Resource.Id.SelfServiceInstructionMessage);
            uiSelfServiceInstructionMessageIcon = FindViewById<ImageButton>(Resource.Id.SelfServiceInstructionMessageIcon);
            uiSelfServiceInstructionMessageText = FindViewById<TextView>(Resource.Id.SelfServiceInstructionMessageText);
            uiSelfServiceContentContainer = FindViewById<LinearLayout>(Resource.Id.SelfServiceContentContainer);
            uiAttachmentContentContainer = FindViewById<LinearLayout>(Resource.Id.AttachmentContentContainer);
            uiAttachmentsList = FindViewById<AdvancedRecyclerView>(Resource.Id.AttachmentsList);
            uiAttachmentsListError = FindViewById<TextView>(Resource.Id.AttachmentsListError);
            uiAttachmentsIcon = FindViewById<ImageView>(Resource.Id.AttachmentsIcon);
            uiAddAttachment = FindViewById<ImageButton>(Resource.Id.AddAttachment);
            uiSelfServiceMainContainer.Click += UiSelfServiceMainContainer_Click;
            uiSelfServiceInstructionMessageIcon.Click += UiSelfServiceInstructionMessage_Click;
            uiSelfServiceInstructionMessageText.Click += UiSelfServiceInstructionMessage_Click;

            uiAddAttachment.Click += UiAddAttachment_Click;
            uiAttachmentContentContainer.Click += UiAttachmentContentContainer_Click;
            // Placeholder until SetSelfServiceTitle puts the service description in the toolbar
            // after a sync.
            uiSelfServiceToolbar.Title = " ";

            // Floating button setup 
            SetFloatingButton();
        }
        /// <summary>
        /// The View action gets the print icon; every other action gets the check icon. The button
        /// starts hidden and only becomes visible after a sync succeeds. It is wired to the save
        /// handler once, here.
        /// </summary>
        private void SetFloatingButton()
        {
            int icon = selfServiceRequest.Action == SelfServiceRequestActionType.View ? Resource.Drawable.Print : Resource.Drawable.CheckLight;
            uiSelfServiceSave.SetImageDrawable(GetDrawable(icon));
            uiSelfServiceSave.Visibility = ViewStates.Invisible;
            uiSelfServiceSave.Click += UiSelfServiceSave_Click;
        }
        /// <summary>
        /// Both extras are JSON. A missing or blank extra leaves the matching object null. With no
        /// target employee, the request is for the logged-in user.
        /// </summary>
        private void ReadArguments()
        {
            selfServiceRequest = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("selfServiceRequest")) ? CommonOperations.DeserializeObjectJson<SelfServiceRequest>(Intent.GetStringExtra("selfServiceRequest")) : null;
            targetEmployeeInfo = targetEmployeeInfo = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
            targetEmployeeNumber = targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber;
            if (selfServiceRequest != null)
            {
                // Read-only and picture mode are decided once, from the intent's request, and are
                // not changed by later syncs.
                formIsReadOnly = (selfServiceRequest.Action == SelfServiceRequestActionType.View);
                changePictureMode = (selfServiceRequest.SelfServiceID.ToUpper() == CHANGE_PIC_SERVICE_NAME);
            }
        }
        /// <summary>
        /// Wraps the sync in a progress dialog. The sync opens its own dialog as well.
        /// </summary>
        private async Task LoadData()
        {
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.profileActivity_loadingDataMessage));
            await SyncSelfSelfServiceRequest();
            progress.Dismiss();
        }
        /// <summary>
        /// Sends the whole request to the server and takes back its request ID and field values,
        /// replacing what the form held. On an exception, both progress dialogs close,
        /// HandleException reports the error, and the save button stays hidden. The scroll to the
        /// top is still posted after a failed first sync.
        /// </summary>
        private async Task SyncSelfSelfServiceRequest()
        {
            // A request with no sync result yet has never been synced. Only the first sync takes the
            // original snapshot, shows the instruction message, builds the attachments list and
            // scrolls to the top. Later syncs, triggered by fields that affect others, only
            // refresh the fields.
            bool firstSync = selfServiceRequestSync == null;
            uiSelfServiceSave.Visibility = ViewStates.Invisible;
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.profileActivity_loadingDataMessage));

            try
            {
                // ProcessAttachments is cleared after each sync, so later validate-only submits
                // carry false until the confirmed submit sets it to true.
                selfServiceRequestSync = await MelvovanApp.SelfServiceManagementService.SyncSelfServiceRequestAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, selfServiceRequest, MelvovanApp.CurrentLanguage);
                selfServiceRequest.ProcessAttachments = false;

                if (selfServiceRequestSync != null)
                {
                    selfServiceRequest.SelfServiceRequestID = selfServiceRequestSync.SelfServiceRequestID;
                    selfServiceRequest.RequestFields = selfServiceRequestSync.RequestFields;
                    if (firstSync && selfServiceRequest.Action != SelfServiceRequestActionType.New)
                    {
                        // The JSON round trip makes deep copies. Later edits replace or mutate
                        // FieldValue objects in the live fields, and attachment updates change
                        // Title and FileName in place; neither must reach the snapshot. The
                        // current attachments list is copied separately from the snapshot for the
                        // same reason.
                        previousRequestFields = CommonOperations.DeserializeObjectJson<Dictionary<string, RequestField>>(CommonOperations.SerializeObjectJson(selfServiceRequest.RequestFields));
                        previousRequestAttachmentsList = CommonOperations.DeserializeObjectJson<List<SelfServiceRequestAttachment>>(CommonOperations.SerializeObjectJson(selfServiceRequestSync.RequestAttachments));
                        currentRequestAttachmentsList = CommonOperations.DeserializeObjectJson<List<SelfServiceRequestAttachment>>(CommonOperations.SerializeObjectJson(selfServiceRequestSync.RequestAttachments));
                    }

                    instructionMessage = !firstSync ? instructionMessage : (instructionMessage = selfServiceRequestSync.InstructionMessage);
                    // The message row is hidden when the first sync gave no instruction text.
                    uiSelfServiceInstructionMessage.Visibility = !String.IsNullOrWhiteSpace(instructionMessage) ? ViewStates.Visible : ViewStates.Gone;
                    SetSelfServiceTitle();
                    // Runs on every sync, so fields the server adds, hides or reorders are applied
                    // to the existing rows.
                    BuildLayout();

                    // The attachments section follows the server's AttachmentsEnabled flag. The
                    // add button also needs the form to be editable. HandleAddAttachmentVisibility
                    // later applies the count limit as well.
                    uiAttachmentContentContainer.Visibility = selfServiceRequestSync.ServiceDetails.AttachmentsEnabled ? ViewStates.Visible : ViewStates.Gone;
                    uiAddAttachment.Visibility =
                        (
                        selfServiceRequestSync.ServiceDetails.AttachmentsEnabled &&
                        !formIsReadOnly
                        ) ? ViewStates.Visible : ViewStates.Gone;

                    uiSelfServiceSave.Visibility = ViewStates.Visible;

                    // Runs on every sync. Because the trimmed string is written back into
                    // ServiceDetails, running it again on the same object changes nothing.
                    ProcessAttachmentTypes();
                    if (firstSync)
                        PrepareAttachmentsList();
                }

                progress.Dismiss();
            }
            catch (Exception ex)
            {
                progress.Dismiss();
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                if (firstSync)
                {
                    // Posted to the scroll view's queue, so the scroll runs after the newly added
                    // rows have been laid out.
                    uiSelfServiceScollView.Post(new CustomRunnable(ScrollToBegining));
                }
            }
        }
        private void ScrollToBegining()
        {
            // Fling(0) stops any fling still in progress so the smooth scroll to the top is not
            // overridden.
            uiSelfServiceScollView.Fling(0);
            uiSelfServiceScollView.SmoothScrollTo(0, 0);
        }
        /// <summary>
        /// Fills the header: the toolbar gets the service description in the current locale, and
        /// the title line gets a hint chosen from the request action. The target employee card
        /// appears only when the form acts for another employee; its avatar starts as the default
        /// image and is then loaded from the profile picture endpoint.
        /// </summary>
        private void SetSelfServiceTitle()
        {
            try
            {
                LinearLayout uiInfoCell = FindViewById<LinearLayout>(Resource.Id.SelfServiceInfoCell);
                TextView uiTitle = FindViewById<TextView>(Resource.Id.SelfServiceTitle);
                TextView uiHint = FindViewById<TextView>(Resource.Id.SelfServiceHint);
                ImageView uiAvatar = FindViewById<ImageView>(Resource.Id.SelfServiceTargetEmployeeAvatar);
                TextView uiSelfServiceTargetEmployeeName = FindViewById<TextView>(Resource.Id.SelfServiceTargetEmployeeName);
                TextView uiSelfServiceTargetEmployeePosition = FindViewById<TextView>(Resource.Id.SelfServiceTargetEmployeePosition);

                string serviceHint = "";
                // Edit and Delegate share one hint. View shows the approved text. Any other action
                // leaves the title empty.
                switch (selfServiceRequest.Action)
                {
                    case SelfServiceRequestActionType.New: serviceHint = GetString(Resource.String.shared_newRequest); break;
                    case SelfServiceRequestActionType.Edit: serviceHint = GetString(Resource.String.selfServiceListItem_Hint); break;
                    case SelfServiceRequestActionType.Delegate: serviceHint = GetString(Resource.String.selfServiceListItem_Hint); break;
                    case SelfServiceRequestActionType.View: serviceHint = GetString(Resource.String.selfServiceListItem_Approved); break;
                }
                uiSelfServiceToolbar.Title = MelvovanApp.IsArabicLocale ? selfServiceRequestSync.ServiceDetails.DescriptionAR : selfServiceRequestSync.ServiceDetails.DescriptionEN;
                uiTitle.Text = serviceHint;

                if (targetEmployeeInfo != null)
                {
                    uiInfoCell.Visibility = ViewStates.Visible;
                    uiAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
                    uiSelfServiceTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                    uiSelfServiceTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                    Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                }
                else
                    uiInfoCell.Visibility = ViewStates.Gone;

                uiAvatar.Click += UiSelfServiceActionTargetEmployeeAvatar_Click;


            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Turns the '#'-separated type string into an array after dropping one leading and one
        /// trailing '#'. For example, "#image/png#application/pdf#" becomes
        /// "image/png#application/pdf" and then two entries. A null string gives a null array. An
        /// empty or whitespace string is left as it is, and splitting it gives one entry.
        /// </summary>
        private void ProcessAttachmentTypes()
        {
            if (
                !String.IsNullOrWhiteSpace(selfServiceRequestSync.ServiceDetails.AttachmentTypes) &&
                selfServiceRequestSync.ServiceDetails.AttachmentTypes.StartsWith("#")
                )
                selfServiceRequestSync.ServiceDetails.AttachmentTypes = selfServiceRequestSync.ServiceDetails.AttachmentTypes.Remove(0, 1);

            if (
                !String.IsNullOrWhiteSpace(selfServiceRequestSync.ServiceDetails.AttachmentTypes) &&
                selfServiceRequestSync.ServiceDetails.AttachmentTypes.EndsWith("#")
                )
                selfServiceRequestSync.ServiceDetails.AttachmentTypes = selfServiceRequestSync.ServiceDetails.AttachmentTypes.Remove(selfServiceRequestSync.ServiceDetails.AttachmentTypes.Length - 1);

            attachmentTypesMIME = selfServiceRequestSync.ServiceDetails.AttachmentTypes?.Split('#');
        }
        /// <summary>
        /// Walks the metadata in order and makes the content container show one row per visible
        /// field, in that order. fieldPosition counts only visible fields and is used as the child
        /// index. For example, A visible, B hidden, C visible puts A at index 0 and C at index 1.
        /// Existing rows are reused; rows for hidden fields are removed and forgotten. Rows for
        /// codes missing from the new metadata are removed after the loop.
        /// </summary>
        private void BuildLayout()
        {
            FrameLayout uiSelfServiceColumnsBox = null;
            TextInputLayout uiFieldContainer = null;
            AdvancedEditText uiFieldEditText = null;
            LinearLayout.LayoutParams uiFieldLayoutParams = null;

            bool recycleExistingField = false;
            int fieldPosition = -1;
            int fieldMarginTop = (int)Resources.GetDimension(Resource.Dimension.SelfServiceFormFieldItemMarginTop);
            foreach (RequestFieldMetaData fieldMetaData in selfServiceRequestSync.RequestFieldsMetaData.Values)
            {
                // A null here means this field has no row yet: it is new or was hidden before.
                uiSelfServiceColumnsBox = selfServiceFieldsInputContainers.ContainsKey(fieldMetaData.FieldCode) ? (FrameLayout)selfServiceFieldsInputContainers[fieldMetaData.FieldCode] : null;

                if (fieldMetaData.Visible)
                {
                    fieldPosition++;

                    if (uiSelfServiceColumnsBox == null)
                    {
                        recycleExistingField = false;
                        // Inflated without attaching, so it can be added at fieldPosition with the
                        // layout params ApplyInputFieldSettings returns. Handlers are wired only
                        // in that method, so a recycled row keeps exactly one set of handlers.
                        uiSelfServiceColumnsBox = (FrameLayout)LayoutInflater.Inflate(Resource.Layout.SelfServiceFormFieldItem, uiSelfServiceContentContainer, false);
                        uiFieldContainer = uiSelfServiceColumnsBox.FindViewById<TextInputLayout>(Resource.Id.SelfServiceFormFieldInputLayout);
                        uiFieldEditText = uiFieldContainer.FindViewById<AdvancedEditText>(Resource.Id.SelfServiceFormFieldInputValue);
                        selfServiceFieldsInputContainers.Add(fieldMetaData.FieldCode, uiSelfServiceColumnsBox);
                        selfServiceFieldsInput.Add(fieldMetaData.FieldCode, uiFieldContainer);
                        uiFieldLayoutParams = ApplyInputFieldSettings(fieldMetaData, uiFieldContainer, uiFieldEditText);
                        uiFieldLayoutParams.SetMargins(0, fieldMarginTop, 0, 0);
                    }
                    else
                    {
                        recycleExistingField = true;
                        uiFieldContainer = uiSelfServiceColumnsBox.FindViewById<TextInputLayout>(Resource.Id.SelfServiceFormFieldInputLayout);
                        uiFieldEditText = uiFieldContainer.FindViewById<AdvancedEditText>(Resource.Id.SelfServiceFormFieldInputValue);
                    }

                    // Enabled state and displayed value are reapplied to both new and reused rows,
                    // because each sync can change them.
                    uiFieldContainer.Enabled = fieldMetaData.Enabled;
                    uiFieldEditText.Enabled = fieldMetaData.Enabled;
                    // The text shown is the stored description, not the code.
                    uiFieldEditText.Text = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription;
                    TrackFieldChange(fieldMetaData, uiFieldContainer);

                    // Every rebuilt row loses its error text. ValidateInputField sets its error
                    // only after the resync for this reason.
                    SetFieldError(uiFieldContainer, "");

                    // Only Selection fields that come with a short list get the inline popup.
                    // Every other row has its popup cleared, in case the metadata changed since
                    // the last sync.
                    if (fieldMetaData.InputType == InputTypeConstants.Selection && fieldMetaData.SelectionShortList != null)
                    {
                        uiFieldEditText.PopupListIconLocation = IconPositionConstants.End;
                        uiFieldEditText.PopupListAdaptor = fieldMetaData.SelectionShortList;
                    }
                    else
                        uiFieldEditText.PopupListAdaptor = null;

                    if (recycleExistingField)
                    {
                        // Moves a reused row only when it sits at the wrong index, so rows already
                        // in place are not detached and reattached.
                        if (fieldPosition != uiSelfServiceContentContainer.IndexOfChild(uiSelfServiceColumnsBox))
                        {
                            // When rebuilding the layout, previous container view are recycled and reattached at the same old position
                            // This always causes fields to be out of order, so in order to set the field text container field to the right order, a reindex has to be made
                            uiSelfServiceContentContainer.RemoveView(uiSelfServiceColumnsBox);
                            uiSelfServiceContentContainer.AddView(uiSelfServiceColumnsBox, fieldPosition);
                        }
                    }
                    else
                        uiSelfServiceContentContainer.AddView(uiSelfServiceColumnsBox, fieldPosition, uiFieldLayoutParams);
                }
                else if (selfServiceFieldsInputContainers.ContainsKey(fieldMetaData.FieldCode))
                {
                    uiSelfServiceContentContainer.RemoveView(uiSelfServiceColumnsBox);
                    selfServiceFieldsInputContainers.Remove(fieldMetaData.FieldCode);
                    selfServiceFieldsInput.Remove(fieldMetaData.FieldCode);
                }

                if (fieldMetaData.IsContext)
                    contextFieldCode = fieldMetaData.FieldCode;

            }

            // Materialized with ToList before the loop, because the loop removes entries from the
            // dictionary the query reads; changing the dictionary while enumerating it would
            // throw.
            List <KeyValuePair<string, ViewGroup>> removedFields = (from c in selfServiceFieldsInputContainers where !selfServiceRequestSync.RequestFieldsMetaData.ContainsKey(c.Key) select c).ToList();
            while (removedFields.Any())
            {
                KeyValuePair<string, ViewGroup> removedField = removedFields.First();
                uiSelfServiceContentContainer.RemoveView(removedField.Value);
                selfServiceFieldsInputContainers.Remove(removedField.Key);
                selfServiceFieldsInput.Remove(removedField.Key);
                removedFields.Remove(removedField);
            }

        }
        /// <summary>
        /// Configures a newly inflated row once. The field code goes into the edit text's Tag, and
        /// every handler uses it to find the field's metadata. A required field's hint gets " *".
        /// Text length is capped at FlexValueSetMaxSize. Input type and width depend on the field
        /// type. Text, Selection and other types fill the row width; Number, Date and Time use the
        /// fixed cell width.
        /// </summary>
        private LinearLayout.LayoutParams ApplyInputFieldSettings(RequestFieldMetaData fieldMetaData, TextInputLayout selfServiceFieldInputLayout, AdvancedEditText selfServiceFieldEditText)
        {
            LinearLayout.LayoutParams selfServiceFieldLayoutParams = null;
            selfServiceFieldEditText.Background = null;
            selfServiceFieldInputLayout.Background = Graphics.CreateSelfServiceInputFieldBackground();

            selfServiceFieldInputLayout.Hint = MelvovanApp.IsArabicLocale ? fieldMetaData.FieldNameAR : fieldMetaData.FieldNameEN;
            selfServiceFieldInputLayout.Hint = fieldMetaData.Required ? selfServiceFieldInputLayout.Hint + " *" : selfServiceFieldInputLayout.Hint;

            // Every event handler reads this Tag to look up the metadata and value for the field.
            selfServiceFieldEditText.Tag = fieldMetaData.FieldCode;
            selfServiceFieldEditText.IconClick += selfServiceFieldEditText_IconClick;
            selfServiceFieldEditText.FocusChange += selfServiceFieldEditText_FocusChange;
            selfServiceFieldEditText.TextChanged += selfServiceFieldEditText_TextChanged;
            selfServiceFieldInputLayout.Touch += SelfServiceFieldInputLayout_Touch;
            selfServiceFieldEditText.PopupListItemSelected += selfServiceFieldEditText_PopupListItemSelected;

            selfServiceFieldEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(fieldMetaData.FlexValueSetMaxSize) });

            switch (fieldMetaData.InputType)
            {
                // Text rows accept free typing at full width.
                case InputTypeConstants.Text:
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.ClassText;
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    break;
                case InputTypeConstants.Number:
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams((int)Resources.GetDimension(Resource.Dimension.SelfServiceFormFieldItemCellSize), ViewGroup.LayoutParams.WrapContent);
                    break;
                // Date and Time rows still accept typing, but also get an end icon; IconClick
                // opens the matching picker from that icon.
                case InputTypeConstants.Date:
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.ClassDatetime | Android.Text.InputTypes.DatetimeVariationDate;
                    selfServiceFieldEditText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.DateTime), selfServiceFieldEditText.CompoundDrawableTintList), null);
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams((int)Resources.GetDimension(Resource.Dimension.SelfServiceFormFieldItemCellSize), ViewGroup.LayoutParams.WrapContent);
                    break;
                case InputTypeConstants.Time:
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.ClassDatetime | Android.Text.InputTypes.DatetimeVariationTime;
                    selfServiceFieldEditText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.ClockLight), selfServiceFieldEditText.CompoundDrawableTintList), null);
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams((int)Resources.GetDimension(Resource.Dimension.SelfServiceFormFieldItemCellSize), ViewGroup.LayoutParams.WrapContent);
                    break;
                // Selection rows cannot be typed into: the input type is Null and there is no key
                // listener. A value comes from the popup list.
                case InputTypeConstants.Selection:
                    selfServiceFieldEditText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.List), selfServiceFieldEditText.CompoundDrawableTintList), null);
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.Null;
                    selfServiceFieldEditText.KeyListener = null;
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    RegisterForContextMenu(selfServiceFieldEditText);
                    break;
                // Any other type, including LOV and LOVSearch, is not typed into either. The end
                // icon opens the list of values through IconClick.
                default:
                    selfServiceFieldEditText.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, Graphics.SetDrawableTintList(GetDrawable(Resource.Drawable.Edit), selfServiceFieldEditText.CompoundDrawableTintList), null);
                    selfServiceFieldEditText.InputType = Android.Text.InputTypes.Null;
                    selfServiceFieldEditText.KeyListener = null;
                    selfServiceFieldLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    RegisterForContextMenu(selfServiceFieldEditText);
                    break;
            }

            return selfServiceFieldLayoutParams;

        }
        /// <summary>
        /// Opens the list-of-values dialog for one field. It receives the employee, service, field
        /// code and localized name, all current request fields as JSON, and the context field's
        /// code. On selection the picked entry replaces the FieldValue object and its description
        /// is shown. ValidateInputField then runs without being awaited and may resync when the
        /// field affects others.
        /// </summary>
        private void ShowListOfValues(RequestFieldMetaData fieldMetaData)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            ListOfValuesFragement lovFragement = new ListOfValuesFragement();
            string contextFieldValue = !String.IsNullOrWhiteSpace(contextFieldCode) ? selfServiceRequest.RequestFields[contextFieldCode].FieldValue.ListCode : "";

            Bundle data = new Bundle();
            data.PutString("employeeNumber", targetEmployeeNumber);
            data.PutString("serviceID", selfServiceRequest.SelfServiceID);
            data.PutString("fieldCode", fieldMetaData.FieldCode);
            data.PutString("fieldName", MelvovanApp.IsArabicLocale ? fieldMetaData.FieldNameAR : fieldMetaData.FieldNameEN);
            data.PutString("requestFields", CommonOperations.SerializeObjectJson(selfServiceRequest.RequestFields));
            data.PutString("contextFieldValue", contextFieldValue);
            lovFragement.Arguments = data;

            lovFragement.ListOfValuesSelected += (s, e) =>
            {
                // The picked entry is applied only when it differs from the stored value in both
                // code and description.
                if (
                   selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode != e.SelectedItem.ListCode &&
                   selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription != e.SelectedItem.ListDescription
                   )
                {
                    selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue = e.SelectedItem;
                    selfServiceFieldsInput[fieldMetaData.FieldCode].EditText.Text = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription;
                    ValidateInputField(fieldMetaData);
                }

            };

            lovFragement.Show(transaction, "listOfValuesFragment");

        }
        /// <summary>
        /// Opens the calendar at the stored date, or at the current time when the field is empty.
        /// The Hijri option comes from the metadata. The chosen date is formatted with the field's
        /// ValueFormat. It is stored only when that string differs from the stored code, and the
        /// description TrySetFieldValue leaves behind is what gets shown.
        /// </summary>
        private void ShowCalendar(RequestFieldMetaData fieldMetaData)
        {
            string fieldValue = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode;
            DateTime currFieldValue = !String.IsNullOrWhiteSpace(fieldValue) ? CommonOperations.ParseDate(fieldValue, System.Globalization.DateTimeStyles.None, false).Value : DateTime.Now;

            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            CalendarFragement calendarFragement = new CalendarFragement();

            Bundle args = new Bundle();
            args.PutString("fieldName", MelvovanApp.IsArabicLocale ? fieldMetaData.FieldNameAR : fieldMetaData.FieldNameEN);
            args.PutBoolean("enableHijri", fieldMetaData.IsHijriCalendar);
            // The date crosses the Bundle as ticks, because a Bundle has no DateTime type.
            args.PutLong("selectedDate", currFieldValue.Ticks);

            calendarFragement.Arguments = args;
            calendarFragement.DateSelected += (s, e) =>
            {
                string selectedDate = CommonOperations.GetDateString(e, fieldMetaData.ValueFormat, false);
                if (selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode != selectedDate)
                {
                    fieldMetaData.TrySetFieldValue(selfServiceRequest.RequestFields[fieldMetaData.FieldCode], selectedDate, "", false);
                    selfServiceFieldsInput[fieldMetaData.FieldCode].EditText.Text = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription;
                    ValidateInputField(fieldMetaData);
                }
            };

            calendarFragement.Show(transaction, "calendarFragement");
        }
        /// <summary>
        /// Opens the time picker at the stored time's hour and minute, or at the current time when
        /// empty. The result is formatted with ValueFormat and stored only when it differs from the
        /// stored code, as with the calendar.
        /// </summary>
        private void ShowTimePicker(RequestFieldMetaData fieldMetaData)
        {
            string fieldValue = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode;
            DateTime currFieldValue = !String.IsNullOrWhiteSpace(fieldValue) ? CommonOperations.ParseDate(fieldValue, System.Globalization.DateTimeStyles.None, false).Value : DateTime.Now;
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            TimePickerFragment timePickerFragement = new TimePickerFragment();

            Bundle args = new Bundle();
            args.PutString("columnName", MelvovanApp.IsArabicLocale ? fieldMetaData.FieldNameAR : fieldMetaData.FieldNameEN);
            args.PutInt("hours", currFieldValue.Hour);
            args.PutInt("minutes", currFieldValue.Minute);

            timePickerFragement.Arguments = args;
            timePickerFragement.TimeSelected += (s, e) =>
            {
                string selectedTime = CommonOperations.GetDateString(e, fieldMetaData.ValueFormat, false);
                if (selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode != selectedTime)
                {
                    fieldMetaData.TrySetFieldValue(selfServiceRequest.RequestFields[fieldMetaData.FieldCode], selectedTime, "", false);
                    selfServiceFieldsInput[fieldMetaData.FieldCode].EditText.Text = selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription;
                    ValidateInputField(fieldMetaData);
                }
            };
            timePickerFragement.Show(transaction, "timePickerFragement");
        }
        /// <summary>
        /// Stores the displayed text into the field's value, checks it, and shows any error under
        /// the row. It returns true when no error text is left. A field without a row returns true
        /// without checks. A required, enabled, empty field has its value cleared and gets the
        /// required error; result stays true, so a field that affects others still resyncs with the
        /// empty value. disableFieldsSync stops that resync, so the save loop does not rebuild the
        /// layout halfway through.
        /// </summary>
        private async Task<bool> ValidateInputField(RequestFieldMetaData fieldMetaData, bool disableFieldsSync = false)
        {
            string errorMessage = "";
            bool result = true;
            TextInputLayout selfServiceFieldInputLayout = selfServiceFieldsInput.ContainsKey(fieldMetaData.FieldCode) ? selfServiceFieldsInput[fieldMetaData.FieldCode] : null;

            if (selfServiceFieldInputLayout != null)
            {
                RequestField requestField = selfServiceRequest.RequestFields[fieldMetaData.FieldCode];
                string contextFieldValue = !String.IsNullOrWhiteSpace(contextFieldCode) ? selfServiceRequest.RequestFields[contextFieldCode].FieldValue.ListCode : "";

                SetFieldError(selfServiceFieldInputLayout, "");

                if (fieldMetaData.Required && selfServiceFieldInputLayout.EditText.Enabled && String.IsNullOrWhiteSpace(selfServiceFieldInputLayout.EditText.Text))
                {
                    fieldMetaData.TrySetFieldValue(requestField, "", "");
                    errorMessage = GetString(Resource.String.selfServiceField_RequiredField);
                    result = true;
                }
                else if (requestField.FieldValue.ListDescription != selfServiceFieldInputLayout.EditText.Text)
                {
                    if (fieldMetaData.IsSelectionColumn)
                    {
                        if (
                            requestField.FieldValue.ListDescription != selfServiceFieldInputLayout.EditText.Text &&
                            !String.IsNullOrWhiteSpace(selfServiceFieldInputLayout.EditText.Text)
                            )
                        {
                            // Sends the typed text and all current fields to the server and takes
                            // the first entry returned as the value. No entry means result is
                            // false, which shows the invalid-format error. For example, typing
                            // "Sales" keeps the first returned entry's code and description.
                            IList<ListOfValuesEntry> result1 = await MelvovanApp.SelfServiceManagementService.SyncSelfServiceRequestFieldAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, fieldMetaData.FieldCode, selfServiceRequest.RequestFields, selfServiceFieldInputLayout.EditText.Text, SearchOperatorType.Items, 1, 1, contextFieldValue, MelvovanApp.CurrentLanguage);
                            result = result1.FirstOrDefault() != null ? fieldMetaData.TrySetFieldValue(requestField, result1.First().ListCode, result1.First().ListDescription) : false;
                        }
                        else if (
                            requestField.FieldValue.ListDescription == selfServiceFieldInputLayout.EditText.Text &&
                            !String.IsNullOrWhiteSpace(selfServiceFieldInputLayout.EditText.Text)
                            )
                            result = true;
                        else
                            result = fieldMetaData.TrySetFieldValue(requestField, "", "");
                    }
                    else
                        result = fieldMetaData.TrySetFieldValue(requestField, selfServiceFieldInputLayout.EditText.Text, "");

                    if (!result)
                    {
                        switch (fieldMetaData.InputType)
                        {
                            case InputTypeConstants.Number:
                                errorMessage = GetString(Resource.String.selfServiceField_InvalidNumber);
                                break;
                            case InputTypeConstants.Date:
                                errorMessage = GetString(Resource.String.selfServiceField_InvalidDate);
                                break;
                            case InputTypeConstants.Time:
                                errorMessage = GetString(Resource.String.selfServiceField_InvalidTime);
                                break;
                            case InputTypeConstants.Selection:
                            case InputTypeConstants.LOV:
                            default:
                                errorMessage = GetString(Resource.String.selfServiceField_InvalidFormat);
                                break;
                        }
                    }
                }
                // The change flag is refreshed from the displayed text before any resync.
                TrackFieldChange(fieldMetaData, selfServiceFieldInputLayout);

                // SyncFieldCode tells the server which field triggered this sync.
                if (result && !disableFieldsSync && fieldMetaData.AffectsOtherFields)
                {
                    selfServiceRequest.SyncFieldCode = fieldMetaData.FieldCode;
                    await SyncSelfSelfServiceRequest();
                }

                // Set after the resync, because BuildLayout clears every row's error; setting it
                // earlier would erase it.
                SetFieldError(selfServiceFieldInputLayout, errorMessage);

                // The save button is shown again, since the TextChanged handler hides it while a
                // focused field has unsaved text.
                uiSelfServiceSave.Visibility = ViewStates.Visible;
                return String.IsNullOrWhiteSpace(errorMessage);

            }

            uiSelfServiceSave.Visibility = ViewStates.Visible;
            return true;
        }
        /// <summary>
        /// For Edit and Delegate requests, shows the row's change mark when the displayed text
        /// differs from the snapshot's description. The mark stays hidden for fields absent from
        /// the snapshot. Other actions leave the mark untouched.
        /// </summary>
        private void TrackFieldChange(RequestFieldMetaData fieldMetaData, TextInputLayout selfServiceFieldInputLayout)
        {
            if (
                (selfServiceRequest.Action == SelfServiceRequestActionType.Edit) ||
                (selfServiceRequest.Action == SelfServiceRequestActionType.Delegate)
                )
            {
                if (
                    previousRequestFields.ContainsKey(fieldMetaData.FieldCode) &&
                    previousRequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription != selfServiceFieldInputLayout.EditText.Text
                    )
                    ((ViewGroup)selfServiceFieldsInputContainers[fieldMetaData.FieldCode]).FindViewById<ImageView>(Resource.Id.SelfServiceFormFieldChangeFlag).Visibility = ViewStates.Visible;
                else
                    ((ViewGroup)selfServiceFieldsInputContainers[fieldMetaData.FieldCode]).FindViewById<ImageView>(Resource.Id.SelfServiceFormFieldChangeFlag).Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Shows or clears an error on any TextInputLayout, including the attachment dialog's. An
        /// empty message disables the error. The message is set with the app's normal font. The
        /// edit text gets the error border while the error is shown, and its background is cleared
        /// otherwise, as ApplyInputFieldSettings sets it.
        /// </summary>
        private void SetFieldError(TextInputLayout inputLayout, string errorMessage)
        {
            SpannableString ss1 = new SpannableString(errorMessage);
            ss1.SetSpan(new TypefaceSpan(Graphics.DefaultFontNormal), 0, ss1.Length(), SpanTypes.ExclusiveExclusive);
            inputLayout.ErrorEnabled = !String.IsNullOrWhiteSpace(errorMessage);
            inputLayout.ErrorFormatted = ss1;
            inputLayout.EditText.Background = inputLayout.ErrorEnabled ? GetDrawable(Resource.Drawable.EditTextBorderError) : null;
        }
        /// <summary>
        /// First sends the request with ValidateOnly set, so the server only checks it. An empty
        /// State means it passed. The user then confirms, and the same request is sent again with
        /// ValidateOnly off and ProcessAttachments on. SendSelfServiceRequest already reports a
        /// null response or a non-empty State. Showing the dialog does not block, so the save
        /// button is shown again as soon as the dialog opens.
        /// </summary>
        private async Task SubmitSelfServiceRequest()
        {
            selfServiceRequest.ValidateOnly = true;
            selfServiceRequest.ProcessAttachments = false;


            uiSelfServiceSave.Visibility = ViewStates.Invisible;

            SelfServiceResponse resultSubmit = await SendSelfServiceRequest();
            if (resultSubmit != null && String.IsNullOrWhiteSpace(resultSubmit.State))
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetMessage(GetString(Resource.String.selfServiceField_Confirm));
                alert.SetPositiveButton(GetString(Resource.String.shared_ok_prompt), async (o, e) =>
                {
                    selfServiceRequest.ValidateOnly = false;
                    selfServiceRequest.ProcessAttachments = true;
                    resultSubmit = null;
                    resultSubmit = await SendSelfServiceRequest();
                    if (resultSubmit != null && String.IsNullOrWhiteSpace(resultSubmit.State))
                    {
                        OnSuccessSelfServiceRequest(resultSubmit);
                    }
                });
                // Cancel leaves ValidateOnly set to true. The next save sets it again anyway.
                alert.SetNegativeButton(GetString(Resource.String.shared_cancel_prompt), (o, e) => { return; });
                alert.Create().Show();
            }
            uiSelfServiceSave.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Posts the request behind a progress dialog the user cannot cancel. A null response shows
        /// a generic error, and a non-empty State is shown as the error text. Both are still
        /// returned, so callers must check State themselves. A thrown exception shows a connection
        /// error with the exception message and passes ShutDownSelfServiceForm, which closes this
        /// form, then returns null.
        /// </summary>
        private async Task<SelfServiceResponse> SendSelfServiceRequest()
        {
            SelfServiceResponse result = null;
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.selfServiceListActivity_Submitting), false);
            try
            {
                result = await MelvovanApp.SelfServiceManagementService.SubmitSelfServiceRequestAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, selfServiceRequest, MelvovanApp.CurrentLanguage);
                progress.Dismiss();
                if (result == null)
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.shared_selfService_prompt), GetString(Resource.String.selfServiceRequestService_unknowErrorMessage));
                }
                else if (!String.IsNullOrWhiteSpace(result.State))
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.shared_selfService_prompt), result.State);
                }
            }
            catch (Exception exception)
            {
                progress.Dismiss();
                MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.shared_selfService_prompt), GetString(Resource.String.selfServiceRequestService_errorInConnection), Resource.Drawable.Warning, exception.Message, ShutDownSelfServiceForm);
            }


            return result;
        }
        private void ShutDownSelfServiceForm()
        {
            Finish();
        }
        /// <summary>
        /// Reports Ok to the calling activity and shows a success dialog the user cannot cancel;
        /// its close button finishes this form. With approvers, they are listed in Sequence order.
        /// Only Approve-type approvers get a running number and the approved mark; the others get
        /// no number, the future mark and dimmed views. For example, Approve, Approve, then another
        /// action type gives "1", "2" and "".
        /// </summary>
        private void OnSuccessSelfServiceRequest(SelfServiceResponse response)
        {
            SetResult((Result)Result.Ok);
            // For Edit, the request came from a notification, so a broadcast asks for that
            // notification to leave the work list.
            if (selfServiceRequest.Action == SelfServiceRequestActionType.Edit)
            {
                Intent broadcastMessage = new Intent(BroadcastMessageTypes.NotificationDeleted.ToString());
                broadcastMessage.PutExtra("notificationIDs", selfServiceRequest.NotificationID.ToString());
                broadcastMessage.PutExtra("userName", CachedDataObjects.User.UserName);
                SendBroadcast(broadcastMessage);
            }

            ScrollView uiSuccessDialog = (ScrollView)LayoutInflater.Inflate(Resource.Layout.SelfServiceSuccessConfirmation, null, false);
            LinearLayout uiApprovers = uiSuccessDialog.FindViewById<LinearLayout>(Resource.Id.SelfServiceSuccessAppovers);
            TextView uiResponse = uiSuccessDialog.FindViewById<TextView>(Resource.Id.SelfServiceSuccessResponse);

            if (response.Approvers != null && response.Approvers.Count > 0)
            {
                uiResponse.Text = GetString(Resource.String.selfServiceRequestFieldActivity_ApprovalStatusHint);
                LinearLayout uiApprover = null;
                TextView uiApproverSeq = null;
                ImageView uiApproverAvatar = null;
                ImageView uiApproverApprovedIcon = null;
                TextView uiApproverName = null;
                TextView uiApproverPosition = null;
                View uiLastItemSeparator = null;

                int approverIndex = -1;
                int sequence = 0;

                // Stored in the field so the index kept in each avatar's Tag points into this
                // sorted list.
                approvers = response.Approvers.OrderBy(a => a.Sequence).ToList();
                foreach (Approver approver in approvers)
                {
                    approverIndex++;

                    uiApprover = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.SelfServiceSuccessResponseApproverItem, uiApprovers, false);
                    uiApproverSeq = uiApprover.FindViewById<TextView>(Resource.Id.SelfServiceSuccessResponseApproverSeq);
                    uiApproverAvatar = uiApprover.FindViewById<ImageView>(Resource.Id.SelfServiceSuccessResponseApproverAvatar);
                    uiApproverApprovedIcon = uiApprover.FindViewById<ImageView>(Resource.Id.SelfServiceSuccessResponseApproverApprovedIcon);
                    uiApproverName = uiApprover.FindViewById<TextView>(Resource.Id.SelfServiceSuccessResponseApproverName);
                    uiApproverPosition = uiApprover.FindViewById<TextView>(Resource.Id.SelfServiceSuccessResponseApproverPosition);
                    uiLastItemSeparator = uiApprover.FindViewById<View>(Resource.Id.SelfServiceSuccessResponseApproverLastItemSeparatpor);

                    if (approver.ActionType == ApproverAction.Approve)
                    {
                        sequence++;
                        uiApproverSeq.Text = (sequence).ToString();
                        uiApproverApprovedIcon.SetImageDrawable(Graphics.CreateMark(GetDrawable(Resource.Drawable.Approve), (int)Graphics.DefaultAccentColor, (int)Graphics.DefaultAccentTextColor));
                    }
                    else
                    {
                        uiApproverSeq.Text = "";
                        uiApproverApprovedIcon.SetImageDrawable(Graphics.CreateMark(GetDrawable(Resource.Drawable.ApproverFuture), (int)Graphics.DefaultAccentColor, (int)Graphics.DefaultAccentTextColor));
                        uiApproverAvatar.Alpha = 0.5f;
                        uiApproverName.Alpha = 0.5f;
                        uiApproverPosition.Alpha = 0.5f;
                    }

                    uiApproverAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
                    uiApproverAvatar.Tag = approverIndex.ToString();
                    Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(approver.EmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiApproverAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                    uiApproverName.Text = MelvovanApp.IsArabicLocale ? approver.EmployeeNameAR : approver.EmployeeNameEN;
                    uiApproverPosition.Text = MelvovanApp.IsArabicLocale ? approver.PositionShortNameAR : approver.PositionShortNameEN;
                    // The separator under the last approver is hidden.
                    if (approverIndex == approvers.Count - 1)
                        uiLastItemSeparator.Visibility = ViewStates.Gone;
                    uiApprovers.AddView(uiApprover);
                }
            }
            else
            {
                // Otherwise, request has been sent to human resources and now waiting execution
                uiResponse.Text = GetString(Resource.String.selfServiceRequestFieldActivity_ApprovalStatusHint2);

            }

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetView(uiSuccessDialog);
            builder.SetCancelable(false);
            builder.SetPositiveButton(GetString(Resource.String.successConfirmation_Close), (o, e) =>
            {
                Finish();
                return;
            });
            builder.Create().Show();
        }
        /// <summary>
        /// For any action other than View, validates every field in metadata order with resync
        /// turned off, then the attachments. It does not stop at the first failure, so every faulty
        /// row shows its error at once. Any error shows a single fix-errors message. Otherwise it
        /// submits. The View action skips all validation and submits directly.
        /// </summary>
        private async Task HandleSelfServiceSaveClick(object sender)
        {
            bool errors = false;
            if (selfServiceRequest.Action != SelfServiceRequestActionType.View)
            {
                foreach (RequestFieldMetaData fieldMetaData in selfServiceRequestSync.RequestFieldsMetaData.Values)
                {
                    if (!(await ValidateInputField(fieldMetaData, true)))
                        errors = true;
                }

                if (!ValidateAttachments())
                    errors = true;
            }

            if (errors)
                MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.shared_selfService_prompt), GetString(Resource.String.selfServiceField_FixErrors));
            else
                await SubmitSelfServiceRequest();

        }
        /// <summary>
        /// Losing focus validates the field only when its text differs from the stored description,
        /// so moving through a field without editing causes no server calls. Gaining focus records
        /// the field as currentField for the save click.
        /// </summary>
        private async Task ValidateFieldInputFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            AdvancedEditText selfServiceField = (AdvancedEditText)sender;
            RequestFieldMetaData fieldMetaData = selfServiceRequestSync.RequestFieldsMetaData[((Object)selfServiceField.Tag).ToString()];
            if (!e.HasFocus)
            {
                if (selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription != selfServiceField.Text)
                    await ValidateInputField(fieldMetaData);
            }
            else
                currentField = fieldMetaData;

        }
        /// <summary>
        /// Editable forms ask before closing, so unsaved edits are not dropped silently. View forms
        /// close at once.
        /// </summary>
        private void ConfirmFormClosing()
        {
            if (selfServiceRequest.Action != SelfServiceRequestActionType.View)
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetMessage(GetString(Resource.String.selfServiceForm_closePrompt));
                builder.SetPositiveButton(GetString(Resource.String.shared_ok_prompt), async (o, e) =>
                {
                    Finish();
                });
                builder.SetNegativeButton(GetString(Resource.String.shared_cancel_prompt), (o, e) => { return; });
                builder.Create().Show();
            }
            else
                Finish();
        }
        /// <summary>
        /// Runs only after the first sync. When attachments are disabled it returns before creating
        /// the adaptor. The adaptor shows currentRequestAttachmentsList with one row layout, and
        /// its create, bind and click events are handled below.
        /// </summary>
        private void PrepareAttachmentsList()
        {
            if (!selfServiceRequestSync.ServiceDetails.AttachmentsEnabled)
                return;

            attachmentsListAdaptor = new RecyclerViewAdaptor<SelfServiceRequestAttachment>(currentRequestAttachmentsList, Resource.Layout.SelfServiceAttachmentItem);
            attachmentsListAdaptor.CreatingRecyclerViewHolder += AttachmentsListAdaptor_CreatingRecyclerViewHolder;
            attachmentsListAdaptor.BindingRecyclerViewHolder += AttachmentsListAdaptor_BindingRecyclerViewHolder;
            attachmentsListAdaptor.ItemClick += AttachmentsListAdaptor_ItemClick;


            uiAttachmentsList.SetLayoutManager(new LinearLayoutManager(this));
            uiAttachmentsList.SetAdapter(attachmentsListAdaptor);

            HandleAddAttachmentVisibility();
        }
        /// <summary>
        /// Opens the attachment dialog for Add when position is -1, or for Update at that list
        /// position, with title and description prefilled from the existing attachment. The file
        /// field always starts empty, so an update needs a file picked again. The dialog views are
        /// kept in fields so OnActivityResult can write the picked file name into the open dialog.
        /// </summary>
        private void AquireAttachment(SelfServiceRequestAttachmentAction action, int position = -1)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            LinearLayout uiDialog = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.SelfServiceRequestAttachmentForm, null, false);

            uiAttachmentTitleLayout = uiDialog.FindViewById<TextInputLayout>(Resource.Id.SelfServiceRequestAttachmentFormTitleLayout);
            uiAttachmentTitleValue = uiDialog.FindViewById<EditText>(Resource.Id.SelfServiceRequestAttachmentFormTitleValue);
            uiAttachmentDescriptionLayout = uiDialog.FindViewById<TextInputLayout>(Resource.Id.SelfServiceRequestAttachmentDescriptionLayout);
            uiAttachmentDescriptionValue = uiDialog.FindViewById<EditText>(Resource.Id.SelfServiceRequestAttachmentDescriptionValue);
            uiAttachmentFileLayout = uiDialog.FindViewById<TextInputLayout>(Resource.Id.SelfServiceRequestAttachmentFormFileLayout);
            uiAttachmentFile = uiDialog.FindViewById<AdvancedEditText>(Resource.Id.SelfServiceRequestAttachmentFormFile);

            SelfServiceRequestAttachment attachment = position > -1 ? currentRequestAttachmentsList[position] : null;
            uiAttachmentTitleValue.Text = attachment != null ? attachment.Title : "";
            uiAttachmentDescriptionValue.Text = attachment != null ? attachment.Description : "";
            // The file field's icon opens the picker; the name arrives later through
            // OnActivityResult.
            uiAttachmentFile.IconClick += (s, e) => { BrowseForFile(action, position); };

            View visualTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.selfServiceRequestAttachmentForm_Title), Resource.Drawable.AttachmentAddLight);

            builder.SetCustomTitle(visualTitle);
            builder.SetView(uiDialog);
            builder.SetCancelable(false);
            // The positive button gets a null listener here, and a Click handler is added after
            // the dialog is shown. That way the dialog closes only when validation passes and
            // Dismiss is called. A normal listener would close it even when the fields were
            // invalid.
            builder.SetPositiveButton(GetString(Resource.String.shared_ok_prompt), (EventHandler<DialogClickEventArgs>)null);
            builder.SetNegativeButton(GetString(Resource.String.shared_cancel_prompt), (o, e) => { return; });

            AlertDialog dialog = builder.Create();
            dialog.ShowEvent += (s, e) =>
            {
                Button okButton = (Button)dialog.GetButton((int)DialogButtonType.Positive);
                if (okButton != null)
                {
                    okButton.Click += (o, args) =>
                    {
                        bool dataerror = false;

                        if (String.IsNullOrWhiteSpace(uiAttachmentTitleValue.Text.Trim()))
                        {
                            SetFieldError(uiAttachmentTitleLayout, GetString(Resource.String.selfServiceField_RequiredField));
                            dataerror = true;
                        }
                        if (String.IsNullOrWhiteSpace(uiAttachmentFile.Text.Trim()))
                        {
                            SetFieldError(uiAttachmentFileLayout, GetString(Resource.String.selfServiceField_RequiredField));
                            dataerror = true;
                        }
                        else
                        {
                            // MaxAttachmentSize is scaled by 1024 before comparing to Size. For
                            // example, 500 allows a size of up to 512000.
                            if (newAttachmentFileInfo != null && newAttachmentFileInfo.Size > selfServiceRequestSync.ServiceDetails.MaxAttachmentSize * 1024f)
                            {
                                SetFieldError(uiAttachmentFileLayout, string.Format(GetString(Resource.String.error_attachment_big), selfServiceRequestSync.ServiceDetails.MaxAttachmentSize));
                                dataerror = true;
                            }
                        }

                        if (!dataerror)
                        {
                            dialog.Dismiss();
                            ProcessAttachmentAction(action, position, newAttachmentFileInfo);
                        }
                    };
                }
            };

            dialog.Show();
        }
        /// <summary>
        /// Opens a document picker limited to attachmentTypesMIME. The request code is "1", then
        /// the action's hash code, then the position if any; for an enum the hash code is its
        /// underlying value. For example, action 2 at position 3 gives 123, and action 1 with no
        /// position gives 11. The leading "1" keeps an action of 0 from being lost when the string
        /// is parsed. OnActivityResult reads a single digit for the action, so this works only
        /// while action values stay single digits.
        /// </summary>
        private void BrowseForFile(SelfServiceRequestAttachmentAction action, int position)
        {
            Intent intent1 = new Intent(Intent.ActionGetContent);

            intent1.AddCategory(Intent.CategoryOpenable);
            intent1.SetType("*/*");
            intent1.SetAction(Intent.ActionOpenDocument);

            intent1.PutExtra(Intent.ExtraMimeTypes, attachmentTypesMIME);


            this.StartActivityForResult(
                Intent.CreateChooser(intent1, GetString(Resource.String.selfServiceRequestAttachmentForm_BrowseForFileTitle)),
                int.Parse("1" + action.GetHashCode().ToString() + (position != -1 ? position.ToString() : ""))
                );
        }
        /// <summary>
        /// Sends one attachment action to the server at once, not at submit time. Add builds a new
        /// attachment whose SequenceNumber is one more than the current maximum, or 1 for an empty
        /// list; for example, numbers 1 and 3 give 4. Update rewrites the selected item in place.
        /// Remove drops the item at the position. Each branch notifies the adaptor, refreshes the
        /// add button and updates IsPreviousRequestAttachmentsChanged. Any exception closes the
        /// progress dialog and goes to HandleException.
        /// </summary>
        private async Task ProcessAttachmentAction(SelfServiceRequestAttachmentAction action, int position, AndroidFileInfo attachmentFileInfo = null)
        {
            SelfServiceRequestAttachment attachment = position > -1 ? currentRequestAttachmentsList[position] : null;
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.selfServiceRequestFieldFormActivity_ProcessingAttachment), false);

            try
            {
                // The content is read from newAttachmentFileInfo, the latest picker result.
                Stream stream = await GetAttachmentContent(newAttachmentFileInfo);

                if (action == SelfServiceRequestAttachmentAction.Add)
                {
                    attachment = new SelfServiceRequestAttachment()
                    {
                        SelfServiceRequestID = selfServiceRequest.SelfServiceRequestID,
                        Title = changePictureMode ? GetString(Resource.String.my_profilepic) : uiAttachmentTitleValue.Text,
                        Description = changePictureMode ? GetString(Resource.String.my_profilepic) : uiAttachmentDescriptionValue.Text,
                        SequenceNumber = currentRequestAttachmentsList.Count > 0 ? currentRequestAttachmentsList.Max(t => t.SequenceNumber) + 1 : 1,
                        FileName = changePictureMode ? Path.ChangeExtension(attachmentFileInfo.FileName, "jpg") : attachmentFileInfo.FileName,
                        ContentType = ContentResolver.GetType(attachmentFileInfo.Uri)
                    };
                    await MelvovanApp.SelfServiceManagementService.ProcessAttachmentAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, attachment, action, stream, MelvovanApp.CurrentLanguage);
                    currentRequestAttachmentsList.Add(attachment);
                    attachmentsListAdaptor.NotifyItemInserted(currentRequestAttachmentsList.Count - 1);
                    HandleAddAttachmentVisibility();
                    IsPreviousRequestAttachmentsChanged = true;
                    progress.Dismiss();
                }
                else if (action == SelfServiceRequestAttachmentAction.Update)
                {
                    attachment.Title = changePictureMode ? GetString(Resource.String.my_profilepic) : uiAttachmentTitleValue.Text;
                    attachment.Description = changePictureMode ? GetString(Resource.String.my_profilepic) : uiAttachmentDescriptionValue.Text;
                    attachment.FileName = changePictureMode ? Path.ChangeExtension(attachmentFileInfo.FileName, "jpg") : attachmentFileInfo.FileName;
                    attachment.ContentType = ContentResolver.GetType(attachmentFileInfo.Uri);

                    await MelvovanApp.SelfServiceManagementService.ProcessAttachmentAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, attachment, action, stream, MelvovanApp.CurrentLanguage);
                    attachmentsListAdaptor.NotifyItemChanged(position);
                    HandleAddAttachmentVisibility();
                    // An update counts as a change only when the attachment existed at the first
                    // sync, matched by SequenceNumber. Updating an attachment added in this
                    // session sets nothing.
                    if (previousRequestAttachmentsList.FirstOrDefault(a => a.SequenceNumber == attachment.SequenceNumber) != null)
                        IsPreviousRequestAttachmentsChanged = true;
                    progress.Dismiss();
                }
                else if (action == SelfServiceRequestAttachmentAction.Remove)
                {
                    await MelvovanApp.SelfServiceManagementService.ProcessAttachmentAsync(targetEmployeeNumber, selfServiceRequest.SelfServiceID, attachment, action, null, MelvovanApp.CurrentLanguage);
                    currentRequestAttachmentsList.RemoveAt(position);
                    attachmentsListAdaptor.NotifyItemRemoved(position);
                    lastSelectedAttachmentIndex = -1;
                    HandleAddAttachmentVisibility();
                    // After a remove: removing an original attachment is a change. Otherwise, any
                    // difference from the original count is a change, and equal counts are not.
                    // For example, two originals plus one added and then removed gives 2 = 2,
                    // which is no change.
                    if (previousRequestAttachmentsList.FirstOrDefault(a => a.SequenceNumber == attachment.SequenceNumber) != null)
                        IsPreviousRequestAttachmentsChanged = true;
                    else if (previousRequestAttachmentsList.Count != currentRequestAttachmentsList.Count)
                        IsPreviousRequestAttachmentsChanged = true;
                    else
                        IsPreviousRequestAttachmentsChanged = false;
                    progress.Dismiss();
                }
            }
            catch (Exception ex)
            {
                progress.Dismiss();
                MelvovanApp.HandleException(ex, this);
            }
        }
        /// <summary>
        /// Returns the content stream to upload, or null when no file was picked. In picture mode
        /// the image is downsampled to the service's maximum avatar width and height and wrapped in
        /// a MemoryStream; otherwise the file's own stream comes from the ContentResolver. A null
        /// downsampling result gives null.
        /// </summary>
        private async Task<Stream> GetAttachmentContent(AndroidFileInfo attachmentFileInfo)
        {
            if (attachmentFileInfo == null)
                return null;
            Stream result = null;
            if (changePictureMode)
            {
                byte[] downSampledImage = await Graphics.GetDownSampledImage(attachmentFileInfo.Uri, selfServiceRequestSync.ServiceDetails.MaxAvatarWidth, selfServiceRequestSync.ServiceDetails.MaxAvatarHeight);

                result = downSampledImage != null ? new MemoryStream(downSampledImage) : null;
            }
            else
                result = ContentResolver.OpenInputStream(attachmentFileInfo.Uri);

            return result;
        }
        /// <summary>
        /// Asks before deleting. OK sends the Remove action for the position captured when the
        /// dialog opened.
        /// </summary>
        private void ConfirmAttachmentDelete(int position)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            View title = Utils.CreateDialogTitle(this, GetString(Resource.String.selfServiceRequestAttachment_ConfirmDeleteTitle), Resource.Drawable.AttachmentRemove);

            LinearLayout content = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.CommonMessage, null, false);
            content.FindViewById<TextView>(Resource.Id.CommonMessageText).Text = GetString(Resource.String.selfServiceRequestAttachment_ConfirmDeleteMessage);

            builder.SetCustomTitle(title);
            builder.SetView(content);
            builder.SetPositiveButton(GetString(Resource.String.shared_ok_prompt), (s, e) =>
            {
                ProcessAttachmentAction(SelfServiceRequestAttachmentAction.Remove, position);
            });

            builder.SetNegativeButton(GetString(Resource.String.shared_cancel_prompt), (s, e) => { return; });
            builder.Create().Show();
        }
        /// <summary>
        /// Recomputed after every add, update and remove, so the button disappears once the list
        /// reaches the maximum. For example, MaximumAttachments 3 hides the button at 3 items and
        /// shows it again after a removal.
        /// </summary>
        private void HandleAddAttachmentVisibility()
        {
            int attachmentsCount = currentRequestAttachmentsList.Count;
            // A MaximumAttachments of 0 means no upper limit, as in ValidateAttachments.
            uiAddAttachment.Visibility =
                (
                selfServiceRequestSync.ServiceDetails.AttachmentsEnabled &&
                !formIsReadOnly &&
                (selfServiceRequestSync.ServiceDetails.MaximumAttachments == 0 ||
                attachmentsCount < selfServiceRequestSync.ServiceDetails.MaximumAttachments)
                ) ? ViewStates.Visible : ViewStates.Gone;
        }
        /// <summary>
        /// Rebinds every row, then checks the attachment rules in order and reports only the first
        /// that fails. The rules are: required with no attachments; required with fewer than
        /// MinimumAttachments; then more than a non-zero MaximumAttachments. For example, required
        /// with minimum 2 and one attachment shows the second message with "2". When attachments
        /// are disabled, it always passes.
        /// </summary>
        private bool ValidateAttachments()
        {
            string messageText = "";
            bool validationFailed = false;

            uiAttachmentsListError.Text = "";
            uiAttachmentsListError.Visibility = ViewStates.Gone;
            foreach (SelfServiceRequestAttachment attachment in currentRequestAttachmentsList)
            {
                attachmentsListAdaptor.NotifyItemChanged(currentRequestAttachmentsList.IndexOf(attachment));
            }

            if (selfServiceRequestSync.ServiceDetails.AttachmentsEnabled)
            {
                if (selfServiceRequestSync.ServiceDetails.AttachmentsRequired && currentRequestAttachmentsList.Count == 0)
                {
                    messageText = GetString(Resource.String.selfServiceRequestAttachment_AttachmentsListError1);
                    validationFailed = true;
                }
                else if (
                    selfServiceRequestSync.ServiceDetails.AttachmentsRequired &&
                    selfServiceRequestSync.ServiceDetails.MinimumAttachments > 0 &&
                    currentRequestAttachmentsList.Count < selfServiceRequestSync.ServiceDetails.MinimumAttachments
                    )
                {
                    messageText = String.Format(GetString(Resource.String.selfServiceRequestAttachment_AttachmentsListError2), selfServiceRequestSync.ServiceDetails.MinimumAttachments.ToString("n0"));
                    validationFailed = true;
                }
                else if (
                    selfServiceRequestSync.ServiceDetails.MaximumAttachments != 0 &&
                    currentRequestAttachmentsList.Count > selfServiceRequestSync.ServiceDetails.MaximumAttachments
                    )
                {
                    messageText = String.Format(GetString(Resource.String.selfServiceRequestAttachment_AttachmentsListError3), selfServiceRequestSync.ServiceDetails.MaximumAttachments.ToString("n0"));
                    validationFailed = true;
                }
            }

            uiAttachmentsListError.Text = messageText;
            uiAttachmentsListError.Visibility = validationFailed ? ViewStates.Visible : ViewStates.Gone;

            return !validationFailed;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar home button closes through the same confirmation as back.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ConfirmFormClosing();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void UiSelfServiceMainContainer_Click(object sender, EventArgs e)
        {
            uiSelfServiceMainContainer.RequestFocus();
        }

        /// <summary>
        /// Opens the short profile of the target employee whose card shows this avatar.
        /// </summary>
        private void UiSelfServiceActionTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            ((View)sender).RequestFocus();
            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        /// <summary>
        /// Shows the instruction text from the first sync in a dialog. Focus moves to the message
        /// row first, so a field being edited can finish its focus-lost validation.
        /// </summary>
        private void UiSelfServiceInstructionMessage_Click(object sender, EventArgs e)
        {
            uiSelfServiceInstructionMessage.RequestFocus();
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            View title = Utils.CreateDialogTitle(this, GetString(Resource.String.selfServiceRequestFieldActivity_InstructionMessageHint), Resource.Drawable.InstructionsFormTitle);
            builder.SetCustomTitle(title);

            View content = LayoutInflater.Inflate(Resource.Layout.SharedInfoDialog, null, false);
            content.FindViewById<TextView>(Resource.Id.SharedInfoDialogMessageText).Text = instructionMessage;

            builder.SetView(content);
            builder.SetPositiveButton(GetString(Resource.String.shared_close_prompt), (o, ee) => { return; });
            builder.Create().Show();
        }

        /// <summary>
        /// For Edit and Delegate, a save with no changed field code and no attachment change stops
        /// with a no-change message. If the focused field still shows text that differs from its
        /// stored description, only that field is validated and nothing is submitted; the user
        /// presses save again afterwards. Otherwise every field and attachment is validated and the
        /// request is submitted.
        /// </summary>
        private async void UiSelfServiceSave_Click(object sender, EventArgs e)
        {
            if (
                (selfServiceRequest.Action == SelfServiceRequestActionType.Edit) ||
                (selfServiceRequest.Action == SelfServiceRequestActionType.Delegate)
                )
            {
                if (!IsPreviousRequestFieldsChanged && !IsPreviousRequestAttachmentsChanged)
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.selfServiceField_noChangeTitle), GetString(Resource.String.selfServiceField_noChangeHint));
                    return;
                }

            }
            if (currentField != null && selfServiceFieldsInput[currentField.FieldCode].EditText.Text != selfServiceRequest.RequestFields[currentField.FieldCode].FieldValue.ListDescription)
            {
                await ValidateInputField(currentField);
            }
            else
            {
                await HandleSelfServiceSaveClick(sender);
            }

        }

        /// <summary>
        /// A touch on the floating-hint layout hands focus to its edit text, which starts the
        /// focus-change tracking.
        /// </summary>
        private void SelfServiceFieldInputLayout_Touch(object sender, View.TouchEventArgs e)
        {
            ((TextInputLayout)sender).EditText.RequestFocus();
        }
        /// <summary>
        /// Handles the end icon of an enabled field. LOV and LOVSearch fields open the list of
        /// values, Date fields the calendar, and Time fields the time picker. Start icons, disabled
        /// fields and other input types do nothing here.
        /// </summary>
        private void selfServiceFieldEditText_IconClick(object sender, IconPositionConstants iconLocation)
        {
            AdvancedEditText selfServiceField = (AdvancedEditText)sender;
            RequestFieldMetaData fieldMetaData = selfServiceRequestSync.RequestFieldsMetaData[((Object)selfServiceField.Tag).ToString()];

            if (fieldMetaData.InputType == InputTypeConstants.LOV || fieldMetaData.InputType == InputTypeConstants.LOVSearch)
            {
                if (iconLocation == IconPositionConstants.End && selfServiceField.Enabled)
                    ShowListOfValues(fieldMetaData);
            }
            else if (fieldMetaData.InputType == InputTypeConstants.Date && iconLocation == IconPositionConstants.End && selfServiceField.Enabled)
            {
                ShowCalendar(fieldMetaData);
            }
            else if (fieldMetaData.InputType == InputTypeConstants.Time && iconLocation == IconPositionConstants.End && selfServiceField.Enabled)
            {
                ShowTimePicker(fieldMetaData);
            }

        }
        /// <summary>
        /// Applies an entry picked from a Selection field's inline popup. TrySetFieldValue stores
        /// both the entry's code and description. ValidateInputField then runs without being
        /// awaited and resyncs when the field affects others.
        /// </summary>
        private void selfServiceFieldEditText_PopupListItemSelected(object sender, int position, string itemKey)
        {
            AdvancedEditText selfServiceField = (AdvancedEditText)sender;
            ListOfValuesEntry selectedListEntry = selfServiceField.PopupListAdaptor[position];
            RequestFieldMetaData fieldMetaData = selfServiceRequestSync.RequestFieldsMetaData[((Object)selfServiceField.Tag).ToString()];
            if (
                selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListCode != selectedListEntry.ListDescription &&
                selfServiceRequest.RequestFields[fieldMetaData.FieldCode].FieldValue.ListDescription != selectedListEntry.ListDescription
                )
            {
                fieldMetaData.TrySetFieldValue(selfServiceRequest.RequestFields[fieldMetaData.FieldCode], selectedListEntry.ListCode, selectedListEntry.ListDescription);
                ValidateInputField(fieldMetaData);
            }
        }
        private void DatePickerDialog_DismissEvent(object sender, EventArgs e)
        {
            currentDateColumn = null;
        }
        private void TimePicker_TimeSet(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            currentTimeColumn.TrySetFieldValue(selfServiceRequest.RequestFields[currentDateColumn.FieldCode], e.HourOfDay.ToString("00") + ":" + e.Minute.ToString("00"), "");
        }
        private void TimePickerDialog_DismissEvent(object sender, EventArgs e)
        {
            currentTimeColumn = null;
        }

        /// <summary>
        /// An async void wrapper is needed because event handlers cannot return a Task.
        /// </summary>
        private async void selfServiceFieldEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            await ValidateFieldInputFocusChange(sender, e);
        }
        /// <summary>
        /// While a focused field shows text that differs from its stored description, the save
        /// button is hidden, so that edit is validated on focus loss before saving. Changes made
        /// from code to an unfocused field show the button.
        /// </summary>
        private void selfServiceFieldEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            AdvancedEditText selfServiceField = (AdvancedEditText)sender;
            RequestField requestField = selfServiceRequestSync.RequestFields[((Object)selfServiceField.Tag).ToString()];

            if (selfServiceField.HasFocus && selfServiceField.Text != requestField.FieldValue.ListDescription)
            {
                uiSelfServiceSave.Visibility = ViewStates.Invisible;
            }
            else
            {
                uiSelfServiceSave.Visibility = ViewStates.Visible;
            }
        }

        #region Attachments List Events

        /// <summary>
        /// Taking focus lets a field being edited run its focus-lost validation before attachment
        /// work starts.
        /// </summary>
        private void UiAttachmentContentContainer_Click(object sender, EventArgs e)
        {
            uiAttachmentContentContainer.RequestFocus();
        }

        /// <summary>
        /// Looks up each row's child views once when a holder is created and keeps them by key, so
        /// binding avoids repeated FindViewById calls.
        /// </summary>
        private void AttachmentsListAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("attachmentIcon", itemView.FindViewById<ImageView>(Resource.Id.attachmentIcon));
            viewHolder.ReferencedViews.Add("attachmentActions", itemView.FindViewById<TableLayout>(Resource.Id.SelfServiceAttachmentContent));
            viewHolder.ReferencedViews.Add("attachmentTitle", itemView.FindViewById<TextView>(Resource.Id.attachmentTitle));
            viewHolder.ReferencedViews.Add("attachmentError", itemView.FindViewById<TextView>(Resource.Id.SelfServiceAttachmentError));
            viewHolder.ReferencedViews.Add("downloadAttachment", itemView.FindViewById<TextView>(Resource.Id.SelfServiceAttachmentDownloadAction));
            viewHolder.ReferencedViews.Add("editAttachment", itemView.FindViewById<TextView>(Resource.Id.SelfServiceAttachmentEditAction));
            viewHolder.ReferencedViews.Add("deleteAttachment", itemView.FindViewById<TextView>(Resource.Id.SelfServiceAttachmentDeleteAction));
        }

        /// <summary>
        /// Binds one attachment row. Only the selected row shows its action bar, and edit and
        /// delete appear only when attachments are enabled and the form is editable. Each action
        /// view holds the view holder in its Tag, so click handlers read AdapterPosition at click
        /// time, after any shift caused by removals. Handlers are removed before being added, so a
        /// holder reused for another row still has one handler per action.
        /// </summary>
        private void AttachmentsListAdaptor_BindingRecyclerViewHolder(object sender, SelfServiceRequestAttachment dataItem, RecyclerViewHolder viewHolder)
        {
            ImageView uiAttachmentIcon = (ImageView)viewHolder.ReferencedViews["attachmentIcon"];
            uiAttachmentIcon.SetImageDrawable(GetDrawable(Resource.Drawable.Attachment));
            TableLayout uiActionsContainer = (TableLayout)viewHolder.ReferencedViews["attachmentActions"];
            TextView uiAttachmentTitle = (TextView)viewHolder.ReferencedViews["attachmentTitle"];
            TextView uiAttachmentError = (TextView)viewHolder.ReferencedViews["attachmentError"];
            uiAttachmentTitle.Text = dataItem.Title;
            View uiDownload = (TextView)viewHolder.ReferencedViews["downloadAttachment"];
            uiDownload.Tag = viewHolder;
            TextView uiEdit = (TextView)viewHolder.ReferencedViews["editAttachment"];
            uiEdit.Tag = viewHolder;
            TextView uiDelete = (TextView)viewHolder.ReferencedViews["deleteAttachment"];
            uiDelete.Tag = viewHolder;


            uiActionsContainer.Visibility = viewHolder.AdapterPosition == lastSelectedAttachmentIndex ? ViewStates.Visible : ViewStates.Gone;
            uiDelete.Visibility = (
                selfServiceRequestSync.ServiceDetails.AttachmentsEnabled &&
                !formIsReadOnly
                ) ? ViewStates.Visible : ViewStates.Gone;
            uiEdit.Visibility = (
                selfServiceRequestSync.ServiceDetails.AttachmentsEnabled &&
                !formIsReadOnly
                ) ? ViewStates.Visible : ViewStates.Gone;

            uiDownload.Click -= UiDownloadAttachment_Click;
            uiEdit.Click -= UiEditAttachment_Click;
            uiDelete.Click -= UiDeleteAttachment_Click;

            uiDownload.Click += UiDownloadAttachment_Click;
            uiEdit.Click += UiEditAttachment_Click;
            uiDelete.Click += UiDeleteAttachment_Click;
        }
        /// <summary>
        /// Moves the expanded action bar to the clicked row. The old row is notified first so it
        /// rebinds collapsed. For example, row 2 selected and row 0 clicked notifies 2, stores 0,
        /// then notifies 0.
        /// </summary>
        private void AttachmentsListAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            uiAttachmentsList.RequestFocus();
            SelfServiceRequestAttachment attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];
            if (lastSelectedAttachmentIndex != -1 && lastSelectedAttachmentIndex != viewHolder.AdapterPosition)
                attachmentsListAdaptor.NotifyItemChanged(lastSelectedAttachmentIndex);
            lastSelectedAttachmentIndex = viewHolder.AdapterPosition;
            attachmentsListAdaptor.NotifyItemChanged(viewHolder.AdapterPosition);
        }
        /// <summary>
        /// Builds the download endpoint from the attachment's media ID, the request ID and the
        /// attachment's sequence number, starts the download under the attachment's file name, and
        /// shows a toast.
        /// </summary>
        private void UiDownloadAttachment_Click(object sender, EventArgs e)
        {
            uiAttachmentsList.RequestFocus();
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;
            SelfServiceRequestAttachment attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];

            FileDownloadEndpointInfo endpointInfo = MelvovanApp.SelfServiceManagementService.GetAttachmentEndpoint(targetEmployeeNumber, selfServiceRequest.SelfServiceID, attachment.MediaID, selfServiceRequest.SelfServiceRequestID, attachment.SequenceNumber, MelvovanApp.CurrentLanguage);
            Utils.DownloadFile(this, endpointInfo, attachment.FileName, attachment.Title, attachment.Description);
            MelvovanApp.ShowMessage(this, AlertDisplayMode.Toast, "", GetString(Resource.String.documentsActivity_downloadingMessage));
        }
        /// <summary>
        /// In picture mode the file picker opens directly, because title and description are fixed
        /// strings.
        /// </summary>
        private void UiAddAttachment_Click(object sender, EventArgs e)
        {
            uiAttachmentsList.RequestFocus();
            if (changePictureMode)
                BrowseForFile(SelfServiceRequestAttachmentAction.Add, -1);
            else
                AquireAttachment(SelfServiceRequestAttachmentAction.Add, -1);
        }
        /// <summary>
        /// Opens an update for the selected row. As with add, picture mode goes straight to the
        /// file picker.
        /// </summary>
        private void UiEditAttachment_Click(object sender, EventArgs e)
        {
            uiAttachmentsList.RequestFocus();
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;
            SelfServiceRequestAttachment attachment = currentRequestAttachmentsList[viewHolder.AdapterPosition];

            if (changePictureMode)
                BrowseForFile(SelfServiceRequestAttachmentAction.Update, viewHolder.AdapterPosition);
            else
                AquireAttachment(SelfServiceRequestAttachmentAction.Update, viewHolder.AdapterPosition);

        }
        /// <summary>
        /// Deletion always goes through the confirmation dialog.
        /// </summary>
        private void UiDeleteAttachment_Click(object sender, EventArgs e)
        {
            uiAttachmentsList.RequestFocus();
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)((View)sender).Tag;
            ConfirmAttachmentDelete(viewHolder.AdapterPosition);
        }

        private void UiApproverAvatar_Click(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Handles only successful picker results that return data. Outside picture mode, the
        /// picked file's name is written into the open attachment dialog, and the upload waits for
        /// that dialog's OK. In picture mode there is no dialog, so the request code is decoded
        /// here: the leading "1" is dropped, one digit gives the action, and any remaining digits
        /// give the position. For example, 123 gives action 2 at position 3, and 11 gives action 1
        /// with position -1. The size check then throws so HandleException shows the too-large
        /// message.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && data != null)
            {
                try
                {
                    newAttachmentFileInfo = new AndroidFileInfo(data.Data);
                    if (changePictureMode)
                    {
                        string requestCodeString = requestCode.ToString().Remove(0, 1);
                        SelfServiceRequestAttachmentAction action = (SelfServiceRequestAttachmentAction)int.Parse(requestCodeString.Substring(0, 1));
                        int position = requestCodeString.Length > 1 ? int.Parse(requestCodeString.Substring(1)) : -1;

                        if (newAttachmentFileInfo != null && newAttachmentFileInfo.Size > selfServiceRequestSync.ServiceDetails.MaxAttachmentSize * 1024f)
                        {
                            throw new Exception(string.Format(GetString(Resource.String.error_attachment_big), selfServiceRequestSync.ServiceDetails.MaxAttachmentSize));
                        }

                        await ProcessAttachmentAction(action, position, newAttachmentFileInfo);
                    }
                    else
                    {
                        uiAttachmentFile.Text = newAttachmentFileInfo.FileName;
                    }
                }
                catch (Exception ex)
                {
                    MelvovanApp.HandleException(ex, this);
                }
            }
        }

    }
}
