<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptdesciplinaryaction.aspx.cs" Inherits="Academics_rptdesciplinaryaction" %>
 
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script type="text/javascript">
    var ddldept = '#<%= ddldept.ClientID %>';

    function ViewDesciplinaryActionReport() {
        var searchcategory = $('input:radio[name="rblsearchcategory"]:checked').val();
        var Err = "";
        if (searchcategory == "S") {
            if ($('#ddlcourse').val() == "0")
                Err += "Select " + (searchcategory == "S" ? "Course" : "Department") + "\n";
            if ($('#ddlbranch').val() == "0")
                Err += "* Select Branch\n";
        }
        else {
            if ($(ddldept).val() == "0")
                Err += "* Select " + (searchcategory == "S" ? "Course" : "Department") + "\n";
        }
        if (Err != "") {
            alert(Err);
            return false;
        }
        Academics_rptdesciplinaryaction.ShowDesciplinaryActionsReport(searchcategory, $('#ddlcourse').val(), $('#ddlbranch').val(), $('#ddlsemester').val(), $(ddldept).val(), $('#txtfromdate').val(), $('#txttodate').val(), function (response) {
            $('#divreport').html(response.value);
        });
    }

    $(document).ready(function () {
        $('#searchbystaff').css('display', 'none');
        $(ddldept).attr('disabled', true);
        $('#ddlcourse').attr('disabled', false);
        $('#btnreport').click(ViewDesciplinaryActionReport);
        $('#txtfromdate, #txttodate').datepicker({ dateFormat: 'dd/mm/yy' });
        var res = AjaxGeneral.GetCourses();
        if (res.error == null)
            $.each(res.value.Rows, function (i, r) { $('#ddlcourse').append($('<option/>').val(r.courseid).text(r.coursename)); });
    });

    // The course's branches and semesters, filled in when the course changes.
    var courseClasses = null;
    function fillSelect(select, rows, value, text) {
        $(select).html('<option value="0">-select-</option>');
        $.each(rows, function (i, r) { $(select).append($('<option/>').val(r[value]).text(r[text])); });
    }

    function CourseOnChange(courseid, level, target) {
        courseClasses = null;
        fillSelect('#ddlbranch', [], '', '');
        fillSelect('#ddlsemester', [], '', '');
        $('#divreport').html('');
        if (courseid == "0") return false;
        var res = AjaxGeneral.GetBranchesAndSemesters(courseid);
        if (res.error != null) { alert(res.error.Message); return false; }
        courseClasses = res.value;
        fillSelect('#ddlbranch', courseClasses.Tables[0].Rows, 'branchid', 'branch');
        return true;
    }

    function SemesterOnChange(branchid, level) {
        fillSelect('#ddlsemester', branchid == "0" || courseClasses == null ? [] : courseClasses.Tables[1].Rows, 'semesterid', 'semestername');
        $('#divreport').html('');
        return true;
    }

    function ChangeSearchCategory() {
        var searchcategory = $('input:radio[name="rblsearchcategory"]:checked').val();
        if (searchcategory == "S") {
            $('#searchbystudent').css('display', '');
            $('#searchbystaff').css('display', 'none');
        }
        else {
            $('#searchbystudent').css('display', 'none');
            $('#searchbystaff').css('display', '');
        }
        $('#ddlcourse').attr('disabled', searchcategory == "S" ? false : true);
        $(ddldept).attr('disabled', searchcategory == "S" ? true : false);
    }
</script>
<table cellpadding="2" cellspacing="1">
<tr>
    <td class="tdStyle">Search By</td>
    <td align="left">
        <input type="radio" name="rblsearchcategory" value="S" checked="checked" onclick="ChangeSearchCategory();" />Students
        <input type="radio" name="rblsearchcategory" value="E" onclick="ChangeSearchCategory();" />Staff
    </td>
</tr>
<tr>
    <td class="tdStyle">From Date</td>
    <td align="left"><input type="text" id="txtfromdate" class="textbox textbox1" style="width: 75px" /></td>
</tr>
<tr>
    <td class="tdStyle">To Date</td>
    <td align="left"><input type="text" id="txttodate" class="textbox textbox1" style="width: 75px" /></td>
</tr>
<tbody id="searchbystudent">
<tr>
    <td class="tdStyle">Course</td>
    <td align="left">
        <select id="ddlcourse" onchange="return CourseOnChange(this.value,'Course','D');">
            <option value="0">-select-</option>
        </select>
    </td>
</tr>
<tr>
    <td class="tdStyle">Branch</td>
    <td align="left">
        <select id="ddlbranch" onchange="return SemesterOnChange(this.value,'C');">
            <option value="0">-select-</option>
        </select>
    </td>
</tr>
<tr>
    <td class="tdStyle">Semester</td>
    <td align="left">
        <select id="ddlsemester">
            <option value="0">-select-</option>
        </select>
    </td>
</tr>
</tbody>
<tr id="searchbystaff">
    <td class="tdStyle">Department</td>
    <td align="left"><asp:DropDownList ID="ddldept" runat="server"></asp:DropDownList></td>
</tr>
<tr>
    <td></td>
    <td align="left"><input type="button" id="btnreport" class="buttonStyle" value="Report" /></td>
</tr>
</table>
<center>
<div id="divreport"></div></center>
<div id="divprocess"></div>
</asp:Content>
