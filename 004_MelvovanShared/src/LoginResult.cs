/*
 * Login outcomes: 1 for valid credentials, 0 for invalid ones, negative values for specific
 * refusal reasons, and -99 for an invalid captcha.
 */
using System.Net.Http;

namespace Melvovan.Shared
{
    public enum LoginResult
    {
        ValidCredentials = 1,
        InvalidCredentials = 0,
        PlatformProhibited = -1,
        MissingResponsibility = -2,
        AccountLocked = -3,
        LoginNotPermitted = -4,
        PasswordExpirerd = -5,
        AccountDisabled = -6,
        MachineLoginNotGranted = -7,
        AccountExpired = -8,
        PasswordMustReset = -9,
        UnableToVerifyCredentials = -10,
        InvalidCaptcha = -99
    }
}
