/*
 * Exposes learning course dashboards, course lists and announcements as static wrappers over
 * CoreHttpService.SendRequest, so the empty instance constructor plays no part in any of the
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

using Melvovan.Shared.Models;

namespace Melvovan.Shared.Services
{
    public class EmployeeLearningDataService
    {
        public EmployeeLearningDataService()
        {
        }

        /// <summary>
        /// Each bare GET here sends the default headers, Accept-Language AR and a fresh t query
        /// value, and a body that fails to parse returns null.
        /// </summary>
        public static async Task<List<ILearningCoursesDashbaordEntry>> GetEmployeeiLearningeCoursesDashboardAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<ILearningCoursesDashbaordEntry>>(Url, HttpMethod.Get);
        }

        /// <summary>
        /// Unlike its neighbours, this call expects a single object rather than a list, so a JSON
        /// array response fails to deserialize and yields null.
        /// </summary>
        public static async Task<ScheduledCoursesDashbaordEntry> GetEmployeeScheduledCoursesDashboardAsync(string Url)
        {
            return await CoreHttpService.SendRequest<ScheduledCoursesDashbaordEntry>(Url, HttpMethod.Get);
        }

        public static async Task<List<HistoryCoursesDashboardEntry>> GetEmployeeHistoryCoursesDashboardAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<HistoryCoursesDashboardEntry>>(Url, HttpMethod.Get);
        }

        public static async Task<List<LearningCourse>> GetEmployeeiLearningCoursesAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<LearningCourse>>(Url, HttpMethod.Get);
        }

        public static async Task<List<LearningCourse>> GetEmployeeScheduledCoursesAsync(string Url, int periodType)
        {
            var parameters = new Dictionary<string, string>();
            // periodType is sent as an invariant-culture integer header; for example, 2 becomes
            // the header periodType: 2.
            parameters.Add("periodType", periodType.ToString(CultureInfo.InvariantCulture));
            return await CoreHttpService.SendRequest<List<LearningCourse>>(Url, HttpMethod.Get, parameters);
        }

        public static async Task<List<LearningCourse>> GetEmployeeHistoryCoursesAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<LearningCourse>>(Url, HttpMethod.Get);
        }

        public static async Task<List<LearningAnnouncement>> GetEmployeeLearningAnnouncementsAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<LearningAnnouncement>>(Url, HttpMethod.Get);
        }
    }
}
