/*
 * Groups a key with an enumerable of Lookup entries; Values starts null.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class LookupType
    {
        public string Key { get; set; }
        public IEnumerable<Lookup> Values { get; set; }
    }
}
