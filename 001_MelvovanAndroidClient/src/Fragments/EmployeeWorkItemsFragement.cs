/*
 * Shows the signed-in employee's work items in a pull-to-refresh RecyclerView, and lets the user
 * select several items and submit one action for each in a single batch. OnCreate registers a
 * broadcast receiver. OnViewCreated then runs PrepareLayout before LoadData, which fetches the
 * items, wraps each in a WorkItemExtended and hands the list to the adapter. The workItems list is
 * both the adapter's data and the store of each row's UI state (selection, chosen button, new
 * responder, comments, error), so handlers change an item and then call NotifyItemChanged to have
 * the bind handlers redraw that row. A long press starts multi-selection, and the host calls
 * PerformWorkListMassActions to validate, gather comments and submit. Successful ids go out as a
 * broadcast that this fragment's own receiver uses to remove those rows, while the isLoading and
 * isBinding flags keep clicks and broadcasts from touching the list during a reload or a redraw.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Shared;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WorkItem = Melvovan.Models.NotificationsManagement.WorkItem;

namespace Melvovan.AndroidClient.Fragments
{
    /// <summary>
    /// Positions come from view holders' AdapterPosition and are used as direct indexes into
    /// workItems. Every insert, removal or change to that list is therefore followed by the
    /// matching adapter Notify call, which keeps the indexes valid.
    /// </summary>
    public class EmployeeWorkItemsFragement : Android.Support.V4.App.Fragment
    {
        //*** Class Members Declaration Start ***//

        #region Class Members Declaration

        private SwipeRefreshLayout uiEmployeeWorkItemsSwipeRefresh;
        /// <summary>
        /// Gets a LinearLayoutManager on its first display, and only if it has none yet; its data
        /// comes from workItemsAdaptor.
        /// </summary>
        private RecyclerView uiWorkItemsList;
        /// <summary>
        /// Built once, on the first load that returns a list. Later loads swap its ItemsDataSource
        /// instead of creating a new adapter, so its event handlers are attached exactly once.
        /// </summary>
        private RecyclerViewAdaptor<WorkItemExtended> workItemsAdaptor;
        /// <summary>
        /// Backing field for WorkItemsMultiSelectionMode; write through the property so that the
        /// toggle logic and its event run.
        /// </summary>
        private bool workItemsMultiSelectionMode;
        /// <summary>
        /// Check-mark drawable built once in PrepareLayout and drawn over the sender avatar of each
        /// selected row in multi-selection mode.
        /// </summary>
        private Drawable selectionMark;
        /// <summary>
        /// True while LoadData runs; item clicks, long clicks, avatar clicks and broadcasts all
        /// return early while it is set.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// True only while WorkItemsAdaptor_BindingRecyclerViewHolder is drawing a row, so
        /// ActionButton_Click can ignore clicks raised during binding.
        /// </summary>
        private bool isBinding;
        /// <summary>
        /// Created and registered with the host Activity in OnCreate, then unhooked and
        /// unregistered in OnDestroy.
        /// </summary>
        private GenericBroadcastReciever workItemsMessageReciever;
        /// <summary>
        /// Static, so one lock object is shared by every instance of this fragment and their
        /// handler bodies run one at a time.
        /// </summary>
        private static object locker = new object();

        #endregion Class Members Declaration

        //*** Properities Declaration Start ***//

        #region Properities Declaration

        /// <summary>
        /// The number of the loaded work items.
        /// </summary>
        public int WorkItemsCount
        {
            get
            {
                // Returns 0 both before the first load or after a failed one (list null) and when
                // the fetch returned nothing.
                if (workItems == null || workItems.Count <= 0)
                    return 0;

                return workItems.Count;
            }
        }

        /// <summary>
        /// Assigning a value different from the current one calls
        /// ToggleWorkItemsMultiSelectionMode; assigning the same value does nothing, so
        /// MuliSelectionStateChanged fires only on real changes.
        /// </summary>
        public bool WorkItemsMultiSelectionMode
        {
            get
            {
                return workItemsMultiSelectionMode;
            }

            set
            {
                if (workItemsMultiSelectionMode != value)
                {
                    workItemsMultiSelectionMode = value;
                    ToggleWorkItemsMultiSelectionMode();
                }
            }
        }

        public int SelectedItemsCount
        {
            get
            {
                if (workItems == null)
                    return 0;

                // Recounted on every read rather than cached; this is the value passed with
                // SelectedItemsChanged.
                return workItems.Where(w => w.IsWorkItemSelected).Count();
            }
        }

        /// <summary>
        /// Null until a fetch succeeds, and reset to null at the start of every fetch. Ordered
        /// newest BeginDate first, with items that arrive by broadcast inserted at index 0.
        /// </summary>
        private List<WorkItemExtended> workItems;

        #endregion Properities Declaration

        //*** C'or & Activitiy Life Cycle Start ***//

        #region C'or & Activitiy Life Cycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Listens for three actions: a new notification (add a row), deleted notifications
            // (remove rows) and a status change (reload everything).
            var workItemsMessagesFilter = new IntentFilter(BroadcastMessageTypes.NotificationReceived.ToString());
            workItemsMessagesFilter.AddAction(BroadcastMessageTypes.NotificationDeleted.ToString());
            workItemsMessagesFilter.AddAction(BroadcastMessageTypes.NotificationsStatusChanged.ToString());

            workItemsMessageReciever = new GenericBroadcastReciever();
            workItemsMessageReciever.MessageReceived += WorkItemsMessageReciever_MessageReceived;

            // Registered with the host Activity, so it also receives the NotificationDeleted
            // broadcast this fragment sends after a mass submit.
            Activity.RegisterReceiver(workItemsMessageReciever, workItemsMessagesFilter);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated without attaching it to the container; the fragment manager
            // adds the returned view.
            var view = inflater.Inflate(Resource.Layout.EmployeeWorkItemsFragment, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout must run first, because LoadData posts to the swipe layout that
            // PrepareLayout looks up.
            PrepareLayout();
            LoadData();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (workItemsMessageReciever != null)
            {
                // The handler is removed before unregistering, from the same Activity the receiver
                // was registered with in OnCreate.
                workItemsMessageReciever.MessageReceived -= WorkItemsMessageReciever_MessageReceived;
                Activity.UnregisterReceiver(workItemsMessageReciever);
            }
        }

        #endregion C'or & Activitiy Life Cycle

        //*** Controller Methods Start ***//

        #region Controller Methods

        /// <summary>
        /// Custom initialization.
        /// </summary>
        private void PrepareLayout()
        {
            //Find layout members
            uiEmployeeWorkItemsSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeWorkItemsSwipeRefresh);
            // These lookups go through the fragment's View, which exists only after OnCreateView
            // has returned, so PrepareLayout is called from OnViewCreated.
            uiWorkItemsList = View.FindViewById<RecyclerView>(Resource.Id.uiWorkItemsList);

            // The selection mark is built once here from the check icon and the accent colours,
            // instead of once per bind.
            selectionMark = Graphics.CreateMark(Context.GetDrawable(Resource.Drawable.IslamicCheckCircledIcon), Graphics.DefaultAccentColor, Graphics.DefaultAccentTextColor);

            //Add members events handlers
            uiEmployeeWorkItemsSwipeRefresh.Refresh += UiEmployeeWorkItemsSwipeRefresh_Refresh;

            //Add layout custom configurations
            uiEmployeeWorkItemsSwipeRefresh.SetColorSchemeResources(Resource.Color.SwipeRefreshColorMain);
        }

        /// <summary>
        /// Responsible of loading data.
        /// </summary>
        public async Task LoadData()
        {
            // A fetch failure is handled inside LoadEmployeeWorkItems and leaves workItems null.
            // This catch therefore mostly reports failures from ShowEmployeeWorkItems.
            try
            {
                // Set before anything else, so taps and broadcasts that arrive during the await
                // below are ignored.
                isLoading = true;

                // The spinner change is posted to the swipe layout's message queue instead of
                // being set directly, so it runs on the UI thread after the pending layout work of
                // the freshly created view.
                uiEmployeeWorkItemsSwipeRefresh.Post(new CustomRunnable(() => { ShowLoadingProgress(); }));

                await LoadEmployeeWorkItems();

                ShowEmployeeWorkItems();

            }
            catch (System.Exception ex)
            {
                MelvovanApp.HandleException(ex, Context, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Hide the loading layout
                uiEmployeeWorkItemsSwipeRefresh.Post(new CustomRunnable(() => { HideLoadingProgress(); }));
                // Runs on both success and failure: the spinner always stops, the flag always
                // clears, and WorkItemsLoaded fires even when nothing was loaded.
                isLoading = false;
                WorkItemsLoaded?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Show loading progress.
        /// </summary>
        private void ShowLoadingProgress()
        {
            uiEmployeeWorkItemsSwipeRefresh.Refreshing = true;
        }

        /// <summary>
        /// Hide loading progress.
        /// </summary>
        private void HideLoadingProgress()
        {
            uiEmployeeWorkItemsSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Loads the employee's work items.
        /// </summary>
        /// <returns>Nothing.</returns>
        private async Task LoadEmployeeWorkItems()
        {
            try
            {
                // Leaving multi-selection first clears the selections on the old list while its
                // rows still exist in the adapter.
                WorkItemsMultiSelectionMode = false;

                // Dropping the old list here means a failed fetch ends with workItems null, which
                // ShowEmployeeWorkItems treats as "show nothing".
                workItems = null;

                // Passes the cached user's employee number (null when no user is cached), the
                // fixed arguments 50, 1 and an empty string, the device ID and the current
                // language.
                var ws = await MelvovanApp.NotificationManagementService.GetEmployeeWorkItemsAsync(CachedDataObjects.User?.EmployeeNumber, 50, 1, "", Utils.GetDeviceID(Activity), MelvovanApp.CurrentLanguage);

                // Sorts newest BeginDate first and wraps each result with an empty row state: not
                // selected, no chosen button, NewResponder -1 meaning no responder picked, and
                // empty comments and error. Each button is copied into a
                // NotificationButtonExtended, and these copies are the objects later compared by
                // reference in ActionButton_Click. The NotificationReceived branch of the receiver
                // repeats this mapping, so keep the two in step.
                workItems = ws.OrderByDescending(w => w.BeginDate).Select(w => new WorkItemExtended()
                {
                    NotificationID = w.NotificationID,
                    FromUser = w.FromUser,
                    FromEmployeeNumber = w.FromEmployeeNumber,
                    FromRole = w.FromRole,
                    Subject = w.Subject,
                    BeginDate = w.BeginDate,
                    BeginDateHijri = w.BeginDateHijri,
                    DueDate = w.DueDate,
                    DueDateHijri = w.DueDateHijri,
                    MessageType = w.MessageType,
                    NotificationType = w.NotificationType,
                    NotificationButtons = w.ActionButtons.Select(b => new NotificationButtonExtended()
                    {
                        Sequence = b.Sequence,
                        Action = b.Action,
                        LabelAR = b.LabelAR,
                        LabelEN = b.LabelEN,
                        IconCode = b.IconCode,
                        IconColor = b.IconColor,
                        Availability = b.Availability,
                        MassAvailability = b.MassAvailability,
                        NewResponder = b.NewResponder,
                        SubmitAgain = b.SubmitAgain,
                        CurrentColor = ""
                    }).ToList(),
                    IsWorkItemSelected = false,
                    SelectedNotificationButton = null,
                    NewResponder = -1,
                    NewResponderNumber = "",
                    NewResponderName = "",
                    Comments = "",
                    Error = "",
                }).ToList();
            }
            catch (System.Exception ex)
            {
                // Reports the error in a dialog and swallows it, so LoadData still continues to
                // ShowEmployeeWorkItems, which then finds workItems null.
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Connects the current workItems to the RecyclerView: it builds the adapter on first use
        /// and afterwards reuses it with the new list.
        /// </summary>
        private void ShowEmployeeWorkItems()
        {
            //If there is no work items then return
            if (workItems == null)
            {
                //Clear the list bounded data
                uiWorkItemsList.SetAdapter(null);
                // Detaching the adapter empties the list on screen. The adapter object is kept,
                // and the else branch below attaches it again after the next successful load.
                return;
            }

            if (workItemsAdaptor == null)
            {
                // The layout manager is set only when missing, so one that is already present is
                // kept.
                if (uiWorkItemsList.GetLayoutManager() == null)
                {
                    //Reset RecyclerView layout manage properties
                    LinearLayoutManager layoutManager = new LinearLayoutManager(Context);
                    uiWorkItemsList.SetLayoutManager(layoutManager);
                }

                //Create an adapter to use it for RecyclerView bounded data
                workItemsAdaptor = new RecyclerViewAdaptor<WorkItemExtended>(workItems, Resource.Layout.EmployeeWorkItem);

                // The adapter raises events instead of doing its own view work. The create handler
                // caches a row's views and attaches handlers, the bind handler draws a row from
                // its WorkItemExtended, and the click events drive selection and navigation.
                workItemsAdaptor.CreatingRecyclerViewHolder += WorkItemsAdaptor_CreatingRecyclerViewHolder;

                //Set event handlers
                workItemsAdaptor.BindingRecyclerViewHolder += WorkItemsAdaptor_BindingRecyclerViewHolder;
                workItemsAdaptor.ItemClick += WorkItemsAdaptor_ItemClick;
                workItemsAdaptor.ItemLongClick += WorkItemsAdaptor_ItemLongClick;

                //Set the adapter to the list
                uiWorkItemsList.SetAdapter(workItemsAdaptor);
            }
            else
            {
                // A reload brings a brand-new list, so the source is swapped and every row is
                // redrawn, because the old positions no longer match anything.
                workItemsAdaptor.ItemsDataSource = workItems;
                // Attaches the adapter again if the null-list path above detached it.
                if (uiWorkItemsList.GetAdapter() != workItemsAdaptor)
                    uiWorkItemsList.SetAdapter(workItemsAdaptor);
                workItemsAdaptor.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Draws the part of a row that is always visible: sender avatar, type icon, sender name,
        /// subject, date and time. The views come from the ReferencedViews cache filled by
        /// WorkItemsAdaptor_CreatingRecyclerViewHolder, so the keys here must match the ones added
        /// there.
        /// </summary>
        private void BindBasicWorkItemData(WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            try
            {
                // The sender avatar is given the view holder as its Tag. SenderAvatar_Click is
                // attached once per holder and uses this tag to find the row's current position.
                ImageView senderAvatar = (ImageView)viewHolder.ReferencedViews["senderAvatar"];
                ImageView workItemTypeIcon = (ImageView)viewHolder.ReferencedViews["workItemTypeIcon"];
                TextView senderName = (TextView)viewHolder.ReferencedViews["senderName"];
                TextView date = (TextView)viewHolder.ReferencedViews["date"];
                TextView subject = (TextView)viewHolder.ReferencedViews["subject"];
                TextView time = (TextView)viewHolder.ReferencedViews["time"];

                //Store the view holder as a tag in the views to reference it within their events
                senderAvatar.Tag = viewHolder;

                //Update bounded data UI
                senderAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
                workItemTypeIcon.SetImageDrawable(Graphics.GetNotificationTypeIcon(dataItem.NotificationType));
                senderName.Text = dataItem.FromUser;
                subject.Text = dataItem.Subject;
                // The date follows the cached user's date format and calendar setting; the time
                // below always uses the fixed pattern "hh:mm tt" with the calendar flag false.
                date.Text = dataItem.BeginDate.GetDateString(CachedDataObjects.User?.DefaultDateFormat, CachedDataObjects.User.IsHijriCalendar);
                time.Text = dataItem.BeginDate.GetDateString("hh:mm tt", false);

                // The picture address is built from the sender's employee number. LoadAvatar runs
                // after the default avatar was set above, so a recycled row does not keep another
                // sender's picture.
                var profilePicUrl = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(dataItem.FromEmployeeNumber, MelvovanApp.CurrentLanguage);
                Graphics.LoadAvatar(profilePicUrl.Url, senderAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
            }
            catch (System.Exception ex)
            {
                // Failures are shown in a dialog and not rethrown, so the bind handler always goes
                // on to reset isBinding.
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Responsible of preparing the work item extended UI in the recycler view.
        /// </summary>
        /// <param name="dataItem">The item data.</param>
        /// <param name="viewHolder">The list item holder.</param>
        private void BindExtendedWorkItemData(WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            // The action panel opens only for a row that is selected while multi-selection is on.
            // Every other row has its mark cleared and its panel hidden, which also resets
            // recycled views.
            try
            {
                //Find UI controls
                HorizontalScrollView uiWorkItemNotificationActionsButtonsScrollView = (HorizontalScrollView)viewHolder.ReferencedViews["actionButtonsScroll"];
                 RelativeLayout uiWorkItemNotificationActionsLayout = (RelativeLayout)viewHolder.ReferencedViews["actionButtonsLayout"];
                 ImageView uiWorkItemNotificationSenderSelectionMark = (ImageView)viewHolder.ReferencedViews["senderAvatarSelectionMark"];
                 LinearLayout uiWorkItemNotificationActionsButtons = (LinearLayout)viewHolder.ReferencedViews["actionsButtons"];
                 EditText uiWorkItemNotificationComments = (EditText)viewHolder.ReferencedViews["comments"];
                 LinearLayout uiWorkItemNotificationNewResponder = (LinearLayout)viewHolder.ReferencedViews["newResponder"];
                 ImageView uiWorkItemNotificationNewResponderAvatar = (ImageView)viewHolder.ReferencedViews["newResponderAvatar"];
                 TextView uiWorkItemNotificationNewResponderName = (TextView)viewHolder.ReferencedViews["newResponderName"];
                 TextView uiWorkItemNotificationActionError = (TextView)viewHolder.ReferencedViews["actionError"];

                //Store the view holder as a tag in the views to reference it within their events
                uiWorkItemNotificationComments.Tag = viewHolder;
                // Together with the comments box tag set just above, these tags let
                // Comments_TextChanged and NewResponder_Click find their row from the view that
                // raised the event.
                uiWorkItemNotificationNewResponderAvatar.Tag = viewHolder;
                uiWorkItemNotificationNewResponderName.Tag = viewHolder;

                if (WorkItemsMultiSelectionMode && dataItem.IsWorkItemSelected)
                {
                    uiWorkItemNotificationSenderSelectionMark.SetImageDrawable(selectionMark);

                    // Buttons are bound first, because the visibility of the comments and
                    // responder views below depends on SelectedNotificationButton.
                    BindWorkItemNotificationButtons(uiWorkItemNotificationActionsLayout, dataItem, viewHolder);

                    // The comments box shows only once an action button has been chosen for this
                    // item.
                    uiWorkItemNotificationComments.Visibility = (dataItem.SelectedNotificationButton != null) ? ViewStates.Visible : ViewStates.Gone;

                    // Setting Text raises Comments_TextChanged, which writes the same text back
                    // into dataItem.Comments.
                    uiWorkItemNotificationComments.Text = dataItem.Comments;

                    // The responder row shows only when the chosen button has its NewResponder
                    // flag set.
                    uiWorkItemNotificationNewResponder.Visibility = (dataItem.SelectedNotificationButton != null && dataItem.SelectedNotificationButton.NewResponder) ? ViewStates.Visible : ViewStates.Gone;

                    // -1 means no responder. It is set on load, when selection is cleared and when
                    // the action changes; any other value came from the EmployeeSelected callback
                    // in ShowEmployeesList.
                    if (dataItem.NewResponder != -1)
                    {
                        uiWorkItemNotificationNewResponderName.Text = dataItem.NewResponderName;
                        uiWorkItemNotificationNewResponderName.SetTextColor(new Color(Activity.GetColor(Resource.Color.ContentText)));
                        var profilePicUrl = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(dataItem.NewResponderNumber, MelvovanApp.CurrentLanguage);
                        Graphics.LoadAvatar(profilePicUrl.Url, uiWorkItemNotificationNewResponderAvatar, AvatarSizeConstants.XSmall, (int)Graphics.DefaultAccentColorAlpha);
                    }
                    else
                    {
                        // With no responder picked, the row shows a prompt in the control-normal
                        // colour and the default avatar, so a recycled view never shows another
                        // item's responder.
                        uiWorkItemNotificationNewResponderName.Text = GetString(Resource.String.label_SelectNewRecipient);
                        uiWorkItemNotificationNewResponderName.SetTextColor(new Color(Activity.GetColor(Resource.Color.ControlNormal)));
                        uiWorkItemNotificationNewResponderAvatar.SetImageDrawable(Graphics.DefaultAvatarXSmallAccent);
                    }

                    // The error text is written by ValidateWorkListMassActions; a blank or
                    // whitespace-only value keeps the line hidden.
                    uiWorkItemNotificationActionError.Visibility = !string.IsNullOrWhiteSpace(dataItem.Error) ? ViewStates.Visible : ViewStates.Gone;
                    uiWorkItemNotificationActionError.Text = dataItem.Error;

                    uiWorkItemNotificationActionsLayout.Visibility = ViewStates.Visible;

                    // For the Arabic locale the button strip is scrolled fully to the right. The
                    // scroll is posted so that it runs after the strip has been laid out with its
                    // new buttons.
                    if (MelvovanApp.IsArabicLocale)
                    {
                        uiWorkItemNotificationActionsButtonsScrollView.Post(new CustomRunnable(
                            () =>
                        {
                            uiWorkItemNotificationActionsButtonsScrollView.FullScroll(FocusSearchDirection.Right);
                        }));
                    }
                }
                else
                {
                    // Unselected rows, and every row outside multi-selection, lose the mark and
                    // the whole action panel.
                    uiWorkItemNotificationSenderSelectionMark.SetImageDrawable(null);
                    uiWorkItemNotificationActionsLayout.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {
                // Reported in a dialog without rethrowing, like the basic bind.
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Responsible of preparing the current work item buttons UI.
        /// </summary>
        private void BindWorkItemNotificationButtons(RelativeLayout uiWorkItemNotificationActionsLayout, WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            try
            {
                LinearLayout uiWorkItemNotificationActionsButtons = uiWorkItemNotificationActionsLayout.FindViewById<LinearLayout>(Resource.Id.actionsButtons);
                TextView uiWorkItemNotificationActionsLabel = uiWorkItemNotificationActionsLayout.FindViewById<TextView>(Resource.Id.actionsLabel);
                EditText uiWorkItemNotificationActionsComments = uiWorkItemNotificationActionsLayout.FindViewById<EditText>(Resource.Id.comments);

                // Sorting by Sequence makes the buttons fill the slots in display order. When
                // NotificationButtons is null, nothing below runs and the slots keep what they
                // last showed.
                List<NotificationButtonExtended> orderedActionButtons =
                    (dataItem.NotificationButtons != null) ? dataItem.NotificationButtons.OrderBy(b => b.Sequence).ToList() : null;

                int controlIndex = -1;
                if (orderedActionButtons != null)
                {
                    //Display confirmation comment box footer part
                    var defaultButton = orderedActionButtons.Where(b => string.IsNullOrWhiteSpace(b.Action)).FirstOrDefault();
                    // The first button with a blank Action is not drawn as a button; its localized
                    // label becomes the hint of the comments box. Without such a button, the
                    // generic comment label is used.
                    uiWorkItemNotificationActionsComments.Hint = defaultButton != null ? MelvovanApp.IsArabicLocale ? defaultButton.LabelAR : defaultButton.LabelEN : Context.GetString(Resource.String.label_MessageComment);

                    //Show/hide mass actions label
                    var massActionButtons = orderedActionButtons.Where(b => b.MassAvailability && !string.IsNullOrEmpty(b.Action)).ToList();
                    // The label shows only when the item has no mass-available actions at all.
                    uiWorkItemNotificationActionsLabel.Visibility = massActionButtons.Count() > 0 ? ViewStates.Gone : ViewStates.Visible;

                    //Bind action buttons with the available actions and hide the rest
                    foreach (var actionButtonInfo in massActionButtons)
                    {
                        // Mass buttons fill the children of the strip from index 0. For example,
                        // buttons with Sequence 3 "REJECT", 1 blank and 2 "APPROVE", all
                        // mass-available, sort to blank, APPROVE, REJECT. The blank one gives the
                        // hint, APPROVE takes child 0, REJECT takes child 1, and the loop below
                        // hides children 2 onward.
                        controlIndex++;
                        TextView uiWorkItemNotificationActionButton = (TextView)uiWorkItemNotificationActionsButtons.GetChildAt(controlIndex);
                        // Matches the chosen button by its Action string, not by object reference.
                        bool isSelectedButton = dataItem.SelectedNotificationButton != null && dataItem.SelectedNotificationButton.Action == actionButtonInfo.Action;
                        ApplyVisibleActionButtonStyle(uiWorkItemNotificationActionButton, viewHolder, actionButtonInfo, isSelectedButton);
                    }

                    // Hides every slot past the last one used, so a recycled row shows no leftover
                    // buttons. With no mass buttons, controlIndex is still -1 and every child is
                    // hidden.
                    for (int i = controlIndex + 1; i < uiWorkItemNotificationActionsButtons.ChildCount; i++)
                    {
                        TextView uiWorkItemNotificationActionButton = (TextView)uiWorkItemNotificationActionsButtons.GetChildAt(i);
                        ApplyHiddenActionButtonStyle(uiWorkItemNotificationActionButton);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Turns one slot of the button strip into the given action: text colour, localized label,
        /// tag, visibility and a tinted icon above the text.
        /// </summary>
        private void ApplyVisibleActionButtonStyle(TextView button, RecyclerViewHolder viewHolder, NotificationButtonExtended actionButtonInfo, bool isSelected)
        {
            try
            {
                // A leading '#' is added for Color.ParseColor; for example "1E88E5" becomes
                // "#1E88E5". This changes the shared button object itself, so later binds find the
                // value already prefixed.
                if (!actionButtonInfo.IconColor.StartsWith("#"))
                    actionButtonInfo.IconColor = "#" + actionButtonInfo.IconColor;

                // Only the chosen button shows its own colour; all the others use the normal
                // control colour.
                var controlColor = isSelected ? Color.ParseColor(actionButtonInfo.IconColor) : Graphics.ControlNormalColor;
                Drawable icon = null;

                //Set button style and content
                button.SetTextColor(controlColor);
                button.Text = MelvovanApp.IsArabicLocale ? actionButtonInfo.LabelAR : actionButtonInfo.LabelEN;
                // The tag carries the view holder and this exact button object, which
                // ActionButton_Click reads back; ApplyHiddenActionButtonStyle clears it.
                button.Tag = new NotificationActionButtonTag(viewHolder, actionButtonInfo);
                button.Visibility = ViewStates.Visible;

                //Set button icon
                switch (actionButtonInfo.IconCode.ToUpper())
                {
                    // IconCode is upper-cased before matching, so the codes are compared without
                    // regard to case; any code not listed falls through to the plain check icon.
                    case "OKACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicOkCircledIcon);
                        break;
                    case "ACCEPTACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicCheckCircledIcon);
                        break;
                    case "REJECTACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicRemoveCircledIcon);
                        break;
                    case "MOREINFOACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicIdeaIcon);
                        break;
                    case "REASSIGNACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicPassIcon);
                        break;
                    case "CORRECTIONACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicEdit5Icon);
                        break;
                    case "UPDATEACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicSaveIcon);
                        break;
                    case "DELETEACTION":
                        icon = Context.GetDrawable(Resource.Drawable.IslamicClearBinRecycleBin2Icon);
                        break;
                    default:
                        icon = Context.GetDrawable(Resource.Drawable.IslamicCheckIcon);
                        break;
                }

                // The icon is tinted with the same colour as the text and placed in the top
                // position of the relative compound drawables (start, top, end, bottom).
                icon = Graphics.SetDrawableTint(icon, controlColor.ToArgb());
                button.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, icon, null, null);
            }
            catch (System.Exception ex)
            {
                // A failure on one button is reported, and the calling loop goes on to the next
                // slot.
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Clears a slot's text, hides it and drops its tag, so a hidden slot holds no stale view
        /// holder or button.
        /// </summary>
        private void ApplyHiddenActionButtonStyle(TextView button)
        {
            button.Text = "";
            button.Visibility = ViewStates.Gone;
            button.Tag = null;
        }

        /// <summary>
        /// Called only from the WorkItemsMultiSelectionMode setter, after the value has actually
        /// changed.
        /// </summary>
        private void ToggleWorkItemsMultiSelectionMode()
        {
            // Leaving the mode clears every selection and its action state. Entering it selects
            // nothing here; WorkItemsAdaptor_ItemLongClick selects the pressed row itself
            // afterwards.
            if (WorkItemsMultiSelectionMode == false)
                ClearItemSelection();

            MuliSelectionStateChanged?.Invoke(this, WorkItemsMultiSelectionMode);
        }

        private void AddItemSelection(int position)
        {
            // The position indexes workItems directly. Redrawing the row opens its action panel,
            // and the new count is reported.
            workItems[position].IsWorkItemSelected = true;
            workItemsAdaptor.NotifyItemChanged(position);
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }

        private void RemoveItemSelection(int position)
        {
            // Redrawing closes the panel. The chosen button, responder and comments are kept, so
            // selecting the row again shows them as they were.
            workItems[position].IsWorkItemSelected = false;
            workItemsAdaptor.NotifyItemChanged(position);
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }

        private void ClearItemSelection()
        {
            // The selected items are copied to a list first, so their flags can change while
            // looping. Each item's selection, chosen button and responder are reset and its row
            // redrawn; its Comments and Error are left as they are.
            var selectedItems = workItems.Where(w => w.IsWorkItemSelected).ToList();

            foreach (var item in selectedItems)
            {
                item.IsWorkItemSelected = false;
                item.NewResponder = -1;
                item.NewResponderName = "";
                item.NewResponderNumber = "";
                item.SelectedNotificationButton = null;
                workItemsAdaptor.NotifyItemChanged(workItems.IndexOf(item));
            }

            // After clearing, the reported count is 0.
            SelectedItemsChanged?.Invoke(this, SelectedItemsCount);
        }

        /// <summary>
        /// Opens the employee picker as a dialog for the row that owns the clicked responder view,
        /// then stores the picked employee on that row's item.
        /// </summary>
        private void ShowEmployeesList(View sender)
        {
            // The clicked view's parent is the responder row, and its Tag is the view holder set
            // in BindExtendedWorkItemData.
            var uiWorkItemNotificationNewResponder = (LinearLayout)sender.Parent;
            var viewHolder = (RecyclerViewHolder)sender.Tag;

            // The item is captured now, so the pick goes to this item even if the list changes
            // before the callback. The redraw uses the holder's position at callback time.
            var dataItem = workItems[viewHolder.AdapterPosition];

            // Uses the framework FragmentManager of the Activity, not the support one this
            // fragment belongs to.
            Android.App.FragmentTransaction fragTransaction = Activity.FragmentManager.BeginTransaction();
            EmployeesListFragement employeesListFragment = new EmployeesListFragement();
            Bundle args = new Bundle();
            args.PutLong("notificationID", dataItem.NotificationID);
            // The picker receives the notification ID and the chosen action, or an empty string
            // when no button is chosen yet.
            args.PutString("action", dataItem.SelectedNotificationButton != null ? dataItem.SelectedNotificationButton.Action : "");
            employeesListFragment.Arguments = args;
            employeesListFragment.EmployeeSelected += (s, e) =>
            {
                var uiWorkItemNotificationNewResponderName = uiWorkItemNotificationNewResponder.FindViewById<TextView>(Resource.Id.newResponderName);
                // Stores the user ID as NewResponder (sent on submit), the employee number (used
                // for the picture) and the name (displayed), then redraws the row.
                dataItem.NewResponder = e.SelectedItem.UserID;
                dataItem.NewResponderNumber = e.SelectedItem.EmployeeNumber;
                dataItem.NewResponderName = e.SelectedItem.EmployeeName;
                workItemsAdaptor.NotifyItemChanged(viewHolder.AdapterPosition);
            };
            employeesListFragment.Show(fragTransaction, "employeesListFragment");
        }

        /// <summary>
        /// Returns true only when each given item has a chosen action and, where that action needs
        /// a new responder, a responder picked.
        /// </summary>
        private bool ValidateWorkListMassActions(List<WorkItemExtended> selectedWorkItems)
        {
            bool errors = false;

            // With no items, or none with a chosen action, one warning dialog is shown and no row
            // is changed.
            if (selectedWorkItems.Count == 0 || (selectedWorkItems.Count > 0 && selectedWorkItems.Where(w => w.SelectedNotificationButton != null).Count() == 0))
            {
                errors = true;
                MelvovanApp.ShowMessage(Activity, AlertDisplayMode.Dialog, GetString(Resource.String.label_Warning), Context.GetString(Resource.String.msg_NoWorkListMassActionsWasSelected));
            }
            else
            {
                // Otherwise each item gets an Error and its row is redrawn, so errors appear and
                // earlier ones clear. For example: A with no button, B whose button needs a
                // responder but NewResponder is -1, and C with a complete choice. A and B get
                // messages, C's error is cleared, and the method returns false.
                foreach (var workItem in selectedWorkItems)
                {
                    //Check if its action error and to show selected button error
                    if (workItem.SelectedNotificationButton == null)
                    {
                        errors = true;
                        workItem.Error = Context.GetString(Resource.String.msg_NoWorkListMassActionWasSelected);
                    }
                    else if (workItem.SelectedNotificationButton.NewResponder && workItem.NewResponder == -1)
                    {
                        errors = true;
                        // The message is formatted with the chosen button's localized label.
                        workItem.Error = string.Format(Context.GetString(Resource.String.msg_NoNewRecipientWasSelected), MelvovanApp.IsArabicLocale ? workItem.SelectedNotificationButton.LabelAR : workItem.SelectedNotificationButton.LabelEN);
                    }
                    else
                    {
                        workItem.Error = "";
                    }

                    // IndexOf finds the item by reference, so this redraws exactly that item's
                    // row.
                    workItemsAdaptor.NotifyItemChanged(workItems.IndexOf(workItem));
                }
            }

            return !errors;
        }

        /// <summary>
        /// Public entry point for the host. Only selected items that have at least one
        /// mass-available button with a non-blank Action are taken; other selected items are left
        /// out without a message.
        /// </summary>
        public void PerformWorkListMassActions()
        {
            //Get the selected work items
            var selectedWorkItems = workItems.Where(w => w.IsWorkItemSelected && w.NotificationButtons.Where(b => b.MassAvailability && !string.IsNullOrWhiteSpace(b.Action)).Count() > 0).ToList();
            if (ValidateWorkListMassActions(selectedWorkItems))
            {
                //Perform actions and submit
                AlertDialog.Builder confirmationBuilder = new AlertDialog.Builder(Activity);

                //Prepare alert dialog title
                var customTitle = Utils.CreateDialogTitle(Activity, Context.GetString(Resource.String.cap_CommentAndConfirm), Resource.Drawable.IslamicChatIcon);

                confirmationBuilder.SetCustomTitle(customTitle);

                LinearLayout existedControlsContainer = (LinearLayout)LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.ConfirmationCommentBoxBodyActions, null, false);

                TextInputLayout uiContainer = null;
                EditText uiWorkItemNotificationActionsComments = null;
                // Validation guarantees that each item has a chosen button, so its Action can be
                // read as the group key. Group keys are distinct, so comments.Add below never
                // meets a duplicate.
                var actionsGroups = selectedWorkItems.GroupBy(g => g.SelectedNotificationButton.Action);

                var comments = new Dictionary<string, EditText>();

                foreach (var groupAction in actionsGroups)
                {
                    // One comment field is built for each action group, and its hint names the
                    // action and the group size. Three items that all chose the same action give
                    // one field whose hint holds that label and "3".
                    uiContainer = (TextInputLayout)LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.ConfirmationCommentBoxBodyActionsItem, null, false);

                    //Display confirmation comment box body part
                    uiContainer.Hint = string.Format(
                        Context.GetString(Resource.String.label_EnterMassActionComments),
                        MelvovanApp.IsArabicLocale ? groupAction.First().SelectedNotificationButton.LabelAR : groupAction.First().SelectedNotificationButton.LabelEN,
                        groupAction.Count().ToString("n0"));

                    uiWorkItemNotificationActionsComments = uiContainer.FindViewById<EditText>(Resource.Id.comments);

                    // The field is keyed by action, so the OK handler can find the right comment
                    // for each item.
                    comments.Add(groupAction.Key, uiWorkItemNotificationActionsComments);

                    existedControlsContainer.AddView(uiContainer);
                }

                confirmationBuilder.SetView(existedControlsContainer);

                confirmationBuilder.SetPositiveButton(Context.GetString(Resource.String.label_Ok), (s, e) =>
                {
                    foreach (var workItem in selectedWorkItems)
                    {
                        // A comment typed in the item's own row takes precedence; only blank ones
                        // take their group's text. With row comments "" and "note", the first gets
                        // the group text and the second keeps "note".
                        workItem.Comments = string.IsNullOrWhiteSpace(workItem.Comments) ? comments[workItem.SelectedNotificationButton.Action].Text : workItem.Comments;
                    }

                    // SubmitWorkListMassActions shows a second, final confirmation before anything
                    // is sent.
                    SubmitWorkListMassActions(selectedWorkItems);
                });

                confirmationBuilder.SetNegativeButton(GetString(Resource.String.label_Cancel), (s, e) =>
                {
                    // Cancel only closes the dialog; the selection and every row's state stay as
                    // they were.
                    return;
                });

                var customDialog = confirmationBuilder.Create();
                customDialog.Show();
            }
        }

        /// <summary>
        /// Responsible of submitting the selected work items actions.
        /// </summary>
        /// <param name="selectedWorkItems">The selected work items.</param>
        private async Task SubmitWorkListMassActions(List<WorkItemExtended> selectedWorkItems)
        {
            // Builds one request per item from its notification ID, chosen Action, NewResponder
            // (-1 when none was picked) and comments. These values are captured now, so later
            // edits in the rows do not change what is sent.
            System.Collections.Generic.List<Melvovan.Models.NotificationsManagement.WorkItemActionRequest> selectedWorkItemsActions =
                selectedWorkItems.Select(w => new Melvovan.Models.NotificationsManagement.WorkItemActionRequest()
                {
                    NotificationID = w.NotificationID,
                    Action = w.SelectedNotificationButton.Action,
                    NewResponderUserID = w.NewResponder,
                    Comments = w.Comments
                }).ToList();

            //Prepare submit alert dialog
            AlertDialog.Builder confirmationBuilder = new AlertDialog.Builder(Context);

            //Prepare alert dialog title
            var customTitle = Utils.CreateDialogTitle(Context, GetString(Resource.String.label_WorkItemsMassActionsSubmitTitle), Resource.Drawable.IslamicCheckIcon);

            //Prepare alert dialog body
            //Find the layout from the inflater with the custom design and its custom controls within the alert dialog custome body
            LinearLayout inflaterLayout = (LinearLayout)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.WorkItemsMassActionsSubmit, null, false);
            TextView uiSubmitPrompt = inflaterLayout.FindViewById<TextView>(Resource.Id.submitPrompt);
            // The count is formatted with "n0", a whole number with group separators, for example
            // 1,250.
            uiSubmitPrompt.Text = string.Format(GetString(Resource.String.msg_WorkItemsMassActionsSubmitConformation), selectedWorkItems.Count.ToString("n0"));

            //Create an alert dailog
            confirmationBuilder.SetCustomTitle(customTitle);
            confirmationBuilder.SetView(inflaterLayout);

            //When user confirmed submitting
            confirmationBuilder.SetPositiveButton(GetString(Resource.String.label_Submit), async(s, e) =>
            {
                // Shows a progress dialog, submits all requests in one call, then replaces the
                // progress with a results dialog.
                List<Melvovan.Models.Common.OperationError> errors = new List<Melvovan.Models.Common.OperationError>();
                var progress = MelvovanApp.ShowProgressDialog(Activity, GetString(Resource.String.cap_Submitting));

                try
                {
                    errors = await MelvovanApp.NotificationManagementService.SubmitWorkItemsMultipleActionsAsync(
                        CachedDataObjects.User?.EmployeeNumber, selectedWorkItemsActions, MelvovanApp.CurrentLanguage);

                    //Get number of successed and failed actions
                    var failureCount = 0;
                    // A returned entry with a blank ErrorMessage counts as a success, and its
                    // ItemID joins a '#'-separated list; every other entry counts as a failure.
                    // Entries ("11", ""), ("12", "denied"), ("13", "") give successItems "11#13"
                    // and failureCount 1.
                    var successItems = "";
                    if (errors != null)
                    {
                        foreach (var error in errors)
                        {
                            if (string.IsNullOrWhiteSpace(error.ErrorMessage))
                                successItems = string.IsNullOrWhiteSpace(successItems) ? error.ItemID : $"{successItems}#{error.ItemID}";
                            else
                                failureCount++;
                        }
                    }

                    // Sent only when something succeeded. The receiver registered in OnCreate gets
                    // it, removes those rows and hides their system notifications.
                    if (!string.IsNullOrWhiteSpace(successItems))
                    {
                        var actionItemsIntent = new Intent(BroadcastMessageTypes.NotificationDeleted.ToString());
                        actionItemsIntent.PutExtra("notificationIDs", successItems);
                        actionItemsIntent.PutExtra("userName", CachedDataObjects.User.UserName);
                        Activity.SendBroadcast(actionItemsIntent);
                    }

                    // Leaving multi-selection clears every selection, including items whose action
                    // failed.
                    WorkItemsMultiSelectionMode = false;

                    progress.Dismiss();

                    //Prepare a new alert dialog
                    LinearLayout inflaterLayout2 = (LinearLayout)LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.WorkItemsMassActionsSubmitResults, null, false);
                    TextView uiSuccessCount = inflaterLayout2.FindViewById<TextView>(Resource.Id.successCount);
                    TextView uiErrrorCount = inflaterLayout2.FindViewById<TextView>(Resource.Id.errrorCount);
                    // The success figure is the number of selected items minus the failures, not
                    // the number of blank entries. Three selected items with one failure show 2.
                    uiSuccessCount.Text = string.Format(GetString(Resource.String.msg_WorkItemsMassActionsSubmitResultsSuccess), (selectedWorkItems.Count - failureCount).ToString("n0"));
                    uiErrrorCount.Text = string.Format(GetString(Resource.String.msg_WorkItemsMassActionsSubmitResultsFail), failureCount.ToString("n0"));

                    AlertDialog.Builder resultsBuilder = new AlertDialog.Builder(Activity);
                    var resultsCustomTitle = Utils.CreateDialogTitle(Activity, GetString(Resource.String.cap_WorkItemsMassActionsSubmitResults), Resource.Drawable.IslamicInfoIcon);
                    resultsBuilder.SetCustomTitle(resultsCustomTitle);

                    //Set the results layout to the alert dialog
                    resultsBuilder.SetView(inflaterLayout2);

                    //Overriding the dialog's OK behaviour
                    resultsBuilder.SetPositiveButton(GetString(Resource.String.label_Ok), (sender, eventArgs) =>
                    {
                        return;
                    });

                    resultsBuilder.Create().Show();
                }
                catch (System.Exception ex)
                {
                    // The progress dialog is dismissed before the error dialog is shown.
                    progress.Dismiss();
                    MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
                }
            });

            //If the user cancelled submitting then close the dialog
            confirmationBuilder.SetNegativeButton(GetString(Resource.String.label_Cancel), (s, e) =>
            {
                return;
            });

            confirmationBuilder.Create().Show();
        }

        private void WorkItemsMessageReciever_MessageReceived(object sender, Intent e)
        {
            // The lock keeps handler bodies one at a time across all instances of this fragment,
            // because locker is static.
            lock (locker)
            {
                // Broadcasts are dropped while loading, since the load in progress brings a fresh
                // list.
                if (isLoading == true)
                    return;
                if (e.Action == BroadcastMessageTypes.NotificationReceived.ToString())
                {
                    //Get arguments
                    string notificationInfo = e.GetStringExtra("notificationInfo");

                    if (!string.IsNullOrWhiteSpace(notificationInfo))
                    {
                        // The JSON in the notificationInfo extra is read as a WorkItem.
                        var wi = notificationInfo.DeserializeObjectJson<WorkItem>();

                        // A row is added only when the list is loaded and no item has the same
                        // NotificationID, so repeated broadcasts for one notification add one row.
                        if (workItems != null && workItems.FirstOrDefault((item) => { return item.NotificationID == wi.NotificationID; }) == null)
                        {
                            var newWorkItem = new WorkItemExtended()
                            {
                                NotificationID = wi.NotificationID,
                                FromUser = wi.FromUser,
                                FromEmployeeNumber = wi.FromEmployeeNumber,
                                FromRole = wi.FromRole,
                                Subject = wi.Subject,
                                BeginDate = wi.BeginDate,
                                BeginDateHijri = wi.BeginDateHijri,
                                DueDate = wi.DueDate,
                                DueDateHijri = wi.DueDateHijri,
                                MessageType = wi.MessageType,
                                NotificationType = wi.NotificationType,
                                NotificationButtons = wi.ActionButtons.Select(b => new NotificationButtonExtended()
                                {
                                    Sequence = b.Sequence,
                                    Action = b.Action,
                                    LabelAR = b.LabelAR,
                                    LabelEN = b.LabelEN,
                                    IconCode = b.IconCode,
                                    IconColor = b.IconColor,
                                    Availability = b.Availability,
                                    MassAvailability = b.MassAvailability,
                                    NewResponder = b.NewResponder,
                                    SubmitAgain = b.SubmitAgain,
                                    CurrentColor = ""
                                }).ToList(),
                                IsWorkItemSelected = false,
                                SelectedNotificationButton = null,
                                NewResponder = -1,
                                NewResponderNumber = "",
                                NewResponderName = "",
                                Comments = "",
                                Error = "",
                            };

                            //Refresh the list so it shows new work items
                            workItems.Insert(0, newWorkItem);

                            // The new item goes to the top whatever its BeginDate. Notifying the
                            // insert at 0 keeps adapter positions in step with the list.
                            workItemsAdaptor.NotifyItemInserted(0);
                            WorkItemsLoaded?.Invoke(this, new EventArgs());
                        }

                        // A broadcast whose notificationInfo is blank skips this block and reaches
                        // the end of the handler doing nothing.
                        return;
                    }
                }
                else if (e.Action == BroadcastMessageTypes.NotificationDeleted.ToString())
                {
                    //Get arguments
                    if (e.GetStringExtra("userName").ToLower() == CachedDataObjects.User.UserName.ToLower() && !string.IsNullOrWhiteSpace(e.GetStringExtra("notificationIDs")))
                    {
                        // Acts only when the userName extra matches the cached user (both
                        // lower-cased) and IDs are present. IDs are split on '#', so "11##13"
                        // yields "11", "", "13", and the blank piece is skipped.
                        foreach (string nid in e.GetStringExtra("notificationIDs").Split('#'))
                        {
                            if (!string.IsNullOrWhiteSpace(nid))
                            {
                                //Get the handled work item id
                                long notificationID = long.Parse(nid);

                                //Find the position of the handled work item within the work items list bounded data collection
                                int index = workItems.FindIndex(w => w.NotificationID == notificationID);

                                // An ID that is not in the list is skipped here, but its system
                                // notification is still hidden below.
                                if (index != -1)
                                {
                                    //Remove the deleted item the its position within the list and notify the adapter
                                    workItems.RemoveAt(index);
                                    // Each removal is notified on its own, and listeners get
                                    // WorkItemsLoaded once per removed row.
                                    workItemsAdaptor.NotifyItemRemoved(index);

                                    // Feedback with the adaption of the data
                                    WorkItemsLoaded?.Invoke(this, new EventArgs());
                                }

                                //Hide notification
                                try
                                {
                                    var id = long.Parse(nid);
                                    // Maps the ID into int range: a value above int.MaxValue has
                                    // int.MaxValue subtracted. 2147483650 becomes 3, and 42 stays
                                    // 42.
                                    var finalId = id > int.MaxValue ? (int)(id - int.MaxValue) : (int)id;

                                    // Any failure while hiding is ignored, so one bad ID does not
                                    // stop the rest.
                                    MelvovanApp.NotificationsSystem.HideNotification(finalId);
                                }
                                catch (System.Exception) { }
                            }
                        }

                        return;
                    }
                }
                else if (e.Action == BroadcastMessageTypes.NotificationsStatusChanged.ToString())
                {
                    // A status change reloads the whole list. LoadData is not awaited here, so the
                    // handler returns while the load runs.
                    LoadData();
                }
            }
        }

        #endregion Controller Methods

        //*** Controller Event Handlers Start ***//

        #region Controller Events Handlers

        /// <summary>
        /// Responsible of handling layout refreshing when user pulls the swipe layout using his
        /// finger, then load the employee's work items list.
        /// </summary>
        private void UiEmployeeWorkItemsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Pull-to-refresh reloads the whole list the same way the first load does.
            LoadData();
        }

        /// <summary>
        /// Responsible of initiating the UI of the work item list item.
        /// </summary>
        private void WorkItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // Runs once for each new view holder. Views are cached under the keys the bind methods
            // read, and handlers are attached here once rather than on every bind, so they find
            // their row through the tags set during binding.
            try
            {
                //Get basic UI controls
                viewHolder.ReferencedViews.Add("senderAvatar", itemView.FindViewById<ImageView>(Resource.Id.senderAvatar));
                viewHolder.ReferencedViews.Add("senderAvatarSelectionMark", itemView.FindViewById<ImageView>(Resource.Id.senderAvatarSelectionMark));
                viewHolder.ReferencedViews.Add("workItemTypeIcon", itemView.FindViewById<ImageView>(Resource.Id.workItemTypeIcon));
                viewHolder.ReferencedViews.Add("senderName", itemView.FindViewById<TextView>(Resource.Id.senderName));
                viewHolder.ReferencedViews.Add("date", itemView.FindViewById<TextView>(Resource.Id.date));
                viewHolder.ReferencedViews.Add("subject", itemView.FindViewById<TextView>(Resource.Id.subject));
                viewHolder.ReferencedViews.Add("time", itemView.FindViewById<TextView>(Resource.Id.time));

                //Get actions button UI controls
                viewHolder.ReferencedViews.Add("actionButtonsScroll", itemView.FindViewById<HorizontalScrollView>(Resource.Id.actionButtonsScroll));
                viewHolder.ReferencedViews.Add("actionButtonsLayout", itemView.FindViewById<RelativeLayout>(Resource.Id.actionButtonsLayout));
                viewHolder.ReferencedViews.Add("actionsButtons", itemView.FindViewById<LinearLayout>(Resource.Id.actionsButtons));
                // Ten button slots are looked up by ID; all of them get the same click handler
                // below.
                viewHolder.ReferencedViews.Add("actionsButton1", itemView.FindViewById<TextView>(Resource.Id.actionButton1));
                viewHolder.ReferencedViews.Add("actionsButton2", itemView.FindViewById<TextView>(Resource.Id.actionButton2));
                viewHolder.ReferencedViews.Add("actionsButton3", itemView.FindViewById<TextView>(Resource.Id.actionButton3));
                viewHolder.ReferencedViews.Add("actionsButton4", itemView.FindViewById<TextView>(Resource.Id.actionButton4));
                viewHolder.ReferencedViews.Add("actionsButton5", itemView.FindViewById<TextView>(Resource.Id.actionButton5));
                viewHolder.ReferencedViews.Add("actionsButton6", itemView.FindViewById<TextView>(Resource.Id.actionButton6));
                viewHolder.ReferencedViews.Add("actionsButton7", itemView.FindViewById<TextView>(Resource.Id.actionButton7));
                viewHolder.ReferencedViews.Add("actionsButton8", itemView.FindViewById<TextView>(Resource.Id.actionButton8));
                viewHolder.ReferencedViews.Add("actionsButton9", itemView.FindViewById<TextView>(Resource.Id.actionButton9));
                viewHolder.ReferencedViews.Add("actionsButton10", itemView.FindViewById<TextView>(Resource.Id.actionButton10));
                viewHolder.ReferencedViews.Add("comments", itemView.FindViewById<EditText>(Resource.Id.comments));
                viewHolder.ReferencedViews.Add("newResponder", itemView.FindViewById<LinearLayout>(Resource.Id.newResponder));
                viewHolder.ReferencedViews.Add("newResponderAvatar", itemView.FindViewById<ImageView>(Resource.Id.newResponderAvatar));
                viewHolder.ReferencedViews.Add("newResponderName", itemView.FindViewById<TextView>(Resource.Id.newResponderName));
                viewHolder.ReferencedViews.Add("actionError", itemView.FindViewById<TextView>(Resource.Id.actionError));

                //Attach basic UI controls's event handlers
                ((ImageView)viewHolder.ReferencedViews["senderAvatar"]).Click += SenderAvatar_Click;

                ((EditText)viewHolder.ReferencedViews["comments"]).TextChanged += Comments_TextChanged;

                ((ImageView)viewHolder.ReferencedViews["newResponderAvatar"]).Click += NewResponder_Click;
                ((TextView)viewHolder.ReferencedViews["newResponderName"]).Click += NewResponder_Click;

                //Attach action buttons's event handlers
                TextView uiWorkItemNotificationActionButton1 = (TextView)viewHolder.ReferencedViews["actionsButton1"];
                TextView uiWorkItemNotificationActionButton2 = (TextView)viewHolder.ReferencedViews["actionsButton2"];
                TextView uiWorkItemNotificationActionButton3 = (TextView)viewHolder.ReferencedViews["actionsButton3"];
                TextView uiWorkItemNotificationActionButton4 = (TextView)viewHolder.ReferencedViews["actionsButton4"];
                TextView uiWorkItemNotificationActionButton5 = (TextView)viewHolder.ReferencedViews["actionsButton5"];
                TextView uiWorkItemNotificationActionButton6 = (TextView)viewHolder.ReferencedViews["actionsButton6"];
                TextView uiWorkItemNotificationActionButton7 = (TextView)viewHolder.ReferencedViews["actionsButton7"];
                TextView uiWorkItemNotificationActionButton8 = (TextView)viewHolder.ReferencedViews["actionsButton8"];
                TextView uiWorkItemNotificationActionButton9 = (TextView)viewHolder.ReferencedViews["actionsButton9"];
                TextView uiWorkItemNotificationActionButton10 = (TextView)viewHolder.ReferencedViews["actionsButton10"];

                // Every slot shares ActionButton_Click, and the slot's Tag says which action it
                // stands for.
                uiWorkItemNotificationActionButton1.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton2.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton3.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton4.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton5.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton6.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton7.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton8.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton9.Click += ActionButton_Click;
                uiWorkItemNotificationActionButton10.Click += ActionButton_Click;
            }
            catch (System.Exception ex)
            {
                MelvovanApp.HandleException(ex, Activity, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Responsible of loading the work item data in a list item.
        /// </summary>
        private void WorkItemsAdaptor_BindingRecyclerViewHolder(object sender, WorkItemExtended dataItem, RecyclerViewHolder viewHolder)
        {
            // isBinding surrounds both bind steps. Both steps catch their own exceptions, so the
            // flag is always reset afterwards.
            isBinding = true;
            BindBasicWorkItemData(dataItem, viewHolder);
            BindExtendedWorkItemData(dataItem, viewHolder);
            isBinding = false;
        }

        /// <summary>
        /// Responsible of handling item click event on the work items list.
        /// </summary>
        private void WorkItemsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (isLoading)
                return;

            // In multi-selection mode, a tap toggles the row's selection instead of opening it.
            if (WorkItemsMultiSelectionMode == true)
            {
                if (workItems[viewHolder.AdapterPosition].IsWorkItemSelected == true)
                    RemoveItemSelection(viewHolder.AdapterPosition);
                else
                    AddItemSelection(viewHolder.AdapterPosition);

                return;
            }

            var dataItem = workItems[viewHolder.AdapterPosition];

            // Outside that mode, a tap opens NotificationDetails with the item's notification ID.
            Intent notificationDetailIntent = new Intent(Context, typeof(NotificationDetails));
            notificationDetailIntent.PutExtra("notificationID", dataItem.NotificationID);
            Activity.StartActivity(notificationDetailIntent);
        }

        /// <summary>
        /// Responsible of handling item long click event on the work items list.
        /// </summary>
        private void WorkItemsAdaptor_ItemLongClick(object sender, RecyclerViewHolder viewHolder)
        {
            // Ignored while loading or when multi-selection is already on. Otherwise the mode is
            // turned on first and the pressed row selected second, so MuliSelectionStateChanged
            // fires before SelectedItemsChanged.
            if (isLoading)
                return;

            // Set to true if false and select long clicked
            if (WorkItemsMultiSelectionMode == false)
            {
                // Applying multi select
                WorkItemsMultiSelectionMode = true;
                // Handling the long click event by selecting current item
                AddItemSelection(viewHolder.AdapterPosition);
            }
        }

        /// <summary>
        /// Responsible of handling clicking sender avatar.
        /// </summary>
        private void SenderAvatar_Click(object sender, EventArgs e)
        {
            if (isLoading)
                return;

            // The view holder comes from the tag set in BindBasicWorkItemData, and the host
            // Activity is cast to BaseActivity for the profile display.
            var viewHolder = (RecyclerViewHolder)(((View)sender).Tag);
            var workItem = workItems[viewHolder.AdapterPosition];

            // Display employee profile
            Utils.ShowEmployeeShortProfile((BaseActivity)Activity, workItem.FromEmployeeNumber);
        }

        /// <summary>
        /// Responsible of handling clicking work item action buttons.
        /// </summary>
        private void ActionButton_Click(object sender, EventArgs e)
        {
            // Clicks raised while a row is being drawn are ignored.
            if (isBinding)
                return;
            var sentButton = (TextView)sender;

            // The tag set in ApplyVisibleActionButtonStyle supplies both the row and the exact
            // button object.
            NotificationActionButtonTag tag = (NotificationActionButtonTag)(((View)sender).Tag);

            var workItem = workItems[tag.ViewHolder.AdapterPosition];

            //If item not selected then ignore the control input
            //Check if different button was selected, clear action properties
            if (workItem.IsWorkItemSelected && workItem.SelectedNotificationButton != tag.ActionButton)
            {
                // Only a selected row accepts a choice. Choosing a different button resets the
                // responder, since it was picked for the old action; tapping the same button again
                // keeps it, and comments are kept in both cases.
                workItem.SelectedNotificationButton = tag.ActionButton;
                workItem.NewResponder = -1;
                workItem.NewResponderNumber = "";
                workItem.NewResponderName = "";
            }

            // The row is always redrawn, even when nothing changed, so the chosen button's colour
            // and the dependent views update.
            workItemsAdaptor.NotifyItemChanged(tag.ViewHolder.AdapterPosition);
        }

        /// <summary>
        /// Responsible of handling clicking new recipient section.
        /// </summary>
        private void NewResponder_Click(object sender, EventArgs e)
        {
            // Both the responder avatar and the responder name lead here.
            ShowEmployeesList((View)sender);
        }

        /// <summary>
        /// Responsible of reflecting the comments within an action menu to its equivalent property in the bounded data.
        /// </summary>
        private void Comments_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var action = (EditText)sender;
            var viewHolder = (RecyclerViewHolder)(((View)sender).Tag);
            // Copies the box text into the row's item on every change, including the change made
            // when binding sets Text.
            workItems[viewHolder.AdapterPosition].Comments = action.Text;
        }

        #endregion Controller Events Handlers

        //*** Events Start ***//

        #region Events

        public event EventHandler WorkItemsLoaded;
        /// <summary>
        /// Raised with the new mode value by ToggleWorkItemsMultiSelectionMode; WorkItemsLoaded,
        /// declared above, fires after loads, inserts and removals.
        /// </summary>
        public event EventHandler<bool> MuliSelectionStateChanged;
        /// <summary>
        /// Raised with SelectedItemsCount after each add, remove or clear of selection.
        /// </summary>
        public event EventHandler<int> SelectedItemsChanged;

        #endregion Events

        //*** Classes Business Logic Start***//

        #region Objects Declaration

        internal class NotificationActionButtonTag : Java.Lang.Object
        {
            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored as a View's Tag, pairing a row's
            /// view holder with the button object that one slot shows.
            /// </summary>
            public NotificationActionButtonTag(RecyclerViewHolder viewHolder, NotificationButtonExtended actionButton)
            {
                this.ViewHolder = viewHolder;
                this.ActionButton = actionButton;
            }

            public RecyclerViewHolder ViewHolder { get; private set; }
            public NotificationButtonExtended ActionButton { get; private set; }
        }

        #endregion Objects Declaration
    }
}
