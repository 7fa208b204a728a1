<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="studentacadamicregister.aspx.cs" Inherits="Academics_studentacadamicregister" Title="Academic Register" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <div id="divRegister" runat="server" align="center">
    </div>
</asp:Content>
