/*
 * Drives the app's work list through AppFixture as a signed-in user taps it, and checks each
 * action path against the server's state instead of the screen alone. Each test takes a fixture
 * for user 1002 through `using`, opens the list with OpenWorkList, taps views by id, then reads
 * the screen text and the server's history. History and HistoryCount read a request's history
 * straight from ServerState. Before any tap, tests snapshot the history count so they can prove a
 * refused action sent nothing.
 */
using System.Linq;
using Melvovan.AndroidClient;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;
using Screens = Melvovan.Tests.Jobs.WorkItemsTests;

namespace Melvovan.Tests.Rules
{
    /// <summary>
    /// The rules under the work list's actions (private to the screens, so tried through them):
    /// the action dialog's checks, the new responder that starts at -1, and the result per item of
    /// a multiple submission.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class WorkItemsTests
    {
        [Fact]
        public void ActionDialog_RefusesNoActionAndAMissingNewResponder_AndSendsNothing()
        {
            // Each test gets its own fixture, with a fresh server data copy and device folder, so
            // state never leaks between tests.
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                var item = app.State.WorkItems(noura, "", false)[0];
                // Taken before any tap; comparing it at the end shows that no request reached the
                // server.
                int history = HistoryCount(app, item.NotificationID);
                OpenWorkList(app);
                app.Click("uiWorkItemsList", 0);
                app.Wait();
                app.Click("uiNotificationDetailsAction");

                // With no action button chosen, confirming must keep the dialog and show the
                // select-action message.
                app.Dialog("positive");
                Assert.Equal(new[] { Screens.Text(app, Resource.String.prgSelectWorkItemActionMsg) }, Screens.Values(app.Screen(), "uiWorkItemNotificationActionError"));

                // Button 3 is the one whose message names "Reassign", and it needs a new
                // responder, so confirming still fails.
                app.Click("actionButton3");
                app.Dialog("positive");
                app.Wait();
                string screen = app.Screen();
                // The alert is still over NotificationDetails, so the dialog stayed open rather
                // than submitting.
                Assert.StartsWith("== AlertDialog over NotificationDetails ==", screen.Trim());
                Assert.Equal(new[] { Screens.Text(app, Resource.String.prgSelectNewResponderMsg, "Reassign") }, Screens.Values(screen, "uiWorkItemNotificationActionError"));

                Assert.Contains(app.State.WorkItems(noura, "", false), w => w.NotificationID == item.NotificationID);
                Assert.Equal(history, HistoryCount(app, item.NotificationID));
            }
        }

        [Fact]
        public void NewResponder_StartsAtMinusOne_IsRequiredByReassign_AndResetsWhenTheActionChanges()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                var item = app.State.WorkItems(noura, "", false)[0];
                int history = HistoryCount(app, item.NotificationID);
                // The label shown while the new responder is still -1, that is, none chosen.
                string none = Screens.Text(app, Resource.String.label_SelectNewRecipient);
                OpenWorkList(app);

                // The long press comes before the row's own buttons are used, and the submit goes
                // through the home floating button.
                app.LongClick("uiWorkItemsList", 0);
                app.Click("uiWorkItemsList", 0, "actionButton3");
                Assert.Equal(new[] { none }, Screens.Values(app.Screen(), "newResponderName"));

                app.Click("ui_home_floating_button");
                string screen = app.Screen();
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                // The refusal is reported on HomeActivity in the row's actionError, and the
                // unchanged history confirms nothing was sent.
                Assert.Equal(new[] { Screens.Text(app, Resource.String.msg_NoNewRecipientWasSelected, "Reassign") }, Screens.Values(screen, "actionError"));
                Assert.Equal(history, HistoryCount(app, item.NotificationID));

                app.Click("uiWorkItemsList", 0, "newResponderName");
                app.Wait();
                app.Click("layoutEmployeesList_List", 0);
                Assert.NotEqual(new[] { none }, Screens.Values(app.Screen(), "newResponderName"));
                // Switching to button 1 and back to button 3 must clear the chosen responder back
                // to the none label.
                app.Click("uiWorkItemsList", 0, "actionButton1");
                app.Click("uiWorkItemsList", 0, "actionButton3");
                Assert.Equal(new[] { none }, Screens.Values(app.Screen(), "newResponderName"));
            }
        }

        [Fact]
        public void MultipleSubmission_ReportsEachItemsResult_AndDropsOnlyTheDoneOnes()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                var items = app.State.WorkItems(noura, "", false);
                OpenWorkList(app);

                app.LongClick("uiWorkItemsList", 0);
                app.Click("uiWorkItemsList", 1);
                app.Click("uiWorkItemsList", 0, "actionButton2");
                app.Click("uiWorkItemsList", 1, "actionButton2");
                // Another device closes the first item before these are sent.
                app.State.Act(noura, new WorkItemActionRequest() { NotificationID = items[0].NotificationID, Action = "APPROVE", NewResponderUserID = -1, Comments = "" });
                app.Click("ui_home_floating_button");
                // Two confirmations come before the submission runs.
                app.Dialog("positive");
                app.Dialog("positive");
                app.Wait();

                string results = app.Screen();
                Assert.Equal(new[] { Screens.Text(app, Resource.String.msg_WorkItemsMassActionsSubmitResultsSuccess, "1") }, Screens.Values(results, "successCount"));
                // "errrorCount" is the view id as the layout spells it.
                Assert.Equal(new[] { Screens.Text(app, Resource.String.msg_WorkItemsMassActionsSubmitResultsFail, "1") }, Screens.Values(results, "errrorCount"));
                app.Dialog("positive");
                string screen = app.Screen();
                // Only the failed item stays listed, and the badge counts one; the REJECTed item
                // is gone.
                Assert.Equal(new[] { items[0].Subject }, Screens.Values(screen, "subject"));
                Assert.Equal(new[] { "1" }, Screens.Values(screen, "count_badge"));
                // Item 0's last entry is the server-side APPROVE, because its own submit failed;
                // item 1's is REJECT, which shows button 2 sends REJECT.
                Assert.Equal("APPROVE", History(app, items[0].NotificationID).Last().Action);
                Assert.Equal("REJECT", History(app, items[1].NotificationID).Last().Action);
            }
        }

        /// <summary>
        /// Expects the sign-in form to be showing; tab 1 is the work list.
        /// </summary>
        private static void OpenWorkList(AppFixture app)
        {
            app.SignIn("noura", "Noura@123");
            app.Click("ui_home_tab_layout", 1);
            app.Wait();
        }

        private static System.Collections.Generic.List<HistoryRecord> History(AppFixture app, long notificationID)
        {
            // First throws if no notification has this id.
            return app.State.Notifications.First(n => n.NotificationID == notificationID).Request.History;
        }

        private static int HistoryCount(AppFixture app, long notificationID)
        {
            return History(app, notificationID).Count;
        }
    }
}
