// Stand-in for the app's back end (stubs/Server): the server's state in memory. It is loaded
// from data.json at start and changed by the app's calls: employees and their managers, sign-in
// codes and tokens, push devices, and (in Workflow.cs) requests and work items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Melvovan.Models.PushNotifications;

namespace Melvovan.Server
{
    /// <summary>
    /// Everything the server knows while it runs. One instance per server; every member locks,
    /// so handlers may call it from any thread. Tests read it in-process (PushDevices, Requests)
    /// and may move its Clock on.
    /// </summary>
    public partial class ServerState
    {
        #region Fields

        private readonly object sync = new object();
        private readonly Dictionary<string, EmployeeRecord> employees;
        private readonly Dictionary<string, CodeRecord> codes = new Dictionary<string, CodeRecord>();
        private readonly Dictionary<string, TokenRecord> tokens = new Dictionary<string, TokenRecord>();
        private readonly List<PushDeviceRecord> pushDevices = new List<PushDeviceRecord>();

        #endregion

        #region Constructor

        public ServerState(ServerData data)
        {
            Data = data;
            employees = data.Employees.ToDictionary(e => e.Number, StringComparer.OrdinalIgnoreCase);

            foreach (var employee in data.Employees)
            {
                // Full names are built from the name parts when data.json leaves them out.
                var profile = employee.Profile;
                if (string.IsNullOrWhiteSpace(profile.FullNameEN))
                    profile.FullNameEN = string.Join(" ", new[] { profile.FirstNameEN, profile.FatherNameEN, profile.GrandFatherNameEN, profile.FamilyNameEN }.Where(p => !string.IsNullOrWhiteSpace(p)));
                if (string.IsNullOrWhiteSpace(profile.FullNameAR))
                    profile.FullNameAR = string.Join(" ", new[] { profile.FirstNameAR, profile.FatherNameAR, profile.GrandFatherNameAR, profile.FamilyNameAR }.Where(p => !string.IsNullOrWhiteSpace(p)));
            }

            LoadSeedRequests();
        }

        #endregion

        #region Properties

        public ServerData Data { get; }

        /// <summary>
        /// The server's time: token expiry, request dates and pending days are read from it.
        /// </summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.Now;

        /// <summary>
        /// The devices enrolled for push notifications, as they stand now.
        /// </summary>
        public IReadOnlyList<PushDeviceRecord> PushDevices
        {
            get { lock (sync) { return pushDevices.ToList(); } }
        }

        #endregion

        #region Employees

        public EmployeeRecord FindEmployee(string number)
        {
            EmployeeRecord employee;
            return number != null && employees.TryGetValue(number.Trim(), out employee) ? employee : null;
        }

        public EmployeeRecord FindUser(string userName, string password)
        {
            return Data.Employees.FirstOrDefault(e => string.Equals(e.UserName, userName?.Trim(), StringComparison.OrdinalIgnoreCase) && e.Password == password);
        }

        public EmployeeRecord Manager(EmployeeRecord employee)
        {
            return FindEmployee(employee.ManagerNumber);
        }

        public List<EmployeeRecord> Subordinates(EmployeeRecord manager)
        {
            return Data.Employees.Where(e => string.Equals(e.ManagerNumber, manager.Number, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// True for the employee themself and for anyone who reports to them, directly or not.
        /// </summary>
        public bool IsInLine(EmployeeRecord caller, EmployeeRecord target)
        {
            for (var employee = target; employee != null; employee = Manager(employee))
            {
                if (employee == caller)
                    return true;
            }
            return false;
        }

        #endregion

        #region Sign-in

        public string CreateCode(string clientId, string redirectUri, string scope, string nonce, string codeChallenge, string codeChallengeMethod, EmployeeRecord employee)
        {
            lock (sync)
            {
                var code = new CodeRecord()
                {
                    Code = NewSecret(),
                    ClientId = clientId,
                    RedirectUri = redirectUri,
                    Scope = scope ?? "",
                    Nonce = nonce,
                    CodeChallenge = codeChallenge,
                    CodeChallengeMethod = string.IsNullOrWhiteSpace(codeChallengeMethod) ? "plain" : codeChallengeMethod,
                    EmployeeNumber = employee.Number,
                    Expires = Clock().AddMinutes(5)
                };
                codes[code.Code] = code;
                return code.Code;
            }
        }

        /// <summary>
        /// A code is good for one try: it is gone after this call whatever the outcome.
        /// </summary>
        public CodeRecord TakeCode(string code)
        {
            lock (sync)
            {
                CodeRecord record;
                if (code == null || !codes.TryGetValue(code, out record))
                    return null;
                codes.Remove(code);
                return record.Expires > Clock() ? record : null;
            }
        }

        public TokenRecord IssueToken(CodeRecord code, string idToken)
        {
            lock (sync)
            {
                var token = new TokenRecord()
                {
                    AccessToken = NewSecret(),
                    IdToken = idToken,
                    ClientId = code.ClientId,
                    Scope = code.Scope,
                    EmployeeNumber = code.EmployeeNumber,
                    Expires = Clock().AddSeconds(Data.TokenLifetimeSeconds)
                };
                tokens[token.AccessToken] = token;
                return token;
            }
        }

        /// <summary>
        /// The employee an access token was issued to, or null for a token this server did not
        /// issue, or that expired or was revoked.
        /// </summary>
        public EmployeeRecord Authenticate(string accessToken)
        {
            lock (sync)
            {
                TokenRecord token;
                if (string.IsNullOrWhiteSpace(accessToken) || !tokens.TryGetValue(accessToken, out token) || token.Revoked || token.Expires <= Clock())
                    return null;
                return FindEmployee(token.EmployeeNumber);
            }
        }

        public void Revoke(string accessToken)
        {
            lock (sync)
            {
                TokenRecord token;
                if (accessToken != null && tokens.TryGetValue(accessToken, out token))
                    token.Revoked = true;
            }
        }

        private static string NewSecret()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        #endregion

        #region Push notifications

        /// <summary>
        /// One device holds one registration: enrolling it again moves it to the new employee and
        /// token.
        /// </summary>
        public void Enroll(EmployeeRecord employee, PushNotificationDevice device)
        {
            lock (sync)
            {
                pushDevices.RemoveAll(d => d.DeviceID == device.DeviceID);
                pushDevices.Add(new PushDeviceRecord() { EmployeeNumber = employee.Number, DeviceID = device.DeviceID, RegistrationToken = device.RegistrationToken, EnrolledOn = Clock() });
            }
        }

        public void UnEnroll(EmployeeRecord employee, PushNotificationDevice device)
        {
            lock (sync)
            {
                pushDevices.RemoveAll(d => d.DeviceID == device.DeviceID && d.EmployeeNumber == employee.Number);
            }
        }

        #endregion
    }

    public class CodeRecord
    {
        public string Code { get; set; }
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public string Scope { get; set; }
        public string Nonce { get; set; }
        public string CodeChallenge { get; set; }
        public string CodeChallengeMethod { get; set; }
        public string EmployeeNumber { get; set; }
        public DateTime Expires { get; set; }
    }

    public class TokenRecord
    {
        public string AccessToken { get; set; }
        public string IdToken { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public string EmployeeNumber { get; set; }
        public DateTime Expires { get; set; }
        public bool Revoked { get; set; }
    }

    public class PushDeviceRecord
    {
        public string EmployeeNumber { get; set; }
        public string DeviceID { get; set; }
        public string RegistrationToken { get; set; }
        public DateTime EnrolledOn { get; set; }
    }
}
