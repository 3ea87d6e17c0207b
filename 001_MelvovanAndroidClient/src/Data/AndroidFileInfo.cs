/*
 * Looks up a content Uri's display name and byte size with one ContentResolver query, run from the
 * constructor. When no name comes back, the last path segment is used, and if it has no extension,
 * one is taken from the Uri's MIME type.
 */
using Android.App;
using Android.Database;
using Android.Net;
using Android.Provider;
using Android.Webkit;
using Java.IO;
using System.IO;

namespace Melvovan.AndroidClient.Data
{
    public class AndroidFileInfo
    {
        public AndroidFileInfo(Uri fileUri)
        {
            Uri = fileUri;
            ReadFileInfo();
        }

        public Uri Uri { get; set; }
        public string FileName { get; set; }
        public long Size { get; set; }

        private void ReadFileInfo()
        {
            try
            {
                var cursor = Application.Context.ContentResolver.Query(Uri, null, null, null, null);
                if (cursor != null)
                {
                    int nameIndex = cursor.GetColumnIndex(OpenableColumns.DisplayName);
                    int sizeIndex = cursor.GetColumnIndex(OpenableColumns.Size);
                    // Reads only the first row, which holds the DisplayName and Size columns for
                    // the queried Uri.
                    cursor.MoveToFirst();

                    FileName = cursor.GetString(nameIndex);
                    Size = cursor.GetLong(sizeIndex);

                    cursor.Close();
                }

            }
            catch { }

            if (string.IsNullOrWhiteSpace(FileName))
            {
                FileName = Uri.LastPathSegment;

                if (string.IsNullOrWhiteSpace(System.IO.Path.GetExtension(FileName)))
                {
                    // For example, a segment "12345" whose ContentResolver type is image/jpeg
                    // becomes "12345.jpg".
                    FileName = System.IO.Path.ChangeExtension(FileName, MimeTypeMap.Singleton.GetExtensionFromMimeType(Application.Context.ContentResolver.GetType(Uri)));
                }
            }

        }
    }
}
