<%@ Control Language="C#" Inherits="development.search.SiteSeekerTreeTab" %>
<asp:HyperLink ID="StatisticsLink" runat="server" NavigateUrl="~/SiteSeeker/LoadStats.aspx" Target="_blank" />
