<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="projreviews.aspx.cs" Inherits="Academics_projreviews" Title="Project Reviews" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script type="text/javascript">
        function _onBodyLoad(facultyId) {
            _setLinkPath(document.getElementById('ddlProjects'));
        }

        // Shows links to the chosen project's review and abstract files: ddlExt holds, at the same index,
        // the review file's path as its value and the abstract's as its title ("-" when there is none).
        function _setLinkPath(ddl) {
            var option = ddl.selectedIndex > 0 ? document.getElementById('ddlExt').options[ddl.selectedIndex] : null;
            _showLink('spnReview', option == null ? '-' : option.value, 'Open the review');
            _showLink('spnAbstract', option == null || option.title == '' ? '-' : option.title, 'Open the abstract');
        }

        function _showLink(id, path, text) {
            if (path == '-') $('#' + id).text('no file yet');
            else $('#' + id).html('').append($("<a target='_blank'></a>").attr('href', path).text(text));
        }
    </script>
    <div id="pageTitle" style="text-align: center; font-size: 1.2em;">
        Project Reviews
    </div>
    <table cellpadding="3" cellspacing="0">
        <tr>
            <td align="left">Project</td>
            <td align="left">
                <asp:DropDownList ID="ddlProjects" runat="server" />
                <asp:DropDownList ID="ddlExt" runat="server" />
            </td>
        </tr>
        <tr>
            <td align="left">Review</td>
            <td align="left">
                <asp:FileUpload ID="reviewFile" runat="server" />
                <asp:Button ID="btnUpload" runat="server" CssClass="buttonStyle" Text="Upload Review" OnClick="btnUpload_Click" />
                <span id="spnReview"></span>
            </td>
        </tr>
        <tr>
            <td align="left">Abstract</td>
            <td align="left">
                <asp:FileUpload ID="abstractFile" runat="server" />
                <asp:Button ID="btnAbstract" runat="server" CssClass="buttonStyle" Text="Upload Abstract" OnClick="btnAbstract_Click" />
                <span id="spnAbstract"></span>
            </td>
        </tr>
    </table>
    <asp:Label ID="lblError" runat="server" CssClass="style24" />
</asp:Content>
