/*
 * Inflates the employee learning catalog layout into its container without attaching it, and wires
 * no data or events.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;

namespace Melvovan.AndroidClient.Fragments
{	
	public class EmployeeLearningCatalogFragment : Android.Support.V4.App.Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.EmployeeLearningCatalogFragment_Layout, container, false);
		}
	}
}
