using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using development.search.DTO;
using SiteSeeker.Control;
using SiteSeeker.Util;
using SiteSeeker.Environment;

namespace development.search
{
    /// <summary>
    /// Shows a small preset search, or pages related to the current page, without user input. The
    /// control is hidden when nothing comes back.
    /// </summary>
    public class PresetSearch : EPiServer.UserControlBase
    {
        private string query = String.Empty;
        private int nHits = 5;
        private bool bestBetsVisible = false;
        private bool hitsVisible = true;
        private bool relatedPages = false;
        private bool extractsVisible = false;
        private string relatedPagesProperty = String.Empty;

        private Connector connector;

        protected PlaceHolder PresetSearchControl;
        protected Repeater BestBets;
        protected Repeater SearchResult;

        ///<summary>The search query to use</summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        ///<summary>Determines the number of hits to show</summary>
        public int NHits
        {
            get { return nHits; }
            set { nHits = value; }
        }

        ///<summary>Determines wether or not bestbets should be visible.
        ///Only valid if the result preview is enabled in the module settings</summary>
        public bool BestBetsVisible
        {
            get { return bestBetsVisible; }
            set { bestBetsVisible = value; }
        }

        ///<summary>Determines wether or not hits should be visible.
        ///Only valid if the result preview is enabled in the module settings</summary>
        public bool HitsVisible
        {
            get { return hitsVisible; }
            set { hitsVisible = value; }
        }

        ///<summary>Used for quickly show related pages based on current content.
        ///Will overrule BestBetsVisible and HitsVisible</summary>
        public bool RelatedPages
        {
            get
            {
                // When a property name is set, the page property alone decides and the
                // relatedPages field is ignored. A missing or unparsable property counts as false.
                if (this.RelatedPagesProperty != String.Empty)
                {
                    bool ret = false;
                    if (this.Connector.ModuleContext.HasProperty(this.RelatedPagesProperty))
                        bool.TryParse(this.Connector.ModuleContext.GetProperty(this.RelatedPagesProperty), out ret);
                    return ret;
                }
                else
                    return relatedPages;
            }
            set
            {
                // Setting true turns off hits and best bets, but setting false does not turn them
                // back on. A later assignment to HitsVisible or BestBetsVisible can re-enable
                // them.
                if (value)
                {
                    this.HitsVisible = false;
                    this.BestBetsVisible = false;
                }
                relatedPages = value;
            }
        }

        /// <summary>
        /// Used for enabling related pages only for pages where a specific
        /// (true/false) property has been set to true, by an editor.
        /// </summary>
        public string RelatedPagesProperty
        {
            get { return relatedPagesProperty; }
            set
            {
                // Any non-empty name turns off hits and best bets, just as setting RelatedPages to
                // true does.
                if(value != String.Empty)
                {
                    this.HitsVisible = false;
                    this.BestBetsVisible = false;
                }
                relatedPagesProperty = value;
            }
        }

        ///<summary>Whether or not extracts should be visible</summary>
        public bool ExtractsVisible
        {
            get { return extractsVisible; }
            set { extractsVisible = value; }
        }


        /// <summary>
        /// Setup the page.
        /// Populate input values and data lists.
        /// Setup search.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Check that required scripts are allready included, otherwise include them
            this.Page.ClientScript.RegisterClientScriptInclude("jQuery", this.ResolveUrl("Scripts/jquery.js"));
            // These keys are shared with other controls on the page, so each script is emitted
            // only once. Paths here resolve from this control's own folder.
            this.Page.ClientScript.RegisterClientScriptInclude("SiteSeeker", this.ResolveUrl("Scripts/siteseeker.js"));

            // Create and configure the connector object
            this.Connector = new Connector("rel", new ModuleContext(this.CurrentPage), new Session(Request));
            this.Connector.AllowPostBack = true;
            this.Connector.InterfaceIdentifier = this.ID;
            this.Connector.NonInteractive = true;
            this.Connector.HitCounterUrl = this.ResolveUrl("HitCounter.aspx");
            this.Connector.ShowCacheUrl = this.ResolveUrl("ShowCache.aspx");
            UrlBuilder enableUrl = this.Connector.GetHitCounterUrl();
            enableUrl.SetParam("enable", "1");
            // Passes the hit-counter URL with enable=1 to the client script. HitCounter records
            // the page load only if that URL also carries uaid and resid.
            Page.ClientScript.RegisterStartupScript(GetType(), "ActivateClickTracking", "essActivateClickTracking('" + enableUrl.ToString() + "');\n", true);
            this.Connector.BeforeSearch += new EventHandler(SetRequest);
            this.Controls.Add(this.Connector);

            UpdateView();
        }

        protected Connector Connector
        {
            get { return connector; }
            set { connector = value; }
        }

        /// <summary>
        /// Populate the page elements with data
        /// </summary>
        protected void UpdateView()
        {
            bool hasResult = false;

            // Best bets never show for related pages, while hits always do.
            if (BestBetsVisible && !this.RelatedPages)
            {
                DTOList<BetDTO> bestBets = new DTOList<BetDTO>(Connector);
                bestBets.Populate<SiteSeeker.Model.Bet>(Connector.SearchResponse.BestBets);
                BestBets.DataSource = bestBets;
                BestBets.DataBind();
                if (bestBets.Count > 0)
                    hasResult = true;
            }
            if (HitsVisible || this.RelatedPages)
            {
                DTOList<HitDTO> hits = new DTOList<HitDTO>(Connector);
                hits.Populate<SiteSeeker.Model.Hit>(Connector.SearchResponse.Hits);
                SearchResult.DataSource = hits;
                SearchResult.DataBind();
                if (hits.Count > 0)
                    hasResult = true;
            }
            PresetSearchControl.Visible = hasResult;
        }

        protected void SetRequest(object sender, EventArgs e)
        {
            // With no query and no related-pages mode, the connector's request is left unchanged.
            if (this.Query == String.Empty && !this.RelatedPages)
                return;
            Connector conn = sender as Connector;
            conn.SearchRequest.NHitsPerBatch = NHits;
            // The query is reset before appending. In related mode with Query "news", it becomes
            // "related:" followed by the current URL, a space and "news".
            conn.SearchRequest.Query = "";
            if (this.RelatedPages)
                conn.SearchRequest.Query = "related:" + this.Connector.ModuleContext.CurrentUrl + " ";
            conn.SearchRequest.Query += this.Query;
        }
    }
}
