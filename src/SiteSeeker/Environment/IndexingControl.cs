/*
 * Tells the search engine about each page the CMS publishes, using the stored settings to reach
 * the service.
 */
using System;
using SiteSeeker.Compatibility;
using EPiServer;
using SiteSeeker.Model;
using SiteSeeker.Environment;
using EPiServer.PlugIn;


namespace SiteSeeker.Environment
{
	/// <summary>
	/// Monitors new content and notifies SiteSeeker to index.
	/// </summary>
	[PagePlugIn]
	public class IndexingControl
	{
		public static void Initialize(int optionFlag)
		{
			DataFactory.Instance.PublishedPage += new PageEventHandler(Notify);
		}

		public static void Notify(object sender, PageEventArgs e)
		{
            // Settings and the client are rebuilt on every publish, so saved settings apply
            // without a restart.
            GlobalSettings settings = new GlobalSettings();
            SearchEngineFacade seekerClient = new SearchEngineFacade(settings.SeekerWebService, string.Empty);
            ModuleContext context = new ModuleContext(e.Page);
			seekerClient.Notify(context.CurrentUrl);			
		}
	}
}
