using System;
using SiteSeeker.Compatibility;

namespace SiteSeeker.Control
{
    /// <summary>
    /// A control of the search page. It works through the page's Connector and shows its state in
    /// UpdateView, called before rendering, once the postback events have changed what they will.
    /// </summary>
    public abstract class EssUserControlBase : EPiServer.UserControlBase
    {
        private Connector connector;

        public Connector Connector
        {
            get
            {
                if (connector == null)
                    connector = FindConnector(Page);
                return connector;
            }
            set { connector = value; }
        }

        public string Translate(string path)
        {
            return Lang.Translate(path);
        }

        protected abstract void UpdateView();

        protected override void OnPreRender(EventArgs e)
        {
            UpdateView();
            base.OnPreRender(e);
        }

        private static Connector FindConnector(System.Web.UI.Control parent)
        {
            foreach (System.Web.UI.Control c in parent.Controls)
            {
                Connector found = c as Connector ?? FindConnector(c);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
