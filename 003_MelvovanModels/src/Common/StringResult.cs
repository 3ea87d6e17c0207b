/*
 * Wraps one string value; the parameterless constructor leaves it null, the other sets it.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class StringResult
    {

        public StringResult()
        { }

        public StringResult(string value)
        {
            StringResultValue = value;
        }

        public string StringResultValue { get; set; }

    }
}
