<%@ Page MasterPageFile="~/CAPMaster.master" Language="C#" Trace="false"
    AutoEventWireup="true" CodeBehind="AbsentiesReport.aspx.cs" Inherits="Academics_AbsentiesReport" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="cap" %>
<asp:Content ID="ctDailyReport" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
   <script src="../Scripts/Academic/AbsentiesReport.js" type="text/javascript"></script>
    <h2 id="hdrPage" style="text-align: center; font-size: 1.2em;">ABSENTIES REPORT
    </h2>
    <table align="center">
       <tr><td colspan="6"><cap:CourseBranchSemester runat="server" ID="CourseBranchSemester1"></cap:CourseBranchSemester></td></tr>
        <tr>
                <td style="text-align: left;">
                    Periods
                </td>
                <td id="tdPeriods"></td>
                <td style="text-align: left;">
                    By Date :
                </td>
                <td>
                    <input type="text" id="txtDate" maxlength="10" style="width: 90px;" />
                    <span style="color: Red">*</span><br />
                    Days absent : <input type="text" id="txtNoOfDays" maxlength="2" style="width: 30px;" value="1" />
                </td>
                <td>
                    <span class="chkBox"><input id="chkOnlyHostel" type="checkbox" /><label for="chkOnlyHostel">Hostellers</label></span>
                    <br />
                    <span class="chkBox"><input id="chkSummary" type="checkbox" /><label for="chkSummary">Rename as <i>Summary</i></label></span>
                </td>
                <td>
                    <input id="btnShow" type="button" value="show" onclick="ShowAbsents()" />
                </td>
            </tr>
    </table>
    <input type="hidden" id="hdnValue" />
    <div id="tblabsents" style="width: 785px;">
    </div>
</asp:Content>
