// Stand-in for the dialogs of Android.App (Android host): Dialog, AlertDialog with its Builder,
// ProgressDialog and the time picker's event arguments. A shown dialog is handed to the activity
// host, which keeps it on the screen until it is dismissed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }

    /// <summary>
    /// A window over the activity; its content lives in its own Window.
    /// </summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private Window window;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public Window Window
        {
            get
            {
                if (window == null)
                {
                    window = new Window(Context);
                }
                return window;
            }
        }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return Window.FindViewById<T>(id);
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        /// <summary>
        /// Nothing is touched outside a dialog on this device; as on Android, allowing it makes the
        /// dialog cancelable.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
            if (cancel)
            {
                Cancelable = true;
            }
        }

        /// <summary>
        /// Builds the content the first time the dialog is shown.
        /// </summary>
        protected virtual void OnCreate()
        {
        }

        private bool created;

        public void Show()
        {
            if (IsShowing)
            {
                return;
            }
            if (!created)
            {
                created = true;
                OnCreate();
            }
            IsShowing = true;
            ActivityHost.Current.ShowDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            ActivityHost.Current.DismissDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Back or a touch outside: cancels a cancelable dialog, which also dismisses it.
        /// </summary>
        public void Cancel()
        {
            Dismiss();
        }
    }

    /// <summary>
    /// A dialog with a custom title, a message, a custom view, and up to three buttons. Its content
    /// is a vertical layout: title, message, view, then the button row.
    /// </summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, DialogButton> buttons = new Dictionary<int, DialogButton>();

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        public View CustomTitleView { get; private set; }

        public string Message { get; private set; }

        public View View { get; private set; }

        public void SetCustomTitle(View customTitleView)
        {
            CustomTitleView = customTitleView;
        }

        public virtual void SetMessage(string message)
        {
            Message = message;
        }

        public void SetView(View view)
        {
            View = view;
        }

        /// <summary>
        /// The button for a DialogButtonType; null for a button the dialog does not have. The
        /// buttons exist once the dialog has been shown.
        /// </summary>
        public Button GetButton(int whichButton)
        {
            DialogButton button;
            return buttons.TryGetValue(whichButton, out button) ? button : null;
        }

        private readonly List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>> buttonSpecs = new List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>>();

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttonSpecs.RemoveAll(b => b.Key == whichButton);
            buttonSpecs.Add(new KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>(whichButton, new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler)));
        }

        protected override void OnCreate()
        {
            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (CustomTitleView != null)
            {
                content.AddView(CustomTitleView);
            }
            if (!string.IsNullOrEmpty(Message))
            {
                content.AddView(new TextView(Context) { Text = Message });
            }
            if (View != null)
            {
                content.AddView(View);
            }
            if (buttonSpecs.Count > 0)
            {
                var buttonBar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
                // Android lays the buttons out neutral, negative, positive.
                foreach (int which in new[] { (int)DialogButtonType.Neutral, (int)DialogButtonType.Negative, (int)DialogButtonType.Positive })
                {
                    foreach (var spec in buttonSpecs)
                    {
                        if (spec.Key == which)
                        {
                            var button = new DialogButton(this, which, spec.Value.Value) { Text = spec.Value.Key };
                            buttons[which] = button;
                            buttonBar.AddView(button);
                        }
                    }
                }
                content.AddView(buttonBar);
            }
            SetContentView(content);
        }

        /// <summary>
        /// A dialog button runs its handler and dismisses the dialog, unless the app gave the
        /// button a Click handler of its own, which then replaces that behaviour as on a device.
        /// </summary>
        private sealed class DialogButton : Button
        {
            private readonly AlertDialog dialog;
            private readonly int which;
            private readonly EventHandler<DialogClickEventArgs> handler;

            public DialogButton(AlertDialog dialog, int which, EventHandler<DialogClickEventArgs> handler)
                : base(dialog.Context)
            {
                this.dialog = dialog;
                this.which = which;
                this.handler = handler;
            }

            public override bool PerformClick()
            {
                if (base.PerformClick())
                {
                    return true;
                }
                handler?.Invoke(dialog, new DialogClickEventArgs(which));
                dialog.Dismiss();
                return true;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private View customTitle;
            private string message;
            private View view;
            private bool cancelable = true;
            private readonly List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>> buttons = new List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>>();

            public Builder(Context context)
            {
                Context = context;
            }

            public Context Context { get; private set; }

            public Builder SetCustomTitle(View customTitleView)
            {
                customTitle = customTitleView;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Positive, text, handler);
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Positive, Context.GetString(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Negative, text, handler);
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Negative, Context.GetString(textId), handler);
            }

            private Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.RemoveAll(b => b.Key == (int)which);
                buttons.Add(new KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>((int)which, new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler)));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(Context);
                dialog.SetCustomTitle(customTitle);
                dialog.SetMessage(message);
                dialog.SetView(view);
                dialog.SetCancelable(cancelable);
                foreach (var button in buttons)
                {
                    dialog.SetButton(button.Key, button.Value.Key, button.Value.Value);
                }
                return dialog;
            }

        }
    }

    /// <summary>
    /// A dialog with a message and an endless progress indicator.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        protected TimePickerDialog(Context context)
            : base(context)
        {
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; private set; }

            public int Minute { get; private set; }
        }
    }
}
