<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Academics - Login</title>
    <link href="~/StyleSheet.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript">if (window.top != window) window.top.location = window.location.href;</script>
</head>
<body>
    <form id="form1" runat="server">
        <h2>College Management System - Academics</h2>
        <table cellpadding="3">
            <tr><td>User code</td><td><asp:TextBox ID="txtUserCode" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Login" CssClass="buttonStyle" OnClick="btnLogin_Click" /></td></tr>
        </table>
        <asp:Label ID="lblMessage" runat="server" CssClass="style24" />
    </form>
</body>
</html>
