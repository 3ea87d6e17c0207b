/*
 * Shows one employee's personal, contact and employment details in three collapsible sections,
 * fetched by the employee number passed in the fragment arguments. Once the view exists,
 * OnViewCreated calls PrepareLayout to find views and attach handlers, then starts LoadData; the
 * order matters because LoadData uses the swipe-refresh view that PrepareLayout finds. LoadData
 * fetches the profile into employeeDetails through the human-resources service and fills the text
 * views from it. It then raises EmployeeInfoLoaded whether or not the fetch succeeded. Pulling the
 * swipe-refresh layout runs the same LoadData path again.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;

using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;

using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;

using Melvovan.Shared;

using FFImageLoading;
using FFImageLoading.Transformations;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeePersonalInfoFragment: Android.Support.V4.App.Fragment
    {
        #region Widget Members

        /// <summary>
        /// Found once in PrepareLayout; LoadData posts its spinner changes to this view, so it must
        /// be set before the first load.
        /// </summary>
        private SwipeRefreshLayout uiEmployeePersonalInfoSwipeRefresh;

        private ImageView uiBasicInfoIcon;
        private ImageButton uiBasicInfoToggle;
        private LinearLayout uiBasicInfoBodyLayout;
        private View uiBasicInfoLine;

        private ImageView uiContactInfoIcon;
        private ImageButton uiContactInfoToggle;
        private LinearLayout uiContactInfoBodyLayout;
        private View uiContactInfoLine;

        private ImageView uiEmploymentInfoIcon;
        private ImageButton uiEmploymentInfoToggle;
        private LinearLayout uiEmploymentInfoBodyLayout;
        private View uiEmploymentInfoLine;

        #endregion

        #region Members

        /// <summary>
        /// Last profile fetched. It stays null until a fetch succeeds and keeps its old value when
        /// a refresh throws or the employee number is blank, so EmployeeInfoLoaded can carry null
        /// or earlier data.
        /// </summary>
        private Employee employeeDetails;

        /// <summary>
        /// True from the start of LoadData until its finally block.
        /// </summary>
        private bool isLoading = false;

        #endregion

        #region Events

        /// <summary>
        /// Raised from LoadData's finally block after every load attempt, successful or not, with
        /// employeeDetails as the argument; subscribers must allow for null.
        /// </summary>
        public event EventHandler<Employee> EmployeeInfoLoaded;

        #endregion

        #region Lifecycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates without attaching (false) because the fragment manager adds the returned view
        /// to the container itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_employee_personal_info, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Prepare Fragement layout
            PrepareLayout();

            // Load data
            LoadData();
        }

        #endregion
        
        #region Private Methods

        /// <summary>
        /// Finds the section views once and keeps them in fields, which LoadData and the toggle
        /// handlers read later. Handlers are added with +=, so running this twice on the same view
        /// would fire each handler twice.
        /// </summary>
        private void PrepareLayout()
        {
            // Get references to views
            uiEmployeePersonalInfoSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeePersonalInfoSwipeRefresh);

            uiBasicInfoIcon = View.FindViewById<ImageView>(Resource.Id.uiBasicInfoIcon);
            uiBasicInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiBasicInfoToggle);
            uiBasicInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiBasicInfoBodyLayout);
            uiBasicInfoLine = View.FindViewById<View>(Resource.Id.uiBasicInfoLine);

            uiContactInfoIcon = View.FindViewById<ImageView>(Resource.Id.uiContactInfoIcon);
            uiContactInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiContactInfoToggle);
            uiContactInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiContactInfoBodyLayout);
            uiContactInfoLine = View.FindViewById<View>(Resource.Id.uiContactInfoLine);

            uiEmploymentInfoIcon = View.FindViewById<ImageView>(Resource.Id.uiEmploymentInfoIcon);
            uiEmploymentInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiEmploymentInfoToggle);
            uiEmploymentInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiEmploymentInfoBodyLayout);
            uiEmploymentInfoLine = View.FindViewById<View>(Resource.Id.uiEmploymentInfoLine);

            // Setup Swipe refresh
            uiEmployeePersonalInfoSwipeRefresh.Refresh += UiEmployeePersonalInfoSwipeRefresh_Refresh;
            uiEmployeePersonalInfoSwipeRefresh.SetColorSchemeResources(Resource.Color.accent);

            // Setup Events
            uiBasicInfoToggle.Click += UiBasicInfoToggle_Click;
            uiContactInfoToggle.Click += UiContactInfoToggle_Click;
            uiEmploymentInfoToggle.Click += UiEmploymentInfoToggle_Click;
        }

        /// <summary>
        /// Public so a host can trigger a reload. An exception from the fetch or from filling the
        /// views is passed to MelvovanApp.HandleException and not rethrown, so the returned task
        /// completes normally.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                // Set member state
                isLoading = true;

                // Show Progress

                uiEmployeePersonalInfoSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    // Posting to the view's message queue applies the spinner change on the UI
                    // thread. Because the hide request in finally is posted later, the queue
                    // always runs show before hide.
                    ShowLoadingProgress();
                }));

                // Load Data
                await LoadEmployeeDetails();

                // Show Data
                ShowEmployeePersonalInfo();
            }
            catch (Exception exception)
            {
                // On failure ShowEmployeePersonalInfo is not reached, so the views keep whatever
                // they showed before.
                MelvovanApp.HandleException(exception, Context);
            }
            finally
            {
                // Hide Progress
                uiEmployeePersonalInfoSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    // Queued behind the show request posted at the start of the try block, so the
                    // spinner ends hidden even after a failure.
                    HideLoadingProgress();
                }));

                // Reset member state
                isLoading = false;

                // Raise Loaded Event
                EmployeeInfoLoaded?.Invoke(this, employeeDetails);
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeePersonalInfoSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeePersonalInfoSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Expects an "employeeNumber" string in Arguments. A missing or whitespace value skips the
        /// request and leaves employeeDetails as it was, so the next step either refills the same
        /// data or returns early on null.
        /// </summary>
        private async Task LoadEmployeeDetails()
        {
            string employeeNumber = Arguments.GetString("employeeNumber", "");

            if (!string.IsNullOrWhiteSpace(employeeNumber))
            {
                // Get Employee Details
                var vEmployeeDetails = await MelvovanApp.HumanResourcesService.GetEmployeeProfileAsync(employeeNumber, MelvovanApp.CurrentLanguage);

                // Save in memory
                employeeDetails = vEmployeeDetails;
            }
        }

        /// <summary>
        /// Fills every field from employeeDetails. It picks Arabic or English names by
        /// MelvovanApp.IsArabicLocale and Hijri or Gregorian dates by the cached user's setting.
        /// The text views are looked up on each call instead of being kept in fields. It returns
        /// without touching them when nothing has been loaded.
        /// </summary>
        private void ShowEmployeePersonalInfo()
        {
            // Load employee personal info

            if (employeeDetails == null)
                return;

            // The cached user supplies both the date format and the calendar choice used below.
            Identity.User user = Data.CachedDataObjects.User;
            string defaultDateFormat = user.DefaultDateFormat;

            // Define UI Controls
           TextView txtEmployeeDetailsPageTitle = View.FindViewById<TextView>(Resource.Id.txtEmployeeDetailsPageTitle);
            TextView txtEmployeeND = View.FindViewById<TextView>(Resource.Id.txtEmployeeND);
            TextView txtEmployeeNationalNumber = View.FindViewById<TextView>(Resource.Id.txtEmployeeNationalNumber);
            TextView txtEmployeeGender = View.FindViewById<TextView>(Resource.Id.txtEmployeeGender);
            TextView txtEmployeeBirthDate = View.FindViewById<TextView>(Resource.Id.txtEmployeeBirthDate);
            TextView txtEmployeePlaceOfBirth = View.FindViewById<TextView>(Resource.Id.txtEmployeePlaceOfBirth);
            TextView txtEmployeeNationality = View.FindViewById<TextView>(Resource.Id.txtEmployeeNationality);
            TextView txtEmployeeBloodType = View.FindViewById<TextView>(Resource.Id.txtEmployeeBloodType);
            TextView txtEmployeeQual = View.FindViewById<TextView>(Resource.Id.txtEmployeeQual);
            TextView txtEmployeeMobile = View.FindViewById<TextView>(Resource.Id.txtEmployeeMobile);
            TextView txtEmployeePhone = View.FindViewById<TextView>(Resource.Id.txtEmployeePhone);
            TextView txtEmployeeEmail = View.FindViewById<TextView>(Resource.Id.txtEmployeeEmail);
            TextView txtEmployeeOfficeNumber = View.FindViewById<TextView>(Resource.Id.txtEmployeeOfficeNumber);
            TextView txtEmployeeArea = View.FindViewById<TextView>(Resource.Id.txtEmployeeArea);
            TextView txtEmployeeCity = View.FindViewById<TextView>(Resource.Id.txtEmployeeCity);
            TextView txtEmployeeCountry = View.FindViewById<TextView>(Resource.Id.txtEmployeeCountry);
            TextView txtEmployeeRank = View.FindViewById<TextView>(Resource.Id.txtEmployeeRank);
            TextView txtEmployeeJop = View.FindViewById<TextView>(Resource.Id.txtEmployeeJop);
            TextView txtEmployeeJopOrganization = View.FindViewById<TextView>(Resource.Id.txtEmployeeJopOrganization);
            TextView txtEmployeeFirstHighDate = View.FindViewById<TextView>(Resource.Id.txtEmployeeFirstHighDate);
            TextView txtEmployeeRankData = View.FindViewById<TextView>(Resource.Id.txtEmployeeRankData);
            TextView txtEmployeeBankData = View.FindViewById<TextView>(Resource.Id.txtEmployeeBankData);
            TextView txtEmployeeEmployeeIBAN = View.FindViewById<TextView>(Resource.Id.txtEmployeeEmployeeIBAN);

            // Check to use hijri date or not
            bool useHijriCalender = user.IsHijriCalendar;

            // Fill UI Controls
            txtEmployeeND.Text = employeeDetails.Number;
            // Falls back to the Iqama number when the national number is null, empty or
            // whitespace.
            txtEmployeeNationalNumber.Text = !string.IsNullOrWhiteSpace(employeeDetails.NationalNumber) ? employeeDetails.NationalNumber: employeeDetails.IqamaNumber;
            txtEmployeeGender.Text = MelvovanApp.IsArabicLocale ? employeeDetails.GenderAR: employeeDetails.GenderEN;
            // Hijri dates arrive as ready-made strings, while Gregorian dates are formatted with
            // the user's default format. Both hire dates below follow the same rule.
            txtEmployeeBirthDate.Text = useHijriCalender ? employeeDetails.BirthDateHijri : CommonOperations.GetDateString(employeeDetails.BirthDate, defaultDateFormat, false);
            txtEmployeePlaceOfBirth.Text = employeeDetails.PlaceOfBirth;
            txtEmployeeNationality.Text = MelvovanApp.IsArabicLocale ? employeeDetails.NationalityNameAR: employeeDetails.NationalityNameEN;
            txtEmployeeBloodType.Text = employeeDetails.BloodType;
            txtEmployeeQual.Text = MelvovanApp.IsArabicLocale ? employeeDetails.QualificationNameAR: employeeDetails.QualificationNameEN;
            txtEmployeeMobile.Text = employeeDetails.Mobile;
            // Appends the extension after a comma only when it has text. For example, Phone
            // "1234567" with ExtensionNumber "89" shows "1234567, 89", and with a blank extension
            // just "1234567".
            txtEmployeePhone.Text = employeeDetails.Phone + (!string.IsNullOrWhiteSpace(employeeDetails.ExtensionNumber) ? ", " + employeeDetails.ExtensionNumber : "");
            txtEmployeeEmail.Text = employeeDetails.Email;
            txtEmployeeOfficeNumber.Text = employeeDetails.OfficeNumber;
            txtEmployeeArea.Text = MelvovanApp.IsArabicLocale ? employeeDetails.AreaNameAR: employeeDetails.AreaNameEN;
            txtEmployeeCity.Text = MelvovanApp.IsArabicLocale ? employeeDetails.CityNameAR: employeeDetails.CityNameEN;
            txtEmployeeCountry.Text = MelvovanApp.IsArabicLocale ? employeeDetails.CountryNameAR: employeeDetails.CountryNameEN;
            txtEmployeeRank.Text = MelvovanApp.IsArabicLocale ? employeeDetails.RankNameAR: employeeDetails.RankNameEN;
            txtEmployeeJop.Text = MelvovanApp.IsArabicLocale ? employeeDetails.JobNameAR: employeeDetails.JobNameEN;
            txtEmployeeJopOrganization.Text = MelvovanApp.IsArabicLocale ? employeeDetails.JobOrganizationNameAR: employeeDetails.JobOrganizationNameEN;
            txtEmployeeFirstHighDate.Text = useHijriCalender ? employeeDetails.FirstHireDateHijri : CommonOperations.GetDateString(employeeDetails.FirstHireDate, defaultDateFormat, false);
            txtEmployeeRankData.Text = useHijriCalender ? employeeDetails.CurrentHireDateHijri : CommonOperations.GetDateString(employeeDetails.CurrentHireDate, defaultDateFormat, false);
            // Shows the bank name in the current language, then " - " and the branch when the
            // branch has text, e.g. "Bank A - Main"; a blank branch leaves just the bank name.
            txtEmployeeBankData.Text = (MelvovanApp.IsArabicLocale ? employeeDetails.BankNameAR : employeeDetails.BankNAmeEN) + (!string.IsNullOrWhiteSpace(employeeDetails.BankBranchName) ? " - " + employeeDetails.BankBranchName : "");  
            txtEmployeeEmployeeIBAN.Text = employeeDetails.IBAN;
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// LoadData's task is not awaited, so the handler returns at once and the load finishes on
        /// its own.
        /// </summary>
        private void UiEmployeePersonalInfoSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Flips the section between Visible and Gone; any state other than Visible becomes
        /// Visible. The icon is then chosen from the new state: down-circle when open, up-circle
        /// when collapsed.
        /// </summary>
        private void UiBasicInfoToggle_Click(object sender, EventArgs e)
        {
            uiBasicInfoBodyLayout.Visibility = uiBasicInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiBasicInfoToggle.SetImageDrawable(uiBasicInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_circle_white_24dp) : Activity.GetDrawable(Resource.Drawable.ic_arrow_drop_up_circle_white_24dp));
        }

        /// <summary>
        /// Same open/close logic as the basic section, applied to the contact section's body and
        /// toggle.
        /// </summary>
        private void UiContactInfoToggle_Click(object sender, EventArgs e)
        {
            uiContactInfoBodyLayout.Visibility = uiContactInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiContactInfoToggle.SetImageDrawable(uiContactInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_circle_white_24dp) : Activity.GetDrawable(Resource.Drawable.ic_arrow_drop_up_circle_white_24dp));
        }

        /// <summary>
        /// Same open/close logic as the basic section, applied to the employment section's body and
        /// toggle.
        /// </summary>
        private void UiEmploymentInfoToggle_Click(object sender, EventArgs e)
        {
            uiEmploymentInfoBodyLayout.Visibility = uiEmploymentInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiEmploymentInfoToggle.SetImageDrawable(uiEmploymentInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_circle_white_24dp) : Activity.GetDrawable(Resource.Drawable.ic_arrow_drop_up_circle_white_24dp));
        }

        #endregion
    }
}
