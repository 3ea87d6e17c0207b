/*
 * Result of a self-service submission: transaction ID, state text and the approver chain, which
 * stays null unless assigned.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceResponse
    {
        public long TranscationID { get; set; }
        public string State { get; set; }
        public List<Approver> Approvers { get; set; }

    }
}
