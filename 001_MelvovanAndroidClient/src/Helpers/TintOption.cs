/*
 * Names the theme colors and their alpha variants that a ColorOption can pick; Custom pairs with
 * ColorOption's separate CustomColor integer.
 */
namespace Melvovan.AndroidClient.Helpers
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
        Custom
    }
}
