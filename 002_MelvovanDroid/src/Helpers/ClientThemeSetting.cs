/*
 * Pairs a theme mode with a list of per-state color option sets; both start unset, with the list
 * null.
 */
using System.Collections.Generic;

namespace Melvovan.Droid.Helpers
{
    public class ClientThemeSetting
    {
        public ThemeMode Mode
        {
            get;
            set;
        }

        public List<ColorStatesOptions> ColorSettings
        {
            get;
            set;
        }
    }
}
