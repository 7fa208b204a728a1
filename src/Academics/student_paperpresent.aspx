<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="student_paperpresent.aspx.cs" Inherits="Academics_student_paperpresent" Title="Paper Presentations" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <div id="pageTitle" style="text-align: center; font-size: 1.2em;">
        Student Paper Presentations
    </div>
    <table cellpadding="3" cellspacing="0">
        <tr>
            <td align="left">Roll No.</td>
            <td align="left">
                <input type="text" id="txtRollNo" style="width: 150px;" />
                <input type="button" id="btnShow" class="buttonStyle" value="Show" onclick="showPresentations()" />
            </td>
        </tr>
        <tr>
            <td align="left">Date</td>
            <td align="left"><input type="text" id="txtDate" class="datePicker" style="width: 100px;" /> (dd/mm/yyyy)</td>
        </tr>
        <tr>
            <td align="left">Remarks</td>
            <td align="left"><textarea id="txtRemarks" rows="3" cols="50"></textarea></td>
        </tr>
        <tr>
            <td></td>
            <td align="left">
                <input type="hidden" id="hdnPPId" value="0" />
                <input type="button" id="btnSave" class="buttonStyle" value="Save" onclick="onSaveClk()" />
                <input type="button" class="buttonStyle" value="Cancel" onclick="clearForm()" />
            </td>
        </tr>
    </table>
    <div id="divPresentations"></div>
    <script type="text/javascript">
        $(function () {
            $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        });

        function showPresentations() {
            var rollNo = $.trim($('#txtRollNo').val());
            if (rollNo == '') { alert('Enter the roll number'); return; }
            var res = Academics_student_paperpresent.getPresentations(rollNo);
            if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
            $('#divPresentations').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }

        function clearForm() {
            $('#hdnPPId').val('0');
            $('#txtDate').val('');
            $('#txtRemarks').val('');
        }

        function onSaveClk() {
            var rollNo = $.trim($('#txtRollNo').val());
            var date = $.trim($('#txtDate').val());
            var remarks = $.trim($('#txtRemarks').val());
            if (rollNo == '') { alert('Enter the roll number'); return; }
            if (!/^\d{1,2}\/\d{1,2}\/\d{4}$/.test(date)) { alert('Enter the date as dd/mm/yyyy'); return; }
            if (remarks == '') { alert('Enter the remarks'); return; }
            var res = Academics_student_paperpresent.SaveUpdatePresentation($('#hdnPPId').val(), rollNo, date, remarks);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
            if (res.value != '') { alert(res.value); return; }
            clearForm();
            showPresentations();
        }

        function OnEditClk(ppId, span) {
            var cells = $(span).closest('tr').find('td');
            $('#hdnPPId').val(ppId);
            $('#txtDate').val(cells.eq(1).text());
            $('#txtRemarks').val(cells.eq(2).text());
        }

        function OnDelClk(ppId) {
            if (!confirm('Delete this paper presentation?')) return;
            var res = Academics_student_paperpresent.deletePresentation(String(ppId));
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
            if (res.value != '') { alert(res.value); return; }
            clearForm();
            showPresentations();
        }
    </script>
</asp:Content>
