/*
 * Serves a stored copy of a document with the query's matches marked. Page_Load reads url, q and
 * ilang, sends a cached-page request to the search web service, and then writes an error text, a
 * thumbnail image, or the stored HTML page. For the HTML case it first fills the protected text
 * and anchor fields from the response's match count and match type, then renders the KwicHeader
 * and KwicBody placeholders and substitutes their output into the page. The service client is
 * created lazily by Seeker. Each branch of Page_Load finishes with Response.End.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SiteSeeker.Compatibility;
using SiteSeeker.Util;

namespace development.search
{
    public class ShowCache : System.Web.UI.Page
    {
        /// <summary>
        /// Created on the first read of Seeker and reused for the rest of the request.
        /// </summary>
        private SiteSeeker.WebService.SiteSeeker _seeker = null;

        protected System.Web.UI.WebControls.PlaceHolder KwicHeader;
        protected System.Web.UI.WebControls.PlaceHolder KwicBody;
        /// <summary>
        /// "#kwic0" and "#kwic" plus the last mark's index when there are marks, and empty strings
        /// when there are none.
        /// </summary>
        protected string firstAnchor;
        protected string lastAnchor;
        protected string baseUrl;
        protected string description;
        protected string disclaimer;
        protected string docUrl;
        protected string ilang;

        private void Page_Load(object sender, EventArgs e)
        {
            // RemoveHtmlTags turns a missing parameter into an empty string, so the null checks
            // below in practice test for empty.
            string url = UrlBuilder.RemoveHtmlTags( Request.QueryString["url"] );
            string query = UrlBuilder.RemoveHtmlTags( Request.QueryString["q"] );
            ilang = UrlBuilder.RemoveHtmlTags( Request.QueryString["ilang"] );
            if ((null != url) && url != "")
            {
                // An empty q is sent to the service as "*".
                if ((query == null) || (query == string.Empty))
                {
                    query = "*";
                }

                if ((null == ilang) || (ilang == string.Empty))
                {
                    ilang = "sv";
                }

                SiteSeeker.WebService.getCachedPageRequest3 cacheRequest = new SiteSeeker.WebService.getCachedPageRequest3();
                cacheRequest.ilang = ilang;
                cacheRequest.url = url;
                cacheRequest.version = 4;
                cacheRequest.query = query;

                // The tracking fields are sent only when all three parameters are present. The id
                // comes from GetSessionID, which checks only that uaid has three parts and not its
                // address or age.
                if (Request["uaid"] != null && Request["resid"] != null && Request["hitnr"] != null)
                {
                    cacheRequest.userIdentifier = SiteSeeker.Util.Session.GetSessionID(Request["uaid"]);
                    cacheRequest.responseId = ParameterConv.GetInt(Request["resid"]);
                    cacheRequest.hitNr = ParameterConv.GetInt(Request["hitnr"]);
                }
                SiteSeeker.Environment.GlobalSettings settings = new SiteSeeker.Environment.GlobalSettings();
                // User tokens are sent only when permission checking is enabled in the global
                // settings.
                if (settings.CheckPermissions)
                    cacheRequest.userTokens = SiteSeeker.Compatibility.Security.GetRoleList();

                SiteSeeker.WebService.CachedPageResponse r;

                try
                {
                    // Seeker is read inside the try, so a failure while creating the client also
                    // ends with the fixed error text.
                    r = Seeker.getCachedPage(cacheRequest);
                }
                catch
                {
                    Response.Write("Ett tillfälligt fel har uppstått. Kunde inte hämta cachad sida.");
                    Response.End();
                    return;
                }

                // When the service reports failure, its message is written unchanged as a UTF-8
                // HTML response.
                if (!r.ok)
                {
                    Response.AddHeader("Content-Type", "text/html; charset=UTF-8");
                    Response.Write(r.message);
                    Response.End();
                    return;
                }

                // A thumbnail in the response is written as raw bytes with its own MIME type
                // instead of the HTML page.
                if (r.thumbnail != null)
                {
                    Response.AddHeader("Content-Type", r.thumbnail.mimeType);
                    Response.BinaryWrite(r.thumbnail.image);
                    Response.End();
                    return;
                }

                Response.AddHeader("Content-Type", "text/html");

			    // Both URLs are HTML-encoded because they are inserted into href attributes below.
			    baseUrl = UrlBuilder.HtmlEncode(Request.RawUrl);

                docUrl = UrlBuilder.HtmlEncode(url);

                // From here on, query holds the service's encoded query, or empty if none is
                // returned, not the submitted q.
                query = string.Empty;
                if (null != r.query)
                {
                    query = UrlBuilder.HtmlEncode(r.query);
                }

                // The request above was sent with the original case, but every Translate call from
                // here gets the upper-case code, for example "SV".
                ilang = ilang.ToUpper();

                // The text depends on nmarks (more than one, exactly one, or otherwise) and on
                // r.type. Because default shares the WORD case, an unknown type is described as
                // words.
                if (r.nmarks > 1)
                {
                    switch(r.type)
                    {
                        case "WORD":
                        default:
                            description = "<strong>" + r.nmarks + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/words", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) +" <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang) + "<br />" +
                                Lang.Translate("/siteseeker/kwic/goto", ilang) + " [ <a href=\"javascript:SiteSeekerGoToNext()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/next", ilang) + "</a> | <a href=\"javascript:SiteSeekerGoToPrev()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/previous", ilang) + "</a> ] " +
                                Lang.Translate("/siteseeker/kwic/occurrence", ilang);
                            break;
                        case "WORD&PHRASE":
                            description = "<strong>" + r.nmarks + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/wordsandphrases", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) +" <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang) + "<br />" +
                                Lang.Translate("/siteseeker/kwic/goto", ilang) + " [ <a href=\"javascript:SiteSeekerGoToNext()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/next", ilang) + "</a> | <a href=\"javascript:SiteSeekerGoToPrev()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/previous", ilang) + "</a> ] " +
                                Lang.Translate("/siteseeker/kwic/occurrence", ilang);
                            break;
                        case "PHRASE":
                            description = "<strong>" + r.nmarks + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/phrases", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) +" <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang) + "<br />" +
                                Lang.Translate("/siteseeker/kwic/goto", ilang) + " [ <a href=\"javascript:SiteSeekerGoToNext()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/next", ilang) + "</a> | <a href=\"javascript:SiteSeekerGoToPrev()\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/previous", ilang) + "</a> ] " +
                                Lang.Translate("/siteseeker/kwic/occurrence", ilang);
                            break;
                    }

                    // The disclaimer is the same in all three branches and links to the live
                    // document URL.
                    disclaimer = Lang.Translate("/siteseeker/kwic/pageupdated", ilang) + " <a href=\"" + docUrl +
                        "\">" + Lang.Translate("/siteseeker/kwic/thelatestversion", ilang) + "</a>.";

                    firstAnchor = "#kwic0";
                    // For nmarks 5 the anchors run from "#kwic0" to "#kwic4".
                    lastAnchor = "#kwic" + (r.nmarks - 1);

                }
                else if (r.nmarks == 1)
                {
                    switch(r.type)
                    {
                        case "WORD":
                        default:
                            // With a single mark, the text links straight to the current raw URL
                            // plus "#kwic0" instead of offering next and previous links.
                            description = "<strong>1</strong> " + Lang.Translate("/siteseeker/kwic/word", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatches", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/canbefound", ilang) + " <a href=\"" + baseUrl + "#kwic0\" target=\"_self\">" +
                                Lang.Translate("/siteseeker/kwic/here", ilang) + "</a>.";
                            break;
                        case "WORD&PHRASE":
                            description = "<strong>1</strong> " + Lang.Translate("/siteseeker/kwic/wordorphrase", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatches", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/canbefound", ilang) + " <a href=\"" + baseUrl +
                                "#kwic0\" target=\"_self\">" + Lang.Translate("/siteseeker/kwic/here", ilang) + "</a>.";
                            break;
                        case "PHRASE":
                            description = "<strong>1</strong> " + Lang.Translate("/siteseeker/kwic/phrase", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatches", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/canbefound", ilang) + " <a href=\"" + baseUrl +
                                "#kwic0\" target=\"_self\">" + Lang.Translate("/siteseeker/kwic/here", ilang) + "</a>.";
                            break;
                    }

                    disclaimer = Lang.Translate("/siteseeker/kwic/pageupdated", ilang) + " <a href=\"" + docUrl + 
                        "\">" + Lang.Translate("/siteseeker/kwic/thelatestversion", ilang) + "</a>.";

                    firstAnchor = "#kwic0";
                    lastAnchor = "#kwic0";
                }
                else
                {
                    // Here nmarks is zero or less. Only this branch handles URL, which shows the
                    // encoded document URL after the translated text, and NO_TERMS_TO_MARK, which
                    // leaves the description empty.
                    switch(r.type)
                    {
                        case "WORD":
                        default:
                            description = 
                                "<strong>" + Lang.Translate("/siteseeker/kwic/no", ilang) + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/words", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang);
                            break;
                        case "WORD&PHRASE":
                            description = 
                                "<strong>" + Lang.Translate("/siteseeker/kwic/no", ilang) + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/wordsorphrases", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang);
                            break;
                        case "PHRASE":
                            description = 
                                "<strong>" + Lang.Translate("/siteseeker/kwic/no", ilang) + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/phrases", ilang) + " " +
                                Lang.Translate("/siteseeker/kwic/thatmatch", ilang) + " <strong>" + query + "</strong> " +
                                Lang.Translate("/siteseeker/kwic/weremarked", ilang);
                            break;
                        case "URL":
                            description = Lang.Translate("/siteseeker/kwic/matchingurl", ilang) + docUrl;
                            break;
                        case "NO_TERMS_TO_MARK":
                            description = "";
                            break;
                    }

                    disclaimer = Lang.Translate("/siteseeker/kwic/pageupdated", ilang) + " <a href=\"" + docUrl +
                        "\">" + Lang.Translate("/siteseeker/kwic/thelatestversion", ilang) + "</a>.";

                    firstAnchor = "";
                    lastAnchor = "";
                }

                // The placeholders are rendered only after all fields above are set, so anything
                // in them that reads those fields sees the final values.
                System.IO.StringWriter kwicHeaderWriter = new System.IO.StringWriter();
                HtmlTextWriter kwicHeaderHtmlWriter = new HtmlTextWriter( kwicHeaderWriter );
                System.IO.StringWriter kwicBodyWriter = new System.IO.StringWriter();
                HtmlTextWriter kwicBodyHtmlWriter = new HtmlTextWriter( kwicBodyWriter );

                KwicHeader.RenderControl( kwicHeaderHtmlWriter );
                string htmlHeader = kwicHeaderWriter.ToString();

                KwicBody.RenderControl( kwicBodyHtmlWriter );
                string htmlBody = kwicBodyWriter.ToString();

                string text = r.page;
                // Each marker is replaced by the rendered placeholder HTML. A page without the
                // markers is written unchanged.
                text = text.Replace( "{KWIC-HEAD}", htmlHeader );
                text = text.Replace( "{KWIC-BODY}", htmlBody );
                
                Response.Write( text );
                Response.End();
            }
            else
            {
                // Reached when the url parameter is missing or empty or consists only of tags.
                Response.Write("Ingen URL angiven.");
                Response.End();
            }
        }

        /// <summary>
        /// Joins the values with ", ", for example {1, 2, 3} gives "1, 2, 3", and an empty array
        /// gives an empty string.
        /// </summary>
        public static string IntArrayToString( int[] array )
        {
            string text = "";
            for( int i = 0; i < array.GetLength(0); i++ )
            {
                if( i > 0 ) text += ", ";
                text += array[i].ToString();
            }
            return text;
        }

        /// <summary>
        /// Reads the client from a fresh GlobalSettings object only while _seeker is still null.
        /// </summary>
        protected SiteSeeker.WebService.SiteSeeker Seeker
		{
			get
			{
                if( _seeker == null )
                {
                    SiteSeeker.Environment.GlobalSettings settings = new SiteSeeker.Environment.GlobalSettings();
					_seeker = settings.SeekerWebService;
				}

				return _seeker;
			}
		}


        /// <summary>
        /// Page_Load is attached to Load here, before base.OnInit runs.
        /// </summary>
        override protected void OnInit( EventArgs e )
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
     }
}
