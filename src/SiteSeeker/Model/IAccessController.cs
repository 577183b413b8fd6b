namespace SiteSeeker.Model
{
    /// <summary>
    /// Decides whether the current user may read the document behind a hit.
    /// </summary>
    public interface IAccessController
    {
        bool IsPageAccessible(string url, string documentID);
    }
}
