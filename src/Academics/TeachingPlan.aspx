<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="TeachingPlan.aspx.cs" Inherits="Academics_TeachingPlan" Title="Teaching Plan" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
    // Uploads the plan document of the subject shown (getData keeps its ids in the session) as ~/TeachingPlans/TP_<emp>_<subj>_<sec>.<ext>.
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string ext = Path.GetExtension(fuPlan.FileName).ToLower();
        if (Session["SubjectId"] == null || Array.IndexOf(new string[] { ".doc", ".docx", ".rtf", ".pdf" }, ext) < 0)
        {
            lblUpload.Text = "Select the subject and a .doc, .docx, .rtf or .pdf file";
            return;
        }
        string name = Server.MapPath("~/TeachingPlans/TP_" + Session["FacultyId"] + "_" + Session["SubjectId"] + "_" + Session["SectionId"]);
        foreach (string old in new string[] { ".doc", ".docx", ".rtf", ".pdf" })
            File.Delete(name + old);
        fuPlan.SaveAs(name + ext);
        lblUpload.Text = "Teaching plan uploaded";
    }
</script>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <div class="style18" style="text-align:center">Teaching Plan</div>
    <table cellpadding="3" cellspacing="0">
        <tr><td class="style24">Subject</td><td><asp:DropDownList ID="ddlSubjects" runat="server" /></td></tr>
        <tr><td class="style24">Plan document</td><td><asp:FileUpload ID="fuPlan" runat="server" />
            <asp:Button ID="btnUpload" runat="server" CssClass="buttonStyle" Text="Upload" OnClick="btnUpload_Click" />
            <asp:Label ID="lblUpload" runat="server" CssClass="style24" /></td></tr>
    </table>
    <div id="divPlan"></div>
    <div id="divEntry" style="display:none">
        <div class="style24" style="margin-top:8px"><b>Units and topics covered</b></div>
        <table cellpadding="3" cellspacing="0">
            <tr><td>Date</td><td><input type="text" id="txtUnitDate" size="10" /> (dd/mm/yyyy)</td>
                <td>Session</td><td><input type="text" id="txtSessionNo" size="4" /></td>
                <td>Unit</td><td><input type="text" id="txtUnitNo" size="4" /></td>
                <td>Period.Nos</td><td><input type="text" id="txtPeriods" size="8" /></td></tr>
            <tr><td>Topics</td><td colspan="7"><textarea id="txtTopics" cols="70" rows="2"></textarea></td></tr>
            <tr><td></td><td colspan="7"><input type="button" class="buttonStyle" value="Save" onclick="onUnitSave()" /></td></tr>
        </table>
    </div>
    <div id="divUnits"></div>
    <script type="text/javascript">
        // A subject's value is "subjectId~sessions~units~sectionId".
        // The calendar links of the plan (if(self.Pop)Pop.PopCalendar(input,true)) open a date picker.
        var Pop = { PopCalendar: function (input) { $(input).datepicker({ dateFormat: 'dd/mm/yy' }).datepicker('show'); } };

        function _onBodyLoad() {
            $('#txtUnitDate').datepicker({ dateFormat: 'dd/mm/yy' });
            var value = document.getElementById('ddlSubjects').value;
            if (value != '0') showData(value);
        }

        function showData(value) {
            $('#divPlan, #divUnits').html('');
            $('#divEntry').hide();
            if (value == '0') { ResizeIFrame(); return; }
            var res = Academics_TeachingPlan.getData(value, true, true, true);
            if (res.error != null) { alert(res.error.Message); return; }
            var i = res.value.indexOf('~');
            $('#divPlan').html(res.value.substring(0, i));
            $('#divUnits').html(res.value.substring(i + 1));
            $('#divEntry').show();
            ResizeIFrame();
        }

        function subjectValue() { return document.getElementById('ddlSubjects').value; }

        // The units' dates and remarks, each followed by '~' (saveTeachingData reads a unit per '~').
        function OnSaveData(action) {
            var dates1 = '', dates2 = '', descs = '';
            for (var i = 1; document.getElementById('txtPDate' + i) != null; i++) {
                dates1 += $('#txtPDate' + i).val() + '~';
                dates2 += $('#txtCDate' + i).val() + '~';
                descs += $('#txtDesc' + i).val() + '~';
            }
            var res = Academics_TeachingPlan.saveTeachingData(subjectValue(), dates1, dates2, descs);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Teaching plan saved');
            showData(subjectValue());
        }

        function showUnits() {
            var v = subjectValue().split('~');
            var res = Academics_TeachingPlan.getUnitData(v[0], v[3], true, true);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divUnits').html(res.value);
            ResizeIFrame();
        }

        function onUnitSave() {
            if ($.trim($('#txtUnitDate').val()) == '' || $.trim($('#txtSessionNo').val()) == '') { alert('Enter the date and the session'); return; }
            var res = Academics_TeachingPlan.saveUnitsData(subjectValue(), $('#txtUnitDate').val(), $('#txtUnitNo').val(), $('#txtPeriods').val(),
                $('#txtTopics').val(), $('#txtSessionNo').val());
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            $('#divEntry input:text, #txtTopics').val('');
            showUnits();
        }

        // The row of tblcovered: Sl.No, Date, Session, Unit, Period.Nos, Topics.
        function onEdit(el) {
            var cells = $(el).closest('tr').children('td');
            $('#txtUnitDate').val(cells.eq(1).text());
            $('#txtSessionNo').val(cells.eq(2).text());
            $('#txtUnitNo').val(cells.eq(3).text());
            $('#txtPeriods').val(cells.eq(4).text());
            $('#txtTopics').val(cells.eq(5).text());
        }

        function onDelete(el) {
            var date = $(el).closest('tr').children('td').eq(1).text();
            if (!confirm('Delete what was covered on ' + date + '?')) return;
            var res = Academics_TeachingPlan.deleteUnitData(subjectValue(), date);
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            showUnits();
        }
    </script>
</asp:Content>
