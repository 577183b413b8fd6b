namespace SiteSeeker.Model
{
    /// <summary>
    /// A collection of information about a query refinement.
    /// </summary>
    public class QueryRefinement
    {
        /// <summary>
        /// Both values are stored as given and stay settable. Nothing here checks that NewTerms
        /// matches Query.
        /// </summary>
        private string query;
        private string newTerms;

        /// <summary>
        /// Constructor takes two arguments.
        /// </summary>
        /// <param name="query">The refined query.</param>
        /// <param name="newTerms">A highlighted query of the new terms of the refined query.</param>
        public QueryRefinement(string query, string newTerms)
        {
            this.query = query;
            this.newTerms = newTerms;
        }

        /// <summary>
        /// String with the refined (corrected) query to be issued again.
        /// </summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        /// <summary>
        /// String with the a (highlighted) query of new terms of the refined query.
        /// </summary>
        public string NewTerms
        {
            get { return newTerms; }
            set { newTerms = value; }
        }
    }
}
