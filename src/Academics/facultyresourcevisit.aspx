<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="facultyresourcevisit.aspx.cs" Inherits="Academics_facultyresourcevisit" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<div class="style18" style="text-align:center">Visits as a Resource Person</div>
<center><div id="divvisits">Loading...</div></center>
<div id="divvisit" style="display:none">
<hr />
<input type="hidden" id="hdnserialno" value="0" />
<table cellpadding="2" cellspacing="1">
<tr><td class="tdStyle">Specialization</td><td align="left"><input type="text" id="txtspecialization" maxlength="200" size="40" /></td></tr>
<tr><td class="tdStyle">Organization</td><td align="left"><input type="text" id="txtorganization" maxlength="200" size="40" /></td></tr>
<tr><td class="tdStyle">Place</td><td align="left"><input type="text" id="txtplace" maxlength="200" size="40" /></td></tr>
<tr><td class="tdStyle">Date</td><td align="left"><input type="text" id="txtvisitdate" class="textbox textbox1" style="width: 75px" /> (dd/mm/yyyy)</td></tr>
<tr><td class="tdStyle">Invitation Letter</td><td align="left"><input type="file" id="fileinv" /></td></tr>
<tr><td class="tdStyle">Permission Letter</td><td align="left"><input type="file" id="fileperm" /> <span id="spnfilenote"></span></td></tr>
<tr><td></td><td align="left">
    <input type="button" class="buttonStyle" value="Save" onclick="onSaveVisitClick()" />
    <input type="button" class="buttonStyle" value="Cancel" onclick="onCancelVisitClick()" />
</td></tr>
</table>
</div>
<script type="text/javascript">
    $(function () {
        $('#txtvisitdate').datepicker({ dateFormat: 'dd/mm/yy' });
        fillVisits();
    });

    function fillVisits() {
        var res = Academics_facultyresourcevisit.FillFacultyResourceVisits(true, true, true);
        if (res.error != null) { $('#divvisits').html(res.error.Message); return; }
        if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
        $('#divvisits').html(res.value);
        ResizeIFrame();
    }

    // serialno 0 adds a visit; else the row's values are edited (the letters stay unless new ones are chosen).
    function onShowVisitDialogClick(serialno, div) {
        $('#hdnserialno').val(serialno);
        $('#fileinv, #fileperm').val('');
        var cells = div == null ? null : $(div).closest('tr').find('td');
        $('#txtspecialization').val(cells == null ? '' : cells.eq(1).text());
        $('#txtorganization').val(cells == null ? '' : cells.eq(2).text());
        $('#txtplace').val(cells == null ? '' : cells.eq(3).text());
        $('#txtvisitdate').val(cells == null ? '' : cells.eq(4).text());
        $('#spnfilenote').text(serialno == 0 ? '' : '(choose a letter only to replace it)');
        $('#divvisit').show();
        ResizeIFrame();
    }

    function onCancelVisitClick() {
        $('#divvisit').hide();
        ResizeIFrame();
    }

    function fileName(input) {
        return input.files.length == 0 ? '' : input.files[0].name;
    }

    function onSaveVisitClick() {
        var serialno = $('#hdnserialno').val(), inv = document.getElementById('fileinv'), perm = document.getElementById('fileperm');
        var err = '';
        if ($.trim($('#txtspecialization').val()) == '') err += '* Enter the specialization\n';
        if ($.trim($('#txtorganization').val()) == '') err += '* Enter the organization\n';
        if ($.trim($('#txtplace').val()) == '') err += '* Enter the place\n';
        if (!/^\d{1,2}\/\d{1,2}\/\d{4}$/.test($.trim($('#txtvisitdate').val()))) err += '* Enter the date as dd/mm/yyyy\n';
        if (serialno == '0' && (fileName(inv) == '' || fileName(perm) == '')) err += '* Choose the invitation and permission letters\n';
        if (err != '') { alert(err); return; }
        var res = Academics_facultyresourcevisit.SaveFacultyResourceVisit(serialno, $.trim($('#txtspecialization').val()), $.trim($('#txtorganization').val()),
            $.trim($('#txtplace').val()), $.trim($('#txtvisitdate').val()), fileName(inv), fileName(perm));
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
        if (isNaN(parseInt(res.value))) { alert(res.value); return; }
        if (fileName(inv) != '' || fileName(perm) != '') {
            var data = new FormData();
            data.append('serialno', res.value);
            if (fileName(inv) != '') data.append('inv', inv.files[0]);
            if (fileName(perm) != '') data.append('perm', perm.files[0]);
            var xhr = new XMLHttpRequest();
            xhr.open('POST', 'resourcevisitupload.ashx', false);
            xhr.send(data);
            if (xhr.status != 200 || xhr.responseText != '') alert('The letters were not stored: ' + xhr.status + ' ' + xhr.responseText);
        }
        $('#divvisit').hide();
        fillVisits();
    }

    function onDeleteVisitClick(serialno) {
        if (!confirm('Delete this visit?')) return;
        var res = Academics_facultyresourcevisit.DeleteResourceVisit(serialno);
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
        if (res.value != '') { alert(res.value); return; }
        $('#divvisit').hide();
        fillVisits();
    }
</script>
</asp:Content>
