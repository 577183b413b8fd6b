using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EPiServer.PlugIn;

namespace development.search
{
	/// <summary>
	/// Registers the control as a tree tab in the EPiServer edit interface. Url must match where
	/// this .ascx is deployed.
	/// </summary>
	[GuiPlugIn(
	DisplayName="Sökning",
	Description="SiteSeeker Plug-In",
	Area=PlugInArea.TreeTab,
	Url="~/SiteSeeker/SiteSeekerTreeTab.ascx",
	LanguagePath="/siteseeker/edit"
	)]
	public class SiteSeekerTreeTab : System.Web.UI.UserControl
	{
        protected System.Web.UI.WebControls.HyperLink StatisticsLink;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The translation key lies under the plug-in's LanguagePath "/siteseeker/edit".
			StatisticsLink.Text = SiteSeeker.Compatibility.Lang.Translate("/siteseeker/edit/statistics");
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
	}
}
