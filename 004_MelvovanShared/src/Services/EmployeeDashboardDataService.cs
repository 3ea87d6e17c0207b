/*
 * Fetches the self-service dashboard entries available to an employee, passing the platform as a
 * request header; a response that fails to parse gives null.
 */
using Melvovan.Shared.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Melvovan.Shared.Services
{
    public class EmployeeDashboardDataService
    {
        public static async Task<List<EmployeeDashboard>> GetEmployeeAvailableSelfServicesAsync(string url, string platform)
        {
            var parameters = new Dictionary<string, string>();
            parameters.Add("platform", platform);
            return await CoreHttpService.SendRequest<List<EmployeeDashboard>>(url, HttpMethod.Get, parameters);
        }
    }
}
