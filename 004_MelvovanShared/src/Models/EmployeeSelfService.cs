/*
 * Describes one self-service entry. It holds an id and a parent id, two descriptions, a type, a
 * sequence number, an icon and two availability strings. It also carries create, update and delete
 * flags, attachment rules and API links.
 */
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class EmployeeSelfService
    {
        public string SELF_SERVICE_ID { get; set; }
        public string SELF_SERVICE_PARENT_ID { get; set; }
        public string SELF_SERVICE_DESC_AR { get; set; }
        public string SELF_SERVICE_DESC_EN { get; set; }
        public string SELF_SERVICE_TYPE { get; set; }
        public int SELF_SERVICE_SEQ { get; set; }
        public string SELF_SERVICE_ICON { get; set; }
        public string AVAILABILITY { get; set; }
        public string PLATFORM_AVAILABILITY { get; set; }
        public bool SELF_SERVICE_ATTACH_AVAILABLE { get; set; }
        public bool SELF_SERVICE_CREATE { get; set; }
        public bool SELF_SERVICE_UPDATE { get; set; }
        public bool SELF_SERVICE_DELETE { get; set; }
        /// <summary>
        /// The allowed attachment types are kept together in one string, not as a list.
        /// </summary>
        public string SELF_SERVICE_ATTACH_TYPES { get; set; }
        public bool SELF_SERVICE_ATTACH_REQ { get; set; }
        /// <summary>
        /// Minimum and maximum attachment counts are plain ints, and nothing here checks that the
        /// minimum is at most the maximum.
        /// </summary>
        public int SELF_SERVICE_ATTACH_MIN { get; set; }
        public int SELF_SERVICE_ATTACH_MAX { get; set; }
        /// <summary>
        /// The maximum attachment size is a float, and no unit is stated here.
        /// </summary>
        public float SELF_SERVICE_ATTACH_MAXSIZE { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
}
