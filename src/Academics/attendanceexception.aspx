<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="attendanceexception.aspx.cs" Inherits="Academics_attendanceexception" Title="Attendance Exception" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td align="left"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></td></tr>
        <tr>
            <td align="left">Date <input type="text" id="txtDate" runat="server" size="10" />
                <input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td>
        </tr>
    </table>
    <div id="divAttendance"></div>
    <script type="text/javascript">
        function _onBodyLoad() {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
            if ($('#txtDate').val() == '') $('#txtDate').datepicker('setDate', new Date());
        }

        function _classIds() {
            var ids = [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return null; }
            if ($('#txtDate').val() == '') { alert('Select the date'); return null; }
            return ids;
        }

        function _onShowClick() {
            var ids = _classIds();
            if (ids == null) return;
            var res = Academics_attendanceexception.GetDayAttendance(ids[0], ids[1], ids[2], ids[3], $('#txtDate').val());
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divAttendance').html(res.value);
            ResizeIFrame();
        }

        // Each student's periods as 'A' (checked), 'P' (not checked) or 'N' (not held for the student).
        function _onUpdateClick() {
            var ids = _classIds();
            if (ids == null) return;
            var table = document.getElementById('tblAttendance');
            var periods = table.rows[0].cells.length - 2;
            var rollNos = '', attendance = '';
            for (var r = 2; r < table.rows.length; r++) {
                var boxes = table.rows[r].getElementsByTagName('input');
                var values = [];
                for (var i = 0; i < boxes.length; i++)
                    values.push(boxes[i].disabled ? 'N' : boxes[i].checked ? 'A' : 'P');
                rollNos += table.rows[r].cells[0].textContent + '|';
                attendance += values.join(',') + '|';
            }
            var res = Academics_attendanceexception.UpdateAttendance($('#spnTable').text(), rollNos, attendance, $('#txtDate').val(), periods, ids[0], ids[1], ids[2], ids[3]);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Attendance updated');
            _onShowClick();
        }

        function _onCancelClick() {
            $('#divAttendance').html('');
            ResizeIFrame();
        }
    </script>
</asp:Content>
