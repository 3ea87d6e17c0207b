/*
 * Drives the self-service flows through AppFixture and checks both the screen dumps and the
 * records the fixture's server state keeps. Browsing compares the group and service lists with the
 * configured services ordered by Sequence. A new request is filled field by field (list-of-values
 * search, calendar, typed values, an attachment) and must arrive as a request record plus a work
 * item for the manager. Existing transaction 5001 is updated and deleted, and a manager files a
 * request for a team member. OpenService signs in and opens a service of the first group, and
 * Values reads any widget's quoted text by id.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// Self-services: browsing the services, a new request with its form and attachment, the
    /// transactions of a service (details, update, delete), and a request made by a manager
    /// (noura) for a member of her team.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SelfServiceTests
    {
        [Fact]
        public void Browse_ShowsTheGroupThenItsServicesInSequence_AndAServiceOpensItsTransactions()
        {
            using (var app = new AppFixture())
            {
                var services = app.State.Data.SelfServices.Select(s => s.Service).ToList();
                app.SignIn("sara", "Sara@123");

                app.Click("ui_home_floating_button");
                app.Wait();
                string screen = app.Screen();
                // The first list is ordered by Sequence and compared by English description.
                Assert.Equal(services.Where(s => s.ParentID == "").OrderBy(s => s.Sequence).Select(s => s.DescriptionEN), Values(screen, "uiSelfServiceName"));

                // Tapping the first group shows its services, with the group's name as the toolbar
                // title.
                app.Click("uiSelfServicesList", 0);
                screen = app.Screen();
                Assert.Equal(new[] { "Personnel requests" }, Values(screen, "uiSelfServiceListToolbar"));
                Assert.Equal(services.Where(s => s.ParentID == "XXX_HR_REQUESTS").OrderBy(s => s.Sequence).Select(s => s.DescriptionEN), Values(screen, "uiSelfServiceName"));

                // The group's second service opens its transactions, here a single one, and the
                // menu offers a new request.
                app.Click("uiSelfServicesList", 1);
                app.Wait();
                screen = app.Screen();
                Assert.Contains("== TransactionsActivity ==", screen);
                Assert.Equal(new[] { "Transaction #5003" }, Values(screen, "uiTransactionName"));
                Assert.Contains("uiTransactionsMenuAdd=\"New request\"", screen);
            }
        }

        [Fact]
        public void NewRequest_RefusesAnEmptyRequiredField_ThenSubmitsTheFormWithItsAttachment_ToTheManagersWorkList()
        {
            using (var app = new AppFixture())
            {
                EmployeeRecord noura = app.State.FindEmployee("1002");
                // The attachment is a text file written into the fixture's data folder so the
                // picker can return it.
                string file = Path.Combine(app.DataFolder, "ticket.txt");
                File.WriteAllText(file, "Riyadh - Jeddah");
                // A maximum of 0 sets no upper limit on the attachments.
                app.State.Data.SelfServices.Single(s => s.Service.ServiceID == "XXX_LEAVE_REQUEST").Service.MaximumAttachments = 0;
                // Service 0 of the first group, signed in as employee 1003.
                OpenService(app, "sara", "Sara@123", 0);
                app.Menu("uiTransactionsMenuAdd");
                app.Wait();

                // Saving the empty form shows an error dialog; once it is dismissed, the required
                // leave-type field carries its error.
                app.Click("SelfServiceSave");
                app.Wait();
                Assert.Contains("Fix the errors in the form and try again.", app.Screen());
                app.Dialog("positive");
                Assert.Contains("hint=\"Leave type *\" error=\"This field is required.\"", app.Screen());

                // The list of values, searched on the server.
                app.Touch("SelfServiceFormFieldInputValue#0", "end");
                app.Type("searchBox", "Sick");
                app.Touch("searchBox", "end");
                app.Wait();
                Assert.Equal(new[] { "Remove", "Sick leave" }, Values(app.Screen(), "listOfValuesEntryDescription"));
                app.Dialog("item", 1);
                app.Wait();

                // The calendar opens on this month; the cell of its 15th day is picked.
                DateTime today = DateTime.Today, picked = new DateTime(today.Year, today.Month, 15);
                app.Touch("SelfServiceFormFieldInputValue#1", "end");
                Assert.Contains("uiCalendarTypeHijriSwitch Switch \"\" [ ]", app.Screen());
                // Cells count from a Sunday-first week, so day d sits at d − 1 plus the first
                // day's DayOfWeek (Sunday is 0). If the 1st is a Wednesday (3), the 15th is cell
                // 14 + 3 = 17.
                app.Click("uiGridLayot", 14 + (int)new DateTime(today.Year, today.Month, 1).DayOfWeek);
                app.Dialog("positive");
                app.Wait();
                // Two days from the 15th put the end date on the 16th, as the form's fourth value
                // shows.
                app.Type("SelfServiceFormFieldInputValue#2", "2");
                app.Touch("SelfServiceFormFieldInputValue#5", "1", 1);
                app.Wait();
                app.Type("SelfServiceFormFieldInputValue#5", "Flu");

                // The attachment form takes a title, a description and a picked file of MIME type
                // text/plain.
                app.Click("AddAttachment");
                app.Type("SelfServiceRequestAttachmentFormTitleValue", "Ticket");
                app.Type("SelfServiceRequestAttachmentDescriptionValue", "Flight");
                app.Touch("SelfServiceRequestAttachmentFormFile", "end");
                app.Pick(file, "text/plain");
                app.Dialog("positive");
                app.Wait();
                string screen = app.Screen();
                // Field order is leave type, start, days, end, a fifth value, then reason; the end
                // date is start plus days minus one.
                Assert.Equal(new[] { "Sick leave", picked.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "2", picked.AddDays(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "30", "Flu" },
                    Values(screen, "SelfServiceFormFieldInputValue"));
                Assert.Equal(new[] { "Ticket" }, Values(screen, "attachmentTitle"));
                // The AddAttachment button is still shown after one attachment because the maximum
                // was set to 0.
                Assert.Matches("(?m)^\\s*AddAttachment ", screen);

                // Saving and then confirming leads to a success screen that lists the approvers'
                // names in the expected order.
                app.Click("SelfServiceSave");
                app.Wait();
                app.Dialog("positive");
                app.Wait();
                screen = app.Screen();
                Assert.Equal(new[] { "Noura Mohammed Ali Al-Qahtani", "Khalid Saad Abdullah Al-Harbi" }, Values(screen, "SelfServiceSuccessResponseApproverName"));

                // The newest request record holds values under field codes, with the leave type
                // stored as code SICK and dates as yyyy-MM-dd.
                RequestRecord request = app.State.Requests.Last();
                Assert.Equal("SICK", request.Values["LEAVE_TYPE"]);
                Assert.Equal(picked.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), request.Values["START_DATE"]);
                Assert.Equal("2", request.Values["DAYS"]);
                Assert.Equal("Flu", request.Values["REASON"]);
                // The stored attachment bytes, read as UTF-8, must equal the text written earlier.
                Assert.Equal("Riyadh - Jeddah", Encoding.UTF8.GetString(request.Attachments.Single().Content));
                // The request's open notification must appear in employee 1002's work list.
                Assert.Contains(app.State.WorkItems(noura, "", false), w => w.NotificationID == request.OpenNotificationID);

                // Dismissing the success screen returns to the transactions, which now include the
                // new one.
                app.Dialog("positive");
                app.Wait();
                Assert.Contains("Transaction #" + request.TransactionID, app.Screen());
            }
        }

        [Fact]
        public void Transaction_ShowsItsFieldsAndAttachments_AndUpdateResubmitsItFilledIn()
        {
            using (var app = new AppFixture())
            {
                OpenService(app, "sara", "Sara@123", 0);
                // Service 0 of employee 1003 starts with one transaction, 5001.
                Assert.Equal(new[] { "Transaction #5001" }, Values(app.Screen(), "uiTransactionName"));

                app.Click("uiEmployeeTransactionsList", 0);
                app.Wait();
                string screen = app.Screen();
                // Each detail value begins with U+2068, a Unicode bidi isolate mark, and the last
                // one is the status. The update form below shows the same values without the mark
                // or the status.
                Assert.Equal(new[] { "\u2068Annual leave", "\u206816/03/2025", "\u20685", "\u206820/03/2025", "\u206821", "\u2068Family visit", "\u2068Approved" }, Values(screen, "uiFieldValue"));
                Assert.Equal(new[] { "Travel plan" }, Values(screen, "uiTransactionName"));

                app.Click("uiEmployeeTransactionDetailsAction");
                app.Click("uiTransactionActionUpdate");
                app.Wait();
                Assert.Equal(new[] { "Annual leave", "16/03/2025", "5", "20/03/2025", "21", "Family visit" }, Values(app.Screen(), "SelfServiceFormFieldInputValue"));
                // Four days from 16/03/2025 put the end on 19/03/2025 (16 + 4 − 1), stored as
                // 2025-03-19.
                app.Type("SelfServiceFormFieldInputValue#2", "4");
                app.Touch("SelfServiceFormFieldInputValue#5", "1", 1);
                app.Wait();
                app.Click("SelfServiceSave");
                app.Wait();
                app.Dialog("positive");
                app.Wait();
                Assert.Contains("SelfServiceSuccessResponseApproverName", app.Screen());

                RequestRecord request = app.State.Requests.Last();
                // The new request points back to 5001 through OriginalTransactionID and waits as
                // Pending.
                Assert.Equal(5001, request.OriginalTransactionID);
                Assert.Equal("4", request.Values["DAYS"]);
                Assert.Equal("2025-03-19", request.Values["END_DATE"]);
                Assert.Equal(ServerState.Pending, request.Status);
            }
        }

        [Fact]
        public void Transaction_Delete_SendsTheDeleteAction_AndOnceApprovedTheListNoLongerShowsIt()
        {
            using (var app = new AppFixture())
            {
                OpenService(app, "sara", "Sara@123", 0);
                app.Click("uiEmployeeTransactionsList", 0);
                app.Wait();
                app.Click("uiEmployeeTransactionDetailsAction");
                app.Click("uiTransactionActionDelete");
                app.Wait();
                // As with a new request, saving is followed by two positive dialogs, the second
                // closing the success screen.
                app.Click("SelfServiceSave");
                app.Wait();
                app.Dialog("positive");
                app.Wait();
                app.Dialog("positive");
                app.Wait();

                RequestRecord request = app.State.Requests.Last();
                // The record carries the Delete action and the id of the transaction it removes.
                Assert.Equal(SelfServiceRequestActionType.Delete, request.Action);
                Assert.Equal(5001, request.OriginalTransactionID);

                // Noura and then Khalid approve it on their devices.
                foreach (string approver in new[] { "1002", "1001" })
                {
                    // Both approvals are made directly on the server state, 1002 first and then
                    // 1001, against the request's open notification.
                    app.State.Act(app.State.FindEmployee(approver), new WorkItemActionRequest() { NotificationID = request.OpenNotificationID, Action = "APPROVE", NewResponderUserID = -1, Comments = "" });
                }
                // Pulling the swipe-refresh reloads the list, which must then be empty and read "0
                // transactions".
                app.Pull("uiEmployeeTransactionsSwipeRefresh");
                app.Wait();
                string screen = app.Screen();
                Assert.Empty(Values(screen, "uiTransactionName"));
                Assert.Contains("\"0 transactions\"", screen);
            }
        }

        [Fact]
        public void OnBehalf_TheManagersRequestFromTheTeamScreen_IsMadeForTheSubordinate()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("noura", "Noura@123");
                app.Menu("sidemenu_employee_jobdetails");
                app.Wait();
                // Row 1 of 1002's team is tapped, and then its services action opens the
                // self-services for that subordinate.
                app.Click("uiSubordinatesList", 1);
                app.Click("uiSubordinatesList", 1, "subordinateServices");
                app.Wait();
                app.Click("uiSelfServicesList", 0);
                app.Click("uiSelfServicesList", 1);
                app.Wait();
                // The target employee is named on the transactions screen and again on the form.
                Assert.Equal(new[] { "Fahad Omar Saleh Al-Dosari" }, Values(app.Screen(), "uiTargetEmployeeName"));
                app.Menu("uiTransactionsMenuAdd");
                app.Wait();

                app.Touch("SelfServiceFormFieldInputValue#0", "end");
                // Entry 1 of the list-of-values dialog fills field 0 and is stored as EMPLOYMENT.
                app.Dialog("item", 1);
                app.Wait();
                app.Type("SelfServiceFormFieldInputValue#1", "Saudi Embassy");
                app.Touch("SelfServiceFormFieldInputValue#2", "1", 1);
                app.Wait();
                // Field 4 opens a time picker titled "Time to collect", and the typed 09:30
                // becomes the fifth form value.
                app.Touch("SelfServiceFormFieldInputValue#4", "end");
                Assert.Equal(new[] { "Time to collect" }, Values(app.Screen(), "dialog_title_text"));
                app.Type("layoutTimePicker_TimePicker", "09:30");
                app.Dialog("positive");
                app.Wait();
                string screen = app.Screen();
                Assert.Equal("09:30", Values(screen, "SelfServiceFormFieldInputValue")[4]);
                Assert.Equal(new[] { "Fahad Omar Saleh Al-Dosari" }, Values(screen, "SelfServiceTargetEmployeeName"));
                app.Click("SelfServiceSave");
                app.Wait();
                app.Dialog("positive");
                app.Wait();
                // The success screen lists a single approver for this request.
                Assert.Equal(new[] { "Khalid Saad Abdullah Al-Harbi" }, Values(app.Screen(), "SelfServiceSuccessResponseApproverName"));

                RequestRecord request = app.State.Requests.Last();
                // The record keeps the subordinate as the target and the manager as the requester.
                Assert.Equal("1004", request.Target.Number);
                Assert.Equal("1002", request.Requester.Number);
                Assert.Equal("EMPLOYMENT", request.Values["LETTER_TYPE"]);
                Assert.Equal("Saudi Embassy", request.Values["ADDRESSED_TO"]);
                Assert.Equal("09:30", request.Values["COLLECT_AT"]);
            }
        }

        #region Helpers

        /// <summary>
        /// Signs in and opens the transactions of a service of the group, from the drawer.
        /// </summary>
        private static void OpenService(AppFixture app, string user, string password, int service)
        {
            // The service index counts within the first group reached from the services drawer
            // item.
            app.SignIn(user, password);
            app.Menu("sidemenu_employee_services");
            app.Wait();
            app.Click("uiSelfServicesList", 0);
            app.Click("uiSelfServicesList", service);
            app.Wait();
        }

        private static string[] Values(string screen, string id)
        {
            // Matches lines in multiline mode: optional indent, the id, any widget type word, then
            // the first quoted text. The lazy group stops at the first closing quote and the line
            // may continue, so `uiCalendarTypeHijriSwitch Switch "" [ ]` yields an empty string
            // and `uiTransactionName TextView "Transaction #5001"` yields Transaction #5001.
            return Regex.Matches(screen, "^\\s*" + id + " \\w+ \"(.*?)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        #endregion
    }
}
