/*
 * Thin static wrappers over the CMS language manager for translating resource paths, plus a helper
 * that reads the current UI language.
 */
using System;
using EPiServer.Core;

namespace SiteSeeker.Compatibility
{
	public class Lang
	{
		public static string Translate(string path)
		{
			return LanguageManager.Instance.Translate(path);
		}

		public static string Translate(string path, string language)
		{
			return LanguageManager.Instance.Translate(path, language);
		}

		public static string CurrentLanguage()
		{
			// Lowercased two-letter code of the thread's UI culture, so "en-US" gives "en".
			return System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
		}
	}
}
