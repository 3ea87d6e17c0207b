// Stand-in for Java.Text (Android host): the namespace is imported by the app; only the root of
// its formatters is here.
namespace Java.Text
{
    public abstract class Format : Java.Lang.Object
    {
    }
}
