using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SiteSeeker.Environment;
using SiteSeeker.Util;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;

namespace SiteSeeker.Compatibility
{
    /// <summary>
    /// Summary description for MetaInfoHeader.
    /// </summary>
    public class MetaInfoHeader : UserControlBase
    {
        /// <summary>
        /// Receives every tag built in Page_Load as a single string.
        /// </summary>
        protected System.Web.UI.WebControls.Literal MetaTagGenerator;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets the title property name.
        /// </summary>
        /// <value>The title property name.</value>
        public string TitlePropertyName
        {
            get { return titlePropertyName; }
            set { titlePropertyName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include parent in title].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include parent in title]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeParentInTitle
        {
            get { return includeParentInTitle; }
            set { includeParentInTitle = value; }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // All tags are collected here and written to the literal once at the end, so a tag
            // that is empty is simply left out.
            StringBuilder metaTags = new StringBuilder();

            metaTags.Append(GetMetaTag("EPi.Title", GetTitleString()));
            // MainIntro takes precedence: HTML is stripped, then the text is capped at 255
            // characters as 252 plus "..."; GetMetaTag encodes it. MetaDescription is used as it
            // stands only when MainIntro is empty.
            string description = GetPropertyString("MainIntro", CurrentPage);
            if (description.Length > 0)
            {
                description = SiteSeeker.Util.UrlBuilder.RemoveHtmlTags(description);
                if (description.Length > 255)
                    description = description.Substring(0, 252) + "...";
            }
            else if (GetPropertyString("MetaDescription", CurrentPage).Length > 0)
            {
                description = GetPropertyString("MetaDescription", CurrentPage);
            }

            // No description means no EPi.Description tag. The best-bet description below reuses
            // this value, so this step must come first.
            if (description.Length > 0)
            {
                metaTags.Append(GetMetaTag("EPi.Description", description));
            }

            // The false flag is never read; GetMetaTag always encodes the value.
            metaTags.Append(GetMetaTag("EPi.Keywords", GetPropertyString("MetaKeywords", CurrentPage), false));

            // Changed is left out while it still holds DateTime.MinValue. Saved and StartPublish
            // are always written, in ISO 8601 form with the time-zone offset.
            if (CurrentPage.Changed != DateTime.MinValue)
            {
                metaTags.Append(GetMetaTag("EPi.Revised", CurrentPage.Changed.ToString("yyyy-MM-ddTHH:mm:sszzz"), false));
            }
            metaTags.Append(GetMetaTag("EPi.Modified", CurrentPage.Saved.ToString("yyyy-MM-ddTHH:mm:sszzz"), false));
            metaTags.Append(GetMetaTag("EPi.Published", CurrentPage.StartPublish.ToString("yyyy-MM-ddTHH:mm:sszzz"), false));
            metaTags.Append(GetMetaTag("EPi.ID", CurrentPage.PageLink.ID.ToString(), false));

            //No crawl
            if (GetPropertyString("RobotsNoIndex", CurrentPage) != "")
                metaTags.Append(GetMetaTag("ROBOTS", "NOINDEX", false));

            // On a search page, RobotsNoIndexFollow adds NOINDEX,NOFOLLOW; NoIndexFollow adds it
            // on any page. Both ROBOTS tags can appear together with NOINDEX.
            if ((IsSearchPage() && GetPropertyString("RobotsNoIndexFollow", CurrentPage) != "") || (GetPropertyString("NoIndexFollow", CurrentPage) != ""))
                metaTags.Append(GetMetaTag("ROBOTS", "NOINDEX,NOFOLLOW", false));

            // Best-bet tags are written only when the page's language branch matches the current
            // UI culture's two-letter code, ignoring case.
            if (GetPropertyString("BestBet", CurrentPage) != "" && CurrentPage.LanguageBranch.ToLower() == System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower())
            {
                metaTags.Append(GetMetaTag("SiteSeeker.bestbets.title", GetTitleString(), false));
                metaTags.Append(GetMetaTag("SiteSeeker.bestbets.description", description, false));
                metaTags.Append(GetMetaTag("SiteSeeker.bestbets.keywords", GetPropertyString("MetaKeywords", CurrentPage), false));
            }
            

            //-----------------------------------------------------------------------------------
            // categories

            GlobalSettings settings = new GlobalSettings();
            // The ACL tag needs permission checks turned on, and either no crawler user set or a
            // match with the current user. Slashes become backslashes and case is ignored, so
            // "corp/crawler" matches "CORP\crawler".
            if (settings.CheckPermissions && (settings.CrawlerUsername == String.Empty || settings.CrawlerUsername.Replace("/", "\\").ToLower() == Security.GetUser().ToLower()))
            {
                string pageACL = Security.GetACL(CurrentPage.ACL);
                metaTags.Append(GetMetaTag("EPi.ACL", pageACL, false));
            }
            
            // EPi.Category can come out several times: once per page category, once for the site
            // part, once for the dynamic property.
            if (settings.EPiCategories)
                metaTags.Append(GetMetaTagCategory("EPi.Category", CategoryPropertyName, this.CurrentPage));

            if (settings.TopCategories)
                metaTags.Append(GetMetaTagSitePart("EPi.Category", settings.TopCategoriesGroup));

            // The dynamic property name must be non-empty and exist on the page before its value
            // is written.
            if (settings.DynCategories && settings.DynCategoriesPropName != "" && CurrentPage.Property[settings.DynCategoriesPropName] != null)
                metaTags.Append(GetMetaTag("EPi.Category", CurrentPage.Property[settings.DynCategoriesPropName].ToString()));

            // Falls back to the page's creator when MetaAuthor is empty.
            if (GetPropertyString("MetaAuthor", CurrentPage) != string.Empty)
                metaTags.Append(GetMetaTag("EPi.Author", GetPropertyString("MetaAuthor", CurrentPage)));
            else metaTags.Append(GetMetaTag("EPi.Author", CurrentPage.CreatedBy));

            MetaTagGenerator.Text = metaTags.ToString();
        }

