<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="TimeTableReport.aspx.cs" Inherits="Academics_TimeTableReport"
    EnableViewState="true" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script type="text/javascript">
        function getReportTbl() {
            var res = Academics_TimeTableReport.getTimeTableReport();
            document.getElementById('divtimetablereport').innerHTML = res.error == null ? res.value : res.error.Message;
            ResizeIFrame();
        }
    </script>
    <div id="divtimetablereport">
    </div>
</asp:Content>
