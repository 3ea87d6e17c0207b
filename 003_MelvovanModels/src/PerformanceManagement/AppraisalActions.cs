/*
 * Holds one flag for each insert, update and delete operation on objectives, competences, behavior
 * indicators and standard behavior indicators; every flag is false until set.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalActions
    {
        public bool InsertObjective { get; set; }
        public bool UpdateObjective { get; set; }
        public bool DeleteObjective { get; set; }
        public bool InsertCompetence { get; set; }
        public bool UpdateCompetence { get; set; }
        public bool DeleteCompetence { get; set; }
        public bool InsertBehaviorIndicator { get; set; }
        public bool UpdateBehaviorIndicator { get; set; }
        public bool DeleteBehaviorIndicator { get; set; }

        /// <summary>
        /// The standard behavior indicator flags are a separate group from the plain behavior
        /// indicator flags above, covering the same three operations.
        /// </summary>
        public bool InsertStandardBehaviorIndicator { get; set; }
        public bool UpdateStandardBehaviorIndicator { get; set; }
        public bool DeleteStandardBehaviorIndicator { get; set; }
    }
}
