// Stand-in for the support v4 fragments (Android.Support.V4.App, Android host): a fragment added
// by a transaction runs its lifecycle as far as its activity has come (OnAttach, OnCreate,
// OnCreateView, OnViewCreated, OnActivityCreated, OnStart, OnResume) and its view is put into
// the container; the activity's lifecycle moves its fragments along. NotificationCompat builds
// platform notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0;
        internal const int Created = 1;
        internal const int ActivityCreated = 2;
        internal const int Started = 3;
        internal const int Resumed = 4;

        public Fragment()
        {
        }

        internal int State { get; set; }

        internal int ContainerId { get; set; }

        internal ViewGroup Container { get; set; }

        internal bool Detached { get; set; }

        public Bundle Arguments { get; set; }

        /// <summary>
        /// The activity the fragment is attached to; null before OnAttach and after OnDetach.
        /// </summary>
        public FragmentActivity Activity { get; internal set; }

        public Context Context
        {
            get { return Activity; }
        }

        /// <summary>
        /// The view OnCreateView returned; null while the fragment has no view.
        /// </summary>
        public Android.Views.View View { get; private set; }

        public FragmentManager FragmentManager { get; internal set; }

        public string Tag { get; internal set; }

        public bool IsAdded
        {
            // A detached fragment stays in the added list here, so IsAdded stays true after Detach
            // for as long as its activity is set. The support library takes a detached fragment
            // out of its added list and reports it as not added.
            get { return Activity != null && FragmentManager != null && FragmentManager.Contains(this); }
        }

        public Resources Resources
        {
            get { return RequireContext().Resources; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            RequireContext().StartActivity(intent);
        }

        private Context RequireContext()
        {
            if (Activity == null)
            {
                throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.");
            }
            return Activity;
        }

        #region "Lifecycle"
        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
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

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        /// <summary>
        /// Makes the view, puts it into the container and tells the fragment.
        /// </summary>
        internal void PerformCreateView()
        {
            ViewGroup container = Container;
            if (container == null && ContainerId != 0)
            {
                container = Activity.FindViewById<ViewGroup>(ContainerId);
                if (container == null)
                {
                    throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + ContainerId.ToString("x")
                        + " for fragment " + GetType().Name);
                }
                Container = container;
            }
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (View != null)
            {
                if (container != null)
                {
                    container.AddView(View);
                }
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
        }

        internal void PerformDestroyView()
        {
            OnDestroyView();
            if (View != null && Container != null)
            {
                Container.RemoveView(View);
            }
            View = null;
        }
        #endregion
    }

    /// <summary>
    /// The fragments of one activity, moved to the activity's state as it goes through its
    /// lifecycle.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity host;
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        private bool executing;

        internal FragmentManager(FragmentActivity host)
        {
            this.host = host;
        }

        /// <summary>
        /// How far the activity has come (one of the Fragment state values).
        /// </summary>
        internal int State { get; private set; }

        public IList<Fragment> Fragments
        {
            // This list still holds detached fragments, such as the pages a FragmentPagerAdapter
            // has let go. The support library's list leaves detached fragments out.
            get { return added.AsReadOnly(); }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return tag == null ? null : added.LastOrDefault(f => f.Tag == tag);
        }

        internal bool Contains(Fragment fragment)
        {
            return added.Contains(fragment);
        }

        /// <summary>
        /// Runs the committed transactions now; the activity also runs them when it starts.
        /// </summary>
        public bool ExecutePendingTransactions()
        {
            if (executing)
            {
                // A call made while transactions are already running just returns false in this
                // stub. The support library throws IllegalStateException for such a recursive
                // call.
                return false;
            }
            bool didSomething = false;
            executing = true;
            try
            {
                while (pending.Count > 0)
                {
                    FragmentTransaction transaction = pending[0];
                    pending.RemoveAt(0);
                    transaction.Run();
                    didSomething = true;
                }
            }
            finally
            {
                executing = false;
            }
            return didSomething;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            new Handler(Looper.MainLooper).Post(() => ExecutePendingTransactions());
        }

        #region "Operations"
        internal void AddFragment(Fragment fragment)
        {
            if (added.Contains(fragment))
            {
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            }
            added.Add(fragment);
            fragment.FragmentManager = this;
            MoveToState(fragment, State);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            MoveToState(fragment, Fragment.Initializing);
            added.Remove(fragment);
        }

        internal void DetachFragment(Fragment fragment)
        {
            fragment.Detached = true;
            MoveToState(fragment, Math.Min(State, Fragment.Created));
        }

        internal void AttachFragment(Fragment fragment)
        {
            fragment.Detached = false;
            MoveToState(fragment, State);
        }
        #endregion

        #region "Lifecycle"
        /// <summary>
        /// Brings a fragment up or down to a state one step at a time, calling its lifecycle
        /// methods in order.
        /// </summary>
        private void MoveToState(Fragment fragment, int newState)
        {
            if (fragment.Detached && newState > Fragment.Created)
            {
                newState = Fragment.Created;
            }
            while (fragment.State < newState)
            {
                switch (fragment.State)
                {
                    case Fragment.Initializing:
                        fragment.Activity = host;
                        fragment.OnAttach(host);
                        host.OnAttachFragment(fragment);
                        // Saved state is always null in this stub, here and in PerformCreateView.
                        // The support library passes the saved bundle to OnCreate, OnCreateView,
                        // OnViewCreated and OnActivityCreated when the activity is recreated.
                        fragment.OnCreate(null);
                        break;
                    case Fragment.Created:
                        fragment.PerformCreateView();
                        break;
                    case Fragment.ActivityCreated:
                        fragment.OnStart();
                        break;
                    case Fragment.Started:
                        fragment.OnResume();
                        break;
                }
                fragment.State++;
            }
            while (fragment.State > newState)
            {
                switch (fragment.State)
                {
                    case Fragment.Resumed:
                        fragment.OnPause();
                        break;
                    case Fragment.Started:
                        fragment.OnStop();
                        break;
                    case Fragment.ActivityCreated:
                        fragment.PerformDestroyView();
                        break;
                    case Fragment.Created:
                        fragment.OnDestroy();
                        fragment.OnDetach();
                        fragment.Activity = null;
                        break;
                }
                fragment.State--;
            }
        }

        internal void DispatchState(int newState)
        {
            State = newState;
            foreach (Fragment fragment in added.ToList())
            {
                MoveToState(fragment, newState);
            }
        }
        #endregion
    }

    /// <summary>
    /// Fragment operations that run together after Commit, on the UI queue.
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

        /// <summary>
        /// Adds a fragment whose view goes into the activity's view with the given id.
        /// </summary>
        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() =>
            {
                fragment.ContainerId = containerViewId;
                fragment.Tag = tag ?? fragment.Tag;
                manager.AddFragment(fragment);
            });
            return this;
        }

        internal FragmentTransaction Add(ViewGroup container, Fragment fragment, string tag)
        {
            operations.Add(() =>
            {
                fragment.ContainerId = container.Id;
                fragment.Container = container;
                fragment.Tag = tag ?? fragment.Tag;
                manager.AddFragment(fragment);
            });
            return this;
        }

        internal FragmentTransaction Attach(Fragment fragment)
        {
            operations.Add(() => manager.AttachFragment(fragment));
            return this;
        }

        internal FragmentTransaction Detach(Fragment fragment)
        {
            operations.Add(() => manager.DetachFragment(fragment));
            return this;
        }

        /// <summary>
        /// Schedules the transaction; it runs on the UI queue or when the activity starts.
        /// </summary>
        public int Commit()
        {
            MarkCommitted();
            manager.Enqueue(this);
            // This stub always returns 0 and offers no back stack. The support library returns the
            // back stack entry's id after AddToBackStack, and a negative number otherwise.
            return 0;
        }

        internal void CommitNow()
        {
            MarkCommitted();
            Run();
        }

        private void MarkCommitted()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
        }

        internal void Run()
        {
            foreach (Action operation in operations)
            {
                operation();
            }
        }
    }

    /// <summary>
    /// An activity that hosts support fragments: its lifecycle moves them along.
    /// </summary>
    public class FragmentActivity : Activity
    {
        private FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get
            {
                if (supportFragmentManager == null)
                {
                    supportFragmentManager = new FragmentManager(this);
                }
                return supportFragmentManager;
            }
        }

        /// <summary>
        /// Called when a fragment is attached, before its OnCreate.
        /// </summary>
        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
            SupportFragmentManager.ExecutePendingTransactions();
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.Initializing);
            base.OnDestroy();
        }
    }

    /// <summary>
    /// A pager adapter whose pages are fragments, one per position, kept in the fragment manager
    /// under a name made from the pager's id and the position. A page leaving the pager is only
    /// detached, so its fragment comes back when the page is needed again.
    /// </summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager fragmentManager;
        private FragmentTransaction currentTransaction;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (currentTransaction == null)
            {
                currentTransaction = fragmentManager.BeginTransaction();
            }
            // The name is always built from the position. The support adapter builds it from
            // GetItemId(position), which defaults to the position but can be overridden; this stub
            // has no GetItemId.
            string name = "android:switcher:" + container.Id + ":" + position;
            Fragment fragment = fragmentManager.FindFragmentByTag(name);
            if (fragment != null)
            {
                currentTransaction.Attach(fragment);
            }
            else
            {
                fragment = GetItem(position);
                currentTransaction.Add(container, fragment, name);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            if (currentTransaction == null)
            {
                currentTransaction = fragmentManager.BeginTransaction();
            }
            currentTransaction.Detach((Fragment)objectValue);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (currentTransaction != null)
            {
                FragmentTransaction transaction = currentTransaction;
                currentTransaction = null;
                transaction.CommitNow();
            }
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue)
        {
            return ((Fragment)objectValue).View == view;
        }
    }

    /// <summary>
    /// Builds notifications; the texts go into the notification's extras under the platform keys.
    /// </summary>
    public class NotificationCompat : Java.Lang.Object
    {
        public const int BadgeIconNone = 0;
        public const int BadgeIconSmall = 1;
        public const int BadgeIconLarge = 2;

        public const int GroupAlertAll = 0;
        public const int GroupAlertSummary = 1;
        public const int GroupAlertChildren = 2;

        public class Builder : Java.Lang.Object
        {
            private Style style;

            public Builder(Context context, string channelId)
            {
                Context = context;
                ChannelId = channelId;
            }

            public Context Context { get; private set; }

            public string ChannelId { get; private set; }

            public int BadgeIconType { get; private set; }

            public int SmallIcon { get; private set; }

            public Bitmap LargeIcon { get; private set; }

            public string ContentTitle { get; private set; }

            public string ContentText { get; private set; }

            public int Color { get; private set; }

            public string Group { get; private set; }

            public bool GroupSummary { get; private set; }

            public int GroupAlertBehavior { get; private set; }

            public int Number { get; private set; }

            public bool AutoCancel { get; private set; }

            public PendingIntent ContentIntent { get; private set; }

            public PendingIntent DeleteIntent { get; private set; }

            public Builder SetBadgeIconType(int icon)
            {
                BadgeIconType = icon;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                SmallIcon = icon;
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                LargeIcon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                ContentText = text;
                return this;
            }

            public Builder SetColor(int argb)
            {
                Color = argb;
                return this;
            }

            public Builder SetStyle(Style newStyle)
            {
                style = newStyle;
                return this;
            }

            public Builder SetGroup(string groupKey)
            {
                Group = groupKey;
                return this;
            }

            public Builder SetGroupSummary(bool isGroupSummary)
            {
                GroupSummary = isGroupSummary;
                return this;
            }

            public Builder SetGroupAlertBehavior(int groupAlertBehavior)
            {
                GroupAlertBehavior = groupAlertBehavior;
                return this;
            }

            public Builder SetNumber(int number)
            {
                Number = number;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                ContentIntent = intent;
                return this;
            }

            public Builder SetDeleteIntent(PendingIntent intent)
            {
                DeleteIntent = intent;
                return this;
            }

            public Notification Build()
            {
                // LargeIcon, BadgeIconType and GroupAlertBehavior are stored by their setters but
                // never copied into the notification. The support builder carries all three into
                // what it builds.
                var notification = new Notification
                {
                    ChannelId = ChannelId,
                    Icon = SmallIcon,
                    Color = Color,
                    Number = Number,
                    Group = Group,
                    IsGroupSummary = GroupSummary,
                    AutoCancel = AutoCancel,
                    ContentIntent = ContentIntent,
                    DeleteIntent = DeleteIntent
                };
                if (ContentTitle != null)
                {
                    notification.Extras.PutString(Notification.ExtraTitle, ContentTitle);
                }
                if (ContentText != null)
                {
                    notification.Extras.PutString(Notification.ExtraText, ContentText);
                }
                style?.AddExtras(notification.Extras);
                return notification;
            }
        }

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void AddExtras(Bundle extras);
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }

            internal override void AddExtras(Bundle extras)
            {
                extras.PutString("android.bigText", Text);
            }
        }

        public class InboxStyle : Style
        {
            private readonly List<string> lines = new List<string>();

            public IList<string> Lines
            {
                get { return lines.AsReadOnly(); }
            }

            public InboxStyle AddLine(string cs)
            {
                lines.Add(cs);
                return this;
            }

            internal override void AddExtras(Bundle extras)
            {
                extras.PutStringArray("android.textLines", lines.ToArray());
            }
        }
    }
}
