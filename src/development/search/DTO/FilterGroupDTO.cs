/*
 * Turns search filters into display objects for a filter list. A FilterGroupDTO is built with a
 * group name, the connector, the URL parameter its filters write and the filters already chosen.
 * AddFilters then converts each SearchFilter into a FilterDTO that carries a label, hit count,
 * click URL and selected flag. Templates read Filters or AllElementsExcept, plus each FilterDTO's
 * HTML-encoded forms.
 */
using System;
using System.Collections.Generic;
using SiteSeeker.Environment;
using SiteSeeker.Model;
using SiteSeeker.Control;
using SiteSeeker.Util;

namespace development.search.DTO
{
    /// <summary>
    /// Summary description for FilterGroupDTO.
    /// </summary>
    public class FilterGroupDTO : DTO
    {
        
        private string name;
        private List<FilterDTO> filters = new List<FilterDTO>();
        /// <summary>
        /// Filters already chosen in the request; a null array or null entries simply match nothing
        /// in AddFilters.
        /// </summary>
        private SearchFilter[] selectedFilters;
        private string parameterName;
        /// <summary>
        /// Prefix joined with a filter's Key to form a translation key; an empty string turns
        /// translation off.
        /// </summary>
        private string translationPath;

        public FilterGroupDTO(string name, Connector c, string parameterName, SearchFilter[] selectedFilters, string translationPath)
        {
            this.name = name;
            this.parameterName = parameterName;
            this.Connector = c;
            this.selectedFilters = selectedFilters;
            this.translationPath = translationPath;
        }

        /// <summary>
        /// Wraps a single selected filter in a one-element array; a null filter gives an array
        /// holding null, which AddFilters skips.
        /// </summary>
        public FilterGroupDTO(string name, Connector c, string parameterName, SearchFilter selectedFilter, string translationPath) : this(name,c,parameterName, new SearchFilter[] {selectedFilter}, translationPath)
        {
        }

        public string Name
        {
            get { return name; }
        }

        public string NameHtml
        {
            get
            {
                return UrlBuilder.HtmlEncode(Name);
            }
        }

        public List<FilterDTO> Filters
        {
            get { return filters; }
        }

        /// <summary>
        /// Returns a new list in the original order, so callers can change it without touching
        /// Filters; with no ids every filter is kept, e.g. IDs 3, 5, 7 with ids {5} give 3 and 7.
        /// </summary>
        public List<FilterDTO> AllElementsExcept(params int[] ids)
        {
            List<FilterDTO> es = new List<FilterDTO>(filters.Count);
            foreach(FilterDTO ed in filters)
            {
                if (!ArrayContainsID(ids, ed.ID)) es.Add(ed);
            }
            return es;
        }

        private bool ArrayContainsID(int[] array, int id)
        {
            foreach(int i in array)
            {
                if (id == i) return true;
            }
            return false;
        }

        public void AddFilters<T>(List<T> filters) where T : SearchFilter
        {
            foreach(SearchFilter ed in filters)
            {
                // Each filter's URL starts from the connector's current URL, with the group's
                // parameter then set to this filter's ID.
                UrlBuilder url = Connector.CurrentUrl;
                // Category filters drop any existing category parameter before the group parameter
                // is set.
                if(ed is SiteSeeker.Model.Category)
                    url.RemoveParam("category");
                url.SetPrefixParam(this.parameterName, ed.ID.ToString());
                // Selected when the ID equals that of any non-null selected filter.
                bool selected = false;
                if(this.selectedFilters != null)
                {
                    foreach(SearchFilter f in this.selectedFilters) 
                        if(f != null && ed.ID == f.ID) selected = true;
                }
                string name = StringUtil.Capitalize(ed.Name);
                // With both a path and a key, the translated text replaces the capitalized name.
                if(this.translationPath != String.Empty && ed.Key != String.Empty)
                    name = SiteSeeker.Compatibility.Lang.Translate(this.translationPath+ed.Key);
                this.filters.Add(new FilterDTO(name, ed.ID, ed.NDocs, url.BuildUrl(), selected));
            }
        }
    }

    /// <summary>
    /// Summary description for FilterDTO.
    /// </summary>
    public class FilterDTO : DTO
    {
        private string name;
        private int id, nHits;
        private string clickUrl;
        private bool isSelected;

        #region DataSource

        public FilterDTO(string name, int id, int nHits, string url, bool isSelected)
        {
            this.name = name; this.id = id; this.nHits = nHits; this.clickUrl = url; this.isSelected = isSelected;
        }


        public string Name { get { return name; } set { name = value; } }

        public string NameHtml
        {
            get
            {
                return UrlBuilder.HtmlEncode(this.Name);
            }
        }

        public string NameCss
        {
            get
            {
                return CreateKey(Name);
            }
        }

        public int ID { get { return id; } set { id = value; } }

        public bool IsSelected
        {
            get { return isSelected; }
        }

        public int NHits
        {
            get { return nHits; }
        }

        public string ClickUrl
        {
            get { return clickUrl; }
            set { clickUrl = value; }
        }

        public string ClickUrlHtml
        {
            get
            {
                return UrlBuilder.HtmlEncode(clickUrl);
            }
        }

        /// <summary>
        /// Marks the current filter in the rendered list; unselected filters get an empty string.
        /// </summary>
        public string SelectedCss
        {
            get
            {
                return isSelected ? "ess-cat-current" : string.Empty;
            }
        }


        #endregion
    }
}
