// Stand-in for the EPiServer CMS (not the real product): stored files with their summaries, in
// folders with ACLs, served to code through a VirtualPathProvider.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.Hosting;
using EPiServer.Security;

namespace EPiServer.Web.Hosting
{
    public class UnifiedDirectory
    {
        public UnifiedDirectory(string virtualPath, AccessControlList acl) { VirtualPath = virtualPath; ACL = acl; }
        public string VirtualPath { get; private set; }
        public AccessControlList ACL { get; private set; }
    }

    /// <summary>A stored file's summary entries; Title and Subject are two of them.</summary>
    public class UnifiedSummary
    {
        private readonly Hashtable dictionary = new Hashtable();
        public string Title { get { return dictionary["Title"] as string; } }
        public string Subject { get { return dictionary["Subject"] as string; } }
        public IDictionary Dictionary { get { return dictionary; } }
    }

    public class UnifiedFile : VirtualFile
    {
        private readonly string text;

        public UnifiedFile(string virtualPath, UnifiedDirectory parent, string text) : base(virtualPath)
        {
            Parent = parent;
            this.text = text;
            Summary = new UnifiedSummary();
        }

        public UnifiedDirectory Parent { get; private set; }
        public UnifiedSummary Summary { get; private set; }

        public override Stream Open() { return new MemoryStream(Encoding.UTF8.GetBytes(text)); }
    }

    /// <summary>Hands out the stored files; a file in a folder the user may not read is refused.</summary>
    public class StoredFileProvider : VirtualPathProvider
    {
        private UnifiedFile Find(string virtualPath)
        {
            UnifiedFile file;
            if (!SiteContent.Current.Files.TryGetValue(virtualPath, out file))
                return null;
            if (!file.Parent.ACL.QueryDistinctAccess(AccessLevel.Read))
                throw new UnauthorizedAccessException("No read access to " + virtualPath);
            return file;
        }

        public override bool FileExists(string virtualPath)
        {
            return SiteContent.Current.Files.ContainsKey(virtualPath) || Previous.FileExists(virtualPath);
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            return (VirtualFile)Find(virtualPath) ?? Previous.GetFile(virtualPath);
        }
    }
}
