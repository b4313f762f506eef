<%@ WebService Language="C#" Class="Ralnero.Web.Services.MySql" %>
