/*
 * A text span that renders its range in a given Typeface with subpixel text positioning.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Fragments;
using Melvovan.Shared.Services;
using FFImageLoading.Views;
using Orientation = Android.Widget.Orientation;
using Path = System.IO.Path;

namespace Melvovan.Droid.Helpers
{
    public class TypefaceSpan : MetricAffectingSpan
    {
        private Typeface mTypeface;

        public TypefaceSpan(Typeface typeface)
        {
            mTypeface = typeface;
        }

        public override void UpdateDrawState(TextPaint tp)
        {
            tp.SetTypeface(mTypeface);

            tp.Flags |= PaintFlags.SubpixelText;
        }

        /// <summary>
        /// Measuring with the same typeface and flag used for drawing keeps laid-out widths in step
        /// with the drawn glyphs; setting only one of them would let the two disagree.
        /// </summary>
        public override void UpdateMeasureState(TextPaint p)
        {
            p.SetTypeface(mTypeface);

            p.Flags |= PaintFlags.SubpixelText;
        }
    }
}
