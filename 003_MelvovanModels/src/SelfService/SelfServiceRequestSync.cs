/*
 * State of a self-service request: its IDs, service details, instruction message, action, field
 * metadata and values keyed by string, and attachments.
 */
using Melvovan.Models.Common;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceRequestSync
    {
        /// <summary>
        /// All collections start empty and strings other than SelfServiceRequestID start as "",
        /// while ServiceDetails stays null until assigned.
        /// </summary>
        public SelfServiceRequestSync()
        {
            TransactionID = -1;
            NotificationID = -1;
            SelfServiceID = "";
            InstructionMessage = "";

            RequestFieldsMetaData = new Dictionary<string, RequestFieldMetaData>();
            RequestFields = new Dictionary<string, RequestField>();
            RequestAttachments = new List<SelfServiceRequestAttachment>();
        }
        
        public string SelfServiceRequestID { get; set; }
        public string SelfServiceID { get; set; }
        public EmployeeSelfService ServiceDetails { get; set; }
        public string InstructionMessage { get; set; }
        public SelfServiceRequestActionType Action { get; set; }
        public long TransactionID { get; set; }
        public long NotificationID { get; set; }
        /// <summary>
        /// RequestFieldMetaData.TrySetFieldValue takes one entry of each of these two dictionaries'
        /// value types; nothing here ensures both dictionaries share the same keys.
        /// </summary>
        public Dictionary<string, RequestFieldMetaData> RequestFieldsMetaData { get; set; }
        public Dictionary<string, RequestField> RequestFields { get; set; }
        public List<SelfServiceRequestAttachment> RequestAttachments { get; set; }
    }
}
