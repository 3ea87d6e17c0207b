/*
 * One booked class: long booking ID, event type string, bilingual course and class names, dates
 * with Hijri strings, duration with a bilingual unit, bilingual status, training center and city.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class LearningCourse
    {
        public long BookingID { get; set; }
        public string EventType { get; set; }
        public string CourseNameEN { get; set; }
        public string CourseNameAR { get; set; }
        /// <summary>
        /// From ClassNameEN on, these fields match EmployeeTrainingHistory's by name and type.
        /// </summary>
        public string ClassNameEN { get; set; }
        public string ClassNameAR { get; set; }
        public DateTime ClassStartDate { get; set; }
        public string ClassStartDateHijri { get; set; }
        public DateTime ClassEndDate { get; set; }
        public string ClassEndDateHijri { get; set; }
        /// <summary>
        /// As with the training history, Duration is read in the unit named by the two unit
        /// strings.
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
