// Stand-in for the app's back end (stubs/Server): self-service forms and the approval workflow.
// A submitted request gets a transaction and goes to the requester's manager as a work item;
// approving passes it up to the next manager until the service's approval levels are done,
// rejecting ends it, reassigning and escalating hand it to another approver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Models.SelfService;
using Melvovan.Shared;

namespace Melvovan.Server
{
    public partial class ServerState
    {
        #region Fields

        public const string Pending = "PENDING";
        public const string Approved = "APPROVED";
        public const string Rejected = "REJECTED";
        public const string Superseded = "SUPERSEDED";
        public const string Deleted = "DELETED";

        private readonly List<RequestRecord> requests = new List<RequestRecord>();
        private readonly List<NotificationRecord> notifications = new List<NotificationRecord>();
        private readonly Dictionary<string, DraftRecord> drafts = new Dictionary<string, DraftRecord>();
        private readonly Dictionary<long, StoredAttachment> media = new Dictionary<long, StoredAttachment>();
        private long nextTransactionID = 5001;
        private long nextNotificationID = 7001;
        private long nextMediaID = 6001;

        private static readonly Dictionary<string, string[]> historyActions = new Dictionary<string, string[]>()
        {
            { "SUBMIT", new[] { "Submitted", "تم التقديم" } },
            { "APPROVE", new[] { "Approved", "تمت الموافقة" } },
            { "REJECT", new[] { "Rejected", "تم الرفض" } },
            { "REASSIGN", new[] { "Reassigned", "تمت إعادة التوجيه" } },
            { "ESCALATE", new[] { "Escalated", "تم التصعيد" } }
        };

        #endregion

        #region Properties

        /// <summary>
        /// The requests (transactions) as they stand now, oldest first.
        /// </summary>
        public IReadOnlyList<RequestRecord> Requests
        {
            get { lock (sync) { return requests.ToList(); } }
        }

        /// <summary>
        /// The work items, open and closed, as they stand now.
        /// </summary>
        public IReadOnlyList<NotificationRecord> Notifications
        {
            get { lock (sync) { return notifications.ToList(); } }
        }

        #endregion

        #region Reading

        /// <summary>
        /// Runs a read of data that requests change (leave balances, absences) under the lock.
        /// </summary>
        public T Read<T>(Func<T> read)
        {
            lock (sync)
            {
                return read();
            }
        }

