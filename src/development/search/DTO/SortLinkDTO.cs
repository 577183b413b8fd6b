/*
 * Builds one sort-order link for the results page. Its label is translated from a key made by
 * appending the lowercased enum name to a fixed path. Its URL is the connector's current URL with
 * "so" set to the numeric order. It is marked selected when the request already uses that order.
 */
using System;
using SiteSeeker.Model;
using SiteSeeker.Control;
using SiteSeeker.Util;
using SiteSeeker.Compatibility;


namespace development.search.DTO
{
	/// <summary>
	/// Summary description for SortLinkDTO.
	/// </summary>
	public class SortLinkDTO : DTO
	{

		private string name, clickUrl;
        private bool selected;
		public SortLinkDTO(SortOrder so, Connector connector)
		{
			this.name = Lang.Translate("/siteseeker/search/sortorder" + so.ToString().ToLower());
			UrlBuilder ub = connector.CurrentUrl;
			ub.SetPrefixParam("so",((int)so).ToString());
			clickUrl = ub.ToString();
            selected = (connector.SearchRequest.SortOrder == so);
		}

        #region Data Source
		public string Name
		{
			get
			{
				return name;
			}
		}
		public string ClickUrl
		{
			get 
			{
				return clickUrl;
			}
		}

        public bool Selected
        {
            get { return selected; }
        }

		#endregion

	}
}
