/*
 * Shows a cancelable dialog that summarizes one employee's objective, which arrives as JSON under
 * the "objective" argument. OnCreate deserializes that argument into the objective field.
 * OnCreateDialog then runs PrepareLayout to inflate the layout and bind the view fields, and only
 * after that does ShowEmployeeObjectiveStatus fill those views, so this order must hold. The text
 * shown depends on the app's Arabic-locale flag and on the cached user's calendar and date format.
 * Tapping anywhere on the root view shows or hides the objective actions panel.
 */
using System;
using Android;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.HumanResources;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Newtonsoft.Json;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeeObjectiveStatusFragment : DialogFragment
    {
        /// <summary>
        /// View references are assigned once in PrepareLayout and stay null until it runs.
        /// </summary>
        ImageView uiSelectedEmployeeAvatar;
        TextView uiSelectedEmployeeName;
        TextView uiSelectedEmployeePosition;
        ImageView uiObjectiveImage;
        TextView uiObjectiveName;
        TextView uiObjectiveStatus;
        TextView uiTargetValueLabel;
        TextView uiActualValueLabel;
        TextView uiTargetValue;
        TextView uiActualValue;
        TextView uiStartDate;
        TextView uiTargetDate;
        FrameLayout uiObjectiveActions;
        TextView uiObjectiveMeasure;
        TextView uiObjectiveTrack;
        TextView uiObjectiveTrackHistory;

        View rootView;
        private ObjectiveViewModel objective;
        private bool isLoading = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // In the DialogFragment lifecycle OnCreate runs before OnCreateDialog, so objective is
            // already set when the dialog content is filled.
            base.OnCreate(savedInstanceState);
            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog dialog = PrepareLayout().Create();
            // This uses the fields PrepareLayout has just assigned; calling it earlier would touch
            // null views.
            ShowEmployeeObjectiveStatus();

            return dialog;
        }

        private AlertDialog.Builder PrepareLayout()
        {
            // Inflated without a parent because the dialog builder takes ownership of the view
            // through SetView below.
            rootView = Android.Views.LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.employee_objective_status_layout, null, false);
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            Utils.CreateDialogTitle(Context, GetString(Resource.String.objective_status_title), Resource.Drawable.objective);

            uiSelectedEmployeeAvatar = rootView.FindViewById<ImageView>(Resource.Id.selected_employee_avatar);
            uiSelectedEmployeeName = rootView.FindViewById<TextView>(Resource.Id.selected_employee_name);
            uiSelectedEmployeePosition = rootView.FindViewById<TextView>(Resource.Id.selected_employee_position);
            uiObjectiveImage = rootView.FindViewById<ImageView>(Resource.Id.objective_image);
            uiObjectiveName = rootView.FindViewById<TextView>(Resource.Id.objective_name);
            uiObjectiveStatus = rootView.FindViewById<TextView>(Resource.Id.objective_status);
            uiTargetValueLabel = rootView.FindViewById<TextView>(Resource.Id.target_value_label);
            uiActualValueLabel = rootView.FindViewById<TextView>(Resource.Id.actual_value_label);
            uiTargetValue = rootView.FindViewById<TextView>(Resource.Id.target_value);
            uiActualValue = rootView.FindViewById<TextView>(Resource.Id.actual_value);
            uiStartDate = rootView.FindViewById<TextView>(Resource.Id.start_date);
            uiTargetDate= rootView.FindViewById<TextView>(Resource.Id.target_date);
            uiObjectiveActions = rootView.FindViewById<FrameLayout>(Resource.Id.objective_actions);
            uiObjectiveMeasure = rootView.FindViewById<TextView>(Resource.Id.objective_measure);
            uiObjectiveTrack = rootView.FindViewById<TextView>(Resource.Id.objective_track);
            uiObjectiveTrackHistory = rootView.FindViewById<TextView>(Resource.Id.objective_track_history);

            uiSelectedEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);

            rootView.Click += delegate
            {
                // Switches between Visible and Gone, so the hidden panel takes no layout space;
                // the starting state comes from the layout resource.
                uiObjectiveActions.Visibility = uiObjectiveActions.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            };

            uiObjectiveMeasure.Click += UiObjectiveMeasure_Click;
            uiObjectiveTrack.Click += UiObjectiveTrack_Click;
            uiObjectiveTrackHistory.Click += UiObjectiveTrackHistory_Click;

            builder.SetView(rootView);
            builder.SetCancelable(true);

            return builder;
        }

        private void ReadArguments()
        {
            // Expects a JSON-serialized ObjectiveViewModel string under the "objective" key; the
            // JSON literal null gives a null objective, which ShowEmployeeObjectiveStatus treats
            // as nothing to show.
            objective = JsonConvert.DeserializeObject<ObjectiveViewModel>(Arguments.GetString("objective"));
        }

        private void ShowEmployeeObjectiveStatus()
        {
            // With no objective, the views keep their layout defaults and the default avatar set
            // in PrepareLayout.
            if (objective != null)
            {
                var user = CachedDataObjects.User;
                var dateFormat = user.DefaultDateFormat;
                // The comparison ignores case, so "per" or "Per" also count as a percentage;
                // UOMCode must be non-null at this point.
                bool isPercentage = objective.UOMCode.ToUpper() == "PER";
                // The dimension resource is truncated to whole pixels and passed to LoadAvatar as
                // the avatar width.
                int notSelectedAvatarWidth = (int)this.Context.Resources.GetDimension(Resource.Dimension.avatar_width_not_selected);
                // The endpoint is built from the employee number and the current language; only
                // its Url is used.
                string employeeProfilePicUrl = MelvovanApp.HumanResourcesService
                    .GetEmployeeProfilePicEndpoint(objective.Employee.Number, MelvovanApp.CurrentLanguage).Url;
                uiTargetValue.SetTextColor(Graphics.DefaultPrimaryColor);
                uiActualValue.SetTextColor(Graphics.DefaultPrimaryColor);
                uiStartDate.SetTextColor(Graphics.DefaultPrimaryColor);
                uiTargetDate.SetTextColor(Graphics.DefaultPrimaryColor);

                //set avatar
                uiSelectedEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);

                //start loading avatar from Url
                Graphics.LoadAvatar(employeeProfilePicUrl, uiSelectedEmployeeAvatar, AvatarSizeConstants.Small,
                    Android.Graphics.Color.ParseColor(objective.StatusColor), notSelectedAvatarWidth);

                uiSelectedEmployeeName.Text = MelvovanApp.IsArabicLocale ? objective.Employee.FullNameAR : objective.Employee.FullNameEN;
                uiSelectedEmployeePosition.Text = MelvovanApp.IsArabicLocale ? objective.Employee.PositionShortNameAR : objective.Employee.PositionShortNameEN;
                uiObjectiveImage.SetImageDrawable(Graphics.GetObjectiveImage(objective.UOMCode));
                uiObjectiveName.Text = objective.Name;
                uiObjectiveStatus.Text = MelvovanApp.IsArabicLocale ? objective.StatusFlagAR : objective.StatusFlagEN;
                // StatusColor must be a string that Color.ParseColor accepts, such as "#RRGGBB";
                // the same color is also passed to the avatar load above.
                uiObjectiveStatus.Background = Graphics.CreateRoundedRectangleBackground(50, Android.Graphics.Color.ParseColor(objective.StatusColor));
                uiTargetValueLabel.Text = isPercentage ? this.Context.GetString(Resource.String.target_value_percentage) : this.Context.GetString(Resource.String.target_value_number);
                uiActualValueLabel.Text = isPercentage ? this.Context.GetString(Resource.String.actual_value_percentage) : this.Context.GetString(Resource.String.actual_value_number);
                // A null value becomes "0"; otherwise "0.##" keeps at most two decimals and drops
                // trailing zeros, so 12.5 shows as "12.5%" on a percentage objective, 3.456 as
                // "3.46" and 7 as "7".
                uiTargetValue.Text = (objective.TargetValue == null ? "0" : objective.TargetValue?.ToString("0.##")) + (isPercentage ? "%" : "");
                uiActualValue.Text = (objective.ActualValue == null ? "0" : objective.ActualValue?.ToString("0.##")) + (isPercentage ? "%" : "");
                // Hijri users see the model's preformatted Hijri string; other users get StartDate
                // formatted with their default date format.
                uiStartDate.Text = user.IsHijriCalendar ? objective.StartDateHijri : Shared.CommonOperations.GetDateString(objective.StartDate, dateFormat, false);
                // On the Gregorian path a missing TargetDate shows as empty text; the Hijri path
                // shows TargetDateHijri as it is.
                uiTargetDate.Text = user.IsHijriCalendar ? objective.TargetDateHijri : (objective.TargetDate.HasValue ? Shared.CommonOperations.GetDateString(objective.TargetDate.Value, dateFormat, false) : "");
            }
        }

        private void UiObjectiveMeasure_Click(object sender, EventArgs e)
        {

        }

        private void UiObjectiveTrack_Click(object sender, EventArgs e)
        {

        }

        private void UiObjectiveTrackHistory_Click(object sender, EventArgs e)
        {

        }
    }
}
