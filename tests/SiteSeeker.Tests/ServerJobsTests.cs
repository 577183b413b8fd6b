/*
 * Calls the site's helper pages that work for the search server and reads back what the server
 * recorded through Site.Statistics: click counting, the protected statistics frame, the cached
 * copy with its match markers, publish notifications and query completion. Statistics assertions
 * look for lines built from request values, so each test picks values that identify its own
 * records.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Xunit;

namespace SiteSeeker.Tests
{
    /// <summary>Click tracking, statistics, the cached copy, publishing and query completion.</summary>
    public class ServerJobsTests
    {
        /// <summary>
        /// Page 7's absolute address, URL-encoded for the url parameter.
        /// </summary>
        private static readonly string Semester = HttpUtility.UrlEncode(Site.Url + "/Templates/Page.aspx?id=7");

        [Fact]
        public void ClicksReachTheServerWithTheirModeAndPosition()
        {
            // A new id per run keeps these records apart from clicks of earlier runs.
            string user = Guid.NewGuid().ToString("N");
            // Only the part before the first colon is recorded as the user.
            string uaid = user + ":host:0";
            // enable=1 without url is recorded as PageLoad at position 0; hitnr and bbnr below
            // give Hit and BestBet with their numbers.
            Site.Get("/SiteSeeker/HitCounter.aspx?enable=1&uaid=" + uaid + "&resid=501");
            Site.Get("/SiteSeeker/HitCounter.aspx?url=http%3a%2f%2fexample%2fa&uaid=" + uaid + "&resid=501&hitnr=3");
            Site.Get("/SiteSeeker/HitCounter.aspx?url=http%3a%2f%2fexample%2fb&uaid=" + uaid + "&resid=501&bbnr=2");
            // Without resid this click is not recorded.
            Site.Get("/SiteSeeker/HitCounter.aspx?url=http%3a%2f%2fexample%2fc&uaid=" + uaid + "&hitnr=4");

            string stats = Site.Statistics();
            Assert.Contains("click mode=PageLoad position=0 url= user=" + user + " responseid=501", stats);
            Assert.Contains("click mode=Hit position=3 url=http://example/a user=" + user + " responseid=501", stats);
            Assert.Contains("click mode=BestBet position=2 url=http://example/b user=" + user + " responseid=501", stats);
            Assert.DoesNotContain("http://example/c", stats);
        }

        [Fact]
        public void StatisticsRefuseAnEncryptionUnderAnotherKey()
        {
            string frame = Site.All(Site.Get("/SiteSeeker/LoadStats.aspx"), "<iframe src=\"([^\"]+)\"")[0];
            Assert.Equal(200, Site.Request(frame).Status);
            int epa = frame.IndexOf("epa=") + 4;
            // Swaps the first character of the epa value for a different one, so the address no
            // longer carries the value the page produced.
            string other = frame.Substring(0, epa) + (frame[epa] == '0' ? '1' : '0') + frame.Substring(epa + 1);
            Assert.Equal(403, Site.Request(other).Status);
        }

        [Fact]
        public void CachedCopyMarksEachMatchAndLinksThem()
        {
            string html = Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=semester&uaid=u:h:0&resid=77&hitnr=1");
            Assert.Contains("<strong>4</strong> ord som matchar <strong>semester</strong> har markerats.", html);
            // Four matches are anchored kwic0 to kwic3, and the script's first and last targets
            // span them.
            Assert.Contains("essKwicFirst = '#kwic0', essKwicLast = '#kwic3'", html);
            Assert.Contains("<a name=\"kwic3\" class=\"kwic\">semester</a>", html);
            Assert.Contains("javascript:SiteSeekerGoToNext()", html);
            // No unfilled marker placeholder is left.
            Assert.DoesNotContain("{KWIC-", html);
            // The view is recorded with the user part of uaid, the response id and the hit number.
            Assert.Contains("cache view url=" + Site.Url + "/Templates/Page.aspx?id=7 user=u responseid=77 hitnr=1", Site.Statistics());
        }

        [Fact]
        public void CachedCopyDescribesOneMatchPhrasesAndNoMatch()
        {
            string one = Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=ans%c3%b6ker");
            Assert.Contains("<strong>1</strong> ord som matchar <strong>ans&#246;ker</strong> finns <a href=", one);
            // A quoted pair counts as one phrase; adding a word makes two, worded as words and
            // phrases.
            string phrase = Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=%22god+tid%22");
            Assert.Contains("<strong>1</strong> fras som matchar", phrase);
            string both = Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=%22god+tid%22+ledighet");
            Assert.Contains("<strong>2</strong> ord och fraser som matchar", both);
            string none = Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=bil");
            Assert.Contains("<strong>Inga</strong> ord som matchar <strong>bil</strong> har markerats.", none);
            // With no match the script has no first target.
            Assert.Contains("essKwicFirst = ''", none);
            // A word found only in the page's address gets its own message.
            Assert.Contains("Sökorden matchar sidans adress: ", Site.Get("/SiteSeeker/ShowCache.aspx?url=" + Semester + "&q=templates"));
        }

        [Fact]
        public void CachedCopyErrorsAndImages()
        {
            Assert.Equal("Ingen URL angiven.", Site.Get("/SiteSeeker/ShowCache.aspx?q=semester"));
            Assert.Equal("Sidan http://example/none finns inte i indexet.", Site.Get("/SiteSeeker/ShowCache.aspx?url=http%3a%2f%2fexample%2fnone"));
            // An image is passed through with its type; the first four bytes are the PNG
            // signature.
            Site.Response image = Site.Request("/SiteSeeker/ShowCache.aspx?url=" + HttpUtility.UrlEncode(Site.Url + "/Images/logga.png"));
            Assert.Equal("image/png", image.ContentType);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new ArraySegment<byte>(image.Bytes, 0, 4));
        }

        [Fact]
        public void PublishingAPageTellsTheServerItsAddress()
        {
            Dictionary<string, string> form = Site.Form(Site.Get("/Edit.aspx", Site.Admin));
            // The button named for page 4 is pressed, and the server records page 4's address as
            // published.
            form["ctl00$MainRegion$Publish4"] = "Publish Nyheter";
            Assert.Equal(200, Site.Request("/Edit.aspx", Site.Admin, form).Status);
            Assert.Contains("published url=" + Site.Url + "/Templates/Page.aspx?id=4", Site.Statistics());
        }

        [Fact]
        public void QueryCompletionAnswersAPrefixFromTheWordList()
        {
            // The prefix is lowercased and echoed in the answer; an empty prefix gives only an
            // empty list.
            Assert.Equal("{\"query\":\"sem\",\"suggestions\":[\"semester\",\"semesterperiod\",\"semesterregler\"]}", Site.Get("/SiteSeeker/Extras/QueryCompletion.aspx?q=Sem&ilang=sv"));
            Assert.Equal("{\"suggestions\":[]}", Site.Get("/SiteSeeker/Extras/QueryCompletion.aspx?q="));
        }
    }
}
