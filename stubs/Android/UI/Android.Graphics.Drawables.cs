// Stand-in for Android.Graphics.Drawables and Android.Graphics.Drawables.Shapes (Android host):
// drawables that keep their bounds, colours, layers, states and tint. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Base of every drawable: bounds, intrinsic size and tint. A drawable loaded from a resource
    /// keeps the resource id it came from, so the runtime can tell drawables apart.
    /// </summary>
    public abstract class Drawable : Java.Lang.Object
    {
        private Rect bounds = new Rect();

        public int ResourceId { get; set; }

        public Rect Bounds
        {
            get { return bounds; }
            // A null Bounds becomes an empty Rect in this stub, while Android's setBounds(Rect)
            // throws on null.
            set { bounds = value ?? new Rect(); }
        }

        /// <summary>
        /// True when the drawable is mirrored in right-to-left layouts.
        /// </summary>
        public virtual bool AutoMirrored { get; set; }

        public virtual int IntrinsicWidth
        {
            get { return -1; }
        }

        public virtual int IntrinsicHeight
        {
            get { return -1; }
        }

        public ColorStateList TintList { get; private set; }

        public PorterDuff.Mode TintMode { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            bounds.Set(left, top, right, bottom);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Android, where a drawable paints itself onto the
        /// canvas.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        public virtual Drawable Mutate()
        {
            return this;
        }

        public virtual void SetTint(int tintColor)
        {
            TintList = ColorStateList.ValueOf(new Color(tintColor));
        }

        public virtual void SetTintList(ColorStateList tint)
        {
            TintList = tint;
        }

        public virtual void SetTintMode(PorterDuff.Mode tintMode)
        {
            TintMode = tintMode;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The Resources argument is ignored here, so the intrinsic size is the bitmap's pixel
        /// size; Android uses the resources' display density to scale it.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        public override int IntrinsicWidth
        {
            get { return Bitmap != null ? Bitmap.Width : -1; }
        }

        public override int IntrinsicHeight
        {
            get { return Bitmap != null ? Bitmap.Height : -1; }
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public int FillColor { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }

        public void SetColor(int argb)
        {
            FillColor = argb;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape s)
        {
            Shape = s;
            Paint = new Paint();
        }

        public Shape Shape { get; private set; }

        public Paint Paint { get; private set; }
    }

    /// <summary>
    /// Layers drawn one over the other; the largest layer sets the intrinsic size.
    /// </summary>
    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] layers;
        private readonly Rect[] insets;

        public LayerDrawable(Drawable[] layers)
        {
            this.layers = (Drawable[])layers.Clone();
            this.insets = new Rect[layers.Length];
        }

        public int NumberOfLayers
        {
            get { return layers.Length; }
        }

        public Drawable GetDrawable(int index)
        {
            return layers[index];
        }

        public void SetLayerInset(int index, int l, int t, int r, int b)
        {
            insets[index] = new Rect(l, t, r, b);
        }

        public override int IntrinsicWidth
        {
            get
            {
                int width = -1;
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] != null && layers[i].IntrinsicWidth >= 0)
                    {
                        int inset = insets[i] != null ? insets[i].Left + insets[i].Right : 0;
                        width = Math.Max(width, layers[i].IntrinsicWidth + inset);
                    }
                }
                return width;
            }
        }

        public override int IntrinsicHeight
        {
            get
            {
                int height = -1;
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] != null && layers[i].IntrinsicHeight >= 0)
                    {
                        int inset = insets[i] != null ? insets[i].Top + insets[i].Bottom : 0;
                        height = Math.Max(height, layers[i].IntrinsicHeight + inset);
                    }
                }
                return height;
            }
        }
    }

    /// <summary>
    /// Drawables chosen by view state; the first entry whose states all match wins.
    /// </summary>
    public class StateListDrawable : Drawable
    {
        private readonly List<KeyValuePair<int[], Drawable>> states = new List<KeyValuePair<int[], Drawable>>();

        /// <summary>
        /// The states are only recorded: this stub never picks a drawable for a view's state,
        /// unlike Android, which shows the first matching entry.
        /// </summary>
        public void AddState(int[] stateSet, Drawable drawable)
        {
            states.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
        }

        public int StateCount
        {
            get { return states.Count; }
        }

        public Drawable GetStateDrawable(int index)
        {
            return states[index].Value;
        }
    }

    public sealed class Icon : Java.Lang.Object
    {
        private Icon(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        public static Icon CreateWithBitmap(Bitmap bits)
        {
            if (bits == null)
            {
                throw new Java.Lang.IllegalArgumentException("Bitmap must not be null.");
            }
            return new Icon(bits);
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
            // Android throws ArrayIndexOutOfBoundsException for short outer radii and checks inner
            // radii the same way; this stub throws IllegalArgumentException and leaves innerRadii
            // unchecked. The inset is dropped here, while Android keeps it.
            if (outerRadii != null && outerRadii.Length < 8)
            {
                throw new Java.Lang.IllegalArgumentException("outer radii must have >= 8 values");
            }
            OuterRadii = outerRadii;
            InnerRadii = innerRadii;
        }

        public float[] OuterRadii { get; private set; }

        public float[] InnerRadii { get; private set; }
    }
}
