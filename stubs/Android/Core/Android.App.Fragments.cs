// Stand-in for the platform fragments of Android.App (Android host): Fragment, DialogFragment,
// FragmentManager and FragmentTransaction. A committed transaction runs on the UI thread and
// takes each added fragment through its lifecycle; a dialog fragment shows its dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        public Activity Activity { get; private set; }

        public Context Context
        {
            get { return Activity; }
        }

        public Bundle Arguments { get; set; }

        public string Tag { get; private set; }

        public FragmentManager FragmentManager { get; private set; }

        public View View { get; private set; }

        public string GetString(int resId)
        {
            // When the fragment is unattached, Activity is null here, so this stub throws
            // NullReferenceException, where Android's Fragment throws IllegalStateException.
            return Activity.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            if (Activity == null)
            {
                throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity");
            }
            Activity.StartActivity(intent);
        }

        #region "Lifecycle"
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroy()
        {
        }
        #endregion

        /// <summary>
        /// Attaches the fragment and runs it up to resumed.
        /// </summary>
        internal void PerformAdd(FragmentManager manager, string tag)
        {
            FragmentManager = manager;
            Activity = manager.Activity;
            Tag = tag;
            // Android calls OnAttach before OnCreate and, for these platform fragments,
            // OnActivityCreated after the view is made; this stub has neither callback.
            OnCreate(null);
            OnBeforeCreateView();
            View = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (View != null)
            {
                OnViewCreated(View, null);
            }
            OnAfterViewCreated();
            OnStart();
            OnAfterStart();
            OnResume();
        }

        internal virtual void OnBeforeCreateView()
        {
        }

        internal virtual void OnAfterViewCreated()
        {
        }

        internal virtual void OnAfterStart()
        {
        }

        /// <summary>
        /// Runs the fragment down from resumed and detaches it.
        /// </summary>
        internal void PerformRemove()
        {
            // On removal, Android also calls OnDestroyView before OnDestroy and OnDetach after it;
            // this stub calls neither.
            OnPause();
            OnStop();
            OnDestroy();
            View = null;
            Activity = null;
            FragmentManager = null;
        }
    }

    /// <summary>
    /// A fragment shown in its own dialog: OnCreateDialog makes it, OnCreateView's view (if any)
    /// becomes its content, and dismissing the dialog removes the fragment.
    /// </summary>
    public class DialogFragment : Fragment
    {
        public DialogFragment()
        {
        }

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public virtual void Dismiss()
        {
            if (Dialog != null)
            {
                Dialog.Dismiss();
            }
            else if (FragmentManager != null)
            {
                FragmentManager.BeginTransaction().Remove(this).Commit();
            }
        }

        internal override void OnBeforeCreateView()
        {
            Dialog = OnCreateDialog(null);
            Dialog.DismissEvent += (s, e) =>
            {
                if (FragmentManager != null)
                {
                    FragmentManager.BeginTransaction().Remove(this).Commit();
                }
            };
        }

        internal override void OnAfterViewCreated()
        {
            if (View != null)
            {
                Dialog.SetContentView(View);
            }
        }

        internal override void OnAfterStart()
        {
            Dialog.Show();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; private set; }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void Add(Fragment fragment, string tag)
        {
            if (fragments.Contains(fragment))
            {
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            }
            fragments.Add(fragment);
            fragment.PerformAdd(this, tag);
        }

        internal void Remove(Fragment fragment)
        {
            if (fragments.Remove(fragment))
            {
                fragment.PerformRemove();
            }
        }
    }

    /// <summary>
    /// Fragment operations applied together, on the UI thread, after Commit.
    /// </summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> operations = new List<Action>();
        private bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            operations.Add(() => manager.Remove(fragment));
            return this;
        }

        /// <summary>
        /// Returns -1: the transaction is not on the back stack.
        /// </summary>
        public int Commit()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
            new Handler(Looper.MainLooper).Post(() =>
            {
                foreach (var operation in operations)
                {
                    operation();
                }
            });
            return -1;
        }
    }
}
