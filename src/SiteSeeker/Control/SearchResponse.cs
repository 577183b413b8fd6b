/*
 * Holds one batch of a search result as the page's controls read it: the query, the server's
 * messages, the counts and batch position, the hits, best bets, spelling suggestions and
 * per-filter match counts. The lists and filter collections are created empty and have no setters,
 * so a caller fills them in place. A response built only from a query, as for an empty, skipped or
 * failed search, keeps every list empty and NHits at 0.
 */
using System.Collections.Generic;
using SiteSeeker.Model;

namespace SiteSeeker.Control
{
    /// <summary>
    /// One batch of a search's result, with the counts of the query's matches per filter. A
    /// search that failed has no hits and an ErrorMessage.
    /// </summary>
    public class SearchResponse
    {
        private string query;
        private string message = string.Empty;
        private string errorMessage = string.Empty;
        private int nHits;
        /// <summary>
        /// Batch 1 with 10 hits per batch holds for a response that never reached the server; a
        /// completed search overwrites both with the server's values.
        /// </summary>
        private int batchNumber = 1;
        private int nHitsPerBatch = 10;
        private int responseID;
        private List<Bet> bestBets = new List<Bet>();
        private List<Hit> hits = new List<Hit>();
        private List<SpellingSuggestion> spellingSuggestions = new List<SpellingSuggestion>();
        private SearchFilterCollection<FileFormat> fileFormats = new SearchFilterCollection<FileFormat>();
        private SearchFilterCollection<Language> languages = new SearchFilterCollection<Language>();
        private SearchFilterCollection<Age> ages = new SearchFilterCollection<Age>();
        /// <summary>
        /// Category counts grouped by their category group, each group holding its own categories
        /// with their counts.
        /// </summary>
        private SearchFilterCollection<CategoryGroup> groups = new SearchFilterCollection<CategoryGroup>();

        public SearchResponse(string query)
        {
            // A null query becomes empty, so Query is never null.
            this.query = query ?? string.Empty;
        }

        public string Query { get { return query; } }

        /// <summary>The server's summary of the search, as HTML.</summary>
        public string Message { get { return message; } set { message = value ?? string.Empty; } }

        public string ErrorMessage { get { return errorMessage; } set { errorMessage = value ?? string.Empty; } }

        /// <summary>All matches of the query, not only this batch's.</summary>
        public int NHits { get { return nHits; } set { nHits = value; } }

        public int BatchNumber { get { return batchNumber; } set { batchNumber = value; } }

        public int NHitsPerBatch { get { return nHitsPerBatch; } set { nHitsPerBatch = value; } }

        public int ResponseID { get { return responseID; } set { responseID = value; } }

        public List<Bet> BestBets { get { return bestBets; } }

        public List<Hit> Hits { get { return hits; } }

        public List<SpellingSuggestion> SpellingSuggestions { get { return spellingSuggestions; } }

        public SearchFilterCollection<FileFormat> FileFormats { get { return fileFormats; } }

        public SearchFilterCollection<Language> Languages { get { return languages; } }

        public SearchFilterCollection<Age> Ages { get { return ages; } }

        public SearchFilterCollection<CategoryGroup> Groups { get { return groups; } }
    }
}
