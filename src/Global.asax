<%@ Application Inherits="TelerikSpike.MvcApplication" Language="C#" %>
