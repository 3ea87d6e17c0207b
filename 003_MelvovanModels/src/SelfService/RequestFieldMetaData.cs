/*
 * Holds the metadata of one request field and turns raw text into a ListOfValuesEntry for it.
 * ParseValue picks a branch first by IsSelectionColumn and then by InputType, parses the text into
 * a typed value, and formats it twice through GetFormattedValue: with ValueFormat into ListCode
 * and with DisplayFormat into ListDescription. TrySetFieldValue wraps ParseValue and writes the
 * result into a RequestField, or clears that field's current value when parsing fails.
 */
using Melvovan.Shared;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class RequestFieldMetaData
    {
        public string FieldCode { get; set; }
        public string FieldNameEN { get; set; }
        public string FieldNameAR { get; set; }
        public int FieldSequence { get; set; }
        public bool Enabled { get; set; }
        public bool Required { get; set; }
        public bool Visible { get; set; }
        public bool ReadOnly { get; set; }
        public int DisplaySize { get; set; }
        public int FlexValueSetMaxSize { get; set; }
        public InputTypeConstants InputType { get; set; }
        public string DisplayFormat { get; set; }
        public string ValueFormat { get; set; }
        public bool IsSelectionColumn { get; set; }
        public bool IsHijriCalendar { get; set; }
        public bool AffectsOtherFields { get; set; }
        public bool IsContext { get; set; }
        public List<ListOfValuesEntry> SelectionShortList { get; set; }

        public RequestFieldMetaData()
        {
            // Initialised here so the list is never null unless it is reassigned.
            SelectionShortList = new List<ListOfValuesEntry>();
        }

        /// <summary>
        /// Requires a non-null field with a non-null FieldValue. On success the whole entry is
        /// replaced, which raises PropertyChanged. On failure the existing entry's strings are
        /// blanked in place, which raises no event, and false is returned.
        /// </summary>
        public bool TrySetFieldValue(RequestField field, string value, string valueDescription = "", bool useColumnHijriCalendarSetting = true)
        {
            ListOfValuesEntry parsedValue = ParseValue(value, valueDescription, useColumnHijriCalendarSetting);

            if (parsedValue != null)
            {
                field.FieldValue = parsedValue;
                return true;
            }
            else
            {
                field.FieldValue.ListCode = "";
                field.FieldValue.ListDescription = "";
                field.FieldValue.ListAdditionalDescription = "";
                return false;
            }
        }

        public ListOfValuesEntry ParseValue(string value, string valueDescription = "", bool useColumnHijriCalendarSetting = true)
        {
            ListOfValuesEntry parsedValue = null;
            object valueToParse = null;
            bool parsingResult = false;
            // Dates are parsed as Hijri only when the column is Hijri and the caller has not
            // passed false.
            bool isHijriCalendar = IsHijriCalendar && useColumnHijriCalendarSetting;

            // Blank or whitespace input counts as a successful parse of null, and
            // GetFormattedValue turns null into "", so "  " yields an entry with empty code and
            // description.
            if (string.IsNullOrWhiteSpace(value))
            {
                valueToParse = null;
                parsingResult = true;
            }
            else if (IsSelectionColumn)
            {
                valueToParse = new ListOfValuesEntry()
                {
                    ListCode = value,
                    ListDescription = string.IsNullOrWhiteSpace(valueDescription) ? value : valueDescription
                };
                parsingResult = true;
            }
            else if (InputType == InputTypeConstants.NumericInput)
            {
                decimal? result = value.ParseNumber();

                // When the number does not parse, parsingResult stays false and the method returns
                // null.
                if (result.HasValue)
                {
                    valueToParse = result.Value;
                    parsingResult = true;
                }
            }
            else if (InputType == InputTypeConstants.DateInput)
            {
                DateTime? result = value.ParseDate(isHijriCalendar: isHijriCalendar);
                if (result.HasValue)
                {
                    // The time of day is dropped, so only the date part is formatted.
                    valueToParse = result.Value.Date;
                    parsingResult = true;
                }
            }
            else if (InputType == InputTypeConstants.TimeInput)
            {
                DateTime? result = value.ParseTime();

                if (result.HasValue)
                {
                    valueToParse = result.Value;
                    parsingResult = true;
                }
            }
            else if (InputType == InputTypeConstants.GeneralInput)
            {
                valueToParse = value;
                parsingResult = true;
            }

            // An InputType matched by none of the branches also leaves parsingResult false, giving
            // null.
            if (parsingResult)
            {
                parsedValue = new ListOfValuesEntry();
                // If formatting throws, the entry is still returned, so TrySetFieldValue reports
                // success. When the first call throws, ListCode keeps the "" set by the
                // ListOfValuesEntry constructor and ListDescription holds the exception message.
                try
                {
                    parsedValue.ListCode = GetFormattedValue(valueToParse, false);
                    parsedValue.ListDescription = GetFormattedValue(valueToParse, true);
                }
                catch (Exception ex)
                {
                    parsedValue.ListDescription = ex.Message;
                }
            }

            return parsedValue;
        }

        /// <summary>
        /// Relies on ParseValue having built the value under the same branch order, so each cast
        /// matches the stored type. The caller's useColumnHijriCalendarSetting does not reach here;
        /// only the column's IsHijriCalendar decides the calendar, and only for the description.
        /// </summary>
        private string GetFormattedValue(object value, bool useDisplayFormatString)
        {
            if (value != null)
            {
                string displayString = useDisplayFormatString ? DisplayFormat : ValueFormat;
                bool isHijriCalendar = useDisplayFormatString && IsHijriCalendar;

                if (IsSelectionColumn)
                {
                    ListOfValuesEntry listVal = (ListOfValuesEntry)value;
                    if (useDisplayFormatString)
                    {
                        return listVal.ListDescription;
                    }
                    else
                    {
                        return listVal.ListCode;
                    }
                }
                else if (InputType == InputTypeConstants.NumericInput)
                {
                    // decimal.ToString uses the current culture; with ValueFormat "0.00" the value
                    // 12.5 becomes "12.50", and a null format gives the general format.
                    return ((decimal)value).ToString(displayString);
                }
                else if (InputType == InputTypeConstants.DateInput)
                {
                    return ((DateTime)value).GetDateString(displayString, isHijriCalendar: isHijriCalendar);
                }
                else if (InputType == InputTypeConstants.TimeInput)
                {
                    return ((DateTime)value).GetTimeString(displayString);
                }
                else if (InputType == InputTypeConstants.GeneralInput)
                {
                    return ((string)value);
                }
            }

            // Reached for a null value or an unmatched InputType.
            return "";
        }
    }
}
