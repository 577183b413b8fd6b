/*
 * User control that adds the client scripts for query completion to the hosting page when it
 * loads: jQuery and its autocomplete plugin, each skippable through a flag, and then the
 * completion script itself. The selectors and the current language are only held as properties;
 * the code-behind itself does nothing but register scripts.
 */
using System;
using System.Web.UI;
using SiteSeeker.Compatibility;

namespace development.search.Extras
{
    public class QueryCompletionScript : UserControl
    {
        private string searchFieldSelector;
        private string searchButtonSelector;

        /// <summary>
        /// Both flags default to true; set one to false when the page already loads that library,
        /// so it is not included a second time.
        /// </summary>
        bool includeJQuery = true;
        bool includeJQueryAutocomplete = true;

        /// <summary>
        /// Setup the page.
        /// Include the scripts needed for query completion.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.IncludeJQuery)
                this.Page.ClientScript.RegisterClientScriptInclude("jQuery", this.ResolveUrl("../Scripts/jquery.js"));
            if (this.IncludeJQueryAutocomplete)
                this.Page.ClientScript.RegisterClientScriptInclude("jQuery.Autocomplete", this.ResolveUrl("../Scripts/jquery.autocomplete.js"));
            // Paths resolve relative to this control's folder, and a second include under the same
            // key on one page is ignored by ClientScript.
            this.Page.ClientScript.RegisterClientScriptInclude("QueryCompletion", this.ResolveUrl("../Scripts/querycompletion.js"));
        }

        public string SearchFieldSelector
        {
            get { return searchFieldSelector; }
            set { searchFieldSelector = value; }
        }

        /// <summary>There may be more than one. For instance: #search-query,input.search-button</summary>
        public string SearchButtonSelector
        {
            get { return searchButtonSelector; }
            set { searchButtonSelector = value; }
        }

        protected string Language
        {
            get { return Lang.CurrentLanguage(); }
        }

        ///<summary>True unless jQuery is allready included on the page</summary>
        public bool IncludeJQuery
        {
            get { return includeJQuery; }
            set { includeJQuery = value; }
        }

        public bool IncludeJQueryAutocomplete
        {
            get { return includeJQueryAutocomplete; }
            set { includeJQueryAutocomplete = value; }
        }
    }
}
