/*
 * One employee transaction on a page: the person, transaction ID, field values and attachments.
 * Both lists stay null unless assigned.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class EmployeeTransaction
    {
        public string PageCode { get; set; }  
        public List<RequestField> Fields { get; set; }		
        public long PersonID { get; set; }  
        public long TransactionID { get; set; }        
        public bool HasAttachments { get; set; }        
        public List<Attachment> Attachments { get; set; }
    }
}
