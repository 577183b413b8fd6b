/*
 * Translates between the model and the SOAP messages of the search server. GetSearchContext
 * fetches the groups, categories, file formats, ages and languages for one language. Search sends
 * a request's filters as their ids and maps the ids in the answer back through the context it is
 * given, so that context should be the one the request was resolved against. RegisterClick, Notify
 * and GetQueryCompletion each send a single message. No method catches exceptions, so server or
 * network failures reach the caller.
 */
using System;
using System.Collections.Generic;
using SiteSeeker.Control;
using SiteSeeker.WebService;

namespace SiteSeeker.Model
{
    /// <summary>
    /// Turns model objects into requests to the search server and its answers into model objects.
    /// </summary>
    public class SearchEngineFacade
    {
        /// <summary>
        /// The SOAP client that every method calls.
        /// </summary>
        private WebService.SiteSeeker seeker;
        private string interfaceIdentifier;

        /// <summary>interfaceIdentifier names the search interface (page or control) the server
        /// records searches under.</summary>
        public SearchEngineFacade(WebService.SiteSeeker seeker, string interfaceIdentifier)
        {
            this.seeker = seeker;
            this.interfaceIdentifier = interfaceIdentifier;
        }

        public SearchContext GetSearchContext(string language)
        {
            searchContextRequest request = new searchContextRequest();
            request.ilang = language;
            searchContextResponse r = seeker.getSearchContext(request);

            SearchContext context = new SearchContext();
            context.IndexName = r.indexName;
            // Groups are filled before categories so that each category can find its group by id.
            foreach (filter g in r.groups)
                context.Groups.Add(new CategoryGroup(g.id, g.name));
            foreach (filter c in r.categories)
            {
                // A category whose group id the context lacks gets the Empty group and is not
                // listed under any group.
                CategoryGroup group = context.Groups[c.group] ?? CategoryGroup.Empty;
                Category category = new Category(c.id, c.name, 0, group);
                context.Categories.Add(category);
                if (group != CategoryGroup.Empty)
                    group.Categories.Add(category);
            }
            foreach (filter f in r.fileFormats)
                context.FileFormats.Add(new FileFormat(f.id, f.key, f.name, 0, f.image));
            // An age of 0 days is "any": it reaches back without limit.
            foreach (filter a in r.ages)
                context.Ages.Add(new Age(a.id, a.key, a.name, 0, new DateTimeRange(a.days == 0 ? DateTime.MinValue : DateTime.Now.AddDays(-a.days), DateTime.MaxValue)));
            foreach (filter l in r.languages)
                context.Languages.Add(new Language(l.id, l.key, l.name, 0));
            return context;
        }

