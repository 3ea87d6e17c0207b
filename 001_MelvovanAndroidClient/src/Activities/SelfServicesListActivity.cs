/*
 * Shows a drill-down list of self services for the signed-in user, or for a target employee passed
 * in the intent. The user can open groups, search by description, and open a transactions screen
 * for leaf services. OnPostCreate reads the arguments, finds the views and starts LoadData, which
 * fetches the full flat list once into selfServices. ShowSelfServices then derives
 * filteredSelfServices, either by ParentID level or by text match, and hands it to the adaptor.
 * currentParentID, currentParentName and filterApplied hold the navigation state shared by item
 * clicks, the search box and NavigateBack, while isLoading makes the search, avatar and item-click
 * handlers return early during a load.
 */
namespace Melvovan.AndroidClient.Activities
{
	using System;
	using System.Linq;

	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Graphics;
	using Android.Graphics.Drawables;
	using Android.OS;
	using Android.Runtime;
	using Android.Support.Design.Widget;
	using Android.Support.V4.Widget;
	using Android.Support.V7.Widget;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Widget;

	using System.Collections.Generic;
	using System.Threading.Tasks;

	using Melvovan.Models.HumanResources;
	using Melvovan.Models.SelfService;
	using Melvovan.Shared;

	using Melvovan.AndroidClient.Data;
	using Melvovan.AndroidClient.Helpers;

	using Toolbar = Android.Support.V7.Widget.Toolbar;

