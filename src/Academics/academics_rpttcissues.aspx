<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="RptTCIssues.aspx.cs" Inherits="Academics_rpttcissues" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagPrefix="uc1" TagName="WUCCourseBranch" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<table style="width: 100%;">
 <tr>
    <uc1:WUCCourseBranch runat="server" ID="WUCCourseBranch1" />
</td></tr>
<tr>
    <td style="width:40%" align="right">Batch</td>
    <td style="width:1%">:</td>
    <td align="left">
        <asp:DropDownList ID="ddlBatch" runat="server"></asp:DropDownList>
    </td>
</tr> 
</table>
</asp:Content>
