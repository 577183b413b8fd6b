<%@ WebService Language="C#" Class="SearchServer.SearchService, SearchServer" %>
