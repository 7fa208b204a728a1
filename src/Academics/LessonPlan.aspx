<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="LessonPlan.aspx.cs" Inherits="Academics_LessonPlan" Title="Lesson Plan" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <div class="style18" style="text-align:center">Lesson Plan</div>
    <table cellpadding="3" cellspacing="0">
        <tr><td>Subject</td><td><asp:DropDownList ID="ddlSubjects" runat="server" DataTextField="Subject" DataValueField="SubjectValue" /></td><td></td></tr>
        <tr><td>Unit</td><td><div id="divUnits"></div></td><td></td></tr>
        <tr><td>Chapter</td><td><div id="divChapters"></div></td>
            <td><input type="text" id="txtChapter" maxlength="200" /> <input type="button" class="buttonStyle" value="Add" onclick="onAddChapter()" />
                <input type="button" class="buttonStyle" value="Delete" onclick="onDeleteChapter()" /></td></tr>
        <tr><td>Part</td><td><div id="divParts"></div></td>
            <td><input type="text" id="txtPart" maxlength="200" /> <input type="button" class="buttonStyle" value="Add" onclick="onAddPart()" />
                <input type="button" class="buttonStyle" value="Delete" onclick="onDeletePart()" /></td></tr>
        <tr><td></td><td colspan="2"><input type="button" id="btnShow" class="buttonStyle" value="Show Lesson Plan" onclick="onShowClick()" /></td></tr>
    </table>
    <div id="divLessonPlan"></div>
    <script type="text/javascript">
        // A subject's value is "subjectId~sessions~units~sectionId".
        function _onBodyLoad() {
            ResizeIFrame();
        }

        function subjectValue() { return document.getElementById('ddlSubjects').value; }
        function selected(id) { var el = document.getElementById(id); return el == null ? '0' : el.value; }

        // Shows the result of a call in the element, or its error.
        function show(id, res) {
            if (res.error != null) { alert(res.error.Message); return false; }
            $('#' + id).html(res.value);
            ResizeIFrame();
            return true;
        }

        function FillUnits() {
            $('#divUnits, #divChapters, #divParts, #divLessonPlan').html('');
            if (subjectValue() != '0')
                show('divUnits', Academics_LessonPlan.FillUnits(subjectValue()));
        }

        function FillChapters() {
            $('#divChapters, #divParts, #divLessonPlan').html('');
            if (selected('ddlUnits') != '0')
                show('divChapters', Academics_LessonPlan.FillChapters(subjectValue(), selected('ddlUnits')));
        }

        function FillParts() {
            $('#divParts, #divLessonPlan').html('');
            if (selected('ddlChapters') != '0')
                show('divParts', Academics_LessonPlan.FillParts(subjectValue(), selected('ddlUnits'), selected('ddlChapters')));
        }

        // Runs a save or delete; "" is success, anything else is shown.
        function done(res) {
            if (res.error != null) { alert(res.error.Message); return false; }
            if (res.value != '') { alert(res.value); return false; }
            return true;
        }

        function onAddChapter() {
            if (selected('ddlUnits') == '0') { alert('Select the unit'); return; }
            if ($.trim($('#txtChapter').val()) == '') { alert('Enter the chapter'); return; }
            if (done(Academics_LessonPlan.InsertChapter(subjectValue(), selected('ddlUnits'), $('#txtChapter').val()))) {
                $('#txtChapter').val('');
                FillChapters();
            }
        }

        function onDeleteChapter() {
            if (selected('ddlChapters') == '0') { alert('Select the chapter'); return; }
            if (confirm('Delete the chapter and its parts?') && done(Academics_LessonPlan.DeleteChapter(selected('ddlChapters'))))
                FillChapters();
        }

        function onAddPart() {
            if (selected('ddlChapters') == '0') { alert('Select the chapter'); return; }
            if ($.trim($('#txtPart').val()) == '') { alert('Enter the part'); return; }
            if (done(Academics_LessonPlan.InsertDeletePart(subjectValue(), selected('ddlUnits'), selected('ddlChapters'), $('#txtPart').val()))) {
                $('#txtPart').val('');
                FillParts();
            }
        }

        function onDeletePart() {
            if (selected('ddlParts') == '0') { alert('Select the part'); return; }
            if (confirm('Delete the part?') && done(Academics_LessonPlan.DeletePart(selected('ddlParts'))))
                FillParts();
        }

        function onShowClick() {
            if (selected('ddlParts') == '0') { alert('Select the unit, chapter and part'); return; }
            show('divLessonPlan', Academics_LessonPlan.ShowLessonPlan(subjectValue(), selected('ddlUnits'), selected('ddlChapters'), selected('ddlParts'), true, true, true));
        }
    </script>
</asp:Content>