        public ServiceRecord FindService(string serviceID)
        {
            return Data.SelfServices.FirstOrDefault(s => string.Equals(s.ID, serviceID, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Self-service forms

        /// <summary>
        /// Opens or refreshes a request form. The first sync makes a draft (its ID is the
        /// SelfServiceRequestID the app sends back); for an existing transaction it starts from
        /// that transaction's values and attachments.
        /// </summary>
        public SelfServiceRequestSync Sync(EmployeeRecord caller, EmployeeRecord target, ServiceRecord service, SelfServiceRequest request, bool arabic)
        {
            lock (sync)
            {
                DraftRecord draft = null;
                if (!string.IsNullOrWhiteSpace(request.SelfServiceRequestID))
                    drafts.TryGetValue(request.SelfServiceRequestID, out draft);

                Dictionary<string, string> values;
                if (draft == null)
                {
                    draft = new DraftRecord() { ID = Guid.NewGuid().ToString("N"), ServiceID = service.ID, TargetNumber = target.Number };
                    drafts[draft.ID] = draft;

                    var source = request.TransactionID != -1 ? requests.FirstOrDefault(r => r.TransactionID == request.TransactionID && r.Target == target) : null;
                    if (source != null)
                    {
                        values = new Dictionary<string, string>(source.Values);
                        draft.Attachments = source.Attachments.Select(a => a.Copy()).ToList();
                    }
                    else
                        values = service.Fields.ToDictionary(f => f.Code, f => f.Default ?? "");
                }
                else
                    values = ReadValues(service, request.RequestFields);

                Recalculate(service, target, values);

                var result = new SelfServiceRequestSync()
                {
                    SelfServiceRequestID = draft.ID,
                    SelfServiceID = service.ID,
                    ServiceDetails = service.Service,
                    InstructionMessage = request.Action == SelfServiceRequestActionType.Update ? service.Service.InstructionMessageUpdate :
                        request.Action == SelfServiceRequestActionType.Delete ? service.Service.InstructionMessageDelete : service.Service.InstructionMessageCreate,
                    Action = request.Action,
                    TransactionID = request.TransactionID,
                    NotificationID = request.NotificationID,
                    RequestAttachments = draft.Attachments.Select(a => a.Info).ToList()
                };

                int sequence = 0;
                foreach (var field in service.Fields)
                {
                    sequence++;
                    result.RequestFieldsMetaData.Add(field.Code, new RequestFieldMetaData()
                    {
                        FieldCode = field.Code,
                        FieldNameEN = field.NameEN,
                        FieldNameAR = field.NameAR,
                        FieldSequence = sequence,
                        Enabled = !field.ReadOnly,
                        Required = field.Required,
                        Visible = true,
                        ReadOnly = field.ReadOnly,
                        DisplaySize = 60,
                        FlexValueSetMaxSize = 240,
                        InputType = field.InputType,
                        ValueFormat = field.ValueFormat,
                        DisplayFormat = field.InputType == InputTypeConstants.DateInput ? caller.DefaultDateFormat : field.ValueFormat,
                        IsSelectionColumn = field.IsSelection,
                        IsHijriCalendar = field.InputType == InputTypeConstants.DateInput && caller.IsHijriCalendar,
                        AffectsOtherFields = field.AffectsOtherFields,
                        IsContext = field.IsContext,
                        SelectionShortList = field.InputType == InputTypeConstants.SelectionShortList ? ListOfValues(field, arabic) : new List<ListOfValuesEntry>()
                    });
                    result.RequestFields.Add(field.Code, ToRequestField(field, values, caller, arabic));
                }

                return result;
            }
        }

        /// <summary>
        /// The entries of a field's list of values that match the search, one page of them.
        /// </summary>
        public List<ListOfValuesEntry> FieldValues(ServiceRecord service, string fieldCode, string searchExpression, string searchOperator, int pageNumber, int pageSize, bool arabic)
        {
            var field = service.Fields.FirstOrDefault(f => string.Equals(f.Code, fieldCode, StringComparison.OrdinalIgnoreCase) && f.IsSelection);
            if (field == null)
                return null;

            var entries = ListOfValues(field, arabic);
            var search = (searchExpression ?? "").Trim();
            if (search.Length > 0)
            {
                // "Items" is the app's check of a typed value: an exact code or description wins,
                // else the entries that contain it.
                var exact = entries.Where(e => string.Equals(e.ListCode, search, StringComparison.OrdinalIgnoreCase) || string.Equals(e.ListDescription, search, StringComparison.OrdinalIgnoreCase)).ToList();
                if (string.Equals(searchOperator, "Items", StringComparison.OrdinalIgnoreCase) && exact.Count > 0)
                    entries = exact;
                else
                    entries = entries.Where(e => Matches(e.ListCode, search, searchOperator) || Matches(e.ListDescription, search, searchOperator)).ToList();
            }
            return Page(entries, pageNumber, pageSize);
        }

        /// <summary>
        /// Checks a request and, unless ValidateOnly, records it: a transaction for the requester
        /// and a work item for their manager. A non-empty State is the reason it was refused.
        /// </summary>
        public SelfServiceResponse Submit(EmployeeRecord caller, EmployeeRecord target, ServiceRecord service, SelfServiceRequest request)
        {
            lock (sync)
            {
                DraftRecord draft = null;
                if (!string.IsNullOrWhiteSpace(request.SelfServiceRequestID))
                    drafts.TryGetValue(request.SelfServiceRequestID, out draft);

                var values = ReadValues(service, request.RequestFields);
                Recalculate(service, target, values);

                var attachments = draft != null ? draft.Attachments : new List<StoredAttachment>();
                var state = Validate(caller, target, service, request, values, attachments);
                var response = new SelfServiceResponse() { TranscationID = -1, State = state, Approvers = Approvers(caller, service) };
                if (state != "" || request.ValidateOnly)
                    return response;

                var record = CreateRequest(caller, target, service, request.Action == SelfServiceRequestActionType.View ? SelfServiceRequestActionType.Create : request.Action,
                    request.Action == SelfServiceRequestActionType.Update || request.Action == SelfServiceRequestActionType.Delete ? request.TransactionID : -1,
                    values, request.ProcessAttachments ? attachments : new List<StoredAttachment>(), "", Clock(), -1, true);

                if (draft != null)
                    drafts.Remove(draft.ID);

                response.TranscationID = record.TransactionID;
                return response;
            }
        }

        /// <summary>
        /// Adds, replaces or removes an attachment of a draft; a non-empty result is the reason it
        /// was refused.
        /// </summary>
        public string ProcessAttachment(ServiceRecord service, SelfServiceRequestAttachment info, SelfServiceRequestAttachmentAction action, byte[] content, string contentType)
        {
            lock (sync)
            {
                DraftRecord draft;
                if (info == null || string.IsNullOrWhiteSpace(info.SelfServiceRequestID) || !drafts.TryGetValue(info.SelfServiceRequestID, out draft) || draft.ServiceID != service.ID)
                    return "The request form was not found. Open the form again.";
                if (!service.Service.AttachmentsEnabled)
                    return "This service takes no attachments.";

                var existing = draft.Attachments.FirstOrDefault(a => a.Info.SequenceNumber == info.SequenceNumber);
                if (action == SelfServiceRequestAttachmentAction.Delete)
                {
                    if (existing == null)
                        return "The attachment was not found.";
                    draft.Attachments.Remove(existing);
                    return "";
                }

                if (action == SelfServiceRequestAttachmentAction.Add && existing == null && service.Service.MaximumAttachments > 0 && draft.Attachments.Count >= service.Service.MaximumAttachments)
                    return string.Format("A request takes at most {0} attachments.", service.Service.MaximumAttachments);
                if (content != null && service.Service.MaxAttachmentSize > 0 && content.Length > service.Service.MaxAttachmentSize * 1024f)
                    return string.Format("The file is larger than {0} KB.", service.Service.MaxAttachmentSize);
                if (existing == null && content == null)
                    return "The file is missing.";

                if (existing == null)
                {
                    existing = new StoredAttachment() { CreationDate = Clock() };
                    draft.Attachments.Add(existing);
                }
                var mediaID = content == null ? existing.Info?.MediaID ?? -1 : -1;
                existing.Info = new SelfServiceRequestAttachment()
                {
                    SelfServiceRequestID = draft.ID,
                    SequenceNumber = info.SequenceNumber,
                    Title = info.Title,
                    Description = info.Description,
                    FileName = info.FileName,
                    ContentType = string.IsNullOrWhiteSpace(info.ContentType) ? contentType : info.ContentType,
                    UserName = info.UserName,
                    MediaID = mediaID
                };
                if (content != null)
                    existing.Content = content;
                return "";
            }
        }

        /// <summary>
        /// A stored attachment by media ID, or one still in a draft by request ID and sequence.
        /// </summary>
        public StoredAttachment FindAttachment(long mediaID, string selfServiceRequestID, int sequence)
        {
            lock (sync)
            {
                StoredAttachment attachment;
                if (mediaID > 0 && media.TryGetValue(mediaID, out attachment))
                    return attachment;

                DraftRecord draft;
                if (!string.IsNullOrWhiteSpace(selfServiceRequestID) && drafts.TryGetValue(selfServiceRequestID, out draft))
                    return draft.Attachments.FirstOrDefault(a => a.Info.SequenceNumber == sequence);
                return null;
            }
        }

        public List<EmployeeTransaction> Transactions(EmployeeRecord viewer, EmployeeRecord target, ServiceRecord service, bool arabic)
        {
            lock (sync)
            {
                return requests.Where(r => r.Target == target && r.Service == service && r.Status != Superseded && r.Status != Deleted)
                    .OrderByDescending(r => r.CreationDate).Select(r => ToTransaction(r, viewer, arabic)).ToList();
            }
        }

        public EmployeeTransaction Transaction(EmployeeRecord viewer, EmployeeRecord target, ServiceRecord service, long transactionID, bool arabic)
        {
            lock (sync)
            {
                var record = requests.FirstOrDefault(r => r.TransactionID == transactionID && r.Target == target && r.Service == service);
                return record != null ? ToTransaction(record, viewer, arabic) : null;
            }
        }

        #endregion

        #region Work items

        public List<WorkItem> WorkItems(EmployeeRecord recipient, string notificationIDs, bool arabic)
        {
            lock (sync)
            {
                var ids = (notificationIDs ?? "").Split(new[] { '#', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()).ToList();
                return notifications.Where(n => n.Open && n.RecipientNumber == recipient.Number && (ids.Count == 0 || ids.Contains(n.NotificationID.ToString(CultureInfo.InvariantCulture))))
                    .OrderByDescending(n => n.BeginDate).ThenByDescending(n => n.NotificationID).Select(n => ToWorkItem(n, arabic)).ToList();
            }
        }

        /// <summary>
        /// The details of a work item for its recipient (with its action buttons while it is
        /// open), or of a pending request for its requester; null when the viewer may see neither.
        /// </summary>
        public NotificationInfo NotificationDetails(EmployeeRecord viewer, long notificationID, bool isPending, bool arabic)
        {
            lock (sync)
            {
                var notification = notifications.FirstOrDefault(n => n.NotificationID == notificationID);
                if (notification == null)
                    return null;
                var record = notification.Request;
                bool isRecipient = notification.RecipientNumber == viewer.Number;
                if (!isRecipient && record.Requester != viewer && record.Target != viewer)
                    return null;

                var requester = record.Requester;
                var recipient = FindEmployee(notification.RecipientNumber);
                var lastApproverComment = record.History.Where(h => h.Action != "SUBMIT" && !string.IsNullOrWhiteSpace(h.Comment)).Select(h => h.Comment).LastOrDefault();
                var info = new NotificationInfo()
                {
                    Head = new NotificationHead()
                    {
                        NotificationID = notification.NotificationID,
                        TargetEmployeeNumber = record.Target.Number,
                        ReceipientRole = recipient.UserName.ToUpperInvariant(),
                        BeginDate = notification.BeginDate,
                        DueDate = notification.DueDate,
                        EndDate = notification.EndDate,
                        Subject = Subject(record, arabic),
                        Priority = 50,
                        Status = notification.Open ? "OPEN" : "CLOSED",
                        UserComment = record.History.First().Comment,
                        LastApproverComment = lastApproverComment ?? "",
                        FromUser = requester.FullName(arabic),
                        FromRole = requester.UserName.ToUpperInvariant(),
                        FromUserEmployeeNumber = requester.Number,
                        ToUser = recipient.FullName(arabic),
                        ToUserEmployeeNumber = recipient.Number,
                        Language = arabic ? "AR" : "US",
                        Responder = notification.Open ? "" : recipient.UserName.ToUpperInvariant(),
                        DisplayName = recipient.FullName(arabic),
                        MessageType = "HRSSA",
                        NotificationType = WorkItemNotificationType.WorkItemForYourAction,
                        Module = MelvovanModules.HRSelfServices,
                        TargetEmployee = record.Target.Profile,
                        TargetPersonID = record.Target.Profile.PersonID,
                        RequesterPersonID = requester.Profile.PersonID,
                        RequesterUserName = requester.UserName.ToUpperInvariant(),
                        TransactionID = record.TransactionID,
                        ErrorMessage = ""
                    },
                    History = record.History.Select((h, i) => ToHistory(h, i + 1, arabic)).ToList(),
                    Fields = record.Service.Fields.Select(f => ToRequestField(f, record.Values, viewer, arabic)).ToList(),
                    DetailsTable = DetailsTable(record, arabic),
                    ActionButtons = isRecipient && notification.Open && !isPending ? Buttons() : new List<NotificationButton>(),
                    MoreInfo = new List<NotificationMoreInfo>(),
                    Attachments = record.Attachments.Select(a => a.ToAttachment(requester)).ToList(),
                    Text = string.Format(arabic ? "{0}: {1}" : "{1} submitted by {0}", requester.FullName(arabic), record.Service.Description(arabic)),
                    PageCode = record.Service.ID,
                    PageName = record.Service.Description(arabic),
                    DetailsPageCode = record.Service.DetailsTable ?? ""
                };
                return info;
            }
        }

        /// <summary>
        /// The open work item of the recipient, or null.
        /// </summary>
        public NotificationRecord FindWorkItem(EmployeeRecord recipient, long notificationID)
        {
            lock (sync)
            {
                return notifications.FirstOrDefault(n => n.NotificationID == notificationID && n.RecipientNumber == recipient.Number);
            }
        }

        /// <summary>
        /// Acts on a work item; a non-empty result is the reason the action was refused.
        /// </summary>
        public string Act(EmployeeRecord actor, WorkItemActionRequest action)
        {
            lock (sync)
            {
                var notification = notifications.FirstOrDefault(n => n.NotificationID == action.NotificationID && n.RecipientNumber == actor.Number);
                if (notification == null)
                    return string.Format("Notification {0} is not in your work list.", action.NotificationID);
                return Act(notification, actor, action.Action, action.Comments, action.NewResponderUserID, Clock(), true);
            }
        }

        public List<PendingRequest> PendingRequests(EmployeeRecord requester, bool arabic)
        {
            lock (sync)
            {
                var now = Clock();
                return requests.Where(r => r.Requester == requester && r.Status == Pending).OrderByDescending(r => r.CreationDate).Select(r => new PendingRequest()
                {
                    NotificationID = r.OpenNotificationID,
                    EmployeeNumber = r.Target.Number,
                    EmployeeName = r.Target.FullName(arabic),
                    ProcessName = Subject(r, arabic),
                    CreationDate = r.CreationDate,
                    ItemKey = r.TransactionID.ToString(CultureInfo.InvariantCulture),
                    PendingWith = FindEmployee(r.ApproverNumber).FullName(arabic),
                    Days = (long)(now.Date - r.CreationDate.Date).TotalDays,
                    Module = MelvovanModules.HRSelfServices
                }).ToList();
            }
        }

        /// <summary>
        /// Passes a pending request from its approver to the approver's manager; null when the
        /// requester has no such pending request, "" when done, else the reason it was refused.
        /// </summary>
        public string Escalate(EmployeeRecord requester, long notificationID)
        {
            lock (sync)
            {
                var notification = notifications.FirstOrDefault(n => n.NotificationID == notificationID && n.Open && n.Request.Requester == requester);
                if (notification == null)
                    return null;

                var approver = FindEmployee(notification.RecipientNumber);
                var next = Manager(approver);
                if (next == null)
                    return "There is no higher manager to escalate this request to.";

                var record = notification.Request;
                var now = Clock();
                Close(notification, now);
                AddHistory(record, notification.NotificationID, requester, next, "ESCALATE", "", now);
                Route(record, next, record.Level + 1, now);
                return "";
            }
        }

        /// <summary>
        /// Employees a work item can be reassigned to: everyone but the caller who matches.
        /// </summary>
        public List<EmployeeListEntry> EmployeesList(EmployeeRecord caller, string searchExpression, string searchOperator, int pageNumber, int pageSize)
        {
            var search = (searchExpression ?? "").Trim();
            var entries = Data.Employees.Where(e => e != caller).Where(e => search.Length == 0 || Matches(e.Number, search, searchOperator) || Matches(e.UserName, search, searchOperator) ||
                    Matches(e.Profile.FullNameEN, search, searchOperator) || Matches(e.Profile.FullNameAR, search, searchOperator))
                .Select(e => new EmployeeListEntry()
                {
                    UserID = e.UserID,
                    EmployeeNumber = e.Number,
                    EmployeeName = e.Profile.FullNameEN,
                    EmailAddress = e.Profile.Email,
                    JobNameEN = e.Profile.JobNameEN,
                    JobNameAR = e.Profile.JobNameAR,
                    JobOrganizationNameEN = e.Profile.JobOrganizationNameEN,
                    JobOrganizationNameAR = e.Profile.JobOrganizationNameAR
                }).ToList();
            return Page(entries, pageNumber, pageSize);
        }

        #endregion

        #region Workflow

        private RequestRecord CreateRequest(EmployeeRecord requester, EmployeeRecord target, ServiceRecord service, SelfServiceRequestActionType action, long originalTransactionID,
            Dictionary<string, string> values, List<StoredAttachment> attachments, string comments, DateTime now, long transactionID, bool applyEffects)
        {
            var record = new RequestRecord()
            {
                TransactionID = transactionID > 0 ? transactionID : nextTransactionID,
                Service = service,
                Requester = requester,
                Target = target,
                Action = action,
                OriginalTransactionID = originalTransactionID,
                Values = values,
                CreationDate = now,
                Status = Pending,
                Levels = Math.Max(1, service.ApprovalLevels)
            };
            nextTransactionID = Math.Max(nextTransactionID, record.TransactionID + 1);

            foreach (var attachment in attachments)
            {
                var stored = attachment.Copy();
                if (stored.Info.MediaID <= 0)
                    stored.Info.MediaID = nextMediaID++;
                stored.Info.SelfServiceRequestID = "";
                media[stored.Info.MediaID] = stored;
                record.Attachments.Add(stored);
            }
            requests.Add(record);

            var approver = Manager(requester);
            AddHistory(record, nextNotificationID, requester, approver, "SUBMIT", comments, now);
            if (approver == null)
                Complete(record, applyEffects);
            else
                Route(record, approver, 1, now);
            return record;
        }

        private string Act(NotificationRecord notification, EmployeeRecord actor, string action, string comments, long newResponderUserID, DateTime now, bool applyEffects)
        {
            if (!notification.Open)
                return string.Format("Notification {0} is already closed.", notification.NotificationID);

            var button = Data.ActionButtons.FirstOrDefault(b => !string.IsNullOrWhiteSpace(b.Action) && string.Equals(b.Action, action, StringComparison.OrdinalIgnoreCase));
            if (button == null)
                return string.Format("'{0}' is not an action of notification {1}.", action, notification.NotificationID);

            var record = notification.Request;
            switch (button.Action.ToUpperInvariant())
            {
                case "APPROVE":
                    // The last approval level, or an approver with no manager, completes it.
                    var next = record.Level < record.Levels ? Manager(actor) : null;
                    Close(notification, now);
                    AddHistory(record, notification.NotificationID, actor, next, "APPROVE", comments, now);
                    if (next == null)
                        Complete(record, applyEffects);
                    else
                        Route(record, next, record.Level + 1, now);
                    break;
                case "REJECT":
                    Close(notification, now);
                    AddHistory(record, notification.NotificationID, actor, null, "REJECT", comments, now);
                    record.Status = Rejected;
                    record.ApproverNumber = "";
                    record.OpenNotificationID = -1;
                    break;
                case "REASSIGN":
                    var responder = Data.Employees.FirstOrDefault(e => e.UserID == newResponderUserID);
                    if (responder == null)
                        return "Choose the employee to reassign the notification to.";
                    if (responder == actor)
                        return "The notification is already yours.";
                    Close(notification, now);
                    AddHistory(record, notification.NotificationID, actor, responder, "REASSIGN", comments, now);
                    Route(record, responder, record.Level, now);
                    break;
            }
            return "";
        }

        private void Route(RequestRecord record, EmployeeRecord approver, int level, DateTime now)
        {
            var notification = new NotificationRecord()
            {
                NotificationID = nextNotificationID++,
                Request = record,
                RecipientNumber = approver.Number,
                BeginDate = now,
                DueDate = now.AddDays(3),
                Open = true
            };
            notifications.Add(notification);
            record.Level = level;
            record.ApproverNumber = approver.Number;
            record.OpenNotificationID = notification.NotificationID;
        }

        private void Close(NotificationRecord notification, DateTime now)
        {
            notification.Open = false;
            notification.EndDate = now;
        }

        /// <summary>
        /// An approved change replaces, and an approved deletion removes, the transaction it was
        /// made on; an approved new leave is taken from the balance and shown as an absence.
        /// </summary>
        private void Complete(RequestRecord record, bool applyEffects)
        {
            record.Status = Approved;
            record.ApproverNumber = "";
            record.OpenNotificationID = -1;

            var original = requests.FirstOrDefault(r => r.TransactionID == record.OriginalTransactionID);
            if (original != null && record.Action == SelfServiceRequestActionType.Update)
                original.Status = Superseded;
            if (original != null && record.Action == SelfServiceRequestActionType.Delete)
            {
                original.Status = Deleted;
                record.Status = Deleted;
            }

            DateTime start;
            decimal days;
            if (applyEffects && record.Action == SelfServiceRequestActionType.Create && record.Service.Kind == "LEAVE" &&
                TryParseDate(Value(record.Values, "START_DATE"), out start) && TryParseNumber(Value(record.Values, "DAYS"), out days))
            {
                var leaveType = record.Service.Fields.First(f => f.Code == "LEAVE_TYPE");
                var type = Data.ListsOfValues[leaveType.ListOfValues].FirstOrDefault(v => v.Code == Value(record.Values, "LEAVE_TYPE"));
                var balance = record.Target.AccrualBalances.FirstOrDefault(a => a.Code == Value(record.Values, "LEAVE_TYPE"));
                if (balance != null)
                    balance.Value -= (float)days;
                record.Target.AbsenceHistory.Add(new EmployeeAbsenceHistory()
                {
                    AbsenceNameEN = type?.EN,
                    AbsenceNameAR = type?.AR,
                    StartDate = start,
                    EndDate = start.AddDays((double)days - 1),
                    AbsenceDays = (float)days
                });
            }
        }

        private void AddHistory(RequestRecord record, long notificationID, EmployeeRecord actor, EmployeeRecord to, string action, string comments, DateTime now)
        {
            record.History.Add(new HistoryRecord()
            {
                NotificationID = notificationID,
                ActorNumber = actor.Number,
                ToNumber = to?.Number ?? "",
                Action = action,
                Comment = comments ?? "",
                Date = now
            });
        }

        /// <summary>
        /// The approvers a new request of the requester will pass: their managers, one per level.
        /// </summary>
        private List<Approver> Approvers(EmployeeRecord requester, ServiceRecord service)
        {
            var approvers = new List<Approver>();
            var approver = Manager(requester);
            while (approver != null && approvers.Count < Math.Max(1, service.ApprovalLevels))
            {
                approvers.Add(new Approver()
                {
                    Sequence = approvers.Count + 1,
                    EmployeeNumber = approver.Number,
                    EmployeeNameEN = approver.Profile.FullNameEN,
                    EmployeeNameAR = approver.Profile.FullNameAR,
                    ActionType = ApproverAction.Approve,
                    PositionShortNameEN = approver.Profile.PositionShortNameEN,
                    PositionShortNameAR = approver.Profile.PositionShortNameAR
                });
                approver = Manager(approver);
            }
            return approvers;
        }

        /// <summary>
        /// The requests in data.json are submitted again at their date, then approved or rejected
        /// as their Status says. They are history already, so balances are left as they are.
        /// </summary>
        private void LoadSeedRequests()
        {
            foreach (var seed in Data.Requests)
            {
                var requester = FindEmployee(seed.Requester);
                var service = FindService(seed.ServiceID);
                var now = Clock().AddDays(-seed.DaysAgo);
                var values = service.Fields.ToDictionary(f => f.Code, f => seed.Fields.ContainsKey(f.Code) ? seed.Fields[f.Code] : f.Default ?? "");
                Recalculate(service, requester, values);
                var attachments = seed.Attachments.Select((a, i) => new StoredAttachment()
                {
                    CreationDate = now,
                    Content = System.Text.Encoding.UTF8.GetBytes(a.Content ?? ""),
                    Info = new SelfServiceRequestAttachment() { SequenceNumber = i + 1, Title = a.Title, Description = a.Description, FileName = a.FileName, ContentType = a.ContentType, UserName = requester.UserName }
                }).ToList();

                var record = CreateRequest(requester, requester, service, SelfServiceRequestActionType.Create, -1, values, attachments, seed.Comments, now, seed.TransactionID, false);
                while (record.Status == Pending && (seed.Status == Approved || seed.Status == Rejected))
                {
                    var notification = notifications.First(n => n.NotificationID == record.OpenNotificationID);
                    Act(notification, FindEmployee(notification.RecipientNumber), seed.Status == Approved ? "APPROVE" : "REJECT", "", -1, now, false);
                }
            }
        }

        #endregion

        #region Fields and values

        /// <summary>
        /// The codes of the fields the app sent, one per field of the service.
        /// </summary>
        private static Dictionary<string, string> ReadValues(ServiceRecord service, Dictionary<string, RequestField> fields)
        {
            return service.Fields.ToDictionary(f => f.Code, f =>
            {
                RequestField field;
                return fields != null && fields.TryGetValue(f.Code, out field) && field?.FieldValue != null ? (field.FieldValue.ListCode ?? "").Trim() : "";
            });
        }

        /// <summary>
        /// Works out the read-only fields of a leave request: its end date and the balance of the
        /// chosen leave type.
        /// </summary>
        private static void Recalculate(ServiceRecord service, EmployeeRecord target, Dictionary<string, string> values)
        {
            if (service.Kind != "LEAVE")
                return;

            DateTime start;
            decimal days;
            values["END_DATE"] = TryParseDate(Value(values, "START_DATE"), out start) && TryParseNumber(Value(values, "DAYS"), out days) && days >= 1
                ? start.AddDays((double)days - 1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
            var balance = target.AccrualBalances.FirstOrDefault(a => a.Code == Value(values, "LEAVE_TYPE"));
            values["BALANCE"] = balance != null ? balance.Value.ToString("0.##", CultureInfo.InvariantCulture) : "";
        }

        private string Validate(EmployeeRecord caller, EmployeeRecord target, ServiceRecord service, SelfServiceRequest request, Dictionary<string, string> values, List<StoredAttachment> attachments)
        {
            if (service.Service.IsParent)
                return "Choose a service under this group.";

            if (request.Action == SelfServiceRequestActionType.Update || request.Action == SelfServiceRequestActionType.Delete)
            {
                var original = requests.FirstOrDefault(r => r.TransactionID == request.TransactionID && r.Target == target && r.Service == service);
                if (original == null || original.Status != Approved)
                    return "Only an approved request can be changed or deleted.";
                if (requests.Any(r => r.OriginalTransactionID == original.TransactionID && r.Status == Pending))
                    return "This request already has a change waiting for approval.";
                if (request.Action == SelfServiceRequestActionType.Delete)
                    return "";
            }

            foreach (var field in service.Fields.Where(f => !f.ReadOnly))
            {
                var value = Value(values, field.Code);
                DateTime date;
                decimal number;
                if (value == "")
                {
                    if (field.Required)
                        return string.Format("{0} is required.", field.NameEN);
                }
                else if (field.IsSelection && !Data.ListsOfValues[field.ListOfValues].Any(v => v.Code == value))
                    return string.Format("{0}: choose a value from the list.", field.NameEN);
                else if (field.InputType == InputTypeConstants.DateInput && !TryParseDate(value, out date))
                    return string.Format("{0} is not a valid date.", field.NameEN);
                else if (field.InputType == InputTypeConstants.NumericInput && !TryParseNumber(value, out number))
                    return string.Format("{0} is not a valid number.", field.NameEN);
                else if (field.InputType == InputTypeConstants.TimeInput && !DateTime.TryParseExact(value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return string.Format("{0} is not a valid time.", field.NameEN);
            }

            if (service.Kind == "LEAVE")
            {
                decimal days;
                TryParseNumber(Value(values, "DAYS"), out days);
                var balance = target.AccrualBalances.FirstOrDefault(a => a.Code == Value(values, "LEAVE_TYPE"));
                if (days < 1)
                    return "The number of days must be at least 1.";
                if (balance != null && days > (decimal)balance.Value)
                    return string.Format(CultureInfo.InvariantCulture, "The requested {0} days exceed the {1} balance of {2} days.", days, balance.EN.ToLowerInvariant(), balance.Value);
            }
            if (service.Kind == "LETTER")
            {
                decimal copies;
                if (TryParseNumber(Value(values, "COPIES"), out copies) && (copies < 1 || copies > 5))
                    return "Between 1 and 5 copies can be requested.";
            }

            if (service.Service.AttachmentsRequired && attachments.Count < Math.Max(1, service.Service.MinimumAttachments))
                return string.Format("Attach at least {0} file(s).", Math.Max(1, service.Service.MinimumAttachments));
            return "";
        }

        private RequestField ToRequestField(FieldRecord field, Dictionary<string, string> values, EmployeeRecord viewer, bool arabic)
        {
            var code = Value(values, field.Code);
            return new RequestField()
            {
                FieldCode = field.Code,
                FieldName = field.Name(arabic),
                FieldValue = new ListOfValuesEntry() { ListCode = code, ListDescription = Describe(field, code, viewer, arabic) }
            };
        }

        /// <summary>
        /// A value as the viewer reads it: the list entry's name, a date in their own format and
        /// calendar, a number in the field's format.
        /// </summary>
        private string Describe(FieldRecord field, string code, EmployeeRecord viewer, bool arabic)
        {
            DateTime date;
            decimal number;
            if (code == "")
                return "";
            if (field.IsSelection)
                return Data.ListsOfValues[field.ListOfValues].Where(v => v.Code == code).Select(v => arabic ? v.AR : v.EN).FirstOrDefault() ?? code;
            if (field.InputType == InputTypeConstants.DateInput && TryParseDate(code, out date))
                return date.GetDateString(viewer.DefaultDateFormat, viewer.IsHijriCalendar);
            if (field.InputType == InputTypeConstants.NumericInput && TryParseNumber(code, out number))
                return number.ToString(string.IsNullOrWhiteSpace(field.ValueFormat) ? "0.##" : field.ValueFormat, CultureInfo.InvariantCulture);
            return code;
        }

        private List<ListOfValuesEntry> ListOfValues(FieldRecord field, bool arabic)
        {
            return Data.ListsOfValues[field.ListOfValues].Select(v => v.ToEntry(arabic)).ToList();
        }

        private static string Value(Dictionary<string, string> values, string code)
        {
            string value;
            return values.TryGetValue(code, out value) && value != null ? value : "";
        }

        private static bool TryParseDate(string value, out DateTime date)
        {
            return DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static bool TryParseNumber(string value, out decimal number)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
        }

        private static bool Matches(string text, string search, string searchOperator)
        {
            text = text ?? "";
            switch ((searchOperator ?? "").ToUpperInvariant())
            {
                case "EQUALS":
                    return string.Equals(text, search, StringComparison.OrdinalIgnoreCase);
                case "STARTSWITH":
                    return text.StartsWith(search, StringComparison.OrdinalIgnoreCase);
                case "ENDSWITH":
                    return text.EndsWith(search, StringComparison.OrdinalIgnoreCase);
                default:
                    return text.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public static List<T> Page<T>(List<T> items, int pageNumber, int pageSize)
        {
            if (pageNumber < 1 || pageSize < 1)
                return items;
            return items.Skip((int)Math.Min(int.MaxValue, (long)(pageNumber - 1) * pageSize)).Take(pageSize).ToList();
        }

        #endregion

        #region Models

        private string Subject(RequestRecord record, bool arabic)
        {
            return string.Format(arabic ? "{0} - {1}" : "{0} for {1}", record.Service.Description(arabic), record.Target.FullName(arabic));
        }

        private List<NotificationButton> Buttons()
        {
            return Data.ActionButtons.Select(b => new NotificationButton()
            {
                Sequence = b.Sequence,
                Action = b.Action,
                LabelEN = b.LabelEN,
                LabelAR = b.LabelAR,
                Availability = b.Availability,
                IconCode = b.IconCode,
                IconColor = b.IconColor,
                MassAvailability = b.MassAvailability,
                NewResponder = b.NewResponder,
                SubmitAgain = b.SubmitAgain
            }).ToList();
        }

        private WorkItem ToWorkItem(NotificationRecord notification, bool arabic)
        {
            var requester = notification.Request.Requester;
            return new WorkItem()
            {
                NotificationID = notification.NotificationID,
                FromUser = requester.FullName(arabic),
                FromRole = requester.UserName.ToUpperInvariant(),
                FromEmployeeNumber = requester.Number,
                Subject = Subject(notification.Request, arabic),
                BeginDate = notification.BeginDate,
                DueDate = notification.DueDate,
                MessageType = "HRSSA",
                NotificationType = WorkItemNotificationType.WorkItemForYourAction,
                Module = MelvovanModules.HRSelfServices,
                ActionButtons = Buttons()
            };
        }

        private NotificationHistory ToHistory(HistoryRecord history, int sequence, bool arabic)
        {
            var actor = FindEmployee(history.ActorNumber);
            var to = FindEmployee(history.ToNumber);
            return new NotificationHistory()
            {
                Sequence = sequence,
                NotificationID = history.NotificationID,
                FromUser = actor.FullName(arabic),
                FromRole = actor.UserName.ToUpperInvariant(),
                FromUserEmployeeNumber = actor.Number,
                ToUser = to?.FullName(arabic) ?? "",
                ToRole = to?.UserName.ToUpperInvariant() ?? "",
                ToUserEmployeeNumber = to?.Number ?? "",
                Action = historyActions[history.Action][arabic ? 1 : 0],
                Comment = history.Comment,
                ActionDate = history.Date
            };
        }

        /// <summary>
        /// The table under a request: for a leave request, the target's leave balances.
        /// </summary>
        private List<RequestRow> DetailsTable(RequestRecord record, bool arabic)
        {
            if (record.Service.DetailsTable != "ACCRUAL_BALANCES")
                return new List<RequestRow>();
            return record.Target.AccrualBalances.Select(a => new RequestRow()
            {
                Fields = new List<RequestField>()
                {
                    new RequestField() { FieldCode = "ACCRUAL", FieldName = arabic ? "نوع الإجازة" : "Leave type", FieldValue = new ListOfValuesEntry() { ListCode = a.Code, ListDescription = arabic ? a.AR : a.EN } },
                    new RequestField() { FieldCode = "BALANCE", FieldName = arabic ? "الرصيد" : "Balance", FieldValue = new ListOfValuesEntry() { ListCode = a.Value.ToString("0.##", CultureInfo.InvariantCulture), ListDescription = a.Value.ToString("0.##", CultureInfo.InvariantCulture) } }
                }
            }).ToList();
        }

        private EmployeeTransaction ToTransaction(RequestRecord record, EmployeeRecord viewer, bool arabic)
        {
            var fields = record.Service.Fields.Select(f => ToRequestField(f, record.Values, viewer, arabic)).ToList();
            var status = record.Status == Pending ? (arabic ? "بانتظار الموافقة" : "Pending approval") : record.Status == Approved ? (arabic ? "معتمد" : "Approved") : (arabic ? "مرفوض" : "Rejected");
            fields.Add(new RequestField() { FieldCode = "STATUS", FieldName = arabic ? "الحالة" : "Status", FieldValue = new ListOfValuesEntry() { ListCode = record.Status, ListDescription = status } });
            return new EmployeeTransaction()
            {
                PageCode = record.Service.ID,
                Fields = fields,
                PersonID = record.Target.Profile.PersonID,
                TransactionID = record.TransactionID,
                HasAttachments = record.Attachments.Count > 0,
                Attachments = record.Attachments.Select(a => a.ToAttachment(record.Requester)).ToList()
            };
        }

        #endregion
    }

    /// <summary>
    /// A submitted request (transaction) and where it stands in its approval.
    /// </summary>
    public class RequestRecord
    {
        public long TransactionID { get; set; }
        public ServiceRecord Service { get; set; }
        public EmployeeRecord Requester { get; set; }
        public EmployeeRecord Target { get; set; }
        public SelfServiceRequestActionType Action { get; set; }
        public long OriginalTransactionID { get; set; } = -1;
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
        public List<StoredAttachment> Attachments { get; set; } = new List<StoredAttachment>();
        public DateTime CreationDate { get; set; }
        public string Status { get; set; }
        public int Level { get; set; }
        public int Levels { get; set; }
        public string ApproverNumber { get; set; } = "";
        public long OpenNotificationID { get; set; } = -1;
        public List<HistoryRecord> History { get; set; } = new List<HistoryRecord>();
    }

    public class HistoryRecord
    {
        public long NotificationID { get; set; }
        public string ActorNumber { get; set; }
        public string ToNumber { get; set; }
        public string Action { get; set; }
        public string Comment { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// A work item: one approver's turn on a request.
    /// </summary>
    public class NotificationRecord
    {
        public long NotificationID { get; set; }
        public RequestRecord Request { get; set; }
        public string RecipientNumber { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Open { get; set; }
    }

    /// <summary>
    /// A request form being filled in: its ID is the app's SelfServiceRequestID.
    /// </summary>
    public class DraftRecord
    {
        public string ID { get; set; }
        public string ServiceID { get; set; }
        public string TargetNumber { get; set; }
        public List<StoredAttachment> Attachments { get; set; } = new List<StoredAttachment>();
    }

    public class StoredAttachment
    {
        public SelfServiceRequestAttachment Info { get; set; }
        public byte[] Content { get; set; }
        public DateTime CreationDate { get; set; }

        public StoredAttachment Copy()
        {
            return new StoredAttachment()
            {
                Content = Content,
                CreationDate = CreationDate,
                Info = new SelfServiceRequestAttachment()
                {
                    SelfServiceRequestID = Info.SelfServiceRequestID,
                    SequenceNumber = Info.SequenceNumber,
                    Title = Info.Title,
                    Description = Info.Description,
                    FileName = Info.FileName,
                    ContentType = Info.ContentType,
                    UserName = Info.UserName,
                    MediaID = Info.MediaID,
                    AttachedDocumentID = Info.AttachedDocumentID,
                    DocumentID = Info.DocumentID
                }
            };
        }

        public Attachment ToAttachment(EmployeeRecord owner)
        {
            return new Attachment()
            {
                EntityName = "HR_TRANSACTIONS",
                CreationDate = CreationDate,
                CreatedBy = owner.UserID,
                LastUpdateDate = CreationDate,
                LastUpdateBy = owner.UserID,
                SequenceNumber = Info.SequenceNumber,
                AutomaticallyAddedFlag = "N",
                PublishFlag = "Y",
                FileName = Info.FileName,
                MediaID = Info.MediaID,
                ContentType = Info.ContentType,
                Title = Info.Title,
                Description = Info.Description,
                DocumentID = Info.MediaID,
                AttachedDocumentID = Info.MediaID,
                Status = "ACTIVE"
            };
        }
    }
}
