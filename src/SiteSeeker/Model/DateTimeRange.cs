using System;

namespace SiteSeeker.Model
{
    public class DateTimeRange
    {
        /// <summary>
        /// These are day counts. A month is always 30 days and a year 365.
        /// </summary>
        public const int Week = 7;
        public const int Month = 30;
        public const int Year = 365;

        private DateTime from;
        public DateTime From { get { return from; } }

        private DateTime to;
        public DateTime To { get { return to; } }
        
        private int nDays;
        
        public DateTimeRange(DateTime from, DateTime to)
        {
            this.to = to;
            this.from = from;
            // Days are cut off, so 36 hours gives 1. A range that runs backwards gives a negative
            // count. MinValue to MaxValue still fits in an int.
            long diffInSeconds = (to.Ticks - from.Ticks) / TimeSpan.TicksPerSecond;
            this.nDays = (int)(diffInSeconds / 3600 / 24);
        }

        public int NDays
        {
            get { return nDays; }
        }
    }
}
