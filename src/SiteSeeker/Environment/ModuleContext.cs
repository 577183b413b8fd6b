/*
 * Exposes the compatibility module context in this namespace, passing the constructor argument
 * through unchanged.
 */
using System;
using System.Web;
using SiteSeeker.Compatibility;
using SiteSeeker.Control;

namespace SiteSeeker.Environment
{
	public class ModuleContext : SiteSeeker.Compatibility.ModuleContext
	{
		public ModuleContext(Object searchPage)
			: base(searchPage)
		{
		}
	}
}
