/*
 * Lists the two ripple styles, Bordered and Borderless, as a plain enum with no explicit values,
 * so Bordered is 0.
 */
namespace Melvovan.AndroidClient.Helpers
{
    public enum RippleMode
    {
        /// <summary>
        /// https://material.io/guidelines/components/buttons.html
        /// </summary>
        Bordered,

        /// <summary>
        /// https://material.io/guidelines/components/buttons-floating-action-button.html#buttons-floating-action-button-types-of-buttons
        /// </summary>
        Borderless
    }
}
