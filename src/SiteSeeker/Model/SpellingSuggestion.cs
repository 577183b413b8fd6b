/*
 * Holds one spelling suggestion as plain text and as HTML; both are passed in and settable without
 * any encoding or check here.
 */
namespace SiteSeeker.Model
{
    public class SpellingSuggestion
    {
        private string text;
        private string html;

        public SpellingSuggestion(string text, string html)
        {
            this.text = text;
            this.html = html;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Html
        {
            get { return html; }
            set { html = value; }
        }
    }
}
