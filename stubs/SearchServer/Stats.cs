// Stand-in for the remote search server (not the real product): its statistics page. It decrypts
// epa with a session key it handed out, checks the account against its own configuration and
// lists what it has recorded.
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using SiteSeeker.Util;

namespace SearchServer
{
    public class Stats : System.Web.UI.Page
    {
        protected override void OnLoad(EventArgs e)
        {
            string credentials = Decrypt(Request.QueryString["epa"] ?? "");
            if (credentials == null || Account(credentials, "username") != ConfigurationManager.AppSettings["StatsUsername"]
                || Account(credentials, "password") != ConfigurationManager.AppSettings["StatsPassword"])
            {
                Response.StatusCode = 403;
                Response.Write("Access denied.");
                Response.End();
            }
            StringBuilder page = new StringBuilder("<html><head><meta charset=\"utf-8\" /><title>Statistik</title></head><body><h1>Statistik</h1><ul>\n");
            foreach (string line in Index.Recorded)
                page.Append("<li>").Append(HttpUtility.HtmlEncode(line)).Append("</li>\n");
            Response.Write(page.Append("</ul></body></html>").ToString());
            Response.End();
        }


        private static string Account(string credentials, string name)
        {
            return HttpUtility.ParseQueryString(credentials)[name];
        }

        /// <summary>The clear text under the first handed-out key that gives the expected start, or null.</summary>
        private static string Decrypt(string epa)
        {
            int discarded;
            byte[] cipher = HexEncoding.GetBytes(epa, out discarded);
            string[] keys;
            lock (SearchService.SessionKeys)
                keys = SearchService.SessionKeys.ToArray();
            foreach (string sessionKey in keys)
            {
                byte[] key = HexEncoding.GetBytes(sessionKey, out discarded);
                byte[] iv = new byte[8];
                Array.Copy(MD5.Create().ComputeHash(key), iv, 8);
                try
                {
                    using (TripleDES des = TripleDES.Create())
                    {
                        byte[] clear = des.CreateDecryptor(key, iv).TransformFinalBlock(cipher, 0, cipher.Length);
                        string text = Encoding.ASCII.GetString(clear);
                        if (text.StartsWith("siteseeker&"))
                            return text;
                    }
                }
                catch (Exception)
                {
                    // Not this key, or not a cipher text at all.
                }
            }
            return null;
        }
    }
}
