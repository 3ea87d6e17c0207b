/*
 * One parameter of a column's default value or value set query: its name, input type and whether
 * it is required.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class DynamicSelfServiceParameter
    {
        public string ParameterName { get; set; }
        public InputTypeConstants InputType { get; set; }
        public bool Required { get; set; }
    }
}
