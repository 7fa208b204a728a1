<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="rptdesciplinaryaction.aspx.cs" Inherits="Academics_rptdesciplinaryaction" %>
 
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
    });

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
