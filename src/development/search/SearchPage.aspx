<%@ Page Language="C#" Inherits="development.search.SearchPage" %>
<%@ Register TagPrefix="ess" TagName="MetaInfoHeader" Src="MetaInfoHeader.ascx" %>
<%@ Register TagPrefix="ess" TagName="Form" Src="Form.ascx" %>
<%@ Register TagPrefix="ess" TagName="Overview" Src="Overview.ascx" %>
<%@ Register TagPrefix="ess" TagName="Result" Src="Result.ascx" %>
<%@ Register TagPrefix="ess" TagName="QueryCompletionScript" Src="Extras/QueryCompletionScript.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title><%= Server.HtmlEncode(CurrentPage.PageName) %></title>
    <ess:MetaInfoHeader runat="server" />
    <style type="text/css">
        .ess-overview { float: right; width: 16em; } .ess-cat-current { font-weight: bold; }
        .ess-bestbets { background: #ffd; } .ess-error { color: #a00; }
        .autocomplete-suggestions { background: #fff; border: 1px solid #999; overflow: auto; }
        .autocomplete-suggestion { padding: 2px 5px; } .autocomplete-selected { background: #ddd; }
    </style>
</head>
<body>
    <h1><%= Server.HtmlEncode(CurrentPage.PageName) %></h1>
    <form id="SearchForm" runat="server">
        <ess:Form ID="Form" runat="server" />
        <ess:QueryCompletionScript runat="server" SearchFieldSelector="input.ess-query" SearchButtonSelector="input.ess-button" />
        <ess:Overview ID="Overview" runat="server" />
        <ess:Result ID="Result" runat="server" />
    </form>
</body>
</html>
