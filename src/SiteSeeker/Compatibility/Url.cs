/*
 * Builds absolute, externally rewritten page URLs and strips the quick-search parameter before URL
 * rewriting.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using EPiServer;
using EPiServer.Core;
using SiteSeeker.Util;

namespace SiteSeeker.Compatibility
{
	public class Url
	{
		public static void Transform(Util.UrlBuilder url)
		{
			// Remove our QuickSearch param url since EPiServer's UrlRewrite component can not handle
			// several querystrings
			url.RemoveParam("quicksearchquery");
		}

		private static string GetFriendlyURL(PageData page)
		{
			char[] t = {'/'};
			// Trailing slashes are trimmed from the site URL so that it joins the page's link URL,
			// which starts with "/", using a single slash.
			EPiServer.UrlBuilder b = new EPiServer.UrlBuilder(GlobalSettingsBase.SiteUrl().TrimEnd(t) + page.LinkURL);
			Global.UrlRewriteProvider.ConvertToExternal(b, page.PageLink, System.Text.Encoding.UTF8);
			// The rewrite provider converts the builder in place to the external form, and the
			// absolute URI is taken from the result.
			return b.Uri.AbsoluteUri;
		}

		public static string GetPageUrl(PageData currentPage)
		{
			Util.UrlBuilder url = new Util.UrlBuilder(GetFriendlyURL(currentPage));
			url.SetLastParamName(null);
			return url.ToString();
		}

		public static NameValueCollection GetQueryString(HttpRequest request)
		{
			return request.QueryString;
		}
	}
}
