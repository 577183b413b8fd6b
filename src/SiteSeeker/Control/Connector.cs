using System;
using System.Web;
using SiteSeeker.Compatibility;
using SiteSeeker.Environment;
using SiteSeeker.Model;
using SiteSeeker.Util;

namespace SiteSeeker.Control
{
    /// <summary>
    /// Joins a search page's controls to the search server: it reads the request from the URL
    /// (names of ParameterNames behind the prefix), searches on the first read of SearchResponse
    /// and builds the URLs the controls link to.
    /// </summary>
    public class Connector : System.Web.UI.Control
    {
        private string prefix;
        private Environment.ModuleContext moduleContext;
        private Session session;
        private GlobalSettings config;
        private SearchContext searchContext;
        private SearchRequest searchRequest;
        private SearchResponse searchResponse;
        private string hitCounterUrl = "HitCounter.aspx";
        private string showCacheUrl = "ShowCache.aspx";
        private bool allowPostBack = false;
        private string interfaceIdentifier = string.Empty;
        private bool nonInteractive = false;
        private int responseID = Guid.NewGuid().GetHashCode() & int.MaxValue;

        /// <summary>Raised once, right before the search, so a control can change SearchRequest.</summary>
        public event EventHandler BeforeSearch;

        public Connector(string prefix, Environment.ModuleContext moduleContext, Session session)
        {
            this.prefix = prefix;
            this.moduleContext = moduleContext;
            this.session = session;
        }

        public Environment.ModuleContext ModuleContext { get { return moduleContext; } }

        public GlobalSettings Config
        {
            get
            {
                if (config == null)
                    config = new GlobalSettings();
                return config;
            }
        }

        public string HitCounterUrl { get { return hitCounterUrl; } set { hitCounterUrl = value; } }

        public string ShowCacheUrl { get { return showCacheUrl; } set { showCacheUrl = value; } }

        /// <summary>When false, a postback does not search: the page is about to redirect.</summary>
        public bool AllowPostBack { get { return allowPostBack; } set { allowPostBack = value; } }

        public string InterfaceIdentifier { get { return interfaceIdentifier; } set { interfaceIdentifier = value; } }

        /// <summary>A search the visitor did not type, which the server leaves out of its statistics.</summary>
        public bool NonInteractive { get { return nonInteractive; } set { nonInteractive = value; } }

        public string SessionString { get { return session.ToString(); } }

        private SearchEngineFacade Facade
        {
            get { return new SearchEngineFacade(Config.SeekerWebService, InterfaceIdentifier); }
        }

        /// <summary>The server's categories, groups, formats, ages and languages; empty when it
        /// cannot be reached.</summary>
        public SearchContext SearchContext
        {
            get
            {
                if (searchContext == null)
                {
                    try
                    {
                        searchContext = Facade.GetSearchContext(moduleContext.CurrentLanguage);
                    }
                    catch (Exception)
                    {
                        searchContext = new SearchContext();
                    }
                }
                return searchContext;
            }
        }

        public SearchRequest SearchRequest
        {
            get
            {
                if (searchRequest == null)
                {
                    searchRequest = new SearchRequest(Context.Request.QueryString, prefix, SearchContext);
                    if (searchRequest.QueryExtension == string.Empty)
                        searchRequest.QueryExtension = moduleContext.QueryExtension;
                    if (Config.CheckPermissions)
                        searchRequest.UserTokens = Security.GetRoleList();
                }
                return searchRequest;
            }
        }

        public SearchResponse SearchResponse
        {
            get
            {
                if (searchResponse == null)
                {
                    if (BeforeSearch != null)
                        BeforeSearch(this, EventArgs.Empty);
                    searchResponse = Search();
                }
                return searchResponse;
            }
        }

        private SearchResponse Search()
        {
            SearchRequest request = SearchRequest;
            if (request.Query.Trim() == string.Empty || (Page != null && Page.IsPostBack && !AllowPostBack))
                return new SearchResponse(request.Query);
            try
            {
                SearchResponse response = Facade.Search(request, SearchContext, session.SessionID, responseID, !NonInteractive);
                if (Config.CheckPermissions)
                {
                    IAccessController access = new PageAccessController();
                    response.Hits.RemoveAll(delegate(Hit h) { return !access.IsPageAccessible(h.SourceLink, h.DocumentID); });
                }
                return response;
            }
            catch (Exception)
            {
                SearchResponse failed = new SearchResponse(request.Query);
                failed.ErrorMessage = Lang.Translate("/siteseeker/search/error");
                return failed;
            }
        }

        /// <summary>A new builder of this page's URL with its query string, each time: callers change the one they get.</summary>
        public UrlBuilder CurrentUrl
        {
            get
            {
                UrlBuilder url = new UrlBuilder(Context.Request.Path, Context.Request.QueryString, prefix);
                url.SetParam(ParameterNames.SessionID, session.ToString());
                return url;
            }
        }

        /// <summary>The click counter's URL for this response and session. The connector names
        /// its response before the search, so this does not search.</summary>
        public UrlBuilder GetHitCounterUrl()
        {
            UrlBuilder url = new UrlBuilder(HitCounterUrl);
            url.SetParam(ParameterNames.ResponseID, responseID.ToString());
            url.SetParam(ParameterNames.SessionID, session.ToString());
            return url;
        }
    }
}
