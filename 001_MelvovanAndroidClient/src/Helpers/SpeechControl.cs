/*
 * Wraps the Android text-to-speech engine and builds speech-recognition intents. The constructor
 * starts the engine with this object as its init listener. Until OnInit arrives,
 * ConvertTextToSpeech silently drops any text. GetSpeechRecognitionIntent returns an intent for
 * the platform recognizer, or null when MicAvailable returns false, so callers must check the
 * result before starting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Speech;
using Android.Speech.Tts;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Util;

namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Derives from Java.Lang.Object so that the instance can be handed to the Java TextToSpeech
    /// engine as its IOnInitListener.
    /// </summary>
    class SpeechControl : Java.Lang.Object, TextToSpeech.IOnInitListener
    {
        private TextToSpeech textToSpeech;
        private bool textToSpeechInitialized = false;

        public SpeechControl(Context context)
        {
            textToSpeech = new TextToSpeech(context, this);
        }

        public Intent GetSpeechRecognitionIntent()
        {
            return GetSpeechRecognitionIntent("Please 'Tell' Me What I Can Help You With.");
        }

        public Intent GetSpeechRecognitionIntent(string prompt)
        {
            if (MicAvailable())
            {
                Intent intent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
                intent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
                intent.PutExtra(RecognizerIntent.ExtraPrompt, prompt);
                // Both silence thresholds are 1500 ms, and input must last at least 15000 ms; with
                // ExtraMaxResults set to 1, only the top match comes back.
                intent.PutExtra(RecognizerIntent.ExtraSpeechInputCompleteSilenceLengthMillis, 1500);
                intent.PutExtra(RecognizerIntent.ExtraSpeechInputPossiblyCompleteSilenceLengthMillis, 1500);
                intent.PutExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 15000);
                intent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
                intent.PutExtra(RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default);

                return intent;
            }
            else
            {
                return null;
            }
        }

        private bool MicAvailable()
        {
            return PackageManager.FeatureMicrophone == "android.hardware.microphone";
        }

        public void ConvertTextToSpeech(string textRead)
        {
            if (textToSpeechInitialized)
            {
                // QueueMode.Add appends to the queue, so earlier utterances finish before this one
                // is spoken.
                textToSpeech.Speak(textRead, QueueMode.Add, null, null);
            }
        }

        void TextToSpeech.IOnInitListener.OnInit(OperationResult status)
        {
            textToSpeechInitialized = true;
        }

        private List<string> AvailableLanguagesList()
        {
            List<string> langList = new List<string>();

            langList.Add("Default");
            // Collects the display-language name of every locale the engine supports at language,
            // country or variant level.
            foreach (Java.Util.Locale locale in Java.Util.Locale.GetAvailableLocales().ToList())
            {
                switch (textToSpeech.IsLanguageAvailable(locale))
                {
                    case LanguageAvailableResult.Available:
                        langList.Add(locale.DisplayLanguage);
                        break;
                    case LanguageAvailableResult.CountryAvailable:
                        langList.Add(locale.DisplayLanguage);
                        break;
                    case LanguageAvailableResult.CountryVarAvailable:
                        langList.Add(locale.DisplayLanguage);
                        break;
                    default:
                        break;
                }
            }

            // Several locales share one display language, so Distinct removes the repeats; sorting
            // also moves "Default" to its alphabetical place instead of keeping it first.
            langList = langList.Distinct().OrderBy(t => t).ToList();

            return langList;
        }
    }
}
