// Stand-in for Android.Views.InputMethods (Android host): the keyboard's action codes and the
// input method manager, which records whether the soft keyboard is shown.
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    /// <summary>
    /// The system service behind Context.InputMethodService.
    /// </summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool IsSoftInputShown { get; set; }

        /// <summary>
        /// Hides the keyboard of the window the token belongs to; false for a null token.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null)
            {
                return false;
            }
            IsSoftInputShown = false;
            return true;
        }
    }
}
