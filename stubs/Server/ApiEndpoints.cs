// Stand-in for the app's web API (stubs/Server): Ping and its images, the licence, employees,
// dashboards, push devices and the performance charts. Each answers from data.json as the app's
// model classes; the performance charts and pay slip totals are worked out from the data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Melvovan.Models.Common;
using Melvovan.Models.DashboardManagement;
using Melvovan.Models.HumanResources;
using Melvovan.Models.PerformanceManagement;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.Models.PushNotifications;

namespace Melvovan.Server
{
    /// <summary>
    /// Nearly every employee route first calls InLine, which looks the number up and checks that
    /// the signed-in caller is that employee or above them. InLine returns an error result or null,
    /// so each handler's `??` falls through to the JSON answer only when access is allowed.
    /// MapDashboard builds one such route per dashboard code from a reader over the employee
    /// record. The performance routes filter objectives by an optional appraisalId, fill their
    /// display fields from the status list and profile, then count them per status (or per level
    /// and year for teams), keeping only counts above zero. The team routes work over the caller's
    /// subordinates.
    /// </summary>
    public static class ApiEndpoints
    {
        private static readonly HijriCalendar hijriCalendar = new HijriCalendar();

        public static void Map(WebApplication app)
        {
            #region Ping, images, licence

            app.MapGet("/Ping", (HttpRequest request, ServerState state) =>
            {
                // The app version is a query parameter, though the client sends it as a header.
                if (string.IsNullOrWhiteSpace(Http.Param(request, "appVersion")))
                    return Http.Error(400, "The app version (appVersion) is required.");
                return Http.Json(state.Data.ClientAPIInfo);
            });
            app.MapGet("/Ping/CustomHijriDatesTable", (ServerState state) => Http.Json(state.Data.HijriDatesTable));
            app.MapGet("/img/{name}", (string name) =>
                new[] { "ClientLogo.png", "AppLogo.png", "AbstractImage.png" }.Contains(name, StringComparer.OrdinalIgnoreCase)
                    ? Results.Bytes(Http.PlaceholderPng, "image/png") : Http.Error(404, "There is no such image."));
            // No module is licensed, whatever the data or the date.
            app.MapGet("/License/Modules", () => Results.Content("[]", "application/json"));

            #endregion

            #region Employees

            app.MapGet("/Employee/{emp}", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(employee.Profile);
            });
            // Anyone signed in may see anyone's short profile (the names in a request's history).
            app.MapGet("/Employee/{emp}/ShortProfile", (HttpContext context, ServerState state, string emp) =>
            {
                var employee = state.FindEmployee(emp);
                return employee == null ? NotFound(emp) : Http.Json(ToShortProfile(employee.Profile));
            });
            app.MapGet("/Employee/{emp}/Subordinates", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(state.Subordinates(employee).Select(s => ToSubordinate(s, employee)).ToList());
            });
            // "-1" and unknown numbers get the stock image, as the app expects.
            app.MapGet("/Employee/{emp}/Avatar", () => Results.Bytes(Http.PlaceholderPng, "image/png"));
            app.MapGet("/Employee/{emp}/ConcurrentOutput", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(ServerState.Page(employee.ConcurrentOutputs.Select(o => o.Output).OrderByDescending(o => o.ActualStartDate).ToList(),
                    Http.IntParam(context.Request, "pageNumber", 1), Http.IntParam(context.Request, "pageSize", 999999)));
            });
            app.MapGet("/Employee/{emp}/ConcurrentOutput/{requestID:long}", (HttpContext context, ServerState state, string emp, long requestID) =>
            {
                EmployeeRecord employee;
                var problem = InLine(context, state, emp, out employee);
                if (problem != null)
                    return problem;
                var output = employee.ConcurrentOutputs.FirstOrDefault(o => o.Output.RequestID == requestID);
                if (output == null)
                    return Http.Error(404, string.Format("Output {0} was not found.", requestID));
                return Results.File(System.Text.Encoding.UTF8.GetBytes(output.Content ?? ""), output.Output.ContentType ?? "application/octet-stream", output.Output.FileName);
            });

            #endregion

            #region Dashboards

            app.MapGet("/Employee/{emp}/Dashboards", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(state.Data.Dashboards.Where(d => employee.Dashboards.Contains(d.DashboardCode)).ToList());
            });
            MapDashboard(app, "DASHBOARD_ACCRUAL_BALANCES", (state, employee) => state.Read(() => employee.AccrualBalances
                .Select(a => new EmployeeAccrualBalance() { AccrualDescriptionEN = a.EN, AccrualDescriptionAR = a.AR, AccrualValue = a.Value }).ToList()));
            MapDashboard(app, "DASHBOARD_PAY_SLIPS", (state, employee) => employee.PaySlips.Select(p => ToPaySlip(p, employee)).ToList());
            MapDashboard(app, "DASHBOARD_ABSENCE_HISTORY", (state, employee) => state.Read(() => employee.AbsenceHistory.ToList()));
            MapDashboard(app, "DASHBOARD_TRAINING_HISTORY", (state, employee) => employee.TrainingHistory);
            MapDashboard(app, "DASHBOARD_APPRAISAL_HISTORY", (state, employee) => employee.AppraisalHistory.Select(r => ToAppraisalHistory(state, r)).ToList());
            MapDashboard(app, "DASHBOARD_BASIC_SALARY_HISTORY", (state, employee) => ToBasicSalaryHistory(employee));
            app.MapGet("/Employee/{emp}/Dashboards/DASHBOARD_PAY_SLIPS/{id}", (HttpContext context, ServerState state, string emp, string id) =>
            {
                EmployeeRecord employee;
                var problem = InLine(context, state, emp, out employee);
                if (problem != null)
                    return problem;
                var paySlip = employee.PaySlips.FirstOrDefault(p => string.Format(CultureInfo.InvariantCulture, "{0}-{1}", p.ActionContextID, p.AssignmentID) == id);
                return paySlip == null ? Http.Error(404, string.Format("Pay slip {0} was not found.", id)) : Http.Json(paySlip.Details);
            });

            #endregion

            #region Push notifications

            app.MapPost("/Employee/{emp}/PushNotifications/Enroll", (HttpContext context, ServerState state, string emp) => PushDevice(context, state, emp, true));
            app.MapPost("/Employee/{emp}/PushNotifications/UnEnroll", (HttpContext context, ServerState state, string emp) => PushDevice(context, state, emp, false));

            #endregion

            #region Performance management

            const string performance = "/Employee/{emp}/PerformanceManagement";
            app.MapGet(performance + "/Objectives", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(Objectives(state, employee, AppraisalID(context.Request)));
            });
            app.MapGet(performance + "/Objectives/StatusChart", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(ObjectivesChart(state, Objectives(state, employee, AppraisalID(context.Request))));
            });
            app.MapGet(performance + "/Objectives/MyTeam", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(state.Subordinates(employee).SelectMany(s => Objectives(state, s, null)).GroupBy(o => o.Name)
                    .Select(g => new ObjectiveGroupViewModel() { ObjectiveName = g.Key, ObjectiveUomCode = g.First().UOMCode, Legend = ObjectivesChart(state, g.ToList()).Legend, Objectives = g.ToList() }).ToList());
            });
            app.MapGet(performance + "/Objectives/MyTeamStatusChart", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(ObjectivesChart(state, state.Subordinates(employee).SelectMany(s => Objectives(state, s, AppraisalID(context.Request))).ToList()));
            });
            app.MapGet(performance + "/Appraisals/HistoryChart", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(AppraisalHistoryChart(state, employee));
            });
            app.MapGet(performance + "/Appraisals/TeamHistoryChart", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(TeamHistoryChart(state, state.Subordinates(employee)));
            });
            app.MapGet(performance + "/Appraisals/TeamStatusChart", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(TeamStatusChart(state, state.Subordinates(employee)));
            });

            #endregion
        }

        #region Helpers

        /// <summary>
        /// Null when the caller may see the employee's own data (they are the employee or their
        /// manager, at any level); else the error to answer.
        /// </summary>
        public static IResult InLine(HttpContext context, ServerState state, string number, out EmployeeRecord employee)
        {
            employee = state.FindEmployee(number);
            if (employee == null)
                return NotFound(number);
            if (!state.IsInLine(Http.Caller(context), employee))
                return Http.Error(403, string.Format("You may not see the data of employee {0}.", number));
            return null;
        }

        public static IResult NotFound(string number)
        {
            return Http.Error(404, string.Format("Employee {0} was not found.", number));
        }

        private static void MapDashboard(WebApplication app, string code, Func<ServerState, EmployeeRecord, object> read)
        {
            app.MapGet("/Employee/{emp}/Dashboards/" + code, (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return InLine(context, state, emp, out employee) ?? Http.Json(read(state, employee));
            });
        }

        private static long? AppraisalID(HttpRequest request)
        {
            long id;
            return long.TryParse(Http.Param(request, "appraisalId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) ? id : (long?)null;
        }

        private static async Task<IResult> PushDevice(HttpContext context, ServerState state, string emp, bool enroll)
        {
            var caller = Http.Caller(context);
            if (!string.Equals(caller.Number, emp, StringComparison.OrdinalIgnoreCase))
                return Http.Error(403, "A device can only be enrolled for the signed-in employee.");
            var device = await Http.ReadBody<PushNotificationDevice>(context.Request);
            if (device == null || string.IsNullOrWhiteSpace(device.DeviceID))
                return Http.Error(400, "The device ID is required.");
            if (enroll && string.IsNullOrWhiteSpace(device.RegistrationToken))
                return Http.Error(400, "The registration token is required.");

            if (enroll)
                state.Enroll(caller, device);
            else
                state.UnEnroll(caller, device);
            return Results.Content("{}", "application/json");
        }

        #endregion

        #region Employees and dashboards

        private static EmployeeShortProfile ToShortProfile(Employee profile)
        {
            return new EmployeeShortProfile()
            {
                Number = profile.Number,
                PersonID = profile.PersonID,
                FirstNameEN = profile.FirstNameEN,
                FatherNameEN = profile.FatherNameEN,
                GrandFatherNameEN = profile.GrandFatherNameEN,
                FamilyNameEN = profile.FamilyNameEN,
                FirstNameAR = profile.FirstNameAR,
                FatherNameAR = profile.FatherNameAR,
                GrandFatherNameAR = profile.GrandFatherNameAR,
                FamilyNameAR = profile.FamilyNameAR,
                FullNameEN = profile.FullNameEN,
                FullNameAR = profile.FullNameAR,
                TitleEN = profile.TitleEN,
                TitleAR = profile.TitleAR,
                RankNameEN = profile.RankNameEN,
                RankNameAR = profile.RankNameAR,
                FirstHireDate = profile.FirstHireDate,
                CurrentHireDate = profile.CurrentHireDate,
                PositionShortNameEN = profile.PositionShortNameEN,
                PositionShortNameAR = profile.PositionShortNameAR,
                Mobile = profile.Mobile,
                Phone = profile.Phone,
                ExtensionNumber = profile.ExtensionNumber,
                OfficeNumber = profile.OfficeNumber,
                Email = profile.Email
            };
        }

        private static Subordinate ToSubordinate(EmployeeRecord subordinate, EmployeeRecord manager)
        {
            var profile = subordinate.Profile;
            return new Subordinate()
            {
                EmployeeNumber = profile.Number,
                FullNameEN = profile.FullNameEN,
                FullNameAR = profile.FullNameAR,
                JobNameEN = profile.JobNameEN,
                JobNameAR = profile.JobNameAR,
                JobOrganizationNameEN = profile.JobOrganizationNameEN,
                JobOrganizationNameAR = profile.JobOrganizationNameAR,
                Mobile = profile.Mobile,
                Phone = profile.Phone,
                ExtensionNumber = profile.ExtensionNumber,
                OfficeNumber = profile.OfficeNumber,
                Email = profile.Email,
                ManagerNumber = manager.Number,
                ManagerNameEN = manager.Profile.FullNameEN,
                ManagerNameAR = manager.Profile.FullNameAR,
                ManagerJobNameEN = manager.Profile.JobNameEN,
                ManagerJobNameAR = manager.Profile.JobNameAR,
                ManagerJobOrganizationNameEN = manager.Profile.JobOrganizationNameEN,
                ManagerJobOrganizationNameAR = manager.Profile.JobOrganizationNameAR,
                PositionShortNameEN = profile.PositionShortNameEN,
                PositionShortNameAR = profile.PositionShortNameAR,
                NativeManagerFlag = NativeManagerFlags.NativeManager,
                IsVacantPosition = false
            };
        }

        /// <summary>
        /// The totals come from the lines: earnings, deductions, and the basic salary line as the
        /// monthly salary.
        /// </summary>
        private static PaySlip ToPaySlip(PaySlipRecord paySlip, EmployeeRecord employee)
        {
            var earnings = paySlip.Details.Where(d => string.Equals(d.ClassificationName, "Earnings", StringComparison.OrdinalIgnoreCase)).ToList();
            return new PaySlip()
            {
                ActionContextID = paySlip.ActionContextID,
                AssignmentID = paySlip.AssignmentID,
                ConsolidationSetName = paySlip.ConsolidationSetName,
                EmployeeNumber = employee.Number,
                FullName = employee.Profile.FullNameEN,
                PeriodNameEN = paySlip.PeriodNameEN,
                PeriodNameAR = paySlip.PeriodNameAR,
                TotalEarnings = earnings.Sum(d => d.Value),
                TotalDeduction = paySlip.Details.Where(d => string.Equals(d.ClassificationName, "Deductions", StringComparison.OrdinalIgnoreCase)).Sum(d => d.Value),
                MonthlySalary = (earnings.FirstOrDefault(d => string.Equals(d.ElementNameEN, "Basic salary", StringComparison.OrdinalIgnoreCase)) ?? earnings.FirstOrDefault())?.Value ?? 0,
                DatePaid = paySlip.DatePaid
            };
        }

        private static EmployeeAppraisalHistory ToAppraisalHistory(ServerState state, RateRecord rate)
        {
            var level = state.Data.PerformanceLevels.FirstOrDefault(l => l.Code == rate.Rate);
            return new EmployeeAppraisalHistory()
            {
                AppraisalStartDate = new DateTime(rate.Year, 1, 1),
                AppraisalEndDate = new DateTime(rate.Year, 12, 31),
                TypeEN = "Annual appraisal",
                TypeAR = "التقييم السنوي",
                StatusDescriptionEN = "Completed",
                StatusDescriptionAR = "مكتمل",
                AppraisalRate = rate.Rate,
                AppraisalRateDescriptionEN = level?.NameEN,
                AppraisalRateDescriptionAR = level?.NameAR
            };
        }

        /// <summary>
        /// Each period's Delta is its change from the period before, in percent.
        /// </summary>
        private static List<EmployeeBasicSalaryHistory> ToBasicSalaryHistory(EmployeeRecord employee)
        {
            var periods = employee.BasicSalaryHistory.OrderBy(s => s.StartDate).ToList();
            return periods.Select((s, i) => new EmployeeBasicSalaryHistory()
            {
                StartDate = s.StartDate,
                EndDate = s.EndDate,
                Amount = s.Amount,
                Delta = i == 0 || periods[i - 1].Amount == 0 ? 0 : (float)Math.Round((s.Amount - periods[i - 1].Amount) * 100.0 / periods[i - 1].Amount, 2)
            }).ToList();
        }

        #endregion

        #region Performance management

        /// <summary>
        /// The employee's objectives, completed from the status list and the profile.
        /// </summary>
        private static List<ObjectiveViewModel> Objectives(ServerState state, EmployeeRecord employee, long? appraisalID)
        {
            return employee.Objectives.Where(o => !appraisalID.HasValue || o.AppraisalID == appraisalID.Value).Select(o =>
            {
                var status = state.Data.ObjectiveStatuses.FirstOrDefault(s => s.Code == o.StatusFlagCode);
                o.StatusFlagEN = status?.NameEN;
                o.StatusFlagAR = status?.NameAR;
                o.StatusColor = status?.Color ?? "#9E9E9E";
                o.UOMDescriptionEN = o.UOMCode == "PER" ? "Percentage" : "Number";
                o.UOMDescriptionAR = o.UOMCode == "PER" ? "نسبة مئوية" : "رقم";
                o.UOMSymbolEN = o.UOMCode == "PER" ? "%" : "";
                o.UOMSymbolAR = o.UOMSymbolEN;
                o.MeasurementStyleCode = "QUANTITATIVE";
                o.MeasurementStyleDescriptionEN = "Quantitative";
                o.MeasurementStyleDescriptionAR = "كمي";
                o.EffectiveDate = o.StartDate;
                o.ObjectiveVersion = 1;
                o.EmployeeID = employee.Profile.PersonID;
                o.Employee = new EmployeeViewModel()
                {
                    Number = employee.Number,
                    FullNameEN = employee.Profile.FullNameEN,
                    FullNameAR = employee.Profile.FullNameAR,
                    PositionShortNameEN = employee.Profile.PositionShortNameEN,
                    PositionShortNameAR = employee.Profile.PositionShortNameAR
                };
                o.TrackEmployeeAllowed = true;
                o.TrackManagerAllowed = true;
                return o;
            }).ToList();
        }

        private static StatusChartViewModel<ObjectiveStatusViewModel> ObjectivesChart(ServerState state, List<ObjectiveViewModel> objectives)
        {
            var dataset = state.Data.ObjectiveStatuses.Select(s => new ObjectiveStatusViewModel()
            {
                StatusFlagCode = s.Code,
                StatusFlagEN = s.NameEN,
                StatusFlagAR = s.NameAR,
                StatusColor = s.Color,
                StatusFlagCount = objectives.Count(o => o.StatusFlagCode == s.Code)
            }).Where(s => s.StatusFlagCount > 0).ToList();
            return new StatusChartViewModel<ObjectiveStatusViewModel>()
            {
                Legend = dataset.Select(s => new LegendViewModel() { Code = s.StatusFlagCode, NameEn = s.StatusFlagEN, NameAr = s.StatusFlagAR, Count = s.StatusFlagCount, Color = s.StatusColor }).ToList(),
                Dataset = dataset
            };
        }

        private static AppraisalHistoryChartViewModel AppraisalHistoryChart(ServerState state, EmployeeRecord employee)
        {
            var levels = state.Data.PerformanceLevels;
            return new AppraisalHistoryChartViewModel()
            {
                PerformanceLookup = levels.Select((l, i) => new Lookup() { LookupCode = l.Code, LookupDescriptionEN = l.NameEN, LookupDescriptionAR = l.NameAR, StarRateOrder = i + 1, LookupValue = l.ID }).ToList(),
                AppraisalDataset = employee.AppraisalHistory.OrderBy(r => r.Year).Select(r =>
                {
                    var index = levels.FindIndex(l => l.Code == r.Rate);
                    return new AppraisalHistoryViewModel()
                    {
                        AppraisalID = employee.Profile.PersonID * 10000L + r.Year,
                        OverallPerformanceLevelID = index >= 0 ? levels[index].ID : 0,
                        AppraisalYear = r.Year,
                        AppraisalYearHijri = HijriYear(r.Year),
                        StarRateOrder = index + 1
                    };
                }).ToList()
            };
        }

        /// <summary>
        /// One dataset per performance level the team was rated at, with the count for every year
        /// any member was rated (zero when none was).
        /// </summary>
        private static AppraisalTeamHistoryChartViewModel TeamHistoryChart(ServerState state, List<EmployeeRecord> team)
        {
            var rates = team.SelectMany(e => e.AppraisalHistory).ToList();
            var years = rates.Select(r => r.Year).Distinct().OrderBy(y => y).ToList();
            var levels = state.Data.PerformanceLevels.Select((l, i) => new { Level = l, Order = i + 1 }).Where(l => rates.Any(r => r.Rate == l.Level.Code)).ToList();
            return new AppraisalTeamHistoryChartViewModel()
            {
                Legend = levels.Select(l => new LegendViewModel() { Code = l.Level.Code, NameEn = l.Level.NameEN, NameAr = l.Level.NameAR, Color = l.Level.Color, Count = rates.Count(r => r.Rate == l.Level.Code) }).ToList(),
                AppraisalTeamDataset = levels.Select(l => new AppraisalTeamHistoryDatasetViewModel()
                {
                    OverallPerformanceLevelID = l.Level.ID,
                    OverallPerformanceLevelDescriptionEN = l.Level.NameEN,
                    OverallPerformanceLevelDescriptionAR = l.Level.NameAR,
                    StarRateOrder = l.Order,
                    Color = l.Level.Color,
                    AppraisalTeamHistory = years.Select(y => new AppraisalTeamHistoryViewModel()
                    {
                        AppraisalYear = y,
                        AppraisalYearHijri = HijriYear(y),
                        OverallPerformanceLevelCount = rates.Count(r => r.Year == y && r.Rate == l.Level.Code)
                    }).ToList()
                }).ToList()
            };
        }

        private static StatusChartViewModel<AppraisalStatusViewModel> TeamStatusChart(ServerState state, List<EmployeeRecord> team)
        {
            var dataset = state.Data.AppraisalStatuses.Select(s => new AppraisalStatusViewModel()
            {
                StatusCode = s.Code,
                StatusDescriptionEN = s.NameEN,
                StatusDescriptionAR = s.NameAR,
                StatusColor = s.Color,
                ManagerFeedbackAllowed = s.ManagerFeedbackAllowed,
                StatusCount = team.Count(e => e.AppraisalStatus == s.Code)
            }).Where(s => s.StatusCount > 0).ToList();
            return new StatusChartViewModel<AppraisalStatusViewModel>()
            {
                Legend = dataset.Select(s => new LegendViewModel() { Code = s.StatusCode, NameEn = s.StatusDescriptionEN, NameAr = s.StatusDescriptionAR, Count = s.StatusCount, Color = s.StatusColor }).ToList(),
                Dataset = dataset
            };
        }

        private static int HijriYear(int year)
        {
            return hijriCalendar.GetYear(new DateTime(year, 7, 1));
        }

        #endregion
    }
}
