// Stand-in for the remote search server (not the real product): the SOAP operations the module
// calls, each answered from the document file and the request; it reuses the module's messages.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using SiteSeeker.Util;
using SiteSeeker.WebService;
using Seeker = SiteSeeker.WebService.SiteSeeker;

namespace SearchServer
{
    [WebService(Namespace = Seeker.Namespace)]
    [WebServiceBinding(Name = "SiteSeekerSoap", Namespace = Seeker.Namespace)]
    public class SearchService : System.Web.Services.WebService
    {
        /// <summary>The session keys handed out for the statistics page.</summary>
        public static readonly List<string> SessionKeys = new List<string>();

        private const string Ns = Seeker.Namespace;

        [WebMethod]
        [SoapDocumentMethod(Ns + "/search", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public searchResponse search(searchRequest request)
        {
            Index index = Index.Current;
            Query query = new Query(request.query + " " + request.queryExtension);
            List<KeyValuePair<Document, int>> matches = index.Match(query, request.stemming, request.userTokens);
            filter age = index.Ages.Find(delegate(filter a) { return a.id == request.age; });

            searchResponse r = new searchResponse();
            r.query = request.query;
            r.responseId = request.responseId;
            r.fileFormats = Count(matches, index.FileFormats, delegate(Document d, filter f) { return d.Format == f.id; });
            r.languages = Count(matches, index.Languages, delegate(Document d, filter f) { return d.Language == f.id; });
            r.ages = Count(matches, index.Ages, delegate(Document d, filter f) { return f.days == 0 || d.Date >= DateTime.Today.AddDays(-f.days); });
            r.categories = Count(matches, index.Categories, delegate(Document d, filter f) { return Array.IndexOf(d.Categories, f.id) >= 0; });

            matches.RemoveAll(delegate(KeyValuePair<Document, int> m)
            {
                Document d = m.Key;
                return (request.fileFormat != 0 && d.Format != request.fileFormat)
                    || (request.language != -2 && d.Language != request.language)
                    || (age != null && age.days > 0 && d.Date < DateTime.Today.AddDays(-age.days))
                    || (request.categories.Length > 0 && !Array.Exists(request.categories, delegate(int c) { return Array.IndexOf(d.Categories, c) >= 0; }));
            });
            matches.Sort(delegate(KeyValuePair<Document, int> a, KeyValuePair<Document, int> b)
            {
                int order = request.sortOrder == 1 ? b.Key.Date.CompareTo(a.Key.Date) : b.Value.CompareTo(a.Value);
                return order != 0 ? order : index.Documents.IndexOf(a.Key).CompareTo(index.Documents.IndexOf(b.Key));
            });

            r.nHits = matches.Count;
            r.nHitsPerBatch = Math.Max(1, request.nHitsPerBatch);
            r.batch = Math.Max(1, request.batch);
            List<hit> hits = new List<hit>();
            for (int i = (r.batch - 1) * r.nHitsPerBatch; i < Math.Min(matches.Count, r.batch * r.nHitsPerBatch); i++)
            {
                Document d = matches[i].Key;
                hit h = new hit();
                h.hitNr = i + 1;
                h.url = d.Url;
                h.title = d.Title;
                h.description = d.Text.Length > 160 ? d.Text.Substring(0, 160) + "..." : d.Text;
                h.documentId = d.Id;
                h.fileFormat = d.Format;
                h.language = d.Language;
                h.rank = matches[i].Value;
                h.date = d.Date;
                h.categories = d.Categories;
                hits.Add(h);
            }
            r.hits = hits.ToArray();
            r.bestBets = index.Bets.FindAll(delegate(bet b)
            {
                return Array.Exists(b.keywords, delegate(string k) { return query.Words.Contains(k.Trim().ToLower()); });
            }).ToArray();
            r.spellingSuggestions = Suggest(index, query);
            r.message = request.query.Trim() == "" ? "" : string.Format(request.ilang == "en"
                ? "Your search for <strong>{0}</strong> gave <strong>{1}</strong> hits in <span id=\"essi-wholesite\">{2}</span>."
                : "Din sökning på <strong>{0}</strong> gav <strong>{1}</strong> träffar i <span id=\"essi-wholesite\">{2}</span>.",
                HttpUtility.HtmlEncode(request.query), r.nHits, HttpUtility.HtmlEncode(index.Name));
            if (request.interactive)
                Index.Record(string.Format("search q={0} interface={1} user={2} usertokens={3} hits={4} responseid={5}",
                    request.query, request.interfaceIdentifier, request.userIdentifier, request.userTokens, r.nHits, r.responseId));
            return r;
        }

        private static filterCount[] Count(List<KeyValuePair<Document, int>> matches, List<filter> filters, Func<Document, filter, bool> holds)
        {
            List<filterCount> counts = new List<filterCount>();
            foreach (filter f in filters)
            {
                filterCount n = new filterCount();
                n.id = f.id;
                n.nDocs = matches.FindAll(delegate(KeyValuePair<Document, int> m) { return holds(m.Key, f); }).Count;
                if (n.nDocs > 0 && !(f.key == "any"))
                    counts.Add(n);
            }
            return counts.ToArray();
        }

        /// <summary>The query with each word the index lacks replaced by its closest word.</summary>
        private static spellingSuggestion[] Suggest(Index index, Query query)
        {
            string text = string.Join(" ", query.Words.ToArray()), html = HttpUtility.HtmlEncode(text);
            bool changed = false;
            foreach (string w in query.Words)
            {
                string correct = index.Correct(w);
                if (correct == null)
                    continue;
                changed = true;
                text = Regex.Replace(text, "\\b" + Regex.Escape(w) + "\\b", correct);
                html = Regex.Replace(html, "\\b" + Regex.Escape(HttpUtility.HtmlEncode(w)) + "\\b", "<strong>" + correct + "</strong>");
            }
            if (!changed)
                return new spellingSuggestion[0];
            spellingSuggestion s = new spellingSuggestion();
            s.text = text;
            s.html = html;
            return new spellingSuggestion[] { s };
        }

        [WebMethod]
        [SoapDocumentMethod(Ns + "/getSearchContext", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public searchContextResponse getSearchContext(searchContextRequest request)
        {
            Index index = Index.Current;
            searchContextResponse r = new searchContextResponse();
            r.indexName = index.Name;
            r.groups = index.Groups.ToArray();
            r.categories = index.Categories.ToArray();
            r.fileFormats = index.FileFormats.ToArray();
            r.ages = index.Ages.ToArray();
            r.languages = index.Languages.ToArray();
            return r;
        }

        /// <summary>The stored copy of a document with {KWIC-HEAD}, {KWIC-BODY} and each match of
        /// the query marked as kwic0, kwic1 ...; an image's thumbnail.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/getCachedPage", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public CachedPageResponse getCachedPage(getCachedPageRequest3 request)
        {
            CachedPageResponse r = new CachedPageResponse();
            Document d = Index.Current.Find(request.url);
            if (d == null || !d.Readable(request.userTokens))
            {
                r.message = "Sidan " + HttpUtility.HtmlEncode(request.url) + " finns inte i indexet.";
                return r;
            }
            r.ok = true;
            if (request.responseId != 0)
                Index.Record(string.Format("cache view url={0} user={1} responseid={2} hitnr={3}", request.url, request.userIdentifier, request.responseId, request.hitNr));
            if (d.Image != null)
            {
                r.thumbnail = new thumbnail();
                r.thumbnail.mimeType = d.Mime;
                r.thumbnail.image = d.Image;
                return r;
            }
            Query query = new Query(request.query);
            r.query = request.query;
            Regex pattern = query.Pattern(true);
            string body = "<h1>" + Mark(d.Title, pattern, r) + "</h1>\n<p>" + Mark(d.Text, pattern, r) + "</p>";
            if (query.Words.Contains("*") && query.Words.Count == 1 && query.Phrases.Count == 0)
                r.type = "NO_TERMS_TO_MARK";
            else if (r.nmarks == 0 && pattern != null && pattern.IsMatch(d.Url))
                r.type = "URL";
            else
                r.type = query.Phrases.Count == 0 ? "WORD" : query.Words.Count == 0 ? "PHRASE" : "WORD&PHRASE";
            r.page = "<html><head><meta charset=\"utf-8\" /><title>" + HttpUtility.HtmlEncode(d.Title) + "</title>\n{KWIC-HEAD}\n</head><body>\n{KWIC-BODY}\n" + body + "\n</body></html>";
            return r;
        }

        /// <summary>The text, HTML-encoded, with each match of the pattern marked and counted.</summary>
        private static string Mark(string text, Regex pattern, CachedPageResponse r)
        {
            StringBuilder html = new StringBuilder();
            int at = 0;
            if (pattern != null)
                foreach (Match m in pattern.Matches(text))
                {
                    html.Append(HttpUtility.HtmlEncode(text.Substring(at, m.Index - at)));
                    html.Append("<a name=\"kwic" + r.nmarks++ + "\" class=\"kwic\">" + HttpUtility.HtmlEncode(m.Value) + "</a>");
                    at = m.Index + m.Length;
                }
            return html.Append(HttpUtility.HtmlEncode(text.Substring(at))).ToString();
        }

        [WebMethod]
        [SoapDocumentMethod(Ns + "/getStatsAccess", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public StatsAccessResponse getStatsAccess(statsAccessRequest request)
        {
            StatsAccessResponse r = new StatsAccessResponse();
            using (TripleDES des = TripleDES.Create())
                r.sessionKey = HexEncoding.ToString(des.Key);
            lock (SessionKeys)
                SessionKeys.Add(r.sessionKey);
            Uri self = HttpContext.Current.Request.Url;
            r.infoUrl = self.GetLeftPart(UriPartial.Authority) + VirtualPathUtility.ToAbsolute("~/Stats.aspx");
            return r;
        }

        [WebMethod]
        [SoapDocumentMethod(Ns + "/registerClick", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void registerClick(clickRequest request)
        {
            Index.Record(string.Format("click mode={0} position={1} url={2} user={3} responseid={4}",
                (SiteSeeker.Model.ClickMode)request.mode, request.position, request.url, request.userIdentifier, request.responseId));
        }

        [WebMethod]
        [SoapDocumentMethod(Ns + "/notify", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void notify(notifyRequest request)
        {
            Index.Record("published url=" + request.url);
        }

        /// <summary>The index's words that start with the prefix, most frequent first, as JSON.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/queryCompletion", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public queryCompletionResponse queryCompletion(queryCompletionRequest request)
        {
            string prefix = (request.prefix ?? "").Trim().ToLower();
            List<KeyValuePair<string, int>> words = new List<KeyValuePair<string, int>>();
            foreach (KeyValuePair<string, int> w in Index.Current.Words)
                if (prefix != "" && w.Key.StartsWith(prefix))
                    words.Add(w);
            words.Sort(delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b) { return b.Value != a.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key); });
            List<string> suggestions = new List<string>();
            for (int i = 0; i < words.Count && i < 10; i++)
                suggestions.Add("\"" + HttpUtility.JavaScriptStringEncode(words[i].Key) + "\"");
            queryCompletionResponse r = new queryCompletionResponse();
            r.json = "{\"query\":\"" + HttpUtility.JavaScriptStringEncode(prefix) + "\",\"suggestions\":[" + string.Join(",", suggestions.ToArray()) + "]}";
            return r;
        }

        [WebMethod]
        [SoapDocumentMethod(Ns + "/ping", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool ping()
        {
            return true;
        }
    }
}
