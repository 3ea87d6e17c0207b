/*
 * Converts bytes to and from URL-safe Base64: '-' and '_' stand for '+' and '/', and '=' padding
 * is dropped on encode and restored on decode.
 */
using System;

namespace Melvovan.Shared
{
    public static class Base64Url
    {
        public static string Encode(byte[] arg)
        {
            return Convert.ToBase64String(arg).Split('=')[0].Replace('+', '-').Replace('/', '_');
        }
        public static byte[] Decode(string arg)
        {
            // add padding
            var s = arg;
            s = s.Replace('-', '+');
            s = s.Replace('_', '/');
            // One byte encodes to 2 characters, so remainder 2 gets '=='; remainder 1 never comes
            // from valid input.
            switch (s.Length % 4)
            {
                case 0: break;
                case 2: s += "=="; break;
                case 3: s += "="; break;
                default: throw new Exception("Illegal base64url string!");
            }
            return Convert.FromBase64String(s);
        }
    }
}
