/*
 * Applies the app's colour theme to Android views: it walks inflated view trees, tints buttons,
 * text fields, toolbars, tabs, progress bars, pickers and scroll glows, and styles alert dialogs
 * once they are shown. Each view can carry a string tag of the form
 * "clienttheme=mode|state,tint,color#state,tint,color|...". ResolveThemeSettingFromTag parses that
 * tag into a mode plus colour-state options. ApplyThemeInternal then dispatches on the mode to one
 * of the Apply/Tint helpers. When no tag is present, each helper fills in its own default colour
 * options and builds colour state lists through the Graphics helper. Several helpers reach private
 * fields of framework widgets by reflection to recolour parts that have no public setter.
 */
using System;
using Melvovan.Droid.CustomControls;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using ColorOption = Melvovan.Droid.Helpers.Graphics.ColorOption;
using Color = Android.Graphics.Color;
using Java.Lang;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.Widget;
using Java.Lang.Reflect;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Content;
using AlertDialog = Android.App.AlertDialog;
using ImageViewAsync = FFImageLoading.Views.ImageViewAsync;
using Melvovan.Droid.Helpers.Listeners;

namespace Melvovan.Droid.Helpers
{
    public partial class ClientTheme
    {
        /// <summary>
        /// Returns null when the context is null; otherwise it builds an inflater from the context
        /// and delegates to the inflater overload, so both entry points theme the result the same
        /// way.
        /// </summary>
        public static View InflateThemedContent(Context context, int layoutResourceId, ViewGroup root, bool attachToRoot)
        {
            View view = null;

            if (context != null)
                view = InflateThemedContent(LayoutInflater.FromContext(context), layoutResourceId, root, attachToRoot);

            return view;
        }

        /// <summary>
        /// Inflates the layout and then themes the whole returned tree. A null inflater yields null
        /// and nothing is inflated.
        /// </summary>
        public static View InflateThemedContent(LayoutInflater inflater, int layoutResourceId, ViewGroup root, bool attachToRoot)
        {
            View view = null;

            if (inflater != null)
            {
                // When attachToRoot is true, Android's Inflate returns root rather than the new
                // content, so the ApplyTheme call below then themes root and every child already
                // in it.
                view = inflater.Inflate(layoutResourceId, root, attachToRoot);

                // Theming happens only after inflation has finished, so ApplyTheme sees the
                // complete child hierarchy, including the tags set in the layout XML.
                if (view != null)
                    ApplyTheme(view);
            }

            return view;
        }

