using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Net;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.Models.Common;
using Melvovan.Shared;
using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.Helpers
{
    public static class Graphics
    {
        // Default values
        public const float defaultAlpha = 0.5f;

        // Context
        public static Context Context => Application.Context;

        // -----------------------------------------------------------------------------------
        //      Predefined application colors 
        // -----------------------------------------------------------------------------------

        // Base color resources
        public static Color TextNormalColor { get; private set; }
        public static Color TextDisabledColor { get; private set; }
        public static Color ControlNormalColor { get; private set; }
        public static Color ControlDisabledColor { get; private set; }
        public static Color HintColor { get; private set; }
        public static Color HintDisabledColor { get; private set; }

        // Default theme resources
        public static Color DefaultPrimaryColorDark { get; private set; }
        public static Color DefaultPrimaryColor { get; private set; }
        public static Color DefaultPrimaryColorAlpha { get; private set; }
        public static Color DefaultPrimaryTextColor { get; private set; }
        public static Color DefaultPrimaryTextColorAlpha { get; private set; }
        public static Color DefaultAccentColor { get; private set; }
        public static Color DefaultAccentColorAlpha { get; private set; }
        public static Color DefaultAccentTextColor { get; private set; }
        public static Color DefaultAccentTextColorAlpha { get; private set; }

        // Special theme resources
        public static Color SpecialPrimaryColorDark { get; private set; }
        public static Color SpecialPrimaryColor { get; private set; }
        public static Color SpecialPrimaryColorAlpha { get; private set; }
        public static Color SpecialPrimaryColorAlpha2 { get; private set; }
        public static Color SpecialPrimaryTextColor { get; private set; }
        public static Color SpecialPrimaryTextColorAlpha { get; private set; }
        public static Color SpecialAccentColor { get; private set; }
        public static Color SpecialAccentColorAlpha { get; private set; }
        public static Color SpecialAccentTextColor { get; private set; }
        public static Color SpecialAccentTextColorAlpha { get; private set; }

        // -----------------------------------------------------------------------------------
        //      Predefined application fonts 
        // -----------------------------------------------------------------------------------
        public static Typeface DefaultFontNormal { get; private set; }
        public static Typeface DefaultFontBold { get; private set; }

        // -----------------------------------------------------------------------------------
        //      Predefined application dwaables 
        // -----------------------------------------------------------------------------------
        public static Drawable DefaultAvatarXSmall { get; private set; }
        public static Drawable DefaultAvatarSmall { get; private set; }
        public static Drawable DefaultAvatarNormal { get; private set; }
        public static Drawable DefaultAvatarLarge { get; private set; }

        public static Drawable DefaultAvatarXSmallAccent { get; private set; }
        public static Drawable DefaultAvatarSmallAccent { get; private set; }
        public static Drawable DefaultAvatarNormalAccent { get; private set; }
        public static Drawable DefaultAvatarLargeAccent { get; private set; }

        public static Drawable EditorTextHandleLeft { get; private set; }
        public static Drawable EditorTextHandleCenter { get; private set; }
        public static Drawable EditorTextHandleRight { get; private set; }
        public static Drawable EditorTextCursor { get; private set; }

        // Images
        public static Drawable ObjectiveImageNumber { get; set; }
        public static Drawable ObjectiveImagePercent { get; set; }
        public static Drawable ObjectiveImageCurrency { get; set; }

        /// <summary>
        /// Initlaize the application colors from the default values resource and the passed special values from the server.
        /// </summary>
        /// <param name="clientInfo">Optional! special client information which contain the specail values theme to be applied to the application.</param>
        public static void InitalizeApplicationColors(ClientAPIInfo clientInfo)
        {
            // This must run first because TextDisabledColor and HintDisabledColor below are
            // derived from it.
            DefaultDisabledAlpha = Graphics.GetDefaultDisabledAlpa();

            TextNormalColor = new Color(Context.GetColor(Resource.Color.black_text_color));
            TextDisabledColor = GetColorWithAlpha(TextNormalColor, DefaultDisabledAlpha);

            ControlNormalColor = new Color(Context.GetColor(Resource.Color.control_normal_color));
            ControlDisabledColor = new Color(Context.GetColor(Resource.Color.control_disabled_color));

            HintColor = new Color(Context.GetColor(Resource.Color.hint_color_default));
            HintDisabledColor = GetColorWithAlpha(HintColor, DefaultDisabledAlpha);

            DefaultPrimaryColorDark = new Color(Context.GetColor(Resource.Color.default_primary_color_dark));
            DefaultPrimaryColor = new Color(Context.GetColor(Resource.Color.default_primary_color));
            DefaultPrimaryColorAlpha = new Color(Context.GetColor(Resource.Color.default_primary_color_alpha));

            DefaultPrimaryTextColor = new Color(Context.GetColor(Resource.Color.default_primary_text_color));
            DefaultPrimaryTextColorAlpha = new Color(Context.GetColor(Resource.Color.default_primary_text_color_alpha));

            DefaultAccentColor = new Color(Context.GetColor(Resource.Color.default_accent_color));
            DefaultAccentColorAlpha = new Color(Context.GetColor(Resource.Color.default_accent_color_alpha));
            DefaultAccentTextColor = new Color(Context.GetColor(Resource.Color.default_accent_text_color));
            DefaultAccentTextColorAlpha = new Color(Context.GetColor(Resource.Color.default_accent_text_color_alpha));

            // The special colors start as copies of the defaults, so they hold usable values when
            // no client info is passed. SpecialPrimaryColorAlpha2 is only assigned inside the
            // client branch.
            SpecialPrimaryColorDark = DefaultPrimaryColorDark;
            SpecialPrimaryColor = DefaultPrimaryColor;
            SpecialPrimaryColorAlpha = DefaultPrimaryColorAlpha;
            SpecialPrimaryTextColor = DefaultPrimaryTextColor;
            SpecialPrimaryTextColorAlpha = DefaultPrimaryTextColorAlpha;
            SpecialAccentColor = DefaultAccentColor;
            SpecialAccentColorAlpha = DefaultAccentColorAlpha;
            SpecialAccentTextColor = DefaultAccentTextColor;
            SpecialAccentTextColorAlpha = DefaultAccentTextColorAlpha;

            if (clientInfo != null)
            {
                // Color.ParseColor expects "#RRGGBB" or "#AARRGGBB" and throws on any other format
                // or on null. A badly formed server color therefore aborts initialization partway,
                // and the colors assigned before it stay as set.
                SpecialPrimaryColorDark = Color.ParseColor(clientInfo.ClientPrimaryColorDark);
                SpecialPrimaryColor = Color.ParseColor(clientInfo.ClientPrimaryColor);
                // The alpha is a fraction of the parsed color's own alpha. For example, an opaque
                // 255 at 0.5 gives 127.5, which rounds to 128.
                SpecialPrimaryColorAlpha = GetColorWithAlpha(SpecialPrimaryColor, defaultAlpha);
                SpecialPrimaryColorAlpha2 = GetColorWithAlpha(SpecialPrimaryColor, 0.25f);

                SpecialPrimaryTextColor = Color.ParseColor(clientInfo.ClientPrimaryTextColor);
                SpecialPrimaryTextColorAlpha = GetColorWithAlpha(SpecialPrimaryTextColor, defaultAlpha);

                SpecialAccentColor = Color.ParseColor(clientInfo.ClientAccentColor);
                SpecialAccentColorAlpha = GetColorWithAlpha(SpecialAccentColor, defaultAlpha);

                SpecialAccentTextColor = Color.ParseColor(clientInfo.ClientAccentTextColor);
                SpecialAccentTextColorAlpha = GetColorWithAlpha(SpecialAccentTextColor, defaultAlpha);
            }

            // Intialize other drawables
            InitializeApplicationDrawables();
        }

        /// <summary>
        /// Create a color state list
        /// </summary>
        /// <param name="viewStatesColors"></param>
        /// <returns>New ColorStateList instance.</returns>
        public static ColorStateList CreateColorStateList(Dictionary<ViewStatesColors, int> viewStatesColors)
        {
            // Checked, selected, focused, activated and pressed all fall back to this highlight
            // color. If no highlight is given, that is DefaultAccentColor.
            Color accentColorObject = viewStatesColors.ContainsKey(ViewStatesColors.HighlightStateColor) ? new Color(viewStatesColors[ViewStatesColors.HighlightStateColor]) : Graphics.DefaultAccentColor;

            List<int[]> states = new List<int[]>();
            List<int> colors = new List<int>();

            // A ColorStateList uses the first entry whose states match. Disabled must therefore
            // come first, so a disabled view never shows a checked or pressed color.
            states.Add(new int[] { -Android.Resource.Attribute.StateEnabled });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.DisabledStateColor) ? new Color(viewStatesColors[ViewStatesColors.DisabledStateColor]) : Graphics.ControlDisabledColor.ToArgb());

            states.Add(new int[] { Android.Resource.Attribute.StateChecked });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.CheckedStateColor) ? new Color(viewStatesColors[ViewStatesColors.CheckedStateColor]) : accentColorObject.ToArgb());

            states.Add(new int[] { Android.Resource.Attribute.StateSelected });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.SelectedStateColor) ? new Color(viewStatesColors[ViewStatesColors.SelectedStateColor]) : accentColorObject.ToArgb());

            states.Add(new int[] { Android.Resource.Attribute.StateFocused });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.FocusedStateColor) ? new Color(viewStatesColors[ViewStatesColors.FocusedStateColor]) : accentColorObject.ToArgb());

            states.Add(new int[] { Android.Resource.Attribute.StateActivated });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.ActivatedStateColor) ? new Color(viewStatesColors[ViewStatesColors.ActivatedStateColor]) : accentColorObject.ToArgb());

            states.Add(new int[] { Android.Resource.Attribute.StatePressed });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.PressedStateColor) ? new Color(viewStatesColors[ViewStatesColors.PressedStateColor]) : accentColorObject.ToArgb());

            // The empty state array matches every state, so it must stay last as the catch-all
            // normal color.
            states.Add(new int[] { });
            colors.Add(viewStatesColors.ContainsKey(ViewStatesColors.NormalStateColor) ? new Color(viewStatesColors[ViewStatesColors.NormalStateColor]) : Graphics.ControlNormalColor.ToArgb());

            return new Android.Content.Res.ColorStateList(states.ToArray(), colors.ToArray());
        }

        /// <summary>
        /// Create a unified color color state list.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static ColorStateList CreateUniColorStateList(int color)
        {
            // Returns the same color for every state.
            return ColorStateList.ValueOf(new Color(color));
        }

        /// <summary>
        /// Creates a new color with the passed alpha level.
        /// </summary>
        /// <param name="originalColor">The original color of the new one.</param>
        /// <param name="alpha">The new alpha ligth</param>
        /// <returns>A new Android color.</returns>
        public static Color GetColorWithAlpha(Color originalColor, Single alpha)
        {
            // Out-of-range alphas are clamped to 0..1 rather than rejected.
            if (alpha < 0.0f) alpha = 0.0f;
            if (alpha > 1.0f) alpha = 1.0f;
            // The result multiplies the existing alpha instead of replacing it. For example, A=200
            // with alpha 0.5 gives 100.
            return new Color(originalColor.R, originalColor.G, originalColor.B, (byte)(Math.Round(originalColor.A * alpha)));
        }

        /// <summary>
        /// Get the color value of current theme.
        /// </summary>
        /// <param name="attributeID">The attribute ID of the color.</param>
        /// <returns>An android color object.</returns>
        public static Color GetThemeColor(int attributeID)
        {
            TypedValue typedValue = new TypedValue();
            // Only ResourceId is read afterwards, so the attribute must resolve to a color
            // resource. A literal color value in the theme has no resource id.
            Context.Theme.ResolveAttribute(attributeID, typedValue, true);
            return new Color(Context.GetColor(typedValue.ResourceId));
        }

        public static Single GetDefaultDisabledAlpa()
        {
            TypedValue typedValue = new TypedValue();
            // This reads the theme's android:disabledAlpha as a float fraction.
            Context.Theme.ResolveAttribute(Android.Resource.Attribute.DisabledAlpha, typedValue, true);
            return typedValue.Float;
        }

        public static Single DefaultDisabledAlpha { get; private set; }


        /// <summary>
        /// Get a hex string for the passed-in color object.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string GetHexColor(int color)
        {
            // Masking with a uint widens to long, so negative ARGB ints print as eight unsigned
            // hex digits. For example, -16777216 becomes "#FF000000".
            return "#" + (0xFFFFFFFF & color).ToString("X8");
        }

        /// <summary>
        /// Get a color object for the passed-in hex color.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Color GetColorObject(int color)
        {
            // This round-trips through the hex string, giving the same ARGB value as a Color.
            return Android.Graphics.Color.ParseColor(GetHexColor(color));
        }

        /// <summary>
        /// Initialize the different drawable objects used in the appliction
        /// </summary>
        public static async Task InitializeApplicationDrawables()
        {
            // Each avatar is the same bundled image, downsampled to its size and circle-cropped.
            // The border color is the primary or accent alpha color.
            DefaultAvatarXSmall = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.XSmall, DefaultPrimaryColorAlpha);
            DefaultAvatarSmall = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Small, DefaultPrimaryColorAlpha);
            DefaultAvatarNormal = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Normal, DefaultPrimaryColorAlpha);
            DefaultAvatarLarge = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Large, DefaultPrimaryColorAlpha);

            DefaultAvatarXSmallAccent = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.XSmall, DefaultAccentColorAlpha);
            DefaultAvatarSmallAccent = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Small, DefaultAccentColorAlpha);
            DefaultAvatarNormalAccent = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Normal, DefaultAccentColorAlpha);
            DefaultAvatarLargeAccent = await LoadAvatarFromCompiledResource("employee_avatar.png", null, AvatarSizeConstants.Large, DefaultAccentColorAlpha);

            // Clearing these forces GetObjectiveImage to rebuild its cached layers with the
            // current DefaultPrimaryColorAlpha.
            ObjectiveImageNumber = null;
            ObjectiveImagePercent = null;
            ObjectiveImageCurrency = null;
        }

        /// <summary>
        /// Set a tint color for a passed-in drawble object.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Drawable SetDrawableTint(Drawable d, int color)
        {
            if (d == null) { return null; }
            Color newColor = new Color(color);
            // Wrap makes tinting work through the support library on older API levels. Mutate
            // keeps the tint from spreading to other drawables that share the same resource state.
            d = DrawableCompat.Wrap(d);
            // SrcIn keeps the drawable's shape and alpha and replaces its colors with the tint.
            DrawableCompat.SetTintMode(d, PorterDuff.Mode.SrcIn);
            DrawableCompat.SetTint(d.Mutate(), newColor.ToArgb());
            return d;
        }

        /// <summary>
        /// Set a tint color for a passed-in drawble object.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="colorStates"></param>
        /// <returns></returns>
        public static Drawable SetDrawableTintList(Drawable d, ColorStateList colorStates)
        {
            if (d == null) { return null; }
            d = DrawableCompat.Wrap(d);
            DrawableCompat.SetTintMode(d, PorterDuff.Mode.SrcIn);
            DrawableCompat.SetTintList(d.Mutate(), colorStates);
            return d;
        }

        /// <summary>
        /// Converts Drawble objet to a bitmap resource using Aspect-Fit.
        /// </summary>
        /// <param name="originalImage">The drawble</param>
        /// <param name="imageSize">The size of the resulting bitmap</param>
        /// <returns>The resulting bitmap</returns>
        public static Bitmap ConvertDrawableToBitmap(Drawable originalImage, Size imageSize = null)
        {
            // Returns null for a null drawable. Without an explicit size, the result takes the
            // drawable's intrinsic size.
            if (originalImage == null) return null;

            Bitmap bitmapImage = null;
            if (originalImage is Android.Graphics.Drawables.BitmapDrawable)
            {
                bitmapImage = ((BitmapDrawable)originalImage).Bitmap;
            }

            if (imageSize == null)
            {
                imageSize = new Size(originalImage.IntrinsicWidth, originalImage.IntrinsicHeight);
            }

            // Create a bitmap with the desired size
            Bitmap bitmapResult = Bitmap.CreateBitmap(imageSize.Width, imageSize.Height, Bitmap.Config.Argb8888);

            // Applying aspect fit 
            float originalWidth = originalImage.IntrinsicWidth;
            float originalHeight = originalImage.IntrinsicHeight;
            Canvas canvas = new Canvas(bitmapResult);
            // Scaling is driven by width only, and the image is centered vertically. For example,
            // a 100x50 drawable into 200x200 gives scale 2, is drawn 200x100, and shifts down by
            // 50. A taller source overflows and is clipped.
            float scale = ((float)imageSize.Width) / originalWidth;
            float xTranslation = 0.0f;
            float yTranslation = (imageSize.Height - originalHeight * scale) / 2.0f;
            Matrix transformation = new Matrix();
            transformation.PostTranslate(xTranslation, yTranslation);
            // PreScale applies before the translation set above, so the image is scaled first and
            // then moved. The offset is in target pixels.
            transformation.PreScale(scale, scale);
            Paint paint = new Paint();
            paint.FilterBitmap = true;

            // if the current drawable is not a bitmap drawable, convert it to a bitmap
            if (bitmapImage == null)
            {
                // Drawables that are not bitmaps are rasterized at their intrinsic size before
                // scaling.
                bitmapImage = Bitmap.CreateBitmap(originalImage.IntrinsicWidth, originalImage.IntrinsicHeight, Bitmap.Config.Argb8888);
                Canvas bitmapImageCanvas = new Canvas(bitmapImage);
                originalImage.SetBounds(0, 0, bitmapImageCanvas.Width, bitmapImageCanvas.Height);
                originalImage.Draw(bitmapImageCanvas);
            }

            // Draw to the resulting bitmap
            canvas.DrawBitmap(bitmapImage, transformation, paint);

            // Return the result
            return bitmapResult;
        }

        /// <summary>
        /// Creates a customized badge background with the passed-in color.
        /// </summary>
        /// <param name="color">The color of the badge.</param>
        /// <returns>A new drawable background for Badge items.</returns>
        public static Drawable CreateBadgeBackground(int color)
        {
            // Same radius as the one-argument rounded rectangle below.
            return CreateRoundedRectangleBackground(Context.Resources.GetDimension(Resource.Dimension.badge_discrete_radius), color);
        }

        /// <summary>
        /// Creates a customized rounded rectangle background with the passed-in color.
        /// </summary>
        /// <param name="color">The color of the background.</param>
        /// <returns>A new drawable background for the needed color.</returns>
        public static Drawable CreateRoundedRectangleBackground(int color)
        {
            return CreateRoundedRectangleBackground(Context.Resources.GetDimension(Resource.Dimension.badge_discrete_radius), color);
        }

        /// <summary>
        /// Creates a customized rounded rectangle background with the passed-in color.
        /// </summary>
        /// <param name="radious">The radius of the curves</param>
        /// <param name="color">The color of the background.</param>
        /// <returns>A new drawable background for the needed color.</returns>
        public static Drawable CreateRoundedRectangleBackground(Single radious, int color)
        {
            // RoundRectShape takes x/y radius pairs for four corners, hence eight equal values.
            var drawable = new ShapeDrawable(new RoundRectShape(new float[8] { radious, radious, radious, radious, radious, radious, radious, radious }, null, null));
            Android.Graphics.Color newColor = new Android.Graphics.Color(color);
            drawable.Paint.Color = newColor;
            return drawable;
        }

        /// <summary>
        /// Creates a customized oval shaped  background with the passed-in color.
        /// </summary>
        /// <param name="color">The color of the background.</param>
        /// <returns>A new drawable background for the needed color.</returns>
        public static Drawable CreateOvalBackground(int color)
        {
            Color newColor = new Color(color);
            var gradientDrawable = new Android.Graphics.Drawables.GradientDrawable();
            gradientDrawable.SetShape(Android.Graphics.Drawables.ShapeType.Oval);
            gradientDrawable.SetColor(newColor.ToArgb());
            return gradientDrawable;
        }

        public static Drawable CreateMark(Drawable mark, int fillColor, int strokeColor)
        {
            var fillClr = new Android.Graphics.Color(fillColor);
            var strokeClr = new Android.Graphics.Color(strokeColor);

            // The mark is tinted with the stroke color so the icon matches the ring.
            mark = SetDrawableTint(mark, strokeClr);

            var gradientDrawable = new GradientDrawable();
            int padding = (int)Context.Resources.GetDimension(Resource.Dimension.small_padding);
            gradientDrawable.SetShape(Android.Graphics.Drawables.ShapeType.Oval);
            gradientDrawable.SetColor(fillClr.ToArgb());
            gradientDrawable.SetStroke((int)Context.Resources.GetDimension(Resource.Dimension.border_stroke_size), strokeClr);

            var layerDrawble = new LayerDrawable(new Drawable[] { gradientDrawable, mark });
            // Layer 1 is the mark. The inset keeps it padding pixels inside the oval on every
            // side.
            layerDrawble.SetLayerInset(1, padding, padding, padding, padding);

            return layerDrawble;
        }

        /// <summary>
        /// Create a new background for the self service app input fields.
        /// </summary>
        /// <returns>Drawable instance</returns>
        public static Drawable CreateSelfServiceInputFieldBackground()
        {
            var disabledBackground = new GradientDrawable();
            disabledBackground.SetShape(ShapeType.Rectangle);
            disabledBackground.SetColor(Color.White.ToArgb());
            disabledBackground.SetStroke((int)Context.Resources.GetDimension(Resource.Dimension.border_stroke_size), Graphics.DefaultAccentColor);
            disabledBackground.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.round_border_radius_size));

            var normalBackground = new GradientDrawable();
            normalBackground.SetShape(ShapeType.Rectangle);
            normalBackground.SetColor(Color.White.ToArgb());
            normalBackground.SetStroke((int)Context.Resources.GetDimension(Resource.Dimension.border_stroke_size), Graphics.ControlNormalColor);
            normalBackground.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.round_border_radius_size));

            var focusedBackground = new GradientDrawable();
            focusedBackground.SetShape(ShapeType.Rectangle);
            focusedBackground.SetColor(Color.White.ToArgb());
            focusedBackground.SetStroke((int)Context.Resources.GetDimension(Resource.Dimension.border_stroke_size), Graphics.ControlDisabledColor);
            focusedBackground.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.round_border_radius_size));

            var seletedBackgdround = new StateListDrawable();
            // StateListDrawable also takes the first match. Enabled plus focused must precede
            // plain enabled, or the accent stroke would never show. Disabled gets the
            // control-disabled stroke.
            seletedBackgdround.AddState(new int[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, disabledBackground);
            seletedBackgdround.AddState(new int[] { Android.Resource.Attribute.StateEnabled }, normalBackground);
            seletedBackgdround.AddState(new int[] { -Android.Resource.Attribute.StateEnabled }, focusedBackground);

            return seletedBackgdround;
        }

        /// <summary>
        /// Create a new tinted icon for the  self service app banners.
        /// </summary>
        /// <returns>Drawable instance</returns>
        public static Drawable GetSelfServiceIcon(string serviceIconName)
        {
            // The default icon is built first so an unknown name still yields a tinted icon.
            var resultDrawble = Graphics.SetDrawableTint(Context.GetDrawable(Resource.Drawable.self_service_default_icon), Graphics.DefaultAccentColor);

            // IN case of invalid service icon name, return the default icon
            serviceIconName = serviceIconName.ToLower().Replace("-", "_");
            // GetIdentifier returns 0 when no drawable has that name.
            int iconResID = Context.Resources.GetIdentifier(serviceIconName, "drawable", Context.PackageName);

            if (iconResID != 0)
            {
                resultDrawble = Graphics.SetDrawableTint(Context.GetDrawable(iconResID), Graphics.DefaultAccentColor);
            }

            return resultDrawble;
        }

        /// <summary>
        /// Get an icon for the passed-in notification type.
        /// </summary>
        /// <param name="notificationType">The type of the notification.</param>
        /// <returns>A loading icon.</returns>
        public static Drawable GetNotificationTypeIcon(WorkItemNotificationType notificationType)
        {
            var iconDrawableResource = GetNotificationTypeIconResource(notificationType);
            // -1 marks a type with no icon. The caller then gets null.
            if (iconDrawableResource != -1)
            {
                var tintColor = Context.GetColor(Resource.Color.hint_color_default);
                return Graphics.SetDrawableTint(Context.GetDrawable(iconDrawableResource), tintColor);
            }
            return null;
        }

        /// <summary>
        /// Get a drawable resource ID for the passed-in notification type.
        /// </summary>
        /// <param name="notificationType">The type of the notification.</param>
        /// <returns>A loading icon.</returns>
        public static int GetNotificationTypeIconResource(WorkItemNotificationType notificationType)
        {
            switch (notificationType)
            {
                case WorkItemNotificationType.Approval: return Resource.Drawable.common_approve_notification_icon;
                case WorkItemNotificationType.Calculation: return Resource.Drawable.common_calculation_notification_icon;
                case WorkItemNotificationType.Entry: return Resource.Drawable.common_entry_notification_icon;
                case WorkItemNotificationType.ScheduleEntry: return Resource.Drawable.common_schedule_notification_icon;
                case WorkItemNotificationType.MedicalQuestionnaire: return Resource.Drawable.common_medical_notification_icon;
            }
            // Any notification type not listed above has no icon and returns -1.
            return -1;
        }

        /// <summary>
        /// Get a bitmap from the passed-in file URI using the passed-in resource and allow downsampling.
        /// </summary>
        /// <param name="imageUri">Te file URI for the image.</param>
        /// <param name="reqWidth">The width to be used por downsampling (in pixels)</param>
        /// <param name="reqHeight">The height to be used por downsampling (in pixels)</param>
        /// <returns>The image byte array.</returns>
        public static async Task<byte[]> GetDownSampledImage(Android.Net.Uri imageUri, int reqWidth, int reqHeight)
        {
            float height = 0;
            float width = 0;
            double inSampleSize = 1;
            Bitmap resultImage = null;
            // The first pass decodes bounds only and returns no bitmap. It reads only OutWidth and
            // OutHeight.
            BitmapFactory.Options imageResourceOptions = new BitmapFactory.Options { InJustDecodeBounds = true };
            try
            {
                // The stream is opened again for the second decode because the first pass consumes
                // it.
                resultImage = await BitmapFactory.DecodeStreamAsync(Context.ContentResolver.OpenInputStream(imageUri), null, imageResourceOptions);
                height = imageResourceOptions.OutHeight;
                width = imageResourceOptions.OutWidth;
                if (height > reqHeight || width > reqWidth)
                {
                    // Calculate ratios of height and width to requested height and width
                    var heightRatio = (int)(height / 2.0f);
                    var widthRatio = (int)(width / 2.0f);
                    // Choose the smallest ratio as inSampleSize value, this will guarantee
                    // a final image with both dimensions larger than or equal to the
                    // requested height and width.
                    while ((heightRatio / inSampleSize) > reqHeight && (widthRatio / inSampleSize) > reqWidth)
                    {
                        inSampleSize *= 2;
                    }
                }
                // InSampleSize must be an integer; the decoder works in powers of two.
                imageResourceOptions.InSampleSize = (int)inSampleSize;
                imageResourceOptions.InJustDecodeBounds = false;
                resultImage = await BitmapFactory.DecodeStreamAsync(Context.ContentResolver.OpenInputStream(imageUri), null, imageResourceOptions);
                if (resultImage != null)
                {
                    MemoryStream resultImageStream = new MemoryStream();
                    // The bitmap is re-encoded as JPEG at quality 100, whatever the source format
                    // was.
                    resultImage.Compress(Bitmap.CompressFormat.Jpeg, 100, resultImageStream);
                    return resultImageStream.ToArray();
                }
                return null;
            }
            catch (Exception)
            {
                // Any read or decode failure returns null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// Get an objective image instance.
        /// </summary>
        /// <param name="UOMCode">The UOM Code</param>
        /// <returns></returns>
        public static Drawable GetObjectiveImage(string UOMCode)
        {
            // The translucent color layer is drawn over the icon to tint it. The built layer is
            // cached in the static property and reused on later calls.
            var tintDrawble = new ColorDrawable(DefaultPrimaryColorAlpha);
            // The check is null-safe. A null or unknown code falls through to the number icon.
            if (UOMCode?.ToUpper() == "PER")
            {
                if (ObjectiveImagePercent == null)
                {
                    ObjectiveImagePercent = new LayerDrawable(new Drawable[] { Context.GetDrawable(Resource.Drawable.theme_objective_percent_icon), tintDrawble });
                }
                return ObjectiveImagePercent;
            }
            else if (UOMCode?.ToUpper() == "CUR")
            {
                if (ObjectiveImageCurrency == null)
                {
                    ObjectiveImageCurrency = new LayerDrawable(new Drawable[] { Context.GetDrawable(Resource.Drawable.theme_objective_currency_icon), tintDrawble });
                }
                return ObjectiveImageCurrency;
            }
            else
            {
                if (ObjectiveImageNumber == null)
                {
                    ObjectiveImageNumber = new LayerDrawable(new Drawable[] { Context.GetDrawable(Resource.Drawable.theme_objective_number_icon), tintDrawble });
                }
                return ObjectiveImageNumber;
            }
        }

        // -----------------------------------------------------------------------------------
        //      Cutomization methods for the application and the images service.
        // -----------------------------------------------------------------------------------

        /// <summary>
        /// Initailize the application required fonts.
        /// </summary>
        public static void InitializeApplicationFonts()
        {
            // Font file names come from string resources and are resolved inside the app assets.
            DefaultFontNormal = Typeface.CreateFromAsset(Context.Assets, Context.GetString(Resource.String.default_font_normal));
            DefaultFontBold = Typeface.CreateFromAsset(Context.Assets, Context.GetString(Resource.String.default_font_bold));
        }

        /// <summary>
        /// Initialize image loading  component "FFImageLoading" with the require configuration
        /// </summary>
        public static void InitializeImageLoadingComponent()
        {
            BaseHttpService baseHttpService = new BaseHttpService(CachedDataObjects.HttpServiceSettings);

            // An existing configuration is reused if present, and only the listed settings are
            // overridden.
            var instace1 = ImageService.Instance;
            FFImageLoading.Config.Configuration config = instace1.Config ?? new FFImageLoading.Config.Configuration();
            // Disk-cached images expire after 24 hours.
            config.DiskCacheDuration = new TimeSpan(24, 0, 0);
            config.FadeAnimationEnabled = false;
            config.FadeAnimationForCachedImages = false;
            config.BitmapOptimizations = true;

            config.HttpClient = new System.Net.Http.HttpClient();
            // Image requests get the same default headers and language as the other HTTP calls.
            // Headers set later on other clients do not reach this one.
            baseHttpService.PrepareDefaultHttpHeaders(config.HttpClient, CachedDataObjects.Language);

            // This must run before any image load here, or loads use a client without these
            // headers.
            ImageService.Instance.Initialize(config);
        }

        /// <summary>
        /// Load the avatar image for the specific URL
        /// </summary>
        /// <param name="avatarUrl">The avatar URL </param>
        /// <param name="imageView">The target ImageView. Leave it to null if you want only to return the drawable asynchronously</param>
        /// <param name="targetSize">The Avatar size according to the selected constant </param>
        /// <param name="circleTintColor">The tinting color for the circle shaped avatar </param>
        /// <param name="circleBorderSize">The tinting border size, -1 for loading the default value </param>
        /// <param name="loadingPlaceHolderImage">A place holder image for the loading process </param>
        /// <param name="errorPlaceHolderImage">A place holder image in case of erro </param>
        /// <returns>Apackaged Bitmap for the avatar</returns>
        public static async Task<Drawable> LoadAvatar(string avatarUrl, ImageView imageView, AvatarSizeConstants size, int circleTintColor, int circleBorderSize = -1, string loadingPlaceHolderImage = "", string errorPlaceHolderImage = "")
        {
            Drawable avatarDrawble = null;
            var context = Application.Context;
            int targetSize = 0;
            // -1 means use the small avatar border dimension for every size.
            circleBorderSize = circleBorderSize == -1 ? (int)context.Resources.GetDimension(Resource.Dimension.small_avatar_border_size) : circleBorderSize;
            loadingPlaceHolderImage = string.IsNullOrEmpty(loadingPlaceHolderImage) ? "employee_avatar.png" : loadingPlaceHolderImage;
            errorPlaceHolderImage = string.IsNullOrEmpty(errorPlaceHolderImage) ? "employee_avatar.png" : errorPlaceHolderImage;
            // If the size matches no case, the target size stays 0 and no size hint is appended
            // beyond "?" or "&".
            string avatarSizeString = "";
            switch (size)
            {
                case AvatarSizeConstants.XSmall:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.xsmall_avatar_size);
                    avatarSizeString = "target=xsmallAvatar";
                    break;

                case AvatarSizeConstants.Small:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.small_avatar_size);
                    avatarSizeString = "target=smallAvatar";
                    break;

                case AvatarSizeConstants.Normal:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.normal_avatar_size);
                    avatarSizeString = "target=normalAvatar";
                    break;

                case AvatarSizeConstants.Large:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.large_avatar_size);
                    avatarSizeString = "target=largeAvatar";
                    break;
            }
            // An empty or whitespace URL returns null without starting a load.
            if (!string.IsNullOrWhiteSpace(avatarUrl))
            {
                // The size hint is appended as a query parameter, using "&" if the URL already has
                // a query.
                avatarUrl = avatarUrl + (!avatarUrl.Contains("?") ? "?" : "&") + avatarSizeString;
                avatarDrawble = await LoadImageFromUrl(avatarUrl, imageView, new Size(targetSize, targetSize), true, circleBorderSize, circleTintColor, loadingPlaceHolderImage, errorPlaceHolderImage);
            }
            return avatarDrawble;
        }

        /// <summary>
        /// Load the avatar image for embedded resource drawble name.
        /// </summary>
        /// <param name="resourceName">The embedded resource name</param>
        /// <param name="imageView">The target ImageView. Leave it to null if you want only to return the drawable asynchronously</param>
        /// <param name="targetSize">The Avatar size according to the selected constant </param>
        /// <param name="circleTintColor">The tinting color for the circle shaped avatar </param>
        /// <param name="circleBorderSize">The tinting border size, -1 for loading the default value </param>
        /// <param name="loadingPlaceHolderImage">A place holder image for the loading process </param>
        /// <param name="errorPlaceHolderImage">A place holder image in case of erro </param>
        /// <returns>Apackaged Bitmap for the avatar</returns>
        public static async Task<Drawable> LoadAvatarFromCompiledResource(string resourceName, ImageView imageView, AvatarSizeConstants size, int circleTintColor, int circleBorderSize = -1, string loadingPlaceHolderImage = "", string errorPlaceHolderImage = "")
        {
            Drawable avatarDrawble = null;
            var context = Application.Context;
            int targetSize = 0;
            // Same defaults as LoadAvatar. Here, though, the source is a bundled resource, so no
            // size hint is added to the name.
            circleBorderSize = circleBorderSize == -1 ? (int)context.Resources.GetDimension(Resource.Dimension.small_avatar_border_size) : circleBorderSize;
            loadingPlaceHolderImage = string.IsNullOrEmpty(loadingPlaceHolderImage) ? "employee_avatar.png" : loadingPlaceHolderImage;
            errorPlaceHolderImage = string.IsNullOrEmpty(errorPlaceHolderImage) ? "employee_avatar.png" : errorPlaceHolderImage;
            switch (size)
            {
                case AvatarSizeConstants.XSmall:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.xsmall_avatar_size);
                    break;

                case AvatarSizeConstants.Small:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.small_avatar_size);
                    break;

                case AvatarSizeConstants.Normal:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.normal_avatar_size);
                    break;

                case AvatarSizeConstants.Large:
                    targetSize = (int)context.Resources.GetDimension(Resource.Dimension.large_avatar_size);
                    break;
            }
            if (!string.IsNullOrWhiteSpace(resourceName))
            {
                avatarDrawble = await LoadImageFromCompiledResource(resourceName, imageView, new Size(targetSize, targetSize), true, circleBorderSize, circleTintColor, loadingPlaceHolderImage, errorPlaceHolderImage);
            }
            return avatarDrawble;
        }

        /// <summary>
        /// Load the avatar image for the specific URL - using the avatar for a push notification image size.
        /// </summary>
        /// <param name="avatarUrl">The avatar URL </param>
        /// <param name="imageSize">Specify a desire size for downsampling, just the width will be used </param>
        /// <param name="loadingPlaceHolderImage">A place holder image for the loading process </param>
        /// <param name="errorPlaceHolderImage">A place holder image in case of erro </param>
        /// <returns>Apackaged Bitmap for the avatar</returns>
        public static async Task<Bitmap> LoadAvatarForPushNotificationAvatar(string avatarUrl, Size imageSize = null, string loadingPlaceHolderImage = "", string errorPlaceHolderImage = "")
        {
            // The push avatar always uses the small-avatar border, the small size hint and the
            // primary alpha border color.
            int imageBorder = (int)Context.Resources.GetDimension(Resource.Dimension.small_avatar_border_size);
            // Use default value
            string avatarSizeString = "target=smallAvatar";

            if (!string.IsNullOrWhiteSpace(avatarUrl))
            {
                avatarUrl = avatarUrl + (!avatarUrl.Contains("?") ? "?" : "&") + avatarSizeString;
                try
                {
                    var imageTask = FFImageLoading.ImageService.Instance.LoadUrl(avatarUrl);
                    if (imageSize != null)
                    {
                        imageTask = imageTask.DownSample(imageSize.Width, imageSize.Height);
                    }

                    // The circle crop is applied unconditionally here, unlike in LoadImageFromUrl.
                    imageTask = imageTask.Transform(new CircleTransformation(imageBorder, GetHexColor(DefaultPrimaryColorAlpha)));
                    if (!string.IsNullOrEmpty(errorPlaceHolderImage))
                    {
                        imageTask = imageTask.ErrorPlaceholder(errorPlaceHolderImage, ImageSource.CompiledResource);
                    }
                    if (!string.IsNullOrWhiteSpace(loadingPlaceHolderImage))
                    {
                        imageTask = imageTask.LoadingPlaceholder(loadingPlaceHolderImage, ImageSource.CompiledResource);
                    }
                    imageTask = imageTask.TransformPlaceholders();

                    var imageDrawble = await imageTask.AsBitmapDrawableAsync();
                    if (imageDrawble != null)
                    {
                        // The drawable is unwrapped to a Bitmap because notifications take a
                        // Bitmap large icon.
                        return ((BitmapDrawable)imageDrawble).Bitmap;
                    }
                }
                catch (Exception) { }
            }
            return null;
        }

        /// <summary>
        /// Load an image file from hte passed-in URL, fill the passed-in ImageView and return the image drawable.
        /// </summary>
        /// <param name="Url">The URL of the image file.</param>
        /// <param name="imageView">The target ImageView. Leave it to null if you want only to return the drawable asynchronously</param>
        /// <param name="imageSize">Specify a desire size for downsampling, leave it null to just the default size</param>
        /// <param name="circleTransformation">Specify whether to do an circular tranforamtion</param>
        /// <param name="circleBorder">The border size for circular transformation, ignored if @circleTransformation is false </param>
        /// <param name="circleBorderColor">The border color for circular transformation, ignored if @circleTransformation is false </param>
        /// <param name="loadingPlaceHolderImage">A place holder image for the loading process </param>
        /// <param name="errorPlaceHolderImage">A place holder image in case of erro </param>
        /// <returns>An image drawble; null otherwise.</returns>
        public static async Task<Drawable> LoadImageFromUrl(string Url, ImageView imageView, Size imageSize = null, bool circleTransformation = false, int circleBorder = 0, int circleBorderColor = 0, string loadingPlaceHolderImage = "", string errorPlaceHolderImage = "")
        {
            Drawable targetImage = null;
            try
            {
                var imageTask = FFImageLoading.ImageService.Instance.LoadUrl(Url);
                if (imageSize != null)
                {
                    imageTask = imageTask.DownSample(imageSize.Width, imageSize.Height);
                }
                if (circleTransformation)
                {
                    // The border color int is turned into the hex string form CircleTransformation
                    // takes.
                    imageTask = imageTask.Transform(new CircleTransformation(circleBorder, GetHexColor(circleBorderColor)));
                }
                if (!string.IsNullOrEmpty(errorPlaceHolderImage))
                {
                    imageTask = imageTask.ErrorPlaceholder(errorPlaceHolderImage, ImageSource.CompiledResource);
                }
                if (!string.IsNullOrWhiteSpace(loadingPlaceHolderImage))
                {
                    imageTask = imageTask.LoadingPlaceholder(loadingPlaceHolderImage, ImageSource.CompiledResource);
                }
                // This applies the transformations, such as the circle crop, to the loading and
                // error placeholders as well.
                imageTask = imageTask.TransformPlaceholders();

                if (imageView != null)
                {
                    // With a view, the image is set into it, and the returned drawable is whatever
                    // the view holds afterwards. That may be the error placeholder.
                    await imageTask.IntoAsync(imageView);
                    targetImage = imageView.Drawable;
                }
                else
                {
                    targetImage = await imageTask.AsBitmapDrawableAsync();
                }
            }
            catch (Exception) { }
            return targetImage;
        }

        /// <summary>
        /// Load an image file from Embedded Resources, fill the passed-in ImageView and return the image drawable.
        /// </summary>
        /// <param name="resourceName">The resource name of the image file.</param>
        /// <param name="imageView">The target ImageView. Leave it to null if you want only to return the drawable asynchronously</param>
        /// <param name="imageSize">Specify a desire size for downsampling, leave it null to just the default size</param>
        /// <param name="circleTransformation">Specify whether to do an circular tranforamtion</param>
        /// <param name="circleBorder">The border size for circular transformation, ignored if @circleTransformation is false </param>
        /// <param name="circleBorderColor">The border color for circular transformation, ignored if @circleTransformation is false </param>
        /// <param name="loadingPlaceHolderImage">A place holder image for the loading process </param>
        /// <param name="errorPlaceHolderImage">A place holder image in case of erro </param>
        /// <returns>An image drawble; null otherwise.</returns>
        public static async Task<Drawable> LoadImageFromCompiledResource(string resourceName, ImageView imageView, Size imageSize = null, bool circleTransformation = false, int circleBorder = 0, int circleBorderColor = 0, string loadingPlaceHolderImage = "", string errorPlaceHolderImage = "")
        {
            Drawable targetImage = null;
            try
            {
                var imageTask = FFImageLoading.ImageService.Instance.LoadCompiledResource(resourceName);
                if (imageSize != null)
                {
                    imageTask = imageTask.DownSample(imageSize.Width, imageSize.Height);
                }
                if (circleTransformation)
                {
                    // Placeholders here are also compiled resources. The result is circle-cropped
                    // when requested.
                    imageTask = imageTask.Transform(new CircleTransformation(circleBorder, GetHexColor(circleBorderColor)));
                }
                if (!string.IsNullOrEmpty(errorPlaceHolderImage))
                {
                    imageTask = imageTask.ErrorPlaceholder(errorPlaceHolderImage, ImageSource.CompiledResource);
                }
                if (!string.IsNullOrWhiteSpace(loadingPlaceHolderImage))
                {
                    imageTask = imageTask.LoadingPlaceholder(loadingPlaceHolderImage, ImageSource.CompiledResource);
                }
                imageTask = imageTask.TransformPlaceholders();

                if (imageView != null)
                {
                    await imageTask.IntoAsync(imageView);
                    targetImage = imageView.Drawable;
                }
                else
                {
                    targetImage = await imageTask.AsBitmapDrawableAsync();
                }
            }
            catch (Exception) { }
            return targetImage;
        }

        /// <summary>
        /// Clear the cached images by the passed-in types.
        /// </summary>
        /// <param name="type">Specify wether the needed type is disc cached, memory cached or all.</param>
        /// <returns></returns>
        public static async Task ClearCachedImagesAsync(CacheType type)
        {
            // The cache type selects memory, disk or all caches.
            await ImageService.Instance.InvalidateCacheAsync(type);
        }

        /// <summary>
        /// Set the Abstract image for the passed-in view as a background image.
        /// </summary>
        /// <param name="view">The target view.</param>
        /// <param name="targetCode">The target code for the abstract image.</param>
        /// <returns></returns>
        public static async Task SetViewAbstractImageBackground(View view, string targetCode)
        {
            Color primaryColor = Graphics.SpecialPrimaryColor;
            // The special primary color is set first so the view shows the tenant color while the
            // image loads or if it fails.
            view.SetBackgroundColor(primaryColor);

            var imageUrl = MelvovanApp.ClientAPIService.GetAbstractImageEndpoint(MelvovanApp.CurrentLanguage).Url;
            string targetCodeString = "target=" + targetCode;
            // The target code travels as a query parameter on the abstract image endpoint.
            imageUrl = imageUrl + (!imageUrl.Contains("?") ? "?" : "&") + targetCodeString;
            if (view is ImageView)
            {
                await LoadImageFromUrl(imageUrl, (ImageView)view);
            }
            else
            {
                var backgroundImageView = view.FindViewById<ImageView>(Resource.Id.content_background_ImageView);
                var drawble = await LoadImageFromUrl(imageUrl, null);
                if (drawble == null)
                {
                    return;
                }
                // The primary color sits under the image so transparent areas show the tenant
                // color.
                var layerDrawble = new LayerDrawable(new Drawable[] { new ColorDrawable(primaryColor), drawble });
                // A child background ImageView takes precedence. Otherwise the layered drawable
                // becomes the view's own background.
                if (backgroundImageView != null)
                {
                    backgroundImageView.SetImageDrawable(layerDrawble);
                }
                else
                {
                    view.Background = layerDrawble;
                }
            }
        }
    }
}
