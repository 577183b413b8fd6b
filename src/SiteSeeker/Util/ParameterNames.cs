namespace SiteSeeker.Util
{
    /// <summary>
    /// Query-string keys used when building and reading search URLs. Renaming a value changes every
    /// URL that uses it, and old links carrying the former key are no longer recognised.
    /// </summary>
    public class ParameterNames
    {
        /// <summary>
        /// Default quick search query, not used by enterprise search
        /// </summary>
        public const string QuickSearchQuery = "quicksearchquery";
        /// <summary>
        /// Category used by quick search, not used by enterprise search
        /// </summary>
        public const string QuickSearchCategory = "category";
        /// <summary>
        /// The user query parameter in query string
        /// </summary>
        public const string Query = "q";
        /// <summary>
        /// Extended query, tokens connected with AND-operator
        /// </summary>
        public const string QueryExtension = "qe";
        /// <summary>
        /// Parameters (optional), analyzers/handlers parameters
        /// </summary>
        public const string Params = "ps";
        /// <summary>
        /// Whether or not an spell suggestion is on page
        /// </summary>
        public const string IsSpellSuggestion = "ss";
        public const string UserToken = "ut";
        /// <summary>
        /// HitCounter reads "uaid", "resid", "url", "hitnr" and "bbnr" as literal strings rather
        /// than through these constants. Renaming any of these keys must also be done there.
        /// </summary>
        public const string SessionID = "uaid";
        public const string ResponseID = "resid";
        public const string SortOrder = "so";
        public const string UseStemming = "st";
        public const string NHitsPerBatch = "nh";
        /// <summary>
        /// Interface language parameter
        /// </summary>
        public const string InterfaceLanguage = "ilang";
        /// <summary>
        /// Language
        /// </summary>
        public const string Language = "l";
        /// <summary>
        /// File format
        /// </summary>
        public const string FileFormat = "ff";
        /// <summary>
        /// Categories
        /// </summary>
        public const string Categories = "cs";
        public const string UniqueCategory = "uc";
        public const string BatchNumber = "bn";
        public const string DateTimeFrom = "df";
        public const string DateTimeTo = "dt";
        public const string Age = "a";
        public const string RedirectUrl = "ru";
        public const string HitNumber = "hitnr";
        public const string Url = "url";
        public const string BetNumber = "bbnr";
    }
}
