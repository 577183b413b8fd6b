<%@ Control Language="C#" Inherits="development.search.Extras.QueryCompletionScript" %>
<script type="text/javascript">
    jQuery(function () {
        essQueryCompletion('<%= SearchFieldSelector %>', '<%= SearchButtonSelector %>', '<%= Language %>', '<%= ResolveUrl("QueryCompletion.aspx") %>');
    });
</script>
