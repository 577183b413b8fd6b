namespace SiteSeeker.Model
{
    /// <summary>
    /// Encapsulates a language.
    /// </summary>
    public class Language : SearchFilter
    {
        /// <summary>
        /// The "any" ID is -2. Empty uses it too, so Empty.IsAny is true and Empty.Key returns
        /// "any".
        /// </summary>
        private const int anyID = -2;
        public static new Language Empty = new Language(anyID, string.Empty, "[FILTER MISSING IN CONTEXT]", 0);

        public override int AnyID
        {
            get { return anyID; }
        }

        /// <summary>
        /// Leaves ID 0, which is not the "any" ID here, with an empty key and name.
        /// </summary>
        public Language ()
        {
        }

        /// <summary>
        /// Constructor requires an ID and a human readable name.
        /// </summary>
        public Language(int id, string key, string name, int nDocs)
            : base(id, key, name, nDocs)
        {
        }

        public Language(Language language) : this(language.id, language.key, language.name, language.nDocs)
        {
        }
    }
}
