// Stand-in for the support library's compat helpers (Android.Support.V4.Content, .Content.Res
// and Android.Support.V4.Graphics.Drawable, Android host): they pass straight to the platform
// calls.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }
    }
}

namespace Android.Support.V4.Content.Res
{
    /// <summary>
    /// Resource helpers of the support library. The app imports this namespace but uses no member
    /// of it.
    /// </summary>
    public static class ResourcesCompat
    {
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    /// <summary>
    /// Tinting on every API level; the platform drawable already keeps its tint, so a drawable is
    /// its own wrapper.
    /// </summary>
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable)
        {
            return drawable;
        }

        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint)
        {
            drawable.SetTint(tint);
        }

        public static void SetTintList(Android.Graphics.Drawables.Drawable drawable, ColorStateList tint)
        {
            drawable.SetTintList(tint);
        }

        public static void SetTintMode(Android.Graphics.Drawables.Drawable drawable, PorterDuff.Mode mode)
        {
            drawable.SetTintMode(mode);
        }
    }
}
