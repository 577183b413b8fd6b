/*
 * Search form user control that shows the query box and the category, file format, age, language
 * and stemming filters, and writes the user's choices back into a search URL. UpdateView registers
 * client scripts and sets translated texts. It then fills the controls from the Connector's
 * current request, response and context in SetSearchProperties and data binds the control, which
 * runs the DataBound handlers that preselect the active filters. UpdateUrl reads the control state
 * back into query parameters, and SearchButton_Click only records the post in WasSubmitted.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SiteSeeker.Control;
using SiteSeeker.Model;
using SiteSeeker.Util;

using SiteSeeker.Compatibility;
using SiteSeeker.Environment;

namespace development.search
{
    public class Form : EssUserControlBase
    {
        protected System.Web.UI.WebControls.Label SearchLabel;

        protected System.Web.UI.WebControls.TextBox SearchQuery;
        protected System.Web.UI.WebControls.HyperLink HelpLink;
        protected System.Web.UI.WebControls.Button SearchButton;

        protected System.Web.UI.WebControls.Panel CategoryPanel;
        protected System.Web.UI.WebControls.RadioButton CategoryAny;
        protected System.Web.UI.WebControls.RadioButton CategoryLimit;
        protected System.Web.UI.WebControls.Repeater GroupsRepeater;

        protected System.Web.UI.WebControls.Panel FileFormatPanel;
        protected System.Web.UI.WebControls.RadioButtonList FileFormats;

        protected System.Web.UI.WebControls.Panel AgePanel;
        protected System.Web.UI.WebControls.RadioButtonList Ages;

        protected System.Web.UI.WebControls.Panel LanguagePanel;
        protected System.Web.UI.WebControls.RadioButton LanguageAny;
        protected System.Web.UI.WebControls.RadioButton LanguageLimit;
        protected System.Web.UI.WebControls.DropDownList LanguageSel;

        protected System.Web.UI.WebControls.Panel StemmingPanel;
        protected System.Web.UI.WebControls.RadioButton StemmingOn;
        protected System.Web.UI.WebControls.RadioButton StemmingOff;

        protected string HelpLinkUrl
        {
            get { return Connector.ModuleContext.HelpPageLink; }
        }

        protected bool ShowHelpLink
        {

            get { return Connector.ModuleContext.ShowHelpPage; }
        }

        /// <summary>
        /// Starts false; SearchButton_Click is the only code here that sets it.
        /// </summary>
        public bool WasSubmitted = false;

        /// <summary>
        /// When true, UpdateUrl drops the existing category, file format, age and language
        /// parameters before writing the form's own; when false, they stay and selected categories
        /// are appended to them.
        /// </summary>
        private bool resetFiltersOnSubmit = true;
        public bool ResetFiltersOnSubmit
        {
            get { return resetFiltersOnSubmit; }
            set { resetFiltersOnSubmit = value; }
        }

        private bool includeJQuery = true;
        public bool IncludeJQuery
        {
            get { return includeJQuery; }
            set { includeJQuery = value; }
        }

        protected override void UpdateView()
        {
            if (IncludeJQuery)
                this.Page.ClientScript.RegisterClientScriptInclude("jQuery", this.ResolveUrl("Scripts/jquery.js"));
            
            this.Page.ClientScript.RegisterClientScriptInclude("SiteSeeker", this.ResolveUrl("Scripts/siteseeker.js"));

            UrlBuilder hitCounterUrl = Connector.GetHitCounterUrl();
            hitCounterUrl.SetParam("enable", "1");
            // The hit counter URL with enable=1 is handed to essActivateClickTracking in a startup
            // script; registration keys are per control type, so several instances register each
            // script only once.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "ActivateClickTracking", "essActivateClickTracking('" + hitCounterUrl.ToString() + "');\n", true);

            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "FocusToInput",
                String.Format("try {{ var q = document.getElementById('{0}'); if (q) q.focus(); }} catch (e) {{ }}\n",
                SearchQuery.ClientID), true);

            // essHandleKP makes Enter (key code 13) in the query box click SearchButton and
            // returns false to stop the browser's default submit; it is attached through the
            // onkeydown attribute below.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "HandleKP", "function essHandleKP(e)" +
                "{" +
                    "if(window.event && window.event.keyCode == 13 || e && e.keyCode == 13)" +
                    "{" +
                        "document.getElementById('" + SearchButton.ClientID + "').click();" +
                        "return false;" +
                    "}" +
                    "return true;" +
                "}\n", true);

            SearchQuery.Attributes.Add("onkeydown", "return essHandleKP(event)");
            SearchQuery.Attributes.Add("autocomplete", "off");

            HelpLink.ToolTip = Translate("/siteseeker/search/helplinktitle");
            SearchButton.ToolTip = Translate("/siteseeker/search/searchbuttontitle");

            CategoryAny.Text = Translate("/siteseeker/search/categoryany");
            CategoryLimit.Text = Translate("/siteseeker/search/categorylimit");

            LanguageAny.Text = Translate("/siteseeker/search/languageany");
            LanguageLimit.Text = Translate("/siteseeker/search/languagelimit");

            StemmingOn.Text = Translate("/siteseeker/search/stemmingon");
            StemmingOff.Text = Translate("/siteseeker/search/stemmingoff");

            // Clicking the language list checks the LanguageLimit radio, so that UpdateUrl writes
            // the chosen language.
            LanguageSel.Attributes.Add("onclick", "document.getElementById('" + LanguageLimit.ClientID + "').checked = true");

            // SetSearchProperties must run before DataBind: it assigns the DataSources for
            // FileFormats and Ages that this DataBind binds, and their DataBound handlers then
            // preselect items.
            SetSearchProperties();

            this.DataBind();
        }

        public void UpdateUrl(UrlBuilder url)
        {
            // Parameters with the bn prefix are always removed, whatever ResetFiltersOnSubmit
            // says.
            url.RemovePrefixParam("bn");

            if (ResetFiltersOnSubmit)
            {
                url.RemovePrefixParam("cs");
                url.RemoveParam("category");
                url.RemovePrefixParam("ff");
                url.RemovePrefixParam("a");
                url.RemovePrefixParam("l");
            }

            url.SetParam("q", SearchQuery.Text);

            // Stemming is written as "True" unless StemmingOff is checked, so with neither radio
            // checked st becomes True.
            url.SetPrefixParam("st", (!StemmingOff.Checked).ToString());

            if (LanguagePanel.Visible && !LanguageAny.Checked && LanguageSel.SelectedValue != string.Empty)
                url.SetPrefixParam("l", LanguageSel.SelectedValue);

            if (FileFormatPanel.Visible)
            {
                // SelectedValue is an empty string when no item is selected, and that empty value
                // is still written.
                url.SetPrefixParam("ff", FileFormats.SelectedValue);
            }
            
            // Each checked category box adds one cs value, so ticking two boxes yields two cs
            // entries; with CategoryAny checked, none are added.
            if (CategoryPanel.Visible && CategoryLimit.Checked)
            {
                for (int i = 0; i < GroupsRepeater.Items.Count; i++)
                {
                    RepeaterItem item = GroupsRepeater.Items[i];

                    CheckBoxList cbl = item.FindControl("CategoriesCheckBoxList") as CheckBoxList;

                    if (cbl == null)
                        continue;

                    for (int j = 0; j < cbl.Items.Count; j++)
                    {
                        if (cbl.Items[j].Selected)
                        {
                            url.AddPrefixParam("cs", cbl.Items[j].Value);
                        }
                    }
                }
            }

            if (AgePanel.Visible)
            {
                url.SetPrefixParam("a", Ages.SelectedValue);
            }  
        }

        protected void GroupsRepeater_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            RepeaterItem item = e.Item;
            
            if (item.ItemType != ListItemType.Item && item.ItemType != ListItemType.AlternatingItem)
                return;

            // The direct cast assumes every item template contains a CategoriesCheckBoxList; a
            // missing one throws here, unlike the null check in UpdateUrl.
            CheckBoxList cbl = (CheckBoxList)item.FindControl("CategoriesCheckBoxList");

            DTO.FilterGroupDTO group = (DTO.FilterGroupDTO)item.DataItem;

            // The entry whose ID equals Category.Empty.ID, the category any id 126, is left out of
            // the check boxes.
            cbl.DataSource = group.AllElementsExcept(Category.Empty.ID);
            cbl.DataBind();
        }

        protected void CategoriesCheckBoxList_OnDataBound(object sender, EventArgs e)
        {

            CheckBoxList cbl = sender as CheckBoxList;

            if (cbl == null)
                return;

            // Clicking a box on checks CategoryLimit, and boxes whose value matches an ID in the
            // current request's categories start selected.
            for (int i = 0; i < cbl.Items.Count; i++)
			{
				ListItem item = cbl.Items[i];

				item.Attributes.Add("onclick", "if (this.checked) document.getElementById('" + CategoryLimit.ClientID + "').checked = true");
				
				if (Connector.SearchRequest.Categories.ContainsID(ParameterConv.GetInt(item.Value)))
				{
					item.Selected = true;
				}
			}
        }


        protected void FileFormats_OnDataBound(object sender, EventArgs e)
        {
            RadioButtonList rbl = sender as RadioButtonList;

            if (rbl == null)
                return;

            for (int i = 0; i < rbl.Items.Count; i++)
            {   
                ListItem item = rbl.Items[i];
                // The bound text is replaced by its translation under
                // /siteseeker/form/fileformats/, so the bound text must be the translation key.
                // The item whose ID matches FileFormat.Empty.ID, which is 0, gets the
                // ess-filter-default CSS class.
                item.Text = Translate("/siteseeker/form/fileformats/" + item.Text);

                if (Connector.SearchRequest.FileFormat.ID == ParameterConv.GetInt(item.Value))
                {
                    item.Selected = true;               
                }
                
                if (ParameterConv.GetInt(item.Value) == FileFormat.Empty.ID)
                    item.Attributes["class"] = "ess-filter-default";
            }
        }

        protected void Ages_OnDataBound(object sender, EventArgs e)
        {

            RadioButtonList rbl = sender as RadioButtonList;

            if (rbl == null)
                return;

            for (int i = 0; i < rbl.Items.Count; i++)
            {
                ListItem item = rbl.Items[i];
                // Ages follow the same pattern as file formats: translated text, selection of the
                // request's age, and the default class on the Age.Empty.ID item.
                item.Text = Translate("/siteseeker/form/ages/" + item.Text);

				if (Connector.SearchRequest.Age.ID == ParameterConv.GetInt(item.Value))
				{
					item.Selected = true;
				}

				if (ParameterConv.GetInt(item.Value) == Age.Empty.ID)
					item.Attributes["class"] = "ess-filter-default";
            }
        }

        protected void SearchButton_Click(object sender, EventArgs e)
        {
            WasSubmitted = true;
        }

        protected void HelpLink_Click(object sender, EventArgs e)
        {
            // Redirects only when the help page is enabled; the lang parameter carries the current
            // language, and Redirect with true ends the current response.
            if (Connector.ModuleContext.ShowHelpPage)
            {
                UrlBuilder helpUrl = new UrlBuilder(Connector.ModuleContext.HelpPageLink);
                helpUrl.SetParam("lang", Connector.ModuleContext.CurrentLanguage);

                Response.Redirect(helpUrl.BuildUrl(), true);
            }
        }

        private void SetSearchProperties()
        {
            // The query box is refilled from the last response's query, not from the posted text.
            SearchQuery.Text = Connector.SearchResponse.Query;

            if (!Connector.SearchContext.Languages.IsEmpty())
            {
                LanguageSel.DataSource = Connector.SearchContext.Languages;
                LanguageSel.DataBind();
                // This compares references, so only the shared Language.Empty instance skips
                // selection. Setting a value that is missing from the list throws
                // ArgumentOutOfRangeException, which is caught; LanguageLimit is checked after the
                // assignment, so it stays unchanged in that case.
                if (Connector.SearchRequest.Language != Language.Empty)
                {
                    try
                    {
                        LanguageSel.SelectedValue = Connector.SearchRequest.Language.ID.ToString();
                        LanguageLimit.Checked = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Swallow. Language is not active
                    }
                }
            }

            FileFormats.DataSource = Connector.SearchContext.FileFormats;

            // set filter for categories
            if (!Connector.SearchRequest.Categories.IsEmpty())
            {
                // CategoryLimit is selected when the request has a real category; otherwise both
                // radios keep their current state.
                CategoryAny.Checked = false;
                CategoryLimit.Checked = true;
            }

            List<DTO.FilterGroupDTO> groups = new List<DTO.FilterGroupDTO>();

            foreach (CategoryGroup group in Connector.SearchContext.Groups)
            {
                // Each group becomes a DTO.FilterGroupDTO named after the group, given the cs
                // parameter name used by UpdateUrl and the request's selected categories, and is
                // then filled with the group's categories.
                DTO.FilterGroupDTO fg = new DTO.FilterGroupDTO(group.Name, Connector, "cs", Connector.SearchRequest.Categories.ToArray(), string.Empty);
                fg.AddFilters<Category>(group.Categories);
                groups.Add(fg);
            }

            GroupsRepeater.DataSource = groups;

            // Binding the repeater here raises ItemDataBound for each group row, while FileFormats
            // and Ages only get their DataSources here and are bound by the control's DataBind.
            GroupsRepeater.DataBind();

            // set filter for ages
            Ages.DataSource = Connector.SearchContext.Ages;
        }
    }
}
