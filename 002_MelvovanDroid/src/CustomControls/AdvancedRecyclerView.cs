/*
 * A RecyclerView that calls ApplyTheme again whenever its size changes or its clip-to-padding
 * setting is changed. The four constructors only forward to the base, so the view can be created
 * from code, from XML attributes with or without a default style, or from an existing Java handle.
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Melvovan.Droid.Helpers;

namespace Melvovan.Droid.CustomControls
{
    public class AdvancedRecyclerView : RecyclerView
    {
        public AdvancedRecyclerView(Context context)
            : base(context)
        {
        }

        public AdvancedRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AdvancedRecyclerView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public AdvancedRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // The base call runs first, so the theme is applied after the view has taken its new
            // size.
            base.OnSizeChanged(w, h, oldw, oldh);

            this.ApplyTheme();
        }

        public override void SetClipToPadding(bool clipToPadding)
		{
			base.SetClipToPadding(clipToPadding);

			this.ApplyTheme();
		}
    }
}
