/*
 * Shows an employee profile screen with a collapsing app bar header above a tabbed pager of
 * employee fragments, filled from the extras of the launching intent. OnPostCreate sets the order:
 * ReadArguments runs first because SetTabs, called from PrepareLayout, uses the vacant-manager
 * flag, the different-employee flag and the employee number to choose tabs and fragment bundles.
 * InitializePager then selects the starting tab, and ShowEmployeeInfo fills and expands the
 * header. Attached fragments are captured in OnAttachFragment, and the subordinates fragment's
 * loaded event writes a count badge onto the last tab. App bar scrolling fades and hides the
 * header.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Views;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Widget;

using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Fragments;

namespace Melvovan.AndroidClient.Activities
{
	[Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProfileActivity : BaseActivity
	{

		/// <summary>
		/// View references stay null until PrepareLayout runs from OnPostCreate.
		/// </summary>
		AppBarLayout uiProfileAppBar;
        CollapsingToolbarLayout uiProfileCollapsingToolbarLayout;
        RelativeLayout uiProfileToolbarHeader;
        ImageView uiProfileToolbarHeaderAvatar;
        TextView uiProfileToolbarHeaderSubtitle;
        Android.Support.V7.Widget.Toolbar uiProfileToolbar;
        TabLayout uiProfileTabLayout;
        /// <summary>
        /// Built once in SetTabs and reused for every badge update.
        /// </summary>
        LinearLayout.LayoutParams tabCountBadgelayoutParams;
        ViewPager uiProfileViewPager;

		/// <summary>
		/// Set in OnAttachFragment when the pager attaches each fragment.
		/// </summary>
		EmployeePersonalInfoFragment employeePersonalInfo;
		EmployeeSubordinatesFragement employeeSubordinates;

		#region Arguments

		/// <summary>
		/// Overwritten in ReadArguments, where GetStringExtra gives null for a missing extra, so
		/// these may end up null despite the empty initial value.
		/// </summary>
		string employeeNumber = "";
		string employeeName = "";
		string employeePosition = "";

		string tabIndex = "";
		/// <summary>
		/// When true, the personal info tab is left out, so the subordinates tab sits at position
		/// 0, and the header shows the vacant icon.
		/// </summary>
		bool isVacantManager = false;
		bool differentEmployee = false;

		#endregion

		protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set here so the FindViewById calls in PrepareLayout can find the
            // views.
            SetContentView(Resource.Layout.Activity_Profile);

        }

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			ReadArguments();

			PrepareLayout();

			InitializePager();

			ShowEmployeeInfo();

		}
		/// <summary>
		/// Closes the activity directly, the same as the Home menu item.
		/// </summary>
		public override void OnBackPressed()
		{         
			Finish();
		}
		#region Act Controls

		void PrepareLayout()
		{
			uiProfileAppBar = FindViewById<AppBarLayout>(Resource.Id.uiProfileAppBar);
			uiProfileCollapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.uiProfileCollapsingToolbarLayout);
			uiProfileToolbarHeader = FindViewById<RelativeLayout>(Resource.Id.uiProfileToolbarHeader);
			uiProfileToolbarHeaderAvatar = FindViewById<ImageView>(Resource.Id.uiProfileToolbarHeaderAvatar);
			uiProfileToolbarHeaderSubtitle = FindViewById<TextView>(Resource.Id.uiProfileToolbarHeaderSubtitle);
			uiProfileToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiProfileToolbar);
			uiProfileTabLayout = FindViewById<TabLayout>(Resource.Id.uiProfileTabLayout);
			uiProfileViewPager = FindViewById<ViewPager>(Resource.Id.uiProfileViewPager);

			uiProfileAppBar.OffsetChanged += UiProfileAppBar_OffsetChanged;

			uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);

			uiProfileCollapsingToolbarLayout.Title = " ";
			uiProfileToolbarHeaderSubtitle.Text = "";

			//Tabs

			SetTabs();

			// Starts collapsed; ShowEmployeeInfo expands it once the header holds the employee's
			// data.
			uiProfileAppBar.SetExpanded(false);
		}

		void SetTabs()
		{
			// Fragments are registered by type with an argument bundle, and the adapter backs the
			// pager.
			TabAdapter tabAdapter = new TabAdapter(SupportFragmentManager);

			if(!isVacantManager){
				Bundle employeePersnalInfoBundle = new Bundle();
				employeePersnalInfoBundle.PutString("employeeNumber", employeeNumber);
			
				tabAdapter.AddFragment(typeof(EmployeePersonalInfoFragment), GetString(Resource.String.EmployeePersonalInfoTabTitle), employeePersnalInfoBundle);
			}

			Bundle subordinatesBundle = new Bundle();

            subordinatesBundle.PutString("employeeNumber", employeeNumber);
			// The title depends on differentEmployee, which is true only when the extra was "1".
			tabAdapter.AddFragment(typeof(EmployeeSubordinatesFragement), differentEmployee ?  GetString(Resource.String.EmployeeSubordinatesForEmployeeTabTitle) : GetString(Resource.String.EmployeeSubordinatesTabTitle), subordinatesBundle);

			uiProfileViewPager.Adapter = tabAdapter;
            uiProfileTabLayout.SetupWithViewPager(uiProfileViewPager);

            //Set Tab Icons

			List<Drawable> tabDrawables = new List<Drawable>() {
				GetDrawable(Resource.Drawable.Icon_Person_NoBg),
				GetDrawable(Resource.Drawable.Icon_Employee_WI_NoBg)
			};

			CreateCustomTabStrips(uiProfileTabLayout, tabDrawables);

			//Events

			uiProfileViewPager.PageSelected += UiProfileViewPager_PageSelected;

			// Sets the initial tab look; later changes come through
			// UiProfileViewPager_PageSelected.
			ReflectTabsStates(uiProfileTabLayout);

			//initialize tab badge layout params
			tabCountBadgelayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
			tabCountBadgelayoutParams.Gravity = GravityFlags.Bottom;
			tabCountBadgelayoutParams.MarginStart = 10;

			// Only one tab exists when isVacantManager is true.
			if (uiProfileTabLayout.TabCount == 1)
			{
				uiProfileTabLayout.TabMode = TabLayout.ModeScrollable;
			}
		}
		#endregion

		#region Actions
        void ReadArguments()
        {
            employeeNumber = Intent.GetStringExtra("employeeNumber");
            employeeName = Intent.GetStringExtra("employeeName");
            employeePosition = Intent.GetStringExtra("employeePosition");
			// A missing extra or any value other than "1" gives false.
			differentEmployee = Intent.GetStringExtra("differentEmployee") != null && Intent.GetStringExtra("differentEmployee") == "1";

			isVacantManager = Intent.GetBooleanExtra("isVacantManager", false);

			tabIndex = Intent.GetStringExtra("tabIndex");
		
        }

		void InitializePager()
		{
			int tabInd = 0;

			if(!string.IsNullOrWhiteSpace(tabIndex)){
				// For example "1" gives tabInd 1; a non-numeric string makes Int32.Parse throw.
				tabInd = Int32.Parse(tabIndex);
			}

			// Assigning the item the pager already shows does not raise PageSelected, so the
			// handler is called by hand to keep the tab states in sync.
			if(uiProfileViewPager.CurrentItem != tabInd)
				uiProfileViewPager.CurrentItem = tabInd;
			else
				UiProfileViewPager_PageSelected(uiProfileViewPager, new ViewPager.PageSelectedEventArgs(uiProfileViewPager.CurrentItem));
		}

		void ShowEmployeeInfo()
		{
			// The header is filled only when the layout lookup succeeded.
			if (uiProfileCollapsingToolbarLayout != null)
			{
				// Resets to defaults first so no earlier title, subtitle or avatar stays on
				// screen.
				uiProfileCollapsingToolbarLayout.Title = "";
            	uiProfileToolbarHeaderSubtitle.Text = "";
				uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
                
				uiProfileCollapsingToolbarLayout.Title = employeeName;
            	uiProfileToolbarHeaderSubtitle.Text = employeePosition;

				if(isVacantManager)
				{
					// Vacant positions get a tinted placeholder icon instead of a photo.
					uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.Icon_Vacant_Manager), (int)Graphics.DefaultPrimaryTextColorAlpha));
				}
				else
				{
					// Fetches the large avatar from the profile picture URL built from the
					// employee number and the current language.
					Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(employeeNumber, MelvovanApp.CurrentLanguage).Url, uiProfileToolbarHeaderAvatar, AvatarSizeConstants.Large, (int) Graphics.SpecialPrimaryTextColorAlpha, -1, "", "");  
				}

            	uiProfileAppBar.SetExpanded(true);	
			}

		}


		#endregion

		#region Events

		public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The Home (up) button closes the screen; other items go to the base class.
                case Android.Resource.Id.Home:
                    {
                        Finish();
                        return true;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
			base.OnAttachFragment(fragment);
				
			// Keeps typed references so the badge handler can read the subordinates count.
			if (fragment is EmployeePersonalInfoFragment)
			{
				employeePersonalInfo = (EmployeePersonalInfoFragment)fragment;
			}
			else if (fragment is EmployeeSubordinatesFragement)
            {
				employeeSubordinates = (EmployeeSubordinatesFragement)fragment;

				// Badge updates depend on this subscription, made when the fragment attaches.
				employeeSubordinates.EmployeeSubordinatesLoaded += EmployeeSubordinates_EmployeeSubordinatesLoaded;
            }
        }

        void UiProfileViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
			ReflectTabsStates(uiProfileTabLayout);
        }

        private void UiProfileAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {

			// Fades the header with collapse: offset 0 gives alpha 1; offset -150 with a scroll
			// range of 300 gives 1 - 0.5 = 0.5; a full collapse gives 0.
			uiProfileToolbarHeader.Alpha = 1 - (float)System.Math.Abs(e.VerticalOffset) / (float)uiProfileAppBar.TotalScrollRange;

            // The header is invisible only when fully collapsed and visible in every other state.
            if (e.VerticalOffset == 0)
            {
				uiProfileToolbarHeader.Visibility = ViewStates.Visible;
            }
            else if (System.Math.Abs(e.VerticalOffset) >= uiProfileAppBar.TotalScrollRange)
			{
				 uiProfileToolbarHeader.Visibility = ViewStates.Invisible;
			}
            else
			{
				uiProfileToolbarHeader.Visibility = ViewStates.Visible;
            }

        }

		void EmployeeSubordinates_EmployeeSubordinatesLoaded(object sender, EventArgs e)
		{ 
			// A count of 0 gives an empty string, so the badge shows no number; 7 gives "7".
			string subordCnt = employeeSubordinates.SubordinatesCount > 0 ? employeeSubordinates.SubordinatesCount.ToString() : "";
			// The badge goes on the custom view of the last tab, the subordinates tab, which was
			// built by CreateCustomTabStrips.
			Utils.SetCountBadge((ViewGroup) uiProfileTabLayout.GetTabAt(uiProfileTabLayout.TabCount - 1).CustomView, subordCnt, (int) Graphics.SpecialAccentTextColor, (int)Graphics.SpecialAccentColor, tabCountBadgelayoutParams);
		}
		#endregion
    }
}
