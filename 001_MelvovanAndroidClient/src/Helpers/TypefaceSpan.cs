/*
 * A text span that applies a given typeface and subpixel text positioning to the paint during both
 * measuring and drawing, so measured widths match the rendered glyphs.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace Melvovan.AndroidClient.Helpers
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

        public override void UpdateMeasureState(TextPaint p)
        {
            p.SetTypeface(mTypeface);
            p.Flags |= PaintFlags.SubpixelText;
        }
    }
}
