/*
 * Hooks SiteSeeker into the CMS URL rewrite module so that URLs under the cache view and hit
 * counter paths are not rewritten.
 */
using System;
using System.Web;
using EPiServer.Web;
using EPiServer.PlugIn;

namespace SiteSeeker.Compatibility
{
	[PagePlugIn]
	public partial class UrlRewriteControl
	{
		public static void Initialize(int optionFlag)
		{
			// Subscribes once per call, so calling Initialize twice adds the handler twice.
			UrlRewriteModuleBase.HttpRewriteInit += new EventHandler<UrlRewriteEventArgs>(UrlRewriteModule_RewriteInit);
		}
				
		private static void UrlRewriteModule_HtmlAddingRewriteToExternalFilter(object sender, UrlRewriteEventArgs e)
		{
			// Turn off Url rewrite for ShowCache.aspx
			if (e.Url.Path.StartsWith("/SiteSeeker/ShowCache"))
			{
				// Cancelling here leaves the links on that page in their internal form.
				e.Cancel = true;
			}
		}

		private static void UrlRewriteModule_HttpRewritingToExternal(object sender, UrlRewriteEventArgs e)
		{
			//Turn off rewrite for HitCounter.aspx
			if (HttpContext.Current.Request.Path.StartsWith("/SiteSeeker/HitCounter"))
			{
				// Unlike the filter above, this checks the current request's path, not the URL
				// being rewritten.
				e.Cancel = true;
			}
		}
	}
}
