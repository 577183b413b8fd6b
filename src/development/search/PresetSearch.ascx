<%@ Control Language="C#" Inherits="development.search.PresetSearch" %>
<asp:PlaceHolder ID="PresetSearchControl" runat="server">
<div class="ess-preset">
    <asp:Repeater ID="BestBets" runat="server">
        <HeaderTemplate><ul class="ess-bestbets"></HeaderTemplate>
        <ItemTemplate>
            <li><a href="<%# Eval("UrlHtml") %>" data-ess-click="<%# Eval("ClickUrlHtml") %>"><%# Server.HtmlEncode((string)Eval("Title")) %></a></li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="SearchResult" runat="server">
        <HeaderTemplate><ul class="ess-hits"></HeaderTemplate>
        <ItemTemplate>
            <li><a href="<%# Eval("UrlHtml") %>" data-ess-click="<%# Eval("ClickUrlHtml") %>"><%# Eval("TitleHtml") %></a>
            <asp:PlaceHolder runat="server" Visible="<%# ExtractsVisible %>"><p><%# Eval("DescriptionHtml") %></p></asp:PlaceHolder></li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</div>
</asp:PlaceHolder>
