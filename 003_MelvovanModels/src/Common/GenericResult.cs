using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class GenericResult
    {
        // Generic object to return in a web service call
        public string Result { get; set; }

    }
}
