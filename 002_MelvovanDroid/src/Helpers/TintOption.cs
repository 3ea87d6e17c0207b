/*
 * Fifteen tint choices: fourteen named colors, four of them with Alpha variants, plus Custom.
 */
namespace Melvovan.Droid.Helpers
{
    public enum TintOption
    {
        PrimaryColor,

        PrimaryColorAlpha,
        
        PrimaryTextColor,

        PrimaryTextColorAlpha,

        AccentColor,

        AccentColorAlpha,

        AccentTextColor,

        AccentTextColorAlpha,

        TextNormalColor,

        TextDisabledColor,

        ControlNormalColor,

        ControlDisabledColor,

        HintColor,

        HintDisabledColor,

        /// <summary>
        /// Custom is last, at value fourteen.
        /// </summary>
        Custom
    }
}
