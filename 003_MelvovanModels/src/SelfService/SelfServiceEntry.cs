/*
 * Identifies a self-service by business group, service ID and parent service ID.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class SelfServiceEntry
    {
        public long BusinessGroupID { get; set; }
        public string SelfServiceID { get; set; }
        public string SelfServiceParentID { get; set; }
    }
}
