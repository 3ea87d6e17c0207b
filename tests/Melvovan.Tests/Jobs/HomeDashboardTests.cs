/*
 * Drives the Android client end to end through an app fixture after sign-in, reading each rendered
 * screen as a text dump and checking it against the server's in-memory state. Each test builds its
 * own fixture in a using block, signs in, then acts through Menu, Click, Pull, Dialog, Back and
 * Finger calls, usually followed by Wait before the screen is read again. Several tests change the
 * employee records held by the server state between steps, so the next refresh or pull must show
 * the change. OpenFromCard returns to the home screen before following a card link, and CountOf
 * counts matches of a marker in a screen dump.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Data;
using Melvovan.Models.LearningManagement;
using Melvovan.Server;
using Melvovan.Shared;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// Home after sign-in: its header and drawer, the personal dashboard and the screens its cards
    /// open, the settings, about and signing out.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class HomeDashboardTests
    {
        [Fact]
        public void Home_ShowsTheEmployeeAndOnlyLicensedItems_AndRefreshReloads()
        {
            using (var app = new AppFixture())
            {
                string screen = app.SignIn("sara", "Sara@123");

                // FindEmployee returns the record the server holds, so the edits made to it
                // further down are what the refresh must show.
                EmployeeRecord sara = app.State.FindEmployee("1003");
                // The drawer name is expected as first and family name joined by one space, not
                // the full name.
                Assert.Contains("ui_home_navigation_view_employee_name TextView \"" + sara.Profile.FirstNameEN + " " + sara.Profile.FamilyNameEN + "\"", screen);
                Assert.Contains("ui_home_toolbar_header_avatar ImageView image=http://localhost:5001/Employee/1003/Avatar", screen);
                Assert.Contains("ui_home_navigation_view_employee_avatar ImageView image=http://localhost:5001/Employee/1003/Avatar", screen);
                Assert.Contains("sidemenu_logout=", screen);
                // No drawer entry whose id carries the module prefix may appear for this employee.
                Assert.DoesNotContain("sidemenu_melvovan_module_", screen);

                // Both changes are made on the server side only; the refresh from the app bar must
                // fetch them, and Wait lets the reload finish before the screen is read.
                sara.Profile.PositionShortNameEN = "Senior HR Specialist";
                sara.AccrualBalances[0].Value = 19;
                app.Menu("ui_home_appbar_item_refresh");
                app.Wait();
                screen = app.Screen();

                Assert.Contains("ui_home_toolbar_header_subtitle TextView \"Senior HR Specialist\"", screen);
                // The chart set lists index:value pairs in the order of AccrualBalances: 19
                // replaces the first value, while 30 and 5 are the other balances left as they
                // were.
                Assert.Contains("accrual_balance_dashboard_chart HorizontalBarChart set \"\" [0:19, 1:30, 2:5]", screen);
            }
        }

        [Fact]
        public void Dashboard_ShowsTheAvailableCardsWithTheirEntries_InTheUsersCalendar_AndARefreshHidesOnesNoLongerOffered()
        {
            using (var app = new AppFixture())
            {
                string screen = app.SignIn("khalid", "Khalid@123");

                EmployeeRecord khalid = app.State.FindEmployee("1001");
                // Invariant culture keeps the decimal point fixed whatever the machine's culture,
                // e.g. balances 12.5 and 3 give "0:12.5, 1:3".
                string balances = string.Join(", ", khalid.AccrualBalances.Select((b, i) => i + ":" + b.Value.ToString(CultureInfo.InvariantCulture)));
                Assert.Contains("accrual_balance_dashboard_chart HorizontalBarChart set \"\" [" + balances + "]", screen);

                // The card is expected to show the slip with the highest ActionContextID, so the
                // test picks that one rather than the latest DatePaid.
                PaySlipRecord last = khalid.PaySlips.OrderByDescending(p => p.ActionContextID).First();
                // Earnings are the sum of the lines classed "Earnings", shown with n2, e.g. 1234.5
                // becomes "1,234.50" in a culture with comma grouping.
                float earnings = last.Details.Where(d => d.ClassificationName == "Earnings").Sum(d => d.Value);
                Assert.Contains("payslip_dashboard_text_title TextView \"Last pay slip (" + last.PeriodNameEN + ")\"", screen);
                Assert.Contains("payslip_dashboard_text_earnings_value TextView \"" + earnings.ToString("n2") + "\"", screen);
                Assert.Contains("payslip_dashboard_text_pay_date TextView \"" + last.DatePaid.GetDateString("dd/MM/yyyy", true) + "\"", screen);

                // The newest salary by StartDate is expected on the card, with n0 dropping any
                // decimals.
                var lastSalary = khalid.BasicSalaryHistory.OrderByDescending(s => s.StartDate).First();
                Assert.Contains("basic_salary_dashboard_salary TextView \"" + lastSalary.Amount.ToString("n0") + "\"", screen);
                Assert.Contains("basic_salary_dashboard_text_start_date TextView \"" + lastSalary.StartDate.GetDateString("dd/MM/yyyy", true) + "\"", screen);
                Assert.Contains("appraisal_history_dashboard_text_title TextView \"Last appraisal\"", screen);

                // khalid is offered neither the absence nor the training dashboard
                Assert.DoesNotContain("uiAbsenceHistoryCardLayout", screen);
                Assert.DoesNotContain("uiTrainingHistoryCardLayout", screen);

                // A dashboard that the server no longer offers is hidden on refresh, and the
                // cards after it are still shown.
                khalid.Dashboards.Remove("DASHBOARD_PAY_SLIPS");
                app.Pull("uiEmployeeDashboardSwipeRefresh");
                app.Wait();
                screen = app.Screen();
                Assert.DoesNotContain("uiPaySlipCardLayout", screen);
                // The basic salary card, which follows the removed one, must still show, so hiding
                // one card must not drop the cards after it.
                Assert.Contains("basic_salary_dashboard_salary TextView \"" + lastSalary.Amount.ToString("n0") + "\"", screen);
            }
        }

        [Fact]
        public void PaySlips_ListNewestFirst_AndAnItemShowsThatSlipsDetails_UnlessTheRefreshFailed()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("sara", "Sara@123");
                app.Click("uiAllPaySlips");
                app.Wait();
                string screen = app.Screen();

                // Newest first by ActionContextID; employee 1003 has two slips, as the toolbar
                // subtitle expects.
                var slips = app.State.FindEmployee("1003").PaySlips.OrderByDescending(p => p.ActionContextID).ToList();
                Assert.Contains("uiEmployeePaySlipsToolbar Toolbar \"Last pay slip\" \"2 pay slips\"", screen);
                // Order is checked by where each period name first appears in the dump: the newest
                // must come earlier.
                Assert.True(screen.IndexOf("\"" + slips[0].PeriodNameEN + "\"") < screen.IndexOf("\"" + slips[1].PeriodNameEN + "\""));

                // Row 1 is the second and older slip, so the details shown must be its own and not
                // the dashboard's last slip.
                app.Click("uiEmployeePaySlipsItemsList", 1);
                app.Wait();
                screen = app.Screen();

                PaySlipRecord picked = slips[1];
                Assert.StartsWith("== PaySlipDetailsActivity ==", screen.Trim());
                Assert.Contains("payslip_dashboard_text_title TextView \"Last pay slip (" + picked.PeriodNameEN + ")\"", screen);
                Assert.Contains("payslip_dashboard_text_deduction_value TextView \"" + picked.Details.Where(d => d.ClassificationName == "Deductions").Sum(d => d.Value).ToString("n2") + "\"", screen);
                // Each detail line renders one element TextView, so the count must equal
                // Details.Count exactly.
                Assert.Equal(picked.Details.Count, CountOf(screen, "payslip_dashboard_detail_element TextView"));
                foreach (var detail in picked.Details)
                {
                    Assert.Contains("payslip_dashboard_detail_element TextView \"" + detail.ElementNameEN + "\"", screen);
                }

                // After a refresh that fails, a tap on a row still shown opens nothing.
                app.Back();
                // With the server stopped the pull fails; the error dialog is closed with its
                // positive button before the tap.
                app.StopServer();
                app.Pull("uiEmployeePaySlipsSwipeRefresh");
                app.Wait();
                app.Dialog("positive");
                app.Click("uiEmployeePaySlipsItemsList", 0);
                app.Wait();
                // The list is still on top, which shows the tap opened no details screen.
                Assert.StartsWith("== PaySlipsActivity ==", app.Screen().Trim());
            }
        }

        [Fact]
        public void HistoryScreens_OpenFromTheirCards_WithEveryEntryNewestFirst()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("sara", "Sara@123");
                EmployeeRecord sara = app.State.FindEmployee("1003");

                string screen = OpenFromCard(app, "uiAllAbsenceHistory");
                // Absences are ordered by StartDate, newest first; the top row joins the name with
                // the day count.
                var absences = sara.AbsenceHistory.OrderByDescending(a => a.StartDate).ToList();
                Assert.Equal(absences.Count, CountOf(screen, "uiAbsenceHistoryABSENCE_NAME_DURATION"));
                Assert.Contains("uiAbsenceHistoryABSENCE_NAME_DURATION TextView \"" + absences[0].AbsenceNameEN + " (" + absences[0].AbsenceDays + " days)\"", screen);

                screen = OpenFromCard(app, "uiAllAppraisalHistory");
                Assert.Equal(sara.AppraisalHistory.Count, CountOf(screen, "uiAppraisalHistorySTART_DATE"));
                // Appraisal rows show 1 January of the rated year as their start date; the check
                // looks for the latest year.
                Assert.Contains("uiAppraisalHistorySTART_DATE TextView \"01/01/" + sara.AppraisalHistory.Max(r => r.Year) + "\"", screen);

                screen = OpenFromCard(app, "uiAllTrainingHistory");
                var classes = sara.TrainingHistory.OrderByDescending(t => t.ClassStartDate).ToList();
                Assert.Equal(classes.Count, CountOf(screen, "ClassHistoryItemViewClassName"));
                // This ordering check needs at least two classes in the training history.
                Assert.True(screen.IndexOf(classes[0].ClassNameEN) < screen.IndexOf(classes[1].ClassNameEN));

                // A pull after a new class shows it first.
                sara.TrainingHistory.Add(new EmployeeTrainingHistory() { ClassNameEN = "Negotiation skills", ClassStartDate = classes[0].ClassStartDate.AddDays(1) });
                app.Pull("uiEmployeeTrainingHistorySwipeRefresh");
                app.Wait();
                screen = app.Screen();
                Assert.Equal(classes.Count + 1, CountOf(screen, "ClassHistoryItemViewClassName"));
                Assert.True(screen.IndexOf("Negotiation skills") < screen.IndexOf(classes[0].ClassNameEN));

                screen = OpenFromCard(app, "uiAllBasicSalaryHistory");
                var salaries = sara.BasicSalaryHistory.OrderByDescending(s => s.StartDate).ToList();
                Assert.Equal(salaries.Count, CountOf(screen, "uiBasicSalaryHistoryAMOUNT"));
                Assert.Contains("uiBasicSalaryHistorySTART_DATE TextView \"" + salaries[0].StartDate.GetDateString("dd/MM/yyyy") + "\"", screen);
            }
        }

        [Fact]
        public void Settings_LanguageShowsTheArabicData_AndFingerprintGuardsTheNextStart()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("sara", "Sara@123");
                app.Menu("sidemenu_settings");
                app.Wait();
                app.Click("uiFingerprintSwitch");

                // A fixed clock one minute ahead lets the test tell the enrolment made on the
                // language change apart from the one made at sign-in, since EnrolledOn is stamped
                // from Clock.
                DateTime languageChanged = DateTime.Now.AddMinutes(1);
                app.State.Clock = () => languageChanged;
                // Index 0 of the spinner picks Arabic here, as the Arabic name checked later
                // shows.
                app.Click("uiLanguageSpinner", 0);
                app.Wait();
                // Enroll drops any record with the same DeviceID first, so Single finds exactly
                // one record for 1003, and it must carry the new clock value.
                Assert.Equal(languageChanged, app.State.PushDevices.Single(d => d.EmployeeNumber == "1003").EnrolledOn);

                app.Back();
                app.Wait();
                EmployeeRecord sara = app.State.FindEmployee("1003");
                Assert.Contains("ui_home_navigation_view_employee_name TextView \"" + sara.Profile.FirstNameAR + " " + sara.Profile.FamilyNameAR + "\"", app.Screen());

                // With the fingerprint switch on, the restart must stop at the login screen with
                // the fingerprint prompt rather than going straight home.
                app.RestartApp();
                string screen = app.Screen();
                Assert.StartsWith("== LoginActivity ==", screen.Trim());
                Assert.Contains("container_fingerprint_authentication", screen);

                app.Finger(false);
                // The failure text is read from the top activity's resources, so the check holds
                // in whichever language is active.
                string failure = app.Session.Device.Activities.Top.GetString(Resource.String.fingerprint_scan_error_label);
                Assert.Contains("textView_fingerprint_authentication_result TextView \"" + failure + "\"", app.Screen());

                app.Finger(true);
                app.Wait();
                screen = app.Screen();
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                // The card title is expected in Arabic, which shows the language setting outlived
                // the restart.
                string balancesTitle = app.State.Data.Dashboards.Single(d => d.DashboardCode == "DASHBOARD_ACCRUAL_BALANCES").DashboardDescriptionAR;
                Assert.Contains("accrual_balance_dashboard_text_title TextView \"" + balancesTitle + "\"", screen);
            }
        }

        [Fact]
        public void About_ShowsTheManifestsVersionTheClientAndTheCopyright()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("sara", "Sara@123");
                app.Menu("sidemenu_about");
                app.Wait();
                string screen = app.Screen();

                XNamespace android = "http://schemas.android.com/apk/res/android";
                // The version is the versionName attribute, in the Android namespace, of the
                // manifest copied under Properties in the test output folder.
                string version = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root.Attribute(android + "versionName").Value;
                Assert.Contains("uiAppVersion TextView \"Version " + version + "\"", screen);
                Assert.Contains("uiClientName TextView \"" + app.State.Data.ClientAPIInfo.ClientNameEN + "\"", screen);
                // The year comes from the real clock, not from State.Clock.
                Assert.Contains("uiCopyright TextView \"© " + DateTime.Now.Year + " Melvovan. All rights reserved.\"", screen);
                Assert.Contains("uiCopyrightLogo ImageView image=@drawable/android_cs_logo", screen);
            }
        }

        [Fact]
        public void LogOut_EndsTheSessionAndUnenrolsTheDevice_AndBackCannotReturn()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("sara", "Sara@123");
                // The token is read from the client's cache right after sign-in, so the server can
                // be asked about it once the session is ended.
                string accessToken = CachedDataObjects.User.Token.AccessToken;
                Assert.Contains(app.State.PushDevices, d => d.EmployeeNumber == "1003");

                app.Menu("sidemenu_logout");
                app.Dialog("positive");
                app.Wait();

                Assert.Contains("form: username=[]", app.Screen());
                // Authenticate gives null for a revoked or unknown token, so null here means
                // logging out ended the token on the server.
                Assert.Null(app.State.Authenticate(accessToken));
                // UnEnroll removes only records matching both the device and the employee number.
                Assert.DoesNotContain(app.State.PushDevices, d => d.EmployeeNumber == "1003");

                app.Back();
                // Back from the login screen must close the app instead of returning to home.
                Assert.Contains("task: no activity left (the app is closed)", app.Events);
            }
        }

        /// <summary>
        /// Goes back only once when the screen is not home, so it expects to be called from a
        /// screen opened straight from home.
        /// </summary>
        private static string OpenFromCard(AppFixture app, string linkId)
        {
            if (!app.Screen().StartsWith("== HomeActivity =="))
            {
                app.Back();
            }
            app.Click(linkId);
            app.Wait();
            return app.Screen();
        }

        /// <summary>
        /// Each search resumes after the end of the last match, so overlapping matches count once;
        /// e.g. "ab" in "ababab" counts 3.
        /// </summary>
        private static int CountOf(string screen, string text)
        {
            int count = 0;
            for (int at = screen.IndexOf(text); at >= 0; at = screen.IndexOf(text, at + text.Length))
            {
                count++;
            }
            return count;
        }
    }
}
