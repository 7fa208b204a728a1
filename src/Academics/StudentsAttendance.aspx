<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="StudentsAttendance.aspx.cs" Inherits="Academics_StudentsAttendance" Title="Students Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="cap" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td colspan="2"><cap:CourseBranchSemester ID="ctlAttendance" runat="server" /></td></tr>
        <tr>
            <td align="left">From <input type="text" id="txtFromDate" maxlength="10" size="10" /> To <input type="text" id="txtToDate" maxlength="10" size="10" /></td>
            <td align="left"><input type="button" id="btnShow" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td>
        </tr>
    </table>
    <div id="divReport"></div>
    <script type="text/javascript">
        function _onBodyLoad() {
            $('#txtFromDate, #txtToDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        }

        function _onCancelClick() {
            $('#divReport').html('');
            $('#btnShow').show();
            ResizeIFrame();
        }

        function selectedText(id) {
            var select = document.getElementById('ctlAttendance_' + id);
            return select.options[select.selectedIndex].text;
        }

        function _onShowClick() {
            var ids = [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return; }
            if ($('#txtFromDate').val() == '' || $('#txtToDate').val() == '') { alert('Select the from and to dates'); return; }
            var res = Academics_StudentsAttendance.ShowClassAttendance(ids[0], ids[1], ids[2], ids[3], $('#txtFromDate').val(), $('#txtToDate').val(),
                selectedText('ddlCourse'), selectedText('ddlBranch'), selectedText('ddlSem'), true);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divReport').html(res.value);
            $('#btnShow').hide();
            ResizeIFrame();
        }
    </script>
</asp:Content>
