using System;
using SiteSeeker.Control;
using SiteSeeker.Environment;
using SiteSeeker.Util;

namespace development.search
{
	/// <summary>
	/// The search page template: one Connector serves the Form, Overview and Result of its markup.
	/// A submitted form becomes a GET URL that the browser is sent to.
	/// </summary>
	public class SearchPage : SiteSeeker.Compatibility.FindBase
	{
		protected new Form Form;
		protected Connector Connector;

		protected override void OnInit(EventArgs e)
		{
			Connector = new Connector(string.Empty, new ModuleContext(CurrentPage), new Session(Request));
			Connector.HitCounterUrl = ResolveUrl("HitCounter.aspx");
			Connector.ShowCacheUrl = ResolveUrl("ShowCache.aspx");
			Controls.Add(Connector);
			base.OnInit(e);
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			if (Form.WasSubmitted)
			{
				UrlBuilder url = Connector.CurrentUrl;
				Form.UpdateUrl(url);
				Response.Redirect(url.ToString(), true);
			}
		}
	}
}
