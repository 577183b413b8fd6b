// Stand-in for the EPiServer CMS (not the real product): URLs, the URL-rewrite module and its
// events, the site's settings and the application that starts the plug-ins.
using System;
using System.Configuration;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using EPiServer.Core;
using EPiServer.PlugIn;
using EPiServer.Web;

namespace EPiServer
{
    public class UrlBuilder
    {
        public UrlBuilder(string url) { Uri = new Uri(url, UriKind.RelativeOrAbsolute); }
        public Uri Uri { get; private set; }
        public string Path { get { return Uri.IsAbsoluteUri ? Uri.AbsolutePath : Uri.OriginalString.Split('?')[0]; } }
    }

    /// <summary>The example site's application: at start it serves the stored files and calls the
    /// static Initialize(int) of every [PagePlugIn] class.</summary>
    public class Global : HttpApplication
    {
        public static UrlRewriteProvider UrlRewriteProvider = new UrlRewriteProvider();

        protected void Application_Start(object sender, EventArgs e)
        {
            HostingEnvironment.RegisterVirtualPathProvider(new Web.Hosting.StoredFileProvider());
            foreach (Assembly assembly in BuildManager.GetReferencedAssemblies())
                foreach (Type type in assembly.GetTypes())
                    if (type.IsDefined(typeof(PagePlugInAttribute), false))
                    {
                        MethodInfo initialize = type.GetMethod("Initialize", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(int) }, null);
                        if (initialize != null)
                            initialize.Invoke(null, new object[] { 0 });
                    }
        }
    }
}

namespace EPiServer.Configuration
{
    public class Settings
    {
        public static readonly Settings Instance = new Settings();
        public Uri SiteUrl { get { return new Uri(ConfigurationManager.AppSettings["SiteUrl"]); } }
    }
}

namespace EPiServer.Web
{
    /// <summary>Internal and external addresses are the same in the example site.</summary>
    public class UrlRewriteProvider
    {
        /// <summary>
        /// Returns true and leaves url, pageLink and encoding untouched in this stub, whereas the
        /// EPiServer provider rewrites the builder's address in place to its external form.
        /// </summary>
        public bool ConvertToExternal(UrlBuilder url, PageReference pageLink, Encoding encoding) { return true; }
    }

    public class UrlRewriteEventArgs : EventArgs
    {
        public UrlRewriteEventArgs(UrlBuilder url) { Url = url; }
        public UrlBuilder Url { get; private set; }
        public bool Cancel { get; set; }
    }

    public abstract class UrlRewriteModuleBase : IHttpModule
    {
        public static event EventHandler<UrlRewriteEventArgs> HttpRewriteInit;
        public event EventHandler<UrlRewriteEventArgs> HtmlAddingRewriteToExternalFilter;
        public event EventHandler<UrlRewriteEventArgs> HttpRewritingToExternal;

        public void Init(HttpApplication app)
        {
            if (HttpRewriteInit != null)
                HttpRewriteInit(this, new UrlRewriteEventArgs(null));
            app.BeginRequest += delegate { Rewrite(app.Context); };
        }

        /// <summary>Raises both events for the request; true when neither was cancelled.</summary>
        public bool Rewrite(HttpContext context)
        {
            UrlBuilder url = new UrlBuilder(context.Request.Url.ToString());
            return Raise(HttpRewritingToExternal, url) & Raise(HtmlAddingRewriteToExternalFilter, url);
        }

        private bool Raise(EventHandler<UrlRewriteEventArgs> handler, UrlBuilder url)
        {
            UrlRewriteEventArgs e = new UrlRewriteEventArgs(url);
            if (handler != null)
                handler(this, e);
            return !e.Cancel;
        }

        public void Dispose() { }
    }

    public class UrlRewriteModule : UrlRewriteModuleBase
    {
    }
}

namespace EPiServer.DataAbstraction
{
    public class Category
    {
        private readonly int parentID;

        public Category(int id, string name, string description, int parentID)
        {
            ID = id;
            Name = name;
            LocalizedDescription = description == string.Empty ? name : description;
            this.parentID = parentID;
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public string LocalizedDescription { get; private set; }
        public Category Parent { get { return Find(parentID); } }

        public static Category Find(int id)
        {
            Category c;
            return SiteContent.Current.Categories.TryGetValue(id, out c) ? c : null;
        }

        /// <summary>The one category without a parent.</summary>
        public static Category GetRoot()
        {
            foreach (Category c in SiteContent.Current.Categories.Values)
                if (c.parentID == 0)
                    return c;
            return null;
        }
    }
}
