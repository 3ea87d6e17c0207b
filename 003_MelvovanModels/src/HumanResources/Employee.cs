/*
 * Serializable full employee profile that carries identifiers, names split into four parts in
 * English and Arabic plus full names, personal data, contact and address details, job and
 * organization placement, hire dates, bank details and last-update times. Most text fields come as
 * EN and AR pairs, and several Gregorian DateTime values are paired with a Hijri string. The class
 * holds no logic, so keeping paired fields consistent, such as a full name and its parts, is left
 * to whoever fills it.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class Employee
    {
        /// <summary>
        /// Number is a string, unlike the long PersonID; the two are separate identifiers.
        /// </summary>
        public string Number { get; set; }
        public long PersonID  { get; set; }
        public string NationalNumber { get; set; }
        public string IqamaNumber { get; set; }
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
        /// <summary>
        /// BirthDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string BirthDateHijri { get; set; }
        public string NationalityID { get; set; }
        public string NationalityNameEN { get; set; }
        public string NationalityNameAR { get; set; }
        public string Religion { get; set; }
        public string ReligionDescriptionEN { get; set; }
        public string ReligionDescriptionAR { get; set; }
        public string PlaceOfBirth { get; set; }
        public string GenderEN { get; set; }
        public string GenderAR { get; set; }
        public string BloodType { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string ExtensionNumber { get; set; }
        public string OfficeNumber { get; set; }
        public string Email { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AreaNameEN { get; set; }
        public string AreaNameAR { get; set; }
        public string CityNameEN { get; set; }
        public string CityNameAR { get; set; }
        public string CountryNameEN { get; set; }
        public string CountryNameAR { get; set; }
        /// <summary>
        /// Full addresses are separate strings, not built from the lines, area, city and country
        /// above.
        /// </summary>
        public string FullAddressEN { get; set; }
        public string FullAddressAR { get; set; }
        public string QualificationNameEN { get; set; }
        public string QualificationNameAR { get; set; }
        public string RankNameEN { get; set; }
        public string RankNameAR { get; set; }
        public string JobNumber { get; set; }
        public string JobNameEN { get; set; }
        public string JobNameAR { get; set; }
        public string JobOrganizationID { get; set; }
        public string JobOrganizationNameEN { get; set; }
        public string JobOrganizationNameAR { get; set; }
        public DateTime FirstHireDate { get; set; }
        public string FirstHireDateHijri { get; set; }
        public DateTime CurrentHireDate { get; set; }
        public string CurrentHireDateHijri { get; set; }
        public string PositionShortNameEN { get; set; }
        public string PositionShortNameAR { get; set; }
        /// <summary>
        /// LocationID is a long, so an unset location reads as 0.
        /// </summary>
        public long LocationID { get; set; }
        public string IBAN { get; set; }
        public string BankID { get; set; }
        public string BankNameAR { get; set; }
        /// <summary>
        /// Renaming BankNAmeEN changes its member name as seen by name-based serialization.
        /// </summary>
        public string BankNAmeEN { get; set; }
        public string BankBranchName { get; set; }
        /// <summary>
        /// These two timestamps have no Hijri counterparts, unlike the earlier dates.
        /// </summary>
        public DateTime PersonalInfoLastUpdateDate { get; set; }
        public DateTime EmploymentLastUpdateDate { get; set; }
    }
}
