<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" Theme="CAPTheme" AutoEventWireup="true" Inherits="Academics_rptfeedback" Title="Untitled Page" CodeBehind="rptfeedback.aspx.cs" EnableSessionState="True" %>

<%@ Register src="../CourseBranchSemester.ascx" tagname="CourseBranchSemester" tagprefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

<script type="text/javascript">  
    var obj;
    function _onBodyLoad()
    {
        parent.document.getElementById('divReport').innerHTML = '';
    }
    
    function OpenReport() 
    {
        obj = document.getElementById( 'ddlExam' );          
        if (obj.value == 0 )
        {
            alert( 'Please select the Exam Type' );
            obj.focus();
            return;
        }
        var rep=document.getElementById('lblHead');    
        parent.document.getElementById('divReport').innerHTML = '<font color=blue size=3 face=verdana>Please wait, loading...</font>';
        Academics_rptfeedback.ShowSubjectReport(document.getElementById('CourseBranchSemester1_ddlCourse').value,
            document.getElementById('CourseBranchSemester1_ddlBranch').value,document.getElementById('CourseBranchSemester1_ddlSem').value, 
            document.getElementById('CourseBranchSemester1_ddlSection').value,document.getElementById('ddlExam').value,
            document.getElementById('CourseBranchSemester1_ddlCourse').options[document.getElementById('CourseBranchSemester1_ddlCourse').selectedIndex].text,
            document.getElementById('CourseBranchSemester1_ddlBranch').options[document.getElementById('CourseBranchSemester1_ddlBranch').selectedIndex].text,
            document.getElementById('CourseBranchSemester1_ddlSem').options[document.getElementById('CourseBranchSemester1_ddlSem').selectedIndex].text,
            document.getElementById('lblHead').getAttribute('name'),write);
    }
    function write(result)
    { 
        parent.document.getElementById('divReport').innerHTML = result.value;
    }
</script>
<table width="100%" cellpadding="2" cellspacing="0"><tr><td colspan="2" class="style18">
    <asp:Label ID="lblHead" runat="server" ></asp:Label>
    </td></tr>
<tr>
    <td colspan="2">
        <uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
    </td>
</tr><tr><td style="width:40%" align="right">Phase:</td>
    <td align="left"><asp:DropDownList ID="ddlExam" runat="server"></asp:DropDownList></td></tr> 
<tr><td></td><td align="left"><input type="button" class="buttonStyle" value="Show Report" onclick="OpenReport()" /></td></tr></table>
</asp:Content>
