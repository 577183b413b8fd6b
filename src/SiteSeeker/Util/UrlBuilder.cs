/*
 * Assembles a URL from a base path and a collection of query parameters, and offers static helpers
 * for URL encoding, HTML encoding and stripping tags. Each constructor first loads any query found
 * in the base URL, then copies the passed query string over it, so a name present in both keeps
 * the passed value. It then marks "uaid" as the parameter written last and hands the builder to
 * Url.Transform. Later Set, Add and Remove calls change the collection, and the *Prefix variants
 * put the constructor's prefix in front of the name. BuildUrl writes the base path and parameters
 * in collection order, with the marked one moved to the end.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections.Specialized;
using SiteSeeker.Compatibility;

namespace SiteSeeker.Util
{
    public class UrlBuilder
    {
        private string baseUrl;
        private NameValueCollection parameters = new NameValueCollection();
        private string prefix;
        private string lastParam;

        public UrlBuilder(string baseUrl, NameValueCollection queryString, string prefix)
        {
            BaseUrl = baseUrl;
            this.prefix = prefix;

            if (queryString != null)
            {
                foreach (string name in queryString.AllKeys)
                {
                    SetParam(name, queryString[name]);
                }
            }
            this.SetLastParamName("uaid");
            Url.Transform(this);
        }
        
        public UrlBuilder(string baseUrl, string prefix)
            : this(baseUrl, null, prefix)
        {
        }

        public UrlBuilder(string baseUrl, NameValueCollection queryString)
            : this(baseUrl, queryString, string.Empty)
        {
        }

        public UrlBuilder(string baseUrl) : this(baseUrl, null, string.Empty) { }

        public string BaseUrl
        { 
            set 
            {
                // For "a/b?x=1&y=2" the base becomes "a/b" and x=1 and y=2 are stored as
                // parameters, so the stored base never keeps a '?'.
                if (value.IndexOf('?') != -1) 
                {
                    this.baseUrl = value.Substring(0, value.IndexOf('?'));
                    string s = value.Substring(value.IndexOf('?'));
                    NameValueCollection nvc = HttpUtility.ParseQueryString(s);
                    foreach (string key in nvc.AllKeys)
                    {
                        this.SetParam(key, nvc[key]);
                    }
                }
                else
                    this.baseUrl = value;
            } 
        }

        public void SetParam(string name, string value)
        {
            // A null or empty value removes the name instead of storing it, and any other value
            // replaces all existing values for that name.
            if (value == null || value == string.Empty)
                this.parameters.Remove(name);
            else
                this.parameters.Set(name, value);
        }

        public void SetParam(string name, string value, bool isLast)
        {
            this.SetParam(name, value);
            if (isLast) this.lastParam = name;
        }

        public void SetLastParamName(string name)
        {
            this.lastParam = name;
        }

        public void SetPrefixParam(string name, string value)
        {
            this.SetParam(prefix + name, value);
        }

        /// <summary>
        /// NameValueCollection returns multiple values joined by commas, so with "a,b" stored,
        /// adding "b" does nothing and adding "c" gives "a,b,c". A value that itself contains a
        /// comma is compared piece by piece.
        /// </summary>
        public void AddParam(string name, string value)
        {
            string curval = parameters[name];
            if (curval != null)
            {
                foreach (string s in curval.Split(','))
                {
                    if (s == value)
                        return; // allready added
                }
            }

            this.parameters.Add(name, value);
        }

        public void AddPrefixParam(string name, string value)
        {
            this.AddParam(prefix + name, value);
        }

        public void RemoveParam(string name)
        {
            this.parameters.Remove(name);
        }

        public void RemovePrefixParam(string name)
        {
            this.RemoveParam(prefix + name);
        }

        public static string UrlEncode(string s)
        {
            if (String.IsNullOrEmpty(s))
                return string.Empty;

            // Null or empty gives an empty string. Apostrophes are also encoded as %27.
            return HttpUtility.UrlEncode(s).Replace("'", "%27");
        }

        public string BuildUrl()
        {
            string url = this.baseUrl;
            // The delimiter is '&' once any parameter has been written. For q=x, uaid=7 and p=2
            // with "uaid" last, the output is "?q=x&p=2&uaid=7".
            string delim = url.Contains("?") ? "&" : "?";
            foreach (string param in parameters.AllKeys)
            {
                if (param != this.lastParam)
                {
                    url += delim + param + "=" + UrlEncode(parameters[param]);
                    delim = "&";
                }
            }

            // The marked name is appended even when it has no value, producing for example
            // "uaid=", because UrlEncode turns null into an empty string.
            if (!String.IsNullOrEmpty(this.lastParam))
                url += delim + this.lastParam + "=" + UrlEncode(parameters[this.lastParam]);

            return url;
        }

        public override string ToString()
        {
            return this.BuildUrl();
        }

        public static string HtmlEncode(string s)
        {
            if (s == null)
                s = string.Empty;

            // Null becomes an empty string, and apostrophes become &#39; in addition to the
            // standard HTML encoding.
            return HttpUtility.HtmlEncode(s).Replace("'", "&#39;");
        }

        public static string RemoveHtmlTags(string sHtml)
        {
            if (sHtml == null)
                sHtml = string.Empty;

            // Removes opening tags that start with a letter and closing tags made of letters and
            // digits, ignoring case, so "<b>x</b>" becomes "x" while "< b>" and comments stay.
            // Null input returns an empty string, never null.
            return Regex.Replace(sHtml,
                "(<[a-z]+[^>]*>)|(</[a-z\\d]+>)",
                "", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
        }
    }
}
