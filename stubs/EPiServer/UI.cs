// Stand-in for the EPiServer CMS (not the real product): page and control bases, the UI's system
// page base and tool button, and a small edit/admin page that does the CMS's part for plug-ins.
using System;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.PlugIn;
using EPiServer.Security;

namespace EPiServer
{
    /// <summary>A page template: its page is the one the request's <c>id</c> names.</summary>
    public class TemplatePage : System.Web.UI.Page
    {
        public PageData CurrentPage
        {
            get { return DataFactory.Instance.GetPage(new PageReference(Util.PageId(Request))); }
        }
    }

    public class UserControlBase : UserControl
    {
        public PageData CurrentPage
        {
            get { return DataFactory.Instance.GetPage(new PageReference(Util.PageId(Request))); }
        }

        public PageData GetPage(PageReference pr)
        {
            return DataFactory.Instance.GetPage(pr);
        }
    }

    internal static class Util
    {
        public static int PageId(HttpRequest request)
        {
            int id;
            return int.TryParse(request.QueryString["id"], out id) ? id : 0;
        }
    }
}

namespace EPiServer.UI
{
    public class SystemPageBase : System.Web.UI.Page
    {
        /// <summary>Asks an anonymous user to sign in and refuses a signed-in one.</summary>
        public void AccessDenied()
        {
            if (PrincipalInfo.Current.Name == string.Empty)
                SignInModule.Challenge(Context);
            else
            {
                Response.StatusCode = 403;
                Response.Write("Access denied.");
            }
            Response.End();
        }

        /// <summary>The UI's root is the site's root in the example site.</summary>
        public string ResolveUrlFromUI(string path)
        {
            return VirtualPathUtility.ToAbsolute("~/" + path.TrimStart('/'));
        }
    }

    /// <summary>The edit and admin page: tree-tab plug-ins, admin-menu plug-ins, and publishing.</summary>
    public class EditPage : SystemPageBase
    {
        protected PlaceHolder TreeTabs;
        protected PlaceHolder AdminMenu;
        protected PlaceHolder Pages;

        protected override void OnLoad(EventArgs e)
        {
            if (!PrincipalInfo.HasAdminAccess)
                AccessDenied();
            foreach (Assembly assembly in BuildManager.GetReferencedAssemblies())
                foreach (Type type in assembly.GetTypes())
                    foreach (GuiPlugInAttribute plugIn in type.GetCustomAttributes(typeof(GuiPlugInAttribute), false))
                        if (plugIn.Area == PlugInArea.TreeTab)
                        {
                            TreeTabs.Controls.Add(new LiteralControl("<h3>" + HttpUtility.HtmlEncode(plugIn.DisplayName) + "</h3>"));
                            TreeTabs.Controls.Add(LoadControl(plugIn.Url));
                        }
                        else if (plugIn.Area == PlugInArea.AdminMenu)
                            AdminMenu.Controls.Add(new HyperLink { NavigateUrl = ResolveUrlFromUI(plugIn.UrlFromUi), Text = plugIn.DisplayName });
            foreach (PageData page in DataFactory.Instance.GetPages())
            {
                Button publish = new Button { ID = "Publish" + page.PageLink.ID, Text = "Publish " + page.PageName, CommandArgument = page.PageLink.ID.ToString() };
                publish.Command += delegate(object sender, CommandEventArgs c) { DataFactory.Instance.Publish(new PageReference(int.Parse((string)c.CommandArgument))); };
                Pages.Controls.Add(publish);
            }
            base.OnLoad(e);
        }
    }
}

namespace EPiServer.UI.WebControls
{
    public class ToolButton : Button
    {
    }
}
