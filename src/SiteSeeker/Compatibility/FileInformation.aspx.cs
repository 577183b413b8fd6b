/*
 * Builds, for the file named in the filename query parameter, an HTML fragment of a title element
 * and meta elements taken from that file's metadata dictionary, which the page emits through
 * MetaInfo. Dictionary keys get an EPi. prefix and category lists become one meta element per
 * entry. A subject stands in for a missing description. ACL meta elements are added only when
 * permission checks are on and the current user matches the configured crawler account.
 */
using System;
using System.Collections.Generic;
using SiteSeeker.Util;
using System.Web.UI;
using SiteSeeker.Compatibility;

namespace SiteSeeker.Compatibility
{
	public class FileInformation : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected string MetaInfo
		{
			get 
			{
				string filename = Request.QueryString["filename"];
				string permInfo = "";

				if (filename == null || filename == string.Empty)
					return String.Empty;

				// Anything from the first '?' on is dropped before lookup, so "a/b.pdf?x=1" is
				// looked up as "a/b.pdf".
				if(filename.IndexOf('?') != -1)
					filename = filename.Substring(0, filename.IndexOf('?'));

				UnifiedFile u = UnifiedFile.GetFile(filename);

				if (u == null)
					return String.Empty;

				string format = "<meta name=\"{0}\" content=\"{1}\">\n";
				string titleFormat = "<title>{0}</title>\n";

				String s = String.Empty;
				// A null title still yields an empty title element, so once a file is found the
				// fragment starts with a title element.
				if (u.Title != null)
					s += String.Format(titleFormat, UrlBuilder.HtmlEncode (u.Title));
				else
					s += String.Format(titleFormat, "");


                bool hadDescription = false;
				String subject = null;

				foreach (System.Collections.DictionaryEntry meta in u.Dictionary) 
				{
					if (meta.Key == null)
						continue;

					// Entries with empty values are skipped before the description check, so an
					// empty description does not block the subject alias below.
					if (meta.Value == null || String.IsNullOrEmpty(meta.Value.ToString()))
						continue;

					string key = meta.Key.ToString().ToLower();

                    if (key == "description")
                        hadDescription = true;

					if (key == "subject")
						subject = meta.Value.ToString();

                    // The key is compared lowercased, but the emitted name keeps its original
                    // case; "News, Sports" under "Categories" gives two EPi.Category elements with
                    // content "News" and "Sports".
                    if (key == "categories" || key == "category")
                    {
                        string[] categories = meta.Value.ToString().Split(',');

                        foreach (string category in categories)
                        {
                            s += String.Format(format, "EPi.Category", UrlBuilder.HtmlEncode(category.Trim()));
                        }
                    }
                    else if (key != string.Empty && !(key.EndsWith ("_")))
						s += String.Format(format, UrlBuilder.HtmlEncode("EPi." + meta.Key.ToString()), UrlBuilder.HtmlEncode(meta.Value.ToString()));
				}

                if (!hadDescription && subject != null)
				{
                    s += "<!-- Description is added as an alias for Subject -->\n";
					s += String.Format(format, "EPi.Description", UrlBuilder.HtmlEncode(subject));
				}

				Environment.GlobalSettings global = new Environment.GlobalSettings();
				// ACLs are written when CheckPermissions is on and either no crawler username is
				// set or it equals the current user, ignoring case and reading '/' as a backslash.
				if (global.CheckPermissions && (global.CrawlerUsername == string.Empty || global.CrawlerUsername.Replace("/", "\\").ToLower() == Security.GetUser().ToLower()))
				{
					permInfo = Security.GetACL (u.ACL);
					s += String.Format(format, "EPi.ACL", permInfo);
					s += String.Format(format, "ACL", permInfo);
				}

				return s;
			}
		}

		protected string BodyString
		{
			get
			{
				return "Vänligen se sidans källkod för metadata. Please view the page source for metadata.";
			}
		}

		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
