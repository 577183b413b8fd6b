/*
 * Calls the search server over SOAP with document-literal messages in one namespace, and defines
 * the plain classes serialized as those messages. Each client method passes its request object to
 * Invoke under the operation's name and, where the operation answers, casts the first returned
 * element to the response type. The message classes carry only public fields, which the XML
 * serializer maps to elements of the same names, so renaming a field changes what goes over the
 * wire.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace SiteSeeker.WebService
{
    /// <summary>
    /// SOAP client of the search server. Each method is one server operation; the request and
    /// response classes below are the messages both sides exchange.
    /// </summary>
    [WebServiceBinding(Name = "SiteSeekerSoap", Namespace = SiteSeeker.Namespace)]
    public class SiteSeeker : SoapHttpClientProtocol
    {
        /// <summary>
        /// Each operation's SOAP action is this namespace, a slash and the operation name, as
        /// urn:siteseeker:webservice/search; requests and responses share the namespace.
        /// </summary>
        public const string Namespace = "urn:siteseeker:webservice";

        [SoapDocumentMethod(Namespace + "/search", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public searchResponse search(searchRequest request)
        {
            // Invoke returns an array of results whose element 0 is the return value.
            return (searchResponse)Invoke("search", new object[] { request })[0];
        }

        [SoapDocumentMethod(Namespace + "/getSearchContext", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public searchContextResponse getSearchContext(searchContextRequest request)
        {
            return (searchContextResponse)Invoke("getSearchContext", new object[] { request })[0];
        }

        [SoapDocumentMethod(Namespace + "/getCachedPage", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public CachedPageResponse getCachedPage(getCachedPageRequest3 request)
        {
            return (CachedPageResponse)Invoke("getCachedPage", new object[] { request })[0];
        }

        [SoapDocumentMethod(Namespace + "/getStatsAccess", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public StatsAccessResponse getStatsAccess(statsAccessRequest request)
        {
            return (StatsAccessResponse)Invoke("getStatsAccess", new object[] { request })[0];
        }

        [SoapDocumentMethod(Namespace + "/registerClick", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public void registerClick(clickRequest request)
        {
            // The operation returns no value, so Invoke's result is dropped.
            Invoke("registerClick", new object[] { request });
        }

        [SoapDocumentMethod(Namespace + "/notify", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public void notify(notifyRequest request)
        {
            Invoke("notify", new object[] { request });
        }

        [SoapDocumentMethod(Namespace + "/queryCompletion", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public queryCompletionResponse queryCompletion(queryCompletionRequest request)
        {
            return (queryCompletionResponse)Invoke("queryCompletion", new object[] { request })[0];
        }

        [SoapDocumentMethod(Namespace + "/ping", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal)]
        public bool ping()
        {
            // Sends no arguments and returns the server's boolean; a transport or SOAP failure
            // throws instead, which the settings page shows as a failed connection.
            return (bool)Invoke("ping", new object[0])[0];
        }
    }

    /// <summary>
    /// The search message: filters go as ids from the search context, and responseId names the
    /// response for later clicks.
    /// </summary>
    public class searchRequest
    {
        public string query;
        public string queryExtension;
        public string ilang;
        public string userIdentifier;
        public string userTokens;
        public string interfaceIdentifier;
        /// <summary>
        /// Chosen by the caller before the search; the answer carries a responseId of its own.
        /// </summary>
        public int responseId;
        public bool interactive;
        /// <summary>
        /// Ids of the chosen categories; each other filter takes a single id.
        /// </summary>
        public int[] categories;
        public int fileFormat;
        public int age;
        public int language;
        public int sortOrder;
        public bool stemming;
        /// <summary>
        /// Number of the batch asked for, counting from 1.
        /// </summary>
        public int batch;
        public int nHitsPerBatch;
    }

    /// <summary>How many of the query's matches fall under the filter with this id.</summary>
    public class filterCount
    {
        public int id;
        public int nDocs;
    }

    public class hit
    {
        public int hitNr;
        public string url;
        public string title;
        public string description;
        public string documentId;
        public int fileFormat;
        public int language;
        public int rank;
        public DateTime date;
        /// <summary>
        /// Category ids, which the facade resolves against the search context.
        /// </summary>
        public int[] categories;
    }

    public class bet
    {
        public int betNr;
        public string url;
        public string title;
        public string description;
        public int language;
        public bool external;
        public string[] keywords;
    }

    public class spellingSuggestion
    {
        public string text;
        public string html;
    }

    /// <summary>
    /// The answer to search; the four filterCount arrays give per-filter match counts by id.
    /// </summary>
    public class searchResponse
    {
        public string query;
        public string message;
        public int responseId;
        /// <summary>
        /// Matches of the whole query, while hits holds only this batch.
        /// </summary>
        public int nHits;
        public int batch;
        public int nHitsPerBatch;
        public hit[] hits;
        public bet[] bestBets;
        public spellingSuggestion[] spellingSuggestions;
        public filterCount[] fileFormats;
        public filterCount[] languages;
        public filterCount[] ages;
        public filterCount[] categories;
    }

    public class searchContextRequest
    {
        public string ilang;
    }

    /// <summary>One filter of the search context: a category (with its group), a category group,
    /// a file format, an age (with its length in days) or a language.</summary>
    public class filter
    {
        public int id;
        public string key;
        public string name;
        /// <summary>
        /// Read by the facade only for categories: the id of the category's group.
        /// </summary>
        public int group;
        /// <summary>
        /// Read only for ages; 0 means no limit back in time.
        /// </summary>
        public int days;
        /// <summary>
        /// Read only for file formats and passed to FileFormat unchanged.
        /// </summary>
        public bool image;
    }

    public class searchContextResponse
    {
        public string indexName;
        public filter[] categories;
        public filter[] groups;
        public filter[] fileFormats;
        public filter[] ages;
        public filter[] languages;
    }

    public class getCachedPageRequest3
    {
        public string ilang;
        public string url;
        public int version;
        public string query;
        public string userIdentifier;
        public int responseId;
        public int hitNr;
        public string userTokens;
    }

    public class thumbnail
    {
        public string mimeType;
        public byte[] image;
    }

    public class CachedPageResponse
    {
        public bool ok;
        public string message;
        public thumbnail thumbnail;
        public string query;
        public int nmarks;
        public string type;
        public string page;
    }

    /// <summary>
    /// Has no fields, so the call sends an empty element.
    /// </summary>
    public class statsAccessRequest
    {
    }

    public class StatsAccessResponse
    {
        public string infoUrl;
        public string sessionKey;
    }

    public class clickRequest
    {
        public string url;
        public string userIdentifier;
        public int responseId;
        public int mode;
        public int position;
    }

    public class notifyRequest
    {
        public string url;
    }

    public class queryCompletionRequest
    {
        public string prefix;
        public string ilang;
    }

    /// <summary>
    /// The completions come back as a single JSON string.
    /// </summary>
    public class queryCompletionResponse
    {
        public string json;
    }
}
