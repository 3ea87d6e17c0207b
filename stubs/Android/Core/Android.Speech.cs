// Stand-in for Android.Speech and Android.Speech.Tts (Android host): the speech recognition
// intent names, and text to speech that starts at once and keeps what it was asked to say.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraSpeechInputCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
        public const string ExtraSpeechInputPossiblyCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string LanguageModelFreeForm = "free_form";
    }
}

namespace Android.Speech.Tts
{
    public enum OperationResult
    {
        Stopped = -2,
        Error = -1,
        Success = 0
    }

    public enum QueueMode
    {
        Flush = 0,
        Add = 1
    }

    public enum LanguageAvailableResult
    {
        NotSupported = -2,
        MissingData = -1,
        Available = 0,
        CountryAvailable = 1,
        CountryVarAvailable = 2
    }

    /// <summary>
    /// The engine reports itself ready on the UI thread and speaks English and Arabic.
    /// </summary>
    public class TextToSpeech : Java.Lang.Object
    {
        private readonly List<string> spoken = new List<string>();

        public TextToSpeech(Context context, IOnInitListener listener)
        {
            // Always reports Success, and with no main-looper dispatcher it runs inside the
            // constructor; Android calls OnInit later, once the engine binds, and may report
            // Error.
            new Handler(Looper.MainLooper).Post(() => listener?.OnInit(OperationResult.Success));
        }

        /// <summary>
        /// Device side: the texts spoken so far, in order.
        /// </summary>
        public IList<string> Spoken
        {
            get { return spoken; }
        }

        public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
        {
            if (queueMode == QueueMode.Flush)
            {
                spoken.Clear();
            }
            spoken.Add(text);
            return OperationResult.Success;
        }

        public LanguageAvailableResult IsLanguageAvailable(Java.Util.Locale loc)
        {
            // Only en and ar count, with any country; Android asks the installed engine.
            return loc.Language == "en" || loc.Language == "ar"
                ? (loc.Country.Length > 0 ? LanguageAvailableResult.CountryAvailable : LanguageAvailableResult.Available)
                : LanguageAvailableResult.NotSupported;
        }

        public interface IOnInitListener : Android.Runtime.IJavaObject
        {
            void OnInit(OperationResult status);
        }
    }
}
