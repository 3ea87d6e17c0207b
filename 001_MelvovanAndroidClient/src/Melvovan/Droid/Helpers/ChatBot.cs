/*
 * Wraps the Oracle Cloud Mobile Bots library behind static calls whose state lives in static
 * fields. The static constructor copies the app id and enable flags from DefaultConfigurations;
 * SetBotApplication must run before InitBot, which calls Bots.Init only when the bot is enabled.
 * The init callback records the outcome and passes it to the initialization listener once both the
 * outcome and the listener exist. The conversation calls do nothing unless
 * Bots.InitializationStatus is Success. Conversation listeners are held by one
 * LocalChatBotDelegate set on Bots.Conversation, which forwards sent and received text only while
 * voiceMode is on.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Android.Content;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Data;
using Oracle.Cloud.Mobile.Core;
using Oracle.Cloud.Mobile.UI;
using Android.App;
namespace Melvovan.Droid.Helpers
{
    public static class ChatBot
    {
        private static readonly string CHATBOT_APP_ID;
        private static readonly bool chatBotEnabled;
        private static readonly bool voiceEnabled;
        private static LocalChatBotDelegate LocalDelegate;
        /// <summary>
        /// Decides whether the delegate forwards events to conversation listeners: it starts false,
        /// SendMessage sets it true and ShowTextingUI sets it back to false.
        /// </summary>
        private static bool voiceMode = false;
        private static Application BotApplication = null;
        /// <summary>
        /// Set by LocalChatBotCallBack when Bots.Init reports back, whether or not it succeeded,
        /// and never cleared; until then callInitializationListener holds the result back.
        /// </summary>
        private static bool botInitializationComplete = false;
        private static bool botInitializedSuccessfully = false;
        private static IBotInitializationListener initializationListener;

        public interface IBotInitializationListener
        {
            void OnBotInitializationResponse(bool initializedSuccessfully);
        }

        /// <summary>
        /// Runs once, before the first use of any ChatBot member, so the app id and both flags stay
        /// fixed for the life of the process.
        /// </summary>
        static ChatBot()
        {
            CHATBOT_APP_ID = DefaultConfigurations.MelvovanBotAppID;
            chatBotEnabled = DefaultConfigurations.MelvovanBotEnabled;
            voiceEnabled = DefaultConfigurations.MelvovanBotVoiceEnabled;
        }

        public static void SetBotApplication(Application Application)
        {
            BotApplication = Application;
        }

        /// <summary>
        /// Uses whatever application SetBotApplication stored, null if it was never called. With
        /// the bot disabled nothing runs, so the callback never fires and no initialization
        /// listener is ever told.
        /// </summary>
        public static void InitBot()
        {
            if(chatBotEnabled)
                Bots.Init(BotApplication, new Settings(CHATBOT_APP_ID), new LocalChatBotCallBack("Initilization"));
        }

        /// <summary>
        /// Copies the cached user's session onto the SDK's current user: FirstName carries the
        /// access token and LastName a JSON-style text built by concatenation, so ServiceOrigin "o"
        /// and EmployeeNumber 42 give {"serviceOrigin":"o","targetEmployeeNumber": 42}. The same
        /// three values are also added as user properties. Before initialization succeeds the call
        /// does nothing.
        /// </summary>
        public static void SetUserLoginInfo()
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                Oracle.Cloud.Mobile.Core.User.CurrentUser.FirstName = CachedDataObjects.User.Token.AccessToken;
                Oracle.Cloud.Mobile.Core.User.CurrentUser.LastName = "{\"serviceOrigin\":\"" + CachedDataObjects.ServiceOrigin + "\",\"targetEmployeeNumber\": " + CachedDataObjects.User.EmployeeNumber + "}";
                var properties = new Dictionary<string, Java.Lang.Object>();
                properties.Add("authToken", CachedDataObjects.User.Token.AccessToken);
                properties.Add("ServiceOrigin", CachedDataObjects.ServiceOrigin);
                properties.Add("targetEmployeeNumber", CachedDataObjects.User.EmployeeNumber);
                Oracle.Cloud.Mobile.Core.User.CurrentUser.AddProperties(properties);
                var values = Oracle.Cloud.Mobile.Core.User.CurrentUser.Properties;
            }
        }

        /// <summary>
        /// Opens the conversation screen for typing; turning voiceMode off keeps these exchanges
        /// from reaching the conversation listeners.
        /// </summary>
        public static void ShowTextingUI(Context ApplicationContext)
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                voiceMode = false;
                IList<Message> messages = Bots.Conversation.Messages;
                // Greets the bot only in an empty conversation, so reopening the screen does not
                // resend the greeting; a null message list skips it too.
                if (messages != null && messages.Count == 0)
                {
                    string welcomeMessage = MelvovanApp.IsArabicLocale ? "مرحباً" : "Hello";
                    Bots.Conversation.SendMessage(new Message(welcomeMessage));
                }

                // The NewTask flag lets the screen start from a context that is not an Activity,
                // such as an application context.
                ConversationActivity.Show(ApplicationContext, (int)ActivityFlags.NewTask);
            }

        }

        /// <summary>
        /// Wipes two private preference files, one named BotsServiceSettings and one named after
        /// the bot app id, without checking initialization; Apply commits the clears in the
        /// background.
        /// </summary>
        public static void ClearBotConversation()
        {
            var preferences = Android.App.Application.Context.GetSharedPreferences("BotsServiceSettings", FileCreationMode.Private);
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.Clear();
            editor.Apply();

            var preferences2 = Android.App.Application.Context.GetSharedPreferences(CHATBOT_APP_ID, FileCreationMode.Private);
            ISharedPreferencesEditor editor2 = preferences2.Edit();
            editor2.Clear();
            editor2.Apply();
        }

        /// <summary>
        /// Sends text on the user's behalf and turns voiceMode on, so the send status and the bot's
        /// reply reach the conversation listeners.
        /// </summary>
        public static void SendMessage(string message)
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                voiceMode = true;
                Bots.Conversation.SendMessage(new Message(message));
            }
        }

        /// <summary>
        /// Keeps a single listener, replacing any earlier one, and replays the result at once if
        /// initialization already finished, so registering late still gets an answer.
        /// </summary>
        public static void setInitializationListener(IBotInitializationListener listener)
        {
            initializationListener = listener;
            callInitializationListener();
        }

        /// <summary>
        /// Does nothing until the init callback has run or while no listener is set; after that
        /// every call repeats the same result, so a listener may hear it more than once.
        /// </summary>
        public static void callInitializationListener()
        {
            if (botInitializationComplete == true && initializationListener != null)
            {
                initializationListener.OnBotInitializationResponse(botInitializedSuccessfully);
            }
        }

        /// <summary>
        /// Builds the delegate on first use; if initialization has not succeeded, no delegate is
        /// made and this listener is not kept for later.
        /// </summary>
        public static void AddConversationListener(IConversationListener listener)
        {
            if (LocalDelegate == null)
            {
                SetupLocalDeleget();
            }
            LocalDelegate?.AddConversationListener(listener);
        }

        public static bool IsChatBotEnabled()
        {
            return chatBotEnabled;
        }

        public static bool IsVoiceEnabled()
        {
            return voiceEnabled;
        }

        /// <summary>
        /// Empties the listener list, detaches the delegate from the conversation when the SDK is
        /// ready, and drops it, so the next AddConversationListener installs a fresh delegate.
        /// </summary>
        public static void ClearConversationListeners()
        {
            LocalDelegate?.ClearConversationListenersList();
            if (Bots.InitializationStatus == InitializationStatus.Success)
                Bots.Conversation.Delegate = null;
            LocalDelegate = null;
        }

        private static void SetupLocalDeleget()
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                LocalDelegate = new LocalChatBotDelegate();
                Bots.Conversation.Delegate = LocalDelegate;
            }
        }

        class LocalChatBotCallBack : Java.Lang.Object, IBotsCallback
        {

            string tagID = "General";

            public LocalChatBotCallBack(){}

            public LocalChatBotCallBack(string tagID) {
                this.tagID = tagID;
            }

            /// <summary>
            /// Treats any non-null Error as a failed initialization; either way it marks
            /// initialization complete and notifies the current listener if one is registered.
            /// </summary>
            public void Run(BotsCallbackResponse response)
            {
                if (response.Error != null)
                {
                    botInitializationComplete = true;
                    botInitializedSuccessfully = false;
                }
                else
                {
                    botInitializationComplete = true;
                    botInitializedSuccessfully = true;
                }

                callInitializationListener();
            }
        }

        public interface IConversationListener
        {
            void OnMessageSent(string message, bool sentSuccessfully);
            void OnMessagesReceived(string message);
        }

        class LocalChatBotDelegate : Java.Lang.Object, Oracle.Cloud.Mobile.Core.Conversation.IDelegate
        {

            /// <summary>
            /// The Contains check keeps a listener from being added twice, so each listener is
            /// called once per event.
            /// </summary>
            private List<IConversationListener> ConversationListenersList = new List<IConversationListener>();
            public void AddConversationListener(IConversationListener listener) {
                if (!ConversationListenersList.Contains(listener))
                {
                    ConversationListenersList.Add(listener);
                }
            }

            public void ClearConversationListenersList() {
                ConversationListenersList.Clear();
            }

            public void OnBotsConnectionStatusChanged(BotsConnectionStatus p0)
            {
            }

            public void OnBotsHidden()
            {
            }

            public void OnBotsShown()
            {
            }

            public void OnCardSummaryLoaded(CardSummary p0)
            {
            }

            public void OnConversationEventReceived(ConversationEvent p0)
            {
            }

            public void OnInitializationStatusChanged(InitializationStatus p0)
            {
            }

            public void OnLoginComplete(LoginResult p0)
            {
            }

            public void OnLogoutComplete(LogoutResult p0)
            {
            }

            /// <summary>
            /// Only MessageUploadStatus.Sent counts as success; every other status is reported as a
            /// failure, and nothing is reported outside voiceMode.
            /// </summary>
            public void OnMessageSent(Message sentMessage, MessageUploadStatus uploadStatus)
            {
                bool sentSuccessfully = false;
                if (uploadStatus == MessageUploadStatus.Sent) {
                    sentSuccessfully = true;
                }
                if (voiceMode)
                {
                    foreach (IConversationListener listener in ConversationListenersList)
                    {
                        listener.OnMessageSent(sentMessage.Text, sentSuccessfully);
                    }
                }
            }


            /// <summary>
            /// Joins the whole batch into one string: each message's text, then each of its action
            /// texts after a newline, with nothing between messages. Messages "Hi" with actions
            /// "Yes" and "No", then "Bye", give "Hi\nYes\nNoBye". Listeners get that string once
            /// per batch, and only in voiceMode.
            /// </summary>
            public void OnMessagesReceived(Conversation p0, IList<Message> p1)
            {
                string message = "";
                foreach (Message msg in p1)
                {
                    message += msg.Text;
                    IList<MessageAction> msgActionsLst = msg.MessageActions;
                    if (msgActionsLst.Count > 0)
                    {
                        foreach (MessageAction messageAction in msgActionsLst)
                        {
                            message += "\n" + messageAction.Text;
                        }
                    }

                }

                if (voiceMode)
                {
                    foreach (IConversationListener listener in ConversationListenersList)
                    {
                        listener.OnMessagesReceived(message);
                    }
                }
            }

            public void OnMessagesReset(Conversation p0, IList<Message> p1)
            {
            }

            public void OnPaymentProcessed(MessageAction p0, PaymentStatus p1)
            {
            }

            public void OnUnreadCountChanged(Conversation p0, int p1)
            {
            }

            /// <summary>
            /// Answers a tapped action by sending its text as a new user message, and returns
            /// false.
            /// </summary>
            public bool ShouldTriggerAction(MessageAction p0)
            {
                Bots.Conversation.SendMessage(new Message(p0.Text));
                return false;
            }
        }
    }
}
