<%@ Page Language="C#" Inherits="SiteSeeker.Compatibility.FileInformation" %>
<html>
<head>
<%= MetaInfo %>
</head>
<body><%= BodyString %></body>
</html>