        /// <summary>
        /// Themes rootView by its own tag and then, unless recursion is turned off, descends
        /// depth-first into its children. The recursive flag affects only this top call, because
        /// child calls leave it at its default of true. Each call has its own try/catch. A parse
        /// failure on one child is reported there and its siblings are still themed, while a
        /// failure on rootView itself skips all of rootView's children.
        /// </summary>
        public static void ApplyTheme(View rootView, int[] excludedChildViewsIds = null, bool recursive = true)
        {
            if (rootView != null)
            {
                try
                {
                    // The parent is themed before its children, so a child's own tag decides its
                    // final colours where both touch the same view.
                    ApplyThemeInternal(rootView);

                    // Toolbars and TextInputLayout are styled as whole units by their own helpers,
                    // so their inner views are deliberately not visited here.
                    if (recursive && rootView is ViewGroup && !(rootView is Android.Support.V7.Widget.Toolbar) && !(rootView is Android.Widget.Toolbar) && !(rootView is TextInputLayout))
                    {
                        ViewGroup sgroup = rootView as ViewGroup;

                        for (int i = 0; i < sgroup.ChildCount; i++)
                        {
                            // An excluded id skips the child and its whole subtree. The id list is
                            // passed down so exclusions apply at every depth. Views without an id
                            // report Android's NO_ID, -1, so listing -1 would skip all of them.
                            if (!(excludedChildViewsIds != null && excludedChildViewsIds.Contains(sgroup.GetChildAt(i).Id)))
                                ApplyTheme(sgroup.GetChildAt(i), excludedChildViewsIds);
                        }
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    // Tag parse errors are thrown as Java.Lang.Exception, so this catch is where a
                    // malformed "clienttheme=" tag ends up being reported to the user as a dialog.
                    MelvovanApp.HandleException(ex, rootView.Context, AlertDisplayMode.Dialog, rootView.Context.GetString(Resource.String.dialog_message_operation_not_completed), true);
                }
            }
        }

        #region Tag Settings Parser

        /// <summary>
        /// Builds the theme setting for one view from its Tag. A view with no tag, or a tag not
        /// starting with "clienttheme=", gets mode BasedOnViewType and an empty colour list. A tag
        /// that does start with the prefix must carry a mode from 0 to 5, and every non-blank
        /// colour group after it must parse, or a Java.Lang.Exception is thrown. For example,
        /// "ClientTheme=2|normal,3,0#disabled,3,0" gives mode 2 and one ColorStatesOptions holding
        /// the normal and disabled options.
        /// </summary>
        public static ClientThemeSetting ResolveThemeSettingFromTag(View view)
        {
            ClientThemeSetting setting = new ClientThemeSetting();
            setting.ColorSettings = new List<ColorStatesOptions>();
            Java.Lang.Exception tagSettingsResolutionException = null;
            // Mode and ColorSettings are always initialised, so callers can read
            // setting.ColorSettings.Count without a null check.
            setting.Mode = ThemeMode.BasedOnViewType;

            int mode = (int)setting.Mode;

            if (view != null && view.Tag != null)
            {
                string tagSettings = view.Tag.ToString();

                // Lower-casing makes the prefix and the state names case-insensitive, but it also
                // changes any text inside the tag, so the numeric fields must be plain decimal
                // integers.
                tagSettings = tagSettings.ToLower();

                // Replace removes every occurrence of "clienttheme=", not only the leading one.
                // The mode check below rejects a missing, non-numeric or out-of-range first
                // parameter, so "clienttheme=" alone or "clienttheme=9" throws.
                if (tagSettings.StartsWith("clienttheme="))
                {
                    // Remove the parameter name
                    tagSettings = tagSettings.Replace("clienttheme=", "");

                    // Split the parameters
                    List<string> tagSettingsParams = SplitString(tagSettings, new char[] { '|' });

                    // Parse the first to know the mode
                    if (tagSettingsParams.Count > 0 && Int32.TryParse(tagSettingsParams[0].Trim(), out mode) && mode >= 0 && mode <= 5)
                        setting.Mode = (ThemeMode)mode;
                    else
                        throw new Java.Lang.Exception(string.Format("Invalid theme mode in: {0}", tagSettings));

                    #region Colors Settings

                    // Start loading the colors states parameters after the first param
                    for (int tagSettingsParamIndex = 1; tagSettingsParamIndex < tagSettingsParams.Count; tagSettingsParamIndex++)
                    {
                        // Each '|'-separated group after the mode becomes one ColorStatesOptions.
                        // A blank group such as the one produced by a trailing '|' returns null
                        // and is skipped, and the list keeps the groups in tag order. Only index 0
                        // is read by ApplyThemeInternal.
                        ColorStatesOptions colorOption = GetColorStateOptionFromSetting(tagSettingsParams[tagSettingsParamIndex]);

                        if (colorOption != null)
                        {
                            try
                            {
                                setting.ColorSettings.Add(colorOption);
                            }
                            catch (Java.Lang.Exception ex)
                            {
                                tagSettingsResolutionException = ex;
                            }
                        }

                        if (tagSettingsResolutionException != null)
                            break;
                    }

                    // The first failure stops the loop and is rethrown, so a bad group makes the
                    // whole tag fail rather than yielding a partial setting.
                    if (tagSettingsResolutionException != null)
                        throw tagSettingsResolutionException;

                    #endregion
                }
            }

            return setting;
        }

        /// <summary>
        /// Parses one '#'-separated group such as "normal,3,0#pressed,5,0" into a
        /// ColorStatesOptions, with one ColorOption per named state. It returns null for a null or
        /// whitespace group. It throws on an unknown state name or on malformed numbers.
        /// </summary>
        private static ColorStatesOptions GetColorStateOptionFromSetting(string setting)
        {
            ColorStatesOptions colorOption = null;
            Java.Lang.Exception tagException = null;

            // This guard also protects SplitString, which calls text.Split and would fail on a
            // null string.
            if (!string.IsNullOrWhiteSpace(setting))
            {
                // If a state name appears twice in a group, the later segment overwrites the
                // earlier one's option.
                List<string> statesSettings = SplitString(setting, new char[] { '#' });

                colorOption = new ColorStatesOptions();

                foreach (string light in statesSettings)
                {
                    try
                    {
                        // The numbers are parsed before the state name is checked, so a segment
                        // with a bad tint value is rejected for its numbers even if its state name
                        // is also unknown. An empty segment, such as one left by a trailing '#',
                        // fails here because it has fewer than three comma fields.
                        ColorOption tagParseResult = GetColorOptionFromStateDetails(light);

                        // Names are matched by prefix on the trimmed segment, so "normalx,3,0"
                        // still counts as "normal". None of the eight names is a prefix of
                        // another, so the order of checks does not change which branch is taken.
                        if (light.Trim().StartsWith("highlight"))
                            colorOption.HighlightColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("disabled"))
                            colorOption.DisabledStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("checked"))
                            colorOption.CheckedStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("selected"))
                            colorOption.SelectedStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("focused"))
                            colorOption.FocusedStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("activated"))
                            colorOption.ActivatedStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("pressed"))
                            colorOption.PressedStateColorOption = tagParseResult;
                        else if (light.Trim().StartsWith("normal"))
                            colorOption.NormalStateColorOption = tagParseResult;
                        else
                            throw new Java.Lang.Exception(string.Format("Invalid state code in: {0}", light));
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        tagException = ex;
                    }

                    // Stops at the first failing segment so the rethrow below reports that
                    // segment's message.
                    if (tagException != null)
                        break;
                }

                if (tagException != null)
                    throw tagException;
            }

            return colorOption;
        }

        /// <summary>
        /// Parses "state,tint,color", where field 0 is the state name already handled by the
        /// caller. Field 1 must be an integer from 0 to 14 and is cast to TintOption. Field 2 must
        /// be an integer and is stored as CustomColor. Both are required, even when the tint option
        /// does not use the custom colour. For example, "pressed, 3, 0" gives TintOption 3 with
        /// CustomColor 0, while "pressed,3" throws the custom-colour error.
        /// </summary>
        private static ColorOption GetColorOptionFromStateDetails(string state)
        {
            ColorOption colorOption = null;
            // Each field is trimmed before parsing, so spaces around the commas are allowed.
            List<string> colorSettingDetails = SplitString(state, new char[] { ',' });

            // This initial value is overwritten by TryParse before it is ever read.
            int tintOptionValue = 4;
            int tintOptionCustomColorValue = 0;

            // Int32.TryParse accepts a sign, so an opaque ARGB colour written in decimal, which is
            // negative (0xFF000000 is -16777216), is accepted in field 2.
            if (colorSettingDetails.Count > 1 && Int32.TryParse(colorSettingDetails[1].Trim(), out tintOptionValue) && tintOptionValue >= 0 && tintOptionValue <= 14)
            {
                colorOption = new ColorOption((TintOption)tintOptionValue, 0);

                // The custom colour must be written as a decimal integer; a '#RRGGBB' form cannot
                // be used because '#' already separates states.
                if (colorSettingDetails.Count > 2 && Int32.TryParse(colorSettingDetails[2].Trim(), out tintOptionCustomColorValue))
                    colorOption.CustomColor = tintOptionCustomColorValue;
                else
                    throw new Java.Lang.Exception(string.Format("Invalid value for custom color in: {0}", state));
            }
            else
                throw new Java.Lang.Exception(string.Format("Invalid value for color tint option in: {0}", state));

            return colorOption;
        }

        /// <summary>
        /// Wraps string.Split so callers get a mutable List. Split keeps empty entries, so "a||b"
        /// split on '|' yields three items, the middle one empty.
        /// </summary>
        private static List<string> SplitString(string text, char[] delimter)
        {
            string[] settingsParams = text.Split(delimter);
            List<string> result = new List<string>();

            if (settingsParams != null)
                result.AddRange(settingsParams);

            return result;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Dispatches one view to a styling helper according to its tag mode. Every branch that
        /// takes colours uses only the first colour group of the tag, or null when there is none,
        /// so the helper then falls back to its own defaults. A mode that matches none of these
        /// branches leaves the view untouched.
        /// </summary>
        private static void ApplyThemeInternal(View view)
        {
            ClientThemeSetting setting = ResolveThemeSettingFromTag(view);

            if (setting.Mode == ThemeMode.BasedOnViewType)
                ApplyBasedOnViewType(view, setting);
            else if (setting.Mode == ThemeMode.AsTransparentButtonBorderedRipple)
                ApplyTransparentButtonStyle(view, setting.ColorSettings.Count > 0 ? setting.ColorSettings[0] : null, enforceRippleMode: RippleMode.Bordered);
            else if (setting.Mode == ThemeMode.AsTransparentButtonBorderlessRipple)
                ApplyTransparentButtonStyle(view, setting.ColorSettings.Count > 0 ? setting.ColorSettings[0] : null, enforceRippleMode: RippleMode.Borderless);
            else if (setting.Mode == ThemeMode.TintBackgroundOnly)
            {
                // Background-only tinting reads just the highlight option of the first group.
                // Without one, the view gets the default accent tint of TintViewBackground.
                if (setting.ColorSettings.Count > 0 && setting.ColorSettings[0].HighlightColorOption != null)
                {
                    ColorOption option = setting.ColorSettings[0].HighlightColorOption as ColorOption;
                    TintViewBackground(view, option.OptionType, option.CustomColor);
                }
                else
                    TintViewBackground(view);
            }
            else if (setting.Mode == ThemeMode.TintTextColor)
                TintTextViewColor(view, setting.ColorSettings.Count > 0 ? setting.ColorSettings[0] : null);
        }

        #region Menus
        /// <summary>
        /// Tints every item icon in the menu with one shared colour-state scheme. By default, the
        /// highlight and normal states both use the primary text colour. A new ColorStateList is
        /// built for each item.
        /// </summary>
        public static void ApplyMenuStyle(IMenu menu, Context context, ColorStatesOptions iconsColorOptions = null)
        {
            if (menu != null)
            {
                if (iconsColorOptions == null)
                {
                    iconsColorOptions = new ColorStatesOptions();
                    iconsColorOptions.HighlightColorOption = new ColorOption(TintOption.PrimaryTextColor);
                    iconsColorOptions.NormalStateColorOption = new ColorOption(TintOption.PrimaryTextColor);
                }

                // Uses Size() on each pass, so the item count is read live. Items are addressed by
                // position, not by id.
                for (int i = 0; i < menu.Size(); i++)
                    Graphics.SetDrawableTintList(menu.GetItem(i).Icon, Graphics.CreateColorStateList(iconsColorOptions));
            }
        }
        #endregion

        #region Action Bars/Tool Bars

        /// <summary>
        /// Hands the app bar to Graphics together with a key built from its id; an id of 42 gives
        /// "appBar42". App bars sharing an id therefore share a key.
        /// </summary>
        public static void ApplyAppBarStyle(AppBarLayout appBar)
        {
            if (appBar != null)
                Graphics.SetViewAbstractImageBackground(appBar, "appBar" + appBar.Id.ToString());
        }

        /// <summary>
        /// Sets bold fonts and the primary text colour for both the expanded and the collapsed
        /// titles. It then recolours any TextView nested inside the layout, which the title setters
        /// alone do not reach.
        /// </summary>
        public static void ApplyCollapsingToolbarStyle(CollapsingToolbarLayout collapsingToolbar)
        {
            if (collapsingToolbar != null)
            {
                collapsingToolbar.ExpandedTitleTypeface = Graphics.DefaultFontBold;
                collapsingToolbar.CollapsedTitleTypeface = Graphics.DefaultFontBold;
                collapsingToolbar.SetCollapsedTitleTextColor(Graphics.ClientPrimaryTextColor.ToArgb());
                collapsingToolbar.SetExpandedTitleColor(Graphics.ClientPrimaryTextColor.ToArgb());

                SetTextColorForTextViews(collapsingToolbar);
            }
        }

        /// <summary>
        /// Depth-first walk that colours every TextView, including subclasses such as Button and
        /// EditText, and descends into nested groups. A TextView is coloured but not descended
        /// into.
        /// </summary>
        private static void SetTextColorForTextViews(ViewGroup container)
        {
            for (int i = 0; i < container.ChildCount; i++)
            {
                View childView = container.GetChildAt(i);

                if (childView is TextView)
                    ((TextView)childView).SetTextColor(Graphics.ClientPrimaryTextColor);
                else if (childView is ViewGroup)
                    SetTextColorForTextViews(childView as ViewGroup);
            }
        }

        /// <summary>
        /// A value of -1 means "use the theme's primary text colour". Since -1 is also opaque white
        /// as an ARGB int (0xFFFFFFFF), passing white explicitly ends up with the theme colour
        /// instead.
        /// </summary>
        public static void ApplyToolbarStyle(Android.Support.V7.Widget.Toolbar toolbar, int titleColor = -1, int subTitleColor = -1)
        {
            if (toolbar != null)
            {
                toolbar.SetTitleTextColor(titleColor != -1 ? titleColor : Graphics.ClientPrimaryTextColor.ToArgb());
                toolbar.SetSubtitleTextColor(subTitleColor != -1 ? subTitleColor : Graphics.ClientPrimaryTextColor.ToArgb());
            }
        }

        /// <summary>
        /// Same logic as the support-library overload, for the framework Toolbar type.
        /// </summary>
        public static void ApplyToolbarStyle(Android.Widget.Toolbar toolbar, int titleColor = -1, int subTitleColor = -1)
        {
            if (toolbar != null)
            {
                toolbar.SetTitleTextColor(titleColor != -1 ? titleColor : Graphics.ClientPrimaryTextColor.ToArgb());
                toolbar.SetSubtitleTextColor(subTitleColor != -1 ? subTitleColor : Graphics.ClientPrimaryTextColor.ToArgb());
            }
        }

        /// <summary>
        /// -1 selects the defaults: unselected tabs use the translucent primary text colour, and
        /// the selected tab uses the full primary text colour. The indicator is always the accent
        /// colour.
        /// </summary>
        public static void ApplyTabLayoutStyle(TabLayout tabLayout, int normalColor = -1, int selectedColor = -1)
        {
            if (tabLayout != null)
            {
                normalColor = normalColor == -1 ? Graphics.ClientPrimaryTextColorAlpha.ToArgb() : normalColor;
                selectedColor = selectedColor == -1 ? Graphics.ClientPrimaryTextColor.ToArgb() : selectedColor;

                tabLayout.SetSelectedTabIndicatorColor(Graphics.ClientAccentColor.ToArgb());
                tabLayout.SetTabTextColors(normalColor, selectedColor);
            }
        }
        #endregion

        #region Controls

        #region Text Related

        /// <summary>
        /// Themes the inner EditText by its own tag. It then sets the floating hint colour used on
        /// focus by writing the control's private mFocusedTextColor field through reflection,
        /// because no public setter is used here. A hintFocusedTextColor of -1 selects the accent
        /// colour; any other value is used as a custom ARGB colour.
        /// </summary>
        public static void ApplyTextInputLayout(TextInputLayout textInputLayout, int hintFocusedTextColor = -1)
        {
            if (textInputLayout != null)
            {
                // ApplyTheme does not recurse into a TextInputLayout, so its EditText must be
                // themed explicitly here.
                if (textInputLayout.EditText != null)
                    ApplyTheme(textInputLayout.EditText);

                ColorOption colorControlNormal = new ColorOption(TintOption.HintDisabledColor);
                ColorStatesOptions focusedStateTextColorOptions = new ColorStatesOptions();

                // Normal and highlight share the same option instance, so the hint keeps one
                // colour regardless of those states; only the disabled state differs.
                focusedStateTextColorOptions.HighlightColorOption = hintFocusedTextColor == -1 ? new ColorOption(TintOption.AccentColor) : new ColorOption(TintOption.Custom, hintFocusedTextColor);
                focusedStateTextColorOptions.NormalStateColorOption = focusedStateTextColorOptions.HighlightColorOption;
                focusedStateTextColorOptions.DisabledStateColorOption = colorControlNormal;

                //mFocusedTextColor (Maybe changed in future versions of the native TextInputLayout control)
                ReflectionUtils.SetFieldValue(textInputLayout, "mFocusedTextColor", Graphics.CreateColorStateList(focusedStateTextColorOptions));
            }
        }

        /// <summary>
        /// Styles an EditText's compound icons, background, text, hint, selection highlight, cursor
        /// and selection handles. Null option arguments fall back to the theme defaults below. The
        /// background tint list is set only as a temporary carrier: it is read back to find the
        /// focused colour and is then cleared when the custom background drawable is installed at
        /// the end.
        /// </summary>
        public static void ApplyEditTextStyle(EditText editText, ColorStatesOptions backgroundColorOptions = null, ColorStatesOptions textColorOptions = null, ColorStatesOptions hintColorOptions = null)
        {
            if (editText != null)
            {
                #region Left, Top, Right, Bottom icons

                // This uses the caller's backgroundColorOptions as given, possibly null, because
                // it runs before the default below is filled in.
                editText.CompoundDrawableTintList = Graphics.CreateColorStateList(backgroundColorOptions);
                ApplyCompoundDrawablesTintList(editText);

                #endregion

                #region Background

                // The default sets only a disabled state. Other states, including enabled and
                // focused, fall to whatever Graphics.CreateColorStateList produces for unset
                // options.
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.ControlNormalColor);
                }

                editText.BackgroundTintList = Graphics.CreateColorStateList(backgroundColorOptions);

                #endregion

                #region Text

                if (textColorOptions == null)
                {
                    textColorOptions = new ColorStatesOptions();
                    textColorOptions.HighlightColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.NormalStateColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                }

                editText.SetTextColor(Graphics.CreateColorStateList(textColorOptions));

                #endregion

                #region HintText

                if (hintColorOptions == null)
                {
                    hintColorOptions = new ColorStatesOptions();
                    hintColorOptions.HighlightColorOption = new ColorOption(TintOption.HintColor);
                    hintColorOptions.NormalStateColorOption = new ColorOption(TintOption.HintColor);
                    hintColorOptions.DisabledStateColorOption = new ColorOption(TintOption.HintDisabledColor);
                }

                editText.SetHintTextColor(Graphics.CreateColorStateList(hintColorOptions));

                #endregion

                #region Hightlight

                // Reads the colour the background list assigns to enabled plus focused, with the
                // client accent as the fallback. The result drives both the selection highlight
                // and the decision below on whether to retint the cursor and handles.
                int accentColor = editText.BackgroundTintList.GetColorForState(new int[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, Graphics.ClientAccentColor);
                // Selection highlight is the focused colour at 50% alpha. For example, an opaque
                // accent of 0xFF2196F3 gives roughly 0x802196F3.
                editText.SetHighlightColor(Graphics.GetColorWithAlpha(new Color(accentColor), 0.5f));

                #endregion

                #region Cursor Related

                // Keep track or the base drawables before continuing
                Drawable editTextHandleLeftBaseDrawable = Graphics.EditorTextHandleLeft;
                // These start as the shared base drawables from Graphics. They are replaced only
                // when a tint is needed, so the common case reuses them as they are.
                Drawable editTextHandleCenterBaseDrawable = Graphics.EditorTextHandleCenter;
                Drawable editTextHandleRightBaseDrawable = Graphics.EditorTextHandleRight;
                Drawable editTextCursorDrawable = Graphics.EditorTextCursor;

                // The cursor and handles are retinted only when the focused colour differs from
                // the client accent. Otherwise the base drawables are installed as they are.
                if (accentColor != Graphics.ClientAccentColor.ToArgb())
                {
                    editTextHandleLeftBaseDrawable = Graphics.SetDrawableTint(editTextHandleLeftBaseDrawable, TintOption.Custom, accentColor);
                    editTextHandleCenterBaseDrawable = Graphics.SetDrawableTint(editTextHandleCenterBaseDrawable, TintOption.Custom, accentColor);
                    editTextHandleRightBaseDrawable = Graphics.SetDrawableTint(editTextHandleRightBaseDrawable, TintOption.Custom, accentColor);
                    editTextCursorDrawable = Graphics.SetDrawableTint(editTextCursorDrawable, TintOption.Custom, accentColor);
                }

                // Get the field object reflecting the mEditor field of the native EditText control
                Java.Lang.Object mEditor = ReflectionUtils.GetFieldValue(Java.Lang.Class.FromType(editText.GetType().BaseType.BaseType), editText, "mEditor");

                // mEditor was read from the class two base types above the EditText's runtime
                // type, so the class searched depends on how far the passed control sits below the
                // type that declares mEditor. The three handle fields and the cursor field are
                // then replaced on that editor object.
                ReflectionUtils.SetFieldValue(mEditor, "mSelectHandleLeft", editTextHandleLeftBaseDrawable); // Left
                ReflectionUtils.SetFieldValue(mEditor, "mSelectHandleCenter", editTextHandleCenterBaseDrawable); // Center
                ReflectionUtils.SetFieldValue(mEditor, "mSelectHandleRight", editTextHandleRightBaseDrawable); // Right

                // mCursorDrawable is written as a two-element array holding the same drawable
                // twice.
                ReflectionUtils.SetFieldValue(mEditor, "mCursorDrawable", new Drawable[] { editTextCursorDrawable, editTextCursorDrawable }); // EditText

                // Refresh control
                editText.RefreshDrawableState();

                #endregion

                // Clearing the tint list after it has served the reads above keeps it from
                // recolouring the replacement background created next.
                editText.BackgroundTintList = null;
                editText.Background = Graphics.CreateEditTextBackground(editText.Context);
            }
        }
        #endregion

        #region Image Related
        /// <summary>
        /// Tints the image with the accent colour by default, using a translucent accent when
        /// disabled. It adds a ripple in the accent colour with enforcement off. It uses
        /// CreateUniColorStateList, unlike ApplyImageButtonStyle, which builds a per-state list.
        /// </summary>
        public static void ApplyImageViewStyle(ImageViewAsync imageView, ColorStatesOptions backgroundColorOptions = null)
        {
            if (imageView != null)
            {
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.AccentColorAlpha);
                }

                imageView.ImageTintList = Graphics.CreateUniColorStateList(backgroundColorOptions);
                Graphics.ApplyRippleEffect(imageView, TintOption.AccentColor, 0, false);
            }
        }
        #endregion

        #region Buttons

        /// <summary>
        /// Image buttons get an accent-coloured icon tint by default and a ripple in the
        /// control-disabled colour. The enforceRipple and enforceRippleMode arguments are passed
        /// straight to Graphics.ApplyRippleEffect.
        /// </summary>
        public static void ApplyImageButtonStyle(ImageButton imageButton, ColorStatesOptions backgroundColorOptions = null, bool enforceRipple = true, RippleMode enforceRippleMode = RippleMode.Borderless)
        {
            if (imageButton != null)
            {
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.AccentColorAlpha);
                }

                imageButton.ImageTintList = Graphics.CreateColorStateList(backgroundColorOptions);
                Graphics.ApplyRippleEffect(imageButton, TintOption.ControlDisabledColor, 0, enforceRipple, enforceRippleMode);
            }
        }

        /// <summary>
        /// Filled button: accent background, accent text colour on it, disabled colours for both,
        /// and an accent ripple. As in ApplyEditTextStyle, the compound icons are tinted from the
        /// caller's backgroundColorOptions before its default is filled in.
        /// </summary>
        public static void ApplyButtonStyle(Android.Widget.Button button, ColorStatesOptions backgroundColorOptions = null, ColorStatesOptions textColorOptions = null, bool enforceRipple = true, RippleMode enforceRippleMode = RippleMode.Borderless)
        {
            if (button != null)
            {
                #region Left, Top, Right, Bottom icons

                button.CompoundDrawableTintList = Graphics.CreateColorStateList(backgroundColorOptions);
                ApplyCompoundDrawablesTintList(button);

                #endregion

                #region Background

                // Highlight and normal both use the accent colour, so pressed, focused and resting
                // look the same apart from the ripple; only disabled differs.
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.ControlDisabledColor);
                }

                button.BackgroundTintList = Graphics.CreateColorStateList(backgroundColorOptions);

                #endregion

                #region Text

                if (textColorOptions == null)
                {
                    textColorOptions = new ColorStatesOptions();
                    textColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentTextColor);
                    textColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentTextColor);
                    textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                }

                button.SetTextColor(Graphics.CreateColorStateList(textColorOptions));

                #endregion

                #region Ripple Effect

                Graphics.ApplyRippleEffect(button, TintOption.AccentColor, 0, enforceRipple, enforceRippleMode);

                #endregion
            }
        }

        /// <summary>
        /// Styles check boxes, radio buttons and switches. The button tint list drives the mark,
        /// the compound icons and, for a Switch, the highlight of the thumb and track. The ripple
        /// colour is resolved from the highlight option, falling back to the client accent.
        /// </summary>
        public static void ApplyCompoundButtonStyle(CompoundButton button, ColorStatesOptions backgroundColorOptions = null, ColorStatesOptions textColorOptions = null, bool enforceRipple = true, RippleMode enforceRippleMode = RippleMode.Borderless)
        {
            if (button != null)
            {
                #region Background

                // The default has no normal-state option. Radio buttons also get the normal
                // control colour when disabled, which other compound buttons do not.
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.FocusedStateColorOption = new ColorOption(TintOption.ControlNormalColor);

                    if (button is RadioButton)
                        backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.ControlNormalColor);
                }

                button.ButtonTintList = Graphics.CreateColorStateList(backgroundColorOptions);

                #endregion

                #region Text

                if (textColorOptions == null)
                {
                    textColorOptions = new ColorStatesOptions();
                    textColorOptions.HighlightColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.NormalStateColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                }

                button.SetTextColor(Graphics.CreateColorStateList(textColorOptions));

                #endregion

                #region Left, Top, Right, Bottom icons

                // The icons reuse the button's own tint list, so icons and mark always change
                // colour together.
                button.CompoundDrawableTintList = button.ButtonTintList;
                ApplyCompoundDrawablesTintList(button);

                #endregion

                #region Thumb / Track Colors for Switch

                // Thumb and track share the highlight option: the caller's when given, otherwise
                // accent. Their normal, focused and disabled colours come from colour resources,
                // and the disabled track uses the thumb-disabled resource.
                if (button is Switch)
                {
                    Switch switchControl = button as Switch;
                    ColorStatesOptions thumbColorsOptions = new ColorStatesOptions();
                    ColorStatesOptions trackColorsOptions = new ColorStatesOptions();

                    thumbColorsOptions.HighlightColorOption = backgroundColorOptions.HighlightColorOption != null ? backgroundColorOptions.HighlightColorOption : new ColorOption(TintOption.AccentColor);
                    thumbColorsOptions.NormalStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchThumbNormal)).ToArgb());
                    thumbColorsOptions.FocusedStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchThumbNormal)).ToArgb());
                    thumbColorsOptions.DisabledStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchThumbDisabled)).ToArgb());

                    trackColorsOptions.HighlightColorOption = backgroundColorOptions.HighlightColorOption != null ? backgroundColorOptions.HighlightColorOption : new ColorOption(TintOption.AccentColor);
                    trackColorsOptions.NormalStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchTrackNormal)).ToArgb());
                    trackColorsOptions.FocusedStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchTrackNormal)).ToArgb());
                    trackColorsOptions.DisabledStateColorOption = new ColorOption(TintOption.Custom, new Color(switchControl.Context.GetColor(Resource.Color.switchThumbDisabled)).ToArgb());

                    switchControl.ThumbTintList = Graphics.CreateColorStateList(thumbColorsOptions);
                    switchControl.TrackTintList = Graphics.CreateColorStateList(trackColorsOptions);
                }
                #endregion

                #region Ripple Effect

                // The resolved highlight colour is passed as a Custom tint, so the ripple matches
                // the checked mark's colour.
                int rippleColor = backgroundColorOptions.HighlightColorOption != null ? Graphics.ResolveColorStateOption(backgroundColorOptions.HighlightColorOption).ToArgb() : Graphics.ClientAccentColor.ToArgb();
                Graphics.ApplyRippleEffect(button, TintOption.Custom, rippleColor, enforceRipple, enforceRippleMode);

                #endregion
            }
        }

        /// <summary>
        /// The background uses the caller's options as given, possibly null, with no default filled
        /// in here. The icon defaults to the accent text colour with a translucent disabled
        /// variant. The ripple colour always comes from a colour resource, whatever options are
        /// passed.
        /// </summary>
        public static void ApplyFloatingActionButton(Android.Support.Design.Widget.FloatingActionButton actionButton, ColorStatesOptions backgroundColorOptions = null, ColorStatesOptions iconColorOptions = null)
        {
            if (actionButton != null)
            {
                actionButton.BackgroundTintList = Graphics.CreateUniColorStateList(backgroundColorOptions);

                if (iconColorOptions == null)
                {
                    iconColorOptions = new ColorStatesOptions();
                    iconColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentTextColor);
                    iconColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentTextColor);
                    iconColorOptions.PressedStateColorOption = new ColorOption(TintOption.AccentTextColor);
                    iconColorOptions.DisabledStateColorOption = new ColorOption(TintOption.AccentTextColorAlpha);
                }

                actionButton.ImageTintList = Graphics.CreateColorStateList(iconColorOptions);
                actionButton.RippleColor = actionButton.Context.GetColor(Resource.Color.floatingActionButtonRipple);
            }
        }

        // Used as a replacement of Android Flat Buttons that cannot have the primary color set to any color of choice, only colors from Palette
        public static void ApplyTransparentButtonStyle(View view, ColorStatesOptions textColorOptions = null, bool enforceRipple = true, RippleMode enforceRippleMode = RippleMode.Borderless)
        {
            if (view != null)
            {
                // Only TextView-derived views get text and icon colours; any other view passed
                // here receives just the ripple below.
                if (view is TextView)
                {
                    TextView textView = view as TextView;

                    if (textColorOptions == null)
                    {
                        textColorOptions = new ColorStatesOptions();
                        textColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                        textColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                        textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                    }

                    textView.SetTextColor(Graphics.CreateColorStateList(textColorOptions));

                    #region Left, Top, Right, Bottom icons

                    // Icons reuse the text colour list that was just set, so they follow the text
                    // through every state.
                    textView.CompoundDrawableTintList = textView.TextColors;
                    ApplyCompoundDrawablesTintList(textView);

                    #endregion
                }

                #region Ripple Effect

                // The ripple uses the control-disabled colour, not the text colour, so it stays
                // neutral whatever text colour was chosen.
                Graphics.ApplyRippleEffect(view, TintOption.ControlDisabledColor, 0, enforceRipple, enforceRippleMode);

                #endregion
            }
        }

        /// <summary>
        /// Applies one colour, resolved from the option and the custom colour, as the background
        /// tint for all states. The custom colour is read only for the Custom option.
        /// </summary>
        public static void TintViewBackground(View view, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            if (view != null)
                view.BackgroundTintList = Graphics.CreateUniColorStateList(option, customColor);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Pushes the view's CompoundDrawableTintList onto each compound drawable directly, in both
        /// the absolute (left, top, right, bottom) and the relative (start, top, end, bottom) sets.
        /// Both Android arrays have four entries, so one index walks them together. Nothing is done
        /// when the tint list is null.
        /// </summary>
        private static void ApplyCompoundDrawablesTintList(TextView view)
        {
            if (view.CompoundDrawableTintList != null)
            {
                Drawable[] compoundDrawables = view.GetCompoundDrawables();
                Drawable[] compoundDrawablesRelative = view.GetCompoundDrawablesRelative();

                for (int i = 0; i < compoundDrawables.Length; i++)
                {
                    if (compoundDrawables[i] != null)
                        Graphics.SetDrawableTintList(compoundDrawables[i], view.CompoundDrawableTintList);

                    if (compoundDrawablesRelative[i] != null)
                        Graphics.SetDrawableTintList(compoundDrawablesRelative[i], view.CompoundDrawableTintList);
                }
            }
        }

        /// <summary>
        /// Sets text colours only on TextView-derived views; other views are ignored. The default
        /// uses the normal text colour for the normal and highlight states and the disabled text
        /// colour when disabled.
        /// </summary>
        public static void TintTextViewColor(View view, ColorStatesOptions textColorOptions = null)
        {
            if (view != null && view is TextView)
            {
                TextView textView = view as TextView;

                if (textColorOptions == null)
                {
                    textColorOptions = new ColorStatesOptions();
                    textColorOptions.NormalStateColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.HighlightColorOption = new ColorOption(TintOption.TextNormalColor);
                    textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                }

                textView.SetTextColor(Graphics.CreateColorStateList(textColorOptions));
            }
        }
        #endregion

        #endregion

        #region Progress Bars

        /// <summary>
        /// The indeterminate and primary progress share one accent scheme, while secondary progress
        /// uses the translucent accent. There is no null check on progressBar, so callers must pass
        /// a real instance.
        /// </summary>
        public static void ApplyProgressBarStyle(ProgressBar progressBar, ColorStatesOptions progressColorOptions = null, ColorStatesOptions secondaryProgressColorOptions = null)
        {
            if (progressColorOptions == null)
            {
                progressColorOptions = new ColorStatesOptions();
                progressColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                progressColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                progressColorOptions.DisabledStateColorOption = new ColorOption(TintOption.AccentColor);
            }

            if (secondaryProgressColorOptions == null)
            {
                secondaryProgressColorOptions = new ColorStatesOptions();
                secondaryProgressColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColorAlpha);
                secondaryProgressColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColorAlpha);
                secondaryProgressColorOptions.DisabledStateColorOption = new ColorOption(TintOption.AccentColorAlpha);
            }

            // Each tint property gets its own ColorStateList instance built from the same options.
            progressBar.IndeterminateTintList = Graphics.CreateColorStateList(progressColorOptions);
            progressBar.ProgressTintList = Graphics.CreateColorStateList(progressColorOptions);
            progressBar.SecondaryProgressTintList = Graphics.CreateColorStateList(secondaryProgressColorOptions);
        }
        #endregion

        #region Swipe to Refresh Layout
        /// <summary>
        /// Gives the refresh spinner a single colour, so it does not cycle through a colour
        /// sequence.
        /// </summary>
        public static void ApplySwipeRefreshLayoutStyle(SwipeRefreshLayout swipeRefreshLayout, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            if (swipeRefreshLayout != null)
            {
                Color targetColor = Graphics.ResolveTintOption(option, customColor);
                swipeRefreshLayout.SetColorSchemeColors(new int[] { targetColor.ToArgb() });
            }
        }

        #endregion

        #region Scrollable Controls

        /// <summary>
        /// Recolours one overscroll glow by reflection. It reads the field named
        /// edgeEffectFieldName as declared on javaType and unwraps an EdgeEffectCompat through its
        /// inner mEdgeEffect. It then sets the colour of the glow's private mPaint. A null field, a
        /// non-EdgeEffect value or a missing paint is skipped silently.
        /// </summary>
        private static void ApplyEdgeEffectStyle(Class javaType, View view, string edgeEffectFieldName, Color targetColor)
        {
            // javaType must be the class that declares the field, which is why callers pass a
            // class that is one or two levels up for subclassed widgets.
            Java.Lang.Object fieldValue = ReflectionUtils.GetFieldValue(javaType, view, edgeEffectFieldName);
            EdgeEffect edgeEffect = fieldValue is EdgeEffectCompat ? ReflectionUtils.GetFieldValue(fieldValue, "mEdgeEffect") as EdgeEffect : fieldValue as EdgeEffect;

            if (edgeEffect != null)
            {
                Paint edgeEffectPaint = ReflectionUtils.GetFieldValue(edgeEffect, "mPaint") as Paint;

                if (edgeEffectPaint != null)
                    edgeEffectPaint.Color = targetColor;
            }
        }

        /// <summary>
        /// The glow fields are created lazily, so ensureGlows is invoked first; otherwise they can
        /// still be null and the recolouring would be skipped.
        /// </summary>
        public static void ApplyNestedScrollViewStyle(NestedScrollView nestedScrollingView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            ReflectionUtils.ExecuteMethod(nestedScrollingView, "ensureGlows");

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(nestedScrollingView.Class, nestedScrollingView, "mEdgeGlowTop", targetColor);
            ApplyEdgeEffectStyle(nestedScrollingView.Class, nestedScrollingView, "mEdgeGlowBottom", targetColor);
        }

        /// <summary>
        /// Only the vertical glows exist on ScrollView, so top and bottom are recoloured.
        /// </summary>
        public static void ApplyScrollViewStyle(ScrollView scrollView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            scrollView.OverScrollMode = scrollView.OverScrollMode; // Trigger the creation of the glows

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(scrollView.Class, scrollView, "mEdgeGlowTop", targetColor);
            ApplyEdgeEffectStyle(scrollView.Class, scrollView, "mEdgeGlowBottom", targetColor);
        }

        /// <summary>
        /// Does no glow-creation step first, so glows not yet created are skipped by
        /// ApplyEdgeEffectStyle.
        /// </summary>
        public static void ApplyHorizontalScrollViewStyle(HorizontalScrollView horizontalScrollView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(horizontalScrollView.Class, horizontalScrollView, "mEdgeGlowLeft", targetColor);
            ApplyEdgeEffectStyle(horizontalScrollView.Class, horizontalScrollView, "mEdgeGlowRight", targetColor);
        }

        /// <summary>
        /// Takes a plain View, but the glow fields are looked up two classes above its runtime
        /// class. The view must therefore sit exactly two levels below the class that declares
        /// mEdgeGlowTop and mEdgeGlowBottom.
        /// </summary>
        public static void ApplyDropDownListViewStyle(View dropDownListView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            dropDownListView.OverScrollMode = dropDownListView.OverScrollMode; // Trigger the creation of the glows

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(dropDownListView.Class.Superclass.Superclass, dropDownListView, "mEdgeGlowTop", targetColor);
            ApplyEdgeEffectStyle(dropDownListView.Class.Superclass.Superclass, dropDownListView, "mEdgeGlowBottom", targetColor);
        }

        /// <summary>
        /// The glow fields are looked up on the class one level above the list's runtime class, so
        /// this relies on the instance being a direct subclass of the declaring class.
        /// </summary>
        public static void ApplyListViewStyle(ListView listView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            listView.OverScrollMode = listView.OverScrollMode; // Trigger the creation of the glows

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(listView.Class.Superclass, listView, "mEdgeGlowTop", targetColor);
            ApplyEdgeEffectStyle(listView.Class.Superclass, listView, "mEdgeGlowBottom", targetColor);
        }

        /// <summary>
        /// Forces all four lazy glows to exist and then recolours them. Both the ensure methods and
        /// the glow fields are resolved on the class one level above the runtime class.
        /// </summary>
        public static void ApplyRecyclerViewStyle(AdvancedRecyclerView recyclerView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureLeftGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureRightGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureTopGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureBottomGlow");

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mLeftGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mRightGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mTopGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mBottomGlow", targetColor);
        }

        /// <summary>
        /// Same steps as the AdvancedRecyclerView overload, also resolving everything one class
        /// above the runtime class of the instance passed.
        /// </summary>
        public static void ApplyRecyclerViewStyle(Android.Support.V7.Widget.RecyclerView recyclerView, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureLeftGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureRightGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureTopGlow");
            ReflectionUtils.ExecuteMethod(recyclerView.Class.Superclass, recyclerView, "ensureBottomGlow");

            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mLeftGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mRightGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mTopGlow", targetColor);
            ApplyEdgeEffectStyle(recyclerView.Class.Superclass, recyclerView, "mBottomGlow", targetColor);
        }

        /// <summary>
        /// ViewPager's glow fields are read from the pager's own runtime class. There is no
        /// creation step, so glows not yet created are skipped.
        /// </summary>
        public static void ApplyViewPagerStyle(ViewPager viewPager, TintOption option = TintOption.AccentColor, int customColor = 0)
        {
            Color targetColor = Graphics.ResolveTintOption(option, customColor);
            ApplyEdgeEffectStyle(viewPager.Class, viewPager, "mLeftEdge", targetColor);
            ApplyEdgeEffectStyle(viewPager.Class, viewPager, "mRightEdge", targetColor);
        }
        #endregion

        #region Date/Time Pickers

        /// <summary>
        /// Recolours the date picker's header and day selection through its private delegate. The
        /// header's first child gets the resolved highlight colour as a flat background. The day
        /// adapter receives the full background ColorStateList through setDaySelectorColor. Each
        /// reflected object is null-checked before use, so a missing field stops the recolouring at
        /// that point without throwing here.
        /// </summary>
        public static void ApplyDatePickerStyle(DatePicker datePicker, ColorStatesOptions backgroundColorOptions = null, ColorStatesOptions textColorOptions = null)
        {
            if (datePicker != null)
            {
                if (backgroundColorOptions == null)
                {
                    backgroundColorOptions = new ColorStatesOptions();
                    backgroundColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentColor);
                    backgroundColorOptions.DisabledStateColorOption = new ColorOption(TintOption.ControlDisabledColor);
                }

                if (textColorOptions == null)
                {
                    textColorOptions = new ColorStatesOptions();
                    textColorOptions.HighlightColorOption = new ColorOption(TintOption.AccentTextColor);
                    textColorOptions.NormalStateColorOption = new ColorOption(TintOption.AccentTextColor);
                    textColorOptions.DisabledStateColorOption = new ColorOption(TintOption.TextDisabledColor);
                }

                ColorStateList backgroundColorStateList = Graphics.CreateColorStateList(backgroundColorOptions);
                // Everything below depends on the mDelegate field being present on the picker's
                // runtime class.
                Java.Lang.Object mDelegate = ReflectionUtils.GetFieldValue(datePicker.Class, datePicker, "mDelegate");

                if (mDelegate != null)
                {
                    // Set the Inner Container color
                    ViewGroup mContainer = ReflectionUtils.GetFieldValue(mDelegate.Class, mDelegate, "mContainer") as ViewGroup;

                    // Only the first child of the container is coloured, and only the highlight
                    // option is used, so other background states have no effect on the header.
                    if (mContainer != null)
                        mContainer.GetChildAt(0).SetBackgroundColor(Graphics.ResolveColorStateOption(backgroundColorOptions.HighlightColorOption));

                    // mDayPickerView and its mAdapter are each looked up on the runtime class of
                    // the object that holds them.
                    Java.Lang.Object mDayPickerView = ReflectionUtils.GetFieldValue(mDelegate.Class, mDelegate, "mDayPickerView");

                    if (mDayPickerView != null)
                    {
                        Java.Lang.Object mAdapter = ReflectionUtils.GetFieldValue(mDayPickerView.Class, mDayPickerView, "mAdapter");

                        // The parameter type is given explicitly as the ColorStateList's class so
                        // the reflected lookup finds the method with that exact signature.
                        if (mAdapter != null)
                            ReflectionUtils.ExecuteMethod(mAdapter.Class, mAdapter, "setDaySelectorColor", new Java.Lang.Class[1] { backgroundColorStateList.Class }, new Java.Lang.Object[1] { backgroundColorStateList });
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Dialogs
        /// <summary>
        /// Creates the dialog from the builder and registers it for theming on show. Returns null
        /// for a null builder. The dialog is not shown here.
        /// </summary>
        public static AlertDialog RegisterDialog(AlertDialog.Builder builder, bool applyThemingToChildren = false)
        {
            if (builder != null)
            {
                // Create is called here, so the caller must use the returned dialog rather than
                // calling Create on the builder again, which would produce a separate,
                // unregistered dialog.
                AlertDialog dialog = builder.Create();
                RegisterDialog(dialog, applyThemingToChildren);

                return dialog;
            }

            return null;
        }

        /// <summary>
        /// Styling is deferred to ShowEvent because the dialog's buttons and content view are
        /// looked up only when it is shown. The handler runs on every show, and calling this twice
        /// on one dialog adds a second handler.
        /// </summary>
        public static void RegisterDialog(AlertDialog dialog, bool applyThemingToChildren = false)
        {
            if (dialog != null)
                dialog.ShowEvent += (s, e) => { ApplyAlertDialogStyle(dialog, applyThemingToChildren); };
        }

        /// <summary>
        /// Optionally themes the dialog's content tree, then gives the positive, neutral and
        /// negative buttons the transparent button style. Buttons the dialog does not have come
        /// back null and are ignored by ApplyTransparentButtonStyle.
        /// </summary>
        private static void ApplyAlertDialogStyle(AlertDialog dialog, bool applyThemingToChildren = false)
        {
            // Any Java exception raised while styling is swallowed, so a styling failure never
            // stops the dialog from appearing.
            try
            {
                if (dialog != null)
                {
                    // Theming the content is opt-in, since ApplyTheme reads each child's tag and
                    // may change views the dialog already laid out.
                    if (applyThemingToChildren)
                        ApplyTheme(dialog.FindViewById(Android.Resource.Id.Content));

                    #region Buttons
                    // DialogButtonType values are cast to the int ids that AlertDialog.GetButton
                    // expects.
                    Android.Widget.Button buttonOk = dialog.GetButton((int)DialogButtonType.Positive);
                    Android.Widget.Button buttonNeutral = dialog.GetButton((int)DialogButtonType.Neutral);
                    Android.Widget.Button buttonCancel = dialog.GetButton((int)DialogButtonType.Negative);

                    ApplyTransparentButtonStyle(buttonOk);
                    ApplyTransparentButtonStyle(buttonNeutral);
                    ApplyTransparentButtonStyle(buttonCancel);
                    #endregion
                }
            }
            catch (Java.Lang.Exception)
            {
            }
        }
        #endregion
    }
}
