/*
 * Groups one ColorOption for each visual state (highlight, normal, focused, checked, activated,
 * pressed, selected and disabled) into one object, the element type of ClientThemeSetting's
 * ColorSettings list. Each property is null until set, and nothing here requires any state to be
 * filled in or checks how the options relate.
 */
using Android.Content;
using Android.Util;
using Java.Lang;
using Appcompat = Android.Support.V7.App;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Content.Res;
using Android.App;

namespace Melvovan.Droid.Helpers
{
    public class ColorStatesOptions
    {
        public ColorOption HighlightColorOption
        {
            get;
            set;
        }

        public ColorOption NormalStateColorOption
        {
            get;
            set;
        }

        public ColorOption FocusedStateColorOption
        {
            get;
            set;
        }

        public ColorOption CheckedStateColorOption
        {
            get;
            set;
        }

        public ColorOption ActivatedStateColorOption
        {
            get;
            set;
        }

        public ColorOption PressedStateColorOption
        {
            get;
            set;
        }

        public ColorOption SelectedStateColorOption
        {
            get;
            set;
        }

        public ColorOption DisabledStateColorOption
        {
            get;
            set;
        }

    }
}
