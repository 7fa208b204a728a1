<%@ page language="C#" masterpagefile="~/CAPMaster.master" autoeventwireup="true" inherits="Academics_Projects, App_Web_24wo7649" title="Untitled Page" %>
<%@ register src="../CourseBranchSemester.ascx" tagname="CourseBranchSemester" tagprefix="uc1" %>

<asp:content id="Content1" contentplaceholderid="CapPlaceHolder" runat="Server">
    <div>
        <table width="100%" cellpadding="1" cellspacing="0">
            <tr>
                <td align="left">
                    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
                </td>
            </tr>
            <tr>
                <td align="left">
                    <input type="hidden" id="hdnProjId" runat="server" value="0" /></td>
            </tr>
        </table>
    </div>
    
</asp:content>
