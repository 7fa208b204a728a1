<%@ Page Title="Lab Batches" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="batches.aspx.cs" Inherits="Academics_batches" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table width="100%" cellpadding="2" cellspacing="0">
        <tr>
            <td align="left"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></td>
        </tr>
        <tr>
            <td align="left" class="style24">Batch: <span id="spnBatches"></span></td>
        </tr>
    </table>
    <div id="divStudents"></div>
    <script type="text/javascript">
        function _OnBodyLoad() {
            _FillBatches();
        }

        // the batches of the chosen class; choosing one shows its students
        function _FillBatches() {
            $('#divStudents').html('');
            var res = Academics_batches.FillLabBatches(getCourseId(), getSemesterId(), getBranchId(), getSectionId());
            $('#spnBatches').html(res.error == null ? res.value : res.error.Message);
            $('#ddlBatch').change(_ShowStudents);
        }

        function _ShowStudents() {
            var ids = [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return; }
            var batch = document.getElementById('ddlBatch');
            if (batch.value == '0') { $('#divStudents').html(''); alert('Select the batch'); return; }
            var res = Academics_batches.FillStudents(ids[0], ids[1], ids[2], batch.value, ids[3], batch.options.length - 1);
            $('#divStudents').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }

        function _move(from, to) {
            $('#' + from + ' option:selected').appendTo('#' + to);
            $('#' + to + ' option').prop('selected', false);
            $('#btnForward').prop('disabled', $('#ddlClassStudents option').length == 0);
            $('#btnBackward').prop('disabled', $('#ddlBatchStudents option').length == 0);
        }

        function _OnForwardClick() {
            _move('ddlClassStudents', 'ddlBatchStudents');
        }

        function _OnBackwardClick() {
            _move('ddlBatchStudents', 'ddlClassStudents');
        }

        // the students listed on the right become the batch; with a "Move To" batch, those selected on the right join it
        function _OnSaveClick() {
            var batch = $('#ddlRBatch').val() != '-1' ? $('#ddlRBatch').val() : $('#ddlBatch').val();
            var ids = $('#ddlBatchStudents option' + (batch != $('#ddlBatch').val() ? ':selected' : '')).map(function () { return this.value + '~'; }).get().join('');
            if (batch != $('#ddlBatch').val())
                ids += $(Academics_batches.FillStudents(getCourseId(), getBranchId(), getSemesterId(), batch, getSectionId(), 1).value).find('#ddlBatchStudents option').map(function () { return this.value + '~'; }).get().join('');
            var res = Academics_batches.SaveBatchStudents(batch, ids);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Batch ' + batch + ' saved');
            _ShowStudents();
        }
    </script>
</asp:Content>
