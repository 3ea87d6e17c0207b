/*
 * Twenty-three notification kinds numbered 0 to 22 in declared order; UnKnown is 0, so it is also
 * the default value.
 */
namespace Melvovan.Models.Common
{
    public enum WorkItemNotificationType
    {
        UnKnown, // 0
        WorkItemForYourInfo, // 1
        WorkItemForYourAction, // 2
        WorkItemReturnForCorrection, // 3
        WorkItemMoreInfo, // 4
        GeneralPublicAnouncements, //5
        /// <summary>
        /// Members from here on carry no inline number; GeneralSilentNotifications is 6 and the
        /// list ends with MoreInfoResponse at 22.
        /// </summary>
        GeneralSilentNotifications,
        GeneralOtherNotificaions,
        Error,
        TaskAssigned,
        TaskUpdated,
        TaskEscalation,
        TaskDue,
        HighPriorityWorkItems,
        OldWorkItem,
        WorkItemSummaryNotification,
        Approval,
        Calculation,
        Entry,
        ScheduleEntry,
        MedicalQuestionnaire,
        MoreInfoRequest,
        MoreInfoResponse
    }
}
