<%@ Page Language="C#" Inherits="SiteSeeker.Compatibility.SiteSeekerSettings" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <h2><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/heading") %></h2>
    <table class="ess-settings">
        <tr><td><label for="<%= Url.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/url") %></label></td><td><asp:TextBox ID="Url" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= Username.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/username") %></label></td><td><asp:TextBox ID="Username" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= Password.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/password") %></label></td><td><asp:TextBox ID="Password" runat="server" TextMode="Password" Columns="30" /></td></tr>
        <tr><td><label for="<%= CheckPermissions.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/checkpermissions") %></label></td><td><asp:CheckBox ID="CheckPermissions" runat="server" /></td></tr>
        <tr><td><label for="<%= CrawlerUsername.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/crawlerusername") %></label></td><td><asp:TextBox ID="CrawlerUsername" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= EPiCategories.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/epicategories") %></label></td><td><asp:CheckBox ID="EPiCategories" runat="server" /></td></tr>
        <tr><td><label for="<%= TopCategories.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/topcategories") %></label></td><td><asp:CheckBox ID="TopCategories" runat="server" /></td></tr>
        <tr><td><label for="<%= TopCategoriesGroup.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/topcategoriesgroup") %></label></td><td><asp:TextBox ID="TopCategoriesGroup" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= DynCategories.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/dyncategories") %></label></td><td><asp:CheckBox ID="DynCategories" runat="server" /></td></tr>
        <tr><td><label for="<%= DynCategoriesPropName.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/dyncategoriespropname") %></label></td><td><asp:TextBox ID="DynCategoriesPropName" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= UrlRewrite.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/urlrewrite") %></label></td><td><asp:CheckBox ID="UrlRewrite" runat="server" /></td></tr>
        <tr><td><label for="<%= UrlMatch.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/urlmatch") %></label></td><td><asp:TextBox ID="UrlMatch" runat="server" Columns="60" /></td></tr>
        <tr><td><label for="<%= UrlReplace.ClientID %>"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/admin/urlreplace") %></label></td><td><asp:TextBox ID="UrlReplace" runat="server" Columns="60" /></td></tr>
    </table>
    <p>
        <EPiServerUI:ToolButton ID="btnSave" runat="server" OnClick="btnSave_Click" />
        <EPiServerUI:ToolButton ID="btnCheckConnection" runat="server" OnClick="btnCheckConnection_Click" />
        <EPiServerUI:ToolButton ID="btnSaveConnectionTest" runat="server" OnClick="btnSaveConnectionTest_Click" />
    </p>
    <p><asp:Label ID="Message" runat="server" CssClass="ess-message" /></p>
</asp:Content>
