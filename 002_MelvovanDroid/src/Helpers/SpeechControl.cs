/*
 * Bundles speech input and output. It builds the intent that asks the system recognizer for a
 * single free-form result, and it owns a TextToSpeech engine whose start-up is tracked through the
 * OnInit callback. Speak requests made before that callback, or after Dispose, are dropped without
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Speech.Tts;
using Java.IO;
using Java.Util;
using TextToSpeech = Android.Speech.Tts.TextToSpeech;

namespace Melvovan.Droid.Helpers
{
    class SpeechControl : Java.Lang.Object, TextToSpeech.IOnInitListener
    {
        TextToSpeech textToSpeech;
        /// <summary>
        /// Set by OnInit and cleared in Dispose; ConvertTextToSpeech checks it so that it never
        /// touches an engine that is still starting or already released.
        /// </summary>
        bool textToSpeechInitialized;

        public SpeechControl(Context context)
        {
            // Passing this as the listener means OnInit is called asynchronously, once the engine
            // has finished starting.
            textToSpeech = new TextToSpeech(context, this);
        }

        public Intent GetSpeechRecognitionIntent()
        {
            return GetSpeechRecognitionIntent("Please 'Tell' Me What I Can Help You With.");
        }

        /// <summary>
        /// Returns null when MicAvailable is false, so callers must check the result before
        /// starting an activity with it. The extras ask for one best match in the default locale
        /// and treat 1500 ms of silence as the end of input.
        /// </summary>
        public Intent GetSpeechRecognitionIntent(string prompt)
        {
            if (MicAvailable())
            {
                var intent = new Intent(Android.Speech.RecognizerIntent.ActionRecognizeSpeech);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraLanguageModel, Android.Speech.RecognizerIntent.LanguageModelFreeForm);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraPrompt, prompt);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraSpeechInputCompleteSilenceLengthMillis, 1500);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraSpeechInputPossiblyCompleteSilenceLengthMillis, 1500);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 15000);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraMaxResults, 1);
                intent.PutExtra(Android.Speech.RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default);

                return intent;
            }
            return null;
        }

        bool MicAvailable()
        {
            string microphoneFeature = Android.Content.PM.PackageManager.FeatureMicrophone;

            return microphoneFeature == "android.hardware.microphone";
        }


        public void ConvertTextToSpeech(string textRead)
        {
            if (textToSpeechInitialized)
            {
                // QueueMode.Add appends this text to whatever is already being spoken instead of
                // interrupting it.
                textToSpeech.Speak(textRead, QueueMode.Add, null, null);
            }
        }

        public void OnInit(OperationResult status)
        {
            // The flag is set for every status value, so "initialized" here means only that the
            // callback has arrived.
            textToSpeechInitialized = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && textToSpeech != null)
            {
                // Cleared before the engine is nulled, so a later ConvertTextToSpeech call returns
                // early instead of dereferencing null.
                textToSpeechInitialized = false;
                textToSpeech.Stop();
                textToSpeech.Shutdown();
                textToSpeech = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Collects the display-language names that the engine supports at any of the three
        /// accepted levels, plus a "Default" entry that is sorted along with the rest. Locales that
        /// share a language, such as several English regions, give the same DisplayLanguage, and
        /// Distinct keeps one of them.
        /// </summary>
        List<string> AvailableLanguagesList()
        {
            List<string> languages = new List<string>();

            languages.Add("Default");

            foreach (var language in Locale.GetAvailableLocales().ToList())
            {
                LanguageAvailableResult availableResult = textToSpeech.IsLanguageAvailable(language);

                switch (availableResult)
                {
                    case LanguageAvailableResult.Available:
                        languages.Add(language.DisplayLanguage);
                        break;
                    case LanguageAvailableResult.CountryAvailable:
                        languages.Add(language.DisplayLanguage);
                        break;
                    case LanguageAvailableResult.CountryVarAvailable:
                        languages.Add(language.DisplayLanguage);
                        break;
                }
            }

            languages = languages.OrderBy(t => t).Distinct().ToList();

            return languages;
        }
    }

}
