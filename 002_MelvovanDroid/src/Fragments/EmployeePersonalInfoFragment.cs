/*
 * Shows one employee's profile, fetched from the URL passed in the fragment arguments under
 * "employeeProfileUrl", in three collapsible sections with pull-to-refresh. OnViewCreated first
 * binds views and handlers in PrepareLayout, then starts LoadData. LoadData shows the refresh
 * spinner, awaits the service call and fills the text views from the result. Failures are reported
 * through MelvovanApp.HandleException instead of being thrown. Whatever the outcome, LoadData
 * hides the spinner and raises EmployeeInfoLoaded with the current employeeDetails.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Android.Support.V4.App;
using Melvovan.Shared;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.Data;

namespace Melvovan.Droid.Fragments
{
    public class EmployeePersonalInfoFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Raised at the end of every LoadData, including after a failure, so the argument may be
        /// null or a profile from an earlier load.
        /// </summary>
        public event EventHandler<Employee> EmployeeInfoLoaded;

        SwipeRefreshLayout uiEmployeePersonalInfoSwipeRefresh;
        ImageViewAsync uiBasicInfoIcon;
        ImageButton uiBasicInfoToggle;
        LinearLayout uiBasicInfoBodyLayout;
        View uiBasicInfoLine;
        ImageViewAsync uiContactInfoIcon;
        ImageButton uiContactInfoToggle;
        LinearLayout uiContactInfoBodyLayout;
        View uiContactInfoLine;
        ImageViewAsync uiEmploymentInfoIcon;
        ImageButton uiEmploymentInfoToggle;
        LinearLayout uiEmploymentInfoBodyLayout;
        View uiEmploymentInfoLine;

        /// <summary>
        /// The last loaded profile; it is replaced only when a URL is present and the service call
        /// completes, so it can outlive a failed refresh.
        /// </summary>
        Employee employeeDetails;
        bool isLoading = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = ClientTheme.InflateThemedContent(inflater, Resource.Layout.fragment_employee_personal_info, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // PrepareLayout must come first, because LoadData uses the swipe-refresh field that
            // PrepareLayout assigns.
            PrepareLayout();
            // Not awaited; LoadData catches its own exceptions, so the lifecycle call returns
            // while loading continues.
            LoadData();
        }

        private void PrepareLayout()
        {
            // Uses the fragment's View property, which holds the view returned by OnCreateView, so
            // this must run from OnViewCreated or later.
            uiEmployeePersonalInfoSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeePersonalInfoSwipeRefresh);
            uiBasicInfoIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiBasicInfoIcon);
            uiBasicInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiBasicInfoToggle);
            uiBasicInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiBasicInfoBodyLayout);
            uiBasicInfoLine = View.FindViewById<View>(Resource.Id.uiBasicInfoLine);
            uiContactInfoIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiContactInfoIcon);
            uiContactInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiContactInfoToggle);
            uiContactInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiContactInfoBodyLayout);
            uiContactInfoLine = View.FindViewById<View>(Resource.Id.uiContactInfoLine);
            uiEmploymentInfoIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiEmploymentInfoIcon);
            uiEmploymentInfoToggle = View.FindViewById<ImageButton>(Resource.Id.uiEmploymentInfoToggle);
            uiEmploymentInfoBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiEmploymentInfoBodyLayout);
            uiEmploymentInfoLine = View.FindViewById<View>(Resource.Id.uiEmploymentInfoLine);

            uiEmployeePersonalInfoSwipeRefresh.Refresh += UiEmployeePersonalInfoSwipeRefresh_Refresh;
            uiBasicInfoToggle.Click += UiBasicInfoToggle_Click;
            uiContactInfoToggle.Click += UiContactInfoToggle_Click;
            uiEmploymentInfoToggle.Click += UiEmploymentInfoToggle_Click;
        }

        public async Task LoadData()
        {
            try
            {
                isLoading = true;
                // Posted to the view's message queue instead of set directly, so the spinner
                // change runs later on the UI thread.
                uiEmployeePersonalInfoSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    ShowLoadingProgress();
                }));

                await LoadEmployeeDetails();
                // Runs only when the await above succeeds; an exception skips straight to the
                // catch.
                ShowEmployeePersonalInfo();
            }
            catch (Exception e)
            {
                // Shown as a dialog in the fragment's Context. The exception does not propagate,
                // so the finally block still runs and anyone awaiting LoadData sees it complete
                // normally.
                MelvovanApp.HandleException(e, Context, AlertDisplayMode.Dialog, null, false, null);
            }
            finally
            {
                // The hide is posted as well, so it is queued behind the show posted at the start
                // and the spinner ends up off.
                uiEmployeePersonalInfoSwipeRefresh.Post(new CustomRunnable(() =>
                {
                    HideLoadingProgress();
                }));
                isLoading = false;
                EmployeeInfoLoaded?.Invoke(this, employeeDetails);
            }
        }

        void ShowLoadingProgress()
        {
            uiEmployeePersonalInfoSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress()
        {
            uiEmployeePersonalInfoSwipeRefresh.Refreshing = false;
        }

        async Task LoadEmployeeDetails()
        {
            // A missing key gives null, which the check below treats like a blank URL, leaving
            // employeeDetails unchanged.
            string employeeProfileUrl = Arguments.GetString("employeeProfileUrl");
            if (!string.IsNullOrWhiteSpace(employeeProfileUrl))
            {
                // The await resumes on the caller's context, so this assignment and the later UI
                // updates happen back on the UI thread.
                employeeDetails = await EmployeeDataService.GetEmployeeProfileAsync(employeeProfileUrl);
            }
        }

        void ShowEmployeePersonalInfo()
        {
            // Nothing to show until a profile has loaded; the fields keep their previous text.
            if (employeeDetails == null)
            {
                return;
            }

            // Both the date format and the calendar flag come from the cached login.
            LoginInfo loginFields = CachedDataObjects.LoginInfo;
            string dateFormat = loginFields.DefaultDateFormat;

            var uiEMPLOYEE_NO = View.FindViewById<TextView>(Resource.Id.uiEMPLOYEE_NO);
            var uiNATIONAL_NO = View.FindViewById<TextView>(Resource.Id.uiNATIONAL_NO);
            var uiSEX = View.FindViewById<TextView>(Resource.Id.uiSEX);
            var uiBIRTH_DATE = View.FindViewById<TextView>(Resource.Id.uiBIRTH_DATE);
            var uiPLACE_OF_BIRTH = View.FindViewById<TextView>(Resource.Id.uiPLACE_OF_BIRTH);
            var uiNATIONALITY_NAME = View.FindViewById<TextView>(Resource.Id.uiNATIONALITY_NAME);
            var uiBLOOD_TYPE = View.FindViewById<TextView>(Resource.Id.uiBLOOD_TYPE);
            var uiQUALIFICATION = View.FindViewById<TextView>(Resource.Id.uiQUALIFICATION);
            var uiMOBILE = View.FindViewById<TextView>(Resource.Id.uiMOBILE);
            var uiPHONE = View.FindViewById<TextView>(Resource.Id.uiPHONE);
            var uiEMAIL = View.FindViewById<TextView>(Resource.Id.uiEMAIL);
            var uiOFFICE_NO = View.FindViewById<TextView>(Resource.Id.uiOFFICE_NO);
            var uiAREA_NAME = View.FindViewById<TextView>(Resource.Id.uiAREA_NAME);
            var uiCITY_NAME = View.FindViewById<TextView>(Resource.Id.uiCITY_NAME);
            var uiCOUNTRY_NAME = View.FindViewById<TextView>(Resource.Id.uiCOUNTRY_NAME);
            var uiRANK_NAME = View.FindViewById<TextView>(Resource.Id.uiRANK_NAME);
            var uiJOB_NAME = View.FindViewById<TextView>(Resource.Id.uiJOB_NAME);
            var uiJOB_ORG_NAME = View.FindViewById<TextView>(Resource.Id.uiJOB_ORG_NAME);
            var uiFIRST_HIRE_DATE = View.FindViewById<TextView>(Resource.Id.uiFIRST_HIRE_DATE);
            var uiCURRENT_HIRE_DATE = View.FindViewById<TextView>(Resource.Id.uiCURRENT_HIRE_DATE);
            var uiBANK_NAME = View.FindViewById<TextView>(Resource.Id.uiBANK_NAME);
            var uiIBAN = View.FindViewById<TextView>(Resource.Id.uiIBAN);
            // When true, the _H fields are shown as they are; otherwise the _G values are
            // formatted through Common.GetDateString with dateFormat.
            bool useHijriCalendar = loginFields.IsHijriCalendar;

            uiEMPLOYEE_NO.Text = employeeDetails.EMPLOYEE_NO;
            // Falls back to IQAMA_NO when NATIONAL_NO is null or whitespace.
            uiNATIONAL_NO.Text = !string.IsNullOrWhiteSpace(employeeDetails.NATIONAL_NO) ? employeeDetails.NATIONAL_NO : employeeDetails.IQAMA_NO;
            // Each field that has _AR and _EN variants is chosen by MelvovanApp.IsArabicLocale.
            uiSEX.Text = MelvovanApp.IsArabicLocale ? employeeDetails.SEX_AR : employeeDetails.SEX_EN;
            uiBIRTH_DATE.Text = useHijriCalendar ? employeeDetails.BIRTH_DATE_H : Common.GetDateString(employeeDetails.BIRTH_DATE_G, dateFormat, false);
            uiPLACE_OF_BIRTH.Text = employeeDetails.PLACE_OF_BIRTH;
            uiNATIONALITY_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.NATIONALITY_NAME_AR : employeeDetails.NATIONALITY_NAME_EN;
            uiBLOOD_TYPE.Text = employeeDetails.BLOOD_TYPE;
            uiQUALIFICATION.Text = MelvovanApp.IsArabicLocale ? employeeDetails.QLF_NAME_AR : employeeDetails.QLF_NAME_EN;
            uiMOBILE.Text = employeeDetails.MOBILE;
            // The extension is appended after a comma only when it is present: PHONE "0114" with
            // EXTENSION_NO "25" shows "0114, 25", and a blank extension shows "0114".
            uiPHONE.Text = employeeDetails.PHONE + (!string.IsNullOrWhiteSpace(employeeDetails.EXTENSION_NO) ? ", " + employeeDetails.EXTENSION_NO : "");
            uiEMAIL.Text = employeeDetails.EMAIL;
            uiOFFICE_NO.Text = employeeDetails.OFFICE_NO;
            uiAREA_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.AREA_NAME_AR : employeeDetails.AREA_NAME_EN;
            uiCITY_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.CITY_NAME_AR : employeeDetails.CITY_NAME_EN;
            uiCOUNTRY_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.COUNTRY_NAME_AR : employeeDetails.COUNTRY_NAME_EN;
            uiRANK_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.RANK_NAME_AR : employeeDetails.RANK_NAME_EN;
            uiJOB_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.JOB_NAME_AR : employeeDetails.JOB_NAME_EN;
            uiJOB_ORG_NAME.Text = MelvovanApp.IsArabicLocale ? employeeDetails.JOB_ORG_NAME_AR : employeeDetails.JOB_ORG_NAME_EN;
            uiFIRST_HIRE_DATE.Text = useHijriCalendar ? employeeDetails.FIRST_HIRE_DATE_H : Common.GetDateString(employeeDetails.FIRST_HIRE_DATE_G, dateFormat, false);
            uiCURRENT_HIRE_DATE.Text = useHijriCalendar ? employeeDetails.CURRENT_HIRE_DATE_H : Common.GetDateString(employeeDetails.CURRENT_HIRE_DATE_G, dateFormat, false);
            // The branch is joined with " - " only when present, so bank "X" with branch "Main"
            // shows "X - Main". The parentheses make the locale choice apply to the bank name
            // alone.
            uiBANK_NAME.Text = (MelvovanApp.IsArabicLocale ? employeeDetails.BANK_NAME_AR : employeeDetails.BANK_NAME_EN) + (!string.IsNullOrWhiteSpace(employeeDetails.BANK_BRANCH_NAME) ? " - " + employeeDetails.BANK_BRANCH_NAME : "");
            uiIBAN.Text = employeeDetails.IBAN;
        }

        void UiEmployeePersonalInfoSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Not awaited; errors are handled inside LoadData, and its finally block stops the
            // spinner that the pull started.
            LoadData();
        }

        void UiBasicInfoToggle_Click(object sender, EventArgs e)
        {
            // Flips the section between Visible and Gone, then picks the icon from the new state:
            // the open triangle when shown, the closed one when hidden. The other two toggles
            // follow the same pattern for their own sections.
            uiBasicInfoBodyLayout.Visibility = uiBasicInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiBasicInfoToggle.SetImageDrawable(uiBasicInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.openslicetri) : Activity.GetDrawable(Resource.Drawable.closedslicetri));
        }

        void UiContactInfoToggle_Click(object sender, EventArgs e)
        {
            uiContactInfoBodyLayout.Visibility = uiContactInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiContactInfoToggle.SetImageDrawable(uiContactInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.openslicetri) : Activity.GetDrawable(Resource.Drawable.closedslicetri));
        }

        void UiEmploymentInfoToggle_Click(object sender, EventArgs e)
        {
            uiEmploymentInfoBodyLayout.Visibility = uiEmploymentInfoBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiEmploymentInfoToggle.SetImageDrawable(uiEmploymentInfoBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.openslicetri) : Activity.GetDrawable(Resource.Drawable.closedslicetri));
        }
    }
}
