// Stand-in for Android.Hardware.Fingerprints (Android host): the fingerprint manager with its
// callback, crypto object and result. The device has a sensor with an enrolled finger; the host
// answers a running authentication with a matching or a wrong finger.
using System;
using Android.OS;

namespace Android.Hardware.Fingerprints
{
    public enum FingerprintState
    {
        AcquiredGood = 0,
        AcquiredPartial = 1,
        AcquiredInsufficient = 2,
        AcquiredImagerDirty = 3,
        AcquiredTooSlow = 4,
        AcquiredTooFast = 5,
        ErrorHwUnavailable = 1,
        ErrorUnableToProcess = 2,
        ErrorTimeout = 3,
        ErrorNoSpace = 4,
        ErrorCanceled = 5,
        ErrorLockout = 7
    }

    [Flags]
    public enum FingerprintAuthenticationFlags
    {
        None = 0
    }

    public sealed class FingerprintManager : Java.Lang.Object
    {
        private AuthenticationCallback pendingCallback;
        private CryptoObject pendingCrypto;

        public bool IsHardwareDetected { get; set; } = true;

        public bool HasEnrolledFingerprints { get; set; } = true;

        /// <summary>
        /// Device side: true while an authentication waits for a finger.
        /// </summary>
        public bool IsAuthenticating
        {
            get { return pendingCallback != null; }
        }

        /// <summary>
        /// Waits for a finger; a new call replaces the one waiting. Cancelling the signal ends the
        /// wait with ErrorCanceled.
        /// </summary>
        public void Authenticate(CryptoObject crypto, CancellationSignal cancel, FingerprintAuthenticationFlags flags, AuthenticationCallback callback, Handler handler)
        {
            if (callback == null)
            {
                throw new Java.Lang.IllegalArgumentException("Must supply an authentication callback");
            }
            if (cancel != null && cancel.IsCanceled)
            {
                return;
            }
            pendingCallback = callback;
            pendingCrypto = crypto;
            if (cancel != null)
            {
                cancel.OnCancel(() =>
                {
                    if (pendingCallback == callback)
                    {
                        pendingCallback = null;
                        Post(handler, () => callback.OnAuthenticationError(FingerprintState.ErrorCanceled, new Java.Lang.String("Fingerprint operation canceled.")));
                    }
                });
            }
        }

        /// <summary>
        /// Device side: a finger touches the sensor. A match ends the authentication with success;
        /// a wrong finger reports a failure and the wait goes on.
        /// </summary>
        public void Touch(bool matches)
        {
            var callback = pendingCallback;
            if (callback == null)
            {
                return;
            }
            if (matches)
            {
                pendingCallback = null;
                var result = new AuthenticationResult(pendingCrypto);
                Post(null, () => callback.OnAuthenticationSucceeded(result));
            }
            else
            {
                Post(null, () => callback.OnAuthenticationFailed());
            }
        }

        private static void Post(Handler handler, Action action)
        {
            (handler ?? new Handler(Looper.MainLooper)).Post(action);
        }

        public sealed class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Javax.Crypto.Cipher cipher)
            {
                Cipher = cipher;
            }

            public Javax.Crypto.Cipher Cipher { get; private set; }
        }

        public class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject cryptoObject)
            {
                CryptoObject = cryptoObject;
            }

            public CryptoObject CryptoObject { get; private set; }
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(FingerprintState errorCode, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationHelp(FingerprintState helpCode, Java.Lang.ICharSequence helpString)
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }
        }
    }
}
