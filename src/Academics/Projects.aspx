<%@ page language="C#" masterpagefile="~/CAPMaster.master" autoeventwireup="true" inherits="Academics_Projects" title="Untitled Page" %>
<%@ register src="../CourseBranchSemester.ascx" tagname="CourseBranchSemester" tagprefix="uc1" %>

<asp:content id="Content1" contentplaceholderid="CapPlaceHolder" runat="Server">
    <div>
        <table width="100%" cellpadding="1" cellspacing="0">
            <tr>
                <td align="left">
                    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
                </td>
            </tr>
            <tr>
                <td align="left">
                    <input type="hidden" id="hdnProjId" runat="server" value="0" /></td>
            </tr>
            <tr>
                <td align="left">
                    <input type="button" id="btnshow" value="Show Projects" class="buttonStyle" onclick="onShowClick()" /></td>
            </tr>
        </table>
        <div id="divProjects"></div>
        <table id="tblProject" cellpadding="2" cellspacing="0" style="display:none">
            <tr><td align="left">Project Name</td><td align="left"><input type="text" id="txtProjectName" maxlength="200" size="50" /></td></tr>
            <tr><td align="left">Project Type</td><td align="left"><select id="ddlProjectType"><option value="M">Mini Project</option><option value="P">Main Project</option></select></td></tr>
            <tr><td align="left">Guide</td><td align="left"><span id="spnFaculty"></span></td></tr>
        </table>
        <div id="divStudents"></div>
    </div>
    <script type="text/javascript">
        // Class picked in CourseBranchSemester1: course, branch, semester, section.
        function classIds() {
            return [getCourseId(), getBranchId(), getSemesterId(), getSectionId()];
        }

        function classChosen() {
            var ids = classIds();
            for (var i = 0; i < ids.length; i++)
                if (ids[i] == '-1' || ids[i] == '') { alert('Select the course, branch, semester and section'); return false; }
            return true;
        }

        function onShowClick() {
            if (!classChosen()) return;
            var ids = classIds();
            var res = Academics_Projects.getProjects(ids[0], ids[1], ids[2], ids[3], true);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divProjects').html(res.value);
            $('#btnshow').hide();
            ResizeIFrame();
        }

        // Fills the guide list with the faculty of the chosen branch.
        function getFaculty() {
            var res = Academics_Projects.getFaculty(getBranchId());
            $('#spnFaculty').html(res.error == null ? res.value : res.error.Message);
        }

        function onCancelClk() {
            $('#divProjects').html('');
            $('#divStudents').html('');
            $('#tblProject').hide();
            $('#btnshow').show();
            $('#hdnProjId').val('0');
            ResizeIFrame();
        }

        // Lists the class's students; those in another project than projectId cannot be chosen.
        function showStudents(projectId) {
            var ids = classIds();
            var res = Academics_Projects.getStudents(ids[0], ids[1], ids[2], ids[3], true, true, projectId);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divStudents').html(res.value);
            $('#tblStudents input:checkbox').each(function () {
                if (this.name != '0' && this.name != projectId) this.disabled = true;
            });
            $('#tblProject').show();
            ResizeIFrame();
        }

        function onNewProjectClick() {
            $('#hdnProjId').val('0');
            $('#txtProjectName').val('');
            showStudents('0');
        }

        function onProjEditClick(span, courseId, branchId, semesterId, sectionId, projecttype) {
            var row = $(span).closest('tr');
            var projectId = row.attr('name');
            $('#hdnProjId').val(projectId);
            $('#txtProjectName').val(row.find('td').eq(1).text());
            $('#ddlProjectType').val(projecttype);
            showStudents(projectId);
            var res = Academics_Projects.getProjectDetails(projectId, $('#tblStudents input:checkbox').length + 1);
            if (res.error != null) { alert(res.error.Message); return; }
            $('#ddlFaculty').val(res.value[0]);
            $('#tblStudents input:checkbox').each(function () {
                this.checked = $.inArray(this.value, res.value.slice(1)) >= 0;
            });
        }

        function onSaveClick(value) {
            var name = $.trim($('#txtProjectName').val());
            if (name == '') { alert('Enter the project name'); return; }
            if ($('#ddlFaculty').val() == null) { alert('Select the guide'); return; }
            var studentIds = $('#tblStudents input:checkbox:checked').map(function () { return this.value + '~'; }).get().join('');
            if (studentIds == '') { alert('Select the students of the project'); return; }
            var ids = classIds();
            var res = Academics_Projects.saveProject($('#hdnProjId').val(), ids[0], ids[1], ids[2], ids[3],
                $('#ddlFaculty').val(), name, studentIds, $('#ddlProjectType').val());
            if (res.error != null) { alert(res.error.Message); return; }
            if (res.value != '') { alert(res.value); return; }
            alert('Project saved');
            onCancelClk();
            onShowClick();
        }
    </script>
</asp:content>
