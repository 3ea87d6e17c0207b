/*
 * One absence period: bilingual name, start and end as DateTime plus Hijri strings, and its length
 * as float days, hours and minutes.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeAbsenceHistory
    {
        public string AbsenceNameEN { get; set; }
        public string AbsenceNameAR { get; set; }
        public DateTime StartDate { get; set; }
        public string StartDateHijri { get; set; }
        public DateTime EndDate { get; set; }
        public string EndDateHijri { get; set; }
        /// <summary>
        /// The three float lengths are independent fields; none is computed from the dates.
        /// </summary>
        public float AbsenceDays { get; set; }
        public float AbsenceHours { get; set; }
        public float AbsenceMinutes { get; set; }
    }
}
