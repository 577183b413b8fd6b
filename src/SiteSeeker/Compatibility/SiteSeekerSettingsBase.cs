/*
 * Admin-menu plug-in page for the SiteSeeker settings, shown only to users with Administer rights,
 * that uses the CMS admin master page.
 */
using System;
using System.Web;
using EPiServer.Security;
using EPiServer.UI.WebControls;
using EPiServer.PlugIn;

namespace SiteSeeker.Compatibility
{
    [GuiPlugIn(DisplayName = "SiteSeeker", Description = "SiteSeeker Search", Area = PlugInArea.AdminMenu, LanguagePath="/siteseeker/admin", RequiredAccess=AccessLevel.Administer, UrlFromUi = "/SiteSeeker/SiteSeekerSettings.aspx")]
	public class SiteSeekerSettingsBase : EPiServer.UI.SystemPageBase
	{
		#region Member Variables

		protected ToolButton btnCheckConnection;
		protected ToolButton btnSave;
		protected ToolButton btnSaveConnectionTest;

		#endregion

		#region Events

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Rechecks admin rights on every load, in addition to the plug-in's RequiredAccess.
			if (!PrincipalInfo.HasAdminAccess)
			{
				AccessDenied();
			}
		}

		protected override void OnPreInit(EventArgs e) 
		{
			base.OnPreInit(e);
			// ASP.NET only accepts a master page change in PreInit or earlier, so this cannot move
			// to Page_Load.
			MasterPageFile = ResolveUrlFromUI("MasterPages/EPiServerUI.master");
		}

		#endregion
	}
}
