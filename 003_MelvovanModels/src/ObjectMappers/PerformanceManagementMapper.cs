/*
 * Converts performance-management data objects into view models and back, and turns add and update
 * request models into data objects. Objective and track mappings look up unit-of-measure symbols
 * in a caller-supplied lookup list. They colour status codes through GetLegendCodeColor, which
 * reads the static _legendCodeColors table. MapObjective nests MapEmployee, and MapObjectiveView
 * nests MapEmployeeView. MapObjectives, MapAppraisals, MapCompetencies and MapTeamAppraisalHistory
 * call Select directly on their argument. Reverse mappings drop values that only the forward
 * direction computes, such as colours, symbols and combined permission flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Models.PerformanceManagement;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.Shared;

namespace Melvovan.Models.ObjectMappers
{
    public static class PerformanceManagementMapper
    {
        /// <summary>
        /// Maps status and legend codes to hex colour strings for GetLegendCodeColor. Keys from all
        /// four groups share one dictionary, so a code may appear only once across groups. The
        /// collection initializer adds each pair with Add, so a repeated key would throw
        /// ArgumentException during type initialization and make every member of this class
        /// unusable. Keys compare case-sensitively: "completed" is not found although "COMPLETED"
        /// is.
        /// </summary>
        private static readonly Dictionary<string, string> _legendCodeColors = new Dictionary<string, string>
        {
            //LastAppraisalResult
            { "1005", "#ff4444" }, { "1006", "#ffd300" }, { "1007", "#ffbb33" }, { "1008", "#c0ff02" }, { "1009", "#00C851" },

            //ObjectiveStatusFlag
            { "APPRFEEDBACK", "#833C0B" }, { "COMPLETED", "#00C851" }, { "DELETED", "#ff4444" }, { "ONGOING", "#ffbb33" }, { "PENDINGAPPR", "#F4B084" }, { "PLANNED", "#b0b9be" }, { "RFC", "#BEA06E" }, { "SAVED", "#7030A0" }, { "TRANSFER", "#00B0F0" },
            { "TRANSFER_OUT", "#3B3838" },

            //ORG_OBJECTIVE_STATUS
            {"LATE","#ff4444"}, { "NEED_FOCUS","#ffbb33"}, { "NORMAL","#00c851" },{ "NOT_STARTED_YET","#b0b9be"},

            //COMPANY_QUALITY
            {"FORCED_MIN","#00c851"}, { "FORCED_MAX","#ff4444"},{"FORCED_ORG","#b0b9be"}, { "FORCED_TEAM","#ffbb33"}
        };

        #region Objective

        /// <summary>
        /// Builds an ObjectiveViewModel field by field and adds three values the source lacks: UOM
        /// symbols from uomLookup, a status colour from the legend table and a nested employee
        /// view. Several names differ between the two sides, for example WeightingPercent becomes
        /// WeightingScale and ObjectVersionNumber becomes ObjectiveVersion. MapObjectiveView
        /// reverses these renames.
        /// </summary>
        public static ObjectiveViewModel MapObjective(ObjectiveDetails objective, IEnumerable<Lookup> uomLookup)
        {
            if (objective == null) return null;

            // The null-conditional lets callers pass a null lookup list. With no list, or no entry
            // whose LookupCode equals the objective's UOMCode, uom is null and both symbols come
            // out null. If several entries share the code, the first one is used.
            var uom = uomLookup?.FirstOrDefault(x => x.LookupCode == objective.UOMCode);
            // StatusColor goes through GetLegendCodeColor. A null or empty StatusFlagCode gives
            // "black", and a code missing from the legend table throws KeyNotFoundException, which
            // aborts the whole mapping.
            return new ObjectiveViewModel
            {
                ObjectiveID = objective.ObjectiveID,
                EmployeeID = objective.EmployeeID,
                AppraisalID = objective.AppraisalID,
                Name = objective.Name,
                ActualValue = objective.ActualValue,
                TargetValue = objective.TargetValue,
                StartDate = objective.StartDate,
                StartDateHijri = objective.StartDateHijri,
                TargetDate = objective.TargetDate,
                TargetDateHijri = objective.TargetDateHijri,
                AchievementDate = objective.AchievementDate,
                AchievementDateHijri = objective.AchievementDateHijri,
                NextReviewDate = objective.NextReviewDate,
                NextReviewDateHijri = objective.NextReviewDateHijri,
                StatusFlagAR = objective.StatusFlagAR,
                StatusFlagEN = objective.StatusFlagEN,
                StatusFlagCode = objective.StatusFlagCode,
                StatusColor = GetLegendCodeColor(objective.StatusFlagCode),
                MeasurementStyleCode = objective.MeasurementStyleCode,
                MeasurementStyleDescriptionAR = objective.MeasurementStyleDescriptionAR,
                MeasurementStyleDescriptionEN = objective.MeasurementStyleDescriptionEN,
                MeasurementTypeCode = objective.MeasureTypeCode,
                MeasurementTypeDescriptionAR = objective.MeasureTypeDescriptionAR,
                MeasurementTypeDescriptionEN = objective.MeasureTypeDescriptionEN,
                UOMDescriptionAR = objective.UOMDescriptionAR,
                UOMDescriptionEN = objective.UOMDescriptionEN,
                UOMCode = objective.UOMCode,
                UOMSymbolAR = uom?.LookupSymbolAR,
                UOMSymbolEN = uom?.LookupSymbolEN,
                MeasureName = objective.MeasureName,
                EffectiveDate = objective.EffectiveDate,
                GroupCode = objective.GroupCode,
                PriorityCode = objective.PriorityCode,
                WeightingScale = objective.WeightingPercent,
                CompletePercent = objective.CompletePercent,
                Details = objective.Details,
                SuccessCriteria = objective.SuccessCriteria,
                Comments = objective.Comments,
                ObjectiveVersion = objective.ObjectVersionNumber,
                ScoreCardID = objective.ScoreCardID,
                PerformanceLevelID = objective.PerformanceLevelID,
                MeasurementComments = objective.MeasureComments,
                TrackManagerAllowed = objective.TrackManagerAllowed,
                TrackEmployeeAllowed = objective.TrackEmployeeAllowed,
                Employee = MapEmployee(objective.EmployeeShortProfile)
            };
        }

        /// <summary>
        /// Returns a deferred Select, so nothing is mapped until the result is enumerated, and each
        /// enumeration maps the objectives again into new instances. A null objectives argument
        /// throws ArgumentNullException from Select. Null elements become null entries because
        /// MapObjective returns null for them.
        /// </summary>
        public static IEnumerable<ObjectiveViewModel> MapObjectives(IEnumerable<ObjectiveDetails> objectives, IEnumerable<Lookup> uomLookup)
        {
            return objectives.Select(x => MapObjective(x, uomLookup));
        }

        /// <summary>
        /// Copies an edited ObjectiveViewModel back into ObjectiveDetails, undoing MapObjective's
        /// renames and mapping the employee through MapEmployeeView. StatusColor, the two UOM
        /// symbols, TrackManagerAllowed and TrackEmployeeAllowed have no target here and are
        /// dropped. A round trip through MapObjective and this method therefore loses them.
        /// </summary>
        public static ObjectiveDetails MapObjectiveView(ObjectiveViewModel objective)
        {
            if (objective == null) return null;

            return new ObjectiveDetails
            {
                ObjectiveID = objective.ObjectiveID,
                EmployeeID = objective.EmployeeID,
                AppraisalID = objective.AppraisalID,
                Name = objective.Name,
                ActualValue = objective.ActualValue,
                TargetValue = objective.TargetValue,
                StartDate = objective.StartDate,
                StartDateHijri = objective.StartDateHijri,
                TargetDate = objective.TargetDate,
                TargetDateHijri = objective.TargetDateHijri,
                AchievementDate = objective.AchievementDate,
                AchievementDateHijri = objective.AchievementDateHijri,
                NextReviewDate = objective.NextReviewDate,
                NextReviewDateHijri = objective.NextReviewDateHijri,
                StatusFlagAR = objective.StatusFlagAR,
                StatusFlagEN = objective.StatusFlagEN,
                StatusFlagCode = objective.StatusFlagCode,
                MeasurementStyleCode = objective.MeasurementStyleCode,
                MeasurementStyleDescriptionAR = objective.MeasurementStyleDescriptionAR,
                MeasurementStyleDescriptionEN = objective.MeasurementStyleDescriptionEN,
                MeasureTypeCode = objective.MeasurementTypeCode,
                MeasureTypeDescriptionAR = objective.MeasurementTypeDescriptionAR,
                MeasureTypeDescriptionEN = objective.MeasurementTypeDescriptionEN,
                UOMDescriptionAR = objective.UOMDescriptionAR,
                UOMDescriptionEN = objective.UOMDescriptionEN,
                UOMCode = objective.UOMCode,
                MeasureName = objective.MeasureName,
                MeasureComments = objective.MeasurementComments,
                EffectiveDate = objective.EffectiveDate,
                GroupCode = objective.GroupCode,
                PriorityCode = objective.PriorityCode,
                WeightingPercent = objective.WeightingScale,
                CompletePercent = objective.CompletePercent,
                Details = objective.Details,
                SuccessCriteria = objective.SuccessCriteria,
                Comments = objective.Comments,
                ObjectVersionNumber = objective.ObjectiveVersion,
                ScoreCardID = objective.ScoreCardID,
                PerformanceLevelID = objective.PerformanceLevelID,
                EmployeeShortProfile = MapEmployeeView(objective.Employee)
            };
        }

        /// <summary>
        /// Turns an add request into ObjectiveDetails, placing the request's PersonID in
        /// OwningPersonID rather than EmployeeID. ObjectiveID, ObjectVersionNumber, the status
        /// fields and the description texts are not set here and keep their type defaults.
        /// </summary>
        public static ObjectiveDetails MapObjectiveAddRequest(ObjectiveAddModel model)
        {
            if (model == null) return null;
            // TargetValue is stored as a nullable long, and a null request value stays null.
            return new ObjectiveDetails
            {
                Name = model.Name,
                OwningPersonID = model.PersonID,
                AppraisalID = model.AppraisalID,
                GroupCode = model.GroupCode,
                WeightingPercent = model.WeightingPercent,
                PriorityCode = model.PriorityCode,
                // ReSharper disable once PossibleInvalidOperationException
                StartDate = model.StartDate,
                // ReSharper disable once PossibleInvalidOperationException
                TargetDate = model.TargetDate,
                // ReSharper disable once PossibleInvalidOperationException
                NextReviewDate = model.NextReviewDate,
                MeasurementStyleCode = model.MeasurementStyleCode,
                TargetValue = model.TargetValue != null ? (long?)model.TargetValue : null,
                MeasureName = model.MeasureName,
                MeasureComments = model.MeasureComments,
                UOMCode = model.UOMCode,
                Details = model.Details,
                SuccessCriteria = model.SuccessCriteria,
                ScoreCardID = model.ScoreCardID,
                Comments = model.Comments,
                MeasureTypeCode = model.MeasureTypeCode,
                PerformanceLevelID = model.PerformanceLevelID
            };
        }

        /// <summary>
        /// Reuses MapObjectiveAddRequest for the shared fields, which compiles because
        /// ObjectiveUpdateModel converts to ObjectiveAddModel. It then sets ObjectiveID and
        /// ObjectVersionNumber, which the add mapping leaves at their defaults.
        /// </summary>
        public static ObjectiveDetails MapObjectiveUpdateRequest(ObjectiveUpdateModel model)
        {
            // Checked here as well because MapObjectiveAddRequest would return null for a null
            // model, and the assignments below would then throw NullReferenceException.
            if (model == null) return null;
            var objectiveAdd = MapObjectiveAddRequest(model);
            objectiveAdd.ObjectiveID = model.ObjectiveId;
            objectiveAdd.ObjectVersionNumber = model.ObjectiveVersion;
            return objectiveAdd;
        }

        #endregion Objective

        #region ObjectivesTrack

        /// <summary>
        /// Builds the track view from a set of track records. It produces a list of entries sorted
        /// by ActionDate, each with UOM symbols and a status colour, plus a monthly timeline of
        /// actual values. A null track collection yields null. uomLookup, however, is dereferenced
        /// without a null check, so it must be non-null whenever the entries are enumerated.
        /// </summary>
        public static ObjectiveTrackDetailsViewModel MapObjectivesTrack(IEnumerable<ObjectiveTrackDetails> objectivesTrack, IEnumerable<Lookup> uomLookup,
           Language language = Language.English)
        {
            if (objectivesTrack == null) return null;

            // Select and OrderBy are deferred, so Objectives receives a query. The UOM lookup and
            // colour mapping run each time it is enumerated, not here, and any
            // KeyNotFoundException from GetLegendCodeColor surfaces at that point. OrderBy is
            // stable, so entries with equal ActionDate keep their input order.
            var objectives = objectivesTrack.Select(x =>
            {
                // The first entry with a matching LookupCode supplies the symbols; no match leaves
                // both null.
                var uom = uomLookup.FirstOrDefault(u => u.LookupCode == x.UOMCode);
                return new ObjectiveTrackViewModel
                {
                    Comments = x.Comments,
                    ActionDate = x.ActionDate,
                    ActionDateHijri = x.ActionDateHijri,
                    StartDate = x.StartDate,
                    StartDateHijri = x.StartDateHijri,
                    TargetDate = x.TargetDate,
                    TargetDateHijri = x.TargetDateHijri,
                    ActualValue = x.ActualValue,
                    TargetValue = x.TargetValue,
                    UOMCode = x.UOMCode,
                    UOMSymbolEN = uom?.LookupSymbolEN,
                    UOMSymbolAR = uom?.LookupSymbolAR,
                    StatusFlagCode = x.StatusFlagCode,
                    StatusFlagAR = x.StatusFlagAR,
                    StatusFlagEN = x.StatusFlagEN,
                    StatusColor = GetLegendCodeColor(x.StatusFlagCode)
                };
            }).OrderBy(o => o.ActionDate);
            // Keeps one record per calendar month: sorting by ObjectVersionNumber descending
            // before grouping makes First pick the highest version in each month. Grouping uses
            // only the month number, so the same month of different years falls into one group.
            // Groups come out in the order their first member appears in the sorted sequence, not
            // by date. For versions 3 (March), 2 (January) and 1 (March), the timeline is March
            // with version 3's value, then January.
            var lstObjectivesTimeline = from a in objectivesTrack
                                        orderby a.ObjectVersionNumber descending
                                        group a by a.ActionDate.Month
                into grp
                                        select grp.First();

            var objectivesTimeline = new List<ObjectivesTimelineViewModel>();
            // ToArray runs the grouping query once. Each picked record adds one timeline point
            // whose four month names (English and Arabic, Gregorian and Hijri) come from its
            // ActionDate, and whose value is its ActualValue.
            foreach (var objective in lstObjectivesTimeline.ToArray())
            {
                objectivesTimeline.Add(new ObjectivesTimelineViewModel
                {
                    MonthNameAR = MonthNames.GetMonthName(objective.ActionDate, false),
                    MonthNameHijriAR = MonthNames.GetMonthName(objective.ActionDate, false, true),
                    MonthNameEN = MonthNames.GetMonthName(objective.ActionDate, true),
                    MonthNameHijriEN = MonthNames.GetMonthName(objective.ActionDate, true, true),
                    Value = objective.ActualValue
                });
            }

            return new ObjectiveTrackDetailsViewModel
            {
                Objectives = objectives,
                ObjectivesTimeline = objectivesTimeline
            };
        }

        /// <summary>
        /// Copies only five fields from the request: objective ID, achievement date, comments,
        /// actual value and complete percent. All other ObjectiveTrackDetails members stay at their
        /// defaults.
        /// </summary>
        public static ObjectiveTrackDetails MapObjectiveTrack(ObjectiveTrackSetModel model)
        {
            if (model == null) return null;

            return new ObjectiveTrackDetails
            {
                ObjectiveID = model.ObjectiveId,
                AchievementDate = model.AchievementDate,
                Comments = model.Comments,
                ActualValue = model.ActualValue,
                CompletePercent = model.CompletePercent
            };
        }

        #endregion ObjectivesTrack

        #region Employee

        /// <summary>
        /// Copies the five shared employee fields into the view model. MapEmployeeView below is its
        /// exact inverse, so both must change together when an employee field is added.
        /// </summary>
        public static EmployeeViewModel MapEmployee(EmployeeShortProfile employee)
        {
            if (employee == null) return null;

            return new EmployeeViewModel
            {
                Number = employee.Number,
                FullNameAR = employee.FullNameAR,
                FullNameEN = employee.FullNameEN,
                PositionShortNameAR = employee.PositionShortNameAR,
                PositionShortNameEN = employee.PositionShortNameEN
            };
        }

        /// <summary>
        /// Called from MapObjectiveView to rebuild the nested EmployeeShortProfile. An objective
        /// view with no Employee yields a null EmployeeShortProfile.
        /// </summary>
        private static EmployeeShortProfile MapEmployeeView(EmployeeViewModel employee)
        {
            if (employee == null) return null;

            return new EmployeeShortProfile
            {
                Number = employee.Number,
                FullNameAR = employee.FullNameAR,
                FullNameEN = employee.FullNameEN,
                PositionShortNameAR = employee.PositionShortNameAR,
                PositionShortNameEN = employee.PositionShortNameEN
            };
        }

        #endregion Employee

        #region Appraisal

        /// <summary>
        /// Flattens AppraisalDetails into the view model, exposes AppraiserPersonID as PersonID and
        /// derives the permission flags. Each objective and competence insert, update or delete
        /// permission is true only when both the general flag and its status-specific flag are
        /// true. PeriodCode is read with instance Equals, so it must be non-null or the mapping
        /// throws NullReferenceException.
        /// </summary>
        public static AppraisalViewModel MapAppraisal(AppraisalDetails appraisal)
        {
            if (appraisal == null) return null;

            // The two ViewScore flags and StarRatingView turn off while PeriodCode equals
            // "APPRAISAL_TMP_PREP_PERIOD", compared ordinally and case-sensitively. For example,
            // ObjectiveViewScore and ObjectiveStatusViewScore both true give false with that code
            // and true with any other. StarRatingView is simply the negated period test.
            return new AppraisalViewModel
            {
                AppraisalID = appraisal.AppraisalID,
                PlanID = appraisal.PlanID,
                PersonID = appraisal.AppraiserPersonID,
                AppraisalPurposeAR = appraisal.AppraisalTypeAR,
                AppraisalPurposeEN = appraisal.AppraisalTypeEN,
                SystemStatus = appraisal.AppraisalSystemStatus,
                SystemStatusAR = appraisal.AppraisalSystemStatusAR,
                SystemStatusEN = appraisal.AppraisalSystemStatusEN,
                AppraisalPeriodStartDateHijri = appraisal.AppraisalPeriodStartDateHijri,
                AppraisalPeriodEndDateHijri = appraisal.AppraisalPeriodEndDateHijri,
                AppraisalPeriodEndDate = appraisal.AppraisalPeriodEndDate,
                AppraisalPeriodStartDate = appraisal.AppraisalPeriodStartDate,
                Type = appraisal.Type,
                Status = appraisal.Status,
                OverallPerformanceComments = appraisal.OverallPerformanceComments,
                OverallPerformanceLevelID = appraisal.OverallPerformanceLevelID,
                AssignmentID = appraisal.AssignmentID,
                ShowOverallRating = appraisal.ShowOverallRating,
                UpdateAppraisal = appraisal.UpdateAppraisal,
                OfflineStatus = appraisal.OfflineStatus,
                ShowCompetencyRating = appraisal.ShowCompetencyRating,
                ShowObjectiveRating = appraisal.ShowObjectiveRating,
                ShowParticipantRating = appraisal.ShowParticipantRating,
                ProvideOverallFeedback = appraisal.ProvideOverallFeedback,
                RetentionPotential = appraisal.RetentionPotential,
                ShowParticipantDetails = appraisal.ShowParticipantDetails,
                PotentialReadinessLevel = appraisal.PotentialReadinessLevel,
                ShowParticipantComments = appraisal.ShowParticipantComments,
                ShowParticipantName = appraisal.ShowParticipantName,
                AppraisedComments = appraisal.AppraisedComments,
                AppraisalVersion = appraisal.ObjectVersionNumber,
                AppraisalDate = appraisal.AppraisalDate,
                NextAppraisalDate = appraisal.NextAppraisalDate,
                SystemType = appraisal.SystemType,
                SystemParams = appraisal.SystemParams,
                PeriodAppraiseAllowed = appraisal.PeriodAppraiseAllowed,
                ManagerAppraiseAllowed = appraisal.ManagerAppraiseAllowed,
                ManagerFeedbackAllowed = appraisal.ManagerFeedbackAllowed,
                SendForApprovalAllowed = appraisal.SendForApprovalAllowed,
                ShareWithEmployeeAllowed = appraisal.ShareWithEmployeeAllowed,
                ManagerViewAllowed = appraisal.ManagerViewAllowed,
                EmployeeAppraiseAllowed = appraisal.EmployeeAppraiseAllowed,
                EmployeeFeedbackAllowed = appraisal.EmployeeFeedbackAllowed,
                EmployeeApproveAllowed = appraisal.EmployeeApproveAllowed,
                EmployeeViewAllowed = appraisal.EmployeeViewAllowed,
                ObjectiveInsertAllowed = appraisal.ObjectiveInsertAllowed && appraisal.ObjectiveInsertStatusAllowed,
                ObjectiveUpdateAllowed = appraisal.ObjectiveUpdateAllowed && appraisal.ObjectiveUpdateStatusAllowed,
                ObjectiveDeleteAllowed = appraisal.ObjectiveDeleteAllowed && appraisal.ObjectiveDeleteStatusAllowed,
                ObjectiveViewScore = appraisal.ObjectiveViewScore && appraisal.ObjectiveStatusViewScore && !appraisal.PeriodCode.Equals("APPRAISAL_TMP_PREP_PERIOD"),
                ObjectivesView = appraisal.ObjectivesView,
                CompetenceUpdateAllowed = appraisal.CompetenceUpdateAllowed && appraisal.CompetenceUpdateStatusAllowed,
                CompetenceDeleteAllowed = appraisal.CompetenceDeleteAllowed && appraisal.CompetenceDeleteStatusAllowed,
                CompetencyViewScore = appraisal.CompetencyViewScore && appraisal.CompetencyStatusViewScore && !appraisal.PeriodCode.Equals("APPRAISAL_TMP_PREP_PERIOD"),
                CompetenciesView = appraisal.CompetenciesView,
                StarRatingView = !appraisal.PeriodCode.Equals("APPRAISAL_TMP_PREP_PERIOD"),
                FillOverallPerformance = appraisal.FillOverallPerformance
            };
        }

        /// <summary>
        /// Unlike MapObjectives, ToList maps every appraisal immediately and returns a fixed list,
        /// so later enumerations reuse the same instances. Null elements map to null entries, and a
        /// null argument throws ArgumentNullException.
        /// </summary>
        public static IEnumerable<AppraisalViewModel> MapAppraisals(IEnumerable<AppraisalDetails> appraisals)
        {
            return appraisals.Select(MapAppraisal).ToList();
        }

        #endregion Appraisal

        #region Competency

        /// <summary>
        /// Renames data fields to view names, such as RatingLevelID to PerformanceRating and
        /// WeightingLevelID to WeighingScale. BehavioralIndicator is copied here, but
        /// MapCompetencyView does not copy it back.
        /// </summary>
        public static CompetencyViewModel MapCompetency(CompetenceDetails competency)
        {
            if (competency == null) return null;

            return new CompetencyViewModel
            {
                CompetenceId = competency.CompetenceID,
                CompetenceElementID = competency.CompetenceElementID,
                Name = competency.Name,
                Comments = competency.Comments,
                PartyId = competency.PartyID,
                CompetencyVersion = competency.ObjectVersionNumber,
                ProficiencyLevel = competency.ProficiencyLevelID,
                PerformanceRating = competency.RatingLevelID,
                WeighingScale = competency.WeightingLevelID,
                TypeAR = competency.TypeAR,
                TypeEN = competency.TypeEN,
                BehavioralIndicator = competency.BehavioralIndicator,
                ProfOrPerfCode = competency.ProfOrPerfFlag
            };
        }

        /// <summary>
        /// Materialized with ToList, like MapAppraisals, so the competencies are mapped once at
        /// call time.
        /// </summary>
        public static IEnumerable<CompetencyViewModel> MapCompetencies(IEnumerable<CompetenceDetails> competences)
        {
            return competences.Select(MapCompetency).ToList();
        }

        /// <summary>
        /// Inverse of MapCompetency for every field except BehavioralIndicator, which has no
        /// assignment here and stays at its default.
        /// </summary>
        public static CompetenceDetails MapCompetencyView(CompetencyViewModel competency)
        {
            if (competency == null) return null;

            return new CompetenceDetails
            {
                CompetenceID = competency.CompetenceId,
                CompetenceElementID = competency.CompetenceElementID,
                Name = competency.Name,
                Comments = competency.Comments,
                PartyID = competency.PartyId,
                ObjectVersionNumber = competency.CompetencyVersion,
                ProficiencyLevelID = competency.ProficiencyLevel,
                RatingLevelID = competency.PerformanceRating,
                WeightingLevelID = competency.WeighingScale,
                TypeAR = competency.TypeAR,
                TypeEN = competency.TypeEN,
                ProfOrPerfFlag = competency.ProfOrPerfCode
            };
        }

        /// <summary>
        /// Sets only the name, comments and three level IDs. CompetenceID, CompetenceElementID,
        /// PartyID and ObjectVersionNumber are not set and keep their defaults.
        /// </summary>
        public static CompetenceDetails MapCompetencyAdd(CompetencyAddModel model)
        {
            if (model == null) return null;
            return new CompetenceDetails
            {
                Name = model.Name,
                Comments = model.Comments,
                RatingLevelID = model.PerformanceRating,
                ProficiencyLevelID = model.ProficiencyLevel,
                WeightingLevelID = model.WeightingLevel
            };
        }

        /// <summary>
        /// Sets the identity, element ID and version along with the editable fields. Unlike
        /// MapCompetencyView, it leaves PartyID, TypeAR and TypeEN unset.
        /// </summary>
        public static CompetenceDetails MapCompetencyUpdate(CompetencyUpdateModel model)
        {
            if (model == null) return null;

            return new CompetenceDetails
            {
                CompetenceID = model.CompetencyId,
                CompetenceElementID = model.CompetencyElementId,
                Name = model.Name,
                Comments = model.Comments,
                ObjectVersionNumber = model.CompetencyVersion,
                ProficiencyLevelID = model.ProficiencyLevel,
                RatingLevelID = model.PerformanceRating,
                WeightingLevelID = model.WeightingLevel,
                ProfOrPerfFlag = model.profOrPerfCode
            };
        }

        #endregion competency

        #region appraisalupdate

        /// <summary>
        /// Has no null check, so a null appraisal throws NullReferenceException and callers must
        /// pass a non-null model. PersonID goes back to AppraiserPersonID, AppraisalVersion to
        /// ObjectVersionNumber and SystemStatus to AppraisalSystemStatus. None of the permission
        /// flags, Hijri period dates or Arabic and English status texts that MapAppraisal fills are
        /// set here.
        /// </summary>
        public static AppraisalDetails MapAppraisalUpdateRequest(AppraisalUpdateModel appraisal)
        {
            return new AppraisalDetails
            {
                AppraisalID = appraisal.AppraisalID,
                PlanID = appraisal.PlanID,
                AppraiserPersonID = appraisal.PersonID,
                AppraisalPeriodEndDate = appraisal.AppraisalPeriodEndDate,
                AppraisalPeriodStartDate = appraisal.AppraisalPeriodStartDate,
                Type = appraisal.Type,
                Status = appraisal.Status,
                OverallPerformanceComments = appraisal.OverallPerformanceComments,
                OverallPerformanceLevelID = appraisal.OverallPerformanceLevelID,
                AssignmentID = appraisal.AssignmentID,
                ShowOverallRating = appraisal.ShowOverallRating,
                UpdateAppraisal = appraisal.UpdateAppraisal,
                OfflineStatus = appraisal.OfflineStatus,
                ShowCompetencyRating = appraisal.ShowCompetencyRating,
                ShowObjectiveRating = appraisal.ShowObjectiveRating,
                ShowParticipantRating = appraisal.ShowParticipantRating,
                ProvideOverallFeedback = appraisal.ProvideOverallFeedback,
                RetentionPotential = appraisal.RetentionPotential,
                ShowParticipantDetails = appraisal.ShowParticipantDetails,
                PotentialReadinessLevel = appraisal.PotentialReadinessLevel,
                ShowParticipantComments = appraisal.ShowParticipantComments,
                ShowParticipantName = appraisal.ShowParticipantName,
                AppraisedComments = appraisal.AppraisedComments,
                NextAppraisalDate = appraisal.NextAppraisalDate,
                ObjectVersionNumber = appraisal.AppraisalVersion,
                AppraisalDate = appraisal.AppraisalDate,
                AppraisalSystemStatus = appraisal.SystemStatus,
                SystemType = appraisal.SystemType,
                SystemParams = appraisal.SystemParams,
            };
        }

        #endregion appraisalupdate
        #region TeamAppraisalHistory
        /// <summary>
        /// Returns a deferred projection that copies the year, the Hijri year and
        /// OverallPerformanceLevelCount for each history record. It maps again on every
        /// enumeration, and a null appraisalHistory throws ArgumentNullException.
        /// </summary>
        public static IEnumerable<AppraisalTeamHistoryViewModel> MapTeamAppraisalHistory(IEnumerable<AppraisalTeamHistory> appraisalHistory, IEnumerable<Lookup> performanceLookup)
        {
            return appraisalHistory.Select(a =>new AppraisalTeamHistoryViewModel
            {
                AppraisalYear = a.AppraisalYear,
                AppraisalYearHijri = a.AppraisalYearHijri,
                OverallPerformanceLevelCount = a.OverallPerformanceLevelCount
            });


        }
        #endregion
        #region Functions

        /// <summary>
        /// Resolves a status or legend code to its colour. Null or empty gives "black", and a
        /// listed code gives its hex value, for example "COMPLETED" gives "#00C851". Any other
        /// non-empty code, including whitespace or different letter case, throws
        /// KeyNotFoundException because the dictionary indexer throws on a missing key.
        /// </summary>
        public static string GetLegendCodeColor(string lookupCode)
        {
            if (!string.IsNullOrEmpty(lookupCode))
                return _legendCodeColors[lookupCode];
            return "black";
        }

        #endregion Functions
    }
}
