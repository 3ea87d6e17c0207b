/*
 * Serializable employee summary that adds a business group ID and date display preferences: a
 * default date format string and a Hijri calendar flag. Its other members match the identity,
 * name, title, rank, hire date, position and contact fields of the short profile by name and type.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeClaims 
    {
        public string Number { get; set; }
        public long PersonID { get; set; }
        /// <summary>
        /// BusinessGroupID is a long, so an unset value reads as 0.
        /// </summary>
        public long BusinessGroupID { get; set; }
        public string FirstNameEN { get; set; }
        public string FatherNameEN { get; set; }
        public string GrandFatherNameEN { get; set; }
        public string FamilyNameEN { get; set; }
        public string FirstNameAR { get; set; }
        public string FatherNameAR { get; set; }
        public string GrandFatherNameAR { get; set; }
        public string FamilyNameAR { get; set; }
        public string FullNameEN { get; set; }
        public string FullNameAR { get; set; }
        public string TitleEN { get; set; }
        public string TitleAR { get; set; }
        public string RankNameEN { get; set; }
        public string RankNameAR { get; set; }
        public DateTime FirstHireDate { get; set; }
        public string FirstHireDateHijri { get; set; }
        public DateTime CurrentHireDate { get; set; }
        public string CurrentHireDateHijri { get; set; }
        public string PositionShortNameEN { get; set; }
        public string PositionShortNameAR { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string ExtensionNumber { get; set; }
        public string OfficeNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// A free-form string; nothing here checks it against IsHijriCalendar.
        /// </summary>
        public string DefaultDateFormat { get; set; }
        public bool IsHijriCalendar { get; set; }
    }
}