        private bool IsSearchPage()
        {
            // Case-sensitive match on the page type name.
            return CurrentPage.PageTypeName.IndexOf("SiteSeeker") > -1;
        }


		/// <summary>
		/// Writes one tag per category. A category whose parent is not the category root is
		/// prefixed with the parent's description, as "Parent; Child". An empty category string
		/// gives no tags.
		/// </summary>
		private string GetMetaTagCategory(string metaName, string propertyName, PageData pageData)
		{
			string categoryValue = pageData.Category.ToString();
			if (categoryValue.Length > 0)
			{
				categoryValue = "";
				foreach(int cid in pageData.Category)
				{
					EPiServer.DataAbstraction.Category category = EPiServer.DataAbstraction.Category.Find(cid);
					string prefix="";
					if(category.Parent.ID != Category.GetRoot().ID) {
						prefix = SiteSeeker.Util.UrlBuilder.HtmlEncode(category.Parent.LocalizedDescription)+"; ";
					}
					categoryValue += string.Format("<meta name=\"{0}\" content=\"{1}{2}\"/>\r\n", metaName, prefix, SiteSeeker.Util.UrlBuilder.HtmlEncode(category.LocalizedDescription));
				}
				return categoryValue;
			}
			else
			{
				return string.Empty;
			}
		}

        /// <summary>
        /// Walks up until the next link is the root page. parent ends one level below the top-level
        /// page. For Root &gt; Products &gt; Tools &gt; Hammer the tag is "Tools", or "group;Tools"
        /// when group is set. On a top-level page the tag is empty.
        /// </summary>
        private string GetMetaTagSitePart(string metaName, string group)
        {
            PageReference parentLink = this.CurrentPage.PageLink;
            PageData last = null, parent = null;
            while (parentLink != PageReference.EmptyReference && parentLink != SiteSeeker.Compatibility.Page.RootPage)
            {
                parent = last;
                last = this.GetPage(parentLink);
                if (parent == null) parent = last;
                parentLink = last.ParentLink;
            }

            if (parent != null && parent.ParentLink != SiteSeeker.Compatibility.Page.RootPage)
                return GetMetaTag(metaName, group != string.Empty ? group + ";" + parent.PageName : parent.PageName);
            else return string.Empty;
        }

