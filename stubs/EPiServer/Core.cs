// Stand-in for the EPiServer CMS (not the real product): pages, their properties and references,
// read from the example site's App_Data/content.xml by SiteContent.
using System;
using System.Collections;
using System.Collections.Generic;
using EPiServer.Security;

namespace EPiServer.Core
{
    public class PageReference
    {
        public static readonly PageReference EmptyReference = new PageReference(0);
        /// <summary>
        /// This stub fixes RootPage at 1, whereas EPiServer reads the root page's id from the
        /// site's configuration.
        /// </summary>
        public static readonly PageReference RootPage = new PageReference(1);

        public PageReference(int id) { ID = id; }

        public int ID { get; private set; }

        public override bool Equals(object obj) { return obj is PageReference && ((PageReference)obj).ID == ID; }
        public override int GetHashCode() { return ID; }
        public override string ToString() { return ID.ToString(); }

        public static bool operator ==(PageReference a, PageReference b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(PageReference a, PageReference b) { return !(a == b); }
    }

    public class PageNotFoundException : Exception
    {
        public PageNotFoundException(PageReference pr) : base("Page " + pr + " not found") { }
    }

    public class PropertyData
    {
        public PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    public class PropertyBoolean : PropertyData
    {
        public PropertyBoolean(string name, bool value) : base(name, value) { }
        public bool Boolean { get { return (bool)Value; } }
    }

    public class PropertyPageReference : PropertyData
    {
        public PropertyPageReference(string name, PageReference value) : base(name, value) { }
        public PageReference PageLink { get { return (PageReference)Value; } }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>();

        public PropertyData this[string name]
        {
            get { PropertyData p; return properties.TryGetValue(name, out p) ? p : null; }
        }

        internal void Add(PropertyData p) { properties[p.Name] = p; }
    }

    /// <summary>The ids of a page's categories; the string form joins their names.</summary>
    public class CategoryList : List<int>
    {
        public override string ToString()
        {
            List<string> names = new List<string>();
            foreach (int id in this)
                names.Add(DataAbstraction.Category.Find(id).Name);
            return string.Join(",", names.ToArray());
        }
    }

    public class PageData
    {
        private readonly PropertyDataCollection property = new PropertyDataCollection();
        private readonly CategoryList category = new CategoryList();

        public PageReference PageLink { get; internal set; }
        public PageReference ParentLink { get; internal set; }
        public string PageName { get; internal set; }
        public string PageTypeName { get; internal set; }
        public string LinkURL { get; internal set; }
        public string LanguageBranch { get; internal set; }
        public string CreatedBy { get; internal set; }
        public DateTime Changed { get; internal set; }
        public DateTime Saved { get; internal set; }
        public DateTime StartPublish { get; internal set; }
        public AccessControlList ACL { get; internal set; }
        public CategoryList Category { get { return category; } }
        public PropertyDataCollection Property { get { return property; } }

        /// <summary>The property's value, or null when it is missing or empty.</summary>
        public object this[string name]
        {
            get
            {
                PropertyData p = property[name];
                return p == null || p.ToString() == string.Empty ? null : p.Value;
            }
        }
    }

    public class LanguageManager
    {
        public static readonly LanguageManager Instance = new LanguageManager();

        public string Translate(string path)
        {
            return Translate(path, System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }

        public string Translate(string path, string language)
        {
            return SiteContent.Current.Translate(path, language.ToLower());
        }
    }
}

namespace EPiServer
{
    using EPiServer.Core;

    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(PageData page) { Page = page; }
        public PageData Page { get; private set; }
    }

    public delegate void PageEventHandler(object sender, PageEventArgs e);

    public class DataFactory
    {
        public static readonly DataFactory Instance = new DataFactory();

        public event PageEventHandler PublishedPage;

        public PageData GetPage(PageReference pr)
        {
            return GetPage(pr, AccessLevel.NoAccess);
        }

        public PageData GetPage(PageReference pr, AccessLevel level)
        {
            PageData page;
            if (pr == null || !SiteContent.Current.Pages.TryGetValue(pr.ID, out page))
                throw new PageNotFoundException(pr);
            return page;
        }

        public IEnumerable<PageData> GetPages()
        {
            return SiteContent.Current.Pages.Values;
        }

        /// <summary>Marks the page as saved now and raises PublishedPage, as an editor's publish does.</summary>
        public void Publish(PageReference pr)
        {
            PageData page = GetPage(pr);
            page.Saved = DateTime.Now;
            if (PublishedPage != null)
                PublishedPage(this, new PageEventArgs(page));
        }
    }
}
