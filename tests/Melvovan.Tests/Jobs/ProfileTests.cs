/*
 * Tests the profile, team and short-profile screens through AppFixture by opening drawer items,
 * tapping rows and row actions, and reading the screen's text dump. Expected values come from
 * employee records in the fixture's server state, including its manager and subordinate links.
 * Values pulls the text of every TextView with a given id, so an equality check also fixes how
 * many such views appear. Row actions go through Open, with Back returning to the team list
 * between them.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// The profile and the team: the signed-in employee's details, the subordinates with their
    /// profiles, subordinates and dashboards, and an employee's short profile with its contacts.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ProfileTests
    {
        [Fact]
        public void MyProfile_DrawerItemsOpenTheirTab_WithTheEmployeesDetails()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("noura", "Noura@123");
                // The dump must match the profile record of the signed-in employee 1002.
                var noura = app.State.FindEmployee("1002").Profile;

                // The personal-details drawer item opens the profile on its first tab.
                app.Menu("sidemenu_employee_personaldetails");
                app.Wait();
                string screen = app.Screen();

                Assert.StartsWith("== ProfileActivity ==", screen.Trim());
                Assert.Contains("[0] \"Personal info\" (selected)", screen);
                // Values returns every match, so a one-element array also checks that exactly one
                // such field is shown.
                Assert.Equal(new[] { noura.Number }, Values(screen, "txtEmployeeND"));
                Assert.Equal(new[] { noura.NationalNumber }, Values(screen, "txtEmployeeNationalNumber"));
                // Phone and extension share one field, joined by ", ".
                Assert.Equal(new[] { noura.Phone + ", " + noura.ExtensionNumber }, Values(screen, "txtEmployeePhone"));
                Assert.Equal(new[] { noura.RankNameEN }, Values(screen, "txtEmployeeRank"));
                Assert.Equal(new[] { noura.JobNameEN }, Values(screen, "txtEmployeeJop"));
                Assert.Equal(new[] { noura.JobOrganizationNameEN }, Values(screen, "txtEmployeeJopOrganization"));
                // The invariant culture keeps "/" as the separator whatever the current culture
                // is.
                Assert.Equal(new[] { noura.FirstHireDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) }, Values(screen, "txtEmployeeFirstHighDate"));
                // Bank name and branch are joined by " - ".
                Assert.Equal(new[] { noura.BankNAmeEN + " - " + noura.BankBranchName }, Values(screen, "txtEmployeeBankData"));

                // After Back, the job-details item opens the profile again, this time on its
                // second tab.
                app.Back();
                app.Menu("sidemenu_employee_jobdetails");
                app.Wait();

                Assert.Contains("[1] \"My team\" (selected)", app.Screen());
            }
        }

        [Fact]
        public void MyTeam_ListsTheSubordinates_WithTheirProfileSubordinatesAndDashboards()
        {
            using (var app = new AppFixture())
            {
                // Employee 1001 is signed in to view a team whose first row is employee 1002.
                app.SignIn("khalid", "Khalid@123");
                EmployeeRecord khalid = app.State.FindEmployee("1001");
                EmployeeRecord noura = app.State.FindEmployee("1002");

                app.Menu("sidemenu_employee_jobdetails");
                app.Wait();
                string screen = app.Screen();

                // Subordinate numbers appear in the same order that the server state returns them.
                Assert.Equal(app.State.Subordinates(khalid).Select(s => s.Number), Values(screen, "subordinateNumber"));
                // Exactly one count badge is shown, and it reads "1".
                Assert.Equal(new[] { "1" }, Values(screen, "count_badge"));

                // Row 0 is tapped first, and Open then taps an action inside that same row.
                app.Click("uiSubordinatesList", 0);
                screen = Open(app, "subordinateProfile");
                Assert.Contains("[0] \"Personal info\" (selected)", screen);
                Assert.Equal(new[] { noura.Number }, Values(screen, "txtEmployeeND"));
                Assert.Equal(new[] { noura.Profile.JobNameEN }, Values(screen, "txtEmployeeJop"));

                // Back returns to the team list so that the next Open can find the row again.
                app.Back();
                screen = Open(app, "subordinateSubordinates");
                Assert.Contains("[1] \"Team\" (selected)", screen);
                // The subordinate's own team tab lists 1002's subordinates by full name.
                Assert.Equal(app.State.Subordinates(noura).Select(s => s.FullName(false)), Values(screen, "subordinateName"));

                app.Back();
                screen = Open(app, "subordinateDashboards");
                // Expected chart points are "index:balance" in record order with invariant
                // formatting, so a first balance of 12.5 gives "0:12.5".
                string balances = string.Join(", ", noura.AccrualBalances.Select((b, i) => i + ":" + b.Value.ToString(CultureInfo.InvariantCulture)));
                Assert.StartsWith("== SubordinateDashboardsActivity ==", screen.Trim());
                Assert.Equal(new[] { noura.PositionName(false) }, Values(screen, "uiSubordinateDashboardToolbarHeaderSubtitle"));
                Assert.Contains("accrual_balance_dashboard_chart HorizontalBarChart set \"\" [" + balances + "]", screen);
                // Only the latest salary by start date is shown, formatted "n0" (grouped digits,
                // no decimals), so 15000 reads "15,000" under a culture with comma grouping.
                Assert.Equal(new[] { noura.BasicSalaryHistory.OrderByDescending(s => s.StartDate).First().Amount.ToString("n0") }, Values(screen, "basic_salary_dashboard_salary"));
            }
        }

        [Fact]
        public void ShortProfile_ShowsTheEmployeesContacts_AndHandsCallAndEmailToTheDevice()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("noura", "Noura@123");
                // Employee 1004 is expected in row 1 of 1002's team.
                var fahad = app.State.FindEmployee("1004").Profile;
                app.Menu("sidemenu_employee_jobdetails");
                app.Wait();

                // Tapping the avatar rather than the row opens the short profile as a dialog over
                // ProfileActivity.
                app.Click("uiSubordinatesList", 1, "subordinateAvatar");
                app.Wait();
                string screen = app.Screen();

                Assert.StartsWith("== AlertDialog over ProfileActivity ==", screen.Trim());
                Assert.Equal(new[] { fahad.FullNameEN }, Values(screen, "uiEmployeeName"));
                Assert.Equal(new[] { fahad.PositionShortNameEN }, Values(screen, "uiEmployeePosition"));
                Assert.Equal(new[] { fahad.Mobile }, Values(screen, "uiEmployeeMobileValue"));
                Assert.Equal(new[] { fahad.OfficeNumber }, Values(screen, "uiEmployeeOfficeValue"));

                // Both taps hand intents to the device, and app.Events records each of them as
                // text.
                app.Click("uiEmployeeMobileValue");
                app.Click("uiEmployeeEmail");

                // The mobile number becomes a DIAL intent with a tel: URI, and the email becomes a
                // SENDTO intent with a mailto: URI plus extras.
                Assert.Contains("intent: Intent { act=android.intent.action.DIAL dat=tel:" + fahad.Mobile + " }", app.Events);
                Assert.Contains("intent: Intent { act=android.intent.action.SENDTO dat=mailto:" + fahad.Email + " (has extras) }", app.Events);
            }
        }

        /// <summary>
        /// Taps an action of the expanded first subordinate and returns the screen it opens.
        /// </summary>
        private static string Open(AppFixture app, string action)
        {
            app.Click("uiSubordinatesList", 0, action);
            // Wait comes before Screen so the returned dump is read after the tap.
            app.Wait();
            return app.Screen();
        }

        private static string[] Values(string screen, string id)
        {
            // Matches whole lines in multiline mode: optional indent, the id, " TextView ", then
            // quoted text that must end the line. The greedy group keeps any inner quotes, so the
            // line `  txtEmployeeND TextView "1002"` yields 1002. Lines of other widget types, or
            // with text after the closing quote, don't match.
            return Regex.Matches(screen, @"^\s*" + id + " TextView \"(.*)\"$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
