/*
 * Wraps the per-employee dashboard endpoints of the web API as typed async GET calls. Each method
 * builds a URI under Settings.ServiceOrigin from the target employee number plus, in most cases, a
 * fixed dashboard code segment. It then hands that URI to the inherited SendRequestAsync with the
 * GET method, the chosen language, no request content and the caller's cancellation token, and
 * returns its result typed as the matching list. The class declares no fields of its own, so the
 * calls are independent of one another and need no particular order.
 */
using Melvovan.Models.Common;
using Melvovan.Models.DashboardManagement;
using Melvovan.Models.HumanResources;
using Melvovan.Models.LearningManagement;
using Melvovan.Models.PerformanceManagement;
using Melvovan.Shared;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// Service Library for communication with the Dashboards Melvovan Web API
    /// </summary>
    public class DashboardManagement : BaseHttpService
    {
        #region Constructor

        /// <summary>
        /// The settings are handed to the base type unchanged; this class adds no setup of its own.
        /// </summary>
        public DashboardManagement(HttpServiceSettings settings) : base(settings) { }

        #endregion

        /// <summary>
        /// Lists the dashboards available to the employee; unlike every other call here, the route
        /// ends at /Dashboards with no dashboard code after it.
        /// </summary>
        public async Task<List<EmployeeDashboard>> GetEmployeeAvailableDashboardsAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // targetEmployeeNumber is interpolated into the path as given, with no check here, so
            // a null value yields an empty segment (/Employee//Dashboards).
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards");
            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context; the result is returned exactly as SendRequestAsync produces it, with no
            // null or empty check.
            return await SendRequestAsync<List<EmployeeDashboard>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeAccrualBalance>> GetEmployeeAccrualBalancesAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // The dashboard code is a fixed literal segment, and the generic type argument must
            // match the shape of that dashboard's response; changing one without the other breaks
            // deserialization.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_ACCRUAL_BALANCES");
            return await SendRequestAsync<List<EmployeeAccrualBalance>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<PaySlip>> GetEmployeePaySlipsAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_PAY_SLIPS");
            return await SendRequestAsync<List<PaySlip>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Reads the details of one pay slip, addressed by the pair of IDs that go into a single
        /// extra path segment under the pay slips dashboard.
        /// </summary>
        public async Task<List<PaySlipDetails>> GetEmployeePaySlipDetailsAsync(string targetEmployeeNumber, long actionContextID, long assignmentID, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // Both IDs are formatted with the invariant culture so that no culture-specific
            // formatting reaches the URI, then joined with a hyphen; for example, actionContextID
            // 1024 and assignmentID 7 give 1024-7, and a negative ID such as -5 gives -5-7.
            var apiID = $"{actionContextID.ToString(System.Globalization.CultureInfo.InvariantCulture)}-{assignmentID.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_PAY_SLIPS/{apiID}");
            return await SendRequestAsync<List<PaySlipDetails>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeAbsenceHistory>> GetEmployeeAbsenceHistoryAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_ABSENCE_HISTORY");
            return await SendRequestAsync<List<EmployeeAbsenceHistory>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeTrainingHistory>> GetEmployeeTrainingHistoryAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_TRAINING_HISTORY");
            return await SendRequestAsync<List<EmployeeTrainingHistory>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeAppraisalHistory>> GetEmployeeAppraisalHistoryAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_APPRAISAL_HISTORY");
            return await SendRequestAsync<List<EmployeeAppraisalHistory>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeBasicSalaryHistory>> GetEmployeeBasicSalaryHistoryAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_BASIC_SALARY_HISTORY");
            return await SendRequestAsync<List<EmployeeBasicSalaryHistory>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Although the method names from here on use Employees, the route still carries only the
        /// one targetEmployeeNumber, and no other filter is sent.
        /// </summary>
        public async Task<List<EmployeeAverageSickDaysDashboardEntry>> GetEmployeesAverageSickDaysAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_AVG_SICK_DAYS");
            return await SendRequestAsync<List<EmployeeAverageSickDaysDashboardEntry>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeesByGenderDashboardEntry>> GetEmployeesByGenderAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // The dashboard code for this aggregate differs from the method name, so keep the
            // literal as written when renaming.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_GENDER_BY_EMPLOYEE");

            return await SendRequestAsync<List<EmployeesByGenderDashboardEntry>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same pattern as the gender dashboard: a single GET by employee number, returning entry
        /// objects for the discipline dashboard.
        /// </summary>
        public async Task<List<EmployeesDisciplineDashboardEntry>> GetEmployeesDisciplineAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Dashboards/DASHBOARD_DISCIPLINE_BY_EMPLOYEE");

            return await SendRequestAsync<List<EmployeesDisciplineDashboardEntry>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
