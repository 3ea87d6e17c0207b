/*
 * Plays one learning course in a WebView. The toolbar title comes from the "courseName" Intent
 * extra, and the page comes from the courseContentUrl field. OnPostCreate reads the extra, binds
 * the views and then loads the page, so the title and the WebView exist before use. Choosing the
 * toolbar's home item closes the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Webkit;
using System;
using System.Threading.Tasks;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LearningCoursePlayActivity : BaseActivity
    {
        AppBarLayout uiEmployeeLearningCoursePlayAppBar;
        Toolbar uiEmployeeLearningCoursePlayToolbar;

        WebView uiLearningCourseContent;

        /// <summary>
        /// If the extra is missing, GetStringExtra returns null and overwrites this empty default.
        /// </summary>
        string courseName = "";
        /// <summary>
        /// This content URL is fixed and is not read from the Intent.
        /// </summary>
        string courseContentUrl = "http://203.0.113.10:2020/course1/index.html";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LearningCoursePlay);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // ReadArguments runs first so that PrepareLayout can put the course name in the
            // toolbar.
            ReadArguments();
            PrepareLayout();
            // The returned Task is not awaited; any exception inside is handled by LoadData's own
            // catch.
            LoadData();
        }
        private void PrepareLayout()
        {
            uiEmployeeLearningCoursePlayAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeLearningCoursePlayAppBar);
            uiEmployeeLearningCoursePlayToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeLearningCoursePlayToolbar);

            uiLearningCourseContent = FindViewById<WebView>(Resource.Id.uiLearningCourseContent);
            uiEmployeeLearningCoursePlayToolbar.Title = courseName;
        }

        private void ReadArguments()
        {
            courseName = Intent.GetStringExtra("courseName");
        }

        private async Task LoadData()
        {
            try
            {
                // Passing true also clears the disk cache, so the page is fetched again on each
                // open.
                uiLearningCourseContent.ClearCache(true);

                // The settings are applied before LoadUrl so the first page loads with scripts,
                // images, zoom, Web SQL databases and DOM storage enabled.
                uiLearningCourseContent.Settings.JavaScriptEnabled = true;
                uiLearningCourseContent.Settings.LoadsImagesAutomatically = true;
                uiLearningCourseContent.Settings.BuiltInZoomControls = true;
                uiLearningCourseContent.Settings.DatabaseEnabled = true;
                uiLearningCourseContent.Settings.DomStorageEnabled = true;

                uiLearningCourseContent.LoadUrl(courseContentUrl);
            }
            catch (Exception ex)
            {
                // Any failure is passed to the app-wide handler with this activity as context.
                MelvovanApp.HandleException(ex, this);
            }
        }
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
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
