namespace SiteSeeker.Model
{
	/// <summary>
	/// Encapsulates information about filter related information
	/// </summary>
    public class SearchFilter
    {
        protected int id;

        protected int nDocs;

        protected string name = string.Empty;
        protected string key = string.Empty;

        /// <summary>
        /// ID 0 equals the base AnyID, so this Empty counts as "any".
        /// </summary>
        public static SearchFilter Empty = new SearchFilter(0, "[FILTER MISSING IN CONTEXT]", 0);

        public SearchFilter()
        {
        }

        public SearchFilter(int id, string key, string name, int nDocs)
        {
            this.Key = key;
            this.ID = id;
            this.Name = name;
            this.NDocs = nDocs;
        }

        public SearchFilter (int id, string name, int nDocs) : this(id, string.Empty, name, nDocs)
        {
        }

        /// <summary>
		/// The unique identifier for some instance of SearchFilter.
		/// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Identifier for the meta filter. Used when user picked alternative "All categories" etc.
        /// </summary>
        public virtual int AnyID
        {
            get { return 0; }
        }

		/// <summary>
		/// This identifier is common to language filters. It corresponds to search engine's "language" query parameter.
		/// </summary>
        public string Key
        {
            // The "any" filter always reports the key "any", whatever key was stored.
            get
            {
                if (IsAny)
                    return "any";

                return key;
            }
            set
            {
                key = value ?? string.Empty;
            }
        }

        /// <summary>
        /// The value of human readable name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value ?? string.Empty;
            }
        }

        public int NDocs
        {
            get { return nDocs; }
            set { nDocs = value; }
        }

        /// <summary>
        /// Equality looks only at the exact runtime type and the ID. Name, key and counts are
        /// ignored, and a subclass instance never equals a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj.GetType() != this.GetType())
                return false;

            SearchFilter b = (SearchFilter)obj;
            return b.ID == this.ID;
        }

        /// <summary>
        /// Hashing is by ID alone. Changing ID after an object is added to a hashed set or
        /// dictionary leaves it under the old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.id.GetHashCode();
        }

        public bool IsAny
        {
            // Compares against the subclass's AnyID: 0, 126 or -2.
            get { return this.id == this.AnyID; }
        }
    }
}
