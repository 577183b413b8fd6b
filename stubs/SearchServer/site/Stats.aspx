<%@ Page Language="C#" Inherits="SearchServer.Stats" %>
