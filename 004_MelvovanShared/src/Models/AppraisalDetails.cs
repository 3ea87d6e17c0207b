/*
 * Carries one appraisal record as plain settable properties with no logic, and is the element type
 * of the list that EmployeePerformanceDataService.GetEmployeeAppraisalAsync returns. Names and
 * labels come in language pairs (_AR with _EN or _US), and most DateTime fields sit beside a
 * string property of the same name ending in _H. Nothing here keeps such a pair in step, so
 * whoever fills the object must set both members.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class AppraisalDetails
    {
        /// <summary>
        /// Employee numbers and IDs are non-nullable long, so an unset value reads as 0 rather than
        /// null.
        /// </summary>
        public long APPRAISEE_EMP_NUMBER { get; set; }
        public string APPRAISEE_FULL_NAME { get; set; }
        public string APPRAISEE_NAME_AR { get; set; }
        public string APPRAISEE_NAME_US { get; set; }
        public long APPRAISER_EMP_NUMBER { get; set; }
        public string APPRAIER_FULL_NAME { get; set; }
        public string APPRAISER_NAME_AR { get; set; }
        public string APPRAISER_NAME_US { get; set; }
        public long APPRAISAL_ID { get; set; }
        public long APPRAISAL_TEMPLATE_ID { get; set; }
        public string APPRAISAL_TEMPLATE { get; set; }
        public string TYPE { get; set; }
        public string APPRAISAL_TYPE_AR { get; set; }
        public string APPRAISAL_TYPE_EN { get; set; }
        public string APPRAISAL_DATE_H { get; set; }
        /// <summary>
        /// Non-nullable DateTime holds DateTime.MinValue if never assigned, and it is neither
        /// derived from APPRAISAL_DATE_H nor used to fill it.
        /// </summary>
        public DateTime APPRAISAL_DATE { get; set; }
        public string NEXT_APPRAISAL_DATE_H { get; set; }
        public DateTime NEXT_APPRAISAL_DATE { get; set; }
        public DateTime APPRAISAL_PERIOD_START_DATE { get; set; }
        public string APPRAISAL_PERIOD_START_DATE_H { get; set; }
        public DateTime APPRAISAL_PERIOD_END_DATE { get; set; }
        public string APPRAISAL_PERIOD_END_DATE_H { get; set; }
        public string STATUS { get; set; }
        public DateTime CREATION_DATE { get; set; }
        public string CREATION_DATE_H { get; set; }
        public string APPRAISAL_SYSTEM_STATUS_AR { get; set; }
        public string APPRAISAL_SYSTEM_STATUS_EN { get; set; }
        public long ASSIGNMENT_ID { get; set; }
        public string ORGANIZATION_NAME_AR { get; set; }
        public string ORGANIZATION_NAME_EN { get; set; }
        public string JOB_NAME_AR { get; set; }
        public string JOB_NAME_EN { get; set; }
        public string POSITION_NAME_AR { get; set; }
        public string POSITION_NAME_EN { get; set; }
        public string GRADE_NAME_AR { get; set; }
        public string GRADE_NAME_EN { get; set; }
        public string POTENTIAL_READINESS_LEVEL { get; set; }
        /// <summary>
        /// The SHOW_*, UPDATE_APPRAISAL and PROVIDE_OVERALL_FEEDBACK switches are strings, not
        /// bool, so callers must compare the text themselves.
        /// </summary>
        public string SHOW_COMPETENCY_RATINGS { get; set; }
        public string SHOW_OVERALL_RATINGS { get; set; }
        public string UPDATE_APPRAISAL { get; set; }
        public string PROVIDE_OVERALL_FEEDBACK { get; set; }
        public string SHOW_OBJECTIVE_RATINGS { get; set; }
        public string SHOW_PARTICIPANT_DETAILS { get; set; }
        public string SHOW_PARTICIPANT_NAMES { get; set; }
        public string SHOW_PARTICIPANT_RATINGS { get; set; }
        public string APPRAISEE_COMMENTS { get; set; }
        public long PLAN_ID { get; set; }
        public string OFFLINE_STATUS { get; set; }
        public string RETENTION_POTENTIAL { get; set; }
        public string SHOW_PARTICIPANT_COMMENTS { get; set; }
        /// <summary>
        /// Links attached to this record; null unless assigned, so check it before iterating.
        /// </summary>
        public List<ApiLinks> apiLinks { get; set; }
    }
}
