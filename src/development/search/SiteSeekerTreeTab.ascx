<%@ Control Language="C#" Inherits="development.search.SiteSeekerTreeTab" %>
<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/SiteSeeker/LoadStats.aspx" Target="_blank" />
