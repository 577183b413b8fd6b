<%@ Page Language="C#" Inherits="development.search.Extras.QueryCompletion" %>
