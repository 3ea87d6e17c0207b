// Stand-in for the device's screen (stubs/AndroidHost): prints the top window as text: the
// activity or dialog, then each visible view with its id name, type and text, list items
// numbered, charts with their entries, the web view's page and form, and the options menu.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using FFImageLoading.Drawables;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Data;

namespace Melvovan.AndroidHost
{
    /// <summary>
    /// Print writes one top layer, checked in a fixed order, and returns once it has written it: a
    /// pending external app's intent, then a showing ListPopupWindow owned by the top activity,
    /// then the top dialog, then the top activity with its options menu. Views are walked from the
    /// decor view, and any view that is not Visible is skipped. A plain layout without an id adds
    /// no line, so its children print at its own depth. Children of a RecyclerView or AdapterView
    /// are prefixed with their child index, and only the current page of a ViewPager is printed.
    /// Print, PrintChildren, PrintMenu and Indent all append to the shared text buffer, and the
    /// hidden set tells the walk which views to leave out.
    /// </summary>
    public sealed class ScreenPrinter
    {
        private readonly Device device;
        private readonly StringBuilder text = new StringBuilder();
        private readonly HashSet<View> hidden = new HashSet<View>();

        public ScreenPrinter(Device device)
        {
            this.device = device;
        }

        /// <summary>
        /// A view and every view inside it, depth first.
        /// </summary>
        public static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            var group = view as ViewGroup;
            if (group != null)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    foreach (View child in Descendants(group.GetChildAt(i)))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// The popup list showing over the top activity or dialog, or null.
        /// </summary>
        public static ListPopupWindow TopPopup(Device device)
        {
            Activity activity = device.Activities.Top;
            return ListPopupWindow.Showing.LastOrDefault(p => p.IsShowing && activity != null && ActivityStack.OwnerActivity(p.Context) == activity);
        }

        /// <summary>
        /// True when the view is shown (it and its parents visible) and not on a pager's page
        /// other than the current one.
        /// </summary>
        public static bool IsOnScreen(View view)
        {
            if (!view.IsShown)
            {
                return false;
            }
            // IsShown alone does not count pages, so the walk climbs the parents: a view anywhere
            // under a pager page that is not current counts as off screen.
            for (View child = view; child.Parent is View; child = (View)child.Parent)
            {
                var pager = child.Parent as ViewPager;
                if (pager != null && !pager.IsCurrentPage(child))
                {
                    return false;
                }
            }
            return true;
        }

