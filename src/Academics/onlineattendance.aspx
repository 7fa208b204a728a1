<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="Academics_onlineattendance.aspx.cs" Inherits="Academics_onlineattendance" Title="Online Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td align="left"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></td></tr>
        <tr>
            <td align="left">Date <input type="text" id="txtDate" size="10" />
                Check <label><input type="radio" name="checkType" value="A" checked="checked" />Absentees</label>
                <label><input type="radio" name="checkType" value="P" />Presentees</label>
                <input type="button" id="btnShow" value="Show" class="buttonStyle" onclick="onShowClick()" /></td>
        </tr>
    </table>
    <div id="divStudents"></div>
    <script type="text/javascript">
        $(function () {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true }).datepicker('setDate', new Date());
        });

        function checkType() { return $('input:radio[name="checkType"]:checked').val(); }

        function classIds() {
            var ids = [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return null; }
            return ids;
        }

        function onShowClick() {
            var ids = classIds();
            if (ids == null) return;
            if ($('#txtDate').val() == '') { alert('Select the date'); return; }
            var res = Academics_onlineattendance.ShowPeriodsAndStudents(ids[0], ids[1], ids[2], ids[3], $('#txtDate').val(), true, true, checkType());
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divStudents').html(res.value);
            var table = document.getElementById('tblstudents');
            for (var col = 2; table != null && col < table.rows[1].cells.length; col++) enableStudents(col);
            ResizeIFrame();
        }

        // The students' checkboxes of column col: enabled when the period is held for them
        // (a lab: the batches ticked; an elective: the students of the subjects ticked).
        function enableStudents(col) {
            var subject = parseInt($('#tblstudents')[0].rows[1].cells[col].getElementsByTagName('select')[0].value);
            var batches = $('input[name=chklab_' + col + ']:checked').map(function () { return this.value; }).get();
            var electives = $('input[name=chkelective_' + col + ']:checked').map(function () { return this.value; }).get();
            $('#tblstudents tr[name=student]').each(function () {
                var box = this.cells[col].getElementsByTagName('input')[0];
                var taken = ',' + this.cells[1].title;
                var held = subject > 0 || (subject == -1 && $.inArray(this.cells[0].getAttribute('name'), batches) >= 0);
                for (var i = 0; i < electives.length && subject < -1; i++)
                    if (taken.indexOf(',' + electives[i] + ',') >= 0) held = true;
                box.disabled = !held;
                if (!held) box.checked = false;
            });
        }

        function onPeriodSubjectChange(select, col) {
            var lab = select.value == '-1';
            $($('#trlabs')[0].cells[col]).find('input:checkbox, select').each(function () {
                this.disabled = !lab;
                if (!lab) { this.checked = false; if (this.tagName == 'SELECT') this.value = '0'; }
            });
            var td = $('td[name=tdelective_' + col + ']');
            td.html('');
            if (parseInt(select.value) < -1) {
                td.html($('#divelective_' + (-1000 - parseInt(select.value))).html());
                td.find('input:checkbox').attr('name', 'chkelective_' + col).click(function () { onElectiveSubjectClick(this, col); });
                $('#trelectives').show();
            }
            if (lab) $('#trlabs').show();
            enableStudents(col);
            ResizeIFrame();
        }

        function onLabCheckboxClick(box, col) {
            $(box).closest('tr').find('select')[0].disabled = !box.checked;
            enableStudents(col);
        }

        function onElectiveSubjectClick(box, col) {
            enableStudents(col);
        }

        function onSaveAttendanceClick() {
            var ids = classIds();
            if (ids == null) return;
            var table = $('#tblstudents')[0];
            var count = table.rows[0].cells.length - 2;
            var arrPeriod = [], arrSubjectId = [], arrLabs = [], arrNoOfPeriods = [], arrElectives = [], arrsubjecttype = [];
            for (var i = 0; i < count; i++) {
                var col = i + 2;
                var select = table.rows[1].cells[col].getElementsByTagName('select')[0];
                arrPeriod[i] = table.rows[0].cells[col].getAttribute('name');
                arrSubjectId[i] = select.value;
                arrsubjecttype[i] = select.options[select.selectedIndex].title;
                arrNoOfPeriods[i] = 1;
                var labs = '';
                var boxes = $('input[name=chklab_' + col + ']:checked');
                for (var b = 0; b < boxes.length; b++) {
                    var lab = $(boxes[b]).closest('tr').find('select').val();
                    if (lab == '0') { alert('Select the lab of Batch-' + boxes[b].value + ' in Period-' + arrPeriod[i]); return; }
                    labs += boxes[b].value + ',' + lab + '~';
                }
                arrLabs[i] = labs;
                arrElectives[i] = $('input[name=chkelective_' + col + ']:checked').map(function () { return this.value + ','; }).get().join('');
            }
            var arrStudentId = [], arrAbsentees = [], arrStudentBatch = [];
            var absent = checkType() == 'A';
            $('#tblstudents tr[name=student]').each(function (s) {
                arrStudentBatch[s] = this.cells[0].getAttribute('name');
                arrStudentId[s] = this.cells[1].getAttribute('name');
                var values = [];
                for (var i = 0; i < count; i++)
                    values.push(this.cells[i + 2].getElementsByTagName('input')[0].checked == absent ? 'A' : 'P');
                arrAbsentees[s] = values.join(',');
            });
            var res = Academics_onlineattendance.SaveOnLineAttendance($('#spndate').text(), arrPeriod, arrSubjectId, arrLabs, arrNoOfPeriods, arrStudentId, arrAbsentees,
                table.getAttribute('name'), arrStudentBatch, arrElectives, ids[0], ids[1], ids[2], 0, arrsubjecttype, $('#btnsave').val());
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value == 'SE') { alert('Session has expired, please logout and login'); return; }
            if (res.value != 'S') { alert(res.value); return; }
            alert('Attendance saved');
            onShowClick();
        }

        function clearStudents() {
            $('#divStudents').html('');
            ResizeIFrame();
        }
    </script>
</asp:Content>
