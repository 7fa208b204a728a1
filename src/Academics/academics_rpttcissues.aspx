<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rpttcissues.aspx.cs" Inherits="Academics_rpttcissues" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagPrefix="uc1" TagName="WUCCourseBranch" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<table style="width: 100%;">
 <tr>
    <uc1:WUCCourseBranch runat="server" ID="WUCCourseBranch1" />
</td></tr>
<tr>
    <td style="width:40%" align="right">Batch</td>
    <td style="width:1%">:</td>
    <td align="left">
        <asp:DropDownList ID="ddlBatch" runat="server"></asp:DropDownList>
    </td>
</tr> 
<tr>
    <td align="right">Report</td>
    <td>:</td>
    <td align="left">
        <input type="radio" name="rbltype" value="A" checked="checked" />All
        <input type="radio" name="rbltype" value="I" />Issued
        <input type="radio" name="rbltype" value="N" />Not Issued
    </td>
</tr>
<tr>
    <td colspan="2"></td>
    <td align="left"><input type="button" class="buttonStyle" value="Show Report" onclick="onShowClick()" /></td>
</tr>
</table>
<center><div id="divreport"></div></center>
<script type="text/javascript">
    var _divreport;

    // The batches (years of joining) of the last ten years.
    function _onBodyLoad() {
        _divreport = document.getElementById('divreport');
        var batch = document.getElementById('ddlBatch');
        batch.options.add(new Option('-Select-', '0'));
        for (var year = new Date().getFullYear(), i = 0; i < 10; i++, year--)
            batch.options.add(new Option(year, year));
    }

    function onShowClick() {
        var course = $('#ddlCourse').val(), branch = $('#ddlBranch').val(), batch = $('#ddlBatch').val();
        if (course == '0' || batch == '0') { alert('Select the course and the batch'); return; }
        var ids = [], names = [];
        $('#ddlBranch option').each(function () {
            if (this.value != '0' && (branch == '0' || branch == this.value)) { ids.push(parseInt(this.value)); names.push($(this).text()); }
        });
        var res = Academics_rpttcissues.ShowTCIssuesReport(course, branch, batch, $('input:radio[name="rbltype"]:checked').val(), ids, names);
        _divreport.innerHTML = res.error == null ? res.value : res.error.Message;
        ResizeIFrame();
    }
</script>
</asp:Content>
