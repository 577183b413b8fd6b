/*
 * Wraps a hosted CMS file and exposes its summary title and subject as never-null strings, its
 * summary dictionary, and the access list of its parent directory.
 */
using System;
using EPiServer.Web.Hosting;
using EPiServer.Security;
using System.Web.Hosting;

namespace SiteSeeker.Compatibility
{
	public class UnifiedFile
	{
		private EPiServer.Web.Hosting.UnifiedFile uf;
		
		public UnifiedFile(EPiServer.Web.Hosting.UnifiedFile wrappedFile)
		{
			uf = wrappedFile;
		}

		public EPiServer.Web.Hosting.UnifiedFile WrappedFile
		{
			get 
			{
				return uf;
			}
		}

		public string Description
		{
			get
			{
				return uf.Summary.Subject == null ? string.Empty : uf.Summary.Subject;
			}
		}

		public string Title
		{
			get
			{
				return uf.Summary.Title == null ? string.Empty : uf.Summary.Title;
			}
		}

		public System.Collections.IDictionary Dictionary
		{
			get
			{
				return uf.Summary.Dictionary;
			}
		}

		public AccessControlList ACL
		{
			get
			{
				return uf.Parent.ACL;
			}
		}

		public static UnifiedFile GetFile(string filename)
		{
			// A relative name such as "Documents/a.pdf" becomes "/Documents/a.pdf"; null passes
			// through unchanged.
			if (filename != null && !filename.StartsWith("/")) filename = filename.Insert(0,"/");  // To make it behave in the same way as in EPiServer 4
			EPiServer.Web.Hosting.UnifiedFile f = HostingEnvironment.VirtualPathProvider.GetFile(filename) as EPiServer.Web.Hosting.UnifiedFile;
			// Returns null both when no file exists and when the provider's file is not a CMS
			// hosted file.
			if (f == null) return null;

			return new UnifiedFile(f);
		}
	}
}
