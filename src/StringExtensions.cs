/*
 * String helpers that strip non-digit characters and compute a SHA-1 hex digest.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telvinex.UtilsManaged
{
    public static class StringExtensions
    {
        /// <summary>
        /// Panaikina ne skaicius iš teksto
        /// </summary>
        public static string RemoveNonDigits(this string s, char[] leave, bool leaveDecimalPoints = true)
        {
            // Each removal shifts the rest of the string left, so i-- re-examines the same index.
            // With defaults, "a1,2b" becomes "1,2"; with leaveDecimalPoints false it becomes "12".
            string res = s;
            for (int i = 0; i < res.Length; i++)
            {
                char c = res[i];
                if (!char.IsDigit(c))
                    if (leave == null || !leave.Contains(c))
                        if (!leaveDecimalPoints || (!c.Equals('.') && !c.Equals(',')))
                        {
                            res = res.Remove(i, 1);
                            i--;
                        }
            }
            return res;
        }

        public static string RemoveNonDigits(this string s)
        {
            return s.RemoveNonDigits(null);
        }

        public static string CalculateSHA1(this string text, Encoding enc)
        {
            byte[] buffer = enc.GetBytes(text);
            using (SHA1CryptoServiceProvider cryptoTransformSHA1 =
                new SHA1CryptoServiceProvider())
            {
                // The hash bytes become uppercase hex with no dashes, 40 characters for SHA-1.
                return BitConverter.ToString(
                    cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "");
            }
        }
    }
}
