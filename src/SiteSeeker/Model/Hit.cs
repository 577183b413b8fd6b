/*
 * Mutable model of one search hit, filled through property setters. Most string setters turn null
 * into an empty string, though SpecialText, MetaDescription and SourceLink start out null until
 * first set. Groups is derived from Categories on first read: each category's group is copied into
 * a new group object that collects this hit's categories of that group, and the result is cached.
 */
using System;
using System.Collections.Generic;

namespace SiteSeeker.Model
{
    /// <summary>
    /// Encapsulates a hit.
    /// </summary>
    public class Hit
    {
        private int fileSize;
        /// <summary>
        /// DocumentID, Title, Description and ContextLink start as empty strings and cannot become
        /// null through their setters.
        /// </summary>
        private string description = string.Empty;
        private string title = string.Empty;
        private string specialText;
        private SearchFilterCollection<Category> categories = new SearchFilterCollection<Category>();
        private SearchFilterCollection<CategoryGroup> groups;
        private FileFormat fileFormat;
        private int hitNumber;
        private string sourceLink;
        private string contextLink = string.Empty;
        private bool inFrame;
        private Language language;
        private string metaDescription;
        private string documentID = string.Empty;
        private int rank;
        private DateTime modificationDate;
        private SiteSeeker.Model.MetaAttributes metaAttributes = new MetaAttributes();
        private List<Hit> attachments;
        /// <summary>
        /// Kept apart from Attachments, so it can differ from Attachments.Count.
        /// </summary>
        private int attachmentsTotalCount;
        private Hit coverPage;

        public Hit CoverPage
        {
            get { return coverPage; }
            set
            { coverPage = value; }
        }

        public List<Hit> Attachments
        {
            get { return attachments; }
            set
            { attachments = value; }
        }

        public int AttachmentsTotalCount
        {
            get { return attachmentsTotalCount; }
            set
            {
                // Negative values are ignored and the previous count is kept; a new hit reports 0.
                if (value >= 0)
                    attachmentsTotalCount = value;
            }
        }

        public DateTime ModificationDate
        {
            get { return modificationDate; }
            set
            { modificationDate = value; }
        }

        public MetaAttributes MetaAttributes
        {
            get { return this.metaAttributes; }
            set { this.metaAttributes = value; }
        }

        /// <summary>
        /// A string that uniqely identifies a document in the crawl DB.
        /// </summary>
        public string DocumentID
        {
            get { return documentID; }
            set { documentID = value ?? string.Empty; }
        }

        /// <summary>
        /// Title of the document hit.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value ?? string.Empty; }
        }

        /// <summary>
        /// Human readable description of the document hit.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value ?? string.Empty; }
        }

        public string SpecialText
        {
            get { return specialText; }
            set { specialText = value ?? string.Empty; }
        }

        /// <summary>
        /// File format of the document hit e.g. html, pdf, doc, ...
        /// </summary>
        public FileFormat FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }

        /// <summary>
        /// Hit number for this instance in result set. Starting at 1 for the first hit.
        /// </summary>
        public int HitNumber
        {
            get { return hitNumber; }
            set { hitNumber = value; }
        }

        public Language Language
        {
            get { return language; }
            set { language = value; }
        }

        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        public int FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        public SearchFilterCollection<Category> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        public SearchFilterCollection<CategoryGroup> Groups
        {
            get
            {
                // The cached result is returned as is; replacing Categories after the first read
                // does not rebuild it, so categories should be set before Groups is read.
                if (groups != null)
                    return this.groups;

                groups = new SearchFilterCollection<CategoryGroup>();

                foreach (Category c in categories)
                {
                    // Contains compares by type and ID, so one group object is created per group
                    // ID. The copy gets the group's ID and name but a document count of 0, and
                    // categories are added through Categories rather than AddCategory, so its
                    // NDocs stays 0.
                    if (!groups.Contains(c.Group))
                        groups.Add(new CategoryGroup(c.Group.ID, c.Group.Name));

                    // The int indexer of SearchFilterCollection looks up by ID, not by position;
                    // with categories A and B in group 5 and C in group 7, Groups holds group 5
                    // with A and B and group 7 with C.
                    this.groups[c.Group.ID].Categories.Add(c);
                }

                return groups;
            }
        }

		public string ContextLink
		{
            get { return contextLink; }
            set { contextLink = value ?? string.Empty; }
		}

        public bool InFrame
        {
            get { return inFrame; }
            set { inFrame = value; }
        }

		/// <summary>
		/// meta description prefers &lt;meta name="description" content="..."&gt; to &lt;!-- published start --&gt;
		/// </summary>
        public string MetaDescription
        {
            get { return metaDescription; }
            set { metaDescription = value ?? string.Empty; }
        }

        public string SourceLink
        {
            get { return sourceLink; }
            set { sourceLink = value ?? string.Empty; }
        }
    }
}
