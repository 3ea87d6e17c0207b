/*
 * Settings for one self-service entry: its ID and parent, EN and AR descriptions, order, icon,
 * availability texts, allowed create, update and delete actions, attachment rules, avatar size
 * limits, instruction messages and the state of its page layout cache.
 */
using System;
using Melvovan.Models.Common;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class EmployeeSelfService
    {
        public string ServiceID { get; set; }
        public string ParentID { get; set; }
        public string DescriptionEN { get; set; }
        public string DescriptionAR { get; set; }
        public string Type { get; set; }
        public int Sequence { get; set; }
        public string Icon { get; set; }
        public string Availability { get; set; }
        public string PlatformAvailablity { get; set; }
        public bool AttachmentsEnabled { get; set; }
        public bool CanCreate { get; set; }
        public bool CanUpdate { get; set; }
        public bool CanDelete { get; set; }
        public string AttachmentTypes { get; set; }
        /// <summary>
        /// The attachment minimum and maximum are plain ints; nothing here checks that the minimum
        /// is at most the maximum or that they agree with AttachmentsRequired.
        /// </summary>
        public bool AttachmentsRequired { get; set; }
        public int MinimumAttachments { get; set; }
        public int MaximumAttachments { get; set; }
        /// <summary>
        /// MaxAttachmentSize is a float whose unit is not fixed by this class.
        /// </summary>
        public float MaxAttachmentSize { get; set; }
        public int MaxAvatarWidth { get; set; }
        public int MaxAvatarHeight { get; set; }
        public string InstructionMessageAppCode { get; set; }
        public string InstructionMessageCreate { get; set; }
        public string InstructionMessageUpdate { get; set; }
        public string InstructionMessageDelete { get; set; }

        public bool IsParent { get; set; }
        public PageLayoutCacheStatus PageCacheStatus { get; set; }
        public string PageCacheStatusMessage { get; set; }
        public bool ReCreatePageCacheEnabled { get; set; }
    }
}
