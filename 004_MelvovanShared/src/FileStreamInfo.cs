/*
 * Pairs a stream with the file name and content type that describe it.
 */
using System;

namespace Melvovan.Shared
{
	[Serializable]
	public class FileStreamInfo
	{
		public string FileName { get; set; }
		public string ContentType { get; set; }
		public System.IO.Stream FileStream { get; set; }
	}
}
