/*
 * Wraps the static Bots chat SDK for the app. InitBot must run first, and SetUserLoginInfo,
 * ShowTextingUI, SendMessage and AddConversationListener do nothing until Bots reports successful
 * initialization. One private delegate is created lazily and shared through a static field. It
 * receives conversation events and forwards sent and received message text to the registered
 * IConversationListener objects. The static voiceEnabled flag gates that forwarding: SendMessage
 * turns it on and ShowTextingUI turns it off, so listeners hear only traffic started through
 * SendMessage. Login data is handed to the SDK by writing it into the current user's name fields.
 */
using Android.App;
using Android.Content;
using Melvovan.Droid.Data.CachedDataObjects;
using Newtonsoft.Json;
using Oracle.Cloud.Mobile.Core;
using Oracle.Cloud.Mobile.UI;
using System.Collections.Generic;

namespace Melvovan.Droid.Helpers
{
    class ChatBot 
    {
       


        /// <summary>
        /// Passed to Settings in InitBot to identify the bot application to the SDK.
        /// </summary>
        public const string CHATBOT_APP_ID = "YOUR_CHATBOT_APP_ID";
        /// <summary>
        /// Set by SetupLocalDeleget and installed as Bots.Conversation.Delegate at the same time;
        /// it stays null until initialization has succeeded, and again after
        /// ClearConversationListeners.
        /// </summary>
        private static LocalChatBotDelegate LocalDelegate;

        /// <summary>
        /// Read by the delegate before notifying listeners; SendMessage sets it and ShowTextingUI
        /// clears it.
        /// </summary>
        private static bool voiceEnabled=false;
        /// <summary>
        /// Only the three enable methods below touch this flag; no other method in this class
        /// checks it.
        /// </summary>
        private static bool chatBotEnabled = false;//start with false

        /// <summary>
        /// Implemented by callers that want the bot's message text; both callbacks fire only while
        /// voiceEnabled is true.
        /// </summary>
        public interface IConversationListener {
            
            void OnMessageSent(string message, bool sentSuccessfully);
            void OnMessagesReceived(string message);
        }
        private class LocalChatBotCallBack : Java.Lang.Object, IBotsCallback
        {
            string tagID = "General";
            public LocalChatBotCallBack() { }
            public LocalChatBotCallBack(string tagID)
            {
                this.tagID = tagID;
            }

            /// <summary>
            /// Reads the response's error and discards it, so init and logout results have no
            /// further effect here.
            /// </summary>
            public void Run(BotsCallbackResponse response)
            {
                _ = response.Error;
            }
        }
        /// <summary>
        /// Receives every conversation event from the SDK; only sent messages, received messages
        /// and action taps do any work, and the other handlers are empty.
        /// </summary>
        private class LocalChatBotDelegate : Java.Lang.Object, Conversation.IDelegate
        {
            List<IConversationListener> ConversationListenersList = new List<IConversationListener>();



            public void AddConversationListener(IConversationListener listener)
            {
                // Contains keeps a listener from being added twice, so it is not notified twice
                // for one message.
                if (!ConversationListenersList.Contains(listener))
                    ConversationListenersList.Add(listener);

            }

