using System;
using System.Collections.Generic;

namespace SiteSeeker.Util
{
    /// <summary>
    /// Util class with methods for translating a string to
    /// a parameter or inverse, works also for default values
    /// </summary>
    public class ParameterConv
    {
        /// <summary>Converts String to Integer. No default value.</summary>
        public static int GetInt(string s)
        {
            // Null, empty or unparsable input yields 0.
            return GetInt(s, 0);
        }

        /// <summary>Converts String to Integer. With customized default value.</summary>
        public static int GetInt(string s, int defaultValue)
        {
            // Null and empty return the default without trying to parse. Any other failure is
            // caught below and also yields the default, such as "12a" or a value beyond int range
            // like "3000000000".
            if (s == null || s == "")
            {
                return defaultValue;
            }
            // Försök konvertera till int, returnera som int om ok,
            // returnera annars standardvärdet
            try
            {
                return int.Parse(s);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>Converts String to Long. No default value.</summary>
        public static long GetLong(string s)
        {
            // Null, empty or unparsable input yields 0.
            return GetLong(s, 0);
        }

        /// <summary>Converts String to Long. With customized default value.</summary>
        public static long GetLong(string s, long defaultValue)
        {
            // Same rules as GetInt but over the long range, so "3000000000" parses here.
            if (s == null || s == "")
            {
                return defaultValue;
            }
            // Försök konvertera till long, returnera som long om ok,
            // returnera annars standardvärdet
            try
            {
                return long.Parse(s);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts String to bool.
        /// No case specification and no defaultvalue
        /// "false" and "f"="null"='0' is resulting in the same thing
        /// False.
        /// True otherwise.
        /// </summary>
        public static bool GetBool(string s)
        {
            return GetBool(s, false);
        }

        /// <summary>
        /// Converts String to bool.
        /// No case specification and with customized default value
        /// "false" and "f"="null"='0' is resulting in the same thing
        /// False.
        /// True otherwise.
        /// </summary>
        public static bool GetBool(string s, bool defaultValue)
        {
            // Only the exact strings "f", "0" and "null", and "false" in any casing, give false.
            // So "F" and "NULL" give true, and so does any other non-empty text such as "no".
            if (s == null || s == "")
            {
                return defaultValue;
            }
            // Returnera false om s innehåller strängen "false", annars true
            if (s == "f" || s == "0" || s == "null" || s.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>Converts an integer array to a delimited string</summary>
        public static string IntArrayToString(int[] array)
        {
            string s = "";
            // An empty array gives "". For example, {1, 2, 3} gives "1, 2, 3".
            for (int i = 0; i < array.GetLength(0); i++)
            {
                if (i > 0)
                    s += ", ";
                s += array[i];
            }
            return s;
        }

        /// <summary>Converts any array to a delimited string</summary>
        public static string ArrayToString(object[] array, string quotes)
        {
            string s = "";
            for (int i = 0; i < array.GetLength(0); i++)
            {
                if (i > 0)
                    s += ", ";
                // Each item is wrapped in quotes, but quote characters inside an item are kept,
                // unlike in CollectionToString.
                s += quotes + array[i] + quotes;
            }
            return s;
        }

        /// <summary>
        /// Converts collection to a delimited string
        /// </summary>
        public static string CollectionToString<T>(ICollection<T> array)
        {
            return CollectionToString<T>(array, String.Empty);
        }

        /// <summary>
        /// Converts collection to a delimited string
        /// </summary>
        public static string CollectionToString<T>(ICollection<T> array, string quotes)
        {
            string s = "";
            bool firstItem = true;
            foreach (T item in array)
            {
                if (!firstItem)
                    s += ", ";
                else
                    firstItem = false;

                // When quotes is set, any occurrence of it inside the item is removed first. With
                // quotes "'" the item "it's" becomes "'its'". A null item throws.
                s += quotes + (quotes != String.Empty ? item.ToString().Replace(quotes, "") : item.ToString()) + quotes;
            }
            return s;
        }

        public static string AppendToString(string element, string stringList, string quotes)
        {
            // The element is quoted and stripped the same way. It is appended after ", " unless
            // the list is null or empty, so AppendToString("b", "'a'", "'") gives "'a', 'b'".
            string s = (quotes + (quotes != String.Empty ? element.Replace(quotes, "") : element) + quotes);
            if (stringList == null || stringList == String.Empty)
                return s;
            else
                return stringList + ", " + s;
        }
    }
}
