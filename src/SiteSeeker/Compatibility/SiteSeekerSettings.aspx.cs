/*
 * Loads the stored search settings into the form on the first request only, and on a postback
 * either writes the form back or tries a connection with the typed values. Saving builds a new
 * GlobalSettings from every field and saves it. The connection test pings the server through a
 * GlobalSettings built from the URL, user name and password fields, without saving them. The
 * combined button runs the save first and the test second, so the test's message is the one left
 * in the label.
 */
using System;
using System.Web.UI.WebControls;
using SiteSeeker.Environment;

namespace SiteSeeker.Compatibility
{
	/// <summary>
	/// The module's settings page: shows and saves every GlobalSettings value, and tests the
	/// connection to the search server. The base class denies users without admin access.
	/// </summary>
	public class SiteSeekerSettings : SiteSeekerSettingsBase
	{
		/// <summary>
		/// Server controls of the markup page, filled from storage in OnLoad and read back in
		/// btnSave_Click.
		/// </summary>
		protected TextBox Url;
		protected TextBox Username;
		protected TextBox Password;
		protected CheckBox CheckPermissions;
		protected TextBox CrawlerUsername;
		protected CheckBox EPiCategories;
		protected CheckBox TopCategories;
		protected TextBox TopCategoriesGroup;
		protected CheckBox DynCategories;
		protected TextBox DynCategoriesPropName;
		protected CheckBox UrlRewrite;
		protected TextBox UrlMatch;
		protected TextBox UrlReplace;
		protected Label Message;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			btnSave.Text = Lang.Translate("/siteseeker/admin/save");
			btnCheckConnection.Text = Lang.Translate("/siteseeker/admin/checkconnection");
			btnSaveConnectionTest.Text = Lang.Translate("/siteseeker/admin/saveandcheck");
			// On a postback the fields keep what the user typed, and the click handlers read those
			// values; reloading from storage here would overwrite them first.
			if (IsPostBack)
				return;

			GlobalSettings settings = new GlobalSettings();
			Url.Text = settings.Url;
			Username.Text = settings.Username;
			// The password goes into the rendered value attribute rather than Text, and both click
			// handlers do the same with the posted text, so the field keeps a value across
			// postbacks.
			Password.Attributes["value"] = settings.Password;
			CheckPermissions.Checked = settings.CheckPermissions;
			CrawlerUsername.Text = settings.CrawlerUsername;
			EPiCategories.Checked = settings.EPiCategories;
			TopCategories.Checked = settings.TopCategories;
			TopCategoriesGroup.Text = settings.TopCategoriesGroup;
			DynCategories.Checked = settings.DynCategories;
			DynCategoriesPropName.Text = settings.DynCategoriesPropName;
			UrlRewrite.Checked = settings.UrlRewrite;
			UrlMatch.Text = settings.UrlMatch;
			UrlReplace.Text = settings.UrlReplace;
		}

		protected void btnSave_Click(object sender, EventArgs e)
		{
			GlobalSettings settings = new GlobalSettings(Url.Text, Username.Text, Password.Text);
			settings.CheckPermissions = CheckPermissions.Checked;
			settings.CrawlerUsername = CrawlerUsername.Text;
			settings.EPiCategories = EPiCategories.Checked;
			settings.TopCategories = TopCategories.Checked;
			settings.TopCategoriesGroup = TopCategoriesGroup.Text;
			settings.DynCategories = DynCategories.Checked;
			settings.DynCategoriesPropName = DynCategoriesPropName.Text;
			settings.UrlRewrite = UrlRewrite.Checked;
			settings.UrlMatch = UrlMatch.Text;
			settings.UrlReplace = UrlReplace.Text;
			settings.Save();
			Password.Attributes["value"] = Password.Text;
			Message.Text = Lang.Translate("/siteseeker/admin/saved");
		}

		protected void btnCheckConnection_Click(object sender, EventArgs e)
		{
			// Keeps the typed password in the field after this postback, whether or not the
			// connection works.
			Password.Attributes["value"] = Password.Text;
			try
			{
				// Uses the typed values, not the saved ones, so a connection can be tried before
				// saving; any exception from building the client or from the ping ends in the
				// failure message.
				new GlobalSettings(Url.Text, Username.Text, Password.Text).SeekerWebService.ping();
				Message.Text = Lang.Translate("/siteseeker/admin/connectionok");
			}
			catch (Exception ex)
			{
				// The exception text is HTML-encoded before it is appended to the translated
				// failure text in the label.
				Message.Text = Lang.Translate("/siteseeker/admin/connectionfailed") + " " + Server.HtmlEncode(ex.Message);
			}
		}

		protected void btnSaveConnectionTest_Click(object sender, EventArgs e)
		{
			// Save runs first, so the connection message then replaces the saved message.
			btnSave_Click(sender, e);
			btnCheckConnection_Click(sender, e);
		}
	}
}
