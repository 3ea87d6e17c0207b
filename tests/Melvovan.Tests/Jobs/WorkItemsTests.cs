/*
 * Signs in as a manager or a requester through AppFixture and checks the work list and the
 * requests screens against the fake server's data in app.State. Expected values are read from
 * app.State before the UI runs. After the UI has acted, the same state is read again to show that
 * the server got each action. Screen dumps hold lines of the form `id Type "text"`, and Values
 * pulls the texts for an id in order, so most asserts compare ordered lists. OpenWorkList signs in
 * and opens the work list tab, and Text formats a string resource through the top activity.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Melvovan.AndroidClient;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// The work list of a manager (noura): its items and count, acting on many at once, a work
    /// item's details and its action, and a requester's (sara's) pending request escalated.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class WorkItemsTests
    {
        [Fact]
        public void WorkList_ShowsTheServersItemsWithTheirCount_AndAPullReloadsThem()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                // These are noura's items as the server holds them, in the order the list shows
                // them. The later asserts leave exactly items[1] once items[0] is approved, so
                // there are two.
                var items = app.State.WorkItems(noura, "", false);

                string screen = OpenWorkList(app, "noura", "Noura@123");

                // Subjects must match in order, and the badge must show the count as its only
                // text.
                Assert.Equal(items.Select(w => w.Subject), Values(screen, "subject"));
                Assert.Equal(new[] { items.Count.ToString() }, Values(screen, "count_badge"));

                // Another device approves the first item; a pull shows the list without it.
                app.State.Act(noura, new WorkItemActionRequest() { NotificationID = items[0].NotificationID, Action = "APPROVE", NewResponderUserID = -1, Comments = "" });
                // Acting on the server directly does not change the list already shown. The pull
                // on the swipe refresh reloads it, and Wait lets the load finish before the screen
                // is read.
                app.Pull("uiEmployeeWorkItemsSwipeRefresh");
                app.Wait();
                screen = app.Screen();

                Assert.Equal(new[] { items[1].Subject }, Values(screen, "subject"));
                // The badge drops from 2 to 1 along with the list.
                Assert.Equal(new[] { "1" }, Values(screen, "count_badge"));
            }
        }

        [Fact]
        public void MultiSelection_SubmitsEachItemsAction_WithACommentAndANewResponderFromTheSearch()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                EmployeeRecord khalid = app.State.FindEmployee("1001");
                // The items are read before the mass action, because afterwards noura has none.
                var items = app.State.WorkItems(noura, "", false);
                OpenWorkList(app, "noura", "Noura@123");

                // The long click on row 0 starts multi-selection, and the plain click on row 1
                // adds that row to it.
                app.LongClick("uiWorkItemsList", 0);
                app.Click("uiWorkItemsList", 1);
                // Each selected row gets its own action button. The history check below shows row
                // 0 ending as REASSIGN, and its newResponderName field opens the employee search.
                app.Click("uiWorkItemsList", 0, "actionButton3");
                app.Click("uiWorkItemsList", 1, "actionButton1");
                app.Click("uiWorkItemsList", 0, "newResponderName");
                // Typing alone does not search: the IME search action sends the query, and Wait
                // lets the results load before exactly khalid is expected.
                app.Type("layoutEmployeesList_SearchBox", "khalid");
                app.Ime("layoutEmployeesList_SearchBox", "search");
                app.Wait();
                Assert.Equal(new[] { khalid.Profile.FullNameEN }, Values(app.Screen(), "employeeListItem_EmployeeName"));
                // Picking the first result makes khalid row 0's new responder.
                app.Click("layoutEmployeesList_List", 0);

                // The floating button submits the selection; the comment is typed, both dialogs
                // are confirmed, and Wait lets the submit finish before the results are read.
                app.Click("ui_home_floating_button");
                app.Type("comments", "Khalid, please take this one");
                app.Dialog("positive");
                app.Dialog("positive");
                app.Wait();
                string results = app.Screen();
                // The result texts are the resource formats filled with the counts: 2 submitted, 0
                // failed.
                Assert.Equal(new[] { Text(app, Resource.String.msg_WorkItemsMassActionsSubmitResultsSuccess, "2") }, Values(results, "successCount"));
                Assert.Equal(new[] { Text(app, Resource.String.msg_WorkItemsMassActionsSubmitResultsFail, "0") }, Values(results, "errrorCount"));
                app.Dialog("positive");

                string screen = app.Screen();
                // After the results dialog closes, the list shows no subjects and no badge at all.
                Assert.Empty(Values(screen, "subject"));
                Assert.Empty(Values(screen, "count_badge"));
                Assert.Empty(app.State.WorkItems(noura, "", false));
                // Both went on to khalid: one reassigned with the comment, one approved to its next level.
                Assert.Equal(items.Select(w => w.Subject).OrderBy(s => s), app.State.WorkItems(khalid, "", false).Select(w => w.Subject).OrderBy(s => s));
                // The last history entry of the first item's request records the reassignment,
                // with the typed comment and khalid as its target.
                var reassigned = app.State.Notifications.First(n => n.NotificationID == items[0].NotificationID).Request.History.Last();
                Assert.Equal("REASSIGN", reassigned.Action);
                Assert.Equal("Khalid, please take this one", reassigned.Comment);
                Assert.Equal(khalid.Number, reassigned.ToNumber);
            }
        }

        [Fact]
        public void WorkItem_ShowsItsDetails_DownloadsItsAttachment_AndItsActionLeavesTheList()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                EmployeeRecord khalid = app.State.FindEmployee("1001");
                var items = app.State.WorkItems(noura, "", false);
                // These are the item's details as the server would give them to noura, for
                // comparison with the details screen.
                var info = app.State.NotificationDetails(noura, items[1].NotificationID, false, false);
                // Single requires this request to have exactly one attachment.
                var attachment = app.State.Notifications.First(n => n.NotificationID == items[1].NotificationID).Request.Attachments.Single();
                OpenWorkList(app, "noura", "Noura@123");

                app.Click("uiWorkItemsList", 1);
                app.Wait();
                string screen = app.Screen();
                Assert.Equal(new[] { info.Head.NotificationID.ToString() }, Values(screen, "uiNHRequestID"));
                // Each shown field value starts with U+2068 (FIRST STRONG ISOLATE), so the
                // expected texts add it in front.
                Assert.Equal(info.Fields.Select(f => "\u2068" + f.FieldValue.ListDescription), Values(screen, "uiValue"));
                // History rows read "user - action", one per history entry, in order.
                Assert.Equal(info.History.Select(h => h.FromUser + " - " + h.Action), Values(screen, "uiHistory_User_ACTION"));
                Assert.Equal(new[] { attachment.Info.Title }, Values(screen, "uiAttachmentTitle"));

                app.Click("uiNotificationRequestDetailsAttachmentsLis", 0);
                app.Wait();
                // Tapping the attachment's row downloads it into DataFolder/files/Download under
                // its file name, and its bytes must equal the stored content.
                Assert.Equal(attachment.Content, File.ReadAllBytes(Path.Combine(app.DataFolder, "files", "Download", attachment.Info.FileName)));

                app.Click("uiNotificationDetailsAction");
                // Only buttons with a non-empty Action are shown; the pattern "actionButton\d+"
                // collects every numbered button's label in order.
                Assert.Equal(info.ActionButtons.Where(b => b.Action != "").Select(b => b.LabelEN), Values(app.Screen(), "actionButton\\d+"));
                // On this item actionButton1 ends as APPROVE in the history check below, with the
                // typed comment.
                app.Click("actionButton1");
                app.Type("uiWorkItemNotificationActionComments", "Get well soon");
                app.Dialog("positive");
                app.Wait();

                // Back on the work list, which dropped the item on the broadcast, with no refresh.
                screen = app.Screen();
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                Assert.Equal(new[] { items[0].Subject }, Values(screen, "subject"));
                Assert.Equal(new[] { "1" }, Values(screen, "count_badge"));
                var history = app.State.Notifications.First(n => n.NotificationID == items[1].NotificationID).Request.History.Last();
                Assert.Equal("APPROVE", history.Action);
                Assert.Equal("Get well soon", history.Comment);
                // The approval moves the item on to khalid's list.
                Assert.Contains(app.State.WorkItems(khalid, "", false), w => w.Subject == items[1].Subject);
            }
        }

        [Fact]
        public void PendingRequest_EscalatedByTheRequester_LandsInTheNextManagersWorkList()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord sara = app.State.FindEmployee("1003");
                // Single requires sara to have exactly one pending request.
                var pending = app.State.PendingRequests(sara, false).Single();
                app.SignIn("sara", "Sara@123");

                app.Menu("sidemenu_employee_requests");
                app.Wait();
                string screen = app.Screen();
                Assert.Equal(new[] { pending.ProcessName }, Values(screen, "processName"));
                Assert.Equal(new[] { pending.PendingWith }, Values(screen, "pendingWithEmployeeName"));

                app.Click("employeePendingRequestsList", 0);
                app.Wait();
                Assert.Equal(new[] { pending.NotificationID.ToString() }, Values(app.Screen(), "uiNHRequestID"));
                // On a pending request the details action escalates it once confirmed, and the
                // dialog then shows the escalation-done text.
                app.Click("uiNotificationDetailsAction");
                app.Dialog("positive");
                app.Wait();
                Assert.Equal(new[] { Text(app, Resource.String.NA_prgSubmitEscalationDone) }, Values(app.Screen(), "uiGenericDialog_Message"));

                // The message is closed and two Back presses follow; the logout is then confirmed
                // before khalid signs in.
                app.Dialog("positive");
                app.Back();
                app.Back();
                app.Menu("sidemenu_logout");
                app.Dialog("positive");
                app.Wait();
                screen = OpenWorkList(app, "khalid", "Khalid@123");
                // The escalated request appears in khalid's work list, with its process name as
                // the subject.
                Assert.Equal(new[] { pending.ProcessName }, Values(screen, "subject"));
            }
        }

        #region Helpers

        /// <summary>
        /// Signs in, selects tab index 1 of the home tab layout, which these tests use as the work
        /// list, and waits for the list to load before returning the dump.
        /// </summary>
        private static string OpenWorkList(AppFixture app, string user, string password)
        {
            app.SignIn(user, password);
            app.Click("ui_home_tab_layout", 1);
            app.Wait();
            return app.Screen();
        }

        /// <summary>
        /// The texts of the views with the id (a pattern) on the screen, in order.
        /// </summary>
        internal static string[] Values(string screen, string id)
        {
            // Multiline makes ^ match at every line start. A line matches when it has leading
            // whitespace, then the id, a space, one word (the view type) and a quoted text. For
            // example, `  subject TextView "Leave"` with id "subject" gives "Leave". The id is
            // used as a regex, so "actionButton\d+" matches every numbered button. The greedy
            // group runs to the line's last quote.
            return Regex.Matches(screen, "^\\s*" + id + " \\w+ \"(.*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        internal static string Text(AppFixture app, int id, params object[] args)
        {
            // The top activity provides the string, so there must be an activity on screen when
            // this is called.
            return string.Format(app.Session.Device.Activities.Top.GetString(id), args);
        }

        #endregion
    }
}
