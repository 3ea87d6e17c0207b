/*
 * Holds the app's shared look as static state: client colors, fonts and tinted drawables, plus
 * helpers that build tinted drawables, color state lists, ripples and backgrounds, and that load
 * remote images. InitalizeApplicationColors fills the colors and then calls
 * InitializeApplicationDrawables, because every tint is resolved from those static colors through
 * ResolveTintOption. Before it runs, the color properties still hold their default value.
 * State-list helpers take a ColorStatesOptions whose per-state ColorOption entries go through
 * ResolveColorStateOption, with the accent, normal or disabled colors as fallbacks. Remote images
 * go through the FFImageLoading ImageService, which InitializeImageLoadingComponent configures
 * with cache and HTTP settings.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Net;
using Android.Preferences;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Data.CachedDataObjects;
using Melvovan.Droid.PushNotifications;
using Melvovan.Shared;
using Melvovan.Shared.Helpers;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Drawables;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using FFImageLoading.Work;

namespace Melvovan.Droid.Helpers
{
	/// <summary>
	/// Every property has a private setter, so this process-wide state changes only through the
	/// Initialize methods in this class; any code that reads it sees whatever the last
	/// initialization call set.
	/// </summary>
	public static class Graphics
	{
		// Common default values
		public const float defaultAlpha = 0.5f;

		// Application colors
		public static Android.Graphics.Color PrimaryTextColor { get; private set; }
		/// <summary>
		/// Text and hint colors come from color resources. Their disabled variants are derived from
		/// them with the theme's disabled alpha, so they keep the same RGB.
		/// </summary>
		public static Android.Graphics.Color TextNormalColor { get; private set; }
		public static Android.Graphics.Color TextDisabledColor { get; private set; }
		public static Android.Graphics.Color ControlNormalColor { get; private set; }
		public static Android.Graphics.Color ControlDisabledColor { get; private set; }
		public static Android.Graphics.Color HintColor { get; private set; }
		public static Android.Graphics.Color HintDisabledColor { get; private set; }
		public static Android.Graphics.Color ClientPrimaryColorDark { get; private set; }
		public static Android.Graphics.Color ClientPrimaryColor { get; private set; }
		/// <summary>
		/// ClientPrimaryColorAlpha2 is assigned only when client info reaches
		/// InitalizeApplicationColors; otherwise it keeps the default struct value, which is zero
		/// in every channel.
		/// </summary>
		public static Android.Graphics.Color ClientPrimaryColorAlpha { get; private set; }
		public static Android.Graphics.Color ClientPrimaryColorAlpha2 { get; private set; }
		public static Android.Graphics.Color ClientPrimaryTextColor { get; private set; }
		public static Android.Graphics.Color ClientPrimaryTextColorAlpha { get; private set; }
		public static Android.Graphics.Color ClientAccentColor { get; private set; }
		public static Android.Graphics.Color ClientAccentColorAlpha { get; private set; }
		public static Android.Graphics.Color ClientAccentTextColor { get; private set; }
		public static Android.Graphics.Color ClientAccentTextColorAlpha { get; private set; }

		// Application fonts
		public static Typeface DefaultFontNormal { get; private set; }
		/// <summary>
		/// Both fonts stay null until InitializeApplicationFonts runs.
		/// </summary>
		public static Typeface DefaultFontBold { get; private set; }

		// Default images
		public static Drawable DefaultAvatarXSmall { get; private set; }
		/// <summary>
		/// All nine avatar drawables are separate instances of the same ic_avatar resource, each
		/// tinted on its own. The size in the name only decides which instance LoadAvatar hands
		/// out, not how the drawable is built.
		/// </summary>
		public static Drawable DefaultAvatarSmall { get; private set; }
		public static Drawable DefaultAvatarNormal { get; private set; }
		public static Drawable DefaultAvatarLarge { get; private set; }
		public static Drawable DefaultAvatarXSmallAccent { get; private set; }
		public static Drawable DefaultAvatarSmallAccent { get; private set; }
		public static Drawable DefaultAvatarNormalAccent { get; private set; }
		public static Drawable DefaultAvatarLargeAccent { get; private set; }
		public static Drawable DefaultAvatarSmallPrimary { get; private set; }

		// Default editor optics
		public static Drawable EditorTextHandleLeft { get; private set; }
		/// <summary>
		/// The three selection handles and the cursor are the platform's own editor drawables,
		/// recolored with the client accent color.
		/// </summary>
		public static Drawable EditorTextHandleCenter { get; private set; }
		public static Drawable EditorTextHandleRight { get; private set; }
		public static Drawable EditorTextCursor { get; private set; }

		/// <summary>
		/// Read from the theme's disabledAlpha attribute, and used to derive TextDisabledColor and
		/// HintDisabledColor.
		/// </summary>
		public static float DefaultDisabledAlpha { get; private set; }

		/// <summary>
		/// Loads every color from resources first, so each property has a value even without client
		/// info. When clientInfo is given, the client colors are replaced by values parsed from its
		/// color strings, and the alpha variants are recomputed from them. Color.ParseColor throws
		/// on a string it cannot parse, which ends the call before the drawables are built.
		/// Drawables come last because their tints read the colors set here.
		/// </summary>
		public static void InitalizeApplicationColors(Context context, Melvovan.Shared.Models.ClientAPIInfo clientInfo)
		{
			DefaultDisabledAlpha = GetDefaultDisabledAlpa(context);

			TextNormalColor = new Android.Graphics.Color(context.GetColor(Resource.Color.text_normal));
			// GetColorWithAlpha scales the existing alpha rather than replacing it. For example, a
			// resource alpha of 200 with a disabled alpha of 0.5 gives 100.
			TextDisabledColor = GetColorWithAlpha(TextNormalColor, DefaultDisabledAlpha);
			ControlNormalColor = new Android.Graphics.Color(context.GetColor(Resource.Color.control_normal));
			ControlDisabledColor = new Android.Graphics.Color(context.GetColor(Resource.Color.control_disabled));
			HintColor = new Android.Graphics.Color(context.GetColor(Resource.Color.hint_normal));
			HintDisabledColor = GetColorWithAlpha(HintColor, DefaultDisabledAlpha);

			ClientPrimaryColorDark = new Android.Graphics.Color(context.GetColor(Resource.Color.client_primary_color_dark));
			ClientPrimaryColor = new Android.Graphics.Color(context.GetColor(Resource.Color.client_primary_color));
			ClientPrimaryColorAlpha = new Android.Graphics.Color(context.GetColor(Resource.Color.client_primary_color_alpha));
			ClientPrimaryTextColor = new Android.Graphics.Color(context.GetColor(Resource.Color.client_primary_text_color));
			ClientPrimaryTextColorAlpha = new Android.Graphics.Color(context.GetColor(Resource.Color.client_primary_text_color_alpha));
			ClientAccentColor = new Android.Graphics.Color(context.GetColor(Resource.Color.client_accent_color));
			ClientAccentColorAlpha = new Android.Graphics.Color(context.GetColor(Resource.Color.client_accent_color_alpha));
			ClientAccentTextColor = new Android.Graphics.Color(context.GetColor(Resource.Color.client_accent_text_color));
			ClientAccentTextColorAlpha = new Android.Graphics.Color(context.GetColor(Resource.Color.client_accent_text_color_alpha));

			// If client info is provided override default client colors
			if (clientInfo != null)
			{
				float defaultDisabledAlpha = GetDefaultDisabledAlpa(context);

				ClientPrimaryColorDark = Android.Graphics.Color.ParseColor(clientInfo.ClientPrimaryColorDark);
				ClientPrimaryColor = Android.Graphics.Color.ParseColor(clientInfo.ClientPrimaryColor);
				// These variants are computed from the parsed colors instead of read from
				// resources, so they follow the client's colors. An opaque parsed color keeps its
				// RGB, and its alpha becomes 255 × 0.5 = 127.5, which Math.Round takes to 128.
				ClientPrimaryColorAlpha = Graphics.GetColorWithAlpha(Graphics.ClientPrimaryColor, defaultAlpha);
				// A quarter-alpha variant: an opaque color gets 255 × 0.25 = 63.75, which rounds
				// to 64.
				ClientPrimaryColorAlpha2 = Graphics.GetColorWithAlpha(Graphics.ClientPrimaryColor, 0.25f);
				ClientPrimaryTextColor = Android.Graphics.Color.ParseColor(clientInfo.ClientPrimaryTextColor);
				ClientPrimaryTextColorAlpha = Graphics.GetColorWithAlpha(Graphics.ClientPrimaryTextColor, defaultAlpha);

				ClientAccentColor = Android.Graphics.Color.ParseColor(clientInfo.ClientAccentColor);
				ClientAccentColorAlpha = Graphics.GetColorWithAlpha(Graphics.ClientAccentColor, defaultAlpha);
				ClientAccentTextColor = Android.Graphics.Color.ParseColor(clientInfo.ClientAccentTextColor);
				ClientAccentTextColorAlpha = Graphics.GetColorWithAlpha(Graphics.ClientAccentTextColor, defaultAlpha);
			}

			// This must stay after the color assignments, since every tint applied there is
			// resolved from the properties set above.
			InitializeApplicationDrawables(context);
		}

		/// <summary>
		/// ColorStateList uses the first entry whose state set matches the view, so the order of
		/// adds is the priority: disabled beats everything, then checked, selected, focused,
		/// activated and pressed, with the empty set last. Each entry takes its color from the
		/// matching option when one is given. Otherwise the active states use the highlight color,
		/// disabled uses ControlDisabledColor and normal uses ControlNormalColor.
		/// </summary>
		public static ColorStateList CreateColorStateList(ColorStatesOptions options = null)
		{
			// Highlight color shared by every active state that has no option of its own; it is
			// the client accent unless HighlightColorOption is set.
			Android.Graphics.Color targetColor = options != null && options.HighlightColorOption != null ? ResolveColorStateOption(options.HighlightColorOption) : ClientAccentColor;

			var states = new List<int[]>();
			var colors = new List<int>();
			// A negated attribute ID means "this state is false" to ColorStateList, so this entry
			// matches any view that is not enabled.
			states.Add(new[] { Android.Resource.Attribute.StateEnabled * -1 });
			colors.Add(options != null && options.DisabledStateColorOption != null ? ResolveColorStateOption(options.DisabledStateColorOption) : ControlDisabledColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateChecked });
			colors.Add(options != null && options.CheckedStateColorOption != null ? ResolveColorStateOption(options.CheckedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateSelected });
			colors.Add(options != null && options.SelectedStateColorOption != null ? ResolveColorStateOption(options.SelectedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateFocused });
			colors.Add(options != null && options.FocusedStateColorOption != null ? ResolveColorStateOption(options.FocusedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateActivated });
			colors.Add(options != null && options.ActivatedStateColorOption != null ? ResolveColorStateOption(options.ActivatedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StatePressed });
			colors.Add(options != null && options.PressedStateColorOption != null ? ResolveColorStateOption(options.PressedStateColorOption) : targetColor.ToArgb());
			// An empty state set matches every state, so it has to stay last or it would hide all
			// the entries after it.
			states.Add(new int[] { });
			colors.Add(options != null && options.NormalStateColorOption != null ? ResolveColorStateOption(options.NormalStateColorOption) : ControlNormalColor.ToArgb());

			return new ColorStateList(states.ToArray(), colors.ToArray());
		}

		/// <summary>
		/// Ripple variant with a different priority from CreateColorStateList. Focus counts only
		/// together with checked, and activated and pressed come before checked and selected. The
		/// defaults and fallbacks are the same.
		/// </summary>
		public static ColorStateList CreateRippleColorStateList(ColorStatesOptions options = null)
		{
			Android.Graphics.Color targetColor = options != null && options.HighlightColorOption != null ? ResolveColorStateOption(options.HighlightColorOption) : ClientAccentColor;

			var states = new List<int[]>();
			var colors = new List<int>();
			states.Add(new[] { Android.Resource.Attribute.StateEnabled * -1 });
			colors.Add(options != null && options.DisabledStateColorOption != null ? ResolveColorStateOption(options.DisabledStateColorOption) : ControlDisabledColor.ToArgb());
			// This entry needs both focused and checked, but it takes FocusedStateColorOption. A
			// view that is only focused skips it and matches a later entry, ending at the normal
			// color if nothing else fits.
			states.Add(new[] { Android.Resource.Attribute.StateFocused, Android.Resource.Attribute.StateChecked });
			colors.Add(options != null && options.FocusedStateColorOption != null ? ResolveColorStateOption(options.FocusedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateActivated });
			colors.Add(options != null && options.ActivatedStateColorOption != null ? ResolveColorStateOption(options.ActivatedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StatePressed });
			colors.Add(options != null && options.PressedStateColorOption != null ? ResolveColorStateOption(options.PressedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateChecked });
			colors.Add(options != null && options.CheckedStateColorOption != null ? ResolveColorStateOption(options.CheckedStateColorOption) : targetColor.ToArgb());
			states.Add(new[] { Android.Resource.Attribute.StateSelected });
			colors.Add(options != null && options.SelectedStateColorOption != null ? ResolveColorStateOption(options.SelectedStateColorOption) : targetColor.ToArgb());
			states.Add(new int[] { });
			colors.Add(options != null && options.NormalStateColorOption != null ? ResolveColorStateOption(options.NormalStateColorOption) : ControlNormalColor.ToArgb());

			return new ColorStateList(states.ToArray(), colors.ToArray());

		}

		/// <summary>
		/// One color for every state. customColor matters only for TintOption.Custom or an unlisted
		/// option, where it is read as a packed ARGB int.
		/// </summary>
		public static ColorStateList CreateUniColorStateList(TintOption option = TintOption.AccentColor, int customColor = 0)
		{
			return ColorStateList.ValueOf(ResolveTintOption(option, customColor));
		}

		/// <summary>
		/// Uses only the highlight option from colorOptions; the client accent color is the
		/// fallback when colorOptions or its highlight is null.
		/// </summary>
		public static ColorStateList CreateUniColorStateList(ColorStatesOptions colorOptions)
		{
			return ColorStateList.ValueOf(colorOptions != null && colorOptions.HighlightColorOption != null ? ResolveColorStateOption(colorOptions.HighlightColorOption) : ClientAccentColor);
		}

		/// <summary>
		/// A null option gives the client accent color. Otherwise the option's type and custom
		/// color are resolved through ResolveTintOption.
		/// </summary>
		public static Android.Graphics.Color ResolveColorStateOption(ColorOption option)
		{
			Android.Graphics.Color resolvedColor = ClientAccentColor;

			if (option != null)
				resolvedColor = ResolveTintOption(option.OptionType, option.CustomColor);

			return resolvedColor;
		}

		/// <summary>
		/// Maps each option to the static color of the same name, so the result depends on the last
		/// InitalizeApplicationColors call. Custom and any value not listed both build the color
		/// from customColor as an ARGB int.
		/// </summary>
		public static Android.Graphics.Color ResolveTintOption(TintOption option, int customColor = 0)
		{
			Android.Graphics.Color resolvedColor = ClientAccentColor;

			switch (option)
			{
				case TintOption.PrimaryColor:
					resolvedColor = ClientPrimaryColor;
					break;
				case TintOption.PrimaryColorAlpha:
					resolvedColor = ClientPrimaryColorAlpha;
					break;
				case TintOption.PrimaryTextColor:
					resolvedColor = ClientPrimaryTextColor;
					break;
				case TintOption.PrimaryTextColorAlpha:
					resolvedColor = ClientPrimaryTextColorAlpha;
					break;
				case TintOption.AccentColor:
					resolvedColor = ClientAccentColor;
					break;
				case TintOption.AccentColorAlpha:
					resolvedColor = ClientAccentColorAlpha;
					break;
				case TintOption.AccentTextColor:
					resolvedColor = ClientAccentTextColor;
					break;
				case TintOption.AccentTextColorAlpha:
					resolvedColor = ClientAccentTextColorAlpha;
					break;
				case TintOption.TextNormalColor:
					resolvedColor = TextNormalColor;
					break;
				case TintOption.TextDisabledColor:
					resolvedColor = TextDisabledColor;
					break;
				case TintOption.ControlNormalColor:
					resolvedColor = ControlNormalColor;
					break;
				case TintOption.ControlDisabledColor:
					resolvedColor = ControlDisabledColor;
					break;
				case TintOption.HintColor:
					resolvedColor = HintColor;
					break;
				case TintOption.HintDisabledColor:
					resolvedColor = HintDisabledColor;
					break;
				case TintOption.Custom:
					resolvedColor = new Android.Graphics.Color(customColor);
					break;
				default:
					resolvedColor = new Android.Graphics.Color(customColor);
					break;
			}

			return resolvedColor;
		}

		/// <summary>
		/// Alpha is clamped to 0..1 and multiplied with the color's current alpha; RGB stays the
		/// same. For example, A = 128 with alpha 0.5 gives 64, and alpha 2 is treated as 1, leaving
		/// the color unchanged.
		/// </summary>
		public static Android.Graphics.Color GetColorWithAlpha(Android.Graphics.Color originalColor, float alpha)
		{
			if (alpha < 0f) alpha = 0f;
			else if (alpha > 1f) alpha = 1f;
			return new Android.Graphics.Color(originalColor.R, originalColor.G, originalColor.B, (Byte)Math.Round(originalColor.A * alpha));
		}

		/// <summary>
		/// Resolves the theme attribute with reference resolution on. It then loads the color
		/// resource the attribute ends up pointing at, through its ResourceId.
		/// </summary>
		public static Android.Graphics.Color GetThemeColor(Context context, int attributeID)
		{
			TypedValue outValue = new TypedValue();
			context.Theme.ResolveAttribute(attributeID, outValue, true);
			return new Android.Graphics.Color(context.GetColor(outValue.ResourceId));
		}

		/// <summary>
		/// Returns the theme's disabledAlpha value read as a float.
		/// </summary>
		public static float GetDefaultDisabledAlpa(Context context)
		{
			TypedValue outValue = new TypedValue();
			context.Theme.ResolveAttribute(Android.Resource.Attribute.DisabledAlpha, outValue, true);
			return outValue.Float;
		}

		/// <summary>
		/// ANDing with a long mask widens the int so that negative ARGB values print as eight
		/// unsigned hex digits. For example, -1 becomes "#FFFFFFFF", and an opaque color always
		/// starts with "#FF".
		/// </summary>
		public static string GetHexColor(int color)
		{
			return "#" + (0xFFFFFFFFL & color).ToString("X8");
		}

		/// <summary>
		/// Rebuilds a Color from a packed ARGB int by formatting it as "#AARRGGBB" and parsing that
		/// back.
		/// </summary>
		public static Android.Graphics.Color GetColorObject(int color)
		{
			return Android.Graphics.Color.ParseColor(GetHexColor(color));
		}

		/// <summary>
		/// The attribute order fixes the indexes read below: 0 is the left handle, 1 the center
		/// handle and 2 the right handle.
		/// </summary>
		public static void InitializeApplicationDrawables(Context context)
		{
			List<Drawable> tempDrawables = Graphics.GetDrawablesFromStyleAttributes(context, new int[]
				{
				Android.Resource.Attribute.TextSelectHandleLeft,
				Android.Resource.Attribute.TextSelectHandle,
				Android.Resource.Attribute.TextSelectHandleRight
				});

			Graphics.EditorTextHandleLeft = Graphics.SetDrawableTint(((Drawable)tempDrawables[0]), TintOption.AccentColor);
			Graphics.EditorTextHandleCenter = Graphics.SetDrawableTint(((Drawable)tempDrawables[1]), TintOption.AccentColor);
			Graphics.EditorTextHandleRight = Graphics.SetDrawableTint(((Drawable)tempDrawables[2]), TintOption.AccentColor);

			// The cursor resource ID is taken from the field named mCursorDrawableRes on a fresh
			// TextView, read through ReflectionUtils. The result is cast straight to int, and that
			// ID is then loaded as the cursor drawable.
			int mCursorDrawableResVal = (int)ReflectionUtils.GetFieldValue(new TextView(context), "mCursorDrawableRes");
			Graphics.EditorTextCursor = Graphics.SetDrawableTint(context.GetDrawable(mCursorDrawableResVal), TintOption.AccentColor);

			// Each avatar calls GetDrawable on its own, and SetDrawableTint mutates the wrapped
			// drawable. This keeps the different tints from leaking through the constant state
			// that instances of ic_avatar share.
			Graphics.DefaultAvatarXSmall = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.PrimaryTextColorAlpha);
			Graphics.DefaultAvatarSmall = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.PrimaryTextColorAlpha);
			Graphics.DefaultAvatarNormal = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.PrimaryTextColorAlpha);
			Graphics.DefaultAvatarLarge = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.PrimaryTextColorAlpha);

			Graphics.DefaultAvatarXSmallAccent = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.AccentColorAlpha);
			Graphics.DefaultAvatarSmallAccent = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.AccentColorAlpha);
			Graphics.DefaultAvatarNormalAccent = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.AccentColorAlpha);
			Graphics.DefaultAvatarLargeAccent = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.AccentColorAlpha);

			Graphics.DefaultAvatarSmallPrimary = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_avatar), TintOption.PrimaryColorAlpha);
		}

		/// <summary>
		/// Returns null for a null drawable. DrawableCompat.Wrap may return a different object, so
		/// callers must use the returned drawable, not the one they passed in. SrcIn keeps the
		/// drawable's alpha shape and replaces its colors with the tint.
		/// </summary>
		public static Drawable SetDrawableTint(Drawable d, TintOption option = TintOption.AccentColor, int color = 0)
		{
			if (d == null)
				return null;

			Android.Graphics.Color tintColor = ResolveTintOption(option, color);

			d = DrawableCompat.Wrap(d);
			Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTintMode(d, PorterDuff.Mode.SrcIn);
			Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTint(d.Mutate(), tintColor.ToArgb());
			return d;
		}

		/// <summary>
		/// Same wrapping and SrcIn mode as SetDrawableTint, but with a ColorStateList, so the tint
		/// follows the drawable's state.
		/// </summary>
		public static Drawable SetDrawableTintList(Drawable d, ColorStateList colorStates)
		{
			if (d == null)
				return null;

			d = DrawableCompat.Wrap(d);
			Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTintMode(d, PorterDuff.Mode.SrcIn);
			Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTintList(d.Mutate(), colorStates);
			return d;
		}

		/// <summary>
		/// The TypedArray index matches the position in styleAttributes, and an attribute the theme
		/// does not set yields null. The array is recycled after reading, so only the Drawable
		/// objects leave this method.
		/// </summary>
		public static List<Drawable> GetDrawablesFromStyleAttributes(Context context, int[] styleAttributes)
		{
			var attributes = context.ObtainStyledAttributes(styleAttributes);
			var result = new List<Drawable>();

			for (int i = 0; i < styleAttributes.Length; i++)
			{
				result.Add(attributes.GetDrawable(i));
			}

			attributes.Recycle();
			return result;
		}

		/// <summary>
		/// Returns null for a null drawable. A BitmapDrawable's bitmap is reused; any other
		/// drawable is first rendered at its intrinsic size. The source is then drawn into a new
		/// ARGB bitmap of imageSize (intrinsic size by default), scaled by the width ratio on both
		/// axes and centered vertically. For example, a 24×24 source into 48×96 gives sx = 2 and sy
		/// = (96 − 48) / 2 = 24, so a 48×48 image sits 24 px down.
		/// </summary>
		public static Bitmap ConvertDrawableToBitmap(Drawable originalImage, Size imageSize = null)
		{
			if (originalImage == null)
				return null;

			Bitmap bmp = null;
			if (originalImage is BitmapDrawable)
			{
				bmp = ((BitmapDrawable)originalImage).Bitmap;
			}
			if (imageSize == null)
				imageSize = new Size(originalImage.IntrinsicWidth, originalImage.IntrinsicHeight);

			Bitmap b = Bitmap.CreateBitmap(imageSize.Width, imageSize.Height, Bitmap.Config.Argb8888);

			float scaledWidth = (float)originalImage.IntrinsicWidth;
			float scaledHeight = (float)originalImage.IntrinsicHeight;

			
			Canvas tempCanvas = new Canvas(b);
			float sx = imageSize.Width / scaledWidth;
			float sx2 = 0;
			float sy = (imageSize.Height - (scaledHeight * sx)) / 2;

			//Apply matrix_square and matrix scale
			Matrix matrix = new Matrix();
			// PostTranslate followed by PreScale yields translate × scale, so points are scaled
			// first and then shifted. The vertical offset is therefore in output pixels and is not
			// scaled again.
			matrix.PostTranslate(sx2, sy);
			matrix.PreScale(sx, sx);

			Paint paint = new Paint();
			paint.FilterBitmap = true;

			// Non-bitmap drawables are rasterized at their intrinsic size, so the matrix works the
			// same for both kinds of source.
			if (bmp == null)
			{
				bmp = Bitmap.CreateBitmap(originalImage.IntrinsicWidth, originalImage.IntrinsicHeight, Bitmap.Config.Argb8888);
				Canvas canvas = new Canvas(bmp);
				originalImage.SetBounds(0, 0, canvas.Width, canvas.Height);
				originalImage.Draw(canvas);
			}

			tempCanvas.DrawBitmap(bmp, matrix, paint);

			return b;
		}

		/// <summary>
		/// A rounded rectangle whose corner radius comes from the badge_radious dimension and whose
		/// fill color comes from the tint option.
		/// </summary>
		public static Drawable CreateBadgeBackground(Context context, TintOption option = TintOption.AccentColor, int color = 0)
		{
			float radious = context.Resources.GetDimension(Resource.Dimension.badge_radious);
			return Graphics.CreateRoundedRectangleBackground(context, radious, option, color);
		}

		/// <summary>
		/// RoundRectShape takes eight radii, an x and y pair for each corner; passing the same
		/// value gives equal round corners. The null inset and inner radii make the shape a filled
		/// rectangle, not a ring.
		/// </summary>
		public static Drawable CreateRoundedRectangleBackground(Context context, float radious, TintOption option = TintOption.AccentColor, int color = 0)
		{
			ShapeDrawable specialUserBackgroundDrawable = new ShapeDrawable(new RoundRectShape(new float[] { radious, radious, radious, radious,
				radious, radious, radious, radious}, null, null));
			Android.Graphics.Color specialUserHighlightColor = ResolveTintOption(option, color);
			specialUserBackgroundDrawable.Paint.Color = specialUserHighlightColor;

			return specialUserBackgroundDrawable;
		}

		/// <summary>
		/// Builds two layers: an oval filled with the accent color and outlined in the stroke
		/// color, with the mark tinted in the same stroke color on top. Layer 1, the mark, is inset
		/// by mark_offset on every side, so it sits inside the circle.
		/// </summary>
		public static Drawable CreateMark(Context context, Drawable mark,
			TintOption accentColorOption = TintOption.AccentColor, int accentCustomColor = 0,
			TintOption strokeColorOption = TintOption.AccentTextColor, int strokeCustomColor = 0)
		{
			Android.Graphics.Color accentColor = ResolveTintOption(accentColorOption, accentCustomColor);
			Android.Graphics.Color strokeColor = ResolveTintOption(strokeColorOption, strokeCustomColor);
			mark = SetDrawableTint(mark, strokeColorOption, strokeCustomColor);

			GradientDrawable strokedCircle = new GradientDrawable();
			int markOffset = (int)context.Resources.GetDimension(Resource.Dimension.mark_offset);
			strokedCircle.SetShape(ShapeType.Oval);
			strokedCircle.SetColor(accentColor.ToArgb());
			strokedCircle.SetStroke((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width), strokeColor);
			LayerDrawable strokedMark = new LayerDrawable(new Drawable[] { strokedCircle, mark });
			strokedMark.SetLayerInset(1, (int)markOffset, (int)markOffset, (int)markOffset, (int)markOffset );

			return strokedMark;
		}

		/// <summary>
		/// The ripple color comes from CreateRippleColorStateList, with the accent option as
		/// highlight and control_translucent as the normal-state color. The same oval is both the
		/// content and the mask, so the ripple stays inside the oval.
		/// </summary>
		public static Drawable CreateOvalRipple(Context context, TintOption accentColorOption = TintOption.AccentColor, int accentCustomColor = 0)
		{
			Android.Graphics.Color accentColor = ResolveTintOption(accentColorOption, accentCustomColor);

			GradientDrawable ovalBackground = new GradientDrawable();
			ovalBackground.SetShape(ShapeType.Oval);
			ovalBackground.SetColor(accentColor.ToArgb());

			return new RippleDrawable(Graphics.CreateRippleColorStateList(
				new ColorStatesOptions()
				{
					HighlightColorOption = new ColorOption(accentColorOption, accentCustomColor),
					NormalStateColorOption = new ColorOption(TintOption.Custom, context.GetColor(Resource.Color.control_translucent))
				}),
				ovalBackground, ovalBackground);
		}

		/// <summary>
		/// Same as CreateOvalRipple, but the shared content and mask is a rectangle with
		/// control_corner_radious_round corners.
		/// </summary>
		public static Drawable CreateRoundedRectangleRipple(Context context, TintOption accentColorOption = TintOption.AccentColor, int accentCustomColor = 0)
		{
			Android.Graphics.Color accentColor = ResolveTintOption(accentColorOption, accentCustomColor);

			GradientDrawable roundedRectangleBackground = new GradientDrawable();
			float cornerRadious = context.Resources.GetDimension(Resource.Dimension.control_corner_radious_round);
			roundedRectangleBackground.SetShape(ShapeType.Rectangle);
			roundedRectangleBackground.SetColor(accentColor.ToArgb());
			roundedRectangleBackground.SetCornerRadius(cornerRadious);

			return new RippleDrawable(Graphics.CreateRippleColorStateList(
				new ColorStatesOptions()
				{
					HighlightColorOption = new ColorOption(accentColorOption, accentCustomColor),
					NormalStateColorOption = new ColorOption(TintOption.Custom, context.GetColor(Resource.Color.control_translucent))
				}),
				roundedRectangleBackground, roundedRectangleBackground);
		}

		/// <summary>
		/// Takes the theme's selectableItemBackground and swaps its ripple colors for the ones
		/// built from colorOptions. The cast requires the theme to supply a RippleDrawable.
		/// </summary>
		public static RippleDrawable CreateSelectableItemBackground(Context context, ColorStatesOptions colorOptions)
		{
			RippleDrawable result = (RippleDrawable)Graphics.GetDrawablesFromStyleAttributes(context, new int[] { Android.Resource.Attribute.SelectableItemBackground })[0];
			result.SetColor(CreateRippleColorStateList(colorOptions));
			
			return result;
		}

		/// <summary>
		/// Borderless version of CreateSelectableItemBackground, based on
		/// selectableItemBackgroundBorderless, with the same color replacement and the same cast
		/// requirement.
		/// </summary>
		public static RippleDrawable CreateSelectableItemBackgroundBorderless(Context context, ColorStatesOptions colorOptions)
		{
			RippleDrawable result = (RippleDrawable)Graphics.GetDrawablesFromStyleAttributes(
				context, new int[] { Android.Resource.Attribute.SelectableItemBackgroundBorderless })[0];
			result.SetColor(CreateRippleColorStateList(colorOptions));
			
			return result;
		}

		/// <summary>
		/// Three white rounded rectangles that differ only in stroke color: accent when focused,
		/// ControlNormalColor when enabled, and ControlDisabledColor when disabled.
		/// </summary>
		public static Drawable CreateSelfServiceInputFieldBackground(Context context)
		{
			GradientDrawable defaultButton = new GradientDrawable();
			defaultButton.SetShape(ShapeType.Rectangle);
			defaultButton.SetColor(Android.Graphics.Color.White.ToArgb());
			defaultButton.SetStroke((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width), ClientAccentColor);
			defaultButton.SetCornerRadius(context.Resources.GetDimension(Resource.Dimension.control_corner_radious));

			GradientDrawable normalButton = new GradientDrawable();
			normalButton.SetShape(ShapeType.Rectangle);
			normalButton.SetColor(Android.Graphics.Color.White.ToArgb());
			normalButton.SetStroke((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width), ControlNormalColor);
			normalButton.SetCornerRadius(context.Resources.GetDimension(Resource.Dimension.control_corner_radious));

			GradientDrawable disabledButton = new GradientDrawable();
			disabledButton.SetShape(ShapeType.Rectangle);
			disabledButton.SetColor(Android.Graphics.Color.White.ToArgb());
			disabledButton.SetStroke((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width), ControlDisabledColor);
			disabledButton.SetCornerRadius(context.Resources.GetDimension(Resource.Dimension.control_corner_radious));

			StateListDrawable background = new StateListDrawable();
			// StateListDrawable uses the first matching entry, so enabled plus focused has to come
			// before plain enabled, or the accent stroke would never show.
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, defaultButton);
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled }, normalButton);
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled * -1 }, disabledButton);

			return background;
		}

		/// <summary>
		/// Underline-style editor background with the same three states and priority as
		/// CreateSelfServiceInputFieldBackground. Each state stacks a transparent rectangle that
		/// fills the bounds with a thin rectangle whose intrinsic height is normal_stroke_width.
		/// Bottom gravity on that thin layer draws it as a line along the bottom edge in the
		/// state's color.
		/// </summary>
		public static Drawable CreateEditTextBackground(Context context)
		{
			int paddingTop = (int)context.Resources.GetDimension(Resource.Dimension.edittext_padding_top);
			int paddingBottom = (int)context.Resources.GetDimension(Resource.Dimension.edittext_padding_bottom);

			ShapeDrawable accentSquare = new ShapeDrawable(new RectShape());
			accentSquare.SetIntrinsicHeight((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width));
			accentSquare.Paint.Color = ClientAccentColor;
			accentSquare.SetPadding(0, paddingTop, 0, paddingBottom);

			ShapeDrawable accentSquareTransparent = new ShapeDrawable(new RectShape());
			accentSquareTransparent.Paint.Color = Android.Graphics.Color.Transparent;
			LayerDrawable layeredAccentSquare = new LayerDrawable(new Drawable[] { accentSquareTransparent, accentSquare });
			// Gravity applies to layer 1, the colored line; without it the line would stretch to
			// fill the whole bounds.
			layeredAccentSquare.SetLayerGravity(1, GravityFlags.Bottom);


			ShapeDrawable normalSquare = new ShapeDrawable(new RectShape());
			normalSquare.SetIntrinsicHeight((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width));
			normalSquare.Paint.Color = ControlNormalColor;
			normalSquare.SetPadding(0, paddingTop, 0, paddingBottom);

			ShapeDrawable squareNormalTransparent = new ShapeDrawable(new RectShape());
			squareNormalTransparent.Paint.Color = Android.Graphics.Color.Transparent;

			LayerDrawable layeredNormalSquare = new LayerDrawable(new Drawable[] { squareNormalTransparent, normalSquare });
			layeredNormalSquare.SetLayerGravity(1, GravityFlags.Bottom);


			ShapeDrawable disabledSquare = new ShapeDrawable(new RectShape());
			disabledSquare.SetIntrinsicHeight((int)context.Resources.GetDimension(Resource.Dimension.normal_stroke_width));
			disabledSquare.Paint.Color = ControlDisabledColor;
			disabledSquare.SetPadding(0, paddingTop, 0, paddingBottom);

			ShapeDrawable squareDisabledTransparent = new ShapeDrawable(new RectShape());
			squareDisabledTransparent.Paint.Color = Android.Graphics.Color.Transparent;

			LayerDrawable layeredDisabledSquare = new LayerDrawable(new Drawable[] { squareDisabledTransparent, disabledSquare });
			layeredDisabledSquare.SetLayerGravity(1, GravityFlags.Bottom);

			StateListDrawable background = new StateListDrawable();
			// Enabled plus focused comes first so that the accent underline wins over the plain
			// enabled one.
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, layeredAccentSquare);
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled }, layeredNormalSquare);
			background.AddState(new[] { Android.Resource.Attribute.StateEnabled * -1 }, layeredDisabledSquare);

			return background;
		}

		/// <summary>
		/// Starts from the accent-tinted more-horizontal icon as a fallback. The name is
		/// lower-cased and dashes become underscores to form a drawable resource name; for example,
		/// "Mail-Box" looks up "mail_box". GetIdentifier returns 0 when no such drawable exists,
		/// and the fallback is kept. A null name throws at ToLower.
		/// </summary>
		public static Drawable GetSelfServiceIcon(Context context, string serviceIconName)
		{
			Drawable resultIcon = Graphics.SetDrawableTint(context.GetDrawable(Resource.Drawable.ic_more_horiz_black_24dp), TintOption.AccentColor);

			serviceIconName = serviceIconName.ToLower().Replace("-", "_");
			int resourceID = context.Resources.GetIdentifier(serviceIconName, "drawable", context.PackageName);

			if (resourceID != 0)
			{
				resultIcon = Graphics.SetDrawableTint(context.GetDrawable(resourceID), TintOption.AccentColor);
			}

			return resultIcon;
		}

		/// <summary>
		/// A type with no icon gives -1 from GetNotificationTypeIconResource, and this method then
		/// returns null. A known type gets its icon tinted with hint_normal through the Custom
		/// option.
		/// </summary>
		public static Drawable GetNotificationTypeIcon(Context context, string notificationType)
		{
			int notificationTypeIconResourceID = GetNotificationTypeIconResource(context, notificationType);

			if (notificationTypeIconResourceID != -1)
			{
				int defaultColor = context.GetColor(Melvovan.Droid.Resource.Color.hint_normal);
				return Graphics.SetDrawableTint(context.GetDrawable(notificationTypeIconResourceID), TintOption.Custom, defaultColor);
			}

			return null;
		}

		/// <summary>
		/// The type string is resolved through MelvovanApp.NotificationsSystem. Only the five
		/// listed types have an icon; every other value returns -1.
		/// </summary>
		public static int GetNotificationTypeIconResource(Context context, string notificationType)
		{
			NotificationTypes type = MelvovanApp.NotificationsSystem.ResolveNotificationType(notificationType);
			switch (type)
			{
				case NotificationTypes.WorkItemForYourInfo: return Resource.Drawable.ic_info_outline_black_24dp;
				case NotificationTypes.WorkItemForYourAction: return Resource.Drawable.ic_alarm_black_24dp;
				case NotificationTypes.WorkItemReturnForCorrection: return Resource.Drawable.ic_undo_black_24dp;
				case NotificationTypes.WorkItemMoreInfo: return Resource.Drawable.ic_help_outline_black_24dp;
				case NotificationTypes.GeneralPublicAnouncements: return Resource.Drawable.ic_campaign_black_24dp;
			}

			return -1;
		}

		/// <summary>
		/// Decodes the image twice. The first pass, with InJustDecodeBounds, only reads the size.
		/// The sample size then doubles while both half-dimensions divided by it are still larger
		/// than the requested size. For example, 4000×3000 with 1000×1000 requested gives halves of
		/// 2000×1500; the sample becomes 2 and stops there because 1000 &gt; 1000 is false, so the
		/// decode is 2000×1500. Any exception, or a failed second decode, returns null.
		/// </summary>
		public static async Task<byte[]> GetDownSampledImage(Context context, Android.Net.Uri imageUri, int reqWidth, int reqHeight)
		{
			double inSampleSize = 1;
			float scaledHeight = 0.0f;
			float scaledWidth = 0.0f;
			Bitmap scaledBitmap = null;
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			try
			{
				// A bounds-only decode returns no bitmap; what matters here are OutWidth and
				// OutHeight in options.
				scaledBitmap = await BitmapFactory.DecodeStreamAsync(context.ContentResolver.OpenInputStream(imageUri), null, options);

				scaledHeight = options.OutHeight;
				scaledWidth = options.OutWidth;
				if (scaledHeight > reqHeight || scaledWidth > reqWidth)
				{
					int heightRatio = (int)(scaledHeight / 2);
					int widthRatio = (int)(scaledWidth / 2);

					while ((heightRatio / inSampleSize) > reqHeight
						&& (widthRatio / inSampleSize) > reqWidth)
					{
						inSampleSize *= 2;
					}
				}

				options.InSampleSize = (int)inSampleSize;
				options.InJustDecodeBounds = false;
				// A new input stream is opened because the first pass has already read the first
				// one.
				scaledBitmap = await BitmapFactory.DecodeStreamAsync(context.ContentResolver.OpenInputStream(imageUri), null, options);

				if (scaledBitmap != null)
				{
					System.IO.MemoryStream stream = new System.IO.MemoryStream();
					// Always re-encoded as JPEG at quality 100, whatever the source format was.
					scaledBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);

					return stream.ToArray();
				}

				return null;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Font asset paths come from string resources, so changing a font means changing the
		/// resource, not this code.
		/// </summary>
		public static void InitializeApplicationFonts(Context context)
		{
			DefaultFontNormal = Typeface.CreateFromAsset(context.Assets, context.GetString(Resource.String.open_sans_extra_light_font_name));
			DefaultFontBold = Typeface.CreateFromAsset(context.Assets, context.GetString(Resource.String.open_sans_bold_font_name)); ;
		}

		/// <summary>
		/// Reuses ImageService's existing configuration and HttpClient when there are any. It sets
		/// a 24-hour disk cache, fades and bitmap optimizations, and applies the shared default
		/// headers from CoreHttpService to the client before Initialize.
		/// </summary>
		public static void InitializeImageLoadingComponent()
		{
			FFImageLoading.Config.Configuration config = ImageService.Instance.Config ?? new FFImageLoading.Config.Configuration();
			config.DiskCacheDuration = new TimeSpan(24, 0, 0);
			config.FadeAnimationEnabled = true;
			config.FadeAnimationForCachedImages = true;
			config.BitmapOptimizations = true;
			config.HttpClient = config.HttpClient ?? new HttpClient();
			CoreHttpService.PrepareDefaultHttpHeaders(config.HttpClient);

			ImageService.Instance.Initialize(config);
		}

		/// <summary>
		/// Returns at once for a missing view or context. Otherwise it shows the placeholder for
		/// the chosen size first, so the view is never blank while loading. A non-empty URL is then
		/// loaded as a circle sized by the avatar dimension, with an accent-alpha border. A size
		/// not listed leaves the placeholder null, the size 0 and the query argument empty. Being
		/// async void, the method cannot be awaited by its caller.
		/// </summary>
		public static async void LoadAvatar(string avatarUrl, ImageViewAsync imageView, AvatarSizeConstants size, bool useAccent)
		{
			if (imageView == null || imageView.Context == null)
				return;

			Context context = imageView.Context;

			int targetDensity = 0;
			int circleImageBorder = (int)context.Resources.GetDimension(Resource.Dimension.avatar_border);
			Drawable defaultImage = null;
			string sizeArgument = "";

			switch (size)
			{
				case AvatarSizeConstants.XSmall:
					targetDensity = (int)context.Resources.GetDimension(Resource.Dimension.avatar_size_xsmall);
					sizeArgument = "target=xsmallAvatar";
					defaultImage = useAccent ? Graphics.DefaultAvatarXSmallAccent : Graphics.DefaultAvatarXSmall;
					break;
				case AvatarSizeConstants.Small:
					targetDensity = (int)context.Resources.GetDimension(Resource.Dimension.avatar_size_small);
					sizeArgument = "target=smallAvatar";
					defaultImage = useAccent ? Graphics.DefaultAvatarSmallAccent : Graphics.DefaultAvatarSmall;
					break;
				case AvatarSizeConstants.Normal:
					targetDensity = (int)context.Resources.GetDimension(Resource.Dimension.avatar_size_normal);
					sizeArgument = "target=normalAvatar";
					defaultImage = useAccent ? Graphics.DefaultAvatarNormalAccent : Graphics.DefaultAvatarNormal;
					break;
				case AvatarSizeConstants.Large:
					targetDensity = (int)context.Resources.GetDimension(Resource.Dimension.avatar_size_large);
					sizeArgument = "target=largeAvatar";
					defaultImage = useAccent ? Graphics.DefaultAvatarLargeAccent : Graphics.DefaultAvatarLarge;
					break;
			}

			imageView.SetImageDrawable(defaultImage);

			if (!string.IsNullOrWhiteSpace(avatarUrl))
			{
				// A URL without "?" gets "?target=..." appended, and one that already has a query
				// gets "&target=...", so existing parameters are kept.
				avatarUrl = avatarUrl + (!avatarUrl.Contains("?") ? "?" : "&") + sizeArgument;
				// Casting the Color to int gives its packed ARGB value, which LoadImageFromUrl
				// turns into a hex border color through GetHexColor.
				await LoadImageFromUrl(context, avatarUrl, imageView, defaultImage, new Size(targetDensity, targetDensity), true, circleImageBorder, (int)Graphics.ClientAccentColorAlpha);
			}

			// If the load left the view without a drawable, the placeholder is shown again.
			if (imageView.Drawable == null)
				imageView.SetImageDrawable(defaultImage);
		}

		/// <summary>
		/// The default bitmap is built first and returned whenever the URL is blank, the load
		/// throws or the result is null. A loaded image is down-sampled to imageSize when given and
		/// cropped to a circle with a border in the primary alpha color.
		/// </summary>
		public static async Task<Bitmap> LoadAvatarForPushNotificationAvatar(string avatarUrl, Context context, Size imageSize = null)
		{
			int circleImageBorder = (int)context.Resources.GetDimension(Resource.Dimension.avatar_border);
			Bitmap defaultImage = ConvertDrawableToBitmap(Graphics.DefaultAvatarSmallPrimary, imageSize);
			string sizeArgument = "target=smallAvatar";

			if (!string.IsNullOrWhiteSpace(avatarUrl))
			{
				avatarUrl = avatarUrl + (!avatarUrl.Contains("?") ? "?" : "&") + sizeArgument;

				Android.Graphics.Color accentColor = Graphics.ResolveTintOption(TintOption.PrimaryColorAlpha);

				try
				{
					TaskParameter taskDefinition = ImageService.Instance.LoadUrl(avatarUrl);
					if (imageSize != null)
						taskDefinition = taskDefinition.DownSample(imageSize.Width, imageSize.Height);

					taskDefinition.Transform(new CircleTransformation((double)circleImageBorder, Graphics.GetHexColor((int)accentColor)));

					SelfDisposingBitmapDrawable taskResult = await taskDefinition.AsBitmapDrawableAsync();

					if (taskResult != null)
					{
						// The loaded drawable is cast to BitmapDrawable so that its Bitmap can be
						// returned directly.
						return ((BitmapDrawable)taskResult).Bitmap;
					}
				}
				catch (System.Exception ex)
				{
					
				}
			}

			return defaultImage;
			
		}

		/// <summary>
		/// With an imageView, the image is loaded into the view and the view's resulting drawable
		/// is returned. Without one, a bitmap drawable is returned. Exceptions from loading are
		/// caught, and whenever nothing was produced the result is defaultImage, which may itself
		/// be null.
		/// </summary>
		public static async Task<Drawable> LoadImageFromUrl(Context context, string Url, ImageViewAsync imageView,
			Drawable defaultImage = null, Size imageSize = null, bool circleTransformation = false, int circleBorder = 0, int circleBorderColor = 0)
		{
			Drawable targetImage = null;
			if (string.IsNullOrEmpty(Url))
			{
				if (imageView != null)
					imageView.SetImageDrawable(defaultImage);
			}

			try
			{
				TaskParameter taskDefinition = ImageService.Instance.LoadUrl(Url);
				if (imageSize != null)
					taskDefinition = taskDefinition.DownSample(imageSize.Width, imageSize.Height);

				if (circleTransformation)
					taskDefinition.Transform(new CircleTransformation((double)circleBorder, Graphics.GetHexColor(circleBorderColor)));


				if (imageView != null)
				{
					await taskDefinition.IntoAsync(imageView);
					targetImage = imageView.Drawable;
				}
				else
				{
					targetImage = await taskDefinition.AsBitmapDrawableAsync();
				}
			}
			catch (Exception ex)
			{

			}

			if (targetImage == null)
			{
				targetImage = defaultImage;
			}


			return targetImage;
		}

		/// <summary>
		/// Passes the cache type straight to ImageService, clearing the memory cache, the disk
		/// cache or both for all images.
		/// </summary>
		public static async Task ClearCachedImagesAsync(CacheType type)
		{
			await ImageService.Instance.InvalidateCacheAsync(type);
		}

		/// <summary>
		/// Sets the primary color first, so the view has a background even when no URL exists or
		/// the load fails. The image URL is the "abstractImage" link from the cached API info, with
		/// the target code added as a query argument. An ImageViewAsync gets the image directly.
		/// Any other view gets it layered over the primary color, either in its backgroundImageView
		/// child or, without one, as its own background.
		/// </summary>
		public static async Task SetViewAbstractImageBackground(View view, string targetCode)
		{
			view.SetBackgroundColor(Graphics.ClientPrimaryColor);

			string abstractImageTargetArgument = "target=" + targetCode;
			string backgroundImageUrl = Melvovan.Shared.Common.GetLinkUrl(Melvovan.Droid.Data.CachedDataObjects.ClientAPIInfo.apiLinks, "abstractImage");
			if (!string.IsNullOrWhiteSpace(backgroundImageUrl))
			{
				backgroundImageUrl = backgroundImageUrl + (!backgroundImageUrl.Contains("?") ? "?" : "&") + abstractImageTargetArgument;
				if (view is ImageViewAsync)
				{
					await Graphics.LoadImageFromUrl(view.Context, backgroundImageUrl, (ImageViewAsync)view, null, null, false, 0, 0);
				}
				else
				{
					ImageViewAsync backgroundImageView = view.FindViewById<ImageViewAsync>(Resource.Id.backgroundImageView);

					Drawable backgroundImage = await Graphics.LoadImageFromUrl(view.Context, backgroundImageUrl, null, null, null, false, 0, 0);
					// The primary color sits under the image so that transparent parts of the
					// image show the client color.
					LayerDrawable backgroundLayer = new LayerDrawable(new Drawable[] {
						    new ColorDrawable(Graphics.ClientPrimaryColor),
						    backgroundImage});

					if (backgroundImageView != null)
					{
						backgroundImageView.SetImageDrawable(backgroundLayer);
					}
					else
					{
						view.Background = backgroundLayer;
					}
				}
			}
		}
	}
}
