/*
 * Holds the SiteSeeker connection and indexing settings, stored as one row of strings through the
 * CMS plug-in settings store. Both constructors call Load, which fills a fresh DataSet from the
 * store and copies any stored values over the field defaults. Save writes every field back as a
 * new row, with booleans written as "True" or "False" so that Load can parse them again.
 * SeekerWebService builds a web service client from Url, Username and Password, so it reflects
 * whatever those fields hold when it is read, including values passed to the three-argument
 * constructor.
 */
using System;
using System.Data;
using System.Web;
using EPiServer;
using EPiServer.Core;
using EPiServer.Configuration;
using SiteSeeker.Compatibility;
using EPiServer.PlugIn;
using SiteSeeker.WebService;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;

namespace SiteSeeker.Environment
{
	public class GlobalSettings : GlobalSettingsBase
	{
		#region Member variables

		public string Url = string.Empty;
		public string Username = string.Empty;
		public string Password = string.Empty;
		public bool CheckPermissions = false;
		public string CrawlerUsername = string.Empty;
		public bool EPiCategories;
		public bool TopCategories;
		public string TopCategoriesGroup = string.Empty;
		public bool DynCategories;
		public string DynCategoriesPropName = string.Empty;
		public bool UrlRewrite;
		public string UrlMatch = string.Empty;
		public string UrlReplace = string.Empty;

		private static RemoteCertificateValidationCallback certHandler;
		/// <summary>
		/// Makes Load a no-op after its first run on this instance, so a second call never
		/// overwrites fields changed since.
		/// </summary>
		private bool isLoaded = false;

		#endregion
		
		#region Constructor

		public GlobalSettings()
		{
			this.Load();
		}

		/// <summary>
		/// Stored values load first and any non-null argument then overrides them; a null argument
		/// keeps the stored value.
		/// </summary>
		public GlobalSettings(string url, string username, string password)
		{
			this.Load();
			if (url != null) this.Url = url;
			if (username != null) this.Username = username;
			if (password != null) this.Password = password;
		}

		#endregion

		#region Settings routines

		/// <summary>
		/// Column names here are the keys used by Load and Save; each cell holds a string or
		/// nothing.
		/// </summary>
		private DataSet CreateDataSet()
		{
			DataSet ds = new DataSet();
			ds.Tables.Add(new DataTable("siteseekersettings"));
			ds.Tables[0].Columns.Add("Username");
			ds.Tables[0].Columns.Add("Url");
			ds.Tables[0].Columns.Add("Password");
			ds.Tables[0].Columns.Add("CheckPermissions");
			ds.Tables[0].Columns.Add("CrawlerUsername");
			ds.Tables[0].Columns.Add("EPiCategories");
			ds.Tables[0].Columns.Add("TopCategories");
			ds.Tables[0].Columns.Add("TopCategoriesGroup");
			ds.Tables[0].Columns.Add("DynCategories");
			ds.Tables[0].Columns.Add("DynCategoriesPropName");
			ds.Tables[0].Columns.Add("UrlRewrite");
			ds.Tables[0].Columns.Add("UrlMatch");
			ds.Tables[0].Columns.Add("UrlReplace");
			return ds;
		}

		/// <summary>
		/// Reads only the first row, so the caller must ensure one exists; "true" or "False" parse,
		/// while any other text throws a FormatException.
		/// </summary>
		private bool GetValue(DataSet ds, string key, out bool var)
		{
			if (ds.Tables[0].Rows[0][key] as string != null)
			{
				var = bool.Parse(ds.Tables[0].Rows[0][key] as string);
				return true;
			}
			else
			{
				var = false;
				return false;
			}
		}

		/// <summary>
		/// An absent value gives an empty string instead of null, and the return value tells
		/// whether it was present.
		/// </summary>
		private bool GetValue(DataSet ds, string key, out string var)
		{
			if (ds.Tables[0].Rows[0][key] as string != null)
			{
				var = ds.Tables[0].Rows[0][key] as string;
				return true;
			}
			else
			{
				var = string.Empty;
				return false;
			}
		}

