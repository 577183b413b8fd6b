/*
 * Base page type for search templates that derives from the CMS template page.
 */
using EPiServer;
using EPiServer.Security;

namespace SiteSeeker.Compatibility
{
	public class FindBase : TemplatePage
	{		
	}
}
