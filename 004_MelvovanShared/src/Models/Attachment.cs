/*
 * Holds the metadata of one attachment together with optional FILE_DATA bytes and a list of links,
 * with no logic of its own; GetTransactionAttachments in EmployeeSelfServiceDataService returns a
 * list of these.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class Attachment
    {
        public string ENTITY_NAME { get; set; }
        public DateTime CREATION_DATE { get; set; }
        public long CREATED_BY { get; set; }
        public DateTime LAST_UPDATE_DATE { get; set; }
        public long LAST_UPDATED_BY { get; set; }
        public int SEQ_NUM { get; set; }
        public string AUTOMATICALLY_ADDED_FLAG { get; set; }
        public long DATATYPE_ID { get; set; }
        public long CATEGORY_ID { get; set; }
        public long SECURITY_TYPE { get; set; }
        public string PUBLISH_FLAG { get; set; }
        public string FILE_NAME { get; set; }
        public long MEDIA_ID { get; set; }
        public string FILE_CONTENT_TYPE { get; set; }
        public string URL { get; set; }
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public long ATTACHED_DOCUMENT_ID { get; set; }
        public long DOCUMENT_ID { get; set; } 
        public string STATUS { get; set; }
        /// <summary>
        /// Null unless assigned; URL and URI are separate properties, and nothing here fills one
        /// from the other.
        /// </summary>
        public byte[] FILE_DATA { get; set; }
        public string URI { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
}
