/*
 * Supplies a ViewPager's tabs from three parallel lists: fragment type, title and argument bundle.
 * AddFragment fills the lists one entry at a time. GetItem creates a new instance of the stored
 * type through its parameterless constructor and attaches the stored arguments, and page titles
 * come from the name list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Melvovan.AndroidClient.Helpers
{
    public class TabAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// The three lists share indexes, so entry i of each one describes tab i.
        /// </summary>
        private List<Type> fragmentTypes;
        private List<string> fragmentNames;
        private List<Bundle> fragmentArgs { get; set; }

        public TabAdapter(FragmentManager sfm) : base(sfm)
        {
            this.fragmentTypes = new List<Type>();
            this.fragmentNames = new List<string>();
            this.fragmentArgs = new List<Bundle>();
        }

        public void AddFragment(Type fragmentType, string name, Bundle args = null)
        {
            // Rejects types that do not derive from the support Fragment, which guarantees that
            // the cast in GetItem succeeds.
            if (!fragmentType.IsSubclassOf(typeof(Android.Support.V4.App.Fragment)))
            {
                throw new ArgumentException("Invalid fragment type", "fragmentType");
            }
            this.fragmentTypes.Add(fragmentType);
            this.fragmentNames.Add(name);
            this.fragmentArgs.Add(args);
        }

        public override int Count
        {
            get { return this.fragmentTypes.Count; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // The type needs a public parameterless constructor; Arguments may be null when
            // AddFragment was given no bundle.
            var fragment = (Android.Support.V4.App.Fragment)Activator.CreateInstance(this.fragmentTypes[position]);
            fragment.Arguments = this.fragmentArgs[position];
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            var dummyFragment = new Android.Support.V4.App.Fragment();
            return new Java.Lang.String(this.fragmentNames[position]);
        }
    }
}
