/*
 * An attachment description that also carries the file content as a MemoryStream.
 */
using System;
using System.IO;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceRequestAttachmentWithContent: SelfServiceRequestAttachment
    {
        public MemoryStream Content { get; set; }
    }
}
