/*
 * Drives the settings page over HTTP as an administrator, posting the fields a browser would send
 * plus one button field. Tests that change settings go through WithSavedSettings, which reads the
 * current fields, saves the changes, runs its checks and then saves the read values back, so later
 * tests meet the earlier configuration. Tests that save or try a server address end with a search
 * to show the working address is in force.
 */
using System.Collections.Generic;
using Xunit;

namespace SiteSeeker.Tests
{
    /// <summary>The module's settings page and its edit-mode tree tab.</summary>
    public class AdminTests
    {
        private const string SettingsPage = "/SiteSeeker/SiteSeekerSettings.aspx";
        /// <summary>
        /// Prefix of each server-side field name on the settings page; tests pass bare names such
        /// as Url and this is put in front.
        /// </summary>
        private const string Field = "ctl00$MainRegion$";

        /// <summary>
        /// The pressed button is signalled by its field being present, so it gets a dummy value;
        /// the caller's dictionary is changed. Fails unless the page answers 200.
        /// </summary>
        private static string Post(Dictionary<string, string> form, string button)
        {
            form[Field + button] = "x";
            Site.Response r = Site.Request(SettingsPage, Site.Admin, form);
            Assert.Equal(200, r.Status);
            return r.Html;
        }

        [Fact]
        public void SettingsPageIsDeniedToUsersWithoutAdminAccess()
        {
            // No credentials give 401; valid credentials without admin rights give 403.
            Assert.Equal(401, Site.Request(SettingsPage).Status);
            Assert.Equal(403, Site.Request(SettingsPage, "visitor:visitor-secret").Status);
        }

        /// <summary>Saves the page's fields with the changes, runs the check, then saves the fields as they were.</summary>
        private static void WithSavedSettings(Dictionary<string, string> changes, string removed, System.Action check)
        {
            Dictionary<string, string> original = Site.Form(Site.Get(SettingsPage, Site.Admin));
            Dictionary<string, string> changed = new Dictionary<string, string>(original);
            foreach (KeyValuePair<string, string> c in changes)
                changed[Field + c.Key] = c.Value;
            // An empty name matches no field, so nothing is dropped; leaving a checkbox out of the
            // post is how it is saved as unchecked.
            changed.Remove(Field + removed);
            try
            {
                Assert.Contains("Inställningarna är sparade.", Post(changed, "btnSave"));
                check();
            }
            finally
            {
                // Read again so fields whose names start with two underscores come from the fresh
                // page; every other field takes its original value, which also puts back the
                // removed one.
                Dictionary<string, string> restore = Site.Form(Site.Get(SettingsPage, Site.Admin));
                foreach (KeyValuePair<string, string> v in original)
                    if (!v.Key.StartsWith("__"))
                        restore[v.Key] = v.Value;
                Post(restore, "btnSave");
            }
        }

        [Fact]
        public void SavedSettingsAreKeptAndUsed()
        {
            // Read before the save, so the check below shows a save keeps the stored password.
            string password = Site.Form(Site.Get(SettingsPage, Site.Admin))[Field + "Password"];
            WithSavedSettings(new Dictionary<string, string> { { "Url", "http://127.0.0.1:9/SiteSeeker.asmx" }, { "TopCategoriesGroup", "Del" } }, "EPiCategories", () =>
            {
                Dictionary<string, string> reloaded = Site.Form(Site.Get(SettingsPage, Site.Admin));
                Assert.Equal("http://127.0.0.1:9/SiteSeeker.asmx", reloaded[Field + "Url"]);
                Assert.Equal("Del", reloaded[Field + "TopCategoriesGroup"]);
                Assert.False(reloaded.ContainsKey(Field + "EPiCategories"));
                Assert.Equal("on", reloaded[Field + "CheckPermissions"]);
                Assert.Equal(password, reloaded[Field + "Password"]);
                // With an unreachable server address, search, statistics and the cached copy each
                // show their error text.
                Assert.Contains("id=\"Result_ErrorMessageLabel\"", Site.Search("semester"));
                string stats = Site.Get("/SiteSeeker/LoadStats.aspx");
                Assert.Contains("Statistiken kunde inte visas just nu.", stats);
                Assert.DoesNotContain("<iframe", stats);
                Assert.Equal("Ett tillfälligt fel har uppstått. Kunde inte hämta cachad sida.", Site.Get("/SiteSeeker/ShowCache.aspx?url=http%3a%2f%2fexample%2f&q=a"));
            });
            // Runs after the restore, so hits show the original address is back.
            Assert.NotEmpty(Site.HitUrls(Site.Search("semester")));
        }

        [Fact]
        public void StatisticsRefuseAWrongPassword()
        {
            WithSavedSettings(new Dictionary<string, string> { { "Password", "wrong" } }, "", () =>
            {
                // The frame link is still produced, but the framed page refuses while the stored
                // password is wrong.
                string frame = Site.All(Site.Get("/SiteSeeker/LoadStats.aspx"), "<iframe src=\"([^\"]+)\"")[0];
                Assert.Equal(403, Site.Request(frame).Status);
            });
            Assert.Contains("<h1>Statistik</h1>", Site.Statistics());
        }

        [Fact]
        public void ConnectionTestTriesTheTypedAddressWithoutSaving()
        {
            Dictionary<string, string> form = Site.Form(Site.Get(SettingsPage, Site.Admin));
            Assert.Contains("Anslutningen till sökservern fungerar.", Post(form, "btnCheckConnection"));
            form = Site.Form(Site.Get(SettingsPage, Site.Admin));
            form[Field + "Url"] = "http://127.0.0.1:9/SiteSeeker.asmx";
            // The typed address is tried without being saved, so the search below still reaches
            // the working server.
            Assert.Contains("Kunde inte ansluta till sökservern:", Post(form, "btnCheckConnection"));
            Assert.NotEmpty(Site.HitUrls(Site.Search("semester")));
        }

        [Fact]
        public void TreeTabLinksToTheStatistics()
        {
            string edit = Site.Get("/Edit.aspx", Site.Admin);
            Assert.Contains("<a href=\"/SiteSeeker/SiteSeekerSettings.aspx\">SiteSeeker</a>", edit);
            // The captured link is relative, so a slash is put in front before fetching it.
            string link = Site.All(edit, "<a id=\"[^\"]*StatisticsLink\" href=\"([^\"]+)\" target=\"_blank\">Visa sökstatistik</a>")[0];
            Assert.Contains("<iframe src=\"", Site.Get("/" + link));
        }
    }
}
