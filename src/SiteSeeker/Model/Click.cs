/*
 * Plain mutable record of one click on a result: its position, URL, mode, user ID and response ID,
 * all set through properties after the parameterless constructor, with no checks on any value.
 */
namespace SiteSeeker.Model
{
    public class Click
    {
        private int position;
        private string userID;
        private string url;
        private ClickMode mode;
        private int responseID;

        public Click()
        {
        }
        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public ClickMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public int ResponseID
        {
            get { return responseID; }
            set { responseID = value; }
        }

    }
}
