/*
 * One approver in a self-service request's approval chain, with position in the sequence, employee
 * number, EN and AR names, action type and position names.
 */
using Melvovan.Models.Common;
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class Approver
    {
        public int Sequence { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeNameEN { get; set; }
        public string EmployeeNameAR { get; set; }
        public ApproverAction ActionType { get; set; }
        public string PositionShortNameEN { get; set; }
        public string PositionShortNameAR { get; set; }
        
        
    }
}
