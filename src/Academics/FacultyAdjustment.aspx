<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="FacultyAdjustment.aspx.cs" Inherits="Academics_FacultyAdjustment" Title="Faculty Adjustment" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td align="left" colspan="2"><uc1:CourseBranchSemester ID="CBS" runat="server" /></td></tr>
        <tr>
            <td align="left">Date <input type="text" id="txtDate" size="10" onchange="_onCancelClick()" /></td>
            <td align="left">
                <input type="radio" name="rbType" id="rbTheory" value="T" checked="checked" onclick="_onCancelClick()" /><label for="rbTheory">Theory</label>
                <input type="radio" name="rbType" id="rbLab" value="L" onclick="_onCancelClick()" /><label for="rbLab">Lab</label>
                <input type="radio" name="rbType" id="rbElective" value="Z" onclick="_onCancelClick()" /><label for="rbElective">Elective</label>
                <input type="button" id="btnShow" value="Show" class="buttonStyle" onclick="_onShowClick()" />
            </td>
        </tr>
    </table>
    <div id="divDetails"></div>
    <script type="text/javascript">
        var labRow, labCol; // the lab batch cell being chosen

        function _onBodyLoad() {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy' });
        }

        function classIds() {
            return [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
        }

        function _onShowClick() {
            var ids = classIds();
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return; }
            if ($.trim($('#txtDate').val()) == '') { alert('Enter the date'); return; }
            var method = { T: 'ShowTimeTableDeails', L: 'ShowTimeTableDeailsToLab', Z: 'ShowTimeTableDeailsToElective' }[$('input[name=rbType]:checked').val()];
            var res = Academics_FacultyAdjustment[method](ids[0], ids[1], ids[2], ids[3], $('#txtDate').val(), true);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divDetails').html(res.value);
            ResizeIFrame();
        }

        function _onCancelClick() {
            $('#divDetails').html('');
            ResizeIFrame();
        }

        // theory: a checked period may be given another subject and a substitute
        function _onCheckBoxClick(i, chk) {
            $('#ddlSubject_' + i).prop('disabled', !chk.checked);
            _enableDisableDeptDDL(i, document.getElementById('ddlSubject_' + i));
        }

        function _enableDisableDeptDDL(i, ddl) {
            var on = !ddl.disabled && ddl.value > 0;
            $('#ddlDept_' + i).prop('disabled', !on);
            if (!on) { $('#ddlDept_' + i).val('0'); $('#div_' + i).html(''); }
        }

        function _fillFaculty(ddl) {
            var div = $(ddl.title == 'Dept' ? '#div_Dept' : '#div_' + ddl.title);
            if (ddl.value == '0') { div.html(''); return; }
            var res = Academics_FacultyAdjustment.FillFaculty(ddl.value);
            div.html(res.error == null ? res.value : res.error.Message);
        }

        function saved(res) {
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Adjustment saved');
            _onShowClick();
        }

        function _onSaveClick(btn) {
            var periods = '', subjects = '', employees = '', remarks = [], missing = null;
            $('#tblDetails input[id^=chk_]:checked').each(function () {
                var i = this.id.substring(4);
                var subject = $('#ddlSubject_' + i).val(), employee = $('#div_' + i + ' select').val() || '0';
                if (subject > 0 && employee == '0' && missing == null) missing = this.title;
                periods += this.title + ','; subjects += subject + ','; employees += employee + ','; remarks.push('');
            });
            if (periods == '') { alert('Select the periods to adjust'); return; }
            if (missing != null) { alert('Select the substitute faculty of period ' + missing); return; }
            var ids = classIds();
            saved(Academics_FacultyAdjustment.SaveFacultyAdjustment(btn.title, ids[1], ids[2], ids[3], $('#txtDate').val(), periods, subjects, employees, remarks));
        }

        function _onDelete(serialNo, type) {
            if (!confirm('Delete the adjustment?')) return;
            var res = Academics_FacultyAdjustment.DeleteFacultyAdjustment(serialNo, type);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            _onShowClick();
        }

        // lab: each batch of a checked period gets a lab subject and a faculty
        function _onLabCheckBoxClick(i, chk) {
            $('span[id^=spn' + i + '_]').toggle(chk.checked);
            if (!chk.checked) $('#divSubjects').hide();
        }

        function _showSubjects(span, i, col) {
            labRow = i; labCol = col;
            var chosen = $('#div' + i + '_' + col).attr('title');
            $('#ddlSubject').val(chosen ? chosen.split(',')[0] : '0');
            $('#divSubjects').show();
            ResizeIFrame();
        }

        function _onSubmitClick() {
            var subject = $('#ddlSubject').val(), employee = $('#div_Dept select').val();
            if (subject == '0' || !employee || employee == '0') { alert('Select the lab and the faculty'); return; }
            $('#div' + labRow + '_' + labCol).attr('title', subject + ',' + employee)
                .text($('#ddlSubject option:selected').text() + ', ' + $('#div_Dept option:selected').text());
            $('#divSubjects').hide();
        }

        function _onSaveClickLab(btn) {
            var noOfBatches = $('#tblDetails tr:first td').length - 4, arrPeriod = [], arrSubjectAndEmployee = [];
            $('#tblDetails input[id^=chk_]:checked').each(function () {
                var i = this.id.substring(4), batches = '';
                for (var j = 1; j <= noOfBatches; j++) batches += ($('#div' + i + '_' + (j + 3)).attr('title') || '0,0') + '|';
                arrPeriod.push(this.title); arrSubjectAndEmployee.push(batches);
            });
            if (arrPeriod.length == 0) { alert('Select the periods to adjust'); return; }
            var ids = classIds();
            saved(Academics_FacultyAdjustment.SaveLabFacultyAdjustment(btn.title, ids[1], ids[2], ids[3], $('#txtDate').val(), arrPeriod, noOfBatches, arrSubjectAndEmployee));
        }

        // electives: the subjects held in a checked period
        function showElectiveSubjects(chk) {
            $(chk).closest('tr').find('input:checkbox').not(chk).prop('disabled', !chk.checked);
        }

        function _onSaveClickElective(btn) {
            var arrPeriod = [], arrsubjectid = [], arremployeeid = [], arrelectiveid = [];
            $('input[name=chkperiod]:checked').each(function () {
                var subjects = '', employees = '', electives = '';
                $(this).closest('tr').find('input:checkbox:checked').not(this).each(function () {
                    subjects += this.value + ','; employees += (this.name || '0') + ','; electives += this.title + ',';
                });
                arrPeriod.push(this.value); arrsubjectid.push(subjects); arremployeeid.push(employees); arrelectiveid.push(electives);
            });
            if (arrPeriod.length == 0) { alert('Select the periods to adjust'); return; }
            var ids = classIds();
            saved(Academics_FacultyAdjustment.SaveElectiveFacultyAdjustment(btn.title, ids[1], ids[2], ids[3], $('#txtDate').val(), arrPeriod, arrsubjectid, arremployeeid, arrelectiveid));
        }
    </script>
</asp:Content>
