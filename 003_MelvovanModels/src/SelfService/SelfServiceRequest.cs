/*
 * A self-service request sent for processing: request and service IDs, action, transaction and
 * notification IDs, validation and attachment switches, and field values keyed by string.
 */
using Melvovan.Models.Common;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceRequest
    {
        /// <summary>
        /// IDs start at -1, and ValidateOnly starts true, so a new request only validates until a
        /// caller sets it to false. Attachments are off by default.
        /// </summary>
        public SelfServiceRequest()
        {
            TransactionID = -1;
            NotificationID = -1;

            ValidateOnly = true;
            ProcessAttachments = false;

            RequestFields = new Dictionary<string, RequestField>();
        }
        
        public string SelfServiceRequestID { get; set; }
        public string SelfServiceID { get; set; }
        public SelfServiceRequestActionType Action { get; set; }
        public long TransactionID { get; set; }
        public long NotificationID { get; set; }
        public bool ValidateOnly { get; set; }
        public bool ProcessAttachments { get; set; }
        public Dictionary<string, RequestField> RequestFields { get; set; }        
        public string SyncFieldCode { get; set; }
    }
}
