/*
 * Computes SHA-256 and SHA-512 digests. The string overloads hash the UTF-8 bytes and return the
 * digest as base64, 44 characters for SHA-256 and 88 for SHA-512. They return an empty string for
 * null, empty or whitespace input without hashing. The byte overload returns the raw 32-byte
 * digest and passes null through.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Melvovan.Shared
{
    public static class HashingUtils
    {
        public static string Sha256(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return string.Empty;

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = sha256.ComputeHash(inputBytes);
                return Convert.ToBase64String(hashBytes);
            }
        }

        /// <summary>
        /// Unlike the string overloads, an empty array is hashed rather than short-circuited.
        /// </summary>
        public static byte[] Sha256(byte[] input)
        {
            if (input == null)
                return null;

            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(input);
            }
        }

        public static string Sha512(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return string.Empty;

            using (SHA512 sha512 = SHA512.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = sha512.ComputeHash(inputBytes);
                return Convert.ToBase64String(hashBytes);
            }
        }
    }
}
