// Stand-in for the remote search server (not the real product): its document file
// (App_Data/documents.xml), term matching, and what it records (searches, clicks, notifications).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Xml;
using SiteSeeker.WebService;

namespace SearchServer
{
    public class Document
    {
        public string Url, Id, Title, Text, Mime;
        /// <summary>The names that may read the document (quoted, like EPi.ACL), or empty for anyone.</summary>
        public string Acl;
        public int Language, Format;
        public int[] Categories;
        public DateTime Date;
        public byte[] Image;

        /// <summary>Whether a request with these user tokens (none when permissions are not
        /// checked) may see the document: the ACL is empty or names one of the tokens.</summary>
        public bool Readable(string userTokens)
        {
            if (string.IsNullOrEmpty(userTokens) || Acl == "")
                return true;
            List<string> tokens = Names(userTokens);
            return Names(Acl).Exists(delegate(string name) { return tokens.Contains(name); });
        }

        private static List<string> Names(string quoted)
        {
            List<string> names = new List<string>();
            foreach (Match m in Regex.Matches(quoted.ToLower(), "'([^']+)'"))
                names.Add(m.Groups[1].Value);
            return names;
        }
    }

    /// <summary>A query split into words, quoted phrases and a related: address.</summary>
    public class Query
    {
        public readonly List<string> Words = new List<string>();
        public readonly List<string> Phrases = new List<string>();
        public string Related;

        public Query(string text)
        {
            foreach (Match m in Regex.Matches(text ?? "", "\"([^\"]*)\"|(\\S+)"))
                if (m.Groups[1].Success)
                    Phrases.Add(m.Groups[1].Value.Trim().ToLower());
                else if (m.Value.StartsWith("related:"))
                    Related = m.Value.Substring(8);
                else
                    Words.Add(m.Value.ToLower());
            Phrases.RemoveAll(delegate(string p) { return p == ""; });
        }

        /// <summary>A pattern for each word (with stemming, any word that starts with it) and phrase.</summary>
        public List<string> Terms(bool stemming)
        {
            List<string> terms = new List<string>();
            foreach (string w in Words)
                if (w != "*")
                    terms.Add("\\b" + Regex.Escape(w) + (stemming ? "\\w*" : "") + "\\b");
            foreach (string p in Phrases)
                terms.Add("\\b" + Regex.Replace(Regex.Escape(p), "(\\\\ )+", "\\s+") + "\\b");
            return terms;
        }

        public Regex Pattern(bool stemming)
        {
            List<string> terms = Terms(stemming);
            return terms.Count == 0 ? null : new Regex(string.Join("|", terms.ToArray()), RegexOptions.IgnoreCase);
        }
    }

    public class Index
    {
        private static Index current;
        private static readonly object recordLock = new object();
        private static readonly List<string> recorded = new List<string>();

        public readonly string Name;
        public readonly List<Document> Documents = new List<Document>();
        public readonly List<filter> Groups = new List<filter>(), Categories = new List<filter>(), FileFormats = new List<filter>(), Ages = new List<filter>(), Languages = new List<filter>();
        public readonly List<bet> Bets = new List<bet>();
        /// <summary>Every word of the documents, with how often it occurs.</summary>
        public readonly SortedDictionary<string, int> Words = new SortedDictionary<string, int>();

        public static Index Current
        {
            get
            {
                if (current == null)
                    current = new Index(HostingEnvironment.MapPath("~/App_Data/documents.xml"), ConfigurationManager.AppSettings["SiteUrl"]);
                return current;
            }
        }