        /// <summary>
        /// Gets the title string.
        /// </summary>
        /// <returns></returns>
        protected string GetTitleString()
        {
            // Any failure while building the title gives an empty string, which drops the
            // EPi.Title tag.
            try
            {
                string parentPath = string.Empty;

                if (this.IncludeParentInTitle && this.CurrentPage.ParentLink != PageReference.EmptyReference)
                {
                    PageData parentPage = this.GetPage(this.CurrentPage.ParentLink);

                    // The parent's name is prefixed only when the parent is neither the root nor a
                    // top-level page and has a name, as "Tools: Hammer".
                    if (this.CurrentPage.ParentLink != SiteSeeker.Compatibility.Page.RootPage && parentPage.ParentLink != SiteSeeker.Compatibility.Page.RootPage && parentPage.PageName != string.Empty)
                    {
                        parentPath = parentPage.PageName + ": ";
                    }
                }

                // Precedence is Title, then the TitlePropertyName property, then PageName. The
                // parent prefix applies to all three.
                if (this.Title != string.Empty)
                    return parentPath + this.Title;
                else if (TitlePropertyName != string.Empty && GetPropertyString(TitlePropertyName, CurrentPage) != string.Empty)
                    return parentPath + GetPropertyString(TitlePropertyName, CurrentPage);
                else return parentPath + CurrentPage.PageName;
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets the name of the property string.
        /// </summary>
        /// <param name="PropertyName">Name of the property.</param>
        /// <param name="pageData">The page data.</param>
        /// <returns></returns>
        private string GetPropertyString(string PropertyName, PageData pageData)
        {
            // A missing property gives an empty string, never null, so callers can compare with ""
            // and read Length.
            if (pageData[PropertyName] != null)
                return pageData.Property[PropertyName].ToString();
            else return string.Empty;
        }

        /// <summary>
        /// Creates a metatag element, with value from the property given
        /// </summary>
        /// <param name="MetaName"></param>
        /// <param name="PropertyName"></param>
        /// <returns></returns>
        private string GetMetaTag(string MetaName, string PropertyName, PageData pageData)
        {
            if (pageData[PropertyName] != null)
                return GetMetaTag(MetaName, pageData.Property[PropertyName].ToString());
            else return string.Empty;
        }
        /// <summary>
        /// Gets the meta tag.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="Value">The value.</param>
        /// <returns></returns>
        private string GetMetaTag(string Name, string Value)
        {
            // A null or empty value produces no tag.
            return (Value != null && Value.Length > 0 ? GetMetaTag(Name, Value, true) : string.Empty);
        }

        /// <summary>
        /// Gets the meta tag.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="Value">The value.</param>
        /// <param name="HtmlEncode">if set to <c>true</c> [HTML encode].</param>
        /// <returns></returns>
        private string GetMetaTag(string Name, string Value, bool HtmlEncode)
        {
            // The value is HTML-encoded whatever HtmlEncode says.
            return (Value != null && Value.Length > 0 ? string.Format("<meta name=\"{0}\" content=\"{1}\" />\r\n", Name, SiteSeeker.Util.UrlBuilder.HtmlEncode(Value)) : string.Empty);
        }

        /// <summary>
        /// Gets the link tag.
        /// </summary>
        /// <param name="RelAttribute">The rel attribute.</param>
        /// <param name="PropertyName">Name of the property.</param>
        /// <param name="pageData">The page data.</param>
        /// <returns></returns>
        private string GetLinkTag(string RelAttribute, string PropertyName, PageData pageData)
        {
            if (pageData[PropertyName] != null)
                return GetLinkTag(RelAttribute, pageData.Property[PropertyName].ToString());
            else return string.Empty;
        }

        /// <summary>
        /// Gets the link tag.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="Value">The value.</param>
        /// <returns></returns>
        private string GetLinkTag(string Name, string Value)
        {
            return (Value != null && Value.Length > 0 ? GetLinkTag(Name, Value, true) : string.Empty);
        }

        /// <summary>
        /// Gets the link tag.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="Value">The value.</param>
        /// <param name="HtmlEncode">if set to <c>true</c> [HTML encode].</param>
        /// <returns></returns>
        private string GetLinkTag(string Name, string Value, bool HtmlEncode)
        {
            // The href is HTML-encoded whatever HtmlEncode says; a null or empty value produces no
            // tag.
            return (Value != null && Value.Length > 0 ? string.Format("<link rel=\"{0}\" href=\"{1}\" />\r\n", Name, SiteSeeker.Util.UrlBuilder.HtmlEncode(Value)) : string.Empty);
        }

        /// <summary>
        /// Gets the Http-Equiv tag.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="Value">The value.</param>
        /// <returns></returns>
        private string GetHttpEquivTag(string Name, string Value)
        {
            return (Value != null && Value.Length > 0 ? string.Format("<meta http-equiv=\"{0}\" content=\"{1}\" />\r\n", Name, SiteSeeker.Util.UrlBuilder.HtmlEncode(Value)) : string.Empty);
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Init"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Page_Load is attached to Load during Init, so it is in place before Load is raised.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        private string title = String.Empty;
        /// <summary>
        /// Title property used when Title is empty and the page has a non-empty value for it.
        /// </summary>
        private string titlePropertyName = "Heading";
		/// <summary>
		/// Public field with a default value of "PageCategory"; the page category tags are built
		/// from the page's Category list.
		/// </summary>
		public string CategoryPropertyName = "PageCategory";
        private bool includeParentInTitle = false;
    }
}
