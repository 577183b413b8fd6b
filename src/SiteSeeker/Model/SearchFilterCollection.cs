/*
 * List of search filters with a null-ignoring Add, an any-aware emptiness test, and lookups by
 * name or ID that return null when nothing matches.
 */
using System.Collections.Generic;

namespace SiteSeeker.Model
{
    public class SearchFilterCollection<T> : List<T> where T : SearchFilter
    {
        /// <summary>
        /// This hides List.Add, so nulls are dropped only when adding through a
        /// SearchFilterCollection reference.
        /// </summary>
        public new void Add(T filter)
        {
            if (filter != null)
                base.Add(filter);
        }

		/// <summary>
		/// Returns true for no filters or for a single filter that IsAny; [Any] gives true and
		/// [Any, PDF] gives false.
		/// </summary>
		public bool IsEmpty()
		{
			if (this.Count == 0)
				return true;

			// Check if the only filter is "any"
			else if (this.Count > 1)
				return false;
			else
				foreach (T f in this)
					return f.IsAny;

			return false;
		}

		public T this[string name]
		{
			get
			{
				if (name == null || name == string.Empty)
					return null;

				// Names are compared exactly and case-sensitively, and the first match wins.
				foreach (T f in this)
					if (f.Name == name)
						return f;

				return null;
			}
		}

        /// <summary>
        /// This hides the positional indexer of List: on a SearchFilterCollection reference, [5]
        /// returns the first filter with ID 5, or null, not the sixth element.
        /// </summary>
        public T this[int id]
        {
            get
            {
                foreach (T f in this)
                    if (f.ID == id)
                        return f;

                return null;
            }
        }

        public bool ContainsID(int id)
        {
            foreach (T f in this)
                if (f.ID == id)
                    return true;

            return false;
        }

        public bool ContainsID(string id)
        {
            // Will throw an exception if id is not numeric.
            // Currently it is used only when the value is numeric.
            return this.ContainsID(int.Parse(id));
        }

        public List<T> AllElementsExcept(params int[] ids)
        {
            // Keeps list order and compares by ID; calling with no ids returns a copy of the whole
            // list.
            List<T> elements = new List<T>(this.Count);

            foreach (T s in this)
                if (!this.ArrayContainsID(ids, s.ID))
                    elements.Add(s);

            return elements;
        }

        private bool ArrayContainsID(int[] array, int id)
        {
            foreach (int i in array)
                if (id == i)
                    return true;

            return false;
        }
    }
}
