/*
 * Pairs a download URL with a dictionary of header names and values.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class FileDownloadEndpointInfo
    {
        public string Url { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }
    }
}
