/*
 * Describes one attachment of a self-service request: sequence, title, description, file name,
 * content type, user name and document IDs.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceRequestAttachment
    {        
        /// <summary>
        /// The three document IDs start at -1 rather than 0.
        /// </summary>
        public SelfServiceRequestAttachment()
        {
            MediaID = -1;
            AttachedDocumentID = -1;
            DocumentID = -1; 
        }      

        public string SelfServiceRequestID { get; set; }
        public int SequenceNumber { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string UserName { get; set; }
        public long MediaID { get; set; }
        public long AttachedDocumentID { get; set; }
        public long DocumentID { get; set; }
    }
}
