/*
 * Pairs a date range, built here from the from and to dates with its day count computed at
 * construction, with a flag telling whether all documents have dates.
 */
namespace SiteSeeker.Model
{
    public class DateTimeInfo
    {
        private DateTimeRange range;
        private bool allDocsHaveDates;

        public DateTimeInfo(System.DateTime from, System.DateTime to, bool allDocsHaveDates)
        {
            range = new DateTimeRange(from, to);
            this.allDocsHaveDates = allDocsHaveDates;
        }

        public DateTimeRange DateTimeRange { get { return range; } }

        public bool AllDocsHaveDates { get { return allDocsHaveDates; } }
    }
}
