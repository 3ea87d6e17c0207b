/*
 * Licensed modules numbered 0 to 7 in order; LicenseService casts the summary's integer module
 * keys to these.
 */
namespace Melvovan.Shared
{
    public enum MelvovanModules
    {
        HRSelfServices,
        FinanceNotifications,
        PurchasingNotifications,
        PerformanceManagement,
        LearningManagement,
        Attendance,
        NotificationManagement,
        ConcurrentApplication
    }
}
