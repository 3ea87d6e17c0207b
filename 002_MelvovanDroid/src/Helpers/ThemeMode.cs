/*
 * Six theming choices, from applying no theme to tinting background or text.
 */
namespace Melvovan.Droid.Helpers
{
    public enum ThemeMode
    {
        DontApplyTheme,

        BasedOnViewType,

        AsTransparentButtonBorderedRipple,

        AsTransparentButtonBorderlessRipple,

        TintBackgroundOnly,

        TintTextColor
    }
}
