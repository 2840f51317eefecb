/*
 * Converts loosely typed values to string, int, long or DateTime, mapping null and DBNull.Value to
 * an empty string, 0 or DateTime.MinValue instead of passing them to Convert.
 */
using System;

namespace SMART.WiSDoM.BI.Utility
{
    public static class CONVERT_TO
    {
        private static bool IsEmpty(object obj)
        {
            return obj == null || obj == DBNull.Value;
        }

        public static string String(object obj)
        {
            return IsEmpty(obj) ? string.Empty : Convert.ToString(obj);
        }

        public static string String(System.DateTime dt, string format)
        {
            return dt.ToString(format);
        }

        /// <summary>
        /// Other values still go through Convert and can throw; for example, Int("abc") throws
        /// FormatException.
        /// </summary>
        public static int Int(object obj)
        {
            return IsEmpty(obj) ? 0 : Convert.ToInt32(obj);
        }

        public static long Long(object obj)
        {
            return IsEmpty(obj) ? 0 : Convert.ToInt64(obj);
        }

        public static System.DateTime DateTime(object obj)
        {
            return IsEmpty(obj) ? System.DateTime.MinValue : Convert.ToDateTime(obj);
        }
    }
}
