using System;
using System.Collections.Generic;

using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;

using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// Base of every screen of the app. It applies the saved language before the screen loads its
    /// views and strings, makes the screen's toolbar its action bar with an up button, and holds
    /// the client-coloured helpers for the app bar and the tab strips.
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        #region Activity life-cycle events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Applied before the base call and before the screen sets its content view, so a
            // Recreate after the language setting changes shows the screen in the new language.
            ApplyLanguage();
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The screens set their content view in OnCreate and look up their views after this base
        /// call, so the toolbar is already the action bar when they set its title or home button.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            SetupToolbar();
        }

        #endregion

        #region Language

        /// <summary>
        /// MelvovanApp.CurrentLanguage and IsArabicLocale read the default locale, so setting it
        /// from the saved language is what switches the app's data and texts.
        /// </summary>
        private void ApplyLanguage()
        {
            Java.Util.Locale locale = new Java.Util.Locale(CachedDataObjects.Language == Language.Arabic ? "ar" : "en");
            Java.Util.Locale.Default = locale;

            Configuration configuration = Resources.Configuration;
            configuration.SetLocale(locale);
            Resources.UpdateConfiguration(configuration, Resources.DisplayMetrics);
        }

        #endregion

        #region Action Bars/Tool Bars

        /// <summary>
        /// The first toolbar of the content view becomes the action bar. Screens without a toolbar,
        /// such as the sign-in screen, keep no action bar.
        /// </summary>
        private void SetupToolbar()
        {
            if (SupportActionBar != null)
                return;

            Toolbar toolbar = FindToolbar(FindViewById(Android.Resource.Id.Content));
            if (toolbar != null)
            {
                // The action bar must be set before SupportActionBar can be used below.
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);

                // The default home button goes back; it mirrors itself on right-to-left screens.
                Drawable backDrawable = GetDrawable(Resource.Drawable.icon_arrow_back);
                if (backDrawable != null)
                    backDrawable.AutoMirrored = true;
                ApplyHomeHomeButton(backDrawable);
            }
        }

        private static Toolbar FindToolbar(View view)
        {
            if (view is Toolbar)
                return (Toolbar)view;

            ViewGroup container = view as ViewGroup;
            if (container != null)
            {
                for (int i = 0; i < container.ChildCount; i++)
                {
                    Toolbar toolbar = FindToolbar(container.GetChildAt(i));
                    if (toolbar != null)
                        return toolbar;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the given drawable, tinted with the client's primary text colour, as the action
        /// bar's home button. Does nothing on a screen without an action bar.
        /// </summary>
        public void ApplyHomeHomeButton(Drawable homeButtonDrawable)
        {
            if (SupportActionBar == null)
                SetupToolbar();
            if (SupportActionBar != null)
            {
                // The tinted drawable is reassigned because SetDrawableTint returns the drawable to
                // use.
                homeButtonDrawable = Graphics.SetDrawableTint(homeButtonDrawable, Graphics.SpecialPrimaryTextColor.ToArgb());
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(homeButtonDrawable);
            }
        }

        /// <summary>
        /// The app bar shows the client's abstract image over its primary colour; the target code
        /// names the app bar by its id.
        /// </summary>
        public void ApplyAppBarStyle(AppBarLayout appBar)
        {
            if (appBar != null)
                Graphics.SetViewAbstractImageBackground(appBar, "appBar" + appBar.Id.ToString());
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Gives every tab a custom view with its title and, when icons are given, its icon above
        /// the title. icons must hold at least TabCount entries, since icons[i] is indexed per tab.
        /// </summary>
        public void CreateCustomTabStrips(TabLayout tabLayout, List<Drawable> icons)
        {
            if (tabLayout != null)
            {
                TabLayout.Tab tab = null;
                View tabCustomLayout = null;
                TextView tabTitle = null;

                for (int i = 0; i < tabLayout.TabCount; i++)
                {
                    tab = tabLayout.GetTabAt(i);

                    tabCustomLayout = LayoutInflater.FromContext(tabLayout.Context).Inflate(Resource.Layout.tab_strip, null, false);

                    tabTitle = tabCustomLayout.FindViewById<TextView>(Resource.Id.tabTitle);
                    // The custom view replaces the default tab view, so the title text is copied
                    // across.
                    tabTitle.Text = tab.Text;
                    tabTitle.SetTextColor(Graphics.SpecialPrimaryTextColor);
                    if (icons != null)
                    {
                        tabTitle.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, Graphics.SetDrawableTint(icons[i], Graphics.SpecialPrimaryTextColor.ToArgb()), null, null);
                    }
                    tab.SetCustomView(tabCustomLayout);
                }
            }
        }

        /// <summary>
        /// Run after the selection changes: the selected tab's title and icon take the client's
        /// primary text colour, the others its faded form. It relies on CreateCustomTabStrips having
        /// set a custom view on every tab.
        /// </summary>
        public void ReflectTabsStates(TabLayout tabLayout)
        {
            if (tabLayout != null)
            {
                TabLayout.Tab tab = null;
                TextView tabTitle = null;
                Color titleColor;

                for (int i = 0; i < tabLayout.TabCount; i++)
                {
                    tab = tabLayout.GetTabAt(i);
                    if (tab.CustomView == null)
                        continue;

                    tabTitle = tab.CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                    titleColor = tab.IsSelected ? Graphics.SpecialPrimaryTextColor : Graphics.SpecialPrimaryTextColorAlpha;
                    tabTitle.SetTextColor(titleColor);

                    Drawable[] compoundDrawables = tabTitle.GetCompoundDrawablesRelative();
                    // Index 1 of the relative compound drawables is the top icon set in
                    // CreateCustomTabStrips.
                    if (compoundDrawables != null && compoundDrawables.Length > 1 && compoundDrawables[1] != null)
                    {
                        // Re-tints the icon so that it matches the title colour for the selected or
                        // unselected state.
                        tabTitle.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, Graphics.SetDrawableTint(compoundDrawables[1], titleColor.ToArgb()), null, null);
                    }
                }
            }
        }

        #endregion
    }
}
