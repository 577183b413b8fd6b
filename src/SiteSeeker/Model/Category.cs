namespace SiteSeeker.Model
{
	/// <summary>
	/// Encapsulates a category.
	/// </summary>
	public class Category : SearchFilter
	{
        /// <summary>
        /// The "any" ID here is 126, not 0. Empty uses 126 as well, so it counts as "any", and the
        /// form leaves it out of the checkbox lists.
        /// </summary>
        private const int anyID = 126;

        private CategoryGroup group;

        /// <summary>
        /// The base constructor gets an empty key, so Key is "any" for the any-category and empty
        /// for all others.
        /// </summary>
        public static new Category Empty = new Category(anyID, "[FILTER MISSING IN CONTEXT]", 0, CategoryGroup.Empty);

        public override int AnyID
        {
            get { return anyID; }
        }

        /// <summary>
		/// Constructor requires an ID and a human readable name.
		/// </summary>
		public Category(int id, string name, int nDocs, CategoryGroup group)
            : base(id, string.Empty, name, nDocs)
        {
            this.group = group;
        }

        public CategoryGroup Group
        {
            get { return group; }
        }
	}
}
