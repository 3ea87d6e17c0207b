// Stand-in for Java.Security and Javax.Crypto (Android host): the key store with the keys the
// app generates (the "AndroidKeyStore" keeps them for the process), key generators, ciphers and
// the security exceptions.
using System;
using System.Collections.Generic;

namespace Java.Security
{
    public interface IKey : Java.IO.ISerializable
    {
        string Algorithm { get; }
    }

    public sealed class KeyStore : Java.Lang.Object
    {
        public const string AndroidKeyStore = "AndroidKeyStore";

        /// <summary>
        /// The device's key store: keys by alias.
        /// </summary>
        internal static readonly Dictionary<string, IKey> AndroidKeys = new Dictionary<string, IKey>();

        private bool loaded;

        private KeyStore()
        {
        }

        public interface ILoadStoreParameter : Android.Runtime.IJavaObject
        {
        }

        public static KeyStore GetInstance(string type)
        {
            if (type != AndroidKeyStore)
            {
                throw new KeyStoreException(type + " not found");
            }
            return new KeyStore();
        }

        public void Load(ILoadStoreParameter param)
        {
            loaded = true;
        }

        /// <summary>
        /// The key under the alias, or null when there is none.
        /// </summary>
        public IKey GetKey(string alias, char[] password)
        {
            if (!loaded)
            {
                throw new KeyStoreException("Uninitialized keystore");
            }
            lock (AndroidKeys)
            {
                IKey key;
                return AndroidKeys.TryGetValue(alias, out key) ? key : null;
            }
        }
    }

    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message)
            : base(message)
        {
        }
    }

    public class KeyStoreException : GeneralSecurityException
    {
        public KeyStoreException(string message)
            : base(message)
        {
        }
    }

    public class NoSuchAlgorithmException : GeneralSecurityException
    {
        public NoSuchAlgorithmException(string message)
            : base(message)
        {
        }
    }

    public class NoSuchProviderException : GeneralSecurityException
    {
        public NoSuchProviderException(string message)
            : base(message)
        {
        }
    }

    public class InvalidAlgorithmParameterException : GeneralSecurityException
    {
        public InvalidAlgorithmParameterException(string message)
            : base(message)
        {
        }
    }

    public class KeyException : GeneralSecurityException
    {
        public KeyException(string message)
            : base(message)
        {
        }
    }

    public class InvalidKeyException : KeyException
    {
        public InvalidKeyException(string message)
            : base(message)
        {
        }
    }

    public class UnrecoverableKeyException : GeneralSecurityException
    {
        public UnrecoverableKeyException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Security.Cert
{
    public class CertificateException : Java.Security.GeneralSecurityException
    {
        public CertificateException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec : Android.Runtime.IJavaObject
    {
    }
}

namespace Javax.Crypto
{
    using Java.Security;

    public interface ISecretKey : IKey
    {
    }

    /// <summary>
    /// A generated symmetric key; the material never leaves the key store, as on a device.
    /// </summary>
    internal sealed class SecretKey : Java.Lang.Object, ISecretKey
    {
        public SecretKey(string algorithm, Android.Security.Keystore.KeyGenParameterSpec spec)
        {
            Algorithm = algorithm;
            Spec = spec;
        }

        public string Algorithm { get; private set; }

        public Android.Security.Keystore.KeyGenParameterSpec Spec { get; private set; }
    }

    public sealed class KeyGenerator : Java.Lang.Object
    {
        private readonly string algorithm;
        private Android.Security.Keystore.KeyGenParameterSpec spec;

        private KeyGenerator(string algorithm)
        {
            this.algorithm = algorithm;
        }

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            if (provider != KeyStore.AndroidKeyStore)
            {
                throw new NoSuchProviderException(provider);
            }
            // Only AES is accepted; the Android key store's KeyGenerator also offers HMAC
            // algorithms, which throw NoSuchAlgorithmException here.
            if (algorithm != Android.Security.Keystore.KeyProperties.KeyAlgorithmAes)
            {
                throw new NoSuchAlgorithmException(algorithm);
            }
            return new KeyGenerator(algorithm);
        }

        public void Init(Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
            spec = @params as Android.Security.Keystore.KeyGenParameterSpec;
            if (spec == null)
            {
                throw new InvalidAlgorithmParameterException("Unsupported params");
            }
        }

        /// <summary>
        /// Makes a key and keeps it in the key store under the spec's alias, replacing any key
        /// there.
        /// </summary>
        public ISecretKey GenerateKey()
        {
            if (spec == null)
            {
                throw new Java.Lang.IllegalStateException("Not initialized");
            }
            var key = new SecretKey(algorithm, spec);
            lock (KeyStore.AndroidKeys)
            {
                KeyStore.AndroidKeys[spec.KeystoreAlias] = key;
            }
            return key;
        }
    }

    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2
    }

    public sealed class Cipher : Java.Lang.Object
    {
        private Cipher(string transformation)
        {
            Transformation = transformation;
        }

        public string Transformation { get; private set; }

        public CipherMode Mode { get; private set; }

        public IKey Key { get; private set; }

        /// <summary>
        /// Takes "AES/CBC/PKCS7Padding" and the like; other algorithms are unknown.
        /// </summary>
        public static Cipher GetInstance(string transformation)
        {
            var parts = transformation.Split('/');
            // Only the first part is checked, so an unknown block mode or padding passes, whereas
            // Java throws NoSuchAlgorithmException or NoSuchPaddingException; RSA and the other
            // algorithms the platform supports are refused.
            if (parts[0] != Android.Security.Keystore.KeyProperties.KeyAlgorithmAes)
            {
                throw new NoSuchAlgorithmException(transformation);
            }
            return new Cipher(transformation);
        }

        /// <summary>
        /// The key must be a key-store key of the cipher's algorithm whose block mode and padding
        /// allow this transformation.
        /// </summary>
        public void Init(CipherMode opmode, IKey key)
        {
            var secretKey = key as SecretKey;
            if (secretKey == null || !Transformation.StartsWith(secretKey.Algorithm + "/", StringComparison.Ordinal))
            {
                throw new InvalidKeyException("Unsupported key");
            }
            var parts = Transformation.Split('/');
            // The key's purposes are not checked, whereas the Android key store rejects a key that
            // was generated without the purpose this mode needs.
            if (parts.Length == 3 && (Array.IndexOf(secretKey.Spec.BlockModes, parts[1]) < 0
                || Array.IndexOf(secretKey.Spec.EncryptionPaddings, parts[2]) < 0))
            {
                throw new InvalidKeyException("Incompatible block mode or padding");
            }
            // Init only records the mode and the key; this stub has no Update or DoFinal, so
            // nothing is ever encrypted or decrypted.
            Mode = opmode;
            Key = key;
        }
    }
}
