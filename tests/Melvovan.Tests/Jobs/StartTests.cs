/*
 * Drives the whole app through AppFixture to check its start: the branding taken from the service
 * check, a sign-in with a wrong and then a right password, a resumed sign-in before and after a
 * server restart, and the error shown when the service cannot be reached. Each test builds its own
 * fixture inside a using block, so nothing carries over between tests. Screens are read as text
 * dumps, from app.Screen() or from what SignIn returns, and checked by their header line and by
 * substrings. The tests join AppCollection, so xUnit runs them one at a time with the other tests
 * of that collection.
 */
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FFImageLoading.Drawables;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Server;
using Melvovan.Tests.Support;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// The start of the app: the service check with the client's branding, the sign-in, the
    /// resumed sign-in and a service that cannot be reached.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void ServiceCheck_AppliesTheClientsColoursAndLogo()
        {
            using (var app = new AppFixture())
            {
                var info = app.State.Data.ClientAPIInfo;
                var login = (LoginActivity)app.Session.Device.Activities.Top;
                var logo = login.FindViewById<ImageView>(Resource.Id.imageView_login_logo);
                var title = login.FindViewById<TextView>(Resource.Id.text_view_login_title);

                // Only the part before '?' is compared, so any query string on the logo's path
                // does not matter; the cast expects the image loader to have set a
                // SelfDisposingBitmapDrawable.
                Assert.Equal(ReservedConfigurations.ServiceOrigin + "/img/AppLogo.png", ((SelfDisposingBitmapDrawable)logo.Drawable).Path.Split('?')[0]);
                Assert.Equal(ViewStates.Visible, logo.Visibility);
                Assert.Equal(login.GetString(Resource.String.app_name), title.Text);
                Assert.Equal(ViewStates.Visible, title.Visibility);
                // The colours are compared as ARGB integers: the client info's colour strings are
                // parsed and matched against the app-wide colours that the service check set.
                Assert.Equal(Color.ParseColor(info.ClientPrimaryColor).ToArgb(), Graphics.SpecialPrimaryColor.ToArgb());
                Assert.Equal(Color.ParseColor(info.ClientAccentColor).ToArgb(), Graphics.SpecialAccentColor.ToArgb());
            }
        }

        [Fact]
        public void SignIn_WrongPasswordStaysOnTheForm_RightPasswordOpensHomeWithTheEmployee()
        {
            using (var app = new AppFixture())
            {
                // The count taken before the failed attempt lets the test show that a wrong
                // password adds no events at all.
                int events = app.Events.Count;
                string screen = app.SignIn("sara", "Wrong@123");

                Assert.StartsWith("== LoginActivity ==", screen.Trim());
                Assert.Contains("Invalid user name or password", screen);
                // After the failure the form still holds the typed user name.
                Assert.Contains("form: username=[sara]", screen);
                Assert.Equal(events, app.Events.Count);

                screen = app.SignIn("sara", "Sara@123");

                // Employee 1003 is sara's server-side record; its English names and position name
                // give the expected header texts.
                EmployeeRecord sara = app.State.FindEmployee("1003");
                Assert.Contains("activity: HomeActivity", app.Events);
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                Assert.Contains("ui_home_navigation_view_employee_name TextView \"" + sara.Profile.FirstNameEN + " " + sara.Profile.FamilyNameEN + "\"", screen);
                Assert.Contains("ui_home_toolbar_header_subtitle TextView \"" + sara.PositionName(false) + "\"", screen);
            }
        }

        [Fact]
        public void Resume_SkipsTheFormWhileTheTokenHolds_AndAsksAgainAfterTheServerRestarts()
        {
            using (var app = new AppFixture())
            {
                app.SignIn("fahad", "Fahad@123");

                // The app restarts without a new sign-in, and the token kept from the sign-in
                // takes it straight to HomeActivity, showing employee 1004's position.
                app.RestartApp();
                string screen = app.Screen();
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                Assert.Contains("\"" + app.State.FindEmployee("1004").PositionName(false) + "\"", screen);

                app.StopServer();
                // After the server restarts, the saved token no longer lets the app in, so it
                // comes back to the sign-in form with an empty user name.
                app.StartServer();
                app.RestartApp();
                screen = app.Screen();
                Assert.StartsWith("== LoginActivity ==", screen.Trim());
                Assert.Contains("form: username=[]", screen);
                Assert.DoesNotContain("activity: HomeActivity", app.Events);
            }
        }

        [Fact]
        public void ServiceUnreachable_ShowsTheErrorAndClosesTheScreen()
        {
            // With launch: false the app does not start until the server is already stopped, so
            // StartMain runs the service check against an origin that does not answer.
            using (var app = new AppFixture(launch: false))
            {
                app.StopServer();
                app.StartMain();

                string screen = app.Screen();
                Assert.StartsWith("== AlertDialog over LoginActivity ==", screen.Trim());
                // The error text is behind the dialog's toggle, and the click makes it part of the
                // dump.
                app.Click("uiGenericDialog_AdditionalMessage_Toggle");
                // The activity is taken while it is still on top, because its GetString gives the
                // expected text and Top becomes null once the dialog is confirmed.
                var login = app.Session.Device.Activities.Top;
                Assert.Contains(login.GetString(Resource.String.err_service_origin_invalid), app.Screen());

                // Confirming the dialog closes the login screen and leaves the device with no
                // activity.
                app.Dialog("positive");
                Assert.Null(app.Session.Device.Activities.Top);
                Assert.Contains("== no activity ==", app.Screen());
            }
        }
    }
}