            public void ClearConversationListenersList()
            {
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

            public void OnMessageSent(Message p0, MessageUploadStatus p1)
            {

                // Only the Sent upload status counts as success; every other status is reported to
                // listeners as false.
                bool messageSentSuccessfully = false;
                if (p1 == MessageUploadStatus.Sent)
                    messageSentSuccessfully = true;

                if (voiceEnabled)
                    foreach (IConversationListener curentListener in ConversationListenersList)
                    {
                        curentListener.OnMessageSent(p0.Text, messageSentSuccessfully);
                    }
            }

            public void OnMessagesReceived(Conversation p0, IList<Message> p1)
            {
                string textToReturn = "";
               
                // Message texts are joined with no separator, and each action's text gets a
                // leading newline; messages "Hi" with actions "Yes" and "No", then "Bye", give
                // "Hi\nYes\nNoBye".
                foreach (Message item in p1)
                {
                    textToReturn += item.Text;
                    IList<MessageAction> MessageActionList = item.MessageActions;
                    if (MessageActionList.Count > 0)
                    {
                        foreach (MessageAction subMessageAction in MessageActionList)
                        {
                            textToReturn = textToReturn + "\n" + subMessageAction.Text;
                           
                        }
                    }
                  

                }
                if (voiceEnabled)
                    foreach (IConversationListener curentListener in ConversationListenersList)
                    {
                        curentListener.OnMessagesReceived(textToReturn);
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

            public bool ShouldTriggerAction(MessageAction p0)
            {
                // Tapping an action sends the action's text back to the bot as a new user message,
                // then returns false to the SDK.
                Bots.Conversation.SendMessage(new Message(p0.Text));
                return false;
            }
        }


        public static void InitBot(Application Application)
        {
            // The other entry points check Bots.InitializationStatus, so they stay inert until
            // this succeeds; the outcome reaches only a callback that discards it.
            Bots.Init(Application, new Settings(CHATBOT_APP_ID), new LocalChatBotCallBack("Initilization"));
          
        }
        public static void SetUserLoginInfo() {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                // Puts the login token in FirstName and the JSON of the cached apiLinks in
                // LastName, carrying both in the SDK's user profile fields.
                User.CurrentUser.FirstName = CachedDataObjects.LoginInfo.Token;
                User.CurrentUser.LastName = JsonConvert.SerializeObject(CachedDataObjects.LoginInfo.apiLinks);
            }
        }
        public static void DeleteUserLoginInfo()
        {
            // Blanks the values SetUserLoginInfo wrote; unlike the setter, this runs without
            // checking initialization.
            User.CurrentUser.FirstName = "";
            User.CurrentUser.LastName = "";
        }
        public static void ShowTextingUI(Context ApplicationContext)
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                // Turns off listener forwarding, so replies shown in the texting screen are not
                // also delivered to listeners.
                voiceEnabled = false;
                IList<Message> ConversationListMessages = Bots.Conversation.Messages;
                // A conversation with no messages gets a fixed opening message so the screen does
                // not open empty; a null list skips this.
                if (ConversationListMessages != null && ConversationListMessages.Count == 0)
                {
                    Bots.Conversation.SendMessage(new Message("أحتاج مساعدة"));
                }
                // NewTask lets the screen start from a non-Activity context such as the
                // application context.
                ConversationActivity.Show(ApplicationContext, ActivityFlags.NewTask);
            }
        }
        public static void SendMessage(string message)
        {
            if (Bots.InitializationStatus == InitializationStatus.Success)
            {
                // Turns on listener forwarding, so the delegate passes both the send status and
                // the reply text to listeners.
                voiceEnabled = true;
                Bots.Conversation.SendMessage(new Message(message));
            }
        }

        /// <summary>
        /// The delegate is created on first use; if init has not succeeded it stays null and the
        /// listener is not added.
        /// </summary>
        public static void AddConversationListener(IConversationListener listener) {
            // If setup fails, LocalDelegate stays null, so the next call tries the setup again.
            if (LocalDelegate == null) {
                SetupLocalDeleget();
            }
            LocalDelegate?.AddConversationListener(listener);
        }
        public static void EnableChatBot()
        {
            chatBotEnabled = true;

        }
        public static void DisableChatBot()
        {

            chatBotEnabled = false;
        }
        public static bool IsChatBotEnabled()
        {
            return chatBotEnabled;
        }
        public static void ClearConversationListeners() {
            // Empties the list, detaches the delegate from the conversation and drops it, so the
            // next AddConversationListener builds a fresh one.
            LocalDelegate.ClearConversationListenersList();
            Bots.Conversation.Delegate = null;
            LocalDelegate = null;
        }
        public static void LogUserOut()
        {
            // The logout result goes to a callback that discards it, and the user fields are
            // cleared right after the call either way.
            Bots.Logout(new LocalChatBotCallBack("Logout"));
            DeleteUserLoginInfo();
        }

        private static void SetupLocalDeleget() {
            if (Bots.InitializationStatus == InitializationStatus.Success)
                Bots.Conversation.Delegate = LocalDelegate = new LocalChatBotDelegate();
        }
       

    }
}
