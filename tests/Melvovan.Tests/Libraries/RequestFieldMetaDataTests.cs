/*
 * Checks how request field metadata turns an entered value into a value code and display text,
 * according to the field's input type, formats and calendar. The constructor applies the
 * Saudi-culture Hijri date adjustment before each test. The collection attribute makes these tests
 * run one after another with the other tests in that collection rather than in parallel with them.
 * Each test writes into a fresh field and reads back the code and description of the field's
 * entry.
 */
using System.Globalization;
using Melvovan.Models.SelfService;
using Melvovan.Shared;
using Xunit;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// How a self-service form turns what the user entered into the code sent to the server and
    /// the text shown in the field.
    /// </summary>
    [Collection(HijriDatesTableCollection.Name)]
    public class RequestFieldMetaDataTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test case, so the adjustment is
        /// redone before each case.
        /// </summary>
        public RequestFieldMetaDataTests()
        {
            CommonOperations.AdjustSaudiCultureHijriDates(null);
        }

        /// <summary>
        /// Columns are input type, selection column, Hijri, value format, display format, entered
        /// text, given description, expected code and expected display. In the Hijri row the
        /// entered date is Hijri, the code is expected as a Gregorian date in the value format, and
        /// the display uses the Hijri month name. A short-list selection takes the given
        /// description, while a list-of-values selection with an empty description shows its code.
        /// A blank number clears both code and text.
        /// </summary>
        [Theory]
        [InlineData(InputTypeConstants.GeneralInput, false, false, null, null, "Annual leave", "", "Annual leave", "Annual leave")]
        [InlineData(InputTypeConstants.NumericInput, false, false, "0.00", "N2", "1,234.5", "", "1234.50", "1,234.50")]
        [InlineData(InputTypeConstants.DateInput, false, false, "yyyy-MM-dd", "dd/MM/yyyy", "2024-03-15", "", "2024-03-15", "15/03/2024")]
        [InlineData(InputTypeConstants.DateInput, false, true, "yyyy-MM-dd", "dd MMMM yyyy", "06/09/1445", "", "2024-03-15", "06 رمضان 1445")]
        [InlineData(InputTypeConstants.TimeInput, false, false, "HH:mm", "hh:mm tt", "14:30", "", "14:30", "02:30 PM")]
        [InlineData(InputTypeConstants.SelectionShortList, true, false, null, null, "ANN", "Annual leave", "ANN", "Annual leave")]
        [InlineData(InputTypeConstants.SelectionListOfValues, true, false, null, null, "ANN", "", "ANN", "ANN")]
        [InlineData(InputTypeConstants.NumericInput, false, false, "0.00", "N2", " ", "", "", "")]
        public void TrySetFieldValue_StoresTheValueCodeAndDisplayText(InputTypeConstants inputType, bool isSelectionColumn, bool isHijriCalendar,
            string valueFormat, string displayFormat, string value, string valueDescription, string expectedCode, string expectedDescription)
        {
            var metaData = new RequestFieldMetaData
            {
                FieldCode = "FIELD_1",
                InputType = inputType,
                IsSelectionColumn = isSelectionColumn,
                IsHijriCalendar = isHijriCalendar,
                ValueFormat = valueFormat,
                DisplayFormat = displayFormat
            };
            var field = new RequestField { FieldCode = "FIELD_1" };
            // The numeric and time rows expect invariant-culture output such as 1,234.50 and PM.
            // So the current culture is swapped for the call and restored in finally, even when
            // the assertion throws.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // The third argument is the description supplied with the value, which the
                // short-list selection row uses as its display text.
                Assert.True(metaData.TrySetFieldValue(field, value, valueDescription));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(expectedCode, field.FieldValue.ListCode);
            Assert.Equal(expectedDescription, field.FieldValue.ListDescription);
        }

        [Fact]
        public void ParseValue_WithoutTheColumnHijriSetting_ReadsGregorianButStillShowsHijri()
        {
            // The column is marked Hijri, but the call below tells the metadata not to use that
            // setting when reading. So the Gregorian input is parsed as it stands, and only the
            // display is in Hijri.
            var metaData = new RequestFieldMetaData
            {
                InputType = InputTypeConstants.DateInput,
                IsHijriCalendar = true,
                ValueFormat = "yyyy-MM-dd",
                DisplayFormat = "dd MMMM yyyy"
            };

            var entry = metaData.ParseValue("2024-03-15", useColumnHijriCalendarSetting: false);

            Assert.Equal("2024-03-15", entry.ListCode);
            Assert.Equal("06 رمضان 1445", entry.ListDescription);
        }

        [Fact]
        public void TrySetFieldValue_UnparsableNumber_BlanksTheFieldAndFails()
        {
            // The field already holds a code, a description and an additional description. A
            // failed parse is expected to return false and blank all three rather than keep the
            // old value.
            var metaData = new RequestFieldMetaData { InputType = InputTypeConstants.NumericInput, ValueFormat = "0.00", DisplayFormat = "N2" };
            var field = new RequestField();
            field.FieldValue = new ListOfValuesEntry { ListCode = "5.00", ListDescription = "5.00", ListAdditionalDescription = "days" };

            Assert.False(metaData.TrySetFieldValue(field, "five"));

            Assert.Equal("", field.FieldValue.ListCode);
            Assert.Equal("", field.FieldValue.ListDescription);
            Assert.Equal("", field.FieldValue.ListAdditionalDescription);
        }
    }
}
