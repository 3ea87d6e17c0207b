/*
 * Declares property-only classes that carry records: employee profiles, training and course rows,
 * workflow notifications with their history and action buttons, objectives, pay slips, pending
 * requests and login data. Apart from StringResult's two constructors there is no behaviour,
 * validation or computed value, so every rule about content lives in whatever code fills and reads
 * these objects. Larger shapes are built by composition: NotificationInfo nests a head, history
 * rows, request fields, detail rows and buttons, and RequestRow and EmployeeTransaction reuse
 * RequestField lists. Collections start as null except PendingRequest.apiLinks, and unset DateTime
 * or numeric properties hold DateTime.MinValue or 0, so readers must tell those defaults apart
 * from real values.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    /// <summary>
    /// The full-name properties are stored beside the separate name parts and are not derived from
    /// them, so setting a first or family name leaves EMPLOYEE_FULL_NAME_AR and
    /// EMPLOYEE_FULL_NAME_EN unchanged.
    /// </summary>
    public class EmployeeShortProfile
    {
        /// <summary>
        /// The employee number is a string while PERSON_ID is a long, and nothing here checks that
        /// the two identifiers agree.
        /// </summary>
        public string EMPLOYEE_NO { get; set; }
        public long PERSON_ID { get; set; }
        public string TITLE_DESC_EN { get; set; }
        public string TITLE_DESC_AR { get; set; }
        public string EMPLOYEE_FIRST_NAME_AR { get; set; }
        public string EMPLOYEE_FATHER_NAME_AR { get; set; }
        public string EMPLOYEE_GRAND_NAME_AR { get; set; }
        public string EMPLOYEE_FAMILY_NAME_AR { get; set; }
        public string ENGLISH_FIRST_NAME_EN { get; set; }
        public string ENGLISH_FATHER_NAME_EN { get; set; }
        public string ENGLISH_GRAND_NAME_EN { get; set; }
        public string ENGLISH_FAMILY_NAME_EN { get; set; }
        public string EMPLOYEE_FULL_NAME_AR { get; set; }
        public string EMPLOYEE_FULL_NAME_EN { get; set; }
        public string RANK_NAME_AR { get; set; }
        public string RANK_NAME_EN { get; set; }
        /// <summary>
        /// Each hire date comes as a string (_H) and a DateTime (_G); neither is converted from the
        /// other, so they only match if the filler sets both.
        /// </summary>
        public string FIRST_HIRE_DATE_H { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset hire date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime FIRST_HIRE_DATE_G { get; set; }
        public string CURRENT_HIRE_DATE_H { get; set; }
        public DateTime CURRENT_HIRE_DATE_G { get; set; }
        public string POS_SHORT_NAME_AR { get; set; }
        public string POS_SHORT_NAME_EN { get; set; }
        public string MOBILE { get; set; }
        public string PHONE { get; set; }
        public string EXTENSION_NO { get; set; }
        public string OFFICE_NO { get; set; }
        public string EMAIL { get; set; }
    }
    /// <summary>
    /// Carries the same class, date, duration, status, centre and city fields as LearningCourse,
    /// but no inheritance links them, so a field added to one does not appear in the other.
    /// </summary>
    public class EmployeeTrainingHistory
    {
        public string CLASS_NAME_AR { get; set; }
        public string CLASS_NAME_US { get; set; }
        public DateTime CLASS_START_DATE { get; set; }
        public string CLASS_START_DATE_H { get; set; }
        public DateTime CLASS_END_DATE { get; set; }
        public string CLASS_END_DATE_H { get; set; }
        /// <summary>
        /// DURATION is a bare count whose unit exists only as DURATION_UNITS text, so a value of 3
        /// means nothing until paired with that text.
        /// </summary>
        public long DURATION { get; set; }
        public string DURATION_UNITS_AR { get; set; }
        public string DURATION_UNITS_US { get; set; }
        public string STATUS_AR { get; set; }
        public string STATUS_US { get; set; }
        public long TRAINING_CENTER_ID { get; set; }
        public string TRAINING_CENTER_AR { get; set; }
        public string TRAINING_CENTER_US { get; set; }
        public string CITY_AR { get; set; }
        public string CITY_US { get; set; }
    }
    /// <summary>
    /// Bundles a page code with its request fields and links; Fields and apiLinks stay null until
    /// assigned.
    /// </summary>
    public class EmployeeTransaction
    {
        public string PAGE_CODE { get; set; }
        public List<RequestField> Fields { get; set; }
        public long PERSON_ID { get; set; }
        public long TRANSACTION_ID { get; set; }
        /// <summary>
        /// ATTACHMENT_FLAG is a plain bool; no attachment list travels with this class.
        /// </summary>
        public bool ATTACHMENT_FLAG { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// Wraps a single string like StringResult, but has only the implicit parameterless
    /// constructor.
    /// </summary>
    public class GenericResult
    {
        public string Result { get; set; }
    }
    /// <summary>
    /// One count per status; EVENT_TYPE lets the same status appear once per event type, for
    /// example two rows with equal STATUS_US but different EVENT_TYPE.
    /// </summary>
    public class HistoryCoursesDashboardEntry
    {
        public string EVENT_TYPE { get; set; }
        public string STATUS_AR { get; set; }
        public string STATUS_US { get; set; }
        /// <summary>
        /// Counts here are int, unlike ObjectiveStatus, which uses float.
        /// </summary>
        public int STATUS_CNT { get; set; }
    }
    /// <summary>
    /// Same shape as HistoryCoursesDashboardEntry without EVENT_TYPE, so its counts cannot be split
    /// by event type.
    /// </summary>
    public class ILearningCoursesDashbaordEntry
    {
        public string STATUS_AR { get; set; }
        public string STATUS_US { get; set; }
        public int STATUS_CNT { get; set; }
    }
    public class LearningAnnouncement
    {
        public long ANNOUNCEMENT_ID { get; set; }
        public string ANNOUNCEMENT_TITLE_AR { get; set; }
        public string ANNOUNCEMENT_TITLE_US { get; set; }
        public string ANNOUNCEMENT_BODY_AR { get; set; }
        public string ANNOUNCEMENT_BODY_US { get; set; }
    }
    /// <summary>
    /// Extends the EmployeeTrainingHistory field set with BOOKING_ID, EVENT_TYPE and course names.
    /// </summary>
    public class LearningCourse
    {
        public long BOOKING_ID { get; set; }
        public string EVENT_TYPE { get; set; }
        public string COURSE_NAME_AR { get; set; }
        public string COURSE_NAME_US { get; set; }
        public string CLASS_NAME_AR { get; set; }
        public string CLASS_NAME_US { get; set; }
        public DateTime CLASS_START_DATE { get; set; }
        public string CLASS_START_DATE_H { get; set; }
        public DateTime CLASS_END_DATE { get; set; }
        public string CLASS_END_DATE_H { get; set; }
        public long DURATION { get; set; }
        public string DURATION_UNITS_AR { get; set; }
        public string DURATION_UNITS_US { get; set; }
        public string STATUS_AR { get; set; }
        public string STATUS_US { get; set; }
        public long TRAINING_CENTER_ID { get; set; }
        public string TRAINING_CENTER_AR { get; set; }
        public string TRAINING_CENTER_US { get; set; }
        public string CITY_AR { get; set; }
        public string CITY_US { get; set; }
    }
    /// <summary>
    /// Serves as RequestField.FieldValue, pairing a code with one or two descriptions.
    /// </summary>
    public class ListOfValuesEntry
    {
        public string LIST_CODE { get; set; }
        public string LIST_DESC { get; set; }
        public string LIST_ADDITIONAL_DESC { get; set; }
    }
    /// <summary>
    /// LoginInfo carries the token, links and calendar settings together; every list is null until
    /// set.
    /// </summary>
    public class LoginInfo
    {
        public string UserName { get; set; }
        public string EmployeeNumber { get; set; }
        public string Token { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
        /// <summary>
        /// IsHijriCalendar and DefaultDateFormat are only carried; nothing here applies them to the
        /// paired date strings elsewhere in this file.
        /// </summary>
        public bool IsHijriCalendar { get; set; }
        public string DefaultDateFormat { get; set; }
        public string PushNotificationsSenderID { get; set; }
        public List<SecondLevelAuthentication> SecondLevelAuthOptions { get; set; }
    }
    public class Lookup
    {
        public string Lookup_Code { get; set; }
        public string Lookup_Meaning_AR { get; set; }
        public string Lookup_Meaning_EN { get; set; }
    }
    /// <summary>
    /// NOTIFICATION_BUTTON flags are independent bools; nothing here prevents, for example,
    /// NEW_RESPONDER and SUBMIT_AGAIN both being true.
    /// </summary>
    public class NotificationButton
    {
        /// <summary>
        /// SEQ is stored but nothing here sorts buttons by it, so list order is whatever the filler
        /// produced.
        /// </summary>
        public int SEQ { get; set; }
        public string ACTION { get; set; }
        public string AR_LABEL { get; set; }
        public string US_LABEL { get; set; }
        public string AVAILABILITY { get; set; }
        public string ICON_CODE { get; set; }
        public string ICON_COLOR { get; set; }
        public bool MASS_AVAILABILITY { get; set; }
        public bool NEW_RESPONDER { get; set; }
        public bool SUBMIT_AGAIN { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// Holds the header of one notification, with both Gregorian-style DateTime and string date
    /// forms that are not kept in step.
    /// </summary>
    public class NotificationHead
    {
        public long NOTIFICATION_ID { get; set; }
        public string TARGET_EMP_NO { get; set; }
        public string RECIPIENT_ROLE { get; set; }
        public DateTime BEGIN_DATE_G { get; set; }
        public DateTime DUE_DATE_G { get; set; }
        public string BEGIN_DATE_H { get; set; }
        public string DUE_DATE_H { get; set; }
        public string SUBJECT { get; set; }
        public long PRIORITY { get; set; }
        public string STATUS { get; set; }
        public DateTime END_DATE_F { get; set; }
        public string USER_COMMENT { get; set; }
        public string LAST_APPROVER_COMMENT { get; set; }
        public string FORWARD_FROM_DISPLAY_NAME { get; set; }
        public string FORWARD_TO_DISPLAY_NAME { get; set; }
        public string MORE_INFO_ROLE { get; set; }
        public string FROM_USER { get; set; }
        public string FROM_ROLE { get; set; }
        public string FROM_USER_EMP_NO { get; set; }
        public string TO_USER { get; set; }
        public string TO_USER_EMP_NO { get; set; }
        public string ACCESS_KEY { get; set; }
        public string LANGUAGE { get; set; }
        public string RESPONDER { get; set; }
        public string DISPLAY_NAME { get; set; }
        public string MESSAGE_TYPE { get; set; }
        /// <summary>
        /// TargetEmployee is a separate object from TARGET_EMP_NO and TARGET_PERSON_ID; assigning
        /// one does not update the others, and it is null until set.
        /// </summary>
        public Employee TargetEmployee { get; set; }
        public long TARGET_PERSON_ID { get; set; }
        public long REQUESTER_PERSON_ID { get; set; }
        public string REQUESTER_USER_NAME { get; set; }
        public string NOTIFICATION_TYPE { get; set; }
        /// <summary>
        /// TRANSACTION_ID is a long, so an absent transaction reads as 0.
        /// </summary>
        public long TRANSACTION_ID { get; set; }
        public string ERROR_MESSAGE_TEXT { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// One history step of a notification; H_NOTIFICATION_ID links it back to
    /// NotificationHead.NOTIFICATION_ID, but nothing enforces that match.
    /// </summary>
    public class NotificationHistory
    {
        /// <summary>
        /// H_SEQUENCE is stored only; NotificationInfo.History keeps list order, not sequence
        /// order.
        /// </summary>
        public long H_SEQUENCE { get; set; }
        public long H_NOTIFICATION_ID { get; set; }
        public string H_FROM_USER { get; set; }
        public string H_FROM_ROLE { get; set; }
        public string H_FROM_USER_EMP_NO { get; set; }
        public string H_TO_USER { get; set; }
        public string H_TO_ROLE { get; set; }
        public string H_TO_USER_EMP_NO { get; set; }
        public string H_ACTION { get; set; }
        public string H_COMMENT { get; set; }
        public DateTime ACTION_DATE_G { get; set; }
        public string ACTION_DATE_H { get; set; }

        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// Aggregates everything shown for one notification: Head, History, Fields, DetailsTable rows,
    /// ActionButtons, MoreInfo and Attachments, each null until assigned.
    /// </summary>
    public class NotificationInfo
    {
        public NotificationHead Head { get; set; }
        public List<NotificationHistory> History { get; set; }
        public List<RequestField> Fields { get; set; }
        /// <summary>
        /// Each RequestRow holds its own RequestField list, so the table is a list of field lists
        /// and rows may differ in length.
        /// </summary>
        public List<RequestRow> DetailsTable { get; set; }
        public List<NotificationButton> ActionButtons { get; set; }
        public List<NotificationMoreInfo> MoreInfo { get; set; }
        public List<Attachment> Attachments { get; set; }
        public string PageCode { get; set; }
        public string PageName { get; set; }
        public string DetailsPageCode { get; set; }
    }
    public class NotificationMoreInfo
    {
        public string MOREINFO_QUESTION { get; set; }
    }
    /// <summary>
    /// ObjectiveDetails carries an objective with its measures, dates and codes, plus an optional
    /// nested profile and links.
    /// </summary>
    public class ObjectiveDetails
    {
        public long OBJECTIVE_ID { get; set; }
        public string NAME { get; set; }
        public DateTime TARGET_DATE { get; set; }
        public string TARGET_DATE_H { get; set; }
        public DateTime START_DATE { get; set; }
        public string START_DATE_H { get; set; }
        public DateTime NEXT_REVIEW_DATE { get; set; }
        public string NEXT_REVIEW_DATE_H { get; set; }
        public string GROUP_CODE { get; set; }
        public string GROUP_CODE_AR { get; set; }
        public string GROUP_CODE_US { get; set; }
        public string PRIORITY_CODE { get; set; }
        public string PRIORITY_CODE_AR { get; set; }
        public string PRIORITY_CODE_US { get; set; }
        /// <summary>
        /// Percentages and values are float, which keeps about seven significant digits.
        /// </summary>
        public float WEIGHTING_PERCENT { get; set; }
        public float COMPLETE_PERCENT { get; set; }
        public string MEASUREMENT_STYLE_CODE { get; set; }
        public string MEASUREMENT_STYLE_CODE_AR { get; set; }
        public string MEASUREMENT_STYLE_CODE_US { get; set; }
        public string UOM_CODE { get; set; }
        public string UOM_CODE_AR { get; set; }
        public string UOM_CODE_US { get; set; }
        public string MEASURE_TYPE_CODE { get; set; }
        public string MEASURE_TYPE_CODE_AR { get; set; }
        public string MEASURE_TYPE_CODE_US { get; set; }
        public string MEASURE_COMMENTS { get; set; }
        public string MEASURE_NAME { get; set; }
        public float TARGET_VALUE { get; set; }
        public float ACTUAL_VALUE { get; set; }
        public long OWNING_PERSON_ID { get; set; }
        public DateTime ACHIEVEMENT_DATE { get; set; }
        public string ACHIEVEMENT_DATE_H { get; set; }
        public long APPRAISAL_ID { get; set; }
        public string SUCCESS_CRITERIA { get; set; }
        public string COMMENTS { get; set; }
        public string DETAIL { get; set; }
        public long BUSINESS_GROUP_ID { get; set; }
        public long OBJECT_VERSION_NUMBER { get; set; }
        public string SHARING_ACCESS_CODE { get; set; }
        public string APPRAISE_FLAG { get; set; }
        public string STATUS_FLAG_AR { get; set; }
        public string STATUS_FLAG_US { get; set; }
        public DateTime EFFECTIVE_DATE { get; set; }
        public long VALIDATE { get; set; }
        public long SCORECARD { get; set; }
        public long COPIED_FROM_LIBRARY_ID { get; set; }
        public long COPIED_FROM_OBJECTIVE_ID { get; set; }
        public long ALIGNED_WITH_OBJECTIVE_ID { get; set; }

        /// <summary>
        /// emp is null until assigned; it is not loaded from OWNING_PERSON_ID here.
        /// </summary>
        public EmployeeShortProfile emp { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// STATUS_FLAG_CNT is a float, so a count such as 5 is stored as 5.0 and compared as a floating
    /// value.
    /// </summary>
    public class ObjectiveStatus
    {
        public string STATUS_FLAG_US { get; set; }
        public string STATUS_FLAG_AR { get; set; }
        public float STATUS_FLAG_CNT { get; set; }
    }
    /// <summary>
    /// Shares most fields with ObjectiveDetails without inheritance, lacks the effective date, copy
    /// and alignment ids, emp and apiLinks, and adds STATUS_PERCENT_FLAG and an action date pair.
    /// </summary>
    public class ObjectiveTrackDetails
    {
        public long OBJECTIVE_ID { get; set; }
        public string NAME { get; set; }
        public DateTime TARGET_DATE { get; set; }
        public string TARGET_DATE_H { get; set; }
        public DateTime START_DATE { get; set; }
        public string START_DATE_H { get; set; }
        public DateTime NEXT_REVIEW_DATE { get; set; }
        public string NEXT_REVIEW_DATE_H { get; set; }
        public string GROUP_CODE { get; set; }
        public string GROUP_CODE_AR { get; set; }
        public string GROUP_CODE_US { get; set; }
        public string PRIORITY_CODE { get; set; }
        public string PRIORITY_CODE_AR { get; set; }
        public string PRIORITY_CODE_US { get; set; }
        public float WEIGHTING_PERCENT { get; set; }
        public float COMPLETE_PERCENT { get; set; }
        public string MEASUREMENT_STYLE_CODE { get; set; }
        public string MEASUREMENT_STYLE_CODE_AR { get; set; }
        public string MEASUREMENT_STYLE_CODE_US { get; set; }
        public string UOM_CODE { get; set; }
        public string UOM_CODE_AR { get; set; }
        public string UOM_CODE_US { get; set; }
        public string MEASURE_TYPE_CODE { get; set; }
        public string MEASURE_TYPE_CODE_AR { get; set; }
        public string MEASURE_TYPE_CODE_US { get; set; }
        public string MEASURE_COMMENTS { get; set; }
        public string MEASURE_NAME { get; set; }
        public float TARGET_VALUE { get; set; }
        public float ACTUAL_VALUE { get; set; }
        public long OWNING_PERSON_ID { get; set; }
        public DateTime ACHIEVEMENT_DATE { get; set; }
        public string ACHIEVEMENT_DATE_H { get; set; }
        public long APPRAISAL_ID { get; set; }
        public string SUCCESS_CRITERIA { get; set; }
        public string COMMENTS { get; set; }
        public string DETAIL { get; set; }
        public long BUSINESS_GROUP_ID { get; set; }
        public long OBJECT_VERSION_NUMBER { get; set; }
        public string SHARING_ACCESS_CODE { get; set; }
        public string APPRAISE_FLAG { get; set; }
        public string STATUS_PERCENT_FLAG { get; set; }
       
        public string ACTION_DATE_H { get; set; }
        public DateTime ACTION_DATE { get; set; }
        public string STATUS_FLAG_AR { get; set; }
        public string STATUS_FLAG_US { get; set; }
    }
    /// <summary>
    /// Pairs an item id string with its error text, one entry per failed item.
    /// </summary>
    public class OperationError
    {
        public string ItemID { get; set; }
        public string ErrorMessage { get; set; }
    }
    /// <summary>
    /// Pay slip header; totals are stored as given and no net amount is computed from them here.
    /// </summary>
    public class PaySlip
    {
        public long ACTION_CONTEXT_ID { get; set; }
        public long ASSIGNMENT_ID { get; set; }
        public string CONSOLIDATION_SET_NAME { get; set; }
        public string EMPLOYEE_NO { get; set; }
        public string FULL_NAME { get; set; }
        public string PERIOD_NAME_EN { get; set; }
        public string PERIOD_NAME_AR { get; set; }
        /// <summary>
        /// float rounds large amounts: 1234567.89 is stored as 1234567.875, because floats near 1.2
        /// million are spaced 0.125 apart.
        /// </summary>
        public float TOT_EARNINGS { get; set; }
        public float TOT_DEDUCTIONS { get; set; }
        public float MONTHLY_SAL { get; set; }
        public DateTime DATE_PAID { get; set; }
        public string DATE_PAID_H { get; set; }

        public List<ApiLinks> apiLinks { get; set; }
    }
    /// <summary>
    /// One pay element; CLASSIFICATION_NAME is free text, so grouping elements depends on exact
    /// string equality.
    /// </summary>
    public class PaySlipDetails
    {
        public string ELEMENT_NAME_EN { get; set; }
        public string ELEMENT_NAME_AR { get; set; }
        public string CLASSIFICATION_NAME { get; set; }
        public float VALUE { get; set; }
    }
    /// <summary>
    /// PendingRequest describes one waiting notification, with DAYS held as a stored count rather
    /// than computed from CREATION_DATE.
    /// </summary>
    public class PendingRequest
    {
        public long NOTIFICATION_ID { get; set; }
        public string EMPLOYEE_NUMBER { get; set; }
        public string EMPLOYEE_NAME { get; set; }
        public string PROCESS_NAME { get; set; }
        public DateTime CREATION_DATE { get; set; }
        public string CREATION_DATE_H { get; set; }
        public string ITEM_KEY { get; set; }
        public string PENDING_WITH { get; set; }
        public long DAYS { get; set; }
        /// <summary>
        /// Only list in the file initialised to an empty list, so callers can add links without a
        /// null check.
        /// </summary>
        public List<ApiLinks> apiLinks { get; set; } = new List<ApiLinks>();
    }
    /// <summary>
    /// RequestField describes one labelled value; FieldValue is null until set.
    /// </summary>
    public class RequestField
    {
        public string FieldName { get; set; }
        public string FieldDesc { get; set; }
        public ListOfValuesEntry FieldValue { get; set; }
        /// <summary>
        /// FieldSequence and the two display flags are carried only; nothing here orders or filters
        /// fields by them.
        /// </summary>
        public int FieldSequence { get; set; }
        public bool DisplayFlag { get; set; }
        public bool DisplayInSSHARFlag { get; set; }
    }
    public class RequestRow
    {
        public List<RequestField> Fields { get; set; }
    }
    /// <summary>
    /// Three int buckets; nothing here checks that they sum to any total.
    /// </summary>
    public class ScheduledCoursesDashbaordEntry
    {
        public int THIS_WEEK { get; set; }
        public int THIS_MONTH { get; set; }
        public int LATER { get; set; }
    }
    /// <summary>
    /// Describes one second-step verification option, with Method and Destination settable from
    /// outside.
    /// </summary>
    public class SecondLevelAuthentication
    {
        public VerificationMethods Method { get; set; }
        public string Destination { get; set; }
        /// <summary>
        /// These four limits have private setters and no constructor assigns them, so a new
        /// instance reads 0 for each until code with access to those setters writes them.
        /// </summary>
        public int VerifyCodeValidityInMinutes { get; private set; }
        public int VerifyCodeSendLimit { get; private set; }
        public int VerifyCodeCheckLimit { get; private set; }
        public int AccountLockPeriod { get; private set; }
    }
    /// <summary>
    /// SelectedActionInformation gathers one chosen NotificationButton with comment and
    /// new-responder fields; ActionError holds text, not an exception.
    /// </summary>
    public class SelectedActionInformation
    {
        public NotificationButton ActionButton { get; set; }
        public string Comments { get; set; }
        public string NewResponderUserName { get; set; }
        public string NewResponderName { get; set; }
        public string NewResponderAvatarUrl { get; set; }
        public string ActionError { get; set; }
    }
    /// <summary>
    /// Approvers stays null until assigned, and STATE is free text.
    /// </summary>
    public class SelfServiceResponse
    {
        public long TRANSACTION_ID { get; set; }
        public string STATE { get; set; }
        public List<Approver> Approvers { get; set; }
    }
    /// <summary>
    /// Carries a single string; with the value constructor declared, the explicit empty one is
    /// needed so parameterless construction still compiles.
    /// </summary>
    public class StringResult
    {
        public string StringResultValue { get; set; }

        /// <summary>
        /// Leaves StringResultValue null.
        /// </summary>
        public StringResult()
        {

        }

        /// <summary>
        /// Stores the given value unchanged, null included.
        /// </summary>
        public StringResult(string value)
        {
            StringResultValue = value;
        }
    }
}
