/*
 * Four setting value types, String through Date, numbered 0 to 3.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public enum SettingDataTypes
    {
        String,
        Number,
        Boolean,
        Date
    }
}
