// Stand-in for the app's back end (stubs/Server): the shapes of data.json, the data set the
// server stand-in loads at start. Most records hold the app's own model classes; the few own
// shapes here are mapped to the model classes by ServerState.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Melvovan.Models.Common;
using Melvovan.Models.DashboardManagement;
using Melvovan.Models.HumanResources;
using Melvovan.Models.LearningManagement;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.Models.SelfService;

namespace Melvovan.Server
{
    /// <summary>
    /// The whole data set of data.json.
    /// </summary>
    public class ServerData
    {
        public ClientRecord Client { get; set; }
        public int TokenLifetimeSeconds { get; set; } = 3600;
        public ClientAPIInfo ClientAPIInfo { get; set; }
        public short[] HijriDatesTable { get; set; } = new short[0];
        public List<EmployeeDashboard> Dashboards { get; set; } = new List<EmployeeDashboard>();
        public List<LevelRecord> PerformanceLevels { get; set; } = new List<LevelRecord>();
        public List<StatusRecord> ObjectiveStatuses { get; set; } = new List<StatusRecord>();
        public List<StatusRecord> AppraisalStatuses { get; set; } = new List<StatusRecord>();
        public List<NotificationButton> ActionButtons { get; set; } = new List<NotificationButton>();
        public Dictionary<string, List<ValueRecord>> ListsOfValues { get; set; } = new Dictionary<string, List<ValueRecord>>();
        public List<ServiceRecord> SelfServices { get; set; } = new List<ServiceRecord>();
        public List<EmployeeRecord> Employees { get; set; } = new List<EmployeeRecord>();
        public List<SeedRequest> Requests { get; set; } = new List<SeedRequest>();

        public static ServerData Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(path));
        }
    }

    /// <summary>
    /// The app as a client of the sign-in server.
    /// </summary>
    public class ClientRecord
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public List<string> RedirectUris { get; set; } = new List<string>();
        public List<string> PostLogoutRedirectUris { get; set; } = new List<string>();
    }

    /// <summary>
    /// One employee: the sign-in account, the manager and everything the app shows about them.
    /// </summary>
    public class EmployeeRecord
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public long UserID { get; set; }
        public string ManagerNumber { get; set; }
        public bool IsHijriCalendar { get; set; }
        public string DefaultDateFormat { get; set; } = "dd/MM/yyyy";
        public string AppraisalStatus { get; set; }
        public Employee Profile { get; set; }
        public List<string> Dashboards { get; set; } = new List<string>();
        public List<AccrualRecord> AccrualBalances { get; set; } = new List<AccrualRecord>();
        public List<PaySlipRecord> PaySlips { get; set; } = new List<PaySlipRecord>();
        public List<EmployeeAbsenceHistory> AbsenceHistory { get; set; } = new List<EmployeeAbsenceHistory>();
        public List<EmployeeTrainingHistory> TrainingHistory { get; set; } = new List<EmployeeTrainingHistory>();
        public List<RateRecord> AppraisalHistory { get; set; } = new List<RateRecord>();
        public List<EmployeeBasicSalaryHistory> BasicSalaryHistory { get; set; } = new List<EmployeeBasicSalaryHistory>();
        public List<OutputRecord> ConcurrentOutputs { get; set; } = new List<OutputRecord>();
        public List<ObjectiveViewModel> Objectives { get; set; } = new List<ObjectiveViewModel>();

        [JsonIgnore]
        public string Number => Profile.Number;

        public string FullName(bool arabic)
        {
            return arabic ? Profile.FullNameAR : Profile.FullNameEN;
        }

        public string PositionName(bool arabic)
        {
            return arabic ? Profile.PositionShortNameAR : Profile.PositionShortNameEN;
        }
    }

    public class AccrualRecord
    {
        public string Code { get; set; }
        public string EN { get; set; }
        public string AR { get; set; }
        public float Value { get; set; }
    }

    /// <summary>
    /// A pay slip with its lines; the totals are worked out from the lines.
    /// </summary>
    public class PaySlipRecord
    {
        public long ActionContextID { get; set; }
        public long AssignmentID { get; set; }
        public string ConsolidationSetName { get; set; }
        public string PeriodNameEN { get; set; }
        public string PeriodNameAR { get; set; }
        public DateTime DatePaid { get; set; }
        public List<PaySlipDetails> Details { get; set; } = new List<PaySlipDetails>();
    }

    /// <summary>
    /// The overall rating of one yearly appraisal, by performance level code.
    /// </summary>
    public class RateRecord
    {
        public int Year { get; set; }
        public string Rate { get; set; }
    }

    public class OutputRecord
    {
        public ConcurrentOutput Output { get; set; }
        public string Content { get; set; }
    }

    public class LevelRecord
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
        public string Color { get; set; }
    }

    public class StatusRecord
    {
        public string Code { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
        public string Color { get; set; }
        public bool ManagerFeedbackAllowed { get; set; }
    }

    /// <summary>
    /// One entry of a list of values, in both languages.
    /// </summary>
    public class ValueRecord
    {
        public string Code { get; set; }
        public string EN { get; set; }
        public string AR { get; set; }
        public string Extra { get; set; }

        public ListOfValuesEntry ToEntry(bool arabic)
        {
            return new ListOfValuesEntry() { ListCode = Code, ListDescription = arabic ? AR : EN, ListAdditionalDescription = Extra ?? "" };
        }
    }

    /// <summary>
    /// A self-service, its approval levels and its form fields. Kind LEAVE takes the days from
    /// the leave balance when the request is approved.
    /// </summary>
    public class ServiceRecord
    {
        public EmployeeSelfService Service { get; set; }
        public string Kind { get; set; }
        public int ApprovalLevels { get; set; } = 1;
        public string DetailsTable { get; set; }
        public List<FieldRecord> Fields { get; set; } = new List<FieldRecord>();

        [JsonIgnore]
        public string ID => Service.ServiceID;

        public string Description(bool arabic)
        {
            return arabic ? Service.DescriptionAR : Service.DescriptionEN;
        }
    }

    public class FieldRecord
    {
        public string Code { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
        public InputTypeConstants InputType { get; set; }
        public string ValueFormat { get; set; }
        public string ListOfValues { get; set; }
        public string Default { get; set; }
        public bool Required { get; set; }
        public bool ReadOnly { get; set; }
        public bool AffectsOtherFields { get; set; }
        public bool IsContext { get; set; }

        [JsonIgnore]
        public bool IsSelection => InputType == InputTypeConstants.SelectionShortList || InputType == InputTypeConstants.SelectionListOfValues || InputType == InputTypeConstants.SelectionLongListOfValues;

        public string Name(bool arabic)
        {
            return arabic ? NameAR : NameEN;
        }
    }

    /// <summary>
    /// A request that exists when the server starts: it is submitted again at start, then approved
    /// or rejected as its Status says.
    /// </summary>
    public class SeedRequest
    {
        public long TransactionID { get; set; }
        public string ServiceID { get; set; }
        public string Requester { get; set; }
        public int DaysAgo { get; set; }
        public string Status { get; set; }
        public string Comments { get; set; }
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
        public List<SeedAttachment> Attachments { get; set; } = new List<SeedAttachment>();
    }

    public class SeedAttachment
    {
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ContentType { get; set; }
        public string Content { get; set; }
    }
}
