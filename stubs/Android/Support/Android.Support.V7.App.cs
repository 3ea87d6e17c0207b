// Stand-in for the support v7 activity (Android.Support.V7.App, Android host): an activity with
// fragments whose toolbar can serve as its action bar.
using Android.Graphics.Drawables;
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        /// <summary>
        /// The action bar set by SetSupportActionBar; null until then.
        /// </summary>
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar != null ? new ActionBar(toolbar) : null;
        }
    }

    /// <summary>
    /// The action bar of an AppCompatActivity, shown by its toolbar: the title goes to the
    /// toolbar, and the up indicator becomes the toolbar's navigation icon while home-as-up is on.
    /// </summary>
    public class ActionBar : Java.Lang.Object
    {
        private readonly Android.Support.V7.Widget.Toolbar toolbar;
        private Drawable homeAsUpIndicator;
        private bool displayHomeAsUp;

        internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        public string Title
        {
            get { return toolbar.Title; }
            set { toolbar.Title = value; }
        }

        public bool HomeButtonEnabled { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            displayHomeAsUp = showHomeAsUp;
            toolbar.NavigationIcon = displayHomeAsUp ? homeAsUpIndicator : null;
        }

        public void SetHomeAsUpIndicator(Drawable indicator)
        {
            homeAsUpIndicator = indicator;
            if (displayHomeAsUp)
            {
                toolbar.NavigationIcon = indicator;
            }
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
            HomeButtonEnabled = enabled;
        }
    }
}