        public string Print()
        {
            ActivityStack.ActivityRecord record = device.Activities.TopRecord;
            Activity activity = record?.Activity;
            Dialog dialog = device.Activities.TopDialog;
            if (device.Activities.PendingExternal != null)
            {
                text.Append("== another app: ").Append(ActivityStack.Describe(device.Activities.PendingExternal.Intent)).AppendLine(" ==");
                text.AppendLine("  (it waits for `pick <file> [mimeType]`, or `back`)");
                return text.ToString();
            }
            ListPopupWindow popup = TopPopup(device);
            if (popup != null)
            {
                text.Append("== ListPopupWindow over ").Append(activity.GetType().Name).AppendLine(" ==");
                PrintChildren(popup.ListView, 1);
                return text.ToString();
            }
            if (dialog != null)
            {
                text.Append("== ").Append(dialog.GetType().Name);
                if (activity != null)
                {
                    text.Append(" over ").Append(activity.GetType().Name);
                }
                text.AppendLine(" ==");
                var alert = dialog as AlertDialog;
                if (alert != null)
                {
                    // The alert's buttons go into hidden so the tree walk skips them, and are then
                    // printed once after the body, for example [positive] "OK", and only if shown.
                    foreach (var button in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                    {
                        if (alert.GetButton((int)button) != null)
                        {
                            hidden.Add(alert.GetButton((int)button));
                        }
                    }
                }
                PrintChildren(dialog.Window.DecorView, 1);
                if (alert != null)
                {
                    foreach (var button in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                    {
                        Button view = alert.GetButton((int)button);
                        if (view != null && view.IsShown)
                        {
                            text.Append("  [").Append(button.ToString().ToLowerInvariant()).Append("] ").Append(Quote(view.Text)).AppendLine();
                        }
                    }
                }
                return text.ToString();
            }
            if (activity == null)
            {
                return "== no activity ==" + Environment.NewLine;
            }
            text.Append("== ").Append(activity.GetType().Name);
            if (!string.IsNullOrEmpty(activity.Title))
            {
                text.Append(' ').Append(Quote(activity.Title));
            }
            text.AppendLine(" ==");
            PrintChildren(activity.Window.DecorView, 1);
            if (record.OptionsMenu != null && record.OptionsMenu.Size() > 0)
            {
                text.Append("  menu:");
                PrintMenu(record.OptionsMenu);
                text.AppendLine();
            }
            return text.ToString();
        }

        private void PrintChildren(View view, int depth)
        {
            var group = view as ViewGroup;
            if (group == null)
            {
                return;
            }
            bool numbered = view is RecyclerView || view is AdapterView;
            for (int i = 0; i < group.ChildCount; i++)
            {
                View child = group.GetChildAt(i);
                if (numbered)
                {
                    if (child.Visibility != ViewStates.Visible)
                    {
                        continue;
                    }
                    Indent(depth).Append('[').Append(i).Append(']');
                    string line = Describe(child);
                    if (line != null)
                    {
                        text.Append(' ').Append(line);
                    }
                    text.AppendLine();
                    PrintChildren(child, depth + 1);
                }
                else
                {
                    Print(child, depth);
                }
            }
        }

        private void Print(View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible || hidden.Contains(view))
            {
                return;
            }
            string line = Describe(view);
            if (line != null)
            {
                Indent(depth).AppendLine(line);
            }
            int inner = line != null ? depth + 1 : depth;
            if (view is TabLayout)
            {
                var tabs = (TabLayout)view;
                for (int i = 0; i < tabs.TabCount; i++)
                {
                    TabLayout.Tab tab = tabs.GetTabAt(i);
                    Indent(inner).Append('[').Append(i).Append("] ").Append(Quote(tab.Text ?? "")).Append(tab.IsSelected ? " (selected)" : "").AppendLine();
                    if (tab.CustomView != null)
                    {
                        Print(tab.CustomView, inner + 1);
                    }
                }
                return;
            }
            if (view is NavigationView)
            {
                var navigation = (NavigationView)view;
                PrintChildren(view, inner);
                Indent(inner).Append("menu:");
                PrintMenu(navigation.Menu);
                text.AppendLine();
                return;
            }
            if (view is ViewPager)
            {
                var pager = (ViewPager)view;
                for (int i = 0; i < pager.ChildCount; i++)
                {
                    if (pager.IsCurrentPage(pager.GetChildAt(i)))
                    {
                        Print(pager.GetChildAt(i), inner);
                    }
                }
                return;
            }
            PrintChildren(view, inner);
        }

        /// <summary>
        /// One line for a view, or null for a plain layout without an id (its children are
        /// printed at its level).
        /// </summary>
        private string Describe(View view)
        {
            // An id prints as its resource entry name, or as "#" plus the number when the name is
            // null.
            string id = view.Id != View.NoId ? device.Resources.GetEntryName(view.Id) ?? ("#" + view.Id) : null;
            var line = new StringBuilder();
            if (id != null)
            {
                line.Append(id).Append(' ');
            }
            line.Append(view.GetType().Name);
            bool plainLayout = view.GetType() == typeof(LinearLayout) || view.GetType() == typeof(FrameLayout) || view.GetType() == typeof(RelativeLayout)
                || view.GetType() == typeof(ScrollView) || view.GetType() == typeof(NestedScrollView) || view.GetType() == typeof(CardView) || view.GetType() == typeof(TableRow);
            bool content = false;
            if (view is TextView)
            {
                var textView = (TextView)view;
                line.Append(' ').Append(Quote(textView.Text));
                if (string.IsNullOrEmpty(textView.Text) && !string.IsNullOrEmpty(textView.Hint))
                {
                    line.Append(" hint=").Append(Quote(textView.Hint));
                }
                if (view is CompoundButton)
                {
                    line.Append(((CompoundButton)view).Checked ? " [x]" : " [ ]");
                }
                content = true;
            }
            else if (view is TextInputLayout && (!string.IsNullOrEmpty(((TextInputLayout)view).Hint) || ((TextInputLayout)view).ErrorFormatted != null))
            {
                if (!string.IsNullOrEmpty(((TextInputLayout)view).Hint))
                {
                    line.Append(" hint=").Append(Quote(((TextInputLayout)view).Hint));
                }
                // The error line under the box, as the user reads it.
                if (((TextInputLayout)view).ErrorFormatted != null)
                {
                    line.Append(" error=").Append(Quote(((TextInputLayout)view).ErrorFormatted.ToString()));
                }
            }
            else if (view is ImageView && ((ImageView)view).Drawable != null)
            {
                line.Append(" image=").Append(DescribeDrawable(((ImageView)view).Drawable));
            }
            else if (view is Android.Support.V7.Widget.Toolbar)
            {
                var toolbar = (Android.Support.V7.Widget.Toolbar)view;
                if (toolbar.Title != null)
                {
                    line.Append(' ').Append(Quote(toolbar.Title));
                }
                if (toolbar.Subtitle != null)
                {
                    line.Append(' ').Append(Quote(toolbar.Subtitle));
                }
            }
            else if (view is WebView)
            {
                DescribeWebView((WebView)view, line);
            }
            else if (view is Chart)
            {
                DescribeChart((Chart)view, line);
            }
            else if (view is com.frankcalise.widgets.FitChart)
            {
                var chart = (com.frankcalise.widgets.FitChart)view;
                line.Append(" min=").Append(Number(chart.MinValue)).Append(" max=").Append(Number(chart.MaxValue)).Append(" values=")
                    .Append(string.Join(", ", chart.Values.Select(v => Number(v.Value))));
            }
            else if (view is TimePicker)
            {
                line.Append(' ').Append(((TimePicker)view).Hour.ToString("00")).Append(':').Append(((TimePicker)view).Minute.ToString("00"));
            }
            else if (view is Spinner)
            {
                var spinner = (Spinner)view;
                line.Append(" selected=").Append(spinner.SelectedItemPosition);
            }
            else if (view is ViewPager && ((ViewPager)view).Adapter != null)
            {
                var pager = (ViewPager)view;
                line.Append(" page ").Append(pager.CurrentItem).Append(" of ").Append(pager.Adapter.Count);
            }
            else if (view is SwipeRefreshLayout && ((SwipeRefreshLayout)view).Refreshing)
            {
                line.Append(" (refreshing)");
            }
            else if (view is DrawerLayout)
            {
                line.Append(((DrawerLayout)view).IsDrawerOpen((int)GravityFlags.Start) ? " (drawer open)" : "");
            }
            if (!view.Enabled)
            {
                line.Append(" (disabled)");
            }
            if (id == null && plainLayout && !content)
            {
                return null;
            }
            return line.ToString();
        }

        private void DescribeWebView(WebView view, StringBuilder line)
        {
            WebLoader.Page page = device.Web.GetPage(view);
            line.Append(' ').Append(view.Url ?? "(blank)");
            if (page == null || page.Url != view.Url)
            {
                line.Append(" (loading)");
                return;
            }
            string pageText = WebLoader.Text(page.Html);
            if (pageText.Length > 0)
            {
                // Page text longer than 300 characters is cut to its first 300, followed by "...".
                line.Append(Environment.NewLine).Append("      page: ").Append(pageText.Length > 300 ? pageText.Substring(0, 300) + "..." : pageText);
            }
            if (page.Form != null)
            {
                line.Append(Environment.NewLine).Append("      form:");
                foreach (var field in page.Form.Fields)
                {
                    if (page.Form.Hidden.Contains(field.Key))
                    {
                        continue;
                    }
                    // Hidden fields are left out, and a password prints one * per character, so
                    // "abc" shows as [***].
                    string value = page.Form.Passwords.Contains(field.Key) ? new string('*', (field.Value ?? "").Length) : field.Value;
                    line.Append(' ').Append(field.Key).Append("=[").Append(value).Append(']');
                }
            }
        }

        private static void DescribeChart(Chart chart, StringBuilder line)
        {
            var pie = chart as PieChart;
            if (pie != null && !string.IsNullOrEmpty(pie.CenterText))
            {
                line.Append(" center=").Append(Quote(pie.CenterText));
            }
            if (chart.Data == null)
            {
                line.Append(" (no data)");
                return;
            }
            foreach (var set in chart.Data.DataSets)
            {
                line.Append(" set ").Append(Quote(set.Label ?? ""));
                var entries = set as DataSet;
                if (entries == null)
                {
                    continue;
                }
                var values = new List<string>();
                for (int i = 0; i < entries.EntryCount; i++)
                {
                    Entry entry = entries.GetEntryForIndex(i);
                    // Pie entries print as "label"=y and other entries as x:y; Number keeps at
                    // most two decimals, so 2.5f gives 2.5 and 3f gives 3.
                    values.Add(entry is PieEntry ? Quote(((PieEntry)entry).Label ?? "") + "=" + Number(entry.GetY()) : Number(entry.GetX()) + ":" + Number(entry.GetY()));
                }
                line.Append(" [").Append(string.Join(", ", values)).Append(']');
            }
        }

        private static string DescribeDrawable(Drawable drawable)
        {
            var loaded = drawable as SelfDisposingBitmapDrawable;
            if (loaded != null)
            {
                return loaded.Path;
            }
            return drawable.ToString();
        }

        private void PrintMenu(IMenu menu)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                if (!item.IsVisible)
                {
                    continue;
                }
                text.Append(' ').Append(device.Resources.GetEntryName(item.ItemId) ?? item.ItemId.ToString(CultureInfo.InvariantCulture))
                    .Append('=').Append(Quote(item.TitleFormatted?.ToString() ?? ""));
                if (!item.IsEnabled)
                {
                    text.Append("(disabled)");
                }
                if (item.HasSubMenu)
                {
                    text.Append(" {");
                    PrintMenu(item.SubMenu);
                    text.Append(" }");
                }
            }
        }

        private StringBuilder Indent(int depth)
        {
            return text.Append(' ', depth * 2);
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
