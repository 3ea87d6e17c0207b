using System.Collections.Generic;
using System.Linq;

namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// class for defining the client customer theme setitings.
    /// </summary>
    public class ClientThemeSetting
    {
        /// <summary>
        /// Sets the overall theme mode for the client.
        /// </summary>
        public ThemeMode Mode { get; set; }

        /// <summary>
        /// using this array for setting custom colors for specific element.
        /// you should set the element.Tag on the android side for 
        /// the identification of the element
        /// </summary>
        public List<ColorStatesOptions> ColorSettings { get; set; }
    }

    /// <summary>
    /// represents the options for the coloring
    /// </summary>
    public class ColorOption
    {
        /// <summary>
        /// CustomColor defaults to 0 and is meaningful only when optionType is Custom.
        /// </summary>
        public ColorOption(TintOption optionType, int customColor = 0)
        {
            OptionType = optionType;
            CustomColor = customColor;
        }

        /// <summary>
        /// the type of the coloring
        /// </summary>
        public TintOption OptionType { get; set; }

        /// <summary>
        /// Used with TintOption.Custom.
        /// Will be ignored if TintOption is other than Custom
        /// </summary>
        public int CustomColor { get; set; }
    }

    /// <summary>
    /// Contains coloring options for the element base on its state.
    /// for the state description <see cref="https://developer.android.com/guide/topics/resources/color-list-resource.html"/>
    /// for views the current state is derives from element.State.HasFlag(StateFlags. flag)>
    /// </summary>
    public class ColorStatesOptions
    {
        /// <summary>
        /// Any of these options may be left null when a state needs no color of its own.
        /// </summary>
        public ColorOption HighlightColorOption { get; set; }

        #region color states
        /// <summary>
        /// The normal state is the fallback entry that applies when none of the other states below
        /// is active.
        /// </summary>
        public ColorOption NormalStateColorOption { get; set; }//same as light

        public ColorOption FocusedStateColorOption { get; set; }

        public ColorOption CheckedStateColorOption { get; set; }

        public ColorOption ActivatedStateColorOption { get; set; }

        public ColorOption PressedStateColorOption { get; set; }

        public ColorOption SelectedStateColorOption { get; set; }

        public ColorOption DisabledStateColorOption { get; set; }
        #endregion


    }
}
