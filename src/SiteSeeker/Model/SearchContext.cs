/*
 * Holds the state of one search context: a date range descriptor, a timestamp, an index name and
 * five filter collections for categories, category groups, languages, ages and file formats. The
 * collections are created with the object and exposed only through getters, so callers fill the
 * existing instances and never get null; the other values are plain read-write properties.
 */
using System;
using SiteSeeker.Util;

namespace SiteSeeker.Model
{
    public class SearchContext
    {
        DateTimeInfo dateTimeInfo;
        DateTime timestamp;
        SearchFilterCollection<Category> categories = new SearchFilterCollection<Category>();
        SearchFilterCollection<CategoryGroup> groups = new SearchFilterCollection<CategoryGroup>();
        SearchFilterCollection<Language> languages = new SearchFilterCollection<Language>();
        SearchFilterCollection<Age> ages = new SearchFilterCollection<Age>();
        FileFormatCollection fileFormats = new FileFormatCollection();
        /// <summary>
        /// Starts as String.Empty rather than null, so callers can compare it with String.Empty
        /// directly, as a label fallback does.
        /// </summary>
        string indexName = String.Empty;

        public SearchContext()
        {
        }

        public DateTimeInfo DateTimeInfo
        {
            get { return dateTimeInfo; }
            set { dateTimeInfo = value; }
        }

        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public SearchFilterCollection<CategoryGroup> Groups
        {
            get { return groups; }
        }

        public SearchFilterCollection<Category> Categories
        {
            get { return categories; }
        }

        public SearchFilterCollection<Age> Ages
        {
            get { return ages; }
        }

        public SearchFilterCollection<Language> Languages
        {
            get { return languages; }
        }

        public FileFormatCollection FileFormats
        {
            get { return fileFormats; }
        }

        public string IndexName
        {
            get { return indexName; }
            set { indexName = value; }
        }
    }
}
