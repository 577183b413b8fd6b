<%@ Page Language="C#" Inherits="EPiServer.TemplatePage" %>
<%@ Register TagPrefix="ess" TagName="MetaInfoHeader" Src="~/SiteSeeker/MetaInfoHeader.ascx" %>
<%@ Register TagPrefix="ess" TagName="PresetSearch" Src="~/SiteSeeker/PresetSearch.ascx" %>
<%-- Stand-in for the EPiServer CMS (not the real product): the example site's content page template. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title><%= Server.HtmlEncode(CurrentPage.PageName) %></title>
    <ess:MetaInfoHeader runat="server" IncludeParentInTitle="true" />
</head>
<body>
    <form runat="server">
        <p><a href="/SiteSeeker/SearchPage.aspx?id=3">Sök</a></p>
        <h1><%= Server.HtmlEncode(CurrentPage.PageName) %></h1>
        <div class="intro"><%= CurrentPage["MainIntro"] %></div>
        <h2>Relaterade sidor</h2>
        <ess:PresetSearch ID="Related" runat="server" RelatedPagesProperty="ShowRelated" NHits="5" />
        <h2>Om personal</h2>
        <ess:PresetSearch ID="Preset" runat="server" Query="personal" NHits="3" BestBetsVisible="true" ExtractsVisible="true" />
    </form>
</body>
</html>
