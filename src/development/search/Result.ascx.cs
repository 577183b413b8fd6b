/*
 * User control that renders one page of search results from the connector's current response: the
 * summary message, best bets, hits, spelling suggestions, page links and the two sort links. Each
 * set is wrapped in a DTO list built with the connector and bound to its own control before a
 * final bind of the whole control.
 */
using System;
using System.Web.UI.WebControls;
using development.search.DTO;
using SiteSeeker.Model;

namespace development.search
{
    public class Result : SiteSeeker.Control.EssUserControlBase
    {
        protected PageLinkDTOList PageLinks;
        protected Label ErrorMessageLabel;
        protected Panel BestBetsPanel;
        protected Repeater BestBets;

        protected Panel NoQueryPanel;
        protected Panel NoHitsPanel;

        protected Panel SortPanel;
        protected DataList SortLinkList;

        protected Panel SpellingPanel;
        protected Repeater SpellingSuggestion;

        protected Repeater SearchResult;
        protected Repeater PageFlicker;

        protected string SortOrderDateUrl = String.Empty;
        protected string SortOrderRelevanceUrl = String.Empty;

        protected string SearchSummary = String.Empty;

        /// <summary>
        /// Populate the page elements with data
        /// </summary>
        protected override void UpdateView()
        {
            SearchSummary = Connector.SearchResponse.Message;
            // When the module names its index, the element with id essi-wholesite in the message
            // is replaced, tags included, by that name in bold; for example <span
            // id="essi-wholesite">whole site</span> becomes <strong>Docs</strong>. The pattern
            // matches only when the id is the last attribute before the closing bracket.
            if (SearchSummary != String.Empty && Connector.ModuleContext.IndexName != String.Empty)
            {
                string regexPattern = @"<[^>]*id=[""']essi-wholesite[""']>([^>]*)</[^>]*>";
                SearchSummary = System.Text.RegularExpressions.Regex.Replace(SearchSummary,
                    regexPattern, "<strong>" + Connector.ModuleContext.IndexName + "</strong>");
            }

            DTOList<BetDTO> bestBets = new DTOList<BetDTO>(Connector);
            bestBets.Populate<Bet>(Connector.SearchResponse.BestBets);
            BestBets.DataSource = bestBets;
            BestBets.DataBind();

            DTOList<HitDTO> hits = new DTOList<HitDTO>(Connector);
            hits.Populate<Hit>(Connector.SearchResponse.Hits);
            SearchResult.DataSource = hits; 
            SearchResult.DataBind();

            DTOList<SpellingSuggestionDTO> spellingSuggestions = new DTOList<SpellingSuggestionDTO>(Connector);
            spellingSuggestions.Populate<SpellingSuggestion>(Connector.SearchResponse.SpellingSuggestions);
            SpellingSuggestion.DataSource = spellingSuggestions;
            SpellingSuggestion.DataBind();

            // The page-link list gets its limit of ten visible links before CreatePageLinks builds
            // the links.
            PageLinks = new PageLinkDTOList(Connector);
            PageLinks.NVisiblePageLinks = 10;
            PageLinks.CreatePageLinks();
            PageFlicker.DataSource = PageLinks;
            PageFlicker.DataBind();

            SortLinkDTOList sortLinks = new SortLinkDTOList();
            sortLinks.Add(new SortLinkDTO(SortOrder.Relevance, Connector));
            sortLinks.Add(new SortLinkDTO(SortOrder.Date, Connector));

            SortLinkList.SelectedIndex = sortLinks.SelectedIndex;
            SortLinkList.DataSource = sortLinks;
            SortLinkList.DataBind();

            // Binds the control itself, and with it every child control, including those already
            // bound above.
            DataBind();
        }
    }
}
