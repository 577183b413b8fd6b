/*
 * Endpoint called from result pages to record search activity: a request with enable, uaid and
 * resid logs a page-load event, and one with url, uaid, resid plus hitnr or bbnr logs a click on a
 * hit or a best bet. Each case builds a Click and hands it to the search engine facade through
 * RegisterClick, and every request, tracked or not, ends with the same one-character reply.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SiteSeeker.Model;
using SiteSeeker.Util;
using SiteSeeker.Environment;

namespace development.search
{
    public class HitCounter : System.Web.UI.Page
    {
        private GlobalSettings config;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Request["enable"] != null && Request["uaid"] != null && Request["resid"] != null)
            {
                // Enable click-tracking
                Click c = new Click();
                c.Url = "";
                c.Mode = ClickMode.PageLoad;
                c.Position = 0;
                // ParameterConv.GetInt yields 0 for a missing or unparsable value, so resid=abc is
                // recorded as response 0.
                c.ResponseID = SiteSeeker.Util.ParameterConv.GetInt(Request["resid"]);
                c.UserID = SiteSeeker.Util.Session.GetSessionID(Request["uaid"]);

                RegisterClick(c);

            }
            else if (Request["url"] != null && Request["uaid"] != null && Request["resid"] != null &&
                (Request["bbnr"] != null || Request["hitnr"] != null))
            {
                // Track a click
                Click c = new Click();
                c.Url = Request["url"];
                c.ResponseID = SiteSeeker.Util.ParameterConv.GetInt(Request["resid"]);
                c.UserID = SiteSeeker.Util.Session.GetSessionID(Request["uaid"]);
                // hitnr wins when both numbers are sent: hitnr=3&bbnr=1 records a Hit at position
                // 3.
                if (Request["hitnr"] != null)
                {
                    c.Mode = ClickMode.Hit;
                    c.Position = SiteSeeker.Util.ParameterConv.GetInt(Request["hitnr"]);
                }
                else
                {
                    c.Mode = ClickMode.BestBet;
                    c.Position = SiteSeeker.Util.ParameterConv.GetInt(Request["bbnr"]);
                }

                RegisterClick(c);
            }

            // Return dummy-image
            Response.Write("\n");
            // Ending the response here stops further page processing, so only the newline reaches
            // the client.
            Response.End();
        }

        private void RegisterClick(Click c)
        {
            SearchEngineFacade seFacade = new SearchEngineFacade(Config.SeekerWebService, string.Empty);

            // Any exception from the facade is caught, so a tracking problem does not change the
            // reply the browser gets.
            try
            {
                seFacade.RegisterClick(c);
            }
            catch (Exception)
            {
                // Error contacting the search engine, reply with dummy-image
            }
        }

        public GlobalSettings Config
        {
            get
            {
                // Settings are created on first access and reused for the rest of the request.
                if (config == null)
                {
                    config = new GlobalSettings();
                }
                return config;
            }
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
