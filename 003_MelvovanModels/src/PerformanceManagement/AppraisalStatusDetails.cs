/*
 * Row describing one appraisal with its appraisee, appraiser, system status, type and period, each
 * description given in AR and in a second language. Names here use a US suffix where other
 * appraisal models use EN, and the appraisee and appraiser numbers are strings while their person
 * IDs are longs.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalStatusDetails
    {
        public string AppraiseeNumber { get; set; }
        public string AppraiseeFullName { get; set; }
        public long AppraiseePersonID { get; set; }
        public long AppraiserPersonID { get; set; }
        public string AppraiseeNameAR { get; set; }
        public string AppraiseeNameUS { get; set; }

        public string AppraiserEmployeeNumber { get; set; }
        public string AppraiserFullName { get; set; }
        public string AppraiserNameAR { get; set; }
        public string AppraiserNameUS { get; set; }

        /// <summary>
        /// Status, type and period each pair a code with AR and EN descriptions.
        /// </summary>
        public long AppraisalID { get; set; }
        public string AppraisalSystemStatus { get; set; }
        public string AppraisalSystemStatusAR { get; set; }
        public string AppraisalSystemStatusEN { get; set; }
        public string AppraisalTypeCode { get; set; }
        public string AppraisalTypeAR { get; set; }
        public string AppraisalTypeEN { get; set; }
        public string AppraisalPeriodCode { get; set; }
        public string AppraisalPeriodDescriptionAR { get; set; }
        public string AppraisalPeriodDescriptionEN { get; set; }

    }
}
