/*
 * Five fingerprint availability states, ending with ReadyToUse at value four.
 */
namespace Melvovan.Droid.Helpers
{
    public enum FingerprintSupportStatus
    {
        NotSupported,

        NoPermission,

        NotEnrolled,

        NoLockScreen,

        ReadyToUse
    }
}
