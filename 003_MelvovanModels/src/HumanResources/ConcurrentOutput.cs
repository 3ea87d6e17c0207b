/*
 * Serializable record of a request's output: its long ID, bilingual name, URL, content type and
 * file name, with phase and status codes and their bilingual descriptions, and start and
 * completion times.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class ConcurrentOutput
    {
        public long RequestID { get; set; }
        public string RequestNameEN { get; set; }
        public string RequestNameAR { get; set; }
        public string RequestUrl { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public string PhaseCode { get; set; }
        public string PhaseDescriptionEN { get; set; }
        public string PhaseDescriptionAR { get; set; }
        public string StatusCode { get; set; }
        public string StatusDescriptionEN { get; set; }
        public string StatusDescriptionAR { get; set; }
        /// <summary>
        /// Each DateTime is paired with a Hijri string; nothing here keeps the two in step, so both
        /// must be set together.
        /// </summary>
        public DateTime ActualStartDate { get; set; }
        public string ActualStartDateHijri { get; set; }
        public DateTime ActualCompletionDate { get; set; }
        public string ActualCompletionDateHijri { get; set; }
    }
}
