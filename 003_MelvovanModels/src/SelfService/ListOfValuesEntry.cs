/*
 * A code with a description and an additional description, the value form used for every request
 * field.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class ListOfValuesEntry
    {
        /// <summary>
        /// All three strings start empty, so readers never see null unless one is set to null
        /// later.
        /// </summary>
        public ListOfValuesEntry()
        {
            this.ListCode = "";
            this.ListDescription = "";
            this.ListAdditionalDescription = "";
        }

        public string ListCode { get; set; }
        public string ListDescription { get; set; }
        public string ListAdditionalDescription { get; set; }
    }
}
