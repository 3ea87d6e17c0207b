// Stand-in for Android.Util (Android host): attribute sets of inflated views, typed values that
// a theme resolves into, sizes, and the base of the platform's checked exceptions.
using System;

namespace Android.Util
{
    /// <summary>
    /// The XML attributes of a view element, as the layout inflater read them.
    /// </summary>
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string name);
    }

    /// <summary>
    /// What a theme attribute or resource resolved to.
    /// </summary>
    public class TypedValue : Java.Lang.Object
    {
        public const int TypeReference = 1;
        public const int TypeFloat = 4;

        public int Type { get; set; }

        public int Data { get; set; }

        public int ResourceId { get; set; }

        public string String { get; set; }

        public float Float
        {
            get { return BitConverter.Int32BitsToSingle(Data); }
            set { Data = BitConverter.SingleToInt32Bits(value); }
        }
    }

    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException()
        {
        }

        public AndroidException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The display's size and density.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
    }
}
