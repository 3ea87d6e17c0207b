/*
 * Describes one setting: its name, declared data type, override flag, value kept as a string, and
 * the update time and author.
 */
using System;

namespace Melvovan.Models.Common
{
    public class SettingEntry
    {
        public string SettingName { get; set; }
        public SettingDataTypes SettingType { get; set; }
        public bool Overridable { get; set; }
        public string SettingValue { get; set; }
        public DateTime UpdateDate { get; set; }
        public string UpdatedBy { get; set; }
    }
}
