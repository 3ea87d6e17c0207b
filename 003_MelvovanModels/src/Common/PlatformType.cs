/*
 * Enumerates three client platforms: Android, iOS and web.
 */
namespace Melvovan.Models.Common {
    public enum PlatformType 
    {
        Android,
        
        IOS,
        
        Web
    }
}
