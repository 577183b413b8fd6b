<%@ Page Language="C#" Inherits="EPiServer.UI.EditPage" MasterPageFile="~/MasterPages/EPiServerUI.master" %>
<%-- Stand-in for the EPiServer CMS (not the real product): edit and admin mode for plug-ins. --%>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <h2>Tree tabs</h2>
    <asp:PlaceHolder ID="TreeTabs" runat="server" />
    <h2>Admin menu</h2>
    <asp:PlaceHolder ID="AdminMenu" runat="server" />
    <h2>Publish</h2>
    <asp:PlaceHolder ID="Pages" runat="server" />
</asp:Content>
