/*
 * Seven input kinds numbered 0 to 6 explicitly, with eight short aliases such as Text for
 * TextInput and LOVSearch for SelectionLongListOfValues.
 */
namespace Melvovan.Models.SelfService
{
    public enum InputTypeConstants
    {
        TextInput=0,
        NumericInput=1,
        DateInput=2,
        TimeInput=3,
        SelectionShortList=4,
        SelectionListOfValues=5,
        SelectionLongListOfValues=6,
        /// <summary>
        /// GeneralInput and Text both equal 0, so two aliases share TextInput's value.
        /// </summary>
        GeneralInput=TextInput,
        Text=TextInput,
        Number=NumericInput,
        Date=DateInput,
        Time=TimeInput,
        Selection=SelectionShortList,
        LOV=SelectionListOfValues,
        LOVSearch=SelectionLongListOfValues
    }
}
