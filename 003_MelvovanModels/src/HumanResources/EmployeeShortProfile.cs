/*
 * Serializable compact employee profile: identifiers, four-part and full names in English and
 * Arabic, title, rank, first and current hire dates with Hijri strings, position short names and
 * contact details. Its members match fields of the same names in the full employee record, and it
 * holds no logic, so copying between the two is up to callers.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeShortProfile
    {
        public string Number { get; set; }
        public long PersonID { get; set; }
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
        /// <summary>
        /// Both hire dates are non-nullable, so an unset one reads as DateTime.MinValue.
        /// </summary>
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
    }
}
