/*
 * One training class: bilingual class name, start and end dates with Hijri strings, a long
 * duration with a bilingual unit, bilingual status, training center ID and names, and city.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class EmployeeTrainingHistory
    {
        public string ClassNameEN { get; set; }
        public string ClassNameAR { get; set; }
        public DateTime ClassStartDate { get; set; }
        public string ClassStartDateHijri { get; set; }
        public DateTime ClassEndDate { get; set; }
        public string ClassEndDateHijri { get; set; }
        /// <summary>
        /// Duration has meaning only with DurationUnitEN or DurationUnitAR; a value of 3 is read in
        /// whatever unit those strings name.
        /// </summary>
        public long Duration { get; set; }
        public string DurationUnitEN { get; set; }
        public string DurationUnitAR { get; set; }
        public string StatusDescriptionEN { get; set; }
        public string StatusDescriptionAR { get; set; }
        public long TrainingCenterID { get; set; }
        public string TrainingCenterNameEN { get; set; }
        public string TrainingCenterNameAR { get; set; }
        public string CityNameEN { get; set; }
        public string CityNameAR { get; set; }
    }
}
