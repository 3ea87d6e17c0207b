/*
 * Static UI and device helpers that keep no state. They build a custom dialog title view, add,
 * update or remove a count badge in a container, and open the employee short-profile dialog. They
 * also read the device's Android ID, queue a DownloadManager download and hide the soft keyboard.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Fragments;
using Melvovan.Models.Common;

namespace Melvovan.AndroidClient.Helpers
{
    public class Utils
    {
        public static View CreateDialogTitle(Context context, string dialogTitle, int iconDrawableResourceId)
        {
            View uiDialogTitle = LayoutInflater.FromContext(context).Inflate(Resource.Layout.dialog_title, null, false);
            // A value of -1 means no icon, and the image view is then given a null drawable.
            Android.Graphics.Drawables.Drawable icon = iconDrawableResourceId != -1 ? context.GetDrawable(iconDrawableResourceId) : null;
            TextView uiDialogTitleText = uiDialogTitle.FindViewById<TextView>(Resource.Id.dialog_title_text);
            ImageView uiDialogTitleImg = uiDialogTitle.FindViewById<ImageView>(Resource.Id.dialog_title_img);
            uiDialogTitleText.Text = dialogTitle;
            uiDialogTitleImg.SetImageDrawable(icon);

            return uiDialogTitle;
        }

        public static void SetCountBadge(ViewGroup container, string badgeText, int badgeTextColor, int badgeBackColor, ViewGroup.LayoutParams layoutParams)
        {
            // The badge is looked up by its resource id inside container, so this method never
            // adds a second badge to a container that already has one.
            TextView uiCountBadge = container.FindViewById<TextView>(Resource.Id.count_badge);
            bool hasBadge = uiCountBadge != null;
            var newBadgeBackground = (Android.Graphics.Drawables.Drawable)null;

            // Non-blank text creates or updates the badge; null, empty or whitespace text removes
            // an existing badge.
            if (!string.IsNullOrWhiteSpace(badgeText))
            {
                uiCountBadge = !hasBadge ? (TextView)LayoutInflater.FromContext(container.Context).Inflate(Resource.Layout.count_badge, null, false) : uiCountBadge;
                // An existing badge keeps its current background, so badgeBackColor, like
                // layoutParams, only takes effect when the badge is first created.
                newBadgeBackground = !hasBadge ? Graphics.CreateBadgeBackground(badgeBackColor) : uiCountBadge.Background;
                uiCountBadge.Text = badgeText;
                // badgeTextColor is a packed ARGB int.
                uiCountBadge.SetTextColor(new Android.Graphics.Color(badgeTextColor));
                uiCountBadge.Background = newBadgeBackground;
                if (!hasBadge) container.AddView(uiCountBadge, layoutParams);
            }
            else
            {
                if (hasBadge)
                {
                    container.RemoveView(uiCountBadge);
                    uiCountBadge.Dispose();
                    uiCountBadge = null;
                }
            }
        }

        public static void ShowEmployeeShortProfile(BaseActivity activity, string employeeNumber)
        {
            // Blank numbers are ignored; otherwise the number reaches the profile dialog through
            // the "employeeNumber" argument.
            if (!string.IsNullOrWhiteSpace(employeeNumber))
            {
                Android.App.FragmentTransaction ft = activity.FragmentManager.BeginTransaction();
                EmployeeShortProfileFragment employeeShortProfileFragment = new EmployeeShortProfileFragment();
                Bundle arguments = new Bundle();
                arguments.PutString("employeeNumber", employeeNumber);
                employeeShortProfileFragment.Arguments = arguments;
                employeeShortProfileFragment.Show(ft, "employeeShortProfileFragment");
            }
        }

        /// <summary>
        /// Gets the device unique ID.
        /// </summary>
        /// <returns>The device unique ID.</returns>
        /// <param name="context">Context.</param>
        public static string GetDeviceID (Android.Content.Context context)
        {
            return Settings.Secure.GetString(context.ContentResolver, Settings.Secure.AndroidId);
        }

        /// <summary>
        /// Downloads the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="context">Context.</param>
        /// <param name="endpoint">Endpoint.</param>
        /// <param name="fileName">File name.</param>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        public static long DownloadFile(Context context, FileDownloadEndpointInfo endpoint, string fileName, string title, string description)
        {
            var uri = Android.Net.Uri.Parse(endpoint.Url);
            var downloadManager = (Android.App.DownloadManager)context.GetSystemService(Android.Content.Context.DownloadService);
            var request = new Android.App.DownloadManager.Request(uri);
            // Every header from the endpoint is added to the request, so the download manager
            // sends it with the request.
            foreach (var entry in endpoint.Headers)
            {
                request.AddRequestHeader(entry.Key, entry.Value);
            }

            request.SetTitle(title);
            request.SetDescription(description);
            request.SetNotificationVisibility(Android.App.DownloadVisibility.VisibleNotifyCompleted);
            // The file is saved under fileName in the app-specific external Downloads folder.
            request.SetDestinationInExternalFilesDir(context,
                Android.OS.Environment.DirectoryDownloads, fileName);

            request.AllowScanningByMediaScanner();

            // Enqueue returns at once; the returned id identifies this download in later
            // DownloadManager queries.
            var downloadId = downloadManager.Enqueue(request);

            return downloadId;
        }

        /// <summary>
        /// Hides software keyboard from control.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="view">View.</param>
        public static void HideKeyboardFrom(Context context, View view)
        {
            InputMethodManager imm = (InputMethodManager)context.GetSystemService(
              Context.InputMethodService);
            // Only the view's window token is used, so any view in the target window works; flag 0
            // adds no extra hide conditions.
            imm.HideSoftInputFromWindow(view.WindowToken, 0);
        }
    }
}
