<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeFile="TimeTableReport.aspx.cs" Inherits="Academics_TimeTableReport"
    EnableViewState="true" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script src="../Scripts/jquery-1.4.4.js" type="text/javascript"></script>
    <div id="divtimetablereport">
    </div>
</asp:Content>
