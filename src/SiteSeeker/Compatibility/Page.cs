/*
 * Static shortcuts for loading pages through the data factory, with or without an access level,
 * and for reaching the root page reference.
 */
using EPiServer.Core;
using EPiServer.Security;

namespace SiteSeeker.Compatibility
{
	public class Page
	{
		public static PageData GetPageData(PageReference pr, AccessLevel level)
		{
			return EPiServer.DataFactory.Instance.GetPage(pr,level);
		}

		public static PageData GetPageData(PageReference pr)
		{
			return EPiServer.DataFactory.Instance.GetPage(pr);
		}

		public static PageReference RootPage
		{
			get
			{
				return PageReference.RootPage;		
			}
		}
	}
}
