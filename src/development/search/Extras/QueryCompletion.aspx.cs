using System;
using SiteSeeker.Environment;
using SiteSeeker.Model;

namespace development.search.Extras
{
	/// <summary>
	/// Answers the query completion script: the server's suggestions for the prefix q, as JSON.
	/// </summary>
	public class QueryCompletion : System.Web.UI.Page
	{
		protected override void OnLoad(EventArgs e)
		{
			string prefix = Request.QueryString["q"];
			string json = "{\"suggestions\":[]}";
			if (!String.IsNullOrEmpty(prefix))
				json = new SearchEngineFacade(new GlobalSettings().SeekerWebService, string.Empty).GetQueryCompletion(prefix, Request.QueryString["ilang"]).JsonResponse;
			Response.ContentType = "application/json";
			Response.Write(json);
			Response.End();
		}
	}
}
