/*
 * Names three alert presentations: dialog, snack bar and toast.
 */
namespace Melvovan.Droid
{
    public enum AlertDisplayMode
    {
        Dialog,

        SnackBar,

        Toast
    }
}
