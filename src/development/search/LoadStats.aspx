<%@ Page Language="C#" Inherits="development.search.LoadStats" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Statistik</title></head>
<body>
    <asp:Label ID="ErrorMessage" runat="server" CssClass="ess-error" Visible="false" />
    <asp:Panel ID="FramePanel" runat="server">
        <iframe src="<%= Server.HtmlEncode(StatUrl) %>" style="width: 100%; height: 90vh; border: 0"></iframe>
    </asp:Panel>
</body>
</html>
