/*
 * One row of request fields; the list stays null unless assigned.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class RequestRow
    {         
        public List<RequestField> Fields { get; set; }
    }
}
