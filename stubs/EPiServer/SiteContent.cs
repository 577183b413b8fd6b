// Stand-in for the EPiServer CMS (not the real product): the example site's content (pages,
// categories, stored files, users and roles) from App_Data/content.xml and its texts from lang/*.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web.Hosting;
using System.Xml;
using EPiServer.Core;
using EPiServer.Security;

namespace EPiServer
{
    public class SiteContent
    {
        private static SiteContent current;

        public readonly Dictionary<int, PageData> Pages = new Dictionary<int, PageData>();
        public readonly Dictionary<int, DataAbstraction.Category> Categories = new Dictionary<int, DataAbstraction.Category>();
        public readonly Dictionary<string, Web.Hosting.UnifiedFile> Files = new Dictionary<string, Web.Hosting.UnifiedFile>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string[]> users = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly List<XmlDocument> languageFiles = new List<XmlDocument>();

        public static SiteContent Current
        {
            get
            {
                if (current == null)
                    current = new SiteContent();
                return current;
            }
        }

        /// <summary>A path below the site's root, also outside a web host (tests).</summary>
        public static string MapPath(string virtualPath)
        {
            if (HostingEnvironment.IsHosted)
                return HostingEnvironment.MapPath(virtualPath);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('~', '/'));
        }

        private SiteContent()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(MapPath("~/App_Data/content.xml"));
            foreach (XmlElement u in doc.SelectNodes("/content/users/user"))
                users[u.GetAttribute("name")] = new string[] { u.GetAttribute("password"), u.GetAttribute("roles") };
            foreach (XmlElement c in doc.SelectNodes("/content/categories/category"))
                Categories[Int(c, "id")] = new DataAbstraction.Category(Int(c, "id"), c.GetAttribute("name"), c.GetAttribute("description"), Int(c, "parent"));
            foreach (XmlElement p in doc.SelectNodes("/content/pages/page"))
                AddPage(p);
            foreach (XmlElement folder in doc.SelectNodes("/content/files/folder"))
            {
                Web.Hosting.UnifiedDirectory dir = new Web.Hosting.UnifiedDirectory(folder.GetAttribute("path"), Acl(folder));
                foreach (XmlElement f in folder.SelectNodes("file"))
                {
                    Web.Hosting.UnifiedFile file = new Web.Hosting.UnifiedFile(dir.VirtualPath + f.GetAttribute("name"), dir, f.SelectSingleNode("text()") == null ? "" : f.SelectSingleNode("text()").Value.Trim());
                    foreach (XmlElement entry in f.SelectNodes("entry"))
                        file.Summary.Dictionary[entry.GetAttribute("key")] = entry.GetAttribute("value");
                    Files[file.VirtualPath] = file;
                }
            }
            string langDir = MapPath("~/lang");
            if (Directory.Exists(langDir))
                foreach (string file in Directory.GetFiles(langDir, "*.xml"))
                {
                    XmlDocument lang = new XmlDocument();
                    lang.Load(file);
                    languageFiles.Add(lang);
                }
        }

        private void AddPage(XmlElement p)
        {
            PageData page = new PageData();
            page.PageLink = new PageReference(Int(p, "id"));
            page.ParentLink = p.HasAttribute("parent") ? new PageReference(Int(p, "parent")) : PageReference.EmptyReference;
            page.PageName = p.GetAttribute("name");
            page.PageTypeName = p.GetAttribute("type");
            page.LinkURL = p.GetAttribute("template") + "?id=" + page.PageLink.ID;
            page.LanguageBranch = p.HasAttribute("language") ? p.GetAttribute("language") : "sv";
            page.CreatedBy = p.GetAttribute("createdBy");
            page.Changed = Date(p, "changed");
            page.Saved = Date(p, "saved");
            page.StartPublish = Date(p, "published");
            page.ACL = Acl(p);
            foreach (string id in p.GetAttribute("categories").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                page.Category.Add(int.Parse(id));
            foreach (XmlElement prop in p.SelectNodes("property"))
            {
                string name = prop.GetAttribute("name"), value = prop.InnerText.Trim();
                if (prop.GetAttribute("type") == "Boolean")
                    page.Property.Add(new PropertyBoolean(name, bool.Parse(value)));
                else if (prop.GetAttribute("type") == "PageReference")
                    page.Property.Add(new PropertyPageReference(name, new PageReference(int.Parse(value))));
                else
                    page.Property.Add(new PropertyData(name, value));
            }
            Pages[page.PageLink.ID] = page;
        }

        private static AccessControlList Acl(XmlElement e)
        {
            AccessControlList acl = new AccessControlList();
            foreach (XmlElement ace in e.SelectNodes("acl"))
                acl.Add(new RawACE(ace.GetAttribute("name"), (int)Enum.Parse(typeof(AccessLevel), ace.GetAttribute("access"))));
            return acl;
        }

        private static int Int(XmlElement e, string name)
        {
            return e.HasAttribute(name) ? int.Parse(e.GetAttribute(name)) : 0;
        }

        private static DateTime Date(XmlElement e, string name)
        {
            return e.HasAttribute(name) ? DateTime.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : DateTime.MinValue;
        }

        /// <summary>The user's roles when the password matches; null otherwise.</summary>
        public string[] SignIn(string name, string password)
        {
            string[] user;
            if (!users.TryGetValue(name, out user) || user[0] != password)
                return null;
            return user[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string[] RolesOf(string name)
        {
            string[] user;
            return users.TryGetValue(name ?? "", out user) ? user[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
        }

        public string Translate(string path, string language)
        {
            foreach (XmlDocument lang in languageFiles)
            {
                XmlNode node = lang.SelectSingleNode("/languages/language[@id='" + language + "']" + path.TrimEnd('/'));
                if (node != null)
                    return node.InnerText;
            }
            return "[Missing text '" + path + "' for '" + language + "']";
        }
    }
}
