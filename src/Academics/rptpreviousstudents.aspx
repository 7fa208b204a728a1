<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptpreviousstudents.aspx.cs" Inherits="Academics_rptpreviousstudents" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<div class="style18" style="text-align:center">College Strength of a Previous Year</div>
<table cellpadding="2" cellspacing="1">
<tr>
    <td class="tdStyle">Academic Year</td>
    <td align="left"><asp:DropDownList ID="ddlaccyear" runat="server"></asp:DropDownList></td>
    <td><input type="button" class="buttonStyle" value="Show" onclick="onShowClick()" /></td>
</tr>
</table>
<center><div id="divstrength"></div><br /><div id="divstudents"></div></center>
<script type="text/javascript">
    var strengthYear = 0;

    // A count, as a link to the list of its students.
    function countLink(count, semesterid, gender, branchid) {
        return count == 0 ? '0' : "<span class='spanLink' onclick=\"onCountClick(" + semesterid + ",'" + gender + "'," + branchid + ")\">" + count + "</span>";
    }

    function onShowClick() {
        var year = $('#ddlaccyear').val();
        $('#divstrength').html('');
        $('#divstudents').html('');
        if (year == '0') { alert('Select the academic year'); return; }
        var res = Academics_rptpreviousstudents.ShowCollegeStrength(year);
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == '-1000') { $('#divstrength').html("<span class='style24'>No students found for " + year + "-" + (parseInt(year) + 1) + "</span>"); return; }
        if (res.value == 'error') { $('#divstrength').html("<span class='style24'>Sorry, error while getting data !</span>"); return; }
        strengthYear = year;
        var rows = JSON.parse(res.value).Table, male = 0, female = 0, total = 0;
        var html = "<table class='popupTable' cellpadding='2' cellspacing='0'><tr class='gvHeaderStyle'><td>Course</td><td>Branch</td><td>Semester</td><td>Boys</td><td>Girls</td><td>Total</td></tr>";
        $.each(rows, function (i, r) {
            html += "<tr><td align='left'>" + $('<i/>').text(r.coursename).html() + "</td><td align='left'>" + $('<i/>').text(r.branch).html()
                + "</td><td>" + $('<i/>').text(r.semestername).html() + "</td><td>" + countLink(r.male, r.semesterid, 'M', r.branchid)
                + "</td><td>" + countLink(r.female, r.semesterid, 'F', r.branchid) + "</td><td>" + countLink(r.total, r.semesterid, 'T', r.branchid) + "</td></tr>";
            male += r.male; female += r.female; total += r.total;
        });
        html += "<tr class='reportHeading2'><td colspan='3'>Total (" + year + "-" + (parseInt(year) + 1) + ")</td><td>" + countLink(male, 0, 'M', 0)
            + "</td><td>" + countLink(female, 0, 'F', 0) + "</td><td>" + countLink(total, 0, 'T', 0) + "</td></tr></table>";
        $('#divstrength').html(html);
        ResizeIFrame();
    }

    function onCountClick(semesterid, gender, branchid) {
        var res = Academics_rptpreviousstudents.ShowStudentsList(strengthYear, semesterid, gender, branchid);
        if (res.error != null) { alert(res.error.Message); return; }
        var html = "<table class='popupTable' cellpadding='2' cellspacing='0'><tr class='gvHeaderStyle'><td>Sl.No</td><td>Roll.No</td><td>Student Name</td><td>Gender</td></tr>";
        $.each(JSON.parse(res.value), function (i, r) {
            html += "<tr><td>" + (i + 1) + "</td><td align='left'>" + $('<i/>').text(r.rollno).html() + "</td><td align='left'>" + $('<i/>').text(r.studentname).html() + "</td><td>" + r.gender + "</td></tr>";
        });
        $('#divstudents').html(html + "</table>");
        ResizeIFrame();
    }
</script>
</asp:Content>
