/*
 * Encrypts, decrypts, signs and verifies strings with RSA. The key comes from an X.509 certificate
 * loaded from a file, or from a key pair that is generated or restored from the base64 JSON that
 * ExportRSAKey produces. ProtectString encrypts the text under a fresh AES-CBC key and IV, wraps
 * that key and IV with RSA-OAEP-SHA256, and joins both parts with a dot; UnProtectString reverses
 * this. When a certificate is loaded, every operation uses it and ignores the stored parameters.
 * Without one, decrypting and signing need the full private parameters, which only GenerateKeys or
 * the import of a private export sets.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Melvovan.Shared
{
    public class HybridCrypto
    {
        /// <summary>
        /// When non-null, every crypto method takes its key from this certificate instead of
        /// privateKey and publicKey.
        /// </summary>
        private X509Certificate2 certificate = null;
        /// <summary>
        /// Stays at its default, with all fields null, unless GenerateKeys ran or an imported key
        /// held all eight parameters; HasPrivateKey checks for this.
        /// </summary>
        private RSAParameters privateKey;
        /// <summary>
        /// Holds only Modulus and Exponent, since it is exported without private parameters.
        /// </summary>
        private RSAParameters publicKey;

        private byte[] salt = new byte[8];

        /// <summary>
        /// Loads the certificate from the file with its password; publicKey and privateKey stay
        /// unset in this mode.
        /// </summary>
        public HybridCrypto(string certificateFileName, string certificateFilePassword)
        {
            certificate = new X509Certificate2(certificateFileName, certificateFilePassword);
        }

        public HybridCrypto(int keyLength = 2048)
        {
            // Generate a new RSA key
            GenerateKeys(keyLength);
        }

        /// <summary>
        /// Expects the base64 string from ExportRSAKey. A public-only export lets the instance
        /// encrypt and verify, but not decrypt or sign.
        /// </summary>
        public HybridCrypto(string serializedKey)
        {
            // Restore an RSA key
            ImportRSAKey(serializedKey);
        }

        /// <summary>
        /// Both exports come from the same RSA object, so the two parameter sets belong to one key
        /// pair.
        /// </summary>
        public void GenerateKeys(int keyLength)
        {
            // Generate a new RSA key
            using (RSA rsa = RSA.Create())
            {
                // Set before the first export so that the key is generated at this size; the
                // parameterless constructor passes 2048.
                rsa.KeySize = keyLength;
                publicKey = rsa.ExportParameters(includePrivateParameters: false);
                privateKey = rsa.ExportParameters(includePrivateParameters: true);
            }
        }

        /// <summary>
        /// Serializes the chosen parameter set as JSON with a KeyID and a Parameters object of
        /// eight base64 fields, then base64-encodes the UTF-8 JSON; the serializedKey constructor
        /// reads exactly this format back.
        /// </summary>
        public string ExportRSAKey(bool includePrivateKey)
        {
            // A public export carries only Modulus and Exponent, so the other six fields come out
            // as JSON nulls.
            RSAParameters rsaParam = includePrivateKey ? privateKey : publicKey;

            // KeyID is a new 32-hex-digit GUID on each call and is never read back on import.
            var key = new RSAKey()
            {
                KeyID = Guid.NewGuid().ToString("N"),
                Parameters = new RSAKeyParameters
                {
                    D = rsaParam.D != null ? Convert.ToBase64String(rsaParam.D) : null,
                    DP = rsaParam.DP != null ? Convert.ToBase64String(rsaParam.DP) : null,
                    DQ = rsaParam.DQ != null ? Convert.ToBase64String(rsaParam.DQ) : null,
                    Exponent = rsaParam.Exponent != null ? Convert.ToBase64String(rsaParam.Exponent) : null,
                    InverseQ = rsaParam.InverseQ != null ? Convert.ToBase64String(rsaParam.InverseQ) : null,
                    Modulus = rsaParam.Modulus != null ? Convert.ToBase64String(rsaParam.Modulus) : null,
                    P = rsaParam.P != null ? Convert.ToBase64String(rsaParam.P) : null,
                    Q = rsaParam.Q != null ? Convert.ToBase64String(rsaParam.Q) : null,
                }
            };

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(key.ToJson()));
        }

        /// <summary>
        /// Reverses ExportRSAKey in three steps: base64 to UTF-8 JSON, JSON to base64 fields, and
        /// fields to byte arrays. Any failure is rethrown wrapped with the message below, whether
        /// it comes from bad base64, malformed JSON, a null Parameters object or parameters the
        /// platform rejects.
        /// </summary>
        private void ImportRSAKey(string serializedKey)
        {
            try
            {

                RSAKey key = RSAKey.FromJson(Encoding.UTF8.GetString(Convert.FromBase64String(serializedKey)));

                RSAParameters rsaParam = new RSAParameters()
                {
                    D = key.Parameters.D != null ? Convert.FromBase64String(key.Parameters.D) : null,
                    DP = key.Parameters.DP != null ? Convert.FromBase64String(key.Parameters.DP) : null,
                    DQ = key.Parameters.DQ != null ? Convert.FromBase64String(key.Parameters.DQ) : null,
                    Exponent = key.Parameters.Exponent != null ? Convert.FromBase64String(key.Parameters.Exponent) : null,
                    InverseQ = key.Parameters.InverseQ != null ? Convert.FromBase64String(key.Parameters.InverseQ) : null,
                    Modulus = key.Parameters.Modulus != null ? Convert.FromBase64String(key.Parameters.Modulus) : null,
                    P = key.Parameters.P != null ? Convert.FromBase64String(key.Parameters.P) : null,
                    Q = key.Parameters.Q != null ? Convert.FromBase64String(key.Parameters.Q) : null,
                };

                // The parameters pass through an RSA object, so the platform rejects inconsistent
                // values before either field is assigned.
                using (RSA rsa = RSA.Create())
                {
                    rsa.ImportParameters(rsaParam);

                    // Only a complete private set is kept; a public-only key leaves privateKey at
                    // its default.
                    if (HasPrivateKey(rsaParam))
                    {
                        privateKey = rsa.ExportParameters(includePrivateParameters: true);
                    }
                    // The public half is exported in both cases, so encryption and verification
                    // work after any successful import.
                    publicKey = rsa.ExportParameters(includePrivateParameters: false);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Failed to import RSA key", e);
            }
        }

        /// <summary>
        /// True only when all eight fields are non-null; a public set, with just Modulus and
        /// Exponent, fails this check.
        /// </summary>
        private bool HasPrivateKey(RSAParameters rsaParam)
        {
            return rsaParam.D != null && rsaParam.DP != null && rsaParam.DQ != null && rsaParam.Exponent != null && rsaParam.InverseQ != null && rsaParam.Modulus != null && rsaParam.P != null && rsaParam.Q != null;
        }

        /// <summary>
        /// The output is the base64 RSA-wrapped key and IV, then a dot, then the base64 AES cipher.
        /// Base64 never contains a dot, so UnProtectString can split the two parts cleanly.
        /// Example: null, empty or whitespace data gives an empty key, IV and cipher, so RSA wraps
        /// just "." and the result ends in a dot.
        /// </summary>
        public string ProtectString(string data)
        {
            using (RSA rsa = certificate != null ? certificate.GetRSAPublicKey() : RSA.Create())
            {
                if (certificate == null)
                {
                    // Format the RSA key for use in the encryption API
                    rsa.ImportParameters(publicKey);
                }

                // A new AES key and IV are made on every call, so encrypting the same text twice
                // gives different output.
                var encryptedData = AesEncryptString(data);

                // With the default 256-bit AES key, this is 44 + 1 + 24 = 69 bytes, well under the
                // 190-byte OAEP-SHA256 limit of a 2048-bit RSA key.
                byte[] symetricKeyData = Encoding.UTF8.GetBytes($"{encryptedData.Key}.{encryptedData.IV}");

                // Use key to encrypt variable.
                var rsaData = rsa.Encrypt(symetricKeyData, RSAEncryptionPadding.OaepSHA256);

                return $"{Convert.ToBase64String(rsaData)}.{encryptedData.Cipher}";
            }
        }

        /// <summary>
        /// Splits on dots, unwraps the AES key and IV with RSA, then decrypts the second part.
        /// Null, empty or whitespace input returns an empty string before any key is touched.
        /// </summary>
        public string UnProtectString(string cipher)
        {
            if (string.IsNullOrWhiteSpace(cipher))
            {
                return "";
            }

            var cipherParts = cipher.Split('.');

            // Input without a dot is rejected; any parts after the second are ignored.
            if (cipherParts.Length <= 1)
            {
                throw new Exception("Incorrect format for the provided cipher");
            }

            // The certificate must hold a private key; without a certificate, the stored private
            // parameters must be complete.
            using (RSA rsa = certificate != null ? certificate.GetRSAPrivateKey() : RSA.Create())
            {
                if (certificate == null)
                {
                    if (!HasPrivateKey(privateKey))
                    {
                        throw new Exception("Cannot decrypt cipher, private key is missing");
                    }

                    // Format the RSA key for use in the encryption API
                    rsa.ImportParameters(privateKey);
                }

                var rsaData = Convert.FromBase64String(cipherParts[0]);

                // Use key to decrypt variable.
                var symetricKeyString = Encoding.UTF8.GetString(rsa.Decrypt(rsaData, RSAEncryptionPadding.OaepSHA256));

                // Part 0 is the base64 key and part 1 is the IV, matching the order in which
                // ProtectString joined them.
                var symetricKeyParts = symetricKeyString.Split('.');

                var data = AesDecryptString(cipherParts[1], symetricKeyParts[0], symetricKeyParts[1]);

                return data;
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with AES-CBC and PKCS7 padding under a freshly generated key
        /// and IV, and returns all three as base64. Null, empty or whitespace data returns three
        /// empty strings, so whitespace-only text comes back empty after a round trip.
        /// </summary>
        private AesEncryptionResult AesEncryptString(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return new AesEncryptionResult() { Key = "", IV = "", Cipher = "" };
            }

            // representing an Advanced Encryption Standard (AES) algorithm for encrypting and decrypting data using a symmetric key
            using (Aes aesAlgorithm = Aes.Create())
            {
                aesAlgorithm.Mode = CipherMode.CBC;
                aesAlgorithm.Padding = PaddingMode.PKCS7;

                // GenerateKey uses the algorithm's current key size; the IV is one 16-byte AES
                // block.
                aesAlgorithm.GenerateKey();
                aesAlgorithm.GenerateIV();

                using (ICryptoTransform encryptor = aesAlgorithm.CreateEncryptor())
                {
                    byte[] dataBytes = Encoding.UTF8.GetBytes(data);
                    // PKCS7 always adds padding, so the cipher is 1 to 16 bytes longer than the
                    // input; for example, 5 bytes become 16 and 16 bytes become 32.
                    byte[] cipherBytes = encryptor.TransformFinalBlock(dataBytes, 0, dataBytes.Length);

                    return new AesEncryptionResult()
                    {
                        Key = Convert.ToBase64String(aesAlgorithm.Key),
                        IV = Convert.ToBase64String(aesAlgorithm.IV),
                        Cipher = Convert.ToBase64String(cipherBytes)
                    };
                }
            }
        }

        private byte[] GenerateKeyFromPassword(string password, byte[] salt)
        {
            using (Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes(password, salt, 50000))
            {
                return rfc2898.GetBytes(16);
            }
        }

        /// <summary>
        /// Uses the same mode and padding as AesEncryptString. A wrong key, IV or cipher can make
        /// TransformFinalBlock throw a CryptographicException on bad padding.
        /// </summary>
        private string AesDecryptString(string cipher, string key, string iv)
        {
            // Matches the empty cipher that ProtectString produces for empty input, and returns
            // before the key and IV, which are also empty, are decoded.
            if (string.IsNullOrWhiteSpace(cipher))
            {
                return "";
            }

            using (Aes aesAlgorithm = Aes.Create())
            {
                aesAlgorithm.Mode = CipherMode.CBC;
                aesAlgorithm.Padding = PaddingMode.PKCS7;
                aesAlgorithm.Key = Convert.FromBase64String(key);
                aesAlgorithm.IV = Convert.FromBase64String(iv);

                using (ICryptoTransform decryptor = aesAlgorithm.CreateDecryptor())
                {
                    byte[] cipherBytes = Convert.FromBase64String(cipher);
                    byte[] dataBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);

                    return Encoding.UTF8.GetString(dataBytes);
                }
            }
        }

        /// <summary>
        /// Hashes the UTF-8 text with SHA-256 and signs the hash with RSA PKCS#1 v1.5, returning
        /// base64; VerifySignature checks it with the matching public key.
        /// </summary>
        public string Sign(string data)
        {
            using (var rsa = certificate != null ? certificate.GetRSAPrivateKey() : RSA.Create())
            {
                if (certificate == null)
                {
                    if (!HasPrivateKey(privateKey))
                    {
                        throw new Exception("Cannot sign data, private key is missing");
                    }

                    rsa.ImportParameters(privateKey);
                }

                byte[] hash;
                using (SHA256 sha256 = SHA256.Create())
                {
                    hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(data));
                }

                RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(rsa);
                // Names the hash the bytes came from, so the signature embeds the right digest
                // identifier for the 32-byte SHA-256 value.
                rsaFormatter.SetHashAlgorithm(nameof(SHA256));

                return Convert.ToBase64String(rsaFormatter.CreateSignature(hash));
            }
        }

        /// <summary>
        /// Recomputes the SHA-256 of the text and checks it against the decoded signature. A
        /// different text or key gives false, while a signature that is not valid base64 throws.
        /// </summary>
        public bool VerifySignature(string data, string signature)
        {
            using (var rsa = certificate != null ? certificate.GetRSAPublicKey() : RSA.Create())
            {
                if (certificate == null)
                {
                    // Only the public half is needed, so a public-only import is enough to verify.
                    rsa.ImportParameters(publicKey);
                }

                byte[] hash;
                using (SHA256 sha256 = SHA256.Create())
                {
                    hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(data));
                }

                RSAPKCS1SignatureDeformatter rsaDeformatter = new RSAPKCS1SignatureDeformatter(rsa);
                rsaDeformatter.SetHashAlgorithm(nameof(SHA256));

                return rsaDeformatter.VerifySignature(hash, Convert.FromBase64String(signature));
            }
        }

        /// <summary>
        /// Carries the base64 AES key, IV and cipher from AesEncryptString to ProtectString.
        /// </summary>
        private class AesEncryptionResult
        {
            public string Key { get; set; }
            public string IV { get; set; }
            public string Cipher { get; set; }
        }

        /// <summary>
        /// Defines the JSON shape of an exported key; the JObject property builds and reads the
        /// tree by hand instead of using reflection-based serialization.
        /// </summary>
        private class RSAKey
        {
            public string KeyID { get; set; }
            public RSAKeyParameters Parameters { get; set; }

            public JObject JObject
            {
                get
                {
                    return new JObject(
                        new JProperty("KeyID", KeyID),
                        new JProperty("Parameters", Parameters?.Jobject)
                    );
                }
                set
                {
                    if (value == null)
                        throw new ArgumentNullException("value");

                    KeyID = (string)value["KeyID"];
                    // A JSON null or an empty object has no values, so either one yields null
                    // Parameters, which ImportRSAKey then fails on.
                    Parameters = value["Parameters"].HasValues ? new RSAKeyParameters { Jobject = (JObject)value["Parameters"] } : null;
                }
            }

            public string ToJson()
            {
                return JObject.ToString();
            }
            /// <summary>
            /// Throws on null or empty text, and JObject.Parse throws on malformed JSON.
            /// </summary>
            public static RSAKey FromJson(string json)
            {
                if (string.IsNullOrEmpty(json))
                {
                    throw new System.Exception("Invalid json");
                }

                JObject jsonObj = JObject.Parse(json);
                return new RSAKey
                {
                    JObject = jsonObj
                };

            }
        }

        /// <summary>
        /// Each field is the base64 form of one RSAParameters byte array, or null when that array
        /// is absent.
        /// </summary>
        private class RSAKeyParameters
        {
            public string D { get; set; }
            public string DP { get; set; }
            public string DQ { get; set; }
            public string Exponent { get; set; }
            public string InverseQ { get; set; }
            public string Modulus { get; set; }
            public string P { get; set; }
            public string Q { get; set; }


            public JObject Jobject
            {
                get
                {
                    return new JObject(
                        new JProperty("D", D),
                        new JProperty("DP", DP),
                        new JProperty("DQ", DQ),
                        new JProperty("Exponent", Exponent),
                        new JProperty("InverseQ", InverseQ),
                        new JProperty("Modulus", Modulus),
                        new JProperty("P", P),
                        new JProperty("Q", Q)
                    );
                }
                set
                {
                    if (value == null)
                        throw new ArgumentNullException("value");

                    // Missing or null properties read back as null strings, which ImportRSAKey
                    // turns into null arrays.
                    D = (string)value["D"];
                    DP = (string)value["DP"];
                    DQ = (string)value["DQ"];
                    Exponent = (string)value["Exponent"];
                    InverseQ = (string)value["InverseQ"];
                    Modulus = (string)value["Modulus"];
                    P = (string)value["P"];
                    Q = (string)value["Q"];
                }
            }

            public string ToJson()
            {
                return this.Jobject.ToString();
            }

            public static RSAKeyParameters FromJson(string json)
            {
                if (string.IsNullOrEmpty(json))
                {
                    throw new System.Exception("Invalid json");
                }
                JObject jsonObj = JObject.Parse(json);
                return new RSAKeyParameters
                {
                    Jobject = jsonObj
                };
            }
        }

    }
}
