/*
 * Wraps the platform fingerprint API. It checks whether the device can use fingerprint
 * authentication, creates an AES key in the Android keystore that needs user authentication, binds
 * an AES/CBC/PKCS7 encryption cipher to that key and starts a fingerprint scan with the cipher as
 * the crypto object. The class is its own authentication callback and turns each callback into a
 * .NET event for its caller. GetFingerprintSupportStatus fills the manager fields that
 * StartAuthentication later uses. StartAuthentication runs the status check, key generation and
 * cipher setup in that order before scanning.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Hardware.Fingerprints;
using Android.OS;
using Android.Runtime;
using Android.Security.Keystore;
using Android.Widget;
using Java.Lang;
using Java.Security;
using Javax.Crypto;
using static Android.Hardware.Fingerprints.FingerprintManager;
using App = Android.App.Application;

namespace Melvovan.AndroidClient.Helpers
{
    public class FingerprintHandler : AuthenticationCallback
    {
        /// <summary>
        /// Holds the signal passed to the most recent Authenticate call; each StartAuthentication
        /// that reaches the scan replaces it.
        /// </summary>
        private Android.OS.CancellationSignal cancellationSignal;
        private Context context;
        /// <summary>
        /// Alias under which GenerateKey creates the key and InitCipher reads it back, so both must
        /// use the same value.
        /// </summary>
        private const string KEY_NAME = "yourKey";
        private Cipher cipher;
        private KeyStore keyStore;
        private KeyGenerator keyGenerator;
        private CryptoObject cryptoObject;
        private Android.Hardware.Fingerprints.FingerprintManager fingerprintManager;
        private Android.App.KeyguardManager keyguardManager;

        /// <summary>
        /// Raised for both help and error callbacks; only the code is passed on, and the platform's
        /// message text is dropped.
        /// </summary>
        public event EventHandler<FingerprintState> AuthenticationMessage;
        /// <summary>
        /// Raised with null event args when a finger is read but not recognised, which does not end
        /// the scan.
        /// </summary>
        public event EventHandler AuthenticationFailed;
        public event EventHandler<FingerprintManager.AuthenticationResult> AuthenticationSucceeded;

        public FingerprintHandler(Context mContext)
        {
            context = mContext;
        }

        /// <summary>
        /// Checks conditions in a fixed order and returns the first one that fails. For example, a
        /// device with hardware and permission but no enrolled fingerprints reports NotEnrolled
        /// even if it also has no secure lock screen. It also stores both system managers in
        /// fields, which StartAuthentication relies on.
        /// </summary>
        public FingerprintSupportStatus GetFingerprintSupportStatus()
        {
            keyguardManager = (Android.App.KeyguardManager)context.GetSystemService(Android.Content.Context.KeyguardService);
            fingerprintManager = (Android.Hardware.Fingerprints.FingerprintManager)context.GetSystemService(Android.Content.Context.FingerprintService);
            // A null manager covers devices that expose no fingerprint service.
            if (fingerprintManager == null || !fingerprintManager.IsHardwareDetected)
                return FingerprintSupportStatus.NotSupported;
            if (Android.Support.V4.Content.ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.UseFingerprint) != Android.Content.PM.Permission.Granted)
                return FingerprintSupportStatus.NoPermission;
            if (!fingerprintManager.HasEnrolledFingerprints)
                return FingerprintSupportStatus.NotEnrolled;
            // Keystore keys that require user authentication cannot be created without a secure
            // lock screen.
            if (!keyguardManager.IsKeyguardSecure)
                return FingerprintSupportStatus.NoLockScreen;

            return FingerprintSupportStatus.ReadyToUse;
        }

        public void StartAuthentication()
        {
            // For any status other than ReadyToUse this returns without scanning or raising an
            // event; callers learn the reason from GetFingerprintSupportStatus.
            if (GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse)
            {
                try
                {
                    // Exceptions from key generation are printed and not rethrown, so InitCipher
                    // still runs afterwards.
                    GenerateKey();
                }
                catch (FingerprintException e)
                {
                    e.PrintStackTrace();
                }
                catch (Java.Lang.Exception e)
                {
                    e.PrintStackTrace();
                }
                if (InitCipher())
                {
                    cryptoObject = new
                            CryptoObject(cipher);

                    cancellationSignal = new
                            Android.OS.CancellationSignal();
                    // Passes 0 as flags and this object as the callback, so results arrive through
                    // the overrides below.
                    fingerprintManager.Authenticate(cryptoObject, cancellationSignal, 0,
                            this, null);
                }
            }
        }

        /// <summary>
        /// Creates an AES key under KEY_NAME for encryption and decryption with CBC and PKCS7,
        /// which matches the transformation InitCipher requests. Because user authentication is
        /// required, the key is usable only through an authenticated operation such as the
        /// fingerprint scan. Keystore and provider failures are wrapped in FingerprintException,
        /// and other Java exceptions are rethrown unchanged.
        /// </summary>
        private void GenerateKey()
        {
            try
            {
                keyStore = KeyStore.GetInstance("AndroidKeyStore");

                keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes,
                        "AndroidKeyStore");

                // The AndroidKeyStore provider is loaded with null because it takes no stream or
                // password.
                keyStore.Load(null);
                keyGenerator.Init(
                        new KeyGenParameterSpec.Builder(KEY_NAME,
                                Android.Security.Keystore.KeyStorePurpose.Encrypt |
                                        Android.Security.Keystore.KeyStorePurpose.Decrypt)
                                .SetBlockModes(KeyProperties.BlockModeCbc)
                                .SetUserAuthenticationRequired(true)
                                .SetEncryptionPaddings(
                                        KeyProperties.EncryptionPaddingPkcs7)
                                .Build());
                keyGenerator.GenerateKey();
            }
            catch (Java.Lang.Exception exc)
            {
                if (exc is KeyStoreException
                        || exc is Java.Security.NoSuchAlgorithmException
                        || exc is Java.Security.NoSuchProviderException
                        || exc is Java.Security.InvalidAlgorithmParameterException
                        || exc is Java.Security.Cert.CertificateException
                        || exc is Java.IO.IOException)
                {
                    exc.PrintStackTrace();
                    throw new FingerprintException(exc);
                }
                throw exc;
            }
        }

        /// <summary>
        /// Builds a cipher whose algorithm, mode and padding match the key's parameters, then
        /// initialises it for encryption with the stored key. Returns true on success; failures
        /// leave as exceptions. Keystore and key errors, including a key invalidated by later
        /// fingerprint enrolment changes, are wrapped in FingerprintException.
        /// </summary>
        public bool InitCipher()
        {
            try
            {
                cipher = Cipher.GetInstance(
                        KeyProperties.KeyAlgorithmAes + "/" + KeyProperties.BlockModeCbc + "/" + KeyProperties.EncryptionPaddingPkcs7);
                keyStore.Load(null);
                IKey key = (IKey)keyStore.GetKey(KEY_NAME,
                        null);
                cipher.Init(CipherMode.EncryptMode, key);
                return true;
            }
            catch (Java.Lang.Exception e)
            {
                if (e is KeyStoreException
                        || e is Java.Security.Cert.CertificateException
                        || e is UnrecoverableKeyException
                        || e is Java.IO.IOException
                        || e is Java.Security.NoSuchAlgorithmException
                        || e is Java.Security.InvalidKeyException
                        || e is Android.Security.Keystore.KeyPermanentlyInvalidatedException)
                    throw new FingerprintException(e);
                throw e;
            }
        }

        /// <summary>
        /// Carries the original Java exception as its cause.
        /// </summary>
        private class FingerprintException : Java.Lang.Exception
        {
            public FingerprintException(Java.Lang.Exception e) : base(e)
            {
            }
        }

        /// <summary>
        /// Help codes report recoverable conditions such as a partial or unclear read while
        /// scanning goes on.
        /// </summary>
        public override void OnAuthenticationHelp([GeneratedEnum] FingerprintState helpCode, ICharSequence helpString)
        {
            base.OnAuthenticationHelp(helpCode, helpString);

            AuthenticationMessage?.Invoke(this, helpCode);
        }

        /// <summary>
        /// After an error no further callbacks arrive for this scan, so another StartAuthentication
        /// call is needed to scan again.
        /// </summary>
        public override void OnAuthenticationError([GeneratedEnum] FingerprintState errorCode, ICharSequence errString)
        {
            base.OnAuthenticationError(errorCode, errString);

            AuthenticationMessage?.Invoke(this, errorCode);
        }

        public override void OnAuthenticationFailed()
        {
            base.OnAuthenticationFailed();

            AuthenticationFailed?.Invoke(this, null);
        }

        /// <summary>
        /// The result's crypto object carries the cipher bound to the keystore key, which the
        /// fingerprint match has now authorised for use.
        /// </summary>
        public override void OnAuthenticationSucceeded(AuthenticationResult result)
        {
            base.OnAuthenticationSucceeded(result);

            AuthenticationSucceeded?.Invoke(this, result);
        }
    }
}
