/*
 * Describes one approver entry: a SEQ number, employee number, bilingual names, action type and
 * position names, plus links; it holds no logic.
 */
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class Approver
    {        
        public int SEQ { get; set; }
        public string EMP_NO { get; set; }
        public string EMP_NAME_AR { get; set; }
        public string EMP_NAME_EN { get; set; } 
        public string ACTION_TYPE { get; set; }
        public string POS_SHORT_NAME_AR { get; set; }
        public string POS_SHORT_NAME_EN { get; set; } 
    
        public List<ApiLinks> apiLinks { get; set; }
    }
}
