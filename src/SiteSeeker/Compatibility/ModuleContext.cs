/*
 * Exposes the settings of an EPiServer search page, read from its named properties, and falls back
 * to false or an empty string when there is no page or the property is absent. The constructors
 * only store the page. Yes/no settings go through GetBoolProperty, text settings take the
 * property's ToString, and the help link turns a page reference into that page's URL.
 * CurrentLanguage does not use the page.
 */
using System;
using SiteSeeker.Compatibility;
using SiteSeeker.Util;

namespace SiteSeeker.Compatibility
{
	public class ModuleContext
	{
        private EPiServer.Core.PageData page;

		public ModuleContext() { }

		/// <summary>
		/// The as cast leaves page null for any argument that is not PageData, so every getter then
		/// returns its default instead of throwing.
		/// </summary>
		public ModuleContext(object searchPage)
        {			
			page = searchPage as EPiServer.Core.PageData;
		}

        public ModuleContext(EPiServer.Core.PageData searchPage)
        {
            page = searchPage;
        }
		
		public string CurrentUrl
		{   
			get 
            {
                // Without a page there is nothing to build a URL from, so Url.GetPageUrl is not
                // called.
                if (page == null) return string.Empty;
                return Url.GetPageUrl(page);
			}
		}

		public string CurrentLanguage
		{
			get
			{
				return Lang.CurrentLanguage();
			}
		}

		public bool ShowCategoryLabel
		{
			get
			{
				return GetBoolProperty("essShowCategoryLabel");
			}
		}

		public bool ShowRankLabel
		{
			get
			{
				return GetBoolProperty("essShowRank");
			}
		}

		public bool FormShowCategories
		{
			get
			{
				return GetBoolProperty("essFormShowCategories");
			}
		}

		public bool FormShowFileFormats
		{
			get
			{
				return GetBoolProperty("essFormShowDoctypes");
			}
		}

		public bool FormShowDates
		{
			get
			{
				return GetBoolProperty("essFormShowAges");
			}
		}

		public bool FormShowLanguages
		{
			get
			{
				return GetBoolProperty("essFormShowLanguages");
			}
		}

        public bool FormShowStemming
        {
            get
            {
                return GetBoolProperty("essFormShowStemming");
            }
        }

		public bool ShowHelpPage
		{
			get
			{
                // This reruns the whole HelpPageLink lookup, including fetching the help page, on
                // every read.
                return HelpPageLink != string.Empty;
			}
		}

		public string HelpPageLink
		{
			get
			{
                EPiServer.Core.PageReference helpPage = EPiServer.Core.PageReference.EmptyReference;
                if (page != null && page.Property["essHelpPage"] != null)
				{
                    // The cast assumes the property is a PropertyPageReference; any other property
                    // type throws InvalidCastException.
                    helpPage = ((EPiServer.Core.PropertyPageReference)page.Property["essHelpPage"]).PageLink;
					// An empty reference means no help page was chosen, which gives an empty link.
					if (helpPage != EPiServer.Core.PageReference.EmptyReference)
					{
                        return Page.GetPageData(helpPage).LinkURL;                        
					}
				}
                return string.Empty;
			}
		}

		public bool UseTwoStepFiltering
		{
			get 
			{
				// This is the same test as GetBoolProperty, written inline.
				if (page != null && page.Property["essTwoStepFiltering"] != null && ((EPiServer.Core.PropertyBoolean)page.Property["essTwoStepFiltering"]).Boolean) return true;
				return false;
			}
		}

		public bool ShowCategoryOverview
		{
			get 
			{
				return GetBoolProperty("essShowCategoryBreakdown");
			}
		}

		public bool ShowLanguageOverview
		{
			get 
			{
				return GetBoolProperty("essShowLanguageBreakdown");
			}
		}

		public bool ShowFileFormatOverview
		{
			get 
			{
				return GetBoolProperty("essShowDoctypeBreakdown"); 
			}
		}

		public bool ShowAgeOverview
		{
			get 
			{
				return GetBoolProperty("essShowAgeBreakdown");
			}
		}

		public string IndexName
		{
			get 
			{
                if (page != null && page.Property["essWholeSite"] != null) return StringUtil.Capitalize(page.Property["essWholeSite"].ToString());
				return string.Empty;
			}
		}

		public string QueryExtension
		{
			get 
			{
                if (page != null && page.Property["essQueryExtension"] != null) return page.Property["essQueryExtension"].ToString();
				return string.Empty;
			}
		}

		public bool HasProperty(string name)
		{
			return page != null && page.Property[name] != null;
		}

		public string GetProperty(string name)
		{
			// A missing property and a missing page both give an empty string, so callers cannot
			// tell them apart.
			if (!HasProperty(name)) return string.Empty;
			return page.Property[name].ToString();
		}

		/// <summary>
		/// This returns true only when the page exists, the property exists and its Boolean is
		/// true; a property of another type throws on the cast.
		/// </summary>
		private bool GetBoolProperty(string name)
		{
			return page != null && page.Property[name] != null && ((EPiServer.Core.PropertyBoolean)page.Property[name]).Boolean;
		}
	}
}
