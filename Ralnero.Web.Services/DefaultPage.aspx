<%@ Page Language="C#" Inherits="Ralnero.Web.Services.DefaultPage" %>
<!DOCTYPE html>
<html>
<head><title>Ralnero</title></head>
<body>
    <form id="form1" runat="server">
    <div>Ralnero Agent</div>
    </form>
</body>
</html>
