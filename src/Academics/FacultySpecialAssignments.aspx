<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="Academics_FacultySpecialAssignments.cs" Inherits="Academics_FacultySpecialAssignments" Title="Special Assignments" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <input type="hidden" id="hdEmpTyp" runat="server" />
    <table cellpadding="2" cellspacing="0">
        <tr>
            <td align="left">Department</td>
            <td align="left"><asp:DropDownList ID="ddlDepartment" runat="server" /></td>
            <td align="left">Date <input type="text" id="txtDate" size="10" /></td>
            <td align="left">
                <input type="radio" name="rbMode" id="rbAssign" value="A" checked="checked" onclick="deptChange()" /><label for="rbAssign">Assign</label>
                <input type="radio" name="rbMode" id="rbReport" value="R" onclick="deptChange()" /><label for="rbReport">Report</label>
            </td>
        </tr>
        <tr>
            <td align="left" valign="top">Employee</td>
            <td align="left" colspan="3"><div id="divEmps"></div></td>
        </tr>
        <tr><td colspan="4" align="left"><input type="button" id="btnReport" value="Show Report" class="buttonStyle" style="display:none" onclick="onReportClick()" /></td></tr>
    </table>
    <div id="divAssignments"></div>
    <script type="text/javascript">
        function _onBodyLoad() {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', onSelect: function () { if ($('#rbAssign').prop('checked')) empChange(); else $('#divAssignments').html(''); } });
            deptChange();
        }

        function mode() {
            return $('input[name=rbMode]:checked').val();
        }

        function deptChange() {
            var res = Academics_FacultySpecialAssignments.getEmps($('#ddlDepartment').val(), $('#hdEmpTyp').val(), mode());
            $('#divEmps').html(res.error == null ? res.value : res.error.Message);
            $('#divAssignments').html('');
            $('#btnReport').toggle(mode() == 'R');
            ResizeIFrame();
        }

        function empChange() {
            $('#divAssignments').html('');
            if ($('#SelEmps').length == 0) return;
            if ($.trim($('#txtDate').val()) == '') { alert('Enter the date'); return; }
            var res = Academics_FacultySpecialAssignments.getSavTable($('#SelEmps').val(), $('#txtDate').val(), true);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divAssignments').html(res.value == '' ? 'No periods defined' : res.value);
            ResizeIFrame();
        }

        function statusClick(chk) {
            $(chk).closest('tr').find('textarea').prop('disabled', !chk.checked);
        }

        function OtherCheckClick(chk) {
            $(chk).closest('tr').find('select, textarea').prop('disabled', !chk.checked);
        }

        function OnSaveClick() {
            var periods = '', descs = '', frmTime = '', toTime = '', fault = null;
            $('#tblassignments tr').each(function () {
                var chk = $(this).find('input:checkbox');
                if (chk.length == 0 || !chk.prop('checked') || fault != null) return;
                var name = $.trim($(this).find('td').eq(0).text()), desc = $.trim($(this).find('textarea').val());
                if (desc == '') { fault = 'Enter the assignment of ' + name; return; }
                if (name == 'Other') {
                    var t = $(this).find('select').map(function () { return $(this).val(); }).get();
                    if ($.inArray('-1', t) >= 0) { fault = 'Select the time of the other assignment'; return; }
                    frmTime = t[0] + ':' + t[1] + ' ' + t[2]; toTime = t[3] + ':' + t[4] + ' ' + t[5];
                    periods += 'Other,';
                }
                else periods += name.replace('Period ', '') + ',';
                descs += desc + '~';
            });
            if (fault != null) { alert(fault); return; }
            var res = Academics_FacultySpecialAssignments.InsFacSpAssigns($('#SelEmps').val(), $('#hdndate').val(), periods, descs, frmTime, toTime);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Assignments saved');
            empChange();
        }

        function onReportClick() {
            if ($.trim($('#txtDate').val()) == '') { alert('Enter the date'); return; }
            var emps = $.map($('#SelEmps').val() || [], function (v) { return parseInt(v, 10); });
            if (emps.length == 0) { alert('Select the employees'); return; }
            var depts = $('#ddlDepartment').val() == '0' ? $('#ddlDepartment option').slice(1) : $('#ddlDepartment option:selected');
            var deptIds = depts.map(function () { return parseInt(this.value, 10); }).get();
            var deptNames = depts.map(function () { return $(this).text(); }).get();
            var res = Academics_FacultySpecialAssignments.SpecialAssignmentReport($('#ddlDepartment').val(), emps.length == 1 ? emps[0] : 0,
                $('#txtDate').val(), deptIds, deptNames, emps);
            $('#divAssignments').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }
    </script>
</asp:Content>
