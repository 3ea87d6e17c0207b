/*
 * Declares enums for view theming modes, per-state colors, avatar sizes and fingerprint support
 * status; LoginActivity starts a scan only when the status is ReadyToUse.
 */
namespace Melvovan.AndroidClient.Helpers
{
    public enum ThemeMode { DontApplyTheme = 0, BasedOnViewType = 1, AsTransparentButtonBorderedRipple = 2, AsTransparentButtonBorderlessRipple = 3, TintBackgroundOnly = 4, TintTextColor = 5 }

    public enum ViewStatesColors { NormalStateColor, HighlightStateColor, DisabledStateColor, CheckedStateColor, SelectedStateColor, FocusedStateColor, ActivatedStateColor, PressedStateColor }

    public enum AvatarSizeConstants { XSmall = 0, Small = 1, Normal = 2, Large = 3 }

    public enum FingerprintSupportStatus { NotSupported, NoPermission, NotEnrolled, NoLockScreen, ReadyToUse }
}
