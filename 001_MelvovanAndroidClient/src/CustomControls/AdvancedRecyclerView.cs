/*
 * A RecyclerView subclass that only supplies the standard constructors and forwards its two
 * overrides to the base class, so it behaves like a plain RecyclerView. The XML-inflation
 * constructor takes attrs, and the IntPtr/JniHandleOwnership one lets Xamarin.Android wrap an
 * existing Java instance.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using System;

namespace Melvovan.AndroidClient.CustomControls
{
    public class AdvancedRecyclerView : RecyclerView
    {
        public AdvancedRecyclerView(Context context) : base(context)
        {
        }
        public AdvancedRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public AdvancedRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        public AdvancedRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
        }

        public override void SetClipToPadding(bool clipToPadding)
        {
            base.SetClipToPadding(clipToPadding);
        }
    }
}
