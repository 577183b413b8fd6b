/*
 * Gives the tests HTTP access to the example site: Request sends a GET or a form POST with
 * optional Basic credentials and returns status, headers and body whatever the status, Get insists
 * on 200, and Form and All scrape fields and regex captures from returned HTML. Statistics, Search
 * and HitUrls combine these into steps the tests repeat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SiteSeeker.Tests
{
    /// <summary>Requests to the example site and the search-server stand-in that ./run.sh test started.</summary>
    public static class Site
    {
        /// <summary>
        /// Taken from the environment when set, else local defaults; the trailing slash is trimmed
        /// so paths starting with a slash join cleanly.
        /// </summary>
        public static readonly string Url = (System.Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8085/").TrimEnd('/');
        public static readonly string ServerUrl = (System.Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:8086/").TrimEnd('/');
        /// <summary>
        /// A user:password pair that Request encodes as Basic credentials.
        /// </summary>
        public const string Admin = "admin:admin-secret";

        public class Response
        {
            public int Status;
            public string Location;
            public string ContentType;
            public byte[] Bytes;
            /// <summary>
            /// Always read as UTF-8, whatever charset the response declares.
            /// </summary>
            public string Html { get { return Encoding.UTF8.GetString(Bytes); } }
        }

        /// <summary>A GET, or a POST of the fields; redirects are not followed.</summary>
        public static Response Request(string pathOrUrl, string user = null, IDictionary<string, string> fields = null)
        {
            // Anything starting with http is a full address; the rest is appended to Url.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pathOrUrl.StartsWith("http") ? pathOrUrl : Url + pathOrUrl);
            // Redirects come back as they are, so tests can read 302 and Location.
            request.AllowAutoRedirect = false;
            if (user != null)
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user));
            if (fields != null)
            {
                List<string> pairs = new List<string>();
                foreach (KeyValuePair<string, string> f in fields)
                    pairs.Add(HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value));
                byte[] body = Encoding.UTF8.GetBytes(string.Join("&", pairs));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream s = request.GetRequestStream())
                    s.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            // Error statuses arrive as WebException with a response and are unwrapped so callers
            // can check 401, 403 or 500; failures with no response still throw.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (MemoryStream bytes = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(bytes);
                return new Response { Status = (int)response.StatusCode, Location = response.Headers["Location"], ContentType = response.ContentType, Bytes = bytes.ToArray() };
            }
        }

        public static string Get(string pathOrUrl, string user = null)
        {
            Response r = Request(pathOrUrl, user);
            // Any status other than 200 throws, with the body in the message.
            if (r.Status != 200)
                throw new InvalidOperationException(pathOrUrl + " answered " + r.Status + ": " + r.Html);
            return r.Html;
        }

        /// <summary>The fields a browser posts from the page as it stands: hidden and text inputs,
        /// checked boxes and radio buttons, and each list's selected option.</summary>
        public static Dictionary<string, string> Form(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input [^>]*>"))
            {
                Dictionary<string, string> a = new Dictionary<string, string>();
                foreach (Match attribute in Regex.Matches(input.Value, "([\\w-]+)=\"([^\"]*)\""))
                    a[attribute.Groups[1].Value] = HttpUtility.HtmlDecode(attribute.Groups[2].Value);
                string type = a.ContainsKey("type") ? a["type"] : "text";
                // Nameless inputs, submit buttons and unchecked boxes or radios are skipped as a
                // browser would; tests add the button they press.
                if (!a.ContainsKey("name") || type == "submit" || ((type == "checkbox" || type == "radio") && !a.ContainsKey("checked")))
                    continue;
                // A checked box without a value posts on; a repeated name keeps the last input's
                // value.
                fields[a["name"]] = a.ContainsKey("value") ? a["value"] : (type == "checkbox" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(html, "<select name=\"([^\"]+)\"[\\s\\S]*?</select>"))
            {
                // The pattern expects selected before value; with no selected option the first is
                // used, and with no option at all the value is empty.
                Match option = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success)
                    option = Regex.Match(select.Value, "<option value=\"([^\"]*)\"");
                fields[select.Groups[1].Value] = HttpUtility.HtmlDecode(option.Groups[1].Value);
            }
            return fields;
        }

        public static List<string> All(string html, string pattern)
        {
            List<string> found = new List<string>();
            foreach (Match m in Regex.Matches(html, pattern))
                found.Add(HttpUtility.HtmlDecode(m.Groups[1].Value));
            return found;
        }

        /// <summary>What the search server has recorded, read through the module's statistics page.</summary>
        public static string Statistics()
        {
            // The statistics frame is fetched anonymously, and the framed page is decoded to plain
            // text before tests search it.
            string frame = All(Get("/SiteSeeker/LoadStats.aspx"), "<iframe src=\"([^\"]+)\"")[0];
            return HttpUtility.HtmlDecode(Get(frame));
        }

        public static string Search(string query, string user = null)
        {
            return Get("/SiteSeeker/SearchPage.aspx?id=3&q=" + HttpUtility.UrlEncode(query), user);
        }

        public static List<string> HitUrls(string html)
        {
            return All(html, "class=\"ess-title\" href=\"([^\"]+)\"");
        }
    }
}
