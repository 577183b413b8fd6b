using EPiServer.Web;

namespace SiteSeeker.Compatibility
{
	public partial class UrlRewriteControl
	{
		/// <summary>
		/// Hooks the two handlers to each rewrite module as it starts.
		/// </summary>
		private static void UrlRewriteModule_RewriteInit(object sender, UrlRewriteEventArgs e)
		{
			UrlRewriteModuleBase module = (UrlRewriteModuleBase)sender;
			module.HtmlAddingRewriteToExternalFilter += new System.EventHandler<UrlRewriteEventArgs>(UrlRewriteModule_HtmlAddingRewriteToExternalFilter);
			module.HttpRewritingToExternal += new System.EventHandler<UrlRewriteEventArgs>(UrlRewriteModule_HttpRewritingToExternal);
		}
	}
}
