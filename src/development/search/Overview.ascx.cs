/*
 * User control that builds the filter sidebar of a search page: a link back to the unfiltered
 * search plus one group of filter links per visible filter group. UpdateView first settles the
 * link label and the list of groups, falling back to the module settings, then CreateFilterGroups
 * turns each comma-separated token into a FilterGroupDTO filled from the current search response,
 * and the list is bound to a repeater. Groups whose response data is empty or cannot be found are
 * left out.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using development.search.DTO;
using SiteSeeker.Model;
using SiteSeeker.Util;
using SiteSeeker.Compatibility;
using SiteSeeker.Control;

namespace development.search
{
    public class Overview : EssUserControlBase
    {
        /// <summary>
        /// Tokens accepted in VisibleFilterGroups; CategoryGroup is a prefix followed by one group
        /// name, as in CATEGORYGROUP:Departments, while CategoryGroups stands for every group in
        /// the response.
        /// </summary>
        public const string Languages = "LANGUAGES";
        public const string FileFormats = "FILEFORMATS";
        public const string Ages = "AGES";
        public const string CategoryGroup = "CATEGORYGROUP:";
        public const string CategoryGroups = "CATEGORYGROUPS";

        private string visibleFilterGroups = String.Empty;
        private bool showRemoveFilter = true;

        // Control variables
        protected Panel SearchAllPanel;
        public string RemoveFilterLabel = String.Empty;
        protected Label RemoveFilter;
        protected HyperLink RemoveFilterLink;
        protected Repeater FilterGroupsRepeater;

        /// <summary>
        /// Which filter groups, if any, should be displayed, separated by commas.
        /// If empty, the groups enabled in the module settings are displayed.
        /// </summary>
        public string VisibleFilterGroups
        {
            get { return this.visibleFilterGroups; }
            set { this.visibleFilterGroups = value; }
        }

        ///<summary>Determine if the remove filters link should be displayed</summary>
        public bool ShowRemoveFilter
        {
            get { return showRemoveFilter; }
            set { showRemoveFilter = value; }
        }

        /// <summary>The search without any filter.</summary>
        protected string RemoveFilterUrl
        {
            get
            {
                // Takes the current search address and drops the category, quick-search category,
                // file format, age, language and batch-number parameters, while the q parameter is
                // left in place.
                UrlBuilder url = this.Connector.CurrentUrl;
                url.RemovePrefixParam(ParameterNames.Categories);
                url.RemoveParam(ParameterNames.QuickSearchCategory);
                url.RemovePrefixParam(ParameterNames.FileFormat);
                url.RemovePrefixParam(ParameterNames.Age);
                url.RemovePrefixParam(ParameterNames.Language);
                url.RemovePrefixParam(ParameterNames.BatchNumber);
                return url.ToString();
            }
        }

        /// <summary>
        /// Populate the page elements with data
        /// </summary>
        protected override void UpdateView()
        {
            // Label fallback: the module's index name first, then the search context's, each tried
            // only while the label is still empty.
            if (this.RemoveFilterLabel == String.Empty)
                this.RemoveFilterLabel = this.Connector.ModuleContext.IndexName;
            if (this.RemoveFilterLabel == String.Empty)
                this.RemoveFilterLabel = this.Connector.SearchContext.IndexName;

            // With no filter active the remove-filter label is marked current; the leading space
            // keeps the added class apart from any existing one.
            if (!this.Connector.SearchRequest.FiltersEnabled)
                this.RemoveFilter.CssClass += " ess-cat-current";

            // Built from the module flags only when no list was given; with languages and ages
            // enabled this gives LANGUAGES,AGES once the trailing comma is trimmed.
            if (this.visibleFilterGroups == String.Empty)
            {
                if (this.Connector.ModuleContext.ShowLanguageOverview)
                    this.visibleFilterGroups += Languages + ",";
                if (this.Connector.ModuleContext.ShowFileFormatOverview)
                    this.visibleFilterGroups += FileFormats + ",";
                if (this.Connector.ModuleContext.ShowAgeOverview)
                    this.visibleFilterGroups += Ages + ",";
                if (this.Connector.ModuleContext.ShowCategoryOverview)
                    this.visibleFilterGroups += CategoryGroups + ",";
                this.visibleFilterGroups = this.visibleFilterGroups.TrimEnd(',');
            }

            FilterGroupsRepeater.DataSource = CreateFilterGroups();
            DataBind();
        }

        private List<FilterGroupDTO> CreateFilterGroups()
        {
            var filterGroups = new List<FilterGroupDTO>();
            // Tokens are matched exactly and case-sensitively, so "LANGUAGES, AGES" with a space
            // leaves the second token unmatched; an empty list splits into one empty token that
            // matches nothing, giving no groups.
            string[] groups = this.visibleFilterGroups.Split(',');

            foreach (string group in groups)
                if (group == Languages)
                    CreateLanguageGroup(filterGroups);
                else if (group == FileFormats)
                    CreateFileFormatGroup(filterGroups);
                else if (group == Ages)
                    CreateAgeGroup(filterGroups);
                else if (group == CategoryGroups)
                    CreateCategoryGroup(filterGroups);
                else if (group.StartsWith(CategoryGroup))
                    CreateCategoryGroup(filterGroups, group.Substring(CategoryGroup.Length));

            return filterGroups;
        }

        private void CreateFileFormatGroup(List<FilterGroupDTO> filterGroups)
        {
            // A response without file formats adds no group, so no empty heading renders; the
            // language and age builders follow the same rule.
            if (this.Connector.SearchResponse.FileFormats.Count == 0)
                return;

            // The current request's file format is passed as the selection, and the last argument
            // is a key path in the same style as the Translate keys, while the language group
            // passes String.Empty there.
            FilterGroupDTO fileFormatGroup = new FilterGroupDTO(
                this.Translate("/siteseeker/search/doctype"),
                this.Connector,
                ParameterNames.FileFormat,
                this.Connector.SearchRequest.FileFormat,
                "/siteseeker/overview/fileformats/");
            
            fileFormatGroup.AddFilters<FileFormat>(this.Connector.SearchResponse.FileFormats);
            filterGroups.Add(fileFormatGroup);
        }

        private void CreateLanguageGroup(List<FilterGroupDTO> filterGroups)
        {
            if (this.Connector.SearchResponse.Languages.Count == 0)
                return;

            FilterGroupDTO languageGroup = new FilterGroupDTO(
                this.Translate("/siteseeker/search/language"),
                this.Connector,
                ParameterNames.Language,
                this.Connector.SearchRequest.Language,
                String.Empty);

            languageGroup.AddFilters<Language>(this.Connector.SearchResponse.Languages);
            filterGroups.Add(languageGroup);
        }

        private void CreateAgeGroup(List<FilterGroupDTO> filterGroups)
        {
            if (this.Connector.SearchResponse.Ages.Count == 0)
                return;

            FilterGroupDTO ageGroup = new FilterGroupDTO(
                this.Translate("/siteseeker/search/age"),
                this.Connector,
                ParameterNames.Age,
                this.Connector.SearchRequest.Age,
                "/siteseeker/overview/ages/");
            
            ageGroup.AddFilters<Age>(this.Connector.SearchResponse.Ages);
            filterGroups.Add(ageGroup);
        }

        private void CreateCategoryGroup(List<FilterGroupDTO> filterGroups)
        {
            // Listing CATEGORYGROUPS together with CATEGORYGROUP:X adds group X twice, once for
            // each token.
            foreach (CategoryGroup categoryGroup in this.Connector.SearchResponse.Groups)
                CreateCategoryGroup(filterGroups, categoryGroup.Name);
        }

        private void CreateCategoryGroup(List<FilterGroupDTO> filterGroups, string name)
        {
            // When the lookup by name yields null the group is skipped, so a CATEGORYGROUP: token
            // naming a group absent from the response shows nothing.
            CategoryGroup categoryGroup = this.Connector.SearchResponse.Groups[name];
            if (categoryGroup == null)
                return;

            // Every category group receives the full list of selected categories from the request,
            // not only those belonging to it.
            FilterGroupDTO categoryFilterGroup = new FilterGroupDTO(
                categoryGroup.Name,
                this.Connector,
                ParameterNames.Categories,
                this.Connector.SearchRequest.Categories.ToArray(),
                String.Empty);

            categoryFilterGroup.AddFilters<Category>(categoryGroup.Categories);
            filterGroups.Add(categoryFilterGroup);
        }
    }
}
