/*
 * License kinds and client platforms, each numbered from zero in order.
 */
namespace Melvovan.Shared
{
    public enum LicenseType
    {
        Trial,
        Renewal,
        Lifetime
    }
    public enum PlatformType
    {
        Android,
        IOS,
        Web,
        Chatbot
    }
}
