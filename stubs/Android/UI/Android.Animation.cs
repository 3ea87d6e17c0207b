// Stand-in for Android.Animation and Android.Views.Animations (Android host): the app imports
// both namespaces and animates nothing through them, so each holds only its base class.
namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
    }
}

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
    }
}