	/// <summary>
	/// The explicit Name fixes the Java class name that Android registers for this activity, so
	/// anything referring to it by that string resolves here.
	/// </summary>
	[Activity(Name = "net.zone.melvovan.SelfServicesListActivity", Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SelfServicesListActivity : BaseActivity
	{
		private AppBarLayout uiSelfServiceListAppBar = null;
		private Toolbar uiSelfServiceListToolbar = null;
		private SwipeRefreshLayout uiSelfServiceListSwipeRefresh = null;

		private LinearLayout uiTargetEmployeeInfo = null;
		private ImageView uiSelfServiceActionTargetEmployeeAvatar = null;
		private TextView uiSelfServiceActionTargetEmployeeName = null;
		private TextView uiSelfServiceActionTargetEmployeePosition = null;

		private AdvancedEditText uiFilterText = null;

		private RecyclerView uiSelfServicesList = null;
		private RecyclerViewAdaptor<EmployeeSelfService> selfServicesAdaptor = null;

		/// <summary>
		/// Full flat list returned by the service; the hierarchy exists only through each item's
		/// ParentID pointing at another item's ServiceID, and the top level is the items whose
		/// ParentID is exactly "".
		/// </summary>
		private List<EmployeeSelfService> selfServices = null;
		/// <summary>
		/// The list currently on screen; each filter replaces it with a new list, and item clicks
		/// index it by adapter position, so it must stay the adaptor's data source.
		/// </summary>
		private List<EmployeeSelfService> filteredSelfServices = null;
		/// <summary>
		/// ServiceID of the group being browsed, "" meaning the top level; it survives a refresh,
		/// so reloading shows the same level again.
		/// </summary>
		private string currentParentID = "";
		private string currentParentName = "";

		private Drawable defaultEmployeeAvatarSmall = null;

		private bool isLoading = false;

		/// <summary>
		/// Set only by a non-blank search over a loaded list and cleared by any level view;
		/// NavigateBack uses it to clear a search before finishing.
		/// </summary>
		private bool filterApplied = false;

		/// <summary>
		/// Null when the intent carries no non-blank target JSON; services are then loaded for the
		/// cached user instead.
		/// </summary>
		private TargetEmployee targetEmployeeInfo = null;

		private enum SelfServicesFilterType
		{
			ShowSelfServicesAtLevel,
			ShowMatchingServices
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.SelfServicesList);
		}

		/// <summary>
		/// LoadData is not awaited, so this method returns at its first await; LoadData catches and
		/// reports its own exceptions.
		/// </summary>
		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			ReadArguments();
			PrepareLayout();
			LoadData();
		}

		private void PrepareLayout()
		{
			uiSelfServiceListAppBar = FindViewById<AppBarLayout>(Resource.Id.uiSelfServiceListAppBar);
			uiSelfServiceListToolbar = FindViewById<Toolbar>(Resource.Id.uiSelfServiceListToolbar);
			uiSelfServiceListSwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiSelfServiceListSwipeRefresh);

			uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
			uiSelfServiceActionTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiSelfServiceActionTargetEmployeeAvatar);
			uiSelfServiceActionTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiSelfServiceActionTargetEmployeeName);
			uiSelfServiceActionTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiSelfServiceActionTargetEmployeePosition);

			uiFilterText = FindViewById<AdvancedEditText>(Resource.Id.uiFilterText);

			uiSelfServicesList = FindViewById<RecyclerView>(Resource.Id.uiSelfServicesList);

			uiSelfServiceListSwipeRefresh.Refresh += UiSelfServiceListSwipeRefresh_Refresh;
			uiSelfServiceListSwipeRefresh.SetColorSchemeResources(Resource.Color.primaryColor);

			uiFilterText.IconClick += UiFilterText_IconClick;
			uiFilterText.EditorAction += UiFilterText_EditorAction;

			uiSelfServiceActionTargetEmployeeAvatar.Click += UiSelfServiceActionTargetEmployeeAvatar_Click;
		}

		private void ReadArguments()
		{
			targetEmployeeInfo = Intent.GetStringExtra("targetEmployeeInfo") != null && !string.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
		}

		/// <summary>
		/// The spinner is shown and hidden through Post so the change is queued on the view; the
		/// finally block re-enables the search box and hides the spinner even when loading fails,
		/// and the exception is passed to HandleException.
		/// </summary>
		private async Task LoadData()
		{
			try
			{
				isLoading = true;

				uiSelfServiceListSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

				// Clearing the search box means the reloaded list is shown by level, not by a
				// stale query.
				uiFilterText.Text = "";
				uiFilterText.Enabled = false;

				ShowTargetEmployeeInfo();

				await LoadSelfServiceList();

				ShowSelfServiceList();
			}
			catch (Exception ex)
			{
				MelvovanApp.HandleException(ex, this);
			}
			finally
			{
				uiFilterText.Enabled = true;

				uiSelfServiceListSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));

				isLoading = false;
			}
		}

		private void ShowLoadingProgress()
		{
			uiSelfServiceListSwipeRefresh.Refreshing = true;
		}

		private void HideLoadingProgress()
		{
			uiSelfServiceListSwipeRefresh.Refreshing = false;
		}

		private void ShowTargetEmployeeInfo()
		{
			if (targetEmployeeInfo != null)
			{
				uiTargetEmployeeInfo.Visibility = ViewStates.Visible;

				uiSelfServiceActionTargetEmployeeAvatar.SetImageDrawable(defaultEmployeeAvatarSmall);
				uiSelfServiceActionTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
				uiSelfServiceActionTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;

				Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiSelfServiceActionTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha, -1, "", "");
			}
			else
			{
				uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
			}
		}

		private async Task LoadSelfServiceList()
		{
			// Passes the target's employee number, or the cached user's number when there is no
			// target; if User is null, null is passed.
			var loadedSelfServices = await MelvovanApp.SelfServiceManagementService.GetEmployeeAvailableSelfServices(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, "", "", MelvovanApp.CurrentLanguage);

			// These assignments run only after the await succeeds, so a failed call leaves the
			// previous lists in place.
			selfServices = null;
			filteredSelfServices = null;

			filteredSelfServices = new List<EmployeeSelfService>();

			selfServices = loadedSelfServices;
		}

		/// <summary>
		/// A null result detaches and drops the adaptor, so the next successful load builds a new
		/// one; otherwise the layout manager, adaptor and its event hooks are created once and
		/// reused on later refreshes.
		/// </summary>
		private void ShowSelfServiceList()
		{
			if (selfServices == null)
			{
				uiSelfServicesList.SetAdapter(null);
				selfServicesAdaptor = null;
			}
			else
			{
				if (selfServicesAdaptor == null)
				{
					if (uiSelfServicesList.GetLayoutManager() == null)
					{
						LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this);

						uiSelfServicesList.SetLayoutManager(linearLayoutManager);
					}

					// The adaptor starts on the empty list; ShowSelfServices points it at the real
					// result in its finally block.
					selfServicesAdaptor = new RecyclerViewAdaptor<EmployeeSelfService>(filteredSelfServices, Resource.Layout.SelfServicesListItem);

					selfServicesAdaptor.CreatingRecyclerViewHolder += SelfServicesAdaptor_CreatingRecyclerViewHolder;
					selfServicesAdaptor.BindingRecyclerViewHolder += SelfServicesAdaptor_BindingRecyclerViewHolder;
					selfServicesAdaptor.ItemClick += SelfServicesAdaptor_ItemClick;

					uiSelfServicesList.SetAdapter(selfServicesAdaptor);
				}

				ShowSelfServices(SelfServicesFilterType.ShowSelfServicesAtLevel, currentParentID);
			}
		}

		private void ShowSelfServices(SelfServicesFilterType filterType, string data = "")
		{
			try
			{
				uiFilterText.Enabled = false;

				// Clearing empties the list the adaptor holds, so if a filter throws, the finally
				// block shows an empty list rather than the old items.
				filteredSelfServices.Clear();

				switch (filterType)
				{
					case SelfServicesFilterType.ShowSelfServicesAtLevel:
						filteredSelfServices = FindSelfServicesAtLevel(data);
						break;
					case SelfServicesFilterType.ShowMatchingServices:
						filteredSelfServices = FindMatchingSelfServices(data);
						break;
				}
			}
			catch (Exception ex)
			{
				MelvovanApp.HandleException(ex, this);
			}
			finally
			{
				// Runs even when filtering throws, so the adaptor, when it exists, always receives
				// the current list and the toolbar title always follows currentParentName. The filter methods
				// return new lists, so the adaptor must be pointed at the result here rather than
				// relying on the list it was built with.
				if (selfServicesAdaptor != null)
				{
					selfServicesAdaptor.ItemsDataSource = filteredSelfServices;
					selfServicesAdaptor.NotifyDataSetChanged();
				}

				uiFilterText.Enabled = true;

				// The title is the group's description while browsing, the search text while
				// searching, and the default caption when that value is blank.
				uiSelfServiceListToolbar.Title = !string.IsNullOrWhiteSpace(currentParentName) ? currentParentName : GetString(Resource.String.caption_self_service_list);
			}
		}

		#region IMPLEMENTATION: SEARCH

		/// <summary>
		/// Returns the children of parentID ordered by Sequence, and also resets filterApplied and
		/// sets currentParentName to the parent's description. When no service has that ServiceID,
		/// Find returns null, the name becomes null and the toolbar falls back to the default
		/// caption.
		/// </summary>
		private List<EmployeeSelfService> FindSelfServicesAtLevel(string parentID)
		{
			// Null is treated as the top level.
			parentID = parentID ?? "";
			currentParentName = "";

			var foundServices = new List<EmployeeSelfService>();

			if (selfServices != null)
			{
				foundServices = selfServices.Where(service => service.ParentID == parentID).OrderBy(service => service.Sequence).ToList();

				filterApplied = false;

				EmployeeSelfService parentSelfService = selfServices.Find(s => s.ServiceID == parentID);
				currentParentName = MelvovanApp.IsArabicLocale ? parentSelfService?.DescriptionAR : parentSelfService?.DescriptionEN;
			}

			return foundServices;
		}

		/// <summary>
		/// Searches every level, groups and leaves alike, with a case-insensitive substring match
		/// on the description in the current language, ordered by Sequence. For example "leave"
		/// matches "Annual Leave". A blank expression falls back to the top level, which also
		/// clears filterApplied and the title. With no loaded list, the result is empty and
		/// filterApplied is unchanged.
		/// </summary>
		private List<EmployeeSelfService> FindMatchingSelfServices(string searchExpression)
		{
			var foundServices = new List<EmployeeSelfService>();

			// A search always leaves browse mode at the top level, so back from a search takes the
			// filterApplied branch.
			currentParentID = "";
			currentParentName = searchExpression;

			if (!string.IsNullOrWhiteSpace(searchExpression))
			{
				if (selfServices != null)
				{
					if (MelvovanApp.CurrentLanguage == Language.Arabic)
						foundServices = selfServices.Where(service => service.DescriptionAR.ToLower().Contains(searchExpression.ToLower())).OrderBy(service => service.Sequence).ToList();
					else
						foundServices = selfServices.Where(service => service.DescriptionEN.ToLower().Contains(searchExpression.ToLower())).OrderBy(service => service.Sequence).ToList();

					filterApplied = true;
				}
			}
			else
			{
				foundServices = FindSelfServicesAtLevel(currentParentID);
			}

			return foundServices;
		}

		/// <summary>
		/// Steps back one level. Inside a group it moves to that group's ParentID, or to "" when
		/// the ParentID is blank or the group is not found. At the top level with a search it
		/// clears the search. Otherwise it finishes the activity. For example, browsing C whose
		/// parent is B shows B, and the next back shows B's parent level.
		/// </summary>
		private void NavigateBack()
		{
			if (!string.IsNullOrWhiteSpace(currentParentID))
			{
				EmployeeSelfService parentSelfService = selfServices.Where(service => service.ServiceID == currentParentID).FirstOrDefault();
				if (parentSelfService != null)
				{
					currentParentID = !string.IsNullOrWhiteSpace(parentSelfService.ParentID) ? parentSelfService.ParentID : "";
				}
				else
				{
					currentParentID = "";
				}

				ShowSelfServices(SelfServicesFilterType.ShowSelfServicesAtLevel, currentParentID);
			}
			else if (filterApplied)
			{
				uiFilterText.Text = "";

				ShowSelfServices(SelfServicesFilterType.ShowSelfServicesAtLevel, "");
			}
			else
			{
				Finish();
			}
		}

		#endregion

		#region EVENT HANDLERS: SELF SERVICE LIST CONTEXT

		/// <summary>
		/// Reloads everything without awaiting; unlike the other handlers it does not check
		/// isLoading.
		/// </summary>
		private void UiSelfServiceListSwipeRefresh_Refresh(object sender, EventArgs e)
		{
			LoadData();
		}

		private void UiFilterText_IconClick(object sender, IconPositionConstants iconPosition)
		{
			if (isLoading)
				return;

			AdvancedEditText advancedEditText = (AdvancedEditText)sender;

			// The end icon works as a search button, the same as the keyboard Search action but
			// without ResetAdaptor.
			if (iconPosition == IconPositionConstants.End)
			{
				ShowSelfServices(SelfServicesFilterType.ShowMatchingServices, uiFilterText.Text.Trim());
			}
		}

		private void UiFilterText_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (isLoading)
				return;

			// Only the Search action is consumed; other actions are marked unhandled so the
			// editor's default behaviour continues.
			if (e.ActionId == ImeAction.Search)
			{
				selfServicesAdaptor?.ResetAdaptor();

				ShowSelfServices(SelfServicesFilterType.ShowMatchingServices, uiFilterText.Text.Trim());

				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		private void UiSelfServiceActionTargetEmployeeAvatar_Click(object sender, EventArgs e)
		{
			if (isLoading)
				return;

			// The avatar sits in the header that is hidden when targetEmployeeInfo is null.
			Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
		}

		/// <summary>
		/// Caches each row's child views under string keys once per holder; the binding handler
		/// reads them back by the same keys.
		/// </summary>
		private void SelfServicesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
		{
			viewHolder.ReferencedViews.Add("serviceName", itemView.FindViewById<TextView>(Resource.Id.uiSelfServiceName));
			viewHolder.ReferencedViews.Add("serviceIcon", itemView.FindViewById<ImageView>(Resource.Id.uiSelfServiceIcon));
			viewHolder.ReferencedViews.Add("serviceArrow", itemView.FindViewById<ImageView>(Resource.Id.uiSelfServiceArrow));
		}

		private void SelfServicesAdaptor_BindingRecyclerViewHolder(object sender, EmployeeSelfService dataItem, RecyclerViewHolder viewHolder)
		{
			TextView serviceName = (TextView)viewHolder.ReferencedViews["serviceName"];
			ImageView serviceIcon = (ImageView)viewHolder.ReferencedViews["serviceIcon"];
			ImageView serviceArrow = (ImageView)viewHolder.ReferencedViews["serviceArrow"];

			serviceName.Text = MelvovanApp.CurrentLanguage == Language.Arabic ? dataItem.DescriptionAR : dataItem.DescriptionEN;
			// The arrow is visible only when some service names this one as its parent, i.e. it is
			// a group; the whole list is scanned on each bind.
			serviceArrow.Visibility = (selfServices.Where(t => t.ParentID == dataItem.ServiceID).FirstOrDefault() == null) ? ViewStates.Invisible : ViewStates.Visible;

			serviceIcon.SetImageDrawable(Graphics.GetSelfServiceIcon(dataItem.Icon));
		}

		private void SelfServicesAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
		{
			if (isLoading)
				return;

			// AdapterPosition matches this list because ShowSelfServices always hands the same
			// list to the adaptor.
			var selfService = filteredSelfServices[viewHolder.AdapterPosition];

			// A leaf opens TransactionsActivity with the service and target serialized as JSON; a
			// group is opened in place and the search text is cleared, which does not trigger
			// filtering by itself.
			if (selfServices.Where(t => t.ParentID == selfService.ServiceID).FirstOrDefault() == null)
			{
				Intent showTransactionsForm = new Intent(this, typeof(TransactionsActivity));

				showTransactionsForm.PutExtra("serviceInfo", CommonOperations.SerializeObjectJson(selfService));
				showTransactionsForm.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));

				StartActivityForResult(showTransactionsForm, 0);
			}
			else
			{
				currentParentID = selfService.ServiceID;

				ShowSelfServices(SelfServicesFilterType.ShowSelfServicesAtLevel, currentParentID);

				uiFilterText.Text = "";
			}
		}

		#endregion

		#region EVENT HANDLERS: ACTION BAR

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				// The toolbar up button uses the same one-level back logic as the hardware back
				// key.
				NavigateBack();

				return true;
			}
			else
			{
				return base.OnOptionsItemSelected(item);
			}
		}

		#region EVENT HANDLERS - BACK NAVIGATION

		public override void OnBackPressed()
		{
			// Back does not finish directly; NavigateBack finishes only when already at the top
			// level with no search.
			NavigateBack();
		}

		#endregion
		#endregion

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			// An Ok result from the transactions screen is passed on to this activity's caller;
			// other results leave the result unchanged.
			if (resultCode == Result.Ok)
				SetResult(Result.Ok);
		}
	}
}
