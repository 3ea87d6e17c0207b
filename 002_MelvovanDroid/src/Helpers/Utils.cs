/*
 * Static Android UI and device helpers with no shared state: each call works only on the views,
 * context or URI passed in, and takes its colours from ClientTheme and Graphics. The two tab
 * helpers form a pair. CreateCustomTabStrips installs a template view on every tab.
 * ReflectTabsStates later recolours the title and top icon inside those views, so it depends on
 * the first having run.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Fragments;
using Melvovan.Shared.Services;
using FFImageLoading.Views;
using Orientation = Android.Widget.Orientation;
using Path = System.IO.Path;

namespace Melvovan.Droid.Helpers
{
    public class Utils
    {
        /// <summary>
        /// Pass -1 as iconDrawableResourceId for no icon; the resulting null drawable clears the
        /// title's image view.
        /// </summary>
        public static View CreateDialogTitle(Context context, string dialogTitle, int iconDrawableResourceId)
        {
            View titleView = ClientTheme.InflateThemedContent(context, Resource.Layout.DialogTitle_Template);
            Drawable icon = iconDrawableResourceId != -1 ? context.GetDrawable(iconDrawableResourceId).SetDrawableTint(TintOption.AccentColor) : null;

            titleView.FindViewById<TextView>(Resource.Id.DialogTitle_Title).Text = dialogTitle;
            titleView.FindViewById<ImageViewAsync>(Resource.Id.DialogTitle_Icon).SetImageDrawable(icon);

            return titleView;
        }

        public static void SetupToolbar(Android.Support.V7.Widget.Toolbar  toolbar, Drawable homeButtonDrawable, BaseActivity activity)
		{
			if (toolbar != null)
            {
                if (homeButtonDrawable != null)
                {
                    // When the toolbar's theme setting has no colour states, a default entry is
                    // added: primary text colour for the normal and highlight states, and the
                    // alpha variant for disabled. Entry 0 then becomes the tint list of the home
                    // icon.
                    ClientThemeSetting themeSetting = ClientTheme.ResolveThemeSettingFromTag(toolbar);
                    if (themeSetting.ColorSettings.Count == 0)
                    {
                        themeSetting.ColorSettings.Add(new ColorStatesOptions());
                        themeSetting.ColorSettings[0].HighlightColorOption = new ColorOption(TintOption.PrimaryTextColor);
                        themeSetting.ColorSettings[0].NormalStateColorOption = new ColorOption(TintOption.PrimaryTextColor);
                        themeSetting.ColorSettings[0].DisabledStateColorOption = new ColorOption(TintOption.PrimaryTextColorAlpha);
                    }

                    homeButtonDrawable = homeButtonDrawable.SetDrawableTintList(Graphics.CreateColorStateList(themeSetting.ColorSettings[0]));
                }

                activity.SetSupportActionBar(toolbar);
                activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // A null homeButtonDrawable passes null here, which makes the action bar fall back
                // to the theme's default up indicator.
                activity.SupportActionBar.SetHomeAsUpIndicator(homeButtonDrawable);
                activity.SupportActionBar.SetHomeButtonEnabled(true);
            }
        }

        /// <summary>
        /// Call this after the tabs exist, because it loops over TabCount. Each tab's view is
        /// replaced with Tab_Template, showing the tab text in the primary text colour. When icons
        /// is given, it needs at least TabCount entries, indexed by tab position.
        /// </summary>
        public static void CreateCustomTabStrips(TabLayout tabLayout, List<Drawable> icons)
        {
            if (tabLayout != null)
            {
                TabLayout.Tab tab = null;
                LinearLayout tabCustomLayout = null;
                TextView tabTitle = null;

                for (int i = 0; i < tabLayout.TabCount; i++)
                {
                    tab = tabLayout.GetTabAt(i);

                    tabCustomLayout = (LinearLayout)ClientTheme.InflateThemedContent(tabLayout.Context, Resource.Layout.Tab_Template, null);

                    tabTitle = tabCustomLayout.FindViewById<TextView>(Resource.Id.Tab_Title);
                    tabTitle.Text = tab.Text;
                    tabTitle.SetTextColor(Graphics.ClientPrimaryTextColor);
                    if (icons != null)
                    {
                        // The second slot of the relative compound drawables is the top, so the
                        // icon sits above the title; ReflectTabsStates reads it back from index 1.
                        tabTitle.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, icons[i].SetDrawableTint(TintOption.PrimaryTextColor), null, null);
                    }
                    tab.SetCustomView(tabCustomLayout);
                }
            }
        }

        /// <summary>
        /// Reads each tab's CustomView, so CreateCustomTabStrips must have run first. The selected
        /// tab gets the full primary text colour and the others get the alpha variant, applied to
        /// both the title and the top icon.
        /// </summary>
        public static void ReflectTabsStates(TabLayout tabLayout)
        {
            if (tabLayout != null)
            {
                TabLayout.Tab tab = null;
                TextView tabTitle = null;
                Color titleColor;

                for (int i = 0; i < tabLayout.TabCount; i++)
                {
                    tab = tabLayout.GetTabAt(i);

                    tabTitle = tab.CustomView.FindViewById<TextView>(Resource.Id.Tab_Title);
                    titleColor = tab.IsSelected ? Graphics.ClientPrimaryTextColor : Graphics.ClientPrimaryTextColorAlpha;
                    tabTitle.SetTextColor(titleColor);

                    Drawable[] compoundDrawables = tabTitle.GetCompoundDrawablesRelative();
                    if (compoundDrawables[1] != null)
                    {
                        tabTitle.SetCompoundDrawablesRelative(null, compoundDrawables[1].SetDrawableTint(TintOption.Custom, titleColor), null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for an existing badge by its id inside container. Non-blank text either creates
        /// the badge or reuses it with its background, then updates the text. Blank or null text
        /// removes an existing badge. For example, "3" on an empty container inflates a badge and
        /// adds it with layoutParams, and a later "" removes it. layoutParams matter only on that
        /// first add.
        /// </summary>
        public static void SetCountBadge(ViewGroup container, string badgeText, ViewGroup.LayoutParams layoutParams)
        {
            TextView countView = container.FindViewById<TextView>(Resource.Id.CountBadge_Count);
            bool badgeExists = countView != null;
            Drawable drawable = null;

            if (!string.IsNullOrWhiteSpace(badgeText))
            {
                countView = !badgeExists ? (TextView)ClientTheme.InflateThemedContent(container.Context, Resource.Layout.CountBadge_Template) : countView;
                drawable = !badgeExists ? container.Context.CreateBadgeBackground(TintOption.AccentColor) : countView.Background;

                countView.Text = badgeText;
                countView.SetTextColor(Graphics.ClientAccentTextColor);
                countView.Background = drawable;
                if (!badgeExists)
                {
                    container.AddView(countView, layoutParams);
                }
            }
            else if (badgeExists)
            {
                container.RemoveView(countView);
                countView.Dispose();
                countView = null;
            }
        }

        /// <summary>
        /// Does nothing for a blank profile URL. Both URLs go to the dialog in its Arguments
        /// bundle, and Show commits the transaction.
        /// </summary>
        public static void ShowEmployeeShortProfile(BaseActivity activity, string employeeShortProfileUrl, string employeeAvatarUrl)
        {
            if (!string.IsNullOrWhiteSpace(employeeShortProfileUrl))
            {
                var ft = activity.FragmentManager.BeginTransaction();

                EmployeeShortProfileFragment dialog = new EmployeeShortProfileFragment();
                Bundle dialogArgs = new Bundle();
                dialogArgs.PutString("employeeShortProfileUrl", employeeShortProfileUrl);
                dialogArgs.PutString("employeeAvatarUrl", employeeAvatarUrl);
                dialog.Arguments = dialogArgs;
                dialog.Show(ft, "employeeShortProfileFragment");
            }
        }

        public static string GetDeviceID(Context context)
        {
            return Android.Provider.Settings.Secure.GetString(context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        /// <summary>
        /// Prefers the provider's DisplayName column; any failure, including a missing column,
        /// leaves the name empty and falls through to the URI. The fallback takes the last path
        /// segment and, if it has no extension, adds one from the MIME type, so a segment 1234 with
        /// image/jpeg becomes 1234.jpg. An unknown MIME type gives a null extension, and the bare
        /// segment is kept.
        /// </summary>
        public static string GetAndroidFileName(Android.Content.Context context, Android.Net.Uri fileUri)
        {
            string displayName = "";
            try
            {
                Android.Database.ICursor returnCursor = context.ContentResolver.Query(fileUri, null, null, null, null);
                if (returnCursor != null)
                {
                    int nameIndex = returnCursor.GetColumnIndex(Android.Provider.OpenableColumns.DisplayName);
                    returnCursor.MoveToFirst();
                    displayName = returnCursor.GetString(nameIndex);
                    returnCursor.Close();
                }
            }
            catch { }

            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = fileUri.LastPathSegment;
                if (string.IsNullOrWhiteSpace(Path.GetExtension(displayName)))
                {
                    displayName = Path.ChangeExtension(displayName,
                        Android.Webkit.MimeTypeMap.Singleton.GetExtensionFromMimeType(context.ContentResolver.GetType(fileUri)));
                }
            }
            return displayName;
        }

        /// <summary>
        /// Returns the id that DownloadManager assigns to the queued request, which identifies this
        /// download in later DownloadManager queries. fileName is the name the file gets inside the
        /// app's external Downloads folder.
        /// </summary>
        public static long DownloadFile(Context context, string Url, string fileName, string title, string description)
        {
            //Create the download request
            Android.Net.Uri downloadUri = Android.Net.Uri.Parse(Url);
            Android.App.DownloadManager dm;
            var request = new Android.App.DownloadManager.Request(downloadUri);

            // Add headers for authentication on API side
            foreach (var header in CoreHttpService.GetRequiredHttpHeaders())
            {
                request.AddRequestHeader(header.Key, header.Value);
            }

            //Set the title of this download, to be displayed in notifications (if enabled).
            request.SetTitle(title);

            // Custom message for the notification to display while the download is in progress
            request.SetDescription(description);

            //Show the notification while downloading and after completion.
            request.SetNotificationVisibility(Android.App.DownloadVisibility.VisibleNotifyCompleted);

            //Save this file in external files
            request.SetDestinationInExternalFilesDir(context, Android.OS.Environment.DirectoryDownloads, fileName);

            //Get a system service instance
            string DOWNLOAD_SERVICE = Android.Content.Context.DownloadService;
            dm = (Android.App.DownloadManager)context.GetSystemService(DOWNLOAD_SERVICE);

            //Enqueue the download.
            long downloadId = dm.Enqueue(request);
            return downloadId;
        }

        /// <summary>
        /// view must be attached to a window, because its WindowToken is what identifies the window
        /// whose keyboard gets hidden.
        /// </summary>
        public static void HideKeyboardFrom(Context context, View view)
        {
            var imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, 0);
        }
    }
}
