/*
 * These tests run the app through AppFixture and read or change the server directly through
 * app.State. Push messages are sent as "key=value" words, and the tests then check the status bar,
 * the screen text and the server's list of push devices. SubmitLetterRequest gives noura a fresh
 * work item by submitting a letter request as sara, then finds the one NotificationID that was not
 * there before. Values pulls the quoted text of each TextView with a given id out of a screen
 * dump, and Lines turns the notification text into trimmed, non-empty lines. Each test makes its
 * own AppFixture in a using block, so the server and device folder are torn down at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Firebase.Iid;
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Models.SelfService;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// Push notifications for a manager (noura): the device's enrolment, a pushed work item in the
    /// status bar and the open work list, opening it from its notification, and a push meant for
    /// another user or with no type.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PushTests
    {
        [Fact]
        public void Registration_EnrolsTheDevicesToken_AgainForANewToken_AndLogOutUnenrolsIt()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("noura", "Noura@123");

                // Signing in is enough to enrol the device: a single entry appears for employee
                // 1002, holding the token that FirebaseInstanceId reports.
                var device = Assert.Single(app.State.PushDevices);
                Assert.Equal("1002", device.EmployeeNumber);
                Assert.Equal(FirebaseInstanceId.Instance.Token, device.RegistrationToken);

                // A new token has to update the same entry, with the same DeviceID, rather than
                // add a second one; the Assert.Single below fails if a second entry appears.
                string token = app.Session.NewToken();

                var again = Assert.Single(app.State.PushDevices);
                Assert.Equal(device.DeviceID, again.DeviceID);
                Assert.Equal(token, again.RegistrationToken);
                Assert.NotEqual(device.RegistrationToken, token);

                // Logout asks for confirmation, which the positive button gives. Wait lets the
                // unenrol reach the server before the device list is read.
                app.Menu("sidemenu_logout");
                app.Dialog("positive");
                app.Wait();

                Assert.Empty(app.State.PushDevices);
            }
        }

        [Fact]
        public void WorkItemAdded_PostsItsNotificationAndGrowsTheList_ClosedAndSyncFollowTheServer()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                // The list is captured before the item exists, so the expected subjects after the
                // push are the new subject followed by these.
                string[] before = Values(OpenWorkList(app), "subject");
                var item = SubmitLetterRequest(app);

                app.Push("messageType=WorkItemAdded", "notificationIDs=" + item.NotificationID, "userName=noura");
                string screen = app.Screen();

                // Two notifications are expected: one for the item, as "sender - subject", and a
                // summary that counts the new notifications.
                Assert.Equal(new[] { "[0] " + item.FromUser + " - " + item.Subject, "[1] 1 new notifications -" }, Lines(app.Notifications()));
                Assert.Equal(new[] { item.Subject }.Concat(before), Values(screen, "subject"));
                Assert.Equal(new[] { "3" }, Values(screen, "count_badge"));

                // Closing the item has to remove both notifications and take the item off the
                // list, with no reload from the server.
                app.Push("messageType=WorkItemClosed", "notificationIDs=" + item.NotificationID, "userName=noura");

                Assert.Equal(new[] { "(no notifications)" }, Lines(app.Notifications()));
                Assert.Equal(before, Values(app.Screen(), "subject"));

                // Another device approves an item; the sync reloads the list from the server.
                var oldest = app.State.WorkItems(noura, "", false).Last();
                app.State.Act(noura, new WorkItemActionRequest() { NotificationID = oldest.NotificationID, Action = "APPROVE", NewResponderUserID = -1, Comments = "" });
                // This push carries no notification IDs, so the expected subjects and badge count
                // come from whatever the server holds after the approval.
                app.Push("messageType=WorkItemsSync", "userName=noura");
                app.Wait();
                screen = app.Screen();

                var items = app.State.WorkItems(noura, "", false);
                Assert.Equal(items.Select(w => w.Subject), Values(screen, "subject"));
                Assert.Equal(new[] { items.Count.ToString() }, Values(screen, "count_badge"));
            }
        }

        [Fact]
        public void Notification_OpensTheDetailsOfItsWorkItem()
        {
            using (var app = new AppFixture())
            {
                OpenWorkList(app);
                var item = SubmitLetterRequest(app);
                app.Push("messageType=WorkItemAdded", "notificationIDs=" + item.NotificationID, "userName=noura");

                // Index 0 is the item's own notification, not the summary, so tapping it has to
                // open that item's details.
                app.TapNotification(0);
                app.Wait();
                string screen = app.Screen();

                Assert.StartsWith("== NotificationDetails ==", screen.Trim());
                Assert.Equal(new[] { item.NotificationID.ToString() }, Values(screen, "uiNHRequestID"));
                Assert.Equal(new[] { item.Subject }, Values(screen, "uiNHSubject"));
            }
        }

        [Fact]
        public void PushForAnotherUserOrWithNoType_ShowsNothingAndLeavesTheList()
        {
            using (var app = new AppFixture())
            {
                string before = OpenWorkList(app);
                var item = SubmitLetterRequest(app);

                // The first push names sara while noura is signed in, and the second has no
                // messageType. Neither may post a notification or change any part of the screen.
                app.Push("messageType=WorkItemAdded", "notificationIDs=" + item.NotificationID, "userName=sara");
                app.Push("notificationIDs=" + item.NotificationID, "userName=noura");

                Assert.Equal(new[] { "(no notifications)" }, Lines(app.Notifications()));
                Assert.Equal(before, app.Screen());
            }
        }

        /// <summary>
        /// Noura signs in and opens her work list; returns the screen.
        /// </summary>
        private static string OpenWorkList(AppFixture app)
        {
            app.SignIn("noura", "Noura@123");
            app.Click("ui_home_tab_layout", 1);
            app.Wait();
            return app.Screen();
        }

        /// <summary>
        /// Sara asks for a letter, as from her own device: the server gives noura a new work item,
        /// which is returned.
        /// </summary>
        private static WorkItem SubmitLetterRequest(AppFixture app)
        {
            EmployeeRecord sara = app.State.FindEmployee("1003");
            EmployeeRecord noura = app.State.FindEmployee("1002");
            // The IDs are recorded before submitting so the new item can be found by difference.
            // Single fails if the submit produced no new item or more than one.
            var before = app.State.WorkItems(noura, "", false).Select(w => w.NotificationID).ToList();
            var request = new SelfServiceRequest()
            {
                Action = SelfServiceRequestActionType.Create,
                ValidateOnly = false,
                RequestFields = new Dictionary<string, RequestField>()
                {
                    { "LETTER_TYPE", new RequestField() { FieldValue = new ListOfValuesEntry() { ListCode = "SALARY" } } },
                    { "ADDRESSED_TO", new RequestField() { FieldValue = new ListOfValuesEntry() { ListCode = "Al Rajhi Bank" } } },
                    { "COPIES", new RequestField() { FieldValue = new ListOfValuesEntry() { ListCode = "1" } } }
                }
            };
            // An empty State in the result is taken to mean the server accepted the request.
            Assert.Equal("", app.State.Submit(sara, sara, app.State.FindService("XXX_LETTER_REQUEST"), request).State);
            return app.State.WorkItems(noura, "", false).Single(w => !before.Contains(w.NotificationID));
        }

        private static string[] Values(string screen, string id)
        {
            // The id goes into the pattern unescaped, so it must not contain regex metacharacters.
            // Multiline lets ^ and $ match at each line. For example, the line subject TextView
            // "Salary" yields Salary.
            return Regex.Matches(screen, @"^\s*" + id + " TextView \"(.*)\"$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        private static string[] Lines(string text)
        {
            // Trim also strips '\r', so CRLF text gives the same lines. Dropping blank lines
            // leaves "(no notifications)" as the only line when the status bar is empty.
            return text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }
    }
}
