/*
 * Formats chart data values as text with at most two decimal places and no trailing zeros, so 2.50
 * shows as "2.5" and 0 as an empty string.
 */
using Android.Runtime;
using Java.Text;
using Java.Util;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Util;

namespace Melvovan.AndroidClient.Helpers
{
    public class AccrualBalanceValeFormatter : Java.Lang.Throwable, IValueFormatter
    {
        public AccrualBalanceValeFormatter() : base()
        {

        }

        public string GetFormattedValue(float value, Entry entry, int dataSetIndex, ViewPortHandler viewPortHandler)
        {
            return value.ToString("#.##");
        }
    }
}
