/*
 * Category group filter holding its categories; AddCategory keeps the group's document count equal
 * to the sum of the counts added through it.
 */
namespace SiteSeeker.Model
{
	public class CategoryGroup : SearchFilter
	{
        private SearchFilterCollection<Category> categories = new SearchFilterCollection<Category>();
        public static new CategoryGroup Empty = new CategoryGroup(0, "[FILTER MISSING IN CONTEXT]");

        public CategoryGroup (int id, string name)
            : base(id, name, 0)
        {
        }

        public CategoryGroup(int id, string name, int nDocs)
            : base(id, name, nDocs)
        {
        }

        public SearchFilterCollection<Category> Categories
        {
            get { return categories; }
        }

        public void AddCategory(Category c)
        {
            NDocs += c.NDocs;
            // Adding through Categories directly skips this sum, so NDocs then stays unchanged.
            Categories.Add(c);
        }
	}
}
