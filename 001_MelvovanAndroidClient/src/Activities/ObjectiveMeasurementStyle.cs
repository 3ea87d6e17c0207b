/*
 * Shows one objective's measurement style as a read-only screen, built from a serialized
 * ObjectiveViewModel passed in the "objective" intent extra. OnCreate inflates the layout, and
 * OnPostCreate first looks up every view with PrepareLayout and then fills them with ShowData.
 * ShowData picks Arabic or English text by the app locale and formats values and dates from the
 * cached user's settings. Percent-based objectives get different labels and a "%" suffix. The
 * toolbar's home button closes the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ObjectiveMeasurementStyle : BaseActivity
    {
        /// <summary>
        /// View references assigned by PrepareLayout; ShowData dereferences all of them, so
        /// PrepareLayout has to run first.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar uiObjectiveMeasurementStyleToolbar;
        private TextView uiObjectiveName;
        private ImageView uiEmployeeAvatar;
        private TextView uiEmployeeName;
        private TextView uiEmployeePosition;
        private TextView uiMeasurementPattern;
        private TextView uiMeasurementName;
        private TextView uiMeasurementUnit;
        private TextView uiMeasurementType;
        private TextView uiTargetValueLabel;
        private TextView uiActualValueLabel;
        private TextView uiTargetValue;
        private TextView uiActualValue;
        private TextView uiStartDate;
        private TextView uiTargetDate;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_objective_measurement_style);
        }

        /// <summary>
        /// Runs after OnCreate has set the content view, so the FindViewById lookups in
        /// PrepareLayout can find the layout's views.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            PrepareLayout();
            // ShowData runs synchronously up to the avatar download, so every field after that
            // await is filled only once the avatar load completes.
            ShowData();
        }

        private void PrepareLayout()
        {
            uiObjectiveMeasurementStyleToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.objectiveMeasurementStyleToolbar);
            uiObjectiveName = FindViewById<TextView>(Resource.Id.objectiveName);

            uiEmployeeAvatar = FindViewById<ImageView>(Resource.Id.employeeAvatar);
            uiEmployeeName = FindViewById<TextView>(Resource.Id.employeeName);
            uiEmployeePosition = FindViewById<TextView>(Resource.Id.employeePosition);

            uiMeasurementPattern = FindViewById<TextView>(Resource.Id.measurementPattern);
            uiMeasurementName = FindViewById<TextView>(Resource.Id.measurementName);
            uiMeasurementUnit = FindViewById<TextView>(Resource.Id.uomName);
            uiMeasurementType = FindViewById<TextView>(Resource.Id.measurementType);

            uiTargetValueLabel = FindViewById<TextView>(Resource.Id.targetValueLabel);
            uiActualValueLabel = FindViewById<TextView>(Resource.Id.actualValueLabel);
            uiTargetValue = FindViewById<TextView>(Resource.Id.targetValue);
            uiActualValue = FindViewById<TextView>(Resource.Id.actualValue);
            uiStartDate = FindViewById<TextView>(Resource.Id.startDate);
            uiTargetDate = FindViewById<TextView>(Resource.Id.targetDate);

        }

        private async Task ShowData()
        {
            // The launching code must put the JSON of an ObjectiveViewModel under the "objective"
            // extra; every later step reads from this object.
            var objective = JsonConvert.DeserializeObject<ObjectiveViewModel>(Intent.GetStringExtra("objective"));

            bool arabic = MelvovanApp.IsArabicLocale;
            var appUser = CachedDataObjects.User;
            // The user object comes from CachedDataObjects, which falls back to stored preferences
            // when memory holds nothing.
            string dateFormat = appUser.DefaultDateFormat;
            // ToUpper makes the match case-insensitive, so "per" or "Per" also count as percent.
            // This flag drives both labels and the "%" suffix below.
            bool isPercent = objective.UOMCode.ToUpper() == "PER";
            var url = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(objective.Employee.Number, MelvovanApp.CurrentLanguage);

            // Sets the default avatar first so a placeholder shows while LoadAvatar fetches the
            // picture from the profile-pic endpoint.
            uiEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarSmallAccent);
            await Graphics.LoadAvatar(url.Url, uiEmployeeAvatar, AvatarSizeConstants.Small, Graphics.DefaultAccentColorAlpha);
            uiEmployeeName.Text = arabic ? objective.Employee.FullNameAR : objective.Employee.FullNameEN;
            uiEmployeePosition.Text = arabic ? objective.Employee.PositionShortNameAR : objective.Employee.PositionShortNameEN;

            uiObjectiveMeasurementStyleToolbar.Subtitle = objective.Name;

            uiMeasurementPattern.Text = arabic ? objective.MeasurementStyleDescriptionAR : objective.MeasurementStyleDescriptionEN;
            uiMeasurementName.Text = objective.MeasureName;
            uiMeasurementUnit.Text = arabic ? objective.UOMDescriptionAR : objective.UOMDescriptionEN;
            uiMeasurementType.Text = arabic ? objective.MeasurementTypeDescriptionAR : objective.MeasurementTypeDescriptionEN;
            // Percent objectives show the greater_equal_to and progress5 labels; every other unit
            // shows greater_than and end_value.
            uiTargetValueLabel.Text = isPercent ? GetString(Resource.String.greater_equal_to) : GetString(Resource.String.greater_than);
            uiActualValueLabel.Text = isPercent ? GetString(Resource.String.progress5) : GetString(Resource.String.end_value);
            // A null value shows as "0". The "0.##" format keeps at most two decimals and drops
            // trailing zeros, so 12.5 gives "12.5", 3.456 gives "3.46" and 7 gives "7"; a percent
            // unit then appends "%", giving "12.5%".
            uiTargetValue.Text = (objective.TargetValue == null ? "0" : objective.TargetValue?.ToString("0.##")) + (isPercent ? "%" : "");
            uiActualValue.Text = (objective.ActualValue == null ? "0" : objective.ActualValue?.ToString("0.##")) + (isPercent ? "%" : "");
            // Hijri-calendar users see the Hijri date string from the objective as-is; others get
            // the Gregorian StartDate in the user's DefaultDateFormat.
            uiStartDate.Text = appUser.IsHijriCalendar ? objective.StartDateHijri : CommonOperations.GetDateString(objective.StartDate, dateFormat, false);
            // TargetDate is nullable, so Gregorian users see an empty text when it is missing
            // instead of a formatted date.
            uiTargetDate.Text = appUser.IsHijriCalendar ? objective.TargetDateHijri : objective.TargetDate == null ? "" : CommonOperations.GetDateString(objective.TargetDate.Value, dateFormat, false);
        }

        /// <summary>
        /// The toolbar home (up) item finishes the activity and returns to the previous screen;
        /// other items go to the base handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
