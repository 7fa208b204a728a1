<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="StudentCounsellingAssignments.aspx.cs" Inherits="Academics_StudentCounsellingAssignments" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="cap" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script src="../Scripts/Academic/StudentCounsellingAssignments.js" type="text/javascript"></script>
    <h2 id="hdrTitle" style="text-align: center; font-size: 1.2em;">
        ASSIGN STUDENTS TO COUNSELLING FACULTY
    </h2>
    <cap:CourseBranchSemester runat="server" ID="CourseBranchSemester1"></cap:CourseBranchSemester>
    <div align="center">
        <input type="button" id="btnShow" class="btnSubmit" style="width: 120px;" value="show"
            onclick="javascript:_onShowClick();return false;" />
    </div>
    <br />
    <input type="hidden" id="hdnAssgnType" value="students" />
    <input type="hidden" id="hdnFacultyAssigning" value="" />
    <div>
        <table id="assignTable">
            <tr id="facultyRow">
                <td align="left">
                    Faculty
                </td>
                <td align="left" colspan="2">
                    <div id="tdadd">
                    </div>
                    <div id="tddept">
                    </div>
                    <div id="tdaccess">
                    </div>
                    <div id="tdalloted">
                    </div>
                    <div id="tdemp">
                    </div>
                    <input type="hidden" id="hdnSelectedFaculty" />
                </td>
            </tr>
            <tr id="studentRow">
                <td align="left">
                    Not Added
                </td>
                <td align="center">
                </td>
                <td align="right">
                    Added
                </td>
            </tr>
            <tr id="studentListRow">
                <td style="width: 300px;" align="left">
                    <div id="dvStudents">
                    </div>
                </td>
                <td align="center">
                    <table id="arrowsTable">
                        <!--  table for buttons-->
                        <tr>
                            <td>
                                <input type="button" id="btnAdd" class="btnSubmit" value="add &gt;&gt;" onclick="javascript:_AddToStudentToList();return false;" />
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <input type="button" id="btnRemove" class="btnSubmit" value="&lt;&lt; remove" onclick="javascript:_onRemoveStudentFromList();return false;" />
                            </td>
                        </tr>
                        <!--  end table for buttons-->
                    </table>
                </td>
                <td style="width: 300px;" align="right">
                    <div id="divAssgnStudents">
                    </div>
                </td>
            </tr>
            <tr>
                <td align="left">
                    <a href="#" onclick="javascript:_onManualAssignmentClick();return false;">Manual Assignment</a>
                    <input type="hidden" id="hdnManualAssignment" value="N" />
                </td>
            </tr>
            <tr>
                <td>
                </td>
                <td>
                </td>
                <td>
                    <div align="right">
                        <input type="button" id="btnSave" class="btnSubmit" value="Save" onclick="javascript:_saveStudentsToList();return false;" /></div>
                </td>
            </tr>
        </table>
    </div>
</asp:Content>
