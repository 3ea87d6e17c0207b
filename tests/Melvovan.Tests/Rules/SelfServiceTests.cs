/*
 * Checks the rules of the self-service form at two levels. The first is the path a picked date or
 * time takes through the field metadata and the date helpers. The second is the form's behaviour
 * as seen through a running app session. The app tests sign in, open the new letter request form
 * and fill boxes by their indexed names. They compare the number of requests the server has
 * recorded before and after saving, so only a request that is actually sent raises the count. The
 * constructor applies the Hijri date adjustment before every test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Melvovan.Models.SelfService;
using Melvovan.Server;
using Melvovan.Shared;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Rules
{
    /// <summary>
    /// The rules of the self-service form: how a picked date or time becomes the field's value,
    /// how each box is checked by its type, and what the form sends when it is submitted.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SelfServiceTests
    {
        public SelfServiceTests()
        {
            CommonOperations.AdjustSaudiCultureHijriDates(null);
        }

        /// <summary>
        /// As SelfServiceActivity does with the calendar's and the time picker's answer: the pick is
        /// written in the value format, set without the column's Hijri reading, shown in the user's
        /// calendar, and the picker opens again on the same value.
        /// </summary>
        [Theory]
        [InlineData(InputTypeConstants.DateInput, false, "yyyy-MM-dd", "dd/MM/yyyy", "2024-03-15 00:00", "2024-03-15", "15/03/2024")]
        [InlineData(InputTypeConstants.DateInput, true, "yyyy-MM-dd", "dd/MM/yyyy", "2024-03-15 00:00", "2024-03-15", "06\u200f/09\u200f/1445")]
        [InlineData(InputTypeConstants.TimeInput, false, "HH:mm", "hh:mm tt", "2024-03-15 14:05", "14:05", "02:05 PM")]
        public void PickedDateOrTime_IsStoredInTheValueFormat_ShownInTheUsersCalendar_AndReopensOnIt(InputTypeConstants inputType, bool isHijriCalendar,
            string valueFormat, string displayFormat, string picked, string expectedCode, string expectedDescription)
        {
            // In the Hijri row the stored code stays a Gregorian date in the value format, while
            // the display is the Hijri date with right-to-left marks between its parts.
            var metaData = new RequestFieldMetaData { FieldCode = "FIELD_1", InputType = inputType, IsHijriCalendar = isHijriCalendar, ValueFormat = valueFormat, DisplayFormat = displayFormat };
            var field = new RequestField { FieldCode = "FIELD_1" };
            // The pick is parsed with a fixed pattern under the invariant culture, so it does not
            // depend on the device culture.
            DateTime pick = DateTime.ParseExact(picked, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // The last argument turns off the column's Hijri reading, because the string has
                // just been written from a Gregorian DateTime and must not be read as a Hijri
                // date.
                Assert.True(metaData.TrySetFieldValue(field, CommonOperations.GetDateString(pick, metaData.ValueFormat, false), "", false));
                // Reading the stored code back mirrors the picker opening again. Time fields
                // compare only the time of day and date fields only the date, since the value
                // format holds just that part.
                DateTime reopened = CommonOperations.ParseDate(field.FieldValue.ListCode, DateTimeStyles.None, false).Value;

                Assert.Equal(expectedCode, field.FieldValue.ListCode);
                Assert.Equal(expectedDescription, field.FieldValue.ListDescription);
                if (inputType == InputTypeConstants.TimeInput)
                    Assert.Equal(pick.TimeOfDay, reopened.TimeOfDay);
                else
                    Assert.Equal(pick.Date, reopened.Date);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Save_MarksEmptyRequiredAndUnreadableBoxesByTheirType_AndSendsNothing()
        {
            using (var app = new AppFixture())
            {
                OpenLetterForm(app);
                // This is the request count before any input. The test ends by checking that the
                // count did not grow.
                int requests = app.State.Requests.Count;

                // Box 2, the copies box, gets a non-number, and box 3, the needed-by box, gets a
                // day that does not exist. The letter type and addressed-to boxes are left empty.
                app.Type("SelfServiceFormFieldInputValue#2", "two");
                app.Type("SelfServiceFormFieldInputValue#3", "2025-02-30");
                app.Touch("SelfServiceFormFieldInputValue#1", "1", 1);
                app.Wait();
                app.Click("SelfServiceSave");
                app.Wait();
                Assert.Contains("Fix the errors in the form and try again.", app.Screen());
                app.Dialog("positive");

                // Errors are read in screen order. The two required messages come first, for the
                // empty boxes, then the type-specific messages for the number box and the date
                // box.
                Assert.Equal(new[] { "This field is required.", "This field is required.", "Enter a valid number.", "Enter a valid date." }, Errors(app.Screen()));
                Assert.Equal(requests, app.State.Requests.Count);
            }
        }

        [Fact]
        public void Submit_FirstOnlyValidatesOnTheServer_ThenSendsTheValueCodes_OnceConfirmed()
        {
            using (var app = new AppFixture())
            {
                OpenLetterForm(app);
                int requests = app.State.Requests.Count;

                app.Touch("SelfServiceFormFieldInputValue#0", "end");
                app.Dialog("item", 0);
                app.Wait();
                app.Type("SelfServiceFormFieldInputValue#1", "Riyad Bank");
                app.Type("SelfServiceFormFieldInputValue#2", "2");
                app.Type("SelfServiceFormFieldInputValue#3", "2025-07-01");
                app.Touch("SelfServiceFormFieldInputValue#1", "1", 1);
                app.Wait();
                app.Click("SelfServiceSave");
                app.Wait();
                // The confirmation appears before anything is sent, and declining it sends
                // nothing. A second save followed by a positive answer is expected to add exactly
                // one request.
                Assert.Contains("Submit this request?", app.Screen());
                Assert.Equal(requests, app.State.Requests.Count);
                app.Dialog("negative");
                Assert.Equal(requests, app.State.Requests.Count);

                app.Click("SelfServiceSave");
                app.Wait();
                app.Dialog("positive");
                app.Wait();

                // The recorded values are codes. The letter type is sent as its code rather than
                // its display text, the copies as entered, and the date in its value format.
                RequestRecord request = app.State.Requests.Last();
                Assert.Equal(requests + 1, app.State.Requests.Count);
                Assert.Equal("SALARY", request.Values["LETTER_TYPE"]);
                Assert.Equal("Riyad Bank", request.Values["ADDRESSED_TO"]);
                Assert.Equal("2", request.Values["COPIES"]);
                Assert.Equal("2025-07-01", request.Values["NEEDED_BY"]);
            }
        }

        #region Helpers

        /// <summary>
        /// Sara's new letter request: letter type (a short list), addressed to (text), copies
        /// (a number, 1 by default) and needed by (an optional date).
        /// </summary>
        private static void OpenLetterForm(AppFixture app)
        {
            // Signs in, opens employee services, picks the service from the list and opens a new
            // request from the add menu. Each wait lets the screen settle before the next step
            // reads it.
            app.SignIn("sara", "Sara@123");
            app.Menu("sidemenu_employee_services");
            app.Wait();
            app.Click("uiSelfServicesList", 0);
            app.Click("uiSelfServicesList", 1);
            app.Wait();
            app.Menu("uiTransactionsMenuAdd");
            app.Wait();
        }

        private static string[] Errors(string screen)
        {
            // Pulls each error attribute from the screen dump in order. The lazy match makes each
            // capture stop at its own closing quote.
            return Regex.Matches(screen, " error=\"(.*?)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        #endregion
    }
}
