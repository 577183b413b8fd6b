/*
 * Holds a query completion result as a raw JSON string; only code in the same assembly can create
 * one.
 */
using System;

namespace SiteSeeker.Model
{
    public class QueryCompletionResponse
    {
        private string jsonResponse;

        internal QueryCompletionResponse(string jsonResponse)
        {
            this.jsonResponse = jsonResponse;
        }

        public String JsonResponse
        {
            get { return jsonResponse; }
        }

    }
}
