<%@ Control Language="C#" ClassName="WUCCourseBranch" %>
<%-- The course and branch selects (branch 0 = all) of a page that registers AjaxGeneral; placed in an open table row. --%>
<td style="width:40%" align="right">Course</td>
    <td style="width:1%">:</td>
    <td align="left"><select id="ddlCourse" onchange="WUC_fillBranches()"><option value="0">-Select-</option></select></td>
</tr>
<tr>
    <td align="right">Branch</td>
    <td>:</td>
    <td align="left"><select id="ddlBranch"><option value="0">-All-</option></select>
<script type="text/javascript">
    $(function () {
        var res = AjaxGeneral.GetCourses();
        if (res.error != null) { alert(res.error.Message); return; }
        $.each(res.value.Rows, function (i, r) { $('#ddlCourse').append($('<option/>').val(r.courseid).text(r.coursename)); });
    });

    function WUC_fillBranches() {
        $('#ddlBranch').html('<option value="0">-All-</option>');
        if ($('#ddlCourse').val() == '0') return;
        var res = AjaxGeneral.GetBranchesAndSemesters($('#ddlCourse').val());
        if (res.error != null) { alert(res.error.Message); return; }
        $.each(res.value.Tables[0].Rows, function (i, r) { $('#ddlBranch').append($('<option/>').val(r.branchid).text(r.branch)); });
    }
</script>