		public void Load()
		{
			if (isLoaded) return;

			DataSet ds = CreateDataSet();
			PlugInSettings.Populate(typeof(SiteSeekerSettings), ds);
			// With no stored row every field keeps its initializer, so EPiCategories stays false
			// in that case.
			if (ds.Tables[0].Rows.Count > 0)
			{
				//reload settings only when db settings exist
				Password = ds.Tables[0].Rows[0]["Password"] as string;
				Url = ds.Tables[0].Rows[0]["Url"] as string;
				Username = ds.Tables[0].Rows[0]["Username"] as string;
				if (ds.Tables[0].Rows[0]["CheckPermissions"] as string != null)
					CheckPermissions = bool.Parse(ds.Tables[0].Rows[0]["CheckPermissions"] as string);
				if (ds.Tables[0].Rows[0]["CrawlerUsername"] as string != null)
					CrawlerUsername = ds.Tables[0].Rows[0]["CrawlerUsername"] as string;
				// With a stored row but no EPiCategories value, category export defaults to on.
				if (ds.Tables[0].Rows[0]["EPiCategories"] as string != null)
					EPiCategories = bool.Parse(ds.Tables[0].Rows[0]["EPiCategories"] as string);				
				else
					EPiCategories = true;
				if (ds.Tables[0].Rows[0]["TopCategories"] as string != null)
					TopCategories = bool.Parse(ds.Tables[0].Rows[0]["TopCategories"] as string);
				if (ds.Tables[0].Rows[0]["TopCategoriesGroup"] as string != null)
					TopCategoriesGroup = ds.Tables[0].Rows[0]["TopCategoriesGroup"] as string;
				if (ds.Tables[0].Rows[0]["DynCategories"] as string != null)
					DynCategories = bool.Parse(ds.Tables[0].Rows[0]["DynCategories"] as string);
				if (ds.Tables[0].Rows[0]["DynCategoriesPropName"] as string != null)
					DynCategoriesPropName = ds.Tables[0].Rows[0]["DynCategoriesPropName"] as string;
				// The URL rewrite fields use the helpers, so absent values become false or an
				// empty string.
				GetValue(ds, "UrlRewrite", out UrlRewrite);
				GetValue(ds, "UrlMatch", out UrlMatch);
				GetValue(ds, "UrlReplace", out UrlReplace);
			}
			
			isLoaded = true;
		}

		public void Save()
		{
			DataSet ds = CreateDataSet();
			DataTable t = ds.Tables[0];
			// A new DataSet holds exactly one row, the shape Load expects to read back.
			DataRow r = t.NewRow();
			r["Username"] = Username;
			r["Url"] = this.Url;
			r["Password"] = Password;
			r["CheckPermissions"] = CheckPermissions.ToString();
			r["CrawlerUsername"] = CrawlerUsername;
			r["EPiCategories"] = EPiCategories.ToString();
			r["TopCategories"] = TopCategories.ToString();
			r["TopCategoriesGroup"] = TopCategoriesGroup;
			r["DynCategories"] = DynCategories.ToString();
			r["DynCategoriesPropName"] = DynCategoriesPropName;
			r["Urlrewrite"] = UrlRewrite.ToString();
			r["UrlMatch"] = UrlMatch;
			r["UrlReplace"] = UrlReplace;
			t.Rows.Add(r);
			PlugInSettings.Save(typeof(SiteSeekerSettings), ds);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each read creates a new client, so changes to Url or the credentials take effect on the
		/// next read.
		/// </summary>
		public WebService.SiteSeeker SeekerWebService
		{
			get
			{
				WebService.SiteSeeker s = new WebService.SiteSeeker();

				if (Url != null) 
				{
					s.Url = Url;
					// Credentials are attached only for a non-empty username and a non-null
					// password, with an empty domain.
					if (Username != null && Username.Length > 0 && Password != null)
					{
						s.PreAuthenticate = true;
						s.Credentials = new NetworkCredential(Username, Password, string.Empty);
					}
				}
				else
				{
					// A null Url throws here, so callers such as the publish handler fail at this
					// point.
					throw new Exception("Web service endpoint URL not defined");
				}
				return s;
			}
		}

		#endregion
	}
}
