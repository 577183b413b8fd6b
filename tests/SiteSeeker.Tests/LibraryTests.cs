/*
 * Exercises the library classes directly: reading a search request from a query string against a
 * known context, the facade's mapping of a live server answer, loading and saving the stored
 * settings file, and which paths the rewrite module leaves alone. The request tests share the
 * small context from Context, so filter ids resolve only to the entries it adds.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using EPiServer.Web;
using SiteSeeker.Control;
using SiteSeeker.Environment;
using SiteSeeker.Model;
using SiteSeeker.Util;
using Xunit;

namespace SiteSeeker.Tests
{
    /// <summary>The rules the jobs rest on: reading a request, the facade's mapping, stored
    /// settings and the rewrite opt-out.</summary>
    public class LibraryTests
    {
        /// <summary>
        /// One topic group with categories 11 and 12, file formats 0 and 2, age 1 covering the last
        /// seven days, and language 2; any other id has nothing to resolve to.
        /// </summary>
        private static SearchContext Context()
        {
            SearchContext context = new SearchContext();
            CategoryGroup topics = new CategoryGroup(1, "Ämne");
            context.Groups.Add(topics);
            context.Categories.Add(new Category(11, "Nyheter", 0, topics));
            context.Categories.Add(new Category(12, "Personal", 0, topics));
            context.FileFormats.Add(new FileFormat(0, "any", "Alla", 0, false));
            context.FileFormats.Add(new FileFormat(2, "pdf", "PDF", 0, false));
            context.Ages.Add(new Age(1, "week", "Vecka", 0, new DateTimeRange(DateTime.Now.AddDays(-7), DateTime.MaxValue)));
            context.Languages.Add(new Language(2, "en", "engelska", 0));
            return context;
        }

        [Fact]
        public void RequestReadsItsPrefixedParametersAndResolvesFiltersById()
        {
            // With prefix rel only rel-prefixed keys count, so q=other is ignored;
            // ParseQueryString turns the plus into a space.
            NameValueCollection url = HttpUtility.ParseQueryString("relq=a+b&q=other&relcs=12,99,11,12&category=11&relff=2&rela=1&rell=2&relso=1&relst=False&relnh=5&relbn=3");
            SearchRequest request = new SearchRequest(url, "rel", Context());

            Assert.Equal("a b", request.Query);
            // Gives 12, 11: the unknown 99 and the second 12 are dropped, and first appearance
            // sets the order.
            Assert.Equal(new[] { 12, 11 }, request.Categories.ConvertAll(c => c.ID));
            Assert.Equal("pdf", request.FileFormat.Key);
            Assert.Equal("week", request.Age.Key);
            Assert.Equal("en", request.Language.Key);
            Assert.Equal(SortOrder.Date, request.SortOrder);
            Assert.False(request.UseStemming);
            Assert.Equal(5, request.NHitsPerBatch);
            Assert.Equal(3, request.BatchNumber);
            Assert.True(request.FiltersEnabled);
        }

        [Fact]
        public void RequestFallsBackToQuickSearchAndToAnyFilters()
        {
            // There is no q, so quicksearchquery supplies the query; ff=7 names no format, l=x is
            // not a number, so=9 is out of range, and nh=0 and bn=-2 are below one.
            NameValueCollection url = HttpUtility.ParseQueryString("quicksearchquery=semester&ff=7&so=9&nh=0&bn=-2&l=x");
            SearchRequest request = new SearchRequest(url, "", Context());

            Assert.Equal("semester", request.Query);
            Assert.Same(FileFormat.Empty, request.FileFormat);
            Assert.Same(Age.Empty, request.Age);
            Assert.Same(Language.Empty, request.Language);
            Assert.Equal(SortOrder.Relevance, request.SortOrder);
            Assert.True(request.UseStemming);
            // Both counts are raised to 1.
            Assert.Equal(1, request.NHitsPerBatch);
            Assert.Equal(1, request.BatchNumber);
            Assert.False(request.FiltersEnabled);
            // With an empty prefix the plain category key is read.
            Assert.Equal(new[] { 11 }, new SearchRequest(HttpUtility.ParseQueryString("category=11"), "", Context()).Categories.ConvertAll(c => c.ID));
        }

        [Fact]
        public void FacadeMapsTheServersAnswerOntoTheContextItKnows()
        {
            WebService.SiteSeeker client = new WebService.SiteSeeker();
            client.Url = Site.ServerUrl + "/SiteSeeker.asmx";
            SearchEngineFacade facade = new SearchEngineFacade(client, "tests");
            SearchContext context = facade.GetSearchContext("sv");
            Assert.Equal("Ämne", context.Categories[12].Group.Name);
            Assert.Equal(DateTime.MinValue, context.Ages[0].DateTimeRange.From);
            // Format 2 is removed first, so the null entry and the PDF hit's empty format below
            // show formats are looked up in the passed context.
            context.FileFormats.Remove(context.FileFormats[2]);

            SearchResponse response = facade.Search(new SearchRequest(HttpUtility.ParseQueryString("q=personal"), "", context), context, "user", 42, true);

            // The 42 given to Search comes back as the response id.
            Assert.Equal(42, response.ResponseID);
            Assert.Equal(7, response.NHits);
            Assert.Null(response.FileFormats[2]);
            Assert.Equal(6, response.FileFormats[1].NDocs);
            Hit pdf = response.Hits.Find(h => h.SourceLink.EndsWith(".pdf"));
            Assert.Same(FileFormat.Empty, pdf.FileFormat);
            Assert.Equal(new[] { "Ekonomi" }, pdf.Categories.ConvertAll(c => c.Name));
            // Per-group category counts and the topic group's 4 documents come from the server's
            // answer to this query.
            Assert.Equal(new[] { 2, 1 }, response.Groups.ConvertAll(g => g.Categories.Count).ToArray());
            Assert.Equal(4, response.Groups["Ämne"].NDocs);
        }

        [Fact]
        public void StoredSettingsKeepTheirValuesAndDefaults()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data/PlugInSettings/SiteSeeker.Compatibility.SiteSeekerSettings.xml");
            // Removed first so the no-file defaults are seen: empty Url and EPiCategories off.
            if (File.Exists(file))
                File.Delete(file);
            GlobalSettings empty = new GlobalSettings();
            Assert.Equal(string.Empty, empty.Url);
            Assert.False(empty.EPiCategories);

            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // A file holding only Url and CheckPermissions: the missing EPiCategories then reads
            // as on, unlike with no file, and UrlRewrite as off.
            File.WriteAllText(file, "<NewDataSet><siteseekersettings><Url>http://s/</Url><CheckPermissions>True</CheckPermissions></siteseekersettings></NewDataSet>");
            GlobalSettings partial = new GlobalSettings();
            Assert.True(partial.CheckPermissions);
            Assert.True(partial.EPiCategories);
            Assert.False(partial.UrlRewrite);

            partial.UrlRewrite = true;
            partial.EPiCategories = false;
            partial.UrlMatch = "^http://old/";
            partial.Save();
            // Constructor arguments set Url and Password, while UrlRewrite, EPiCategories and
            // UrlMatch come from the file Save just wrote.
            GlobalSettings saved = new GlobalSettings("http://other/", null, "pw");
            Assert.True(saved.UrlRewrite);
            Assert.False(saved.EPiCategories);
            Assert.Equal("^http://old/", saved.UrlMatch);
            Assert.Equal("http://other/", saved.Url);
            Assert.Equal("pw", saved.Password);
            // Deleted so later constructions start from the defaults again.
            File.Delete(file);
        }

        [Fact]
        public void RewritingIsCancelledForTheCachedCopyAndTheClickCounterOnly()
        {
            SiteSeeker.Compatibility.UrlRewriteControl.Initialize(0);
            UrlRewriteModule module = new UrlRewriteModule();
            module.Init(new HttpApplication());
            foreach (string path in new[] { "/SiteSeeker/ShowCache.aspx", "/SiteSeeker/HitCounter.aspx", "/SiteSeeker/SearchPage.aspx", "/Templates/Page.aspx" })
            {
                // Each path gets a fresh context with query id=3; Rewrite returns false only for
                // the cached-copy and click-counter pages.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1" + path, "id=3"), new HttpResponse(TextWriter.Null));
                Assert.Equal(!path.Contains("ShowCache") && !path.Contains("HitCounter"), module.Rewrite(HttpContext.Current));
            }
            // Cleared so the made-up context does not reach later code on this thread.
            HttpContext.Current = null;
        }
    }
}
