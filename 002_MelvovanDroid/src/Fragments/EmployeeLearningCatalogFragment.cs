/*
 * Shows EmployeeLearningCatalogLayout as a fragment page, inflated through
 * ClientTheme.InflateThemedContent with the container passed as its parent; it keeps no state, and
 * OnCreate only calls the base class.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Activities;
using Melvovan.Droid.Helpers;
using Melvovan.Shared.Services;
using Fragment = Android.Support.V4.App.Fragment;

namespace Melvovan.Droid.Fragments
{
    public class EmployeeLearningCatalogFragment : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) // mandatory to inflate fragment view
        {
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.EmployeeLearningCatalogLayout, container);
        }
    }
}
