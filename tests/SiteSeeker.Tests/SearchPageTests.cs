/*
 * Uses the search page as an anonymous visitor would: posting the form, following its redirect,
 * then reading hits, filters, the spelling suggestion, page and sort links, the overview and
 * access filtering. Results are read back as hit URLs through Site.HitUrls, so tests compare which
 * pages were found rather than the markup around them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Xunit;

namespace SiteSeeker.Tests
{
    /// <summary>The search page as a visitor uses it: form, results, overview and permissions.</summary>
    public class SearchPageTests
    {
        /// <summary>
        /// Same page and id as Site.Search.
        /// </summary>
        private const string SearchPage = "/SiteSeeker/SearchPage.aspx?id=3";

        [Fact]
        public void SubmittingTheFormRedirectsToTheSearchAndListsItsHits()
        {
            Dictionary<string, string> form = Site.Form(Site.Get(SearchPage));
            form["Form$SearchQuery"] = "semester";
            form["Form$SearchButton"] = "Sök";
            // The post answers with a redirect, so the search ends up as a GET address holding the
            // query.
            Site.Response posted = Site.Request(SearchPage, null, form);

            Assert.Equal(302, posted.Status);
            Assert.Contains("q=semester", posted.Location);
            string html = Site.Get(posted.Location);
            Assert.Contains("gav <strong>4</strong> träffar i <strong>Hela exempelwebbplatsen</strong>", html);
            Assert.Equal(Site.Url + "/Templates/Page.aspx?id=7", Site.HitUrls(html)[0]);
            Assert.Contains("Bästa träffar", html);
            // Best-bet links carry their position as bbnr, HTML-encoded inside the attribute.
            Assert.Contains("&amp;bbnr=1&amp;", html);
            Assert.Contains("value=\"semester\"", html);
        }

        [Fact]
        public void FormFiltersGoIntoTheUrlAndNarrowTheHits()
        {
            Dictionary<string, string> form = Site.Form(Site.Get(SearchPage));
            form["Form$SearchQuery"] = "personal";
            form["Form$SearchButton"] = "Sök";
            // Category and language limits are each set through a radio value next to the chosen
            // item.
            form["Form$Category"] = "CategoryLimit";
            form["Form$GroupsRepeater$ctl00$CategoriesCheckBoxList$1"] = "12";
            form["Form$FileFormats"] = "1";
            form["Form$Ages"] = "3";
            form["Form$Language"] = "LanguageLimit";
            form["Form$LanguageSel"] = "1";
            form["Form$Stemming"] = "StemmingOff";
            string location = Site.Request(SearchPage, null, form).Location;

            Assert.Contains("cs=12", location);
            Assert.Contains("ff=1", location);
            Assert.Contains("a=3", location);
            Assert.Contains("l=1", location);
            Assert.Contains("st=False", location);
            string html = Site.Get(location);
            // Hits are sorted before comparing, since only the set of pages is asserted.
            Assert.Equal(new[] { "/Templates/Page.aspx?id=6", "/Templates/Page.aspx?id=7" }, Site.HitUrls(html).Select(u => u.Substring(Site.Url.Length)).OrderBy(u => u));
            // The stemming-off choice is checked again on the results page.
            Assert.Contains("checked=\"checked\" /><label for=\"Form_StemmingOff\"", html);
        }

        [Fact]
        public void EmptyQueryAndQueryWithoutHitsShowTheirPanels()
        {
            Assert.Contains("Skriv ett eller flera sökord.", Site.Get(SearchPage));
            string html = Site.Search("zzzqqq");
            Assert.Contains("Sökningen gav inga träffar.", html);
            Assert.Empty(Site.HitUrls(html));
        }

        [Fact]
        public void MisspeltWordGetsASuggestionThatSearchesTheCorrectedQuery()
        {
            string html = Site.Search("semestr");
            // The lazy match takes the first link after the spelling block's class.
            string link = Site.All(html, "class=\"ess-spelling\">[\\s\\S]*?<a href=\"([^\"]+)\"")[0];
            Assert.Contains("q=semester", link);
            Assert.NotEmpty(Site.HitUrls(Site.Get(link)));
        }

        [Fact]
        public void PageLinksWalkTheBatchesAndSortLinkOrdersByDate()
        {
            string first = Site.Get(SearchPage + "&q=personal&nh=2");
            // Counts only links whose text is a number and that carry a class attribute.
            List<string> pages = Site.All(first, "<a href=\"([^\"]+)\" class=\"[^\"]*\">\\d+</a>");
            Assert.Equal(3, pages.Count);
            Assert.Empty(Site.All(first, "(Föregående)"));
            string second = Site.Get(pages[1]);
            Assert.Equal(2, Site.HitUrls(second).Count);
            // No hit appears in both batches, and only the second page has a previous link.
            Assert.Empty(Site.HitUrls(first).Intersect(Site.HitUrls(second)));
            Assert.Single(Site.All(second, "(Föregående)"));

            // The date-sort link is followed with nh widened to 10 so more dates are compared.
            string byDate = Site.Get(Site.All(first, "<a href=\"([^\"]+)\">datum</a>")[0].Replace("nh=2", "nh=10"));
            List<string> dates = Site.All(byDate, "class=\"ess-date\">([^<]+)<");
            // Dates are compared as text, so the order holds where their format sorts as text.
            Assert.Equal(dates.OrderByDescending(d => d), dates);
            Assert.Contains("<strong>datum</strong>", byDate);
        }

        [Fact]
        public void OverviewLinksFilterAndTheRemoveLinkClearsTheFilters()
        {
            string html = Site.Search("personal");
            // Before any filter the remove-filter entry is the current one.
            Assert.Contains("class=\"ess-remove-filter ess-cat-current\"", html);
            string pdf = Site.All(html, "<a href=\"([^\"]+)\">PDF</a> \\(1\\)")[0];
            string filtered = Site.Get(pdf);
            Assert.Equal(new[] { Site.Url + "/Documents/arsredovisning.pdf" }, Site.HitUrls(filtered));
            Assert.Contains("<li class=\"pdf ess-cat-current\">", filtered);
            Assert.DoesNotContain("ess-remove-filter ess-cat-current", filtered);

            // The remove link gives the same hits, in the same order, as the unfiltered search.
            string removed = Site.Get(Site.All(filtered, "id=\"Overview_RemoveFilterLink\" href=\"([^\"]+)\"")[0]);
            Assert.Equal(Site.HitUrls(html), Site.HitUrls(removed));
            Assert.Contains("Personal</a> (2)", html);
            Assert.Contains("Senaste veckan</a> (1)", html);
        }

        [Fact]
        public void PageOnlyAdministratorsMayReadIsLeftOutForOthers()
        {
            string payroll = Site.Url + "/Templates/Page.aspx?id=9";
            string anonymous = Site.Search("lönelista");
            // Page 9 is readable only by administrators: the anonymous search counts zero hits,
            // the visitor's leaves it out and the admin's finds it.
            Assert.DoesNotContain(payroll, Site.HitUrls(anonymous));
            Assert.Contains("gav <strong>0</strong> träffar", anonymous);
            Assert.DoesNotContain(payroll, Site.HitUrls(Site.Search("lönelista", "visitor:visitor-secret")));
            Assert.Contains(payroll, Site.HitUrls(Site.Search("lönelista", Site.Admin)));
            string cache = "/SiteSeeker/ShowCache.aspx?q=intern&url=" + HttpUtility.UrlEncode(payroll);
            // The cached copy keeps the same rule: anonymous readers are told the page is not in
            // the index.
            Assert.Equal("Sidan " + payroll + " finns inte i indexet.", Site.Get(cache));
            Assert.Contains("lönelista för personal", HttpUtility.HtmlDecode(Site.Get(cache, Site.Admin)));
            // The statistics show the admin's tokens reached the server with the search.
            Assert.Contains("usertokens='administrators', 'everyone', 'admin'", Site.Statistics());
        }
    }
}
