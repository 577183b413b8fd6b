/*
 * Uppercases only the first character of a string; null or empty input comes back unchanged, so
 * "search" gives "Search".
 */
using System;

namespace SiteSeeker.Util
{
    public static class StringUtil
    {
        public static string Capitalize(string str)
        {
            if (str == null || str.Length == 0)
                return str;
            else if (str.Length == 1)
                return str.ToUpper();
            else
                return Char.ToUpper(str[0]) + str.Substring(1);
        }
    }
}
