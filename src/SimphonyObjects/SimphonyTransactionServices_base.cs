/*
 * Thin static wrappers over Convert, formatting, byte parsing and hashing, plus a subclass holding
 * process-wide static settings: a SOAP envelope with an empty body, a dump directory, flags and an
 * API address. The settings are mutable statics, so a change made by one caller is seen by every
 * other caller in the process.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using SMART.WiSDoM.BI.Utility;

using System.IO;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;


namespace SMART.WiSDoM.BI.Model.SimphonyObjects
{
    public class SimphonyTransactionServices_base : SimphonyTransactionServices_utility
    {
        /// <summary>
        /// Convert.ToChar throws OverflowException for values outside 0 to 65535.
        /// </summary>
        public static char ConvertToChar(int c)
        {
            return Convert.ToChar(c);
        }

        public static string ConvertToString(object obj)
        {
            return Convert.ToString(obj);
        }

        /// <summary>
        /// Encodes the bytes as Base64 rather than decoding them as text.
        /// </summary>
        public static string ConvertToString(byte[] bArr)
        {
            return Convert.ToBase64String(bArr);
        }

        public static string ConvertToString(DateTime dt, string format)
        {
            return dt.ToString(format);
        }

        public static string ConvertToString(decimal dec, string format)
        {
            return dec.ToString(format);
        }

        public static bool ConvertToBoolean(object obj)
        {
            return Convert.ToBoolean(obj);
        }

        public static int ConvertToInt(object obj)
        {
            return Convert.ToInt32(obj);
        }

        public static long ConvertToLong(object obj)
        {
            return Convert.ToInt64(obj);
        }

        public static decimal ConvertToDecimal(object obj)
        {
            return Convert.ToDecimal(obj);
        }

        public static DateTime ConvertToDateTime(object obj)
        {
            return Convert.ToDateTime(obj);
        }

        /// <summary>
        /// Parses text in the given base, so ("ff", 16) gives 255.
        /// </summary>
        public static byte ConvertToByte(string hex, int fromBase)
        {
            return Convert.ToByte(hex, fromBase);
        }

        public static byte ConvertToByte(string val, System.Globalization.NumberStyles fromBase)
        {
            return byte.Parse(val, fromBase);
        }

        /// <summary>
        /// Encodes as ASCII before hashing, so non-ASCII characters become '?' and hash alike. The
        /// result is 32 uppercase hex digits with BitConverter's hyphens removed.
        /// </summary>
        public static string ConvertToMD5Hashing(string aString)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(aString))).Replace("-", "");
        }

        public static string ConvertToMD5Hashing(byte[] bArr)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(bArr)).Replace("-", "");
        }

        /// <summary>
        /// Despite the MD5 in its name, this RSA-encrypts the UTF-8 text with OAEP padding, using
        /// the key pair in the named key container, which is kept there because PersistKeyInCsp is
        /// true. The output is hyphen-separated hex, and OAEP padding is randomized, so repeated
        /// calls give different results.
        /// </summary>
        public static string ConvertToMD5Hashing(string stringToEncrypt, string key)
        {
            var prms = new CspParameters { KeyContainerName = key };

            var rsa = new RSACryptoServiceProvider(prms) { PersistKeyInCsp = true };

            var encryptedData = rsa.Encrypt(System.Text.Encoding.UTF8.GetBytes(stringToEncrypt), true);

            return BitConverter.ToString(encryptedData);
        }
    }

    public class SimphonyTransactionServices_basefactory : SimphonyTransactionServices_base
    {
        public static string XML_ENVELOPE =
            "<soap:Envelope " +
            "xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' " +
            "xmlns:xsd='http://www.w3.org/2001/XMLSchema' " +
            "xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'>" +
            "<soap:Body></soap:Body>" +
            "</soap:Envelope>";

        private static string _dump_directory;
        /// <summary>
        /// Falls back to the current working directory while unset or set to empty.
        /// </summary>
        public static string DUMP_DIRECTORY
        {
            get
            {
                return string.IsNullOrEmpty(_dump_directory) ? Environment.CurrentDirectory : _dump_directory;
            }
            set
            {
                _dump_directory = value;
            }
        }

        public static bool USE_NEW_FLAG = true;

        /// <summary>
        /// Starts as BLANK and, being static, is shared by all callers.
        /// </summary>
        public static CHECK_STATUS_BIT CHECK_STATUS_BIT_FLAG_OVERRIDE = CHECK_STATUS_BIT.BLANK;

        public static bool DUMP_FLAG = true;

        public static string API_URL;
    }
}
