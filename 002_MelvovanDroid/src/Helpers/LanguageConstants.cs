/*
 * Two language choices: English is value zero, Arabic value one.
 */
namespace Melvovan.Droid.Helpers
{
    public enum LanguageConstants
    {
        English,

        Arabic
    }
}
