/*
 * Metadata and optional content of one attached document: entity, creation and update stamps,
 * sequence, category, security and publish settings, file name and content type, title and
 * description, document IDs, status, and the file bytes.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class Attachment
    {        
        public string EntityName { get; set; }
        public DateTime CreationDate { get; set; }
        public long CreatedBy { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public long LastUpdateBy { get; set; }
        public int SequenceNumber { get; set; }
        /// <summary>
        /// AutomaticallyAddedFlag and PublishFlag are strings, not bools.
        /// </summary>
        public string AutomaticallyAddedFlag { get; set; }
        public long DateTypeID { get; set; }
        public long CategoryID { get; set; }
        public long SecurityType { get; set; }
        public string PublishFlag { get; set; }
        public string FileName { get; set; }
        public long MediaID { get; set; }
        public string ContentType { get; set; }
        /// <summary>
        /// Url and URI are two independent string properties.
        /// </summary>
        public string Url { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public long AttachedDocumentID { get; set; }
        public long DocumentID { get; set; }
        public string Status { get; set; }
        public byte[] FileData { get; set; }
        public string URI { get; set; }
    }
}
