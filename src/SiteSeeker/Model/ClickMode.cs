namespace SiteSeeker.Model
{
    /// <summary>
    /// What a click registers: the result page being shown, a click on a hit or on a best bet.
    /// </summary>
    public enum ClickMode
    {
        PageLoad,
        Hit,
        BestBet
    }
}
