using System.Collections.Generic;

namespace SiteSeeker.Model
{
    /// <summary>
    /// Encapsulates a BET to initially be used when doing a search.
    /// </summary>
    public class Bet
    {
        protected int betNumber;
        protected string description;
        protected string title;
        protected string url;
        protected Language language;
        protected List<string> keywords;
        /// <summary>
        /// Nothing in this class checks its arguments, so null url, title, description or language
        /// are kept as given.
        /// </summary>
        protected bool isExternal;

        /// <summary>
        /// Constructor requires all data to create a Bet instance.
        /// </summary>
        public Bet(int betNumber, string url, string title, string description, Language language, List<string> keywords, bool isExternal)
        {
            this.betNumber = betNumber;
            this.url = url;
            this.title = title;
            this.description = description;
            this.language = language;
            // The list is stored, not copied. Keywords returns that same list, so changes made by
            // either side show in both.
            this.keywords = keywords;
            this.isExternal = isExternal;
        }

        /// <summary>
        /// The id of the BET.
        /// </summary>
        public int BetNumber
        { get { return betNumber; } }

        /// <summary>
        /// Human readable description of the BET.
        /// </summary>
        public string Description
        { get { return description; } }

        /// <summary>
        /// Human readable title of the BET.
        /// </summary>
        public string Title
        { get { return title; } }

        /// <summary>
        /// URL of the matching web page or document.
        /// </summary>
        public string Url
        { get { return url; } }

        /// <summary>
        /// A collection of keywords.
        /// </summary>
        public List<string> Keywords
        { get { return keywords; } }

        /// <summary>
        /// The language of the hit (BET)
        /// </summary>
        public Language Language
        {
            get { return language; }
        }

        /// <summary>
        /// An external link to the result base.
        /// </summary>
        public bool IsExternal
        { get { return isExternal; } }
    }
}
