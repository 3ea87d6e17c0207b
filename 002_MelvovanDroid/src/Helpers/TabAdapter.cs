/*
 * Feeds a ViewPager with fragments registered by type, title and optional argument bundle. These
 * are kept in three parallel lists that share one index per page.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.OS;
using Java.Lang;

namespace Melvovan.Droid.Helpers
{
    public class TabAdapter:FragmentPagerAdapter
    {
        private List<Type> fragmentTypes;
        private List<string> fragmentNames;
        private List<Bundle> fragmentArgs { get; set; }  

        public TabAdapter(FragmentManager sfm) : base(sfm)
        {
            fragmentTypes = new List<Type>();
            fragmentNames = new List<string>();
            fragmentArgs = new List<Bundle>();
        }

        /// <summary>
        /// The type must derive from the support Fragment and have a public parameterless
        /// constructor, because GetItem builds it with Activator. A null args bundle is stored
        /// as-is.
        /// </summary>
        public void AddFragment(Type fragmentType, string name, Bundle args = null)
        {
            if (!fragmentType.IsSubclassOf(typeof(Fragment))) { throw new ArgumentException("Invalid fragment type", "fragmentType"); }
            fragmentTypes.Add(fragmentType);
            fragmentNames.Add(name);
            fragmentArgs.Add(args);
        }

        public override int Count => fragmentTypes.Count;

        public override Fragment GetItem(int position)
        {
            // Each call builds a new instance; FragmentPagerAdapter calls GetItem only for
            // positions that have no fragment yet.
            Fragment fragme = (Fragment)Activator.CreateInstance(fragmentTypes[position]);
            fragme.Arguments = fragmentArgs[position];
            return fragme;
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(fragmentNames[position]);
        }
    }
}
