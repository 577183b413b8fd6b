/*
 * Fetches content pages and the file-information page and checks the meta tags a crawler reads,
 * plus the related-pages and preset-search lists on content pages. Meta returns every content
 * value of one named tag, in page order and HTML-decoded, so tests compare whole lists. Fetching
 * with the crawler credentials is what brings in access-list tags.
 */
using System.Collections.Generic;
using Xunit;

namespace SiteSeeker.Tests
{
    /// <summary>What the crawler reads (page and file metadata) and the content page's preset searches.</summary>
    public class MetadataTests
    {
        /// <summary>
        /// A user:password pair that Site.Request sends as Basic credentials.
        /// </summary>
        private const string Crawler = "crawler:crawler-secret";

        private static List<string> Meta(string html, string name)
        {
            // Dots are escaped because the name goes into a regular expression; the pattern needs
            // the name attribute before content.
            return Site.All(html, "<meta name=\"" + name.Replace(".", "\\.") + "\" content=\"([^\"]*)\"");
        }

        [Fact]
        public void ContentPageHeadCarriesTheCrawlerTags()
        {
            string html = Site.Get("/Templates/Page.aspx?id=7", Crawler);
            Assert.Equal(new[] { "Personal: Regler för semester" }, Meta(html, "EPi.Title"));
            Assert.Equal(new[] { "semester, ledighet" }, Meta(html, "EPi.Keywords"));
            Assert.Equal(new[] { "7" }, Meta(html, "EPi.ID"));
            // Only the first 19 characters are compared: date and time without anything that
            // follows.
            Assert.Equal(new[] { "2026-12-01T12:00:00" }, Meta(html, "EPi.Published").ConvertAll(d => d.Substring(0, 19)));
            Assert.Equal(new[] { "Ämnen; Nyheter", "Ämnen; Personal", "Om oss" }, Meta(html, "EPi.Category"));
            Assert.Equal(new[] { "Personal: Regler för semester" }, Meta(html, "SiteSeeker.bestbets.title"));
            Assert.Equal(new[] { "semester, ledighet" }, Meta(html, "SiteSeeker.bestbets.keywords"));
            Assert.Equal(new[] { "Så ansöker du om semester & ledighet." }, Meta(html, "EPi.Description"));
            Assert.Equal(Meta(html, "EPi.Description"), Meta(html, "SiteSeeker.bestbets.description"));
            // The access list is written for the crawler only; the visitor fetch below gets none.
            Assert.Equal(new[] { "'everyone'" }, Meta(html, "EPi.ACL"));
            Assert.Equal(new[] { "editor" }, Meta(html, "EPi.Author"));
            Assert.Empty(Meta(Site.Get("/Templates/Page.aspx?id=7", "visitor:visitor-secret"), "EPi.ACL"));
        }

        [Fact]
        public void DescriptionAuthorRobotsAndDynamicCategoryFollowTheProperties()
        {
            string start = Site.Get("/Templates/Page.aspx?id=2");
            string description = Meta(start, "EPi.Description")[0];
            // The start page's long description is cut to 255 characters including the closing
            // dots, and no escaped paragraph tag remains after decoding.
            Assert.Equal(255, description.Length);
            Assert.EndsWith("...", description);
            Assert.DoesNotContain("&lt;p&gt;", description);
            Assert.Empty(Meta(start, "EPi.Category"));

            string news = Site.Get("/Templates/Page.aspx?id=4");
            Assert.Equal(new[] { "Nyheter från organisationen" }, Meta(news, "EPi.Description"));
            Assert.Equal(new[] { "Anna Andersson" }, Meta(news, "EPi.Author"));
            Assert.Empty(Meta(news, "ROBOTS"));

            Assert.Equal(new[] { "NOINDEX" }, Meta(Site.Get("/Templates/Page.aspx?id=8"), "ROBOTS"));
            Assert.Equal(new[] { "NOINDEX,NOFOLLOW" }, Meta(Site.Search("semester"), "ROBOTS"));
            // Only requires HR to be among page 6's categories.
            Assert.Contains("HR", Meta(Site.Get("/Templates/Page.aspx?id=6"), "EPi.Category"));
        }

        [Fact]
        public void FileInformationWritesTheStoredFilesSummary()
        {
            // The filename has a leading slash and a trailing ?v=2, yet the stored file's data is
            // found; the title's first letter comes back as a numeric entity.
            string html = Site.Get("/SiteSeeker/FileInformation.aspx?filename=/Documents/arsredovisning.pdf?v=2");
            Assert.Contains("<title>&#197;rsredovisning 2025</title>", html);
            Assert.Equal(new[] { "Ekonomi", "Rapporter" }, Meta(html, "EPi.Category"));
            Assert.Equal(new[] { "Ekonomiavdelningen" }, Meta(html, "EPi.Author"));
            Assert.Equal(new[] { "Organisationens ekonomi under året" }, Meta(html, "EPi.Description"));
            // The anonymous fetch gets no EPi.Internal_ tag and no access list.
            Assert.Empty(Meta(html, "EPi.Internal_"));
            Assert.Empty(Meta(html, "EPi.ACL"));

            string payroll = Site.Get("/SiteSeeker/FileInformation.aspx?filename=Internal/lonelista.xls", Crawler);
            Assert.Equal(new[] { "Löner för personal" }, Meta(payroll, "EPi.Description"));
            Assert.Equal(new[] { "'administrators', 'crawlers'" }, Meta(payroll, "EPi.ACL"));
            // For the crawler the file's access list is written twice, under EPi.ACL and plain
            // ACL.
            Assert.Equal(Meta(payroll, "EPi.ACL"), Meta(payroll, "ACL"));
        }

        [Fact]
        public void FileInformationOfAnUnknownOrMissingFileHasAnEmptyHead()
        {
            // An unknown path and an empty name both give a head with no meta or title.
            foreach (string name in new[] { "/Documents/none.pdf", "" })
            {
                string html = Site.Get("/SiteSeeker/FileInformation.aspx?filename=" + name);
                Assert.DoesNotContain("<meta", html);
                Assert.DoesNotContain("<title>", html);
            }
        }

        [Fact]
        public void ContentPageListsItsPresetSearchAndRelatedPages()
        {
            string semester = Site.Get("/Templates/Page.aspx?id=7");
            // Cuts the page between the related-pages heading and the preset heading so only
            // related links are read.
            string related = semester.Substring(semester.IndexOf("Relaterade sidor"), semester.IndexOf("Om personal") - semester.IndexOf("Relaterade sidor"));
            List<string> pages = Site.All(related, "<li><a href=\"[^\"]*id=(\\d+)\"");
            Assert.Equal(new[] { "4", "6", "10" }, pages);

            string start = Site.Get("/Templates/Page.aspx?id=2");
            Assert.DoesNotContain("ess-preset", start.Substring(start.IndexOf("Relaterade sidor"), start.IndexOf("Om personal") - start.IndexOf("Relaterade sidor")));
            // The preset list is everything after its heading.
            string preset = start.Substring(start.IndexOf("Om personal"));
            Assert.Equal(3, Site.All(preset, "<li><a href=\"([^\"]+)\"").Count);
            // The page also turns on click tracking through the hit counter.
            Assert.Contains("essActivateClickTracking('/SiteSeeker/HitCounter.aspx?resid=", start);
        }
    }
}
