<%@ Page Language="C#" Inherits="development.search.ShowCache" %>
<asp:PlaceHolder ID="KwicHeader" runat="server">
<style type="text/css">
    a.kwic { background: #ff6; color: #000; }
    #ess-kwic-banner { background: #eef; border-bottom: 1px solid #99c; padding: 0.5em; font: 13px sans-serif; }
</style>
<script type="text/javascript">
    var essKwicFirst = '<%= firstAnchor %>', essKwicLast = '<%= lastAnchor %>', essKwicCurrent = -1;
    // Moves to mark i of #kwic0 ... #kwicN, going round at either end.
    function SiteSeekerGoTo(i) {
        if (essKwicFirst == '') return;
        var n = parseInt(essKwicLast.substring(5), 10) + 1;
        essKwicCurrent = (i + n) % n;
        location.hash = 'kwic' + essKwicCurrent;
    }
    function SiteSeekerGoToNext() { SiteSeekerGoTo(essKwicCurrent + 1); }
    function SiteSeekerGoToPrev() { SiteSeekerGoTo(essKwicCurrent - 1); }
</script>
</asp:PlaceHolder>
<asp:PlaceHolder ID="KwicBody" runat="server">
<div id="ess-kwic-banner">
    <p><%= description %></p>
    <p><%= disclaimer %></p>
    <p><a href="javascript:history.back()"><%= SiteSeeker.Compatibility.Lang.Translate("/siteseeker/kwic/back", ilang) %></a></p>
</div>
</asp:PlaceHolder>
