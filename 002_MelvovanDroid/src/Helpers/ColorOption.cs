/*
 * Holds a tint choice and an int color value; the color defaults to 0 when the constructor gets
 * only the tint.
 */
namespace Melvovan.Droid.Helpers
{
    public class ColorOption
    {
        public ColorOption(TintOption optionType, int customColor = 0)
        {
            OptionType = optionType;
            CustomColor = customColor;
        }

        public TintOption OptionType
        {
            get;
            set;
        }

        public int CustomColor
        {
            get;
            set;
        }
    }
}
