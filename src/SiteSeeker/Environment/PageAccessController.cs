using System;
using System.Text.RegularExpressions;
using SiteSeeker.Model;
using SiteSeeker.Util;
using SiteSeeker.Compatibility;
using EPiServer.Core;
using EPiServer.Security;
using System.Web.Hosting;
using System.Web;

namespace SiteSeeker.Environment
{
	/// <summary>
	/// Contains method to determine access to a EPiServer page or shared file (hosted files).
	/// Implements the SiteSeeker IAccessController interface.
	/// </summary>
	public class PageAccessController : IAccessController
	{	
		#region IAccessController interface methods

		public bool IsPageAccessible(string url, string documentID)
		{
			try
			{
				// The match is case-sensitive. URLs outside the site are reported accessible
				// because page rights cannot apply to them.
				if (!url.StartsWith(GlobalSettingsBase.SiteUrl())) return true; // External file i.e. original access method is not applicable				
				PageReference pr = GetPageReference(documentID);
				// An ID that is not a page number is treated as a hosted file.
				if (pr == null || pr == PageReference.EmptyReference)
				{
					// Shared file
					try
					{
						// Only whether the lookup throws matters. An access failure denies; any
						// other failure allows.
						GetUnifiedFile(url);
						return true;
					}
					catch (System.UnauthorizedAccessException)
					{
						return false;
					}
					catch
					{
						return true;
					}
				}

				return Security.HasReadAccess(pr);
			}
			catch (PageNotFoundException)
			{
				return false;	// When the page has been deleted
			}
		}
		#endregion

		#region Private methods

		private PageReference GetPageReference(string documentID)
		{
			// Only an all-digit trimmed ID becomes a page reference: " 42 " gives 42. "", "4.2"
			// and "-3" give EmptyReference.
			if (documentID == null) return PageReference.EmptyReference;

			String id = documentID.Trim();
			//id has to be castable to an integer
			if (id == string.Empty) return PageReference.EmptyReference;
			else if (id.IndexOf(".") == -1)
			{
				char[] carr = id.ToCharArray();
				for(int i = 0; i < carr.Length; i++)
					if(!Char.IsDigit(carr[i]))
						return PageReference.EmptyReference;
				// More than ten digits overflow int.Parse. The resulting exception is not caught
				// by IsPageAccessible.
				return new PageReference(int.Parse(id));
			}
			else return PageReference.EmptyReference;
		}

		private UnifiedFile GetUnifiedFile(string url)
		{
			Regex re = new Regex("^" + GlobalSettingsBase.SiteUrl(), RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// Strips the site URL prefix case-insensitively, collapses "//" and URL-decodes, so
			// "upload/My%20File.pdf" becomes "upload/My File.pdf".
			string file = HttpContext.Current.Server.UrlDecode(re.Replace(url, string.Empty).Replace("//", "/"));
			return UnifiedFile.GetFile(file);
		}		
		#endregion
	}
}
