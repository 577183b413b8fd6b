<%@ Control Language="C#" Inherits="development.search.Result" %>
<div class="ess-result">
    <asp:Label ID="ErrorMessageLabel" runat="server" CssClass="ess-error" Text='<%# Server.HtmlEncode(Connector.SearchResponse.ErrorMessage) %>' Visible='<%# Connector.SearchResponse.ErrorMessage != "" %>' />
    <asp:Panel ID="NoQueryPanel" runat="server" CssClass="ess-noquery" Visible='<%# Connector.SearchResponse.Query.Trim() == "" %>'>
        <%# Translate("/siteseeker/search/noquery") %>
    </asp:Panel>
    <p class="ess-summary"><%# SearchSummary %></p>
    <asp:Panel ID="SpellingPanel" runat="server" CssClass="ess-spelling" Visible='<%# SpellingSuggestion.Items.Count > 0 %>'>
        <%# Translate("/siteseeker/search/didyoumean") %>
        <asp:Repeater ID="SpellingSuggestion" runat="server">
            <ItemTemplate><a href="<%# Eval("ClickUrlHtml") %>"><%# Eval("Html") %></a></ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <asp:Panel ID="NoHitsPanel" runat="server" CssClass="ess-nohits" Visible='<%# Connector.SearchResponse.Query.Trim() != "" && Connector.SearchResponse.ErrorMessage == "" && SearchResult.Items.Count == 0 %>'>
        <%# Translate("/siteseeker/search/nohits") %>
    </asp:Panel>
    <asp:Panel ID="BestBetsPanel" runat="server" CssClass="ess-bestbets" Visible='<%# BestBets.Items.Count > 0 %>'>
        <h3><%# Translate("/siteseeker/search/bestbets") %></h3>
        <asp:Repeater ID="BestBets" runat="server">
            <ItemTemplate>
                <p><a href="<%# Eval("UrlHtml") %>" data-ess-click="<%# Eval("ClickUrlHtml") %>"><%# Server.HtmlEncode((string)Eval("Title")) %></a>
                <%# Server.HtmlEncode((string)Eval("Description")) %></p>
            </ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <asp:Panel ID="SortPanel" runat="server" CssClass="ess-sort" Visible='<%# SearchResult.Items.Count > 0 %>'>
        <%# Translate("/siteseeker/search/sortby") %>
        <asp:DataList ID="SortLinkList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <ItemTemplate><a href="<%# Server.HtmlEncode((string)Eval("ClickUrl")) %>"><%# Eval("Name") %></a></ItemTemplate>
            <SelectedItemTemplate><strong><%# Eval("Name") %></strong></SelectedItemTemplate>
            <SeparatorTemplate> | </SeparatorTemplate>
        </asp:DataList>
    </asp:Panel>
    <asp:Repeater ID="SearchResult" runat="server">
        <HeaderTemplate><ol class="ess-hits"></HeaderTemplate>
        <ItemTemplate>
            <li value="<%# Eval("HitNumber") %>">
                <a class="ess-title" href="<%# Eval("UrlHtml") %>" data-ess-click="<%# Eval("ClickUrlHtml") %>"><%# Eval("TitleHtml") %></a>
                <p><%# Eval("DescriptionHtml") %></p>
                <span class="ess-date"><%# Eval("Date") %></span> <span class="ess-format"><%# Eval("FileFormat") %></span>
                <asp:PlaceHolder runat="server" Visible='<%# (bool)Eval("ShowCategories") %>'><span class="ess-categories"><%# Eval("Categories") %></span></asp:PlaceHolder>
                <asp:PlaceHolder runat="server" Visible='<%# (bool)Eval("ShowRank") %>'><span class="ess-rank"><%# Translate("/siteseeker/search/rank") + " " + Eval("Rank") %></span></asp:PlaceHolder>
                <a class="ess-cache" href="<%# Eval("CacheUrlHtml") %>"><%# Translate("/siteseeker/search/cachedcopy") %></a>
            </li>
        </ItemTemplate>
        <FooterTemplate></ol></FooterTemplate>
    </asp:Repeater>
    <div class="ess-pages">
        <asp:Repeater ID="PageFlicker" runat="server">
            <ItemTemplate><a href="<%# Eval("ClickUrlHtml") %>" class="<%# (bool)Eval("Selected") ? "ess-current" : "" %>"><%# Eval("Name") %></a></ItemTemplate>
        </asp:Repeater>
    </div>
</div>