        /// <summary>responseID names this response at the server, for the clicks on it.</summary>
        public SearchResponse Search(SearchRequest request, SearchContext context, string sessionID, int responseID, bool interactive)
        {
            searchRequest q = new searchRequest();
            q.query = request.Query;
            q.queryExtension = request.QueryExtension;
            // The interface language is read at call time from Lang.CurrentLanguage; the request
            // object carries only its Language filter.
            q.ilang = Compatibility.Lang.CurrentLanguage();
            q.userIdentifier = sessionID;
            q.responseId = responseID;
            q.userTokens = request.UserTokens;
            q.interfaceIdentifier = interfaceIdentifier;
            q.interactive = interactive;
            // Categories go as an array of ids; for example, categories 3 and 7 in the request
            // send { 3, 7 }.
            q.categories = request.Categories.ConvertAll<int>(delegate(Category c) { return c.ID; }).ToArray();
            q.fileFormat = request.FileFormat.ID;
            q.age = request.Age.ID;
            q.language = request.Language.ID;
            q.sortOrder = (int)request.SortOrder;
            q.stemming = request.UseStemming;
            q.batch = request.BatchNumber;
            q.nHitsPerBatch = request.NHitsPerBatch;
            searchResponse r = seeker.search(q);

            // The response's query and batch values come from the server's answer, not from the
            // request.
            SearchResponse response = new SearchResponse(r.query);
            response.Message = r.message;
            response.ResponseID = r.responseId;
            response.NHits = r.nHits;
            response.BatchNumber = r.batch;
            response.NHitsPerBatch = r.nHitsPerBatch;
            foreach (hit h in r.hits)
            {
                Hit hit = new Hit();
                hit.HitNumber = h.hitNr;
                hit.SourceLink = h.url;
                hit.Title = h.title;
                hit.Description = h.description;
                hit.DocumentID = h.documentId;
                // A file format or language id that the context lacks maps to Empty instead of
                // null.
                hit.FileFormat = context.FileFormats[h.fileFormat] ?? FileFormat.Empty;
                hit.Language = context.Languages[h.language] ?? Language.Empty;
                hit.Rank = h.rank;
                hit.ModificationDate = h.date;
                foreach (int id in h.categories)
                    hit.Categories.Add(context.Categories[id]);
                response.Hits.Add(hit);
            }
            foreach (bet b in r.bestBets)
                response.BestBets.Add(new Bet(b.betNr, b.url, b.title, b.description, context.Languages[b.language] ?? Language.Empty, new List<string>(b.keywords), b.external));
            foreach (spellingSuggestion s in r.spellingSuggestions)
                response.SpellingSuggestions.Add(new SpellingSuggestion(s.text, s.html));

            // The counts name filters by id; those the context lacks are left out.
            foreach (filterCount n in r.fileFormats)
                if (context.FileFormats[n.id] != null)
                    response.FileFormats.Add(new FileFormat(context.FileFormats[n.id]) { NDocs = n.nDocs });
            foreach (filterCount n in r.languages)
                if (context.Languages[n.id] != null)
                    response.Languages.Add(new Language(context.Languages[n.id]) { NDocs = n.nDocs });
            foreach (filterCount n in r.ages)
                if (context.Ages[n.id] != null)
                    response.Ages.Add(new Age(context.Ages[n.id]) { NDocs = n.nDocs });
            // Category counts are regrouped: each counted category is copied with its count into a
            // response group, created the first time one of its categories appears. For example,
            // counts for categories 3 and 5, both in group 2, yield one group 2 holding both.
            foreach (filterCount n in r.categories)
            {
                Category c = context.Categories[n.id];
                if (c == null)
                    continue;
                CategoryGroup group = response.Groups[c.Group.ID];
                if (group == null)
                {
                    group = new CategoryGroup(c.Group.ID, c.Group.Name);
                    response.Groups.Add(group);
                }
                // A new Category is made for the response, so the context's Category objects keep
                // their own counts.
                group.AddCategory(new Category(c.ID, c.Name, n.nDocs, group));
            }
            return response;
        }

        public void RegisterClick(Click click)
        {
            clickRequest request = new clickRequest();
            request.url = click.Url;
            request.userIdentifier = click.UserID;
            request.responseId = click.ResponseID;
            // The mode is sent as the ClickMode's number: PageLoad 0, Hit 1, BestBet 2.
            request.mode = (int)click.Mode;
            request.position = click.Position;
            seeker.registerClick(request);
        }

        /// <summary>Tells the server that the page at url was published, so it indexes it again.</summary>
        public void Notify(string url)
        {
            notifyRequest request = new notifyRequest();
            request.url = url;
            seeker.notify(request);
        }

        public QueryCompletionResponse GetQueryCompletion(string prefix, string language)
        {
            queryCompletionRequest request = new queryCompletionRequest();
            request.prefix = prefix;
            request.ilang = language;
            // Only the JSON text of the answer is passed on, unparsed here, to
            // QueryCompletionResponse.
            return new QueryCompletionResponse(seeker.queryCompletion(request).json);
        }
    }
}
