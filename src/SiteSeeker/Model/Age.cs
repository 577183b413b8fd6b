/*
 * Age filter that carries a date range besides the shared SearchFilter id, key, name and document
 * count.
 */
namespace SiteSeeker.Model
{
	public class Age : SearchFilter
	{
        private const int anyID = 0;

        private DateTimeRange dateTimeRange;

        /// <summary>
        /// Empty uses the any id 0, so Empty.IsAny is true and its Key reads "any"; its range spans
        /// all representable dates.
        /// </summary>
        public static new Age Empty = new Age(anyID, string.Empty, "[FILTER MISSING IN CONTEXT]", 0, new DateTimeRange(System.DateTime.MinValue, System.DateTime.MaxValue));

        public override int AnyID
        {
            get { return anyID; }
        }

        public Age(int id, string key, string name, int nDocs, DateTimeRange dateTimeRange)
            : base(id, key, name, nDocs)
        {
            this.dateTimeRange = dateTimeRange;
        }

        public Age(Age age) : this(age.id, age.key, age.name, age.nDocs, age.dateTimeRange)
        {
        }
		
        public DateTimeRange DateTimeRange
        {
            get { return dateTimeRange; }
        }
	}
}
