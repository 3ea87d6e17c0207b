using System;

namespace Melvovan.AndroidClient.Identity
{
    /// <summary>
    /// The signed-in user as the sign-in server's user info describes it, with the tokens it
    /// issued; kept as JSON in the preferences by CachedDataObjects so a saved sign-in survives a
    /// restart.
    /// </summary>
    public class User
    {
        public string EmployeeNumber { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public bool IsHijriCalendar { get; set; }
        public string DefaultDateFormat { get; set; }
        public UserToken Token { get; set; }
    }
}
