/*
 * Wraps search-engine results for the result markup: Init takes a model object, and each property
 * turns it into display text, most of it HTML-encoded. HitDTO combines one hit with the
 * Connector's settings and current response to build its labels, a click-through link via the hit
 * counter and a link to the cached copy. SpellingSuggestionDTO builds a link that reruns the
 * current search with the suggested text. Init must run first, since every property reads the
 * field it sets.
 */
using System;
using System.Collections.Generic;
using SiteSeeker.Compatibility;
using SiteSeeker.Model;
using SiteSeeker.Util;

namespace development.search.DTO
{
	public class HitDTO : DTO
	{
		protected Hit hit;

		public override void Init( Object o )
		{
			hit = o as Hit;
		}

		public string Title
		{
			get
			{
				// Only an exactly empty title is replaced by the translated text.
				return hit.Title == String.Empty ? Lang.Translate("/siteseeker/search/notitle") : hit.Title;
			}
		}

		public string TitleHtml
		{
			get { return UrlBuilder.HtmlEncode(Title); }
		}

		public string DescriptionHtml
		{
			get { return UrlBuilder.HtmlEncode(hit.Description); }
		}

		public string UrlHtml
		{
			get { return UrlBuilder.HtmlEncode(hit.SourceLink); }
		}

		public int HitNumber
		{
			get { return hit.HitNumber; }
		}

		public string Date
		{
			get { return hit.ModificationDate.ToString("yyyy-MM-dd"); }
		}

		public string FileFormat
		{
			get { return hit.FileFormat.Name; }
		}

		public int Rank
		{
			get { return hit.Rank; }
		}

		public bool ShowRank
		{
			get { return Connector.ModuleContext.ShowRankLabel; }
		}

		public string Categories
		{
			get
			{
				List<string> names = hit.Categories.ConvertAll<string>(delegate(Category c) { return c.Name; });
				// The names are joined with ", " and then encoded as one string. No categories
				// gives an empty string, which is why ShowCategories also checks the count.
				return UrlBuilder.HtmlEncode(String.Join(", ", names.ToArray()));
			}
		}

		public bool ShowCategories
		{
			get { return Connector.ModuleContext.ShowCategoryLabel && hit.Categories.Count > 0; }
		}

		public string ClickUrlHtml
		{
			get
			{
				UrlBuilder url = Connector.GetHitCounterUrl();
				url.SetParam("hitnr", HitNumber.ToString());
				url.SetParam("url", hit.SourceLink);
				// The whole address is encoded last, so its & separators come out as &amp; in the
				// markup.
				return UrlBuilder.HtmlEncode(url.ToString());
			}
		}

		/// <summary>The server's copy of the page, with the query's matches marked.</summary>
		public string CacheUrlHtml
		{
			get
			{
				UrlBuilder url = new UrlBuilder(Connector.ShowCacheUrl);
				url.SetParam("url", hit.SourceLink);
				url.SetParam("q", Connector.SearchResponse.Query);
				url.SetParam("ilang", Connector.ModuleContext.CurrentLanguage);
				url.SetParam("resid", Connector.SearchResponse.ResponseID.ToString());
				url.SetParam("hitnr", HitNumber.ToString());
				url.SetParam("uaid", Connector.SessionString);
				return UrlBuilder.HtmlEncode(url.ToString());
			}
		}
	}

	public class SpellingSuggestionDTO : DTO
	{
		protected SpellingSuggestion suggestion;

		public override void Init( Object o )
		{
			suggestion = o as SpellingSuggestion;
		}

		/// <summary>The suggested query, its changed words marked by the server.</summary>
		public string Html
		{
			get { return suggestion.Html; }
		}

		public string ClickUrlHtml
		{
			get
			{
				UrlBuilder url = Connector.CurrentUrl;
				// Dropping bn keeps the new query from opening on the old result page.
				url.RemovePrefixParam("bn");
				// The plain Text goes into q, not the marked-up Html.
				url.SetParam("q", suggestion.Text);
				url.SetPrefixParam("ss", "1");
				return UrlBuilder.HtmlEncode(url.ToString());
			}
		}
	}
}
