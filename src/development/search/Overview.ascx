<%@ Control Language="C#" Inherits="development.search.Overview" %>
<div class="ess-overview">
    <asp:Panel ID="SearchAllPanel" runat="server" Visible='<%# ShowRemoveFilter %>'>
        <asp:Label ID="RemoveFilter" runat="server" CssClass="ess-remove-filter">
            <asp:HyperLink ID="RemoveFilterLink" runat="server" NavigateUrl='<%# RemoveFilterUrl %>' Text='<%# Server.HtmlEncode(RemoveFilterLabel) %>' />
        </asp:Label>
    </asp:Panel>
    <asp:Repeater ID="FilterGroupsRepeater" runat="server">
        <ItemTemplate>
            <h4><%# Eval("NameHtml") %></h4>
            <ul>
                <asp:Repeater runat="server" DataSource='<%# Eval("Filters") %>'>
                    <ItemTemplate>
                        <li class="<%# Eval("NameCss") + " " + Eval("SelectedCss") %>"><a href="<%# Eval("ClickUrlHtml") %>"><%# Eval("NameHtml") %></a> (<%# Eval("NHits") %>)</li>
                    </ItemTemplate>
                </asp:Repeater>
            </ul>
        </ItemTemplate>
    </asp:Repeater>
</div>
