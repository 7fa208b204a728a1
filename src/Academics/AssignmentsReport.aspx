<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="AssignmentsReport.aspx.cs" Inherits="Academics_AssignmentsReport" Title="Assignments Report" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
    <input type="button" class="buttonStyle" value="Show Students" onclick="onShowClick()" />
    <div id="divStudents"></div>
    <div id="divAssignments"></div>
    <div id="divSubjectAssignments"></div>
    <script type="text/javascript">
        var studentId = 0;

        function onShowClick() {
            if (getCourseId() == '-1' || getSemesterId() == '-1' || getSectionId() == '-1') {
                alert('Select the course, semester and section');
                return;
            }
            var res = Academics_AssignmentsReport.showStudents(getCourseId(), getBranchId(), getSemesterId(), getSectionId());
            $('#divStudents').html(res.error == null ? res.value : res.error.Message);
            $('#divAssignments').html('');
            $('#divSubjectAssignments').html('');
            ResizeIFrame();
        }

        function showAssignments(id) {
            studentId = id;
            var res = Academics_AssignmentsReport.showAssignments(id);
            $('#divAssignments').html(res.error == null ? res.value : res.error.Message);
            $('#divSubjectAssignments').html('');
            ResizeIFrame();
        }

        function showSubjectAssignments() {
            var res = Academics_AssignmentsReport.showSubjectAssignments(studentId, $('#ddlSubject').val());
            $('#divSubjectAssignments').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }
    </script>
</asp:Content>
