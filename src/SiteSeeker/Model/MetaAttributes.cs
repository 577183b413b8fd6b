/*
 * String-to-string dictionary of metadata with typed readers: each Is method tries a parse, and
 * each Get method returns the parsed value or a fixed fallback.
 */
using System;
using System.Collections.Generic;

namespace SiteSeeker.Model
{
    [Serializable]
    public class MetaAttributes : Dictionary<string, string>
    {
        public int GetIntegerValue(string key)
        {
            // The value is parsed twice, once to test and once to return; "12" gives 12, while
            // "12.5" or a missing key gives 0, which cannot be told apart from a stored "0".
            if (this.IsIntegerValue(key))
                return int.Parse(this[key]);
            else
                return 0;
        }

        public bool IsIntegerValue(string key)
        {
            // Any exception counts as not parsable, including a missing key or a null value, so
            // IsIntegerValue on an absent key returns false rather than throwing.
            try
            {
                int.Parse(this[key]);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        public float GetFloatValue(string key)
        {
            if (this.IsFloatValue(key))
                return float.Parse(this[key]);
            else
                return 0;
        }

        public bool IsFloatValue(string key)
        {
            try
            {
                float.Parse(this[key]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public DateTime GetDateTimeValue(string key)
        {
            if (this.IsDateTimeValue(key))
                return DateTime.Parse(this[key]);
            else
                return DateTime.Now;
        }

        public bool IsDateTimeValue(string key)
        {
            try
            {
                DateTime.Parse(this[key]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string GetStringValue(string key)
        {
            if (this.IsStringValue(key))
                return this[key];
            else
                return string.Empty;
        }

        public bool IsStringValue(string key)
        {
            // A key stored with a null value still counts as a string, and GetStringValue then
            // returns that null.
            return this.ContainsKey(key);
        }
    }
}
