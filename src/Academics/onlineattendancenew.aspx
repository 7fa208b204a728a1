<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="onlineattendancenew.aspx.cs" Inherits="Academics_onlineattendancenew" Title="Online Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td align="left"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></td></tr>
        <tr>
            <td align="left">Date <input type="text" id="txtDate" size="10" />
                Check <label><input type="radio" name="checkType" value="A" checked="checked" />Absentees</label>
                <label><input type="radio" name="checkType" value="P" />Presentees</label>
                <input type="button" id="btnShow" value="Show" class="buttonStyle" onclick="onAttendanceShowClick()" /></td>
        </tr>
    </table>
    <div id="divStudents"></div>
    <script type="text/javascript">
        $(function () {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true }).datepicker('setDate', new Date());
        });

        function checkType() { return $('input:radio[name="checkType"]:checked').val(); }

        function onAttendanceShowClick() {
            var ids = [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return; }
            if ($('#txtDate').val() == '') { alert('Select the date'); return; }
            var res = Academics_onlineattendancenew.ShowTimeTableAndStudents(ids[0], ids[1], ids[2], ids[3], $('#txtDate').val(), true, true, checkType());
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divStudents').html(res.value);
            // Mono renders no disabled attribute on a disabled DropDownList: the subjects of the periods whose
            // students the server locked (held periods, above level 1) and of the extra classes are locked here.
            var table = document.getElementById('tblStudents');
            for (var idx = 2; table != null && idx < table.rows[0].cells.length; idx++) {
                var select = table.rows[1].cells[idx].getElementsByTagName('select')[0];
                var box = $('#tblStudents tr.dummy:first')[0];
                if (table.rows[0].cells[idx].getAttribute('name') == '-1' || (select.value != '0' && box != null && box.cells[idx].getElementsByTagName('input')[0].disabled))
                    $(select).add($(table.rows[2].cells[idx]).find('input, select')).prop('disabled', true);
            }
            ResizeIFrame();
        }

        // The students' checkboxes of column idx: enabled when a subject is held (for a lab, the students of the batches ticked).
        function enableStudents(idx) {
            var table = document.getElementById('tblStudents');
            var subject = table.rows[1].cells[idx].getElementsByTagName('select')[0].value;
            var batches = $(table.rows[2].cells[idx]).find('input:checkbox:checked').map(function () { return this.value; }).get();
            $('#tblStudents tr.dummy').each(function () {
                var box = this.cells[idx].getElementsByTagName('input')[0];
                box.disabled = subject == '0' || (subject == '-1' && $.inArray(this.cells[0].getAttribute('name'), batches) < 0);
                if (box.disabled) box.checked = false;
            });
        }

        function onAttendanceSubjectChange(select, idx) {
            var lab = document.getElementById('tblStudents').rows[2].cells[idx];
            $(lab).find('input:checkbox').each(function () { this.disabled = select.value != '-1'; if (this.disabled) this.checked = false; });
            $(lab).find('select').each(function () { this.disabled = select.value != '-1'; if (this.disabled) this.value = '0'; });
            enableStudents(idx);
        }

        function onLabCheckBoxClick(box, idx) {
            var lab = $(box).closest('tr').find('select')[0];
            lab.disabled = !box.checked;
            if (!box.checked) lab.value = '0';
            enableStudents(idx);
        }

        function onAttendanceSaveClick() {
            var table = document.getElementById('tblStudents');
            var count = table.rows[0].cells.length - 2;
            var arrPeriod = [], arrSubjectId = [], arrLabs = [], arrNoOfPeriods = [];
            for (var i = 0; i < count; i++) {
                arrPeriod[i] = table.rows[0].cells[i + 2].getAttribute('name');
                arrSubjectId[i] = table.rows[1].cells[i + 2].getElementsByTagName('select')[0].value;
                arrNoOfPeriods[i] = 1;
                var labs = '';
                var rows = $(table.rows[2].cells[i + 2]).find('tr');
                for (var r = 0; r < rows.length; r++) {
                    var box = $(rows[r]).find('input:checkbox')[0];
                    var lab = $(rows[r]).find('select')[0];
                    if (box.checked && !box.disabled) {
                        if (lab.value == '0') { alert('Select the lab of Batch-' + box.value + ' in the ' + (i + 1) + '. column'); return; }
                        labs += box.value + ',' + lab.value + '~';
                    }
                }
                arrLabs[i] = labs;
            }
            var arrStudentId = [], arrAbsentees = [], arrStudentBatch = [];
            var absent = checkType() == 'A';
            $('#tblStudents tr.dummy').each(function (s) {
                arrStudentId[s] = this.getAttribute('name');
                arrStudentBatch[s] = this.cells[0].getAttribute('name');
                var values = [];
                for (var i = 0; i < count; i++) {
                    var box = this.cells[i + 2].getElementsByTagName('input')[0];
                    values.push(box.checked == absent ? 'A' : 'P');
                }
                arrAbsentees[s] = values.join(',');
            });
            var res = Academics_onlineattendancenew.SaveOnLineAttendance($('#txtDate').val(), arrPeriod, arrSubjectId, arrLabs, arrNoOfPeriods,
                arrStudentId, arrAbsentees, table.getAttribute('name'), arrStudentBatch, 'Save');
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value == 'SE') { alert('Session has expired, please logout and login'); return; }
            if (res.value != 'S') { alert(res.value); return; }
            alert('Attendance saved');
            onAttendanceShowClick();
        }

        function onAttendanceCancelClick() {
            $('#divStudents').html('');
            ResizeIFrame();
        }
    </script>
</asp:Content>
