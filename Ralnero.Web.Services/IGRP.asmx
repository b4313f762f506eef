<%@ WebService Language="C#" Class="Ralnero.Web.Services.IGRP" %>
