/*
 * Gives settings code the configured site URL as a string.
 */
namespace SiteSeeker.Compatibility
{
	public class GlobalSettingsBase
	{
		public static string SiteUrl()
		{
			return EPiServer.Configuration.Settings.Instance.SiteUrl.ToString();
		}
	}
}
