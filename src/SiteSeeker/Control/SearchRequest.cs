using System;
using System.Collections.Specialized;
using SiteSeeker.Model;
using SiteSeeker.Util;

namespace SiteSeeker.Control
{
    /// <summary>
    /// What to search for, read from the URL parameters behind the connector's prefix. Filters
    /// are resolved by id against the search context; an id the context lacks gives the "any"
    /// filter (Empty), a category it lacks is skipped.
    /// </summary>
    public class SearchRequest
    {
        private string query;
        private string queryExtension;
        private int nHitsPerBatch;
        private int batchNumber;
        private SearchFilterCollection<Category> categories = new SearchFilterCollection<Category>();
        private FileFormat fileFormat;
        private Age age;
        private Language language;
        private SortOrder sortOrder;
        private bool useStemming;
        private string userTokens = string.Empty;

        public SearchRequest(NameValueCollection parameters, string prefix, SearchContext context)
        {
            // A site's quick-search box sends its query and category under names of its own.
            query = parameters[prefix + ParameterNames.Query];
            if (String.IsNullOrEmpty(query))
                query = parameters[ParameterNames.QuickSearchQuery];
            query = query ?? string.Empty;
            queryExtension = parameters[prefix + ParameterNames.QueryExtension] ?? string.Empty;

            string ids = parameters[prefix + ParameterNames.Categories] + "," + parameters[ParameterNames.QuickSearchCategory];
            foreach (string id in ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Category c = context.Categories[ParameterConv.GetInt(id, Category.Empty.ID)];
                if (c != null && !categories.Contains(c))
                    categories.Add(c);
            }

            fileFormat = context.FileFormats[ParameterConv.GetInt(parameters[prefix + ParameterNames.FileFormat], FileFormat.Empty.ID)] ?? FileFormat.Empty;
            age = context.Ages[ParameterConv.GetInt(parameters[prefix + ParameterNames.Age], Age.Empty.ID)] ?? Age.Empty;
            language = context.Languages[ParameterConv.GetInt(parameters[prefix + ParameterNames.Language], Language.Empty.ID)] ?? Language.Empty;

            sortOrder = (SortOrder)ParameterConv.GetInt(parameters[prefix + ParameterNames.SortOrder]);
            if (!Enum.IsDefined(typeof(SortOrder), sortOrder))
                sortOrder = SortOrder.Relevance;
            useStemming = ParameterConv.GetBool(parameters[prefix + ParameterNames.UseStemming], true);
            nHitsPerBatch = Math.Max(1, ParameterConv.GetInt(parameters[prefix + ParameterNames.NHitsPerBatch], 10));
            batchNumber = Math.Max(1, ParameterConv.GetInt(parameters[prefix + ParameterNames.BatchNumber], 1));
        }

        public string Query { get { return query; } set { query = value ?? string.Empty; } }

        public string QueryExtension { get { return queryExtension; } set { queryExtension = value ?? string.Empty; } }

        public int NHitsPerBatch { get { return nHitsPerBatch; } set { nHitsPerBatch = value; } }

        /// <summary>The batch (result page) asked for, from 1.</summary>
        public int BatchNumber { get { return batchNumber; } }

        public SearchFilterCollection<Category> Categories { get { return categories; } }

        public FileFormat FileFormat { get { return fileFormat; } }

        public Age Age { get { return age; } }

        public Language Language { get { return language; } }

        public SortOrder SortOrder { get { return sortOrder; } }

        public bool UseStemming { get { return useStemming; } }

        /// <summary>The user's roles, sent when permission checking is on.</summary>
        public string UserTokens { get { return userTokens; } set { userTokens = value ?? string.Empty; } }

        /// <summary>True when any filter narrows the search.</summary>
        public bool FiltersEnabled
        {
            get { return !categories.IsEmpty() || !fileFormat.IsAny || !age.IsAny || !language.IsAny; }
        }
    }
}
