<%@ Control Language="C#" Inherits="SiteSeeker.Compatibility.MetaInfoHeader" %>
<asp:Literal ID="MetaTagGenerator" runat="server" />
