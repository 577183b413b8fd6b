<%@ Page Language="C#" Inherits="development.search.HitCounter" %>
