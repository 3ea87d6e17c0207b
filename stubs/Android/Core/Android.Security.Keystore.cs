// Stand-in for Android.Security.Keystore (Android host): the parameters of keys the app generates
// in the Android key store.
using System;

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
        Sign = 4,
        Verify = 8
    }

    public static class KeyProperties
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeCbc = "CBC";
        public const string EncryptionPaddingPkcs7 = "PKCS7Padding";
    }

    public sealed class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec()
        {
        }

        public string KeystoreAlias { get; private set; }

        public KeyStorePurpose Purposes { get; private set; }

        public string[] BlockModes { get; private set; } = new string[0];

        public string[] EncryptionPaddings { get; private set; } = new string[0];

        public bool IsUserAuthenticationRequired { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly KeyGenParameterSpec spec = new KeyGenParameterSpec();

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                spec.KeystoreAlias = keystoreAlias;
                spec.Purposes = purposes;
            }

            public Builder SetBlockModes(params string[] blockModes)
            {
                spec.BlockModes = blockModes;
                return this;
            }

            public Builder SetEncryptionPaddings(params string[] paddings)
            {
                spec.EncryptionPaddings = paddings;
                return this;
            }

            public Builder SetUserAuthenticationRequired(bool required)
            {
                spec.IsUserAuthenticationRequired = required;
                return this;
            }

            /// <summary>
            /// Build hands back the one spec this builder fills, and setters keep the caller's
            /// arrays, so calls after Build change the spec already built; the real builder creates
            /// a new spec on each Build.
            /// </summary>
            public KeyGenParameterSpec Build()
            {
                return spec;
            }
        }
    }

    public class KeyPermanentlyInvalidatedException : Java.Security.InvalidKeyException
    {
        public KeyPermanentlyInvalidatedException(string message)
            : base(message)
        {
        }
    }
}
