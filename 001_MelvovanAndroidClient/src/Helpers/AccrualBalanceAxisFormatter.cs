/*
 * Formats chart axis values as text with at most two decimals and no trailing zeros, so 0 gives an
 * empty string.
 */
using Android.Runtime;
using Android.Util;
using MikePhil.Charting.Components;
using MikePhil.Charting.Formatter;

namespace Melvovan.AndroidClient.Helpers
{
    public class AccrualBalanceAxisFormatter : Java.Lang.Throwable, IAxisValueFormatter
    {
        public string GetFormattedValue(float value, AxisBase axis)
        {
            return value.ToString("#.##");
        }
    }
}
