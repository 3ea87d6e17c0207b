// Stand-in for Java.IO (Android host): the serializable marker and the I/O exceptions.
namespace Java.IO
{
    public interface ISerializable : Android.Runtime.IJavaObject
    {
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message)
            : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