        public Index(string file, string siteUrl)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            Name = root.GetAttribute("indexName");
            Read(root, "groups/group", Groups);
            Read(root, "categories/category", Categories);
            Read(root, "fileFormats/format", FileFormats);
            Read(root, "ages/age", Ages);
            Read(root, "languages/language", Languages);
            foreach (XmlElement b in root.SelectNodes("bets/bet"))
            {
                bet item = new bet();
                item.betNr = int.Parse(b.GetAttribute("id"));
                item.url = Absolute(b.GetAttribute("url"), siteUrl);
                item.title = b.GetAttribute("title");
                item.description = b.GetAttribute("description");
                item.language = int.Parse(b.GetAttribute("language"));
                item.external = !b.GetAttribute("url").StartsWith("/");
                item.keywords = b.GetAttribute("keywords").Split(',');
                Bets.Add(item);
            }
            foreach (XmlElement d in root.SelectNodes("documents/document"))
            {
                Document item = new Document();
                item.Url = Absolute(d.GetAttribute("url"), siteUrl);
                item.Id = d.GetAttribute("id");
                item.Title = d.GetAttribute("title");
                item.Text = d.InnerText.Trim();
                item.Language = int.Parse(d.GetAttribute("language"));
                item.Format = int.Parse(d.GetAttribute("format"));
                item.Categories = Array.ConvertAll(d.GetAttribute("categories").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
                item.Date = DateTime.Today.AddDays(-int.Parse(d.GetAttribute("daysOld")));
                item.Mime = d.GetAttribute("mime");
                item.Acl = d.GetAttribute("acl");
                if (d.HasAttribute("image"))
                    item.Image = Convert.FromBase64String(d.GetAttribute("image"));
                Documents.Add(item);
                foreach (Match w in Regex.Matches((item.Title + " " + item.Text).ToLower(), "\\w{2,}"))
                    Words[w.Value] = (Words.ContainsKey(w.Value) ? Words[w.Value] : 0) + 1;
            }
        }

        private static void Read(XmlElement root, string path, List<filter> list)
        {
            foreach (XmlElement e in root.SelectNodes(path))
            {
                filter f = new filter();
                f.id = int.Parse(e.GetAttribute("id"));
                f.key = e.GetAttribute("key");
                f.name = e.GetAttribute("name");
                f.group = e.HasAttribute("group") ? int.Parse(e.GetAttribute("group")) : 0;
                f.days = e.HasAttribute("days") ? int.Parse(e.GetAttribute("days")) : 0;
                f.image = e.GetAttribute("image") == "true";
                list.Add(f);
            }
        }

        private static string Absolute(string url, string siteUrl)
        {
            return url.StartsWith("/") ? siteUrl.TrimEnd('/') + url : url;
        }

        public Document Find(string url)
        {
            return Documents.Find(delegate(Document d) { return d.Url == url; });
        }

        /// <summary>The documents that hold every word and phrase of the query and, for related:,
        /// share a category with that address, among those the user tokens may read; with the
        /// number of matches as rank.</summary>
        public List<KeyValuePair<Document, int>> Match(Query query, bool stemming, string userTokens)
        {
            List<KeyValuePair<Document, int>> matches = new List<KeyValuePair<Document, int>>();
            Document related = query.Related == null ? null : Find(query.Related);
            if (query.Related != null && related == null)
                return matches;
            foreach (Document d in Documents)
            {
                if (!d.Readable(userTokens))
                    continue;
                if (related != null && (d == related || !Array.Exists(d.Categories, delegate(int c) { return Array.IndexOf(related.Categories, c) >= 0; })))
                    continue;
                string text = d.Title + " " + d.Text;
                int rank = related != null ? 1 : 0;
                bool all = true;
                foreach (string term in query.Terms(stemming))
                {
                    int n = Regex.Matches(text, term, RegexOptions.IgnoreCase).Count;
                    all &= n > 0;
                    rank += n;
                }
                if (query.Words.Contains("*"))
                    rank++;
                if (all && rank > 0)
                    matches.Add(new KeyValuePair<Document, int>(d, rank));
            }
            return matches;
        }

        /// <summary>The closest word of the index to a word it does not hold, or null.</summary>
        public string Correct(string word)
        {
            if (word == "*" || Words.ContainsKey(word))
                return null;
            string best = null;
            int bestDistance = 3;
            foreach (string w in Words.Keys)
            {
                int d = Distance(word, w);
                if (d < bestDistance || (d == bestDistance && best != null && Words[w] > Words[best]))
                {
                    best = w;
                    bestDistance = d;
                }
            }
            return best;
        }

        private static int Distance(string a, string b)
        {
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
                for (int j = 1; j <= b.Length; j++)
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
            return d[a.Length, b.Length];
        }

        public static void Record(string what)
        {
            lock (recordLock)
                recorded.Add(DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " " + what);
        }

        public static string[] Recorded
        {
            get { lock (recordLock) return recorded.ToArray(); }
        }
    }
}
