using System;
using System.Collections.Generic;
using SiteSeeker.Compatibility;
using SiteSeeker.Control;
using SiteSeeker.Util;

namespace development.search.DTO
{
	/// <summary>
	/// A link to one batch (result page) of the search, or to the previous or next one.
	/// </summary>
	public class PageLinkDTO : DTO
	{
		private string name, clickUrl;
		private bool selected;

		public PageLinkDTO(string name, string clickUrl, bool selected)
		{
			this.name = name;
			this.clickUrl = clickUrl;
			this.selected = selected;
		}

		public string Name { get { return name; } }

		public string ClickUrlHtml { get { return UrlBuilder.HtmlEncode(clickUrl); } }

		public bool Selected { get { return selected; } }
	}

	public class PageLinkDTOList : List<PageLinkDTO>
	{
		private Connector connector;
		private int nVisiblePageLinks = 10;

		public PageLinkDTOList(Connector c)
		{
			connector = c;
		}

		/// <summary>How many numbered links at most, in a window around the current batch.</summary>
		public int NVisiblePageLinks
		{
			get { return nVisiblePageLinks; }
			set { nVisiblePageLinks = value; }
		}

		/// <summary>No links when every hit fits in one batch.</summary>
		public void CreatePageLinks()
		{
			SearchResponse response = connector.SearchResponse;
			int nBatches = (response.NHits + response.NHitsPerBatch - 1) / response.NHitsPerBatch;
			int current = response.BatchNumber;
			if (nBatches <= 1)
				return;

			int first = Math.Max(1, current - nVisiblePageLinks / 2);
			int last = Math.Min(nBatches, first + nVisiblePageLinks - 1);
			first = Math.Max(1, last - nVisiblePageLinks + 1);

			if (current > 1)
				AddLink(Lang.Translate("/siteseeker/search/previous"), current - 1, false);
			for (int i = first; i <= last; i++)
				AddLink(i.ToString(), i, i == current);
			if (current < nBatches)
				AddLink(Lang.Translate("/siteseeker/search/next"), current + 1, false);
		}

		private void AddLink(string name, int batch, bool selected)
		{
			UrlBuilder url = connector.CurrentUrl;
			url.SetPrefixParam("bn", batch.ToString());
			Add(new PageLinkDTO(name, url.ToString(), selected));
		}
	}

	public class SortLinkDTOList : List<SortLinkDTO>
	{
		/// <summary>The index of the sort order in use, or -1.</summary>
		public int SelectedIndex
		{
			get { return FindIndex(delegate(SortLinkDTO s) { return s.Selected; }); }
		}
	}
}
