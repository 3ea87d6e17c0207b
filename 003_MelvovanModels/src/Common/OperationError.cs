/*
 * Pairs an item identifier string with an error message string.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class OperationError
    {
        public string ItemID { get; set; }
        public string ErrorMessage { get; set; }
    }
}
