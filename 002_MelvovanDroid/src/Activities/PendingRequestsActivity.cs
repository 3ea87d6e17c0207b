/*
 * Shows the employee's pending requests, fetched from a URL passed in the launching intent, with
 * pull-to-refresh and tap-to-open details. OnCreate inflates the layout. OnPostCreate finds the
 * views, sets up the toolbar and starts the first load. LoadData marks the activity as loading,
 * shows the refresh spinner, awaits the web service and renders the result into a RecyclerView
 * through a generic adapter whose create, bind and click events are handled here. A swipe reruns
 * the same path, and item taps are ignored while a load is running or when there is no data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using FFImageLoading.Views;

using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;

namespace Melvovan.Droid.Activities
{
	[Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PendingRequestsActivity : BaseActivity
	{
		AppBarLayout uiEmployeePendingRequestsAppBar;
		Android.Support.V7.Widget.Toolbar uiEmployeePendingRequestsToolbar;
		SwipeRefreshLayout uiEmployeePendingRequestsSwipeRefresh;
		RecyclerView uiEmployeePendingRequestsList;

		List<PendingRequest> employeePendingRequests;
		RecyclerViewAdaptor<PendingRequest> employeePendingRequestsAdaptor;
		/// <summary>
		/// True from the start of LoadData until its finally block; ItemClick reads it to ignore
		/// taps while the list field is being cleared and replaced.
		/// </summary>
		bool isLoading;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.EmployeePendingRequestsActivity);
		}

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			// Must run before LoadData, because LoadData posts to the swipe refresh view that
			// PrepareLayout looks up.
			PrepareLayout();

			// The returned task is not awaited; LoadData catches its own exceptions, so failures
			// still reach the user as a dialog.
			LoadData();
		}

		private void PrepareLayout()
		{
			uiEmployeePendingRequestsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeePendingRequestsAppBar);
			uiEmployeePendingRequestsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeePendingRequestsToolbar);

			uiEmployeePendingRequestsSwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeePendingRequestsSwipeRefresh);
			// A pull gesture reruns the whole LoadData path, including the error handling and the
			// loading flag.
			uiEmployeePendingRequestsSwipeRefresh.Refresh += UiEmployeePendingRequestsSwipeRefresh_Refresh;
			uiEmployeePendingRequestsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeePendingRequestsList);

			SetToolbar();
		}

		private void SetToolbar()
		{
			Helpers.Utils.SetupToolbar(uiEmployeePendingRequestsToolbar, GetDrawable(Resource.Drawable.ic_home_white_24dp), this);
		}

		private async Task LoadData()
		{
			try
			{
				isLoading = true;

				// Show loading progress in the SwipeRefreshLayout
				uiEmployeePendingRequestsSwipeRefresh.Post(new CustomRunnable(() => { ShowLoadingProgress(); }));

				// Get the pending requests from the webservice
				await LoadEmployeePendingRequests();

				ShowEmployeePendingRequests();
			}
			catch (Exception ex)
			{
				// Any failure from fetching or rendering ends up here. The list field was already
				// set to null, so taps are ignored until a later load succeeds, even if the
				// adapter still shows earlier rows.
				MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, null, false, null);
			}
			finally
			{
				// Show and hide are both posted to the same view's queue, so the hide runs after
				// the earlier show.
				uiEmployeePendingRequestsSwipeRefresh.Post(new CustomRunnable(() => { HideLoadingProgress(); }));
				isLoading = false;
			}
		}

		private void ShowLoadingProgress()
		{
			uiEmployeePendingRequestsSwipeRefresh.Refreshing = true;
		}

		private void HideLoadingProgress()
		{
			uiEmployeePendingRequestsSwipeRefresh.Refreshing = false;
		}

		private async Task LoadEmployeePendingRequests()
		{
			// A missing or blank extra skips the service call, which leaves the field null; the
			// list then shows a count of "0" and no adapter.
			string requestsUrl = Intent.GetStringExtra("employeePendingRequestsUrl");

			// Cleared before the call, so a skipped or failed request never leaves the previous
			// list in the field.
			employeePendingRequests = null;

			if (!string.IsNullOrWhiteSpace(requestsUrl))
			{
				// The service gets the language code "AR" when the app runs in an Arabic locale
				// and "EN" otherwise.
				List<PendingRequest> pendingRequests = 
					await EmployeeDataService.GetEmployeePendingRequestsAsync(requestsUrl, MelvovanApp.IsArabicLocale ? "AR" : "EN");

				employeePendingRequests = pendingRequests;
			}
		}

		private void ShowEmployeePendingRequests()
		{
			// The count is formatted with "n0", so 1234 items show as "1,234" in an English
			// culture. A null or empty list shows "0".
			uiEmployeePendingRequestsToolbar.Subtitle = string.Format(GetString(Resource.String.text_Notifications), 
				employeePendingRequests != null && employeePendingRequests.Count > 0 ? employeePendingRequests.Count.ToString("n0") : "0");

			if (employeePendingRequests == null)
			{
				// With no data the adapter is removed and the field is cleared, so a later
				// successful load builds and attaches a new adapter.
				uiEmployeePendingRequestsList.SetAdapter(null);
				employeePendingRequestsAdaptor = null;
				return;
			}

			// The adapter and its handlers are created only when no adapter exists. Later loads only
			// swap the data source, so the handlers are never attached twice to one adapter.
			if (employeePendingRequestsAdaptor == null)
			{
				// The layout manager is created only once and is kept when the adapter is rebuilt
				// after a null result.
				if (uiEmployeePendingRequestsList.GetLayoutManager() == null)
				{
					LinearLayoutManager layoutManager = new LinearLayoutManager(this);

					uiEmployeePendingRequestsList.SetLayoutManager(layoutManager);
				}

				employeePendingRequestsAdaptor = new RecyclerViewAdaptor<PendingRequest>(employeePendingRequests, Resource.Layout.PendingRequestListItem);
				employeePendingRequestsAdaptor.CreatingRecyclerViewHolder += employeePendingRequestsAdaptor_CreatingRecyclerViewHolder;
				employeePendingRequestsAdaptor.BindingRecyclerViewHolder += employeePendingRequestsAdaptor_BindingRecyclerViewHolder;
				employeePendingRequestsAdaptor.ItemClick += employeePendingRequestsAdaptor_ItemClick;

				uiEmployeePendingRequestsList.SetAdapter(employeePendingRequestsAdaptor);
			}
			else
			{
				employeePendingRequestsAdaptor.ItemsDataSource = employeePendingRequests;
				employeePendingRequestsAdaptor.NotifyDataSetChanged();
			}
		}

		private void UiEmployeePendingRequestsSwipeRefresh_Refresh(object sender, EventArgs e)
		{
			LoadData();
		}

		void employeePendingRequestsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
		{
			// These keys must match the ones the bind handler reads back; the holder caches the
			// views so binding skips FindViewById.
			viewHolder.ReferencedViews.Add("pendingRequestIcon", itemView.FindViewById<ImageViewAsync>(Resource.Id.uiPendingRequestIcon));
			viewHolder.ReferencedViews.Add("pendingWithEmployeeName", itemView.FindViewById<TextView>(Resource.Id.uiPendingWithEmployeeName));
			viewHolder.ReferencedViews.Add("date", itemView.FindViewById<TextView>(Resource.Id.uiPendingCreationDate));
			viewHolder.ReferencedViews.Add("processName", itemView.FindViewById<TextView>(Resource.Id.uiPendingItemProcessName));
			viewHolder.ReferencedViews.Add("days", itemView.FindViewById<TextView>(Resource.Id.uiPendingDays));
		}

		void employeePendingRequestsAdaptor_BindingRecyclerViewHolder(object sender, PendingRequest dataItem, RecyclerViewHolder viewHolder)
		{
			TextView pendingWithEmployeeName = (TextView)viewHolder.ReferencedViews["pendingWithEmployeeName"];
			TextView date = (TextView)viewHolder.ReferencedViews["date"];
			TextView processName = (TextView)viewHolder.ReferencedViews["processName"];
			TextView days = (TextView)viewHolder.ReferencedViews["days"];

			// Each row uses the cached login settings for its date format and for choosing the
			// Hijri or Gregorian calendar.
			LoginInfo loginInfo = CachedDataObjects.LoginInfo;
			string dateFormat = loginInfo.DefaultDateFormat;

			pendingWithEmployeeName.Text = dataItem.PENDING_WITH;
			date.Text = Common.GetDateString(dataItem.CREATION_DATE, dateFormat, loginInfo.IsHijriCalendar);
			processName.Text = dataItem.PROCESS_NAME;
			// DAYS is formatted with "n0" and inserted into the localized days template.
			days.Text = string.Format(GetString(Resource.String.text_DaysFormatted), dataItem.DAYS.ToString("n0"));
		}

		void employeePendingRequestsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
		{
			if (isLoading || employeePendingRequests == null)
			{
				return;
			}

			// The activity's list is the same list the adapter holds as its data source, so
			// AdapterPosition indexes the tapped row.
			PendingRequest employeePendingRequest = employeePendingRequests[viewHolder.AdapterPosition];

			// Both URLs are looked up by link name in the item's apiLinks and passed to the
			// details screen, with a flag marking it as a pending request.
			string notificationDetailsUrl = Common.GetLinkUrl(employeePendingRequest.apiLinks, "notificationDetails");
			string pendingRequestEscalationUrl = Common.GetLinkUrl(employeePendingRequest.apiLinks, "pendingRequestEscalation");

			Intent intent = new Intent(this, typeof(NotificationDetails));
			intent.PutExtra("notificationDetailsUrl", notificationDetailsUrl);
			intent.PutExtra("pendingRequestItem", true);
			intent.PutExtra("pendingRequestEscalationUrl", pendingRequestEscalationUrl);

			StartActivity(intent);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int itemId = item.ItemId;
			// The toolbar's home icon finishes this activity and returns to the previous screen.
			if (itemId == Android.Resource.Id.Home)
			{
                Finish();
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
