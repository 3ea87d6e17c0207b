/*
 * Loads an employee's work items from a URL passed in the fragment arguments, shows them in a
 * RecyclerView, and lets the user switch into a multi-selection mode to apply one action to many
 * items at once. LoadData fetches, sorts and wraps the server items into WorkItemExtended objects
 * held in the workItems list, and the adapter binds rows from that same list, so list indexes and
 * adapter positions must stay in step. A broadcast receiver registered in OnCreate keeps the list
 * current as items are added, closed or resynced. Mass actions go through validation, one comments
 * field per chosen action, confirmation and submission, then a broadcast of the closed IDs that
 * this fragment's own receiver uses to remove rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Hardware.Display;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;

namespace Melvovan.Droid.Fragments
{
    public class EmployeeWorkItemsFragement : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares the one lock object; it serialises the
        /// handling of broadcast messages in WorkItemsMessageReciever_MessageReceived across
        /// instances.
        /// </summary>
        private static Object locker = new object();
        private SwipeRefreshLayout uiEmployeeWorkItemsSwipeRefresh;
        /// <summary>
        /// Backing list for the adapter. Handlers index it with adapter positions, so every insert
        /// or removal here is followed by the matching Notify call on the adapter. Null until a
        /// load succeeds, and reset to null at the start of each load.
        /// </summary>
        private List<WorkItemExtended> workItems;
        private RecyclerView uiWorkItemsList;
        private RecyclerViewAdaptor<WorkItemExtended> workItemsAdaptor;
        /// <summary>
        /// Changed only through WorkItemsMultiSelectionMode, so that leaving the mode clears every
        /// selection and raises MuliSelectionStateChanged.
        /// </summary>
        private bool workItemsMultiSelectionMode;
        /// <summary>
        /// Built once in PrepareLayout and reused for every selected row, so binding does not
        /// create a new drawable per row.
        /// </summary>
        private Drawable selectionMark;
        /// <summary>
        /// True while LoadData runs. Item clicks, long clicks, avatar clicks and all broadcast
        /// messages are ignored while it is set.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// True only while a row is being bound; ActionButton_Click does nothing while it is set.
        /// </summary>
        private bool isBinding;
        /// <summary>
        /// Registered on the host Activity in OnCreate and unregistered in OnDestroy.
        /// </summary>
        private GenericBroadcastReciever workItemsMessageReciever;

        /// <summary>
        /// Raised at the end of every LoadData, whether it succeeded or failed, and after each
        /// single insert or removal driven by a broadcast, so listeners can re-read WorkItemsCount.
        /// </summary>
        public event EventHandler WorkItemsLoaded;
        /// <summary>
        /// Carries the new mode; raised only when the property value actually changes.
        /// </summary>
        public event EventHandler<bool> MuliSelectionStateChanged;
        /// <summary>
        /// Carries SelectedItemsCount as it stands after the change.
        /// </summary>
        public event EventHandler<int> SelectedItemsChanged;

        public int WorkItemsCount
        {
            get
            {
                if (workItems == null || workItems.Count <= 0)
                    return 0;
                else
                    return workItems.Count;
            }
        }

        /// <summary>
        /// The setter acts only on a real change; assigning the current value raises no event and
        /// leaves selections untouched.
        /// </summary>
        public bool WorkItemsMultiSelectionMode
        {
            get { return workItemsMultiSelectionMode; }
            set
            {
                if (workItemsMultiSelectionMode != value)
                {
                    workItemsMultiSelectionMode = value;
                    ToggleWorkItemsMultiSelectionMode();
                }
            }
        }

        /// <summary>
        /// Recounted on every read by scanning the whole list, so each read costs one pass over
        /// workItems.
        /// </summary>
        public int SelectedItemsCount
        {
            get
            {
                if (workItems != null)
                    return workItems.Where(w => w.IsWorkItemSelected).Count();
                else
                    return 0;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The action strings are enum names produced by ToString, so a sender must build its
            // Intent the same way, as SubmitWorkListMassActions does for WorkItemClosed.
            IntentFilter filter = new IntentFilter(BroadcastMessageTypes.WorkItemAdded.ToString());
            filter.AddAction(BroadcastMessageTypes.WorkItemClosed.ToString());
            filter.AddAction(BroadcastMessageTypes.WorkItemsSync.ToString());

            workItemsMessageReciever = new GenericBroadcastReciever();
            workItemsMessageReciever.MessageReceived += WorkItemsMessageReciever_MessageReceived;
            // Registered on the Activity rather than the fragment's context, so OnDestroy must
            // unregister through the same Activity.
            Activity.RegisterReceiver(workItemsMessageReciever, filter);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.fragment_employee_work_items, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout must run first: LoadData posts to the SwipeRefreshLayout that
            // PrepareLayout looks up.
            PrepareLayout();
            // Not awaited; OnViewCreated returns at the first await inside LoadData, and the rest
            // of the load continues on the UI context.
            LoadData();
        }

        /// <summary>
        /// Flow: mark loading, show the spinner, fetch into workItems, then push the list to the
        /// adapter. Any exception is reported as a dialog. The finally block hides the spinner,
        /// clears isLoading and raises WorkItemsLoaded whether the load worked or not.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                this.isLoading = true;

                // Posted to the view's message queue, so the spinner change runs on the UI thread
                // after the current message finishes rather than inside it.
                this.uiEmployeeWorkItemsSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                await LoadEmployeeWorkItems();
                // Runs only when the fetch did not throw; after an exception the adapter keeps
                // whatever list it had.
                ShowEmployeeWorkItems();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, Context, AlertDisplayMode.Dialog, null);
            }
            finally
            {
                // Hidden in finally so a failed fetch does not leave the refresh spinner running.
                this.uiEmployeeWorkItemsSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                this.isLoading = false;
                WorkItemsLoaded?.Invoke(this, new EventArgs());
            }
        }

        public override void OnDestroy()
        {
            // base.OnDestroy runs first; the receiver is then detached from the handler before it
            // is unregistered.
            base.OnDestroy();

            if (workItemsMessageReciever != null)
            {
                workItemsMessageReciever.MessageReceived -= WorkItemsMessageReciever_MessageReceived;
                Activity.UnregisterReceiver(workItemsMessageReciever);
            }
        }

        #region Initialization Methods

        /// <summary>
        /// Needs the fragment's View, so it can only run after OnCreateView has returned.
        /// </summary>
        private void PrepareLayout()
        {
            uiEmployeeWorkItemsSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeWorkItemsSwipeRefresh);
            uiWorkItemsList = View.FindViewById<RecyclerView>(Resource.Id.uiWorkItemsList);

            // The check-mark shown on a selected row's avatar: the ic_done drawable tinted with
            // the accent colour and accent text colour.
            selectionMark = Graphics.CreateMark(Context, Context.GetDrawable(Resource.Drawable.ic_done), TintOption.AccentColor, 0, TintOption.AccentTextColor, 0);

            // A pull-to-refresh gesture triggers a full reload through LoadData.
            uiEmployeeWorkItemsSwipeRefresh.Refresh += UiEmployeeWorkItemsSwipeRefresh_Refresh;
        }

        #endregion

        #region Loading Data Methods

        private void ShowLoadingProgress()
        {
            this.uiEmployeeWorkItemsSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            this.uiEmployeeWorkItemsSwipeRefresh.Refreshing = false;
        }

        private async Task LoadEmployeeWorkItems()
        {
            // Leaving multi-selection first clears selections on the list about to be replaced;
            // this runs before workItems is set to null, because ClearItemSelection walks
            // workItems.
            WorkItemsMultiSelectionMode = false;
            // Key "employeeWorkItems" in the fragment arguments; when it is missing or blank,
            // workItems stays null and the list view loses its adapter.
            string employeeWorkItemsUrl = Arguments.GetString("employeeWorkItems");
            workItems = null;

            if (!string.IsNullOrWhiteSpace(employeeWorkItemsUrl))
            {
                // The language code is "AR" for an Arabic locale and "EN" for any other, sent with
                // the device ID.
                var employeeWorkItems = await EmployeeDataService.GetEmployeeWorkItemsAsync(employeeWorkItemsUrl, MelvovanApp.IsArabicLocale ? "AR" : "EN", Utils.GetDeviceID(Context));
                // Newest first by BEGIN_DATE. BEGIN_DATE is a string, so the order comes from
                // string comparison and matches date order only when the date text sorts that way.
                // Each item starts with fresh UI state: not selected, no chosen button,
                // NewResponder -1 meaning none, and empty comments and error. The same mapping is
                // built in the WorkItemAdded broadcast handler, so a new field must be added in
                // both places.
                workItems = employeeWorkItems.OrderByDescending(w => w.BEGIN_DATE).Select(w => new WorkItemExtended
                {
                    NOTIFICATION_ID = w.NOTIFICATION_ID,
                    FROM_USER = w.FROM_USER,
                    SUBJECT = w.SUBJECT,
                    BEGIN_DATE = w.BEGIN_DATE,
                    DUE_DATE = w.DUE_DATE,
                    MESSAGE_TYPE = w.MESSAGE_TYPE,
                    NOTIFICATION_TYPE = w.NOTIFICATION_TYPE,
                    NotificationButtons = w.ActionButtons.Select(b => new NotificationButtonExtended
                    {
                        SEQ = b.SEQ,
                        ACTION = b.ACTION,
                        AR_LABEL = b.AR_LABEL,
                        US_LABEL = b.US_LABEL,
                        ICON_CODE = b.ICON_CODE,
                        ICON_COLOR = b.ICON_COLOR,
                        AVAILABILITY = b.AVAILABILITY,
                        MASS_AVAILABILITY = b.MASS_AVAILABILITY,
                        NEW_RESPONDER = b.NEW_RESPONDER,
                        SUBMIT_AGAIN = b.SUBMIT_AGAIN,
                        apiLinks = b.apiLinks,
                        CurrentColor = ""
                    }).ToList(),
                    IsWorkItemSelected = false,
                    SelectedNotificationButton = null,
                    NewResponder = -1,
                    NewResponderName = "",
                    NewResponderAvatarUrl = "",
                    Comments = "",
                    Error = "",
                    apiLinks = w.apiLinks
                }).ToList();
            }
        }

        /// <summary>
        /// The adapter is created on the first non-null load; later loads reuse it by swapping
        /// ItemsDataSource and notifying a full data change, so the adapter events stay subscribed
        /// once.
        /// </summary>
        private void ShowEmployeeWorkItems()
        {
            if (workItems == null)
            {
                this.uiWorkItemsList.SetAdapter(null);
            }
            else
            {
                // Prepare workitems list
                if (workItemsAdaptor == null)
                {
                    // Keeps a layout manager already set on the RecyclerView and adds a vertical
                    // LinearLayoutManager only when none exists.
                    if (this.uiWorkItemsList.GetLayoutManager() == null)
                    {
                        LinearLayoutManager layoutManager = new LinearLayoutManager(this.Context);
                        this.uiWorkItemsList.SetLayoutManager(layoutManager);
                    }

                    workItemsAdaptor = new RecyclerViewAdaptor<WorkItemExtended>(workItems, Resource.Layout.inflater_work_item);
                    // The four adapter events are wired here once, because this branch runs only
                    // while workItemsAdaptor is still null.
                    workItemsAdaptor.CreatingRecyclerViewHolder += WorkItemsAdaptor_CreatingRecyclerViewHolder;
                    workItemsAdaptor.BindingRecyclerViewHolder += WorkItemsAdaptor_BindingRecyclerViewHolder;
                    workItemsAdaptor.ItemClick += WorkItemsAdaptor_ItemClick;
                    workItemsAdaptor.ItemLongClick += WorkItemsAdaptor_ItemLongClick;

                    this.uiWorkItemsList.SetAdapter(workItemsAdaptor);
                }
                else
                {
                    // Points the existing adapter at the freshly built list; NotifyDataSetChanged
                    // rebinds every visible row.
                    workItemsAdaptor.ItemsDataSource = workItems;
                    workItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Fills the part of a row that shows in every mode: avatar, type icon, sender, subject,
        /// date and time. The avatar's Tag holds the view holder so SenderAvatar_Click can find the
        /// row's current position.
        /// </summary>
        private void BindBasicWorkItemData(WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            ImageViewAsync uiWorkItemSenderAvatar = (ImageViewAsync)viewHolder.ReferencedViews["senderAvatar"];
            ImageViewAsync uiWorkItemTypeIcon = (ImageViewAsync)viewHolder.ReferencedViews["workItemTypeIcon"];
            TextView uiWorkItemSender = (TextView)viewHolder.ReferencedViews["senderName"];
            TextView uiWorkItemDate = (TextView)viewHolder.ReferencedViews["date"];
            TextView uiWorkItemSubject = (TextView)viewHolder.ReferencedViews["subject"];
            TextView uiWorkItemTime = (TextView)viewHolder.ReferencedViews["time"];
            string senderAvatarUrl = "";

            // work item data
            uiWorkItemSenderAvatar.Tag = viewHolder;
            // Reset before the avatar load so a recycled row starts from the default image instead
            // of the previous row's sender.
            uiWorkItemSenderAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
            // The type icon is chosen by Graphics.GetNotificationTypeIcon from the item's
            // NOTIFICATION_TYPE.
            uiWorkItemTypeIcon.SetImageDrawable(Graphics.GetNotificationTypeIcon(Activity, dataItem.NOTIFICATION_TYPE));

            uiWorkItemSender.Text = dataItem.FROM_USER;
            uiWorkItemSubject.Text = dataItem.SUBJECT;
            if (!string.IsNullOrEmpty(dataItem.BEGIN_DATE))
            {
                string dateFormat = CachedDataObjects.LoginInfo.DefaultDateFormat;
                // Formatting happens only when BEGIN_DATE is non-empty and Common.ParseDate
                // returns a value.
                DateTime? beginDate = Common.ParseDate(dataItem.BEGIN_DATE);

                if (beginDate != null)
                {
                    // The date follows the logged-in user's default format and Hijri setting.
                    uiWorkItemDate.Text = Common.GetDateString(beginDate.Value, dateFormat, CachedDataObjects.LoginInfo.IsHijriCalendar);
                    // The time is in 12-hour form, so 14:05 is shown as 02:05 PM.
                    uiWorkItemTime.Text = Common.GetDateString(beginDate.Value, "hh:mm tt");
                }
            }

            // Sender image
            senderAvatarUrl = "";
            if (dataItem != null && dataItem.apiLinks != null)
            {
                // The avatar URL comes from the item's "employeeAvatar" link; it stays an empty
                // string when the item has no links.
                senderAvatarUrl = Common.GetLinkUrl(dataItem.apiLinks, "employeeAvatar");
            }
            Graphics.LoadAvatar(senderAvatarUrl, uiWorkItemSenderAvatar, AvatarSizeConstants.Small);
        }

        /// <summary>
        /// Shows the action panel only when multi-selection is on and this row is selected; every
        /// other row gets its check-mark cleared and its panel hidden. Holders are recycled, so
        /// both branches must set every view they touch.
        /// </summary>
        private void BindExtendedWorkItemData(WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            HorizontalScrollView uiWorkItemNotificationActionsButtonsScrollView = (HorizontalScrollView)viewHolder.ReferencedViews["actionButtonsScroll"];
            RelativeLayout uiWorkItemNotificationActionsLayout = (RelativeLayout)viewHolder.ReferencedViews["actionButtonsLayout"];
            EditText uiWorkItemNotificationComments = (EditText)viewHolder.ReferencedViews["comments"];
            LinearLayout uiWorkItemNotificationNewResponder = (LinearLayout)viewHolder.ReferencedViews["newResponder"];
            ImageViewAsync uiWorkItemSenderAvatarSelectionMark = (ImageViewAsync)viewHolder.ReferencedViews["senderAvatarSelectionMark"];
            LinearLayout uiWorkItemNotificationActions = (LinearLayout)viewHolder.ReferencedViews["actionsButtons"];
            ImageViewAsync uiWorkItemNotificationNewResponderAvatar = (ImageViewAsync)viewHolder.ReferencedViews["newResponderAvatar"];
            TextView uiWorkItemNotificationNewResponderName = (TextView)viewHolder.ReferencedViews["newResponderName"];
            TextView uiWorkItemNotificationActionError = (TextView)viewHolder.ReferencedViews["actionError"];

            //Action data
            uiWorkItemNotificationComments.Tag = viewHolder;
            // The comments box, the new-responder avatar and the new-responder name all carry the
            // holder in Tag, so Comments_TextChanged and NewResponder_Click can find this row's
            // item.
            uiWorkItemNotificationNewResponderAvatar.Tag = viewHolder;
            uiWorkItemNotificationNewResponderName.Tag = viewHolder;

            if (WorkItemsMultiSelectionMode && dataItem.IsWorkItemSelected)
            {
                uiWorkItemSenderAvatarSelectionMark.SetImageDrawable(selectionMark);

                // Buttons are bound before the visibility checks below, which depend on
                // SelectedNotificationButton.
                BindWorkItemNotificationButtons(uiWorkItemNotificationActionsLayout, dataItem, viewHolder);

                // The comments box appears only after one of the row's action buttons has been
                // chosen.
                uiWorkItemNotificationComments.Visibility = dataItem.SelectedNotificationButton != null ? ViewStates.Visible : ViewStates.Gone;
                // Assigning Text raises TextChanged, so Comments_TextChanged runs during binding
                // and writes this same text back to the item at the holder's adapter position.
                uiWorkItemNotificationComments.Text = dataItem.Comments;

                // The new-responder picker appears only when the chosen button has NEW_RESPONDER
                // set.
                uiWorkItemNotificationNewResponder.Visibility = dataItem.SelectedNotificationButton != null && dataItem.SelectedNotificationButton.NEW_RESPONDER ? ViewStates.Visible : ViewStates.Gone;
                // NewResponder -1 means no responder has been picked yet; the else branch shows a
                // "select" prompt in link colour with the default avatar.
                if (dataItem.NewResponder != -1)
                {
                    uiWorkItemNotificationNewResponderName.Text = dataItem.NewResponderName;
                    uiWorkItemNotificationNewResponderName.SetTextColor(new Color(Activity.GetColor(Resource.Color.text_highlight)));

                    Graphics.LoadAvatar(dataItem.NewResponderAvatarUrl, uiWorkItemNotificationNewResponderAvatar, AvatarSizeConstants.XSmall);
                }
                else
                {
                    uiWorkItemNotificationNewResponderName.Text = GetString(Resource.String.wcType_00_Select);
                    uiWorkItemNotificationNewResponderName.SetTextColor(new Color(Activity.GetColor(Resource.Color.text_link)));
                    uiWorkItemNotificationNewResponderAvatar.SetImageDrawable(Graphics.DefaultAvatarXSmallAccent);
                }

                // Error is filled in by ValidateWorkListMassActions; blank or whitespace text
                // hides the error line.
                uiWorkItemNotificationActionError.Visibility = !string.IsNullOrWhiteSpace(dataItem.Error) ? ViewStates.Visible : ViewStates.Gone;
                uiWorkItemNotificationActionError.Text = dataItem.Error;

                uiWorkItemNotificationActionsLayout.Visibility = ViewStates.Visible;


                if (MelvovanApp.IsArabicLocale)
                {
                    // Show actions buttons horizontal scroll (we need special handling for arabic here)
                    uiWorkItemNotificationActionsButtonsScrollView.Post(new CustomRunnable(() => uiWorkItemNotificationActionsButtonsScrollView.FullScroll(FocusSearchDirection.Right)));
                }
            }
            else
            {
                // Clearing the mark matters because this holder may have been used for a selected
                // row before.
                uiWorkItemSenderAvatarSelectionMark.SetImageDrawable(null);
                uiWorkItemNotificationActionsLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Action buttons are sorted by SEQ, and only those with MASS_AVAILABILITY true and a
        /// non-empty ACTION are shown. The i-th shown action is styled into child i of the buttons
        /// container, and every later child is hidden. For example, three mass actions style
        /// children 0, 1 and 2, and the second loop hides children 3 onward.
        /// </summary>
        private void BindWorkItemNotificationButtons(RelativeLayout uiWorkItemNotificationActionsLayout, WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            // These views are looked up by id inside the actions layout rather than taken from
            // ReferencedViews.
            LinearLayout uiWorkItemNotificationActions = uiWorkItemNotificationActionsLayout.FindViewById<LinearLayout>(Resource.Id.actionsButtons);
            TextView uiWorkItemMassActionsDivider = uiWorkItemNotificationActionsLayout.FindViewById<TextView>(Resource.Id.actionsDivider);
            EditText uiWorkItemNotificationComments = uiWorkItemNotificationActionsLayout.FindViewById<EditText>(Resource.Id.comments);

            // Binding notification buttons
            List<NotificationButtonExtended> actionButtonsInfo = dataItem.NotificationButtons ?? null;
            // Sorting produces a new list, so the item's own NotificationButtons keep their order.
            if (dataItem.NotificationButtons != null)
                actionButtonsInfo = dataItem.NotificationButtons.OrderBy(b => b.SEQ).ToList();

            // Starts at -1 so the first increment gives child index 0; if nothing is shown, the
            // hide loop starts at 0 and hides every child.
            int visibleButtonsCount = -1;
            if (actionButtonsInfo != null)
            {
                // Reset comments hint
                NotificationButtonExtended customButton = actionButtonsInfo.Where(b => string.IsNullOrWhiteSpace(b.ACTION)).FirstOrDefault();
                // A button with a blank ACTION is not shown as a button; its localized label
                // serves as the comments hint. Without such a button, the default "mail_comments"
                // string is used.
                uiWorkItemNotificationComments.Hint = customButton != null ? (MelvovanApp.IsArabicLocale ? customButton.AR_LABEL : customButton.US_LABEL) : Activity.GetString(Resource.String.mail_comments);


                // Notification buttons
                List<NotificationButtonExtended> massActionsInfo = actionButtonsInfo.Where(b => b.MASS_AVAILABILITY == true && !string.IsNullOrEmpty(b.ACTION)).ToList();
                // The divider is visible only when the item has no mass actions at all.
                uiWorkItemMassActionsDivider.Visibility = massActionsInfo.Count() > 0 ? ViewStates.Gone : ViewStates.Visible;

                foreach (NotificationButtonExtended actionButtonInfo in massActionsInfo)
                {
                    visibleButtonsCount++;

                    TextView actionButton = (TextView)uiWorkItemNotificationActions.GetChildAt(visibleButtonsCount);
                    // A button counts as selected when its ACTION string equals the chosen
                    // button's ACTION, rather than when it is the same object.
                    bool isSelected = dataItem.SelectedNotificationButton != null && dataItem.SelectedNotificationButton.ACTION == actionButtonInfo.ACTION;

                    ApplyVisibleActionButtonStyle(actionButton, viewHolder, actionButtonInfo, isSelected);
                }


                // Hides leftover children so a recycled row does not keep buttons from the item it
                // showed before.
                for (int i = visibleButtonsCount + 1; i < uiWorkItemNotificationActions.ChildCount; i++)
                {
                    TextView actionButton = (TextView)uiWorkItemNotificationActions.GetChildAt(i);
                    // Hidden buttons also lose their Tag, so a stale button carries no action.
                    ApplyHiddenActionButtonStyle(actionButton);
                }
            }
        }

        /// <summary>
        /// Styles one shown button. It prefixes ICON_COLOR with '#' when needed ("FF0000" becomes
        /// "#FF0000"), and that change is written back to the shared button info, so later binds
        /// skip it. Only a selected button uses its own colour; the others use
        /// Graphics.ControlNormalColor. The Tag pairs the holder with the button info for
        /// ActionButton_Click.
        /// </summary>
        private void ApplyVisibleActionButtonStyle(TextView button, RecyclerViewHolder viewHolder, NotificationButtonExtended actionButtonInfo, bool isSelected)
        {
            if (!actionButtonInfo.ICON_COLOR.StartsWith("#"))
                actionButtonInfo.ICON_COLOR = "#" + actionButtonInfo.ICON_COLOR;

            Color color = isSelected ? Color.ParseColor(actionButtonInfo.ICON_COLOR) : Graphics.ControlNormalColor;
            Drawable icon = null;

            button.SetTextColor(color);
            button.Text = MelvovanApp.IsArabicLocale ? actionButtonInfo.AR_LABEL : actionButtonInfo.US_LABEL;
            button.Tag = new NotificationActionButtonTag(viewHolder, actionButtonInfo);
            button.Visibility = ViewStates.Visible;

            // display button icon
            switch (actionButtonInfo.ICON_CODE.ToUpper())
            {
                case "OKACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_ok);
                    break;
                case "ACCEPTACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_done);
                    break;
                case "REJECTACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_error);
                    break;
                case "MOREINFOACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_request_info);
                    break;
                case "REASSIGNACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_share);
                    break;
                case "CORRECTIONACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_correction);
                    break;
                case "UPDATEACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_update);
                    break;
                case "DELETEACTION":
                    icon = Context.GetDrawable(Resource.Drawable.ic_delete);
                    break;

                default:
                    icon = Context.GetDrawable(Resource.Drawable.ic_generic_notification);
                    break;
            }
            // The icon is tinted to the same colour as the text and set as the top relative
            // compound drawable, so it sits above the label in both LTR and RTL layouts.
            icon = Graphics.SetDrawableTint(icon, TintOption.Custom, color.ToArgb());
            button.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, icon, null, null);
        }

        /// <summary>
        /// Empties the text, hides the button and drops its Tag so it carries no action from a
        /// previous bind.
        /// </summary>
        private void ApplyHiddenActionButtonStyle(TextView button)
        {
            button.Text = "";
            button.Visibility = ViewStates.Gone;
            button.Tag = null;
        }

        #endregion

        #region Mass Action handlers

        /// <summary>
        /// Leaving the mode clears every selection first; entering it selects nothing, because
        /// ItemLongClick adds the pressed item right after switching the mode on.
        /// </summary>
        private void ToggleWorkItemsMultiSelectionMode()
        {
            if (!WorkItemsMultiSelectionMode)
            {
                ClearItemSelection();
            }

            MuliSelectionStateChanged?.Invoke(this, WorkItemsMultiSelectionMode);
        }

        /// <summary>
        /// The position indexes both workItems and the adapter; NotifyItemChanged rebinds the row
        /// so its check-mark and action panel appear.
        /// </summary>
        private void AddItemSelection(int position)
        {
            workItems[position].IsWorkItemSelected = true;
            workItemsAdaptor.NotifyItemChanged(position);
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }

        /// <summary>
        /// Same as AddItemSelection in reverse; the rebind hides the row's action panel.
        /// </summary>
        private void RemoveItemSelection(int position)
        {
            workItems[position].IsWorkItemSelected = false;
            workItemsAdaptor.NotifyItemChanged(position);
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }

        /// <summary>
        /// Iterates a ToList snapshot of the selected items and rebinds each by its IndexOf
        /// position, then raises SelectedItemsChanged once (the count is 0 by then). It relies on
        /// workItems and workItemsAdaptor both being set.
        /// </summary>
        private void ClearItemSelection()
        {
            foreach (WorkItemExtended wi in workItems.Where(w => w.IsWorkItemSelected).ToList())
            {
                wi.IsWorkItemSelected = false;
                workItemsAdaptor.NotifyItemChanged(workItems.IndexOf(wi));
            }
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }
        
        /// <summary>
        /// The sender is the responder avatar or the responder name, both children of the
        /// newResponder layout and both tagged with the row's holder. The dialog opens only when
        /// the login info has an "employeesList" link; otherwise the click does nothing.
        /// </summary>
        private void ShowEmployeesList(View sender)
        {
            LinearLayout uiWorkItemNotificationNewResponder = (LinearLayout)sender.Parent;
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)sender.Tag;
            string employeesListUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeesList");
            // The item is captured when the dialog opens, so the picked responder is written to
            // this object even if rows shift before the choice is made.
            WorkItemExtended workItem = workItems[viewHolder.AdapterPosition];

            if (employeesListUrl != null)
            {
                // Prepare the dialog
                FragmentTransaction transaction = Activity.FragmentManager.BeginTransaction();
                EmployeesListFragement dialog = new EmployeesListFragement();

                Bundle args = new Bundle();
                args.PutLong("notificationID", workItem.NOTIFICATION_ID);
                // Passes the chosen button's ACTION, or an empty string when no button is chosen.
                args.PutString("action", workItem.SelectedNotificationButton != null ? workItem.SelectedNotificationButton.ACTION : "");
                args.PutString("language", MelvovanApp.IsArabicLocale ? "AR" : "EN");
                args.PutString("employeesListUrl", employeesListUrl);
                dialog.Arguments = args;

                dialog.EmployeeSelected += (object s, DialogListEventArgs<EmployeeList> e) =>
                {
                    TextView uiWorkItemNotificationNewResponderName = uiWorkItemNotificationNewResponder.FindViewById<TextView>(Resource.Id.newResponderName);
                    string newResponderAvatarUrl = Common.GetLinkUrl(e.SelectedItem.apiLinks, "employeeAvatar");

                    // Stored on the item rather than on the views; the NotifyItemChanged rebind
                    // below draws the name and avatar through BindExtendedWorkItemData.
                    workItem.NewResponder = e.SelectedItem.USER_ID;
                    workItem.NewResponderName = e.SelectedItem.EMP_NAME;
                    workItem.NewResponderAvatarUrl = newResponderAvatarUrl;

                    // Uses the holder's position at the moment of selection, which can differ from
                    // the position the dialog was opened for.
                    workItemsAdaptor.NotifyItemChanged(viewHolder.AdapterPosition);
                };

                // Show the Dialog
                dialog.Show(transaction, "employeesListFragment");
            }
        }

        /// <summary>
        /// Checks at two levels. If nothing is selected, or no selected item has a chosen button,
        /// one dialog is shown and no per-item errors are set. Otherwise each item gets its Error
        /// set or cleared and its row is rebound. Example: A has a button, B has a NEW_RESPONDER
        /// button with NewResponder -1, C has no button; A is cleared, B and C get errors, and the
        /// result is false.
        /// </summary>
        private bool ValidateWorkListMassActions(List<WorkItemExtended> selectedWorkItems)
        {
            // Validate selected items
            bool errorFound = false;

            // The second clause covers selections where not one item has a chosen button.
            if (selectedWorkItems.Count == 0 || (selectedWorkItems.Count > 0 && selectedWorkItems.Where(w => w.SelectedNotificationButton != null).Count() == 0))
            {
                errorFound = true;
                MelvovanApp.ShowMessage(Activity, AlertDisplayMode.Dialog, GetString(Resource.String.alert_depes_22), Activity.GetString(Resource.String.validation_wcBack));
            }
            else
            {
                foreach (WorkItemExtended wi in selectedWorkItems)
                {
                    if (wi.SelectedNotificationButton == null)
                    {
                        errorFound = true;
                        // Missing action: the item cannot be submitted without a chosen button.
                        wi.Error = Activity.GetString(Resource.String.validation_wcActionBack);
                    }
                    else if (wi.SelectedNotificationButton.NEW_RESPONDER && wi.NewResponder == -1)
                    {
                        errorFound = true;
                        // The message is formatted with the chosen button's localized label.
                        wi.Error = string.Format(Activity.GetString(Resource.String.validation_wcNewResponderBack), MelvovanApp.IsArabicLocale ? wi.SelectedNotificationButton.AR_LABEL : wi.SelectedNotificationButton.US_LABEL);
                    }
                    else
                        wi.Error = "";

                    // Rebinds each row so the Error text set above appears or disappears at once.
                    workItemsAdaptor.NotifyItemChanged(workItems.IndexOf(wi));
                }
            }

            // True only when no item failed either check.
            return !errorFound;
        }

        /// <summary>
        /// Public entry point for the host. It takes the selected items that have at least one
        /// mass-available action with a non-blank ACTION; any other selected item is left out of
        /// the submission. After validation it builds one comments field per distinct chosen
        /// ACTION. Submit fills in comments and goes on to confirmation; Cancel does nothing and
        /// keeps the selections.
        /// </summary>
        public void PerformWorkListMassActions()
        {
            List<WorkItemExtended> selectedWorkItems = workItems.Where(w => w.IsWorkItemSelected && w.NotificationButtons.Where(b => b.MASS_AVAILABILITY == true && !string.IsNullOrWhiteSpace(b.ACTION)).Count() > 0).ToList();

            if (ValidateWorkListMassActions(selectedWorkItems))
            {
                // Check if multiple actions need comments and render them if needed
                AlertDialog.Builder commentsDialog = new AlertDialog.Builder(this.Activity);
                var iconTitle = Utils.CreateDialogTitle(Activity, Context.GetString(Resource.String.title_wcComments), Resource.Drawable.ic_comments);
                commentsDialog.SetCustomTitle(iconTitle);

                LinearLayout commentsEditorsSection = (LinearLayout)ClientTheme.InflateThemedContent(this.Activity, Resource.Layout.inflater_items_notification_comments, null, false);
                TextInputLayout commentsEditor = null;
                EditText commentsEditorControl = null;
                Dictionary<string, EditText> comments = new Dictionary<string, EditText>();

                // Items of different action types
                foreach (var group in selectedWorkItems.GroupBy(g => g.SelectedNotificationButton.ACTION))
                {
                    // One editor per distinct chosen ACTION; validation has already ensured every
                    // item here has a chosen button. The hint uses the group's first label and its
                    // item count formatted "n0", so 1234 items show as "1,234" in an English
                    // culture.
                    commentsEditor = (TextInputLayout)ClientTheme.InflateThemedContent(this.Activity, Resource.Layout.inflater_icon_text_input, null, false);
                    commentsEditor.Hint = string.Format(Context.GetString(Resource.String.message_wcComments), MelvovanApp.IsArabicLocale ? group.First().SelectedNotificationButton.AR_LABEL : group.First().SelectedNotificationButton.US_LABEL, group.Count().ToString("n0"));
                    commentsEditorControl = commentsEditor.FindViewById<EditText>(Resource.Id.comments);
                    // Keyed by ACTION; GroupBy keys are distinct, so Add never meets a duplicate
                    // key.
                    comments.Add(group.Key, commentsEditorControl);
                    commentsEditorsSection.AddView(commentsEditor);
                }

                commentsDialog.SetView(commentsEditorsSection);
                commentsDialog.SetPositiveButton(Context.GetString(Resource.String.mail_submit), (s, e) =>
                {
                    // apply comments for each actions type
                    foreach (WorkItemExtended wi in selectedWorkItems)
                    {
                        // A comment typed in the row wins; a blank one takes the text of its
                        // action's dialog field. Example: two "APPROVE" items, one with row
                        // comment "ok" and one blank, with "done" typed in the dialog, are sent as
                        // "ok" and "done".
                        wi.Comments = !string.IsNullOrWhiteSpace(wi.Comments) ? wi.Comments : comments[wi.SelectedNotificationButton.ACTION].Text;
                    }

                    // Not awaited; it only builds and shows the confirmation dialog, and the
                    // actual submit runs in that dialog's Yes handler.
                    SubmitWorkListMassActions(selectedWorkItems);
                });
                commentsDialog.SetNegativeButton(GetString(Resource.String.action_cancel), (s, e) =>
                {
                });
                ClientTheme.RegisterDialog(commentsDialog, false).Show();
            }
        }

        /// <summary>
        /// Asks for confirmation. On Yes it posts the items to the
        /// "employeeMultipleRequestsActions" URL from the arguments, counts the failures,
        /// broadcasts the IDs that succeeded, turns off multi-selection and shows a success and
        /// failure summary.
        /// </summary>
        private async Task SubmitWorkListMassActions(List<WorkItemExtended> selectedWorkItems)
        {
            // Show confirmation dialog
            AlertDialog.Builder confirmationDialog = new AlertDialog.Builder(Context);
            var iconTitle = Utils.CreateDialogTitle(Context, GetString(Resource.String.confirmation), Resource.Drawable.ic_generic_notification);
            LinearLayout confirmationDialogLayout = (LinearLayout)ClientTheme.InflateThemedContent(Context, Resource.Layout.inflater_form_state, null, false);
            // The count is formatted "n0", with group separators.
            confirmationDialogLayout.FindViewById<TextView>(Resource.Id.formStateText).Text = string.Format(GetString(Resource.String.message_wc), selectedWorkItems.Count.ToString("n0"));
            confirmationDialog.SetCustomTitle(iconTitle);
            confirmationDialog.SetView(confirmationDialogLayout);
            confirmationDialog.SetPositiveButton(GetString(Resource.String.action_yes), async (s, e) =>
            {
                List<OperationError> itemsValidationResult = new List<OperationError>();

                ProgressDialog progress = MelvovanApp.ShowProgressDialog(Activity, GetString(Resource.String.message_processing));

                try
                {
                    string employeeMultipleRequestsActions = Arguments.GetString("employeeMultipleRequestsActions");

                    if (!string.IsNullOrWhiteSpace(employeeMultipleRequestsActions))
                    {
                        // Sends the selected WorkItemExtended objects, whose state (chosen button,
                        // comments, responder) was filled in earlier, and gets back one
                        // OperationError per reported item.
                        itemsValidationResult = await EmployeeDataService.SubmitMultipleNotificationAction(employeeMultipleRequestsActions, MelvovanApp.IsArabicLocale ? "AR" : "EN", selectedWorkItems, "AOID");

                        // process results
                        int failuresCount = 0;
                        // The IDs of results with a blank ErrorMessage are joined with '#'.
                        // Example: 101 ok, 102 error, 103 ok gives "101#103" and a failure count
                        // of 1. The WorkItemClosed handler splits on the same '#'.
                        string notificationsToRemove = "";
                        if (itemsValidationResult != null)
                        {
                            foreach (OperationError itemValidationResult in itemsValidationResult)
                            {
                                if (string.IsNullOrWhiteSpace(itemValidationResult.ErrorMessage))
                                    notificationsToRemove = string.IsNullOrWhiteSpace(notificationsToRemove) ? itemValidationResult.ItemID : notificationsToRemove + "#" + itemValidationResult.ItemID;
                                else
                                    failuresCount++;
                            }
                        }

                        // remove notifications from work items list
                        if (!string.IsNullOrWhiteSpace(notificationsToRemove))
                        {
                            // Rows are removed by broadcasting rather than by editing the list
                            // here, so every registered receiver sees the closure. SendBroadcast
                            // delivers asynchronously, so the removal runs after this handler has
                            // already turned multi-selection off. userName is included because the
                            // receiver ignores messages for other users.
                            Intent broadcastMessage = new Intent(BroadcastMessageTypes.WorkItemClosed.ToString());
                            broadcastMessage.PutExtra("notificationIDs", notificationsToRemove);
                            broadcastMessage.PutExtra("userName", CachedDataObjects.LoginInfo.UserName);
                            Activity.SendBroadcast(broadcastMessage);
                        }

                        // Deactvate multiple selection mode
                        WorkItemsMultiSelectionMode = false;

                        // The progress dialog is dismissed before the summary dialog is built and
                        // shown.
                        progress.Dismiss();

                        // show validation message
                        LinearLayout dialogLayout = (LinearLayout)ClientTheme.InflateThemedContent(Activity, Resource.Layout.inflater_icon_messages, null, false);
                        TextView successMessage = dialogLayout.FindViewById<TextView>(Resource.Id.successMessage);
                        TextView failuresMessage = dialogLayout.FindViewById<TextView>(Resource.Id.failuresMessage);
                        // Successes are the selected count minus the failures, so an item with no
                        // result entry counts as a success. Example: 5 selected and 1 failure
                        // shows 4 and 1.
                        successMessage.Text = string.Format(GetString(Resource.String.message_wcSuccess), (selectedWorkItems.Count - failuresCount).ToString("n0"));
                        failuresMessage.Text = string.Format(GetString(Resource.String.message_wcFailures), failuresCount.ToString("n0"));

                        AlertDialog.Builder massActionsDialog = new AlertDialog.Builder(Activity);
                        massActionsDialog.SetCustomTitle(Utils.CreateDialogTitle(Activity, GetString(Resource.String.result), Resource.Drawable.ic_done_all));
                        massActionsDialog.SetView(dialogLayout);
                        massActionsDialog.SetPositiveButton(GetString(Resource.String.btn_done), (sender, eventArgs) =>
                        {

                        });
                        ClientTheme.RegisterDialog(massActionsDialog, false).Show();
                    }
                }
                catch (Exception ex)
                {
                    // Dismissed before the error is reported so the spinner does not stay over the
                    // error dialog.
                    progress.Dismiss();
                    MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog, null);
                }
            });
            confirmationDialog.SetNegativeButton(GetString(Resource.String.action_no), (s, e) =>
            {

            });
            ClientTheme.RegisterDialog(confirmationDialog, false).Show();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// All three actions are handled under the shared lock. While a load is running, every
        /// message is dropped rather than queued, because the whole list is being rebuilt anyway.
        /// </summary>
        private void WorkItemsMessageReciever_MessageReceived(object sender, Intent e)
        {
            lock (locker)
            {
                if (!isLoading)
                {
                    if (e.Action == BroadcastMessageTypes.WorkItemAdded.ToString())
                    {
                        string notificationInfo = e.GetStringExtra("notificationInfo");
                        // Needs a loaded list and a live adapter; before the first load the
                        // message is ignored.
                        if (!string.IsNullOrWhiteSpace(notificationInfo) && workItems != null && workItemsAdaptor != null)
                        {
                            // Check if this notification already exists
                            WorkItem wi = Common.DeserializeObjectJson<WorkItem>(notificationInfo);

                            // Skips a notification whose ID is already in the list, so a repeated
                            // broadcast does not add a duplicate row.
                            if (workItems.Where(item => item.NOTIFICATION_ID == wi.NOTIFICATION_ID).FirstOrDefault() == null)
                            {
                                // Add the work item
                                WorkItemExtended wiNew = new WorkItemExtended
                                {
                                    NOTIFICATION_ID = wi.NOTIFICATION_ID,
                                    FROM_USER = wi.FROM_USER,
                                    SUBJECT = wi.SUBJECT,
                                    BEGIN_DATE = wi.BEGIN_DATE,
                                    DUE_DATE = wi.DUE_DATE,
                                    MESSAGE_TYPE = wi.MESSAGE_TYPE,
                                    NOTIFICATION_TYPE = wi.NOTIFICATION_TYPE,
                                    NotificationButtons = wi.ActionButtons.Select(b => new NotificationButtonExtended
                                    {
                                        SEQ = b.SEQ,
                                        ACTION = b.ACTION,
                                        AR_LABEL = b.AR_LABEL,
                                        US_LABEL = b.US_LABEL,
                                        ICON_CODE = b.ICON_CODE,
                                        ICON_COLOR = b.ICON_COLOR,
                                        AVAILABILITY = b.AVAILABILITY,
                                        MASS_AVAILABILITY = b.MASS_AVAILABILITY,
                                        NEW_RESPONDER = b.NEW_RESPONDER,
                                        SUBMIT_AGAIN = b.SUBMIT_AGAIN,
                                        apiLinks = b.apiLinks,
                                        CurrentColor = ""
                                    }).ToList(),
                                    IsWorkItemSelected = false,
                                    SelectedNotificationButton = null,
                                    NewResponder = -1,
                                    NewResponderName = "",
                                    NewResponderAvatarUrl = "",
                                    Comments = "",
                                    Error = "",
                                    apiLinks = wi.apiLinks
                                };
                                // Inserted at the top rather than in BEGIN_DATE order;
                                // NotifyItemInserted(0) keeps the adapter in step with the list.
                                workItems.Insert(0, wiNew);
                                workItemsAdaptor.NotifyItemInserted(0);
                                WorkItemsLoaded?.Invoke(this, new EventArgs());
                            }
                        }
                    }
                    else if (e.Action == BroadcastMessageTypes.WorkItemClosed.ToString())
                    {
                        // Acts only on closures for the logged-in user, compared without regard to
                        // case.
                        if (e.GetStringExtra("userName").ToLower() == CachedDataObjects.LoginInfo.UserName.ToLower())
                        {
                            string notificationIDs = e.GetStringExtra("notificationIDs");
                            if (!string.IsNullOrWhiteSpace(notificationIDs))
                            {
                                // '#'-separated IDs as built in SubmitWorkListMassActions; empty
                                // pieces are skipped below.
                                string[] notificationIDsArray = notificationIDs.Split('#');
                                foreach (string notificationID in notificationIDsArray)
                                {
                                    if (!string.IsNullOrWhiteSpace(notificationID))
                                    {
                                        // Each piece must be numeric; long.Parse throws on any
                                        // other text.
                                        long currentNotificationID = long.Parse(notificationID);
                                        // IDs not in the list give -1 and remove nothing, but the
                                        // matching system notification is still hidden below.
                                        int notificationIndex = workItems.FindIndex(w => w.NOTIFICATION_ID == currentNotificationID);

                                        if (notificationIndex != -1)
                                        {
                                            workItems.RemoveAt(notificationIndex);
                                            workItemsAdaptor.NotifyItemRemoved(notificationIndex);
                                            WorkItemsLoaded?.Invoke(this, new EventArgs());
                                        }

                                        // hide any notification associated with this request
                                        try
                                        {
                                            long loadNotifyID = long.Parse(notificationID);
                                            // Maps the long ID into int range: an ID above
                                            // int.MaxValue has int.MaxValue subtracted, so
                                            // 2147483652 becomes 5, and a smaller ID is cast as it
                                            // is. Errors from hiding are swallowed so one bad ID
                                            // does not stop the remaining ones.
                                            int realNotifyID = loadNotifyID > int.MaxValue ? (int)(loadNotifyID - int.MaxValue) : (int)loadNotifyID;
                                            MelvovanApp.NotificationsSystem.HideNotification(realNotifyID);
                                        }
                                        catch (Exception)
                                        {
                                            // SWALLOW 
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (e.Action == BroadcastMessageTypes.WorkItemsSync.ToString())
                    {
                        // resync work items
                        LoadData();
                    }
                }
            }
        }

        /// <summary>
        /// Same reload as on first display; not awaited, and isLoading blocks clicks until it
        /// finishes.
        /// </summary>
        private void UiEmployeeWorkItemsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Runs once per new holder. It caches each row view under the string key that the Bind
        /// methods read, so keys here and there must match. Click and text handlers are wired here
        /// rather than at bind time, so they do not pile up as holders are reused; they find their
        /// item through the views' Tags.
        /// </summary>
        private void WorkItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("senderAvatar", itemView.FindViewById<ImageViewAsync>(Resource.Id.senderAvatar));
            viewHolder.ReferencedViews.Add("senderAvatarSelectionMark", itemView.FindViewById<ImageViewAsync>(Resource.Id.senderAvatarSelectionMark));
            viewHolder.ReferencedViews.Add("workItemTypeIcon", itemView.FindViewById<ImageViewAsync>(Resource.Id.workItemTypeIcon));
            viewHolder.ReferencedViews.Add("senderName", itemView.FindViewById<TextView>(Resource.Id.senderName));
            viewHolder.ReferencedViews.Add("date", itemView.FindViewById<TextView>(Resource.Id.date));
            viewHolder.ReferencedViews.Add("subject", itemView.FindViewById<TextView>(Resource.Id.subject));
            viewHolder.ReferencedViews.Add("time", itemView.FindViewById<TextView>(Resource.Id.time));
            viewHolder.ReferencedViews.Add("actionButtonsScroll", itemView.FindViewById<HorizontalScrollView>(Resource.Id.actionButtonsScroll));
            viewHolder.ReferencedViews.Add("actionButtonsLayout", itemView.FindViewById<RelativeLayout>(Resource.Id.actionButtonsLayout));
            viewHolder.ReferencedViews.Add("actionsButtons", itemView.FindViewById<LinearLayout>(Resource.Id.actionsButtons));
            viewHolder.ReferencedViews.Add("actionsButton1", itemView.FindViewById<TextView>(Resource.Id.actionsButton1));
            viewHolder.ReferencedViews.Add("actionsButton2", itemView.FindViewById<TextView>(Resource.Id.actionsButton2));
            viewHolder.ReferencedViews.Add("actionsButton3", itemView.FindViewById<TextView>(Resource.Id.actionsButton3));
            viewHolder.ReferencedViews.Add("actionsButton4", itemView.FindViewById<TextView>(Resource.Id.actionsButton4));
            viewHolder.ReferencedViews.Add("actionsButton5", itemView.FindViewById<TextView>(Resource.Id.actionsButton5));
            viewHolder.ReferencedViews.Add("actionsButton6", itemView.FindViewById<TextView>(Resource.Id.actionsButton6));
            viewHolder.ReferencedViews.Add("actionsButton7", itemView.FindViewById<TextView>(Resource.Id.actionsButton7));
            viewHolder.ReferencedViews.Add("actionsButton8", itemView.FindViewById<TextView>(Resource.Id.actionsButton8));
            viewHolder.ReferencedViews.Add("actionsButton9", itemView.FindViewById<TextView>(Resource.Id.actionsButton9));
            viewHolder.ReferencedViews.Add("actionsButton10", itemView.FindViewById<TextView>(Resource.Id.actionsButton10));
            viewHolder.ReferencedViews.Add("comments", itemView.FindViewById<EditText>(Resource.Id.comments));
            viewHolder.ReferencedViews.Add("newResponder", itemView.FindViewById<LinearLayout>(Resource.Id.newResponder));
            viewHolder.ReferencedViews.Add("newResponderAvatar", itemView.FindViewById<ImageViewAsync>(Resource.Id.newResponderAvatar));
            viewHolder.ReferencedViews.Add("newResponderName", itemView.FindViewById<TextView>(Resource.Id.newResponderName));
            viewHolder.ReferencedViews.Add("actionError", itemView.FindViewById<TextView>(Resource.Id.actionError));

            // Borderless ripple on the new-responder avatar, tinted with the custom control
            // highlight colour.
            Graphics.ApplyRippleEffect((ImageViewAsync)viewHolder.ReferencedViews["newResponderAvatar"], TintOption.Custom, Context.GetColor(Resource.Color.control_highlight_custom), false, RippleMode.Borderless);

            ((ImageViewAsync)viewHolder.ReferencedViews["senderAvatar"]).Click += SenderAvatar_Click;
            ((EditText)viewHolder.ReferencedViews["comments"]).TextChanged += Comments_TextChanged;
            ((ImageViewAsync)viewHolder.ReferencedViews["newResponderAvatar"]).Click += NewResponder_Click;
            ((TextView)viewHolder.ReferencedViews["newResponderName"]).Click += NewResponder_Click;
            TextView uiWorkItemNotificationAction1 = (TextView)viewHolder.ReferencedViews["actionsButton1"];
            TextView uiWorkItemNotificationAction2 = (TextView)viewHolder.ReferencedViews["actionsButton2"];
            TextView uiWorkItemNotificationAction3 = (TextView)viewHolder.ReferencedViews["actionsButton3"];
            TextView uiWorkItemNotificationAction4 = (TextView)viewHolder.ReferencedViews["actionsButton4"];
            TextView uiWorkItemNotificationAction5 = (TextView)viewHolder.ReferencedViews["actionsButton5"];
            TextView uiWorkItemNotificationAction6 = (TextView)viewHolder.ReferencedViews["actionsButton6"];
            TextView uiWorkItemNotificationAction7 = (TextView)viewHolder.ReferencedViews["actionsButton7"];
            TextView uiWorkItemNotificationAction8 = (TextView)viewHolder.ReferencedViews["actionsButton8"];
            TextView uiWorkItemNotificationAction9 = (TextView)viewHolder.ReferencedViews["actionsButton9"];
            TextView uiWorkItemNotificationAction10 = (TextView)viewHolder.ReferencedViews["actionsButton10"];
            // All ten buttons share one handler; the Tag set in ApplyVisibleActionButtonStyle
            // tells them apart.
            uiWorkItemNotificationAction1.Click += ActionButton_Click;
            uiWorkItemNotificationAction2.Click += ActionButton_Click;
            uiWorkItemNotificationAction3.Click += ActionButton_Click;
            uiWorkItemNotificationAction4.Click += ActionButton_Click;
            uiWorkItemNotificationAction5.Click += ActionButton_Click;
            uiWorkItemNotificationAction6.Click += ActionButton_Click;
            uiWorkItemNotificationAction7.Click += ActionButton_Click;
            uiWorkItemNotificationAction8.Click += ActionButton_Click;
            uiWorkItemNotificationAction9.Click += ActionButton_Click;
            uiWorkItemNotificationAction10.Click += ActionButton_Click;
        }

        private void WorkItemsAdaptor_BindingRecyclerViewHolder(object sender, WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            // isBinding brackets both bind steps so ActionButton_Click ignores clicks raised while
            // the row is being filled.
            isBinding = true;
            BindBasicWorkItemData(dataItem, viewHolder);
            BindExtendedWorkItemData(dataItem, viewHolder);
            isBinding = false;
        }

        /// <summary>
        /// In multi-selection mode a tap toggles the row's selection; otherwise it opens
        /// NotificationDetails with the item's "notificationDetails" link.
        /// </summary>
        private void WorkItemsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (!isLoading)
            {
                if (WorkItemsMultiSelectionMode)
                {
                    if (workItems[viewHolder.AdapterPosition].IsWorkItemSelected)
                        RemoveItemSelection(viewHolder.AdapterPosition);
                    else
                        AddItemSelection(viewHolder.AdapterPosition);
                }
                else
                {
                    string notificationDetailsUrl = Common.GetLinkUrl(workItems[viewHolder.AdapterPosition].apiLinks, "notificationDetails");

                    Intent requestDetails = new Intent(Context, typeof(NotificationDetails));
                    requestDetails.PutExtra("notificationDetailsUrl", notificationDetailsUrl);

                    Activity.StartActivity(requestDetails);
                }
            }
        }

        /// <summary>
        /// A long press only starts multi-selection and selects the pressed row; once the mode is
        /// on, long presses do nothing and taps toggle selection.
        /// </summary>
        private void WorkItemsAdaptor_ItemLongClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (!isLoading)
            {
                if (!WorkItemsMultiSelectionMode)
                {
                    // Mark item for actions.
                    WorkItemsMultiSelectionMode = true;
                    // Runs after the mode change; the mode change itself clears nothing when
                    // entering the mode.
                    AddItemSelection(viewHolder.AdapterPosition);
                }
            }
        }

        private void SenderAvatar_Click(object sender, EventArgs e)
        {
            if (!isLoading)
            {
                ImageViewAsync uiWorkItemSenderAvatar = (ImageViewAsync)sender;
                // The Tag was set in BindBasicWorkItemData, so the holder's current position finds
                // the item.
                RecyclerViewHolder viewHolder = (RecyclerViewHolder)uiWorkItemSenderAvatar.Tag;
                WorkItemExtended request = workItems[viewHolder.AdapterPosition];
                string employeeShortProfileUrl = Common.GetLinkUrl(request.apiLinks, "employeeShortProfile");
                string senderAvatarUrl = Common.GetLinkUrl(request.apiLinks, "employeeAvatar");

                // Opens the short profile with both the profile link and the avatar link of the
                // sending employee.
                Utils.ShowEmployeeShortProfile((BaseActivity)Activity, employeeShortProfileUrl, senderAvatarUrl);
            }
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            // The button's Tag holds both the holder and the exact button info it was styled with.
            if (!isBinding)
            {
                TextView uiWorkItemNotificationAction = (TextView)sender;
                NotificationActionButtonTag buttonTag = (NotificationActionButtonTag)uiWorkItemNotificationAction.Tag;
                WorkItemExtended workItem = workItems[buttonTag.ViewHolder.AdapterPosition];

                // Changes the choice only on a selected row and only for a different button,
                // compared by reference. Tapping the already chosen button keeps it chosen. A new
                // choice clears any picked responder, since that pick belonged to the previous
                // action.
                if (workItem.IsWorkItemSelected && workItem.SelectedNotificationButton != buttonTag.ActionButton)
                {
                    // update actions button selection
                    workItem.SelectedNotificationButton = buttonTag.ActionButton;

                    // reset new receiver
                    workItem.NewResponder = -1;
                    workItem.NewResponderName = "";
                    workItem.NewResponderAvatarUrl = "";
                }

                // Rebinds the row whether or not the choice changed, so colours, comments and
                // responder visibility follow the state.
                workItemsAdaptor.NotifyItemChanged(buttonTag.ViewHolder.AdapterPosition);
            }
        }

        /// <summary>
        /// Shared by the responder avatar and name; both are children of the newResponder layout,
        /// as ShowEmployeesList expects.
        /// </summary>
        private void NewResponder_Click(object sender, EventArgs e)
        {
            ShowEmployeesList((View)sender);
        }

        /// <summary>
        /// Keeps the item's Comments in step with the row's text box. These row comments take
        /// priority over the dialog fields in PerformWorkListMassActions.
        /// </summary>
        private void Comments_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText uiWorkItemNotificationComments = (EditText)sender;
            RecyclerViewHolder viewHolder = (RecyclerViewHolder)uiWorkItemNotificationComments.Tag;

            workItems[viewHolder.AdapterPosition].Comments = uiWorkItemNotificationComments.Text;
        }

        #endregion

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag; it pairs a button
        /// with its row holder and the button info it shows.
        /// </summary>
        internal class NotificationActionButtonTag : Java.Lang.Object
        {
            public NotificationActionButtonTag(RecyclerViewHolder viewHolder, NotificationButtonExtended actionButton)
            {
                this.ViewHolder = viewHolder;
                this.ActionButton = actionButton;
            }

            public RecyclerViewHolder ViewHolder { get; private set; }
            public NotificationButtonExtended ActionButton { get; private set; }
        }
    }
}
