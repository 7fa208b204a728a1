<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
    // Attachment of a lesson plan (lpnew's OpenPhotoWindow): saved in ~/TempCont as <name>_<file>; saving the plan moves it.
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (!fuFile.HasFile) { lblMsg.Text = "Choose a file"; return; }
        fuFile.SaveAs(Path.Combine(Server.MapPath("~/TempCont"), Request.QueryString["name"] + "_" + Path.GetFileName(fuFile.FileName)));
        ClientScript.RegisterStartupScript(GetType(), "done", "window.opener.AttachDone('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["type"])
            + "','" + HttpUtility.JavaScriptStringEncode(Request.QueryString["name"]) + "');window.close();", true);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Attach</title></head>
<body>
    <form id="form1" runat="server">
        <asp:FileUpload ID="fuFile" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" />
        <asp:Label ID="lblMsg" runat="server" />
    </form>
</body>
</html>
