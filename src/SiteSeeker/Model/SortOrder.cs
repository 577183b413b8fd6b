/*
 * Orders of hits; Search sends the number, Relevance 0, Date 1.
 */
namespace SiteSeeker.Model
{
    public enum SortOrder
    {
        Relevance,
        Date
    }
}
