/*
 * Shows one workflow notification and lets the user act on it. On creation the activity reads a
 * notification id and a pending-request flag from its intent, binds its views, then fetches the
 * notification through NotificationManagementService. It fills a header card, a callout, request
 * fields, a details table, attachments and an ordered history from that data. For a normal
 * notification the floating button opens a dialog whose buttons come from the notification's
 * ActionButtons; the chosen action is either submitted to the service or, when marked to be
 * submitted again, handed to SelfServiceActivity for editing. For a pending request the same
 * button instead confirms and sends an escalation, while the collapsing app bar's scroll offset
 * drives the header fade and where the title appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Android.Widget;
using Newtonsoft.Json;

using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Fragments;
using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Identity;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Models.SelfService;
using Melvovan.Shared;
using Melvovan.AndroidClient.Data;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// Portrait-only screen whose up navigation returns to HomeActivity. Most view fields are
    /// assigned in PrepareLayout or CreateNotificationActions and are null before those run, so
    /// every method that touches them depends on that order.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ParentActivity = typeof(HomeActivity), ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NotificationDetails : BaseActivity
    {
        #region Widgets Reference
        /// <summary>
        /// Collapsing app bar views: the header holding the target employee's avatar and name fades
        /// and hides as the bar collapses, while the toolbar carries the title once collapsed or
        /// frozen.
        /// </summary>
        AppBarLayout uiNotificationDetailsAppBar;
        CollapsingToolbarLayout uiNotificationDetailsCollapsingToolbarLayout;
        LinearLayout uiNotificationDetailsToolbarHeader;
        LinearLayout uiNotificationDetailsToolbarHeaderTargetEmployee;
        ImageView uiNotificationDetailsToolbarHeaderAvatar;
        Android.Support.V7.Widget.Toolbar uiNotificationDetailsToolbar;
        FloatingActionButton uiNotificationDetailsAction;

        #region Notificatio Details View

        /// <summary>
        /// Server response for the current notification; it stays null until
        /// LoadNotificationDetails succeeds, which is why each Show method checks it before
        /// reading.
        /// </summary>
        NotificationInfo notificationInfo;
        LinearLayout uiNotificationCalloutInfo;
        CardView uiNotificationHeadCard;
        CardView uiNotificationRequestDetailsCard;
        CardView uiNotificationRequestHistoryCard;

        /// <summary>
        /// Each card has a body, a toggle button and a divider line; the toggle handlers only flip
        /// the body's visibility and swap the chevron icon.
        /// </summary>
        LinearLayout uiNotificationHeadBody;
        ImageButton uiNotificationHeadToggle;
        View uiNotificationHeadLine;

        LinearLayout uiNotificationRequestDetailsBody;
        ImageButton uiNotificationRequestDetailsToggle;
        View uiNotificationRequestDetailsLine;
        ImageView uiAttachmentsIcon;
        View uiAttachmentsLine;

        LinearLayout uiNotificationRequestHistoryBody;
        ImageButton uiNotificationRequestHistoryToggle;
        View uiNotificationRequestHistoryLine;
        #endregion

        #region Notification Actions Reference
        /// <summary>
        /// Read from the intent in ReadArguments; when true the floating button shows an undo icon
        /// and starts an escalation instead of opening the action dialog.
        /// </summary>
        bool pendingRequestItem = false;
        /// <summary>
        /// Backing fields for IsToolbarCollapsed and IsAppBarFreezed; write them through the
        /// properties so SetTitle runs.
        /// </summary>
        bool isToolbarCollapsed = false;
        bool isAppBarFreezed = false;

        /// <summary>
        /// The action dialog and the views inside its inflated layout are assigned by
        /// CreateNotificationActions and remain null when the notification has no ActionButtons
        /// list, which is why ShowActionButtons checks the dialog first.
        /// </summary>
        AlertDialog notificationActionDialog;
        RelativeLayout uiWorkItemNotificationActionsLayout;
        LinearLayout uiWorkItemNotificationActionsButtons;
        LinearLayout uiWorkItemNotificationNewResponder;
        ImageView uiWorkItemSelectNewResponderAvatar;
        TextView uiWorkItemSelectNewResponderName;
        EditText uiWorkItemNotificationActionComments;
        TextView uiWorkItemNotificationActionError;

        /// <summary>
        /// The chosen action's model and its button view are set together in ActionButton_Click and
        /// cleared together in ShowActionButtons; the view is needed to restyle the old button when
        /// the selection changes.
        /// </summary>
        NotificationButton selectedActionButton;
        TextView selectedActionButtonView;
        #endregion

        bool isLoading = false;

        #endregion
        #region Navigation Argument Variables
        /// <summary>
        /// Title text used by SetTitle; PrepareLayout sets a single space before data arrives and
        /// ShowNotificationHead replaces it with the subject.
        /// </summary>
        string pageTitle = "";
        /// <summary>
        /// Every assignment re-runs SetTitle so the visible title follows the current app bar
        /// state.
        /// </summary>
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                SetTitle();
            }
        }

        string employeeName = "";
        public string EmployeeName
        {
            get
            {
                return employeeName;
            }
            set
            {
                employeeName = value;
                SetTitle();
            }
        }

        /// <summary>
        /// Only a real change calls SetTitle, because the app bar offset handler writes this
        /// property on every scroll step.
        /// </summary>
        public bool IsToolbarCollapsed
        {
            get { return isToolbarCollapsed; }
            set
            {
                if (isToolbarCollapsed != value)
                {
                    isToolbarCollapsed = value;
                    SetTitle();
                }
            }
        }

        /// <summary>
        /// Freezing pins the app bar to the toolbar's height with no expandable header; it is used
        /// when the notification has no target employee to show.
        /// </summary>
        public bool IsAppBarFreezed
        {
            get { return isAppBarFreezed; }
            set
            {
                isAppBarFreezed = value;

                if (isAppBarFreezed)
                {
                    // The bar is collapsed first, then the scroll flags are cleared so dragging
                    // the content cannot expand it again.
                    uiNotificationDetailsAppBar.SetExpanded(false);
                    ((AppBarLayout.LayoutParams)uiNotificationDetailsCollapsingToolbarLayout.LayoutParameters).ScrollFlags = 0;

                    uiNotificationDetailsToolbarHeader.Visibility = ViewStates.Gone;
                    // The header is hidden and the bar's height fixed to the toolbar's current
                    // height, so no empty header area remains.
                    uiNotificationDetailsAppBar.LayoutParameters.Height = uiNotificationDetailsToolbar.Height;

                    // With the collapsing title off, SetTitle writes to SupportActionBar instead
                    // of the collapsing layout.
                    uiNotificationDetailsCollapsingToolbarLayout.TitleEnabled = false;
                }
                else
                {
                    uiNotificationDetailsAppBar.SetExpanded(false);
                    ((AppBarLayout.LayoutParams)uiNotificationDetailsCollapsingToolbarLayout.LayoutParameters).ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagExitUntilCollapsed;
                    uiNotificationDetailsAppBar.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;
                    uiNotificationDetailsCollapsingToolbarLayout.TitleEnabled = true;
                }
                SetTitle();
            }
        }

        /// <summary>
        /// A value of -1 means the intent carried no id; LoadNotificationDetails then skips the
        /// fetch and the screen stays empty.
        /// </summary>
        long notificationID = -1;
        /// <summary>
        /// User id of the employee picked as new responder; -1 means none is picked, and the
        /// dialog's validation checks this value before submitting.
        /// </summary>
        long newResponder = -1;

        #endregion

        #region Event Handlers
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NotificationDetails);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Arguments are read before PrepareLayout because SetFloatingActionButton picks its
            // icon from pendingRequestItem, and views are bound before LoadData because every
            // loader writes into them.
            ReadArguments();
            PrepareLayout();
            // The returned task is not awaited, so OnPostCreate returns while the fetch runs and
            // the progress dialog covers the screen.
            LoadData();
        }

        public override void OnBackPressed()
        {
            // Back finishes this activity directly, as does the toolbar's home item in
            // OnOptionsItemSelected.
            Finish();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Binds every view reference, wires the click and scroll handlers, and puts the app bar
        /// into its initial collapsed, untitled state before any data is loaded.
        /// </summary>
        void PrepareLayout()
        {
            uiNotificationDetailsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiNotificationDetailsAppBar);
            uiNotificationDetailsCollapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.uiNotificationDetailsCollapsingToolbarLayout);

            uiNotificationDetailsToolbarHeader = FindViewById<LinearLayout>(Resource.Id.uiNotificationDetailsToolbarHeader);
            uiNotificationDetailsToolbarHeaderTargetEmployee = FindViewById<LinearLayout>(Resource.Id.uiNotificationDetailsToolbarHeaderTargetEmployee);
            uiNotificationDetailsToolbarHeaderAvatar = FindViewById<ImageView>(Resource.Id.uiNotificationDetailsToolbarHeaderAvatar);
            uiNotificationDetailsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiNotificationDetailsToolbar);
            uiNotificationDetailsAction = FindViewById<FloatingActionButton>(Resource.Id.uiNotificationDetailsAction);


            uiNotificationCalloutInfo = FindViewById<LinearLayout>(Resource.Id.uiNotificationCalloutInfo);
            uiNotificationHeadCard = FindViewById<CardView>(Resource.Id.uiNotificationHeadCard);
            uiNotificationRequestDetailsCard = FindViewById<CardView>(Resource.Id.uiNotificationRequestDetailsCard);
            uiNotificationRequestHistoryCard = FindViewById<CardView>(Resource.Id.uiNotificationRequestHistoryCard);

            uiNotificationHeadToggle = FindViewById<ImageButton>(Resource.Id.uiNotificationHeadToggle);
            uiNotificationHeadBody = FindViewById<LinearLayout>(Resource.Id.uiNotificationHeadBody);
            uiNotificationHeadLine = FindViewById<View>(Resource.Id.uiNotificationHeadLine);
            uiAttachmentsIcon = FindViewById<ImageView>(Resource.Id.uiAttachmentsIcon);
            uiAttachmentsLine = FindViewById<View>(Resource.Id.uiAttachmentsLine);

            uiNotificationRequestDetailsBody = FindViewById<LinearLayout>(Resource.Id.uiNotificationRequestDetailsBody);
            uiNotificationRequestDetailsToggle = FindViewById<ImageButton>(Resource.Id.uiNotificationRequestDetailsToggle);
            uiNotificationRequestDetailsLine = FindViewById<View>(Resource.Id.uiNotificationRequestDetailsLine);

            uiNotificationRequestHistoryBody = FindViewById<LinearLayout>(Resource.Id.uiNotificationRequestHistoryBody);
            uiNotificationRequestHistoryToggle = FindViewById<ImageButton>(Resource.Id.uiNotificationRequestHistoryToggle);
            uiNotificationRequestHistoryLine = FindViewById<View>(Resource.Id.uiNotificationRequestHistoryLine);

            // Tapping the toolbar opens the target employee's short profile; the three toggles
            // collapse and expand their cards.
            uiNotificationDetailsToolbar.Click += UiNotificationDetailsToolbar_Click;
            uiNotificationHeadToggle.Click += UiNotificationHeadToggle_Click;
            uiNotificationRequestDetailsToggle.Click += UiNotificationRequestDetailsToggle_Click;
            uiNotificationRequestHistoryToggle.Click += UiNotificationRequestHistoryToggle_Click;

            // The offset handler fades the header and decides whether the title is shown in the
            // collapsing layout.
            uiNotificationDetailsAppBar.OffsetChanged += uiNotificationDetailsAppBar_OffsetChanged;

            // Placeholder avatar and a blank title stay until ShowNotificationHead fills real
            // data.
            uiNotificationDetailsToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarSmall);
            uiNotificationDetailsCollapsingToolbarLayout.Title = " ";

            SetFloatingActionButton();
            // The bar starts collapsed; ShowNotificationHead expands it only when the notification
            // has a target employee.
            uiNotificationDetailsAppBar.SetExpanded(false);

            // Assigning the property runs SetTitle once with the blank title.
            PageTitle = " ";
        }

        void SetToolbar()
        {
        }

        /// <summary>
        /// Chooses the floating button icon by mode and attaches its click handler; it is called
        /// once from PrepareLayout, so the handler is attached once.
        /// </summary>
        void SetFloatingActionButton()
        {
            if (pendingRequestItem)
            {
                uiNotificationDetailsAction.SetImageDrawable(GetDrawable(Resource.Drawable.ic_undo_white_24dp));
            }
            else
                uiNotificationDetailsAction.SetImageDrawable(GetDrawable(Resource.Drawable.workflow_local_activities_white));

            uiNotificationDetailsAction.Click += uiNotificationDetailsAction_Click;
        }

        void ReadArguments()
        {
            // Missing extras fall back to -1 and false, which means no fetch and the normal action
            // mode.
            notificationID = Intent.GetLongExtra("notificationID", -1);
            pendingRequestItem = Intent.GetBooleanExtra("pendingRequestItem", false);
        }
        /// <summary>
        /// Shows a progress dialog, fetches the notification and renders it; any exception from
        /// either step dismisses the progress dialog and is passed to HandleException.
        /// </summary>
        async Task LoadData()
        {
            var progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.prgWaitMessage));

            try
            {
                isLoading = true;

                // Rendering waits for the fetch, so every Show method sees the final
                // notificationInfo.
                await LoadNotificationDetails();
                ShowNotificationDetails();

                progress.Dismiss();
            }
            catch (Exception ex)
            {
                // The progress dialog is dismissed on both paths before any error UI appears.
                progress.Dismiss();

                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                isLoading = false;
            }
        }
        /// <summary>
        /// Hides the three cards and the floating button before fetching, so they reappear only
        /// through the Show methods that find matching data.
        /// </summary>
        async Task LoadNotificationDetails()
        {
            uiNotificationHeadCard.Visibility = ViewStates.Invisible;
            uiNotificationRequestDetailsCard.Visibility = ViewStates.Invisible;
            uiNotificationRequestHistoryCard.Visibility = ViewStates.Invisible;
            uiNotificationDetailsAction.Visibility = ViewStates.Invisible;

            // The request passes the cached user's employee number, or null when no user is
            // cached, together with the pending flag and current language.
            if (notificationID != -1)
                notificationInfo = await MelvovanApp.NotificationManagementService.GetNotificationDetailsAsync(CachedDataObjects.User?.EmployeeNumber, notificationID, pendingRequestItem, MelvovanApp.CurrentLanguage);
        }
        /// <summary>
        /// Renders every section in turn; nothing happens when the fetch was skipped or returned
        /// null, leaving the cards and button hidden.
        /// </summary>
        void ShowNotificationDetails()
        {
            if (notificationInfo != null)
            {
                ShowNotificationHead();
                ShowRequestDetailsFields();
                ShowRequestDetailAdditionalDetailsFields();
                ShowRequestDetailsAttachments();
                ShowRequestHistory();
                // Actions are created last so the floating button's visibility reflects the loaded
                // ActionButtons.
                CreateActions();

                // Counts treat a null list as zero: for example, null Fields, an empty
                // DetailsTable and null Attachments give 0, 0 and 0, so the details card is
                // removed entirely.
                if ((notificationInfo.Fields?.Count ?? 0) == 0 && (notificationInfo.DetailsTable?.Count ?? 0) == 0 && (notificationInfo.Attachments?.Count ?? 0) == 0)
                    uiNotificationRequestDetailsCard.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Fills the app bar header, callout and head card from notificationInfo.Head, and chooses
        /// between an expanded header and a frozen bar depending on whether a target employee is
        /// present.
        /// </summary>
        void ShowNotificationHead()
        {
            uiNotificationDetailsCollapsingToolbarLayout.Title = " ";
            uiNotificationDetailsToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarSmall);
            User user = CachedDataObjects.User;

            // The date pattern formats hire dates and the date-time pattern adds a time part for
            // begin and due dates; users on the Hijri calendar get the server's preformatted Hijri
            // strings instead, and neither pattern is used.
            string datePattern = user.DefaultDateFormat;
            string dateTimePattern = datePattern + " hh:mm:ss";

            if (notificationInfo != null && notificationInfo.Head != null)
            {
                // Assigning PageTitle runs SetTitle, so the subject appears once the bar
                // collapses.
                PageTitle = notificationInfo.Head.Subject;

                //Show Employee Profile
                if (notificationInfo.Head.TargetEmployee != null)
                {
                    // Arabic locale picks the AR name field; every other locale uses the EN one.
                    EmployeeName = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.FullNameAR : notificationInfo.Head.TargetEmployee.FullNameEN;

                    TextView uiNotificationDetailsToolbarHeaderTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiNotificationDetailsToolbarHeaderTargetEmployeeName);
                    TextView uiNotificationDetailsToolbarHeaderTargetEmployeeTitle = FindViewById<TextView>(Resource.Id.uiNotificationDetailsToolbarHeaderTargetEmployeeTitle);

                    TextView uiNTargetProfileEmail = FindViewById<TextView>(Resource.Id.uiNTargetProfileEmail);
                    TextView uiNTargetProfileNationality = FindViewById<TextView>(Resource.Id.uiNTargetProfileNationality);
                    TextView uiNTargetProfileQualification = FindViewById<TextView>(Resource.Id.uiNTargetProfileQualification);
                    TextView uiNTargetProfileRank = FindViewById<TextView>(Resource.Id.uiNTargetProfileRank);
                    TextView uiNTargetProfileFirstHireDate = FindViewById<TextView>(Resource.Id.uiNTargetProfileFirstHireDate);
                    TextView uiNTargetProfileCurrentHireDate = FindViewById<TextView>(Resource.Id.uiNTargetProfileCurrentHireDate);

                    // Loads the target employee's picture from the HumanResourcesService endpoint
                    // into the header avatar, replacing the default drawable set above.
                    Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(notificationInfo.Head.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiNotificationDetailsToolbarHeaderAvatar, AvatarSizeConstants.Small, (int)Graphics.SpecialPrimaryTextColorAlpha);

                    uiNotificationDetailsToolbarHeaderTargetEmployeeName.Text = EmployeeName;
                    uiNotificationDetailsToolbarHeaderTargetEmployeeTitle.Text = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.PositionShortNameAR : notificationInfo.Head.TargetEmployee.PositionShortNameEN;

                    uiNTargetProfileEmail.Text = notificationInfo.Head.TargetEmployee.Email;
                    uiNTargetProfileNationality.Text = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.NationalityNameAR : notificationInfo.Head.TargetEmployee.NationalityNameEN;
                    uiNTargetProfileQualification.Text = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.QualificationNameAR : notificationInfo.Head.TargetEmployee.QualificationNameEN;
                    uiNTargetProfileRank.Text = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.RankNameAR : notificationInfo.Head.TargetEmployee.RankNameEN;
                    uiNTargetProfileFirstHireDate.Text = user.IsHijriCalendar ? notificationInfo.Head.TargetEmployee.FirstHireDateHijri : CommonOperations.GetDateString(notificationInfo.Head.TargetEmployee.FirstHireDate, datePattern);
                    uiNTargetProfileCurrentHireDate.Text = user.IsHijriCalendar ? notificationInfo.Head.TargetEmployee.CurrentHireDateHijri : CommonOperations.GetDateString(notificationInfo.Head.TargetEmployee.CurrentHireDate, datePattern);

                    // Expanding reveals the header just filled with the employee's profile.
                    uiNotificationDetailsAppBar.SetExpanded(true);
                }
                else
                {
                    // Without a target employee there is nothing for the header to show, so the
                    // bar is frozen to the toolbar's height and the subject goes to the action
                    // bar.
                    IsAppBarFreezed = true;
                }

                //Callout
                if (!String.IsNullOrWhiteSpace(notificationInfo.Head.ErrorMessage))
                {
                    // An error message takes priority over every other callout; it passes the
                    // reject color as text color and white as background.
                    SetCallout(notificationInfo.Head.FromUser, notificationInfo.Head.ErrorMessage, GetColor(Resource.Color.notification_reject_color), GetColor(Resource.Color.colorWhite), GetDrawable(Resource.Drawable.ic_error_white_24dp));
                }
                else if (notificationInfo.Head.NotificationType == WorkItemNotificationType.MoreInfoRequest && notificationInfo.MoreInfo != null && notificationInfo.MoreInfo.Count > 0 && !String.IsNullOrWhiteSpace(notificationInfo.MoreInfo[0].MoreInfoQuestion))
                {
                    // A more-info request shows the first MoreInfo entry's question, only when
                    // that list has an entry and its question is not blank.
                    SetCallout(notificationInfo.Head.FromUser, notificationInfo.MoreInfo[0].MoreInfoQuestion, GetColor(Resource.Color.colorPrimary), GetColor(Resource.Color.colorAccent), GetDrawable(Resource.Drawable.ic_question_answer_white_24dp));
                }
                else if (notificationInfo.Head.NotificationType == WorkItemNotificationType.MoreInfoResponse && !String.IsNullOrWhiteSpace(notificationInfo.Head.UserComment))
                {
                    // A more-info response shows the sender's comment; when no case matches, the
                    // callout is hidden by passing empty text.
                    SetCallout(notificationInfo.Head.FromUser, notificationInfo.Head.UserComment, GetColor(Resource.Color.colorPrimary), GetColor(Resource.Color.colorAccent), GetDrawable(Resource.Drawable.ic_comment_white_24dp));
                }
                else
                    SetCallout("", "", 0, 0, null);

                //Show Request Information
                TextView uiNHSubmittedBy = FindViewById<TextView>(Resource.Id.uiNHSubmittedBy);
                // Request information fields are filled from the head and do not depend on a
                // target employee.
                TextView uiNHAssignedTo = FindViewById<TextView>(Resource.Id.uiNHAssignedTo);
                TextView uiNHBeginDate = FindViewById<TextView>(Resource.Id.uiNHBeginDate);
                TextView uiNHDueDate = FindViewById<TextView>(Resource.Id.uiNHDueDate);
                TextView uiNHRequestID = FindViewById<TextView>(Resource.Id.uiNHRequestID);
                TextView uiNHSubject = FindViewById<TextView>(Resource.Id.uiNHSubject);
                TextView uiLastApproverComment = FindViewById<TextView>(Resource.Id.uiLastApproverComment);

                uiNHSubmittedBy.Text = notificationInfo.Head.FromUser;
                uiNHAssignedTo.Text = notificationInfo.Head.ToUser;
                uiNHBeginDate.Text = user.IsHijriCalendar ? notificationInfo.Head.BeginDateHijri : CommonOperations.GetDateString(notificationInfo.Head.BeginDate, dateTimePattern);
                uiNHDueDate.Text = user.IsHijriCalendar ? notificationInfo.Head.DueDateHijri : CommonOperations.GetDateString(notificationInfo.Head.DueDate, dateTimePattern);
                // The notification id is what the card shows as the request number.
                uiNHRequestID.Text = notificationInfo.Head.NotificationID.ToString();
                uiNHSubject.Text = notificationInfo.Head.Subject;
                uiLastApproverComment.Text = notificationInfo.Head.LastApproverComment;


                // The head card was made invisible before the fetch and is shown again here.
                uiNotificationHeadCard.Visibility = ViewStates.Visible;
            }
            else
                uiNotificationHeadCard.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Builds the speech-bubble callout: background color tints the icon, the bubble corner and
        /// the rounded text background; a blank text hides the callout instead.
        /// </summary>
        void SetCallout(string user, string callOutText, int callOutTextColor, int callOutBackColor, Drawable icon)
        {
            ImageView uiNotificationCalloutAvatar = uiNotificationCalloutInfo.FindViewById<ImageView>(Resource.Id.uiNotificationCalloutAvatar);
            TextView uiNotificationCalloutUsername = uiNotificationCalloutInfo.FindViewById<TextView>(Resource.Id.uiNotificationCalloutUsername);
            ImageView uiNotificationCalloutLeftCorner = uiNotificationCalloutInfo.FindViewById<ImageView>(Resource.Id.uiNotificationCalloutLeftCorner);
            TextView uiNotificationCalloutMoreInfoRequestQuestion = uiNotificationCalloutInfo.FindViewById<TextView>(Resource.Id.uiNotificationCalloutMoreInfoRequestQuestion);

            if (!String.IsNullOrWhiteSpace(callOutText))
            {
                uiNotificationCalloutAvatar.SetImageDrawable(icon);
                // Icon and corner share the background color so the bubble reads as one shape.
                uiNotificationCalloutAvatar.ImageTintList = Graphics.CreateUniColorStateList(callOutBackColor);
                uiNotificationCalloutUsername.Text = user;

                uiNotificationCalloutLeftCorner.ImageTintList = Graphics.CreateUniColorStateList(callOutBackColor);
                // Auto-mirroring flips the corner drawable when the layout runs right-to-left
                // under the Arabic locale.
                uiNotificationCalloutLeftCorner.Drawable.AutoMirrored = MelvovanApp.IsArabicLocale;

                // Corner radius comes from a dimension resource, so the bubble matches the
                // layout's rounding.
                uiNotificationCalloutMoreInfoRequestQuestion.Background = Graphics.CreateRoundedRectangleBackground(Resources.GetDimension(Resource.Dimension.callout_corner_round_radius), callOutBackColor);

                uiNotificationCalloutMoreInfoRequestQuestion.Text = callOutText;
                uiNotificationCalloutMoreInfoRequestQuestion.SetTextColor(Graphics.GetColorObject(callOutTextColor));

                uiNotificationCalloutInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                // Clearing the icon and text keeps no stale callout content when the view is later
                // shown again.
                uiNotificationCalloutAvatar.SetImageDrawable(null);
                uiNotificationCalloutMoreInfoRequestQuestion.Text = "";
                uiNotificationCalloutInfo.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Places the title by state: frozen writes to the action bar, collapsed writes to the
        /// collapsing layout, and expanded sets a single space so only the header shows the
        /// employee.
        /// </summary>
        void SetTitle()
        {
            string title = PageTitle;

            if (IsAppBarFreezed)
                SupportActionBar.Title = title;
            else if (IsToolbarCollapsed)
                uiNotificationDetailsCollapsingToolbarLayout.Title = title;
            else
                uiNotificationDetailsCollapsingToolbarLayout.Title = " ";
        }

        /// <summary>
        /// Renders each request field as a label and value row; the card is shown whenever Fields
        /// is non-null, even if every row is skipped.
        /// </summary>
        void ShowRequestDetailsFields()
        {
            TableLayout uiNotificationRequestDetailsFieldTable = FindViewById<TableLayout>(Resource.Id.uiNotificationRequestDetailsFieldTable);
            // Clearing first keeps a second render from appending duplicate rows.
            uiNotificationRequestDetailsFieldTable.RemoveAllViews();

            if (notificationInfo != null && notificationInfo.Fields != null)
            {
                TableRow row = null;
                TextView columnOne = null;

                foreach (RequestField field in notificationInfo.Fields)
                {
                    // Fields whose display value is blank get no row at all.
                    if (!String.IsNullOrWhiteSpace(field.FieldValue.ListDescription))
                    {
                        row = (TableRow)LayoutInflater.Inflate(Resource.Layout.LabelValueTableRow, uiNotificationRequestDetailsFieldTable, false);
                        TextView labelColumnOne = row.FindViewById<TextView>(Resource.Id.uiLabel);
                        columnOne = row.FindViewById<TextView>(Resource.Id.uiValue);

                        // Tabs are stripped from the field name and a colon appended, so
                        // "Start\tDate" becomes "StartDate:".
                        labelColumnOne.Text = field.FieldName.Replace("\t", "") + ":";

                        columnOne.Text = "\u2068" + field.FieldValue.ListDescription; //"\u2068" Prefixes a string with the  first strong directional isolate (FSI) isolating character                       

                        uiNotificationRequestDetailsFieldTable.AddView(row);
                    }
                }

                uiNotificationRequestDetailsCard.Visibility = ViewStates.Visible;
            }
            else
                uiNotificationRequestDetailsCard.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Builds a grid from DetailsTable, one table row per item and one cell per field, then
        /// puts a header row of column names above it.
        /// </summary>
        void ShowRequestDetailAdditionalDetailsFields()
        {
            HorizontalScrollView uiNotificationRequestDetailsFieldTableScroll = FindViewById<HorizontalScrollView>(Resource.Id.uiNotificationRequestDetailsFieldTableScroll);
            TableLayout uiNotificationRequestDetailsTable = FindViewById<TableLayout>(Resource.Id.uiNotificationRequestDetailsTable);
            // The table is cleared so reloading never stacks old rows.
            uiNotificationRequestDetailsTable.RemoveAllViews();

            if (notificationInfo != null && notificationInfo.DetailsTable != null)
            {
                //Note: All Details table items have same fields 
                List<string> ColumnLabelList = new List<string>();

                TableRow row = null;
                TextView cell;
                TextView columnOne = null;

                // Row background used for alternating rows.
                Color evenRowColor = new Color(GetColor(Resource.Color.grayColorLite));

                for (int rowIndex = 0; rowIndex < notificationInfo.DetailsTable.Count; rowIndex++)
                {
                    row = new TableRow(this);
                    RequestRow detailsRow = notificationInfo.DetailsTable[rowIndex];

                    // Rows 0, 2, 4 are shaded; after the header is inserted they sit at positions
                    // 1, 3, 5 under it.
                    if (rowIndex % 2 == 0)
                        row.SetBackgroundColor(evenRowColor);

                    foreach (RequestField field in notificationInfo.DetailsTable[rowIndex].Fields)
                    {
                        // Column names are taken from the first item only, so the header has as
                        // many cells as that item has fields.
                        if (rowIndex == 0)
                            ColumnLabelList.Add(field.FieldName);

                        cell = (TextView)LayoutInflater.Inflate(Resource.Layout.DetailsTableCell, row, false);
                        cell.Text = field.FieldValue.ListDescription;
                        row.AddView(cell);
                    }
                    uiNotificationRequestDetailsTable.AddView(row);
                }

                //Show ColumnLabels
                row = new TableRow(this);
                // Header row uses the app's accent color with accent text color on each cell.
                row.SetBackgroundColor(Helpers.Graphics.DefaultAccentColor);

                foreach (string field in ColumnLabelList)
                {
                    cell = (TextView)LayoutInflater.Inflate(Resource.Layout.DetailsTableColumnLabelsCell, row, false);
                    cell.Text = field.Replace("\t", "");
                    cell.SetTextColor(Helpers.Graphics.DefaultAccentTextColor);
                    row.AddView(cell);
                }
                // The header is built after the data rows because the labels are collected while
                // reading row 0, so it is inserted at index 0.
                uiNotificationRequestDetailsTable.AddView(row, 0);

                if (MelvovanApp.IsArabicLocale)
                {
                    // Under the Arabic locale the scroll is posted to run after layout and jumps
                    // to the right edge, where the first columns sit in a right-to-left table.
                    uiNotificationRequestDetailsFieldTableScroll.Post(new CustomRunnable(() =>
                    {
                        uiNotificationRequestDetailsFieldTableScroll.FullScroll(FocusSearchDirection.Right);
                    }));
                }
            }
        }

        /// <summary>
        /// Lists attachments in a recycler view; nothing is changed when there are none, so the
        /// section keeps whatever visibility the layout gives it.
        /// </summary>
        void ShowRequestDetailsAttachments()
        {
            if (notificationInfo != null && notificationInfo.Attachments != null && notificationInfo.Attachments.Count > 0)
            {
                LinearLayout uiNotificationRequestDetailsAttachments = FindViewById<LinearLayout>(Resource.Id.uiNotificationRequestDetailsAttachments);
                AdvancedRecyclerView uiNotificationRequestDetailsAttachmentsLis = FindViewById<AdvancedRecyclerView>(Resource.Id.uiNotificationRequestDetailsAttachmentsLis);

                // The adapter is built over the same Attachments list that the item click handler
                // indexes into.
                var NotificationRequestDetailsAttachmentsAdaptor = new RecyclerViewAdaptor<Attachment>(notificationInfo.Attachments, Resource.Layout.FileAttachmentItem);

                NotificationRequestDetailsAttachmentsAdaptor.CreatingRecyclerViewHolder += NotificationRequestDetailsAttachmentsAdaptor_CreatingRecyclerViewHolder;
                NotificationRequestDetailsAttachmentsAdaptor.BindingRecyclerViewHolder += NotificationRequestDetailsAttachmentsAdaptor_BindingRecyclerViewHolder;
                NotificationRequestDetailsAttachmentsAdaptor.ItemClick += NotificationRequestDetailsAttachmentsAdaptor_ItemClick;

                // A vertical linear layout manager stacks one attachment per row.
                uiNotificationRequestDetailsAttachmentsLis.SetLayoutManager(new LinearLayoutManager(this));
                uiNotificationRequestDetailsAttachmentsLis.SetAdapter(NotificationRequestDetailsAttachmentsAdaptor);

                // The attachments section becomes visible only when at least one attachment
                // exists.
                uiNotificationRequestDetailsAttachments.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Renders the request history sorted by Sequence, one inflated item per entry, with an
        /// avatar that opens the sender's profile.
        /// </summary>
        void ShowRequestHistory()
        {
            User user = CachedDataObjects.User;
            // Action dates use the user's date format plus a time part unless the Hijri calendar
            // is chosen.
            string dateTimePattern = user.DefaultDateFormat + " hh:mm:ss";

            LinearLayout uiNotificationRequestHistoryItemsLis = FindViewById<LinearLayout>(Resource.Id.uiNotificationRequestHistoryItemsLis);
            uiNotificationRequestHistoryItemsLis.RemoveAllViews();

            if (notificationInfo != null && notificationInfo.History != null && notificationInfo.History.Count > 0)
            {
                LinearLayout uiHistoryItem = null;
                int avatarIndex = -1;

                // Sorting by Sequence here must match the sort in the avatar click handler, since
                // both index the same ordered list.
                foreach (NotificationHistory historyItem in notificationInfo.History.OrderBy(h => h.Sequence).ToList())
                {
                    avatarIndex++;
                    // The body is passed only as parent for layout parameters; the item is added
                    // to the items list below.
                    uiHistoryItem = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.NotificationRequestHistoryItem, uiNotificationRequestHistoryBody, false);

                    uiHistoryItem.FindViewById<TextView>(Resource.Id.uiHistory_User_ACTION).Text = historyItem.FromUser + " - " + historyItem.Action;
                    uiHistoryItem.FindViewById<TextView>(Resource.Id.uiH_COMMENT).Text = historyItem.Comment;
                    // The comment line is hidden when the comment is null, empty or whitespace
                    // after trimming.
                    uiHistoryItem.FindViewById<TextView>(Resource.Id.uiH_COMMENT).Visibility = !String.IsNullOrWhiteSpace(historyItem.Comment?.Trim()) ? ViewStates.Visible : ViewStates.Gone;

                    uiHistoryItem.FindViewById<TextView>(Resource.Id.uiH_DATE).Text = user.IsHijriCalendar ? historyItem.ActionDateHijri : CommonOperations.GetDateString(historyItem.ActionDate, dateTimePattern);

                    ImageView uiH_FROM_USER_AVATAR = uiHistoryItem.FindViewById<ImageView>(Resource.Id.uiH_FROM_USER_AVATAR);
                    // The avatar's tag stores its position in the sorted list; for example the
                    // third entry gets tag "2", which UiH_FROM_USER_AVATAR_Click parses back.
                    uiH_FROM_USER_AVATAR.Tag = avatarIndex.ToString();
                    uiH_FROM_USER_AVATAR.Click += UiH_FROM_USER_AVATAR_Click;

                    // A default accent avatar shows until the sender's picture is loaded from the
                    // profile endpoint.
                    uiH_FROM_USER_AVATAR.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
                    Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(historyItem.FromUserEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiH_FROM_USER_AVATAR, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);

                    uiNotificationRequestHistoryItemsLis.AddView(uiHistoryItem);

                }
                uiNotificationRequestHistoryCard.Visibility = ViewStates.Visible;

            }
            else
                uiNotificationRequestHistoryCard.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Decides the floating button's visibility: pending requests always show it for
        /// escalation, and other notifications show it only when at least one action button was
        /// created.
        /// </summary>
        void CreateActions()
        {
            if (pendingRequestItem)
                uiNotificationDetailsAction.Visibility = ViewStates.Visible;
            else
            {
                int actionCount = CreateNotificationActions();

                // CreateNotificationActions returns the last button index, so -1 means no action
                // buttons and 0 means one.
                if (actionCount > -1)
                    uiNotificationDetailsAction.Visibility = ViewStates.Visible;
                else
                    uiNotificationDetailsAction.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Inflates a new action dialog layout, maps each action button model to the layout's fixed
        /// button views by position, hides the unused ones, and builds the dialog; returns the
        /// index of the last filled button, or -1 when there were none.
        /// </summary>
        int CreateNotificationActions()
        {
            // The layout is inflated with no parent because the AlertDialog becomes its parent
            // through SetView.
            uiWorkItemNotificationActionsLayout = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.WorkItemNotificationActions, null, false);
            uiWorkItemNotificationActionsButtons = uiWorkItemNotificationActionsLayout.FindViewById<LinearLayout>(Resource.Id.uiWorkItemNotificationActionsButtons);
            uiWorkItemNotificationNewResponder = uiWorkItemNotificationActionsLayout.FindViewById<LinearLayout>(Resource.Id.uiWorkItemNotificationNewResponder);
            uiWorkItemSelectNewResponderAvatar = uiWorkItemNotificationNewResponder.FindViewById<ImageView>(Resource.Id.uiWorkItemSelectNewResponderAvatar);
            uiWorkItemSelectNewResponderName = uiWorkItemNotificationNewResponder.FindViewById<TextView>(Resource.Id.uiWorkItemSelectNewResponderName);

            uiWorkItemNotificationActionComments = uiWorkItemNotificationActionsLayout.FindViewById<EditText>(Resource.Id.uiWorkItemNotificationActionComments);
            uiWorkItemNotificationActionError = uiWorkItemNotificationActionsLayout.FindViewById<TextView>(Resource.Id.uiWorkItemNotificationActionError);

            int actionIndex = -1;

            if (notificationInfo != null && notificationInfo.ActionButtons != null)
            {
                // A button with a blank Action is not an action; its localized label only becomes
                // the comment box hint, falling back to the optional-comments string.
                NotificationButton userCommentButtonInfo = notificationInfo.ActionButtons.Where(b => String.IsNullOrWhiteSpace(b.Action)).FirstOrDefault();
                uiWorkItemNotificationActionComments.Hint = userCommentButtonInfo != null ?
                    MelvovanApp.IsArabicLocale ? userCommentButtonInfo.LabelAR : userCommentButtonInfo.LabelEN : GetString(Resource.String.prgLblOptionalComments);

                // Actions with a non-empty Action code are shown in their Sequence order.
                List<NotificationButton> actionButtons = notificationInfo.ActionButtons.Where(b => !String.IsNullOrEmpty(b.Action)).OrderBy(b => b.Sequence).ToList();

                // The new responder row starts with a placeholder avatar and dimmed prompt text
                // until an employee is picked.
                uiWorkItemSelectNewResponderAvatar.SetImageDrawable(Graphics.DefaultAvatarXSmallAccent);
                uiWorkItemSelectNewResponderName.Text = GetString(Resource.String.briActionSelectNewResponderText);
                uiWorkItemSelectNewResponderName.SetTextColor(new Color(GetColor(Resource.Color.dimColor)));
                uiWorkItemSelectNewResponderAvatar.Click += UiWorkItemSelectNewResponder_Click;
                uiWorkItemSelectNewResponderName.Click += UiWorkItemSelectNewResponder_Click;

                foreach (NotificationButton actionButtonInfo in actionButtons)
                {
                    actionIndex++;

                    // Button views are reused by position, so the layout must hold at least as
                    // many child views as there are actions.
                    TextView uiBtnAction = (TextView)uiWorkItemNotificationActionsButtons.GetChildAt(actionIndex);
                    uiBtnAction.Click += ActionButton_Click;

                    //Apply Button styleSet one of the Visible Buttons as preselected
                    bool isSelected = selectedActionButton != null && selectedActionButton.Action == actionButtonInfo.Action;
                    ApplyVisibleActionButtonStyle(uiBtnAction, actionButtonInfo, isSelected);
                }
                //Hide empty Buttons
                for (int tButtonId = actionIndex + 1; tButtonId < uiWorkItemNotificationActionsButtons.ChildCount; tButtonId++)
                {
                    // Children after the last filled index are hidden; with three actions and five
                    // children, children 3 and 4 are hidden.
                    TextView uiBtnAction = (TextView)uiWorkItemNotificationActionsButtons.GetChildAt(tButtonId);
                    ApplyHiddenActionButtonStyle(uiBtnAction);
                }

                //Hack for duplicate Dialog layout 
                if (uiWorkItemNotificationActionsLayout.Parent != null)
                {
                    ((ViewGroup)uiWorkItemNotificationActionsLayout.Parent).RemoveView(uiWorkItemNotificationActionsLayout);
                }

                //Create Dialog
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                // Custom title view built with the confirm string and the workflow icon.
                View title = Helpers.Utils.CreateDialogTitle(this, GetString(Resource.String.prgConfirm), Resource.Drawable.workflow_local_activities_white);
                builder.SetCustomTitle(title);
                builder.SetView(uiWorkItemNotificationActionsLayout);

                // Both builder handlers are empty; Submit's real logic is attached to the button
                // view on ShowEvent so failed validation keeps the dialog open.
                builder.SetPositiveButton(GetString(Resource.String.btnSubmit), (o, e) =>
                {
                });
                builder.SetNegativeButton(GetString(Resource.String.btnCancel), (o, e) =>
                {
                });

                // Show and dismiss handlers attach and detach the Submit button's click handler
                // each time the dialog opens and closes.
                notificationActionDialog = builder.Create();
                notificationActionDialog.ShowEvent += NotificationActionDialog_ShowEvent;
                notificationActionDialog.DismissEvent += NotificationActionDialog_DismissEvent;
            }

            // With three actions shown the loop leaves actionIndex at 2.
            return actionIndex;
        }

        /// <summary>
        /// Styles one action button: text in the locale's label, the Action code in its tag for
        /// later lookup, and a top icon chosen from IconCode, all tinted with the action color when
        /// selected or the normal control color otherwise.
        /// </summary>
        void ApplyVisibleActionButtonStyle(TextView button, NotificationButton actionButtonInfo, bool isSelected)
        {
            // Writes a leading "#" back into the model so Color.ParseColor accepts it; for example
            // "FF0000" becomes "#FF0000".
            if (!actionButtonInfo.IconColor.StartsWith("#"))
                actionButtonInfo.IconColor = "#" + actionButtonInfo.IconColor;

            Color buttonColor = isSelected ? Color.ParseColor(actionButtonInfo.IconColor) : Graphics.ControlNormalColor;
            Drawable selectedActionIconDrawable = null;

            button.SetTextColor(buttonColor);
            button.Text = MelvovanApp.IsArabicLocale ? actionButtonInfo.LabelAR : actionButtonInfo.LabelEN;
            // ActionButton_Click finds the model again by matching this tag against ActionButtons.
            button.Tag = actionButtonInfo.Action;
            button.Visibility = ViewStates.Visible;

            // IconCode is matched case-insensitively by upper-casing; unknown codes get the
            // generic workflow icon.
            switch (actionButtonInfo.IconCode.ToUpper())
            {
                case "OKACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_heart_white_24dp);
                    break;
                case "ACCEPTACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_done_white_24dp);
                    break;
                case "REJECTACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_heart_broken_white_24dp);
                    break;
                case "MOREINFOACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_question_answer_white_24dp);
                    break;
                case "REASSIGNACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_forward_white_24dp);
                    break;
                case "CORRECTIONACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_comment_white_24dp);
                    break;
                case "UPDATEACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_update_white_24dp);
                    break;
                case "DELETEACTION":
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.ic_delete_white_24dp);
                    break;
                default:
                    selectedActionIconDrawable = GetDrawable(Resource.Drawable.workflow_local_activities_white);
                    break;
            }

            // The icon is tinted with the same color as the text and placed in the top slot of the
            // relative compound drawables.
            selectedActionIconDrawable = Graphics.SetDrawableTint(selectedActionIconDrawable, buttonColor.ToArgb());
            button.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, selectedActionIconDrawable, null, null);
        }

        /// <summary>
        /// Blanks and removes a button view that has no action assigned.
        /// </summary>
        void ApplyHiddenActionButtonStyle(TextView button)
        {
            button.Text = "";
            button.Visibility = ViewStates.Gone;
            button.Text = "";
        }

        /// <summary>
        /// Resets the dialog before each opening: any previous selection is restyled as unselected,
        /// comments are hidden and cleared, the new responder returns to the placeholder and -1,
        /// and the error line is hidden.
        /// </summary>
        void ShowActionButtons()
        {
            if (notificationActionDialog != null)
            {
                if (selectedActionButton != null)
                {
                    ApplyVisibleActionButtonStyle(selectedActionButtonView, selectedActionButton, false);

                    selectedActionButton = null;
                    selectedActionButtonView = null;
                }
                uiWorkItemNotificationActionComments.Visibility = ViewStates.Gone;
                uiWorkItemNotificationActionComments.Text = "";

                uiWorkItemNotificationNewResponder.Visibility = ViewStates.Gone;
                uiWorkItemSelectNewResponderAvatar.SetImageDrawable(Graphics.DefaultAvatarXSmallAccent);
                uiWorkItemSelectNewResponderName.Text = GetString(Resource.String.briActionSelectNewResponderText);
                uiWorkItemSelectNewResponderName.SetTextColor(new Color(GetColor(Resource.Color.dimColor)));
                newResponder = -1;

                uiWorkItemNotificationActionError.Text = "";
                uiWorkItemNotificationActionError.Visibility = ViewStates.Gone;

                notificationActionDialog.Show();
            }
        }

        /// <summary>
        /// Opens the employee picker fragment for choosing a new responder, passing the
        /// notification id and the selected action code, or an empty string when none is selected.
        /// </summary>
        void ShowEmployeesList()
        {
            FragmentTransaction fragmentTran = FragmentManager.BeginTransaction();
            EmployeesListFragement employeesFragment = new EmployeesListFragement();

            Bundle args = new Bundle();
            args.PutLong("notificationID", notificationInfo.Head.NotificationID);
            args.PutString("action", selectedActionButton != null ? selectedActionButton.Action : "");
            employeesFragment.Arguments = args;

            // On selection the picked user's id becomes newResponder and the responder row shows
            // that employee's avatar and name in the primary color.
            employeesFragment.EmployeeSelected += (s, e) =>
            {
                string target = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(e.SelectedItem.EmployeeNumber, MelvovanApp.CurrentLanguage).Url;

                // The stored value is the user id, not the employee number, and is sent as
                // NewResponderUserID.
                newResponder = e.SelectedItem.UserID;

                Graphics.LoadAvatar(target, uiWorkItemSelectNewResponderAvatar, AvatarSizeConstants.XSmall, (int)Graphics.DefaultAccentColorAlpha);

                uiWorkItemSelectNewResponderName.Text = e.SelectedItem.EmployeeName;
                uiWorkItemSelectNewResponderName.SetTextColor(new Color(GetColor(Resource.Color.colorPrimary)));
            };

            employeesFragment.Show(fragmentTran, "employeesListFragment");
        }

        /// <summary>
        /// Sends the chosen action with comments and responder to the service; a non-blank Result
        /// is shown as an error and the screen stays, otherwise a deletion broadcast is sent and
        /// the activity finishes.
        /// </summary>
        async Task SubmitNotificationAction(string action, string comments, long newResponder)
        {
            var progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.prgSubmitWorkItenActionWaitMessage));

            try
            {
                WorkItemActionRequest actionRequest = new WorkItemActionRequest()
                {
                    NotificationID = notificationInfo.Head.NotificationID,
                    Action = action,
                    NewResponderUserID = newResponder,
                    Comments = comments
                };

                // The id from the intent is passed as the call argument while the request body
                // carries the id from the loaded head.
                GenericResult actionResponse = await MelvovanApp.NotificationManagementService.SubmitWorkItemActionAsync(CachedDataObjects.User?.EmployeeNumber, notificationID, actionRequest, MelvovanApp.CurrentLanguage);

                progress.Dismiss();

                // A blank Result is treated as success.
                if (!String.IsNullOrWhiteSpace(actionResponse.Result))
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.prgTitleError), actionResponse.Result);
                else
                {
                    // The broadcast's action string is the enum member's name, and it carries the
                    // notification id as text plus the current user name.
                    Intent localIntent = new Intent(BroadcastMessageTypes.NotificationDeleted.ToString());
                    localIntent.PutExtra("notificationIDs", notificationInfo.Head.NotificationID.ToString());
                    localIntent.PutExtra("userName", CachedDataObjects.User.UserName);

                    SendBroadcast(localIntent);
                    Finish();
                }
            }
            catch (Exception ex)
            {
                progress.Dismiss();

                MelvovanApp.HandleException(ex, this);
            }
        }
        /// <summary>
        /// Opens SelfServiceActivity to edit and save the request behind this notification, then
        /// finishes this screen.
        /// </summary>
        void UpdateSelfServiceRequest()
        {
            var progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.prgWaitMessage));

            try
            {
                // The request reuses the notification's page code, notification id and transaction
                // id, with Save as the action and attachment processing on.
                var request = new SelfServiceRequest()
                {
                    SelfServiceID = notificationInfo.PageCode,
                    SelfServiceRequestID = "",

                    Action = SelfServiceRequestActionType.Save,

                    NotificationID = notificationInfo.Head.NotificationID,
                    TransactionID = notificationInfo.Head.TransactionID,

                    SyncFieldCode = "",
                    ProcessAttachments = true
                };

                var selfServiceActivity = new Intent(this, typeof(SelfServiceActivity));
                selfServiceActivity.PutExtra("selfServiceRequest", CommonOperations.SerializeObjectJson(request));

                // Employee numbers are compared without case; only when the target differs from
                // the current user is a target employee block added.
                if (notificationInfo.Head.TargetEmployeeNumber.ToUpper() != CachedDataObjects.User?.EmployeeNumber.ToUpper())
                {
                    TargetEmployee targetEmployee = new TargetEmployee();

                    targetEmployee.TargetEmployeeNumber = notificationInfo.Head.TargetEmployee.Number;
                    // The target's name is built from first and family names in the locale's
                    // language.
                    targetEmployee.TargetEmployeeName = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.FirstNameAR + " " + notificationInfo.Head.TargetEmployee.FamilyNameAR : notificationInfo.Head.TargetEmployee.FirstNameEN + " " + notificationInfo.Head.TargetEmployee.FamilyNameEN;
                    targetEmployee.TargetEmployeePosition = MelvovanApp.IsArabicLocale ? notificationInfo.Head.TargetEmployee.PositionShortNameAR : notificationInfo.Head.TargetEmployee.PositionShortNameEN;

                    selfServiceActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployee));
                }

                // The progress dialog is dismissed after the next activity starts and before this
                // one finishes.
                StartActivity(selfServiceActivity);

                progress.Dismiss();

                Finish();
            }
            catch (Exception ex)
            {
                progress.Dismiss();
                MelvovanApp.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Shows a confirmation dialog for escalating a pending request; only OK submits.
        /// </summary>
        void HandleEscalation()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            View title = Helpers.Utils.CreateDialogTitle(this, GetString(Resource.String.prgAssistance), Resource.Drawable.ic_undo_white_24dp);

            LinearLayout controlsLayout = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.EscalateRequestDialog, null, false);
            // The dialog layout's text view is reused to show the escalation prompt.
            controlsLayout.FindViewById<TextView>(Resource.Id.uiWorkItemSelectNewResponderName).Text = GetString(Resource.String.prgNotificationActionEscalate);

            builder.SetCustomTitle(title);
            builder.SetView(controlsLayout);
            builder.SetPositiveButton(GetString(Resource.String.btnOK), (o, e) =>
            {
                // The escalation task is started without being awaited.
                SubmitEscalationRequest();
            });
            builder.SetNegativeButton(GetString(Resource.String.btnCancel), (o, e) =>
            {
            });

            builder.Create().Show();
        }

        /// <summary>
        /// Sends an escalation for the loaded notification and reports the outcome in a dialog; the
        /// activity stays open either way.
        /// </summary>
        async Task SubmitEscalationRequest()
        {
            var progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.NA_prgSubmitEscalation));

            try
            {
                var actionResponse = await MelvovanApp.NotificationManagementService.EscalatePendingRequestsAsync(CachedDataObjects.User?.EmployeeNumber, notificationInfo.Head.NotificationID, MelvovanApp.CurrentLanguage);

                progress.Dismiss();

                // A null response or a blank Result counts as success and shows the done message.
                if (actionResponse != null && !String.IsNullOrWhiteSpace(actionResponse.Result))
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.prgTitleError), actionResponse.Result, Resource.Drawable.ic_error_white_24dp);
                }
                else
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.btnSubmit), GetString(Resource.String.NA_prgSubmitEscalationDone), Resource.Drawable.ic_check_white_24dp);
                }
            }
            catch (Exception ex)
            {
                progress.Dismiss();
                MelvovanApp.HandleException(ex, this);
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The home item finishes the activity instead of navigating through the declared
            // parent.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion
        #region Binding Event Handlers

        /// <summary>
        /// Reacts to app bar scrolling by fading the header and deciding whether the title is shown
        /// in the toolbar.
        /// </summary>
        void uiNotificationDetailsAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            // Alpha falls linearly with scroll: with a range of 300 and an offset of -150, alpha
            // is 0.5.
            uiNotificationDetailsToolbarHeader.Alpha = 1 - Math.Abs((float)e.VerticalOffset) / uiNotificationDetailsAppBar.TotalScrollRange;

            // A frozen bar always counts as collapsed.
            if (IsAppBarFreezed)
                IsToolbarCollapsed = true;
            else if (e.VerticalOffset == 0)
            {
                uiNotificationDetailsToolbarHeader.Visibility = ViewStates.Visible;
                IsToolbarCollapsed = false;
            }
            else if (Math.Abs(e.VerticalOffset) >= uiNotificationDetailsAppBar.TotalScrollRange)
            {
                uiNotificationDetailsToolbarHeader.Visibility = ViewStates.Invisible;
                IsToolbarCollapsed = true;
            }
            else
            {
                uiNotificationDetailsToolbarHeader.Visibility = ViewStates.Visible;

                // Near the top the title switches early: with a range of 300 and a breakpoint of
                // 48, an offset of -260 leaves 40, which is at most 48, so the title shows.
                if ((uiNotificationDetailsAppBar.TotalScrollRange - Math.Abs(e.VerticalOffset)) <= Resources.GetDimension(Resource.Dimension.notification_details_toolbar_title_collapsing_breakpoint))
                    IsToolbarCollapsed = true;
                else
                    IsToolbarCollapsed = false;
            }
        }
        /// <summary>
        /// Toolbar taps open the target employee's short profile once data has loaded.
        /// </summary>
        void UiNotificationDetailsToolbar_Click(object sender, EventArgs e)
        {
            if (notificationInfo != null && notificationInfo.Head != null)
                Helpers.Utils.ShowEmployeeShortProfile(this, notificationInfo.Head.TargetEmployeeNumber);
        }

        /// <summary>
        /// Pending requests escalate; other notifications open the action dialog.
        /// </summary>
        void uiNotificationDetailsAction_Click(object sender, EventArgs e)
        {
            if (pendingRequestItem)
                HandleEscalation();
            else
                ShowActionButtons();
        }

        /// <summary>
        /// Each toggle flips its card body's visibility and sets the chevron to point up when open
        /// and down when closed.
        /// </summary>
        void UiNotificationHeadToggle_Click(object sender, EventArgs e)
        {
            uiNotificationHeadBody.Visibility = uiNotificationHeadBody.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiNotificationHeadToggle.SetImageDrawable(uiNotificationHeadBody.Visibility == ViewStates.Visible ? GetDrawable(Resource.Drawable.ic_chevron_up_grey_24dp) : GetDrawable(Resource.Drawable.ic_chevron_down_grey_24dp));
        }
        void UiNotificationRequestDetailsToggle_Click(object sender, EventArgs e)
        {
            uiNotificationRequestDetailsBody.Visibility = uiNotificationRequestDetailsBody.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiNotificationRequestDetailsToggle.SetImageDrawable(uiNotificationRequestDetailsBody.Visibility == ViewStates.Visible ? GetDrawable(Resource.Drawable.ic_chevron_up_grey_24dp) : GetDrawable(Resource.Drawable.ic_chevron_down_grey_24dp));
        }
        void UiNotificationRequestHistoryToggle_Click(object sender, EventArgs e)
        {
            uiNotificationRequestHistoryBody.Visibility = uiNotificationRequestHistoryBody.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiNotificationRequestHistoryToggle.SetImageDrawable(uiNotificationRequestHistoryBody.Visibility == ViewStates.Visible ? GetDrawable(Resource.Drawable.ic_chevron_up_grey_24dp) : GetDrawable(Resource.Drawable.ic_chevron_down_grey_24dp));
        }

        /// <summary>
        /// Caches the attachment title view in the holder under a key, so binding does not look it
        /// up again.
        /// </summary>
        void NotificationRequestDetailsAttachmentsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("attachmentTitle", itemView.FindViewById<TextView>(Resource.Id.uiAttachmentTitle));
        }

        /// <summary>
        /// Binding writes the attachment's title into the cached view.
        /// </summary>
        void NotificationRequestDetailsAttachmentsAdaptor_BindingRecyclerViewHolder(object sender, Attachment dataItem, RecyclerViewHolder viewHolder)
        {
            ((TextView)viewHolder.ReferencedViews["attachmentTitle"]).Text = dataItem.Title;
        }

        /// <summary>
        /// Starts a background download of the tapped attachment and shows a toast saying so.
        /// </summary>
        void NotificationRequestDetailsAttachmentsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // AdapterPosition indexes Attachments directly because the adapter was built over that
            // same list.
            Attachment attachment = notificationInfo.Attachments[viewHolder.AdapterPosition];

            // The endpoint combines the user, the notification's page code and the attachment's
            // media id.
            var endpoint = MelvovanApp.SelfServiceManagementService.GetAttachmentEndpoint(CachedDataObjects.User?.EmployeeNumber, notificationInfo.PageCode, attachment.MediaID, "", -1, MelvovanApp.CurrentLanguage);
            Helpers.Utils.DownloadFile(this, endpoint, attachment.FileName, attachment.Title, attachment.Description);
            MelvovanApp.ShowMessage(this, AlertDisplayMode.Toast, "", GetString(Resource.String.prgFileDownloadInBackgroundMessage));
        }

        /// <summary>
        /// Maps the tapped avatar's tag back to the history entry by re-sorting the history by
        /// Sequence, the same order used when the tags were assigned.
        /// </summary>
        void UiH_FROM_USER_AVATAR_Click(object sender, EventArgs e)
        {
            int i = Int32.Parse(((sender as ImageView).Tag).ToString());
            var historyItem = notificationInfo.History.OrderBy(h => h.Sequence).ToList()[i];
            Helpers.Utils.ShowEmployeeShortProfile(this, historyItem.FromUserEmployeeNumber);
        }

        /// <summary>
        /// Selects an action: the previous button is restyled as unselected, the new one as
        /// selected, the comment box appears, and the new responder row shows only for actions that
        /// need one.
        /// </summary>
        void ActionButton_Click(object sender, EventArgs e)
        {
            TextView button = (TextView)sender;
            // The model is found by matching the button's tag against each Action code.
            NotificationButton buttonInfo = notificationInfo.ActionButtons.Find(b => b.Action == ((button).Tag.ToString()));

            // Tapping the already selected button changes nothing.
            if (selectedActionButton != buttonInfo)
            {
                if (selectedActionButtonView != null)
                    ApplyVisibleActionButtonStyle(selectedActionButtonView, selectedActionButton, false);

                selectedActionButton = buttonInfo;
                selectedActionButtonView = button;

                ApplyVisibleActionButtonStyle(selectedActionButtonView, selectedActionButton, true);

                uiWorkItemNotificationActionComments.Visibility = ViewStates.Visible;

                // Actions that do not need a new responder also clear any earlier pick, so a stale
                // responder is never submitted.
                if (buttonInfo.NewResponder)
                    uiWorkItemNotificationNewResponder.Visibility = ViewStates.Visible;
                else
                {
                    uiWorkItemNotificationNewResponder.Visibility = ViewStates.Gone;

                    uiWorkItemSelectNewResponderAvatar.SetImageDrawable(Graphics.DefaultAvatarXSmallAccent);
                    uiWorkItemSelectNewResponderName.Text = GetString(Resource.String.briActionSelectNewResponderText);
                    uiWorkItemSelectNewResponderName.SetTextColor(new Color(GetColor(Resource.Color.dimColor)));
                    newResponder = -1;
                }
            }
        }

        /// <summary>
        /// Both the responder avatar and the name open the employee picker.
        /// </summary>
        void UiWorkItemSelectNewResponder_Click(object sender, EventArgs e)
        {
            ShowEmployeesList();
        }

        /// <summary>
        /// Detaching on dismiss keeps a reopened dialog from running the Submit handler twice.
        /// </summary>
        void NotificationActionDialog_DismissEvent(object sender, EventArgs e)
        {
            notificationActionDialog.GetButton((int)DialogButtonType.Positive).Click -= NotificationActionDialogPositiveButton_Click;
        }

        /// <summary>
        /// The positive button exists only after the dialog is shown, so its handler is attached
        /// here.
        /// </summary>
        void NotificationActionDialog_ShowEvent(object sender, EventArgs e)
        {
            notificationActionDialog.GetButton((int)DialogButtonType.Positive).Click += NotificationActionDialogPositiveButton_Click;
            HorizontalScrollView uiWorkItemNotificationActionsButtonsScrollView = notificationActionDialog.FindViewById<HorizontalScrollView>(Resource.Id.uiWorkItemNotificationActionsButtonsScrollView);

            // Under the Arabic locale the action buttons strip is scrolled to its right edge after
            // layout.
            if (MelvovanApp.IsArabicLocale)
            {
                uiWorkItemNotificationActionsButtonsScrollView.Post(new CustomRunnable(() =>
                {
                    uiWorkItemNotificationActionsButtonsScrollView.FullScroll(FocusSearchDirection.Right);
                }));
            }
        }

        /// <summary>
        /// Validates the dialog before submitting: an action must be chosen, and an action that
        /// needs a new responder requires one; the error line shows the message or hides when there
        /// is none.
        /// </summary>
        void NotificationActionDialogPositiveButton_Click(object sender, EventArgs e)
        {
            string validationMessage = "";
            if (selectedActionButton == null)
                validationMessage = GetString(Resource.String.prgSelectWorkItemActionMsg);
            else if (selectedActionButton.NewResponder && newResponder == -1)
            {
                string buttonLable = MelvovanApp.IsArabicLocale ? selectedActionButton.LabelAR : selectedActionButton.LabelEN;
                // The message template receives the action's localized label, for example a
                // reassign button with no responder chosen.
                validationMessage = String.Format(GetString(Resource.String.prgSelectNewResponderMsg), buttonLable);
            }

            uiWorkItemNotificationActionError.Text = validationMessage;
            uiWorkItemNotificationActionError.Visibility = String.IsNullOrWhiteSpace(uiWorkItemNotificationActionError.Text) ? ViewStates.Gone : ViewStates.Visible;

            // Both success paths dismiss the dialog themselves, because the handler replaces the
            // dialog's own click handling.
            if (String.IsNullOrEmpty(validationMessage))
            {
                // Actions marked to be submitted again open the self-service editor instead of
                // calling the service.
                if (!selectedActionButton.SubmitAgain)
                {
                    notificationActionDialog.Dismiss();
                    SubmitNotificationAction(selectedActionButton.Action, uiWorkItemNotificationActionComments.Text, newResponder);
                }
                else
                {
                    notificationActionDialog.Dismiss();
                    UpdateSelfServiceRequest();
                }
            }
        }

        /// <summary>
        /// A child activity that returns Ok makes this screen return Ok to its caller and finish;
        /// other results are ignored.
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
