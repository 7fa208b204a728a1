<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptlplannotuploaded.aspx.cs" Inherits="Academics_rptlplannotuploaded" Title="" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagPrefix="uc1" TagName="CourseBranchSemester" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript" language="javascript">
    // Prints the element's content (the jQuery PrintArea plugin's job).
    $.fn.printArea = function () {
        var w = window.open('', '_blank');
        w.document.write('<html><head><link rel="stylesheet" href="../StyleSheet.css"/></head><body>' + this.html() + '</body></html>');
        w.document.close();
        w.print();
        return this;
    };

    function onShowClick() {
        var course = getCourseId();
        var branch = getBranchId();
        var semester = getSemesterId();
        if (course<=0)
        {
            alert ("Please select course..");
            return;
        }
        if (semester<=0)
        {
            alert ("Please select semester..");
            return;
        }
        $('#divloading').show();
        var orientation = $('input[name=orientation]:checked').val();
        if (orientation==undefined)
            alert("Please select orientation..");
        else
        Academics_rptlplannotuploaded.GetNotUploadedFaculty(course,branch,semester,OnGetcomplete);
    }
    
    function OnGetcomplete(result)
    {
        $('#divloading').hide();
        var json_data = eval("(" + result.value + ")");
        var htmlresult = "";
        var reportname;
        if (json_data.length == 0) {
            htmlresult = "No data..";
        }
        else {
            reportname="Faculty not uploaded lesson plan - " + json_data[0].fromsem;
            htmlresult=htmlresult+"<table width='90%' id='tblData' cellspacing='0' class='poupTable'>";
            htmlresult=htmlresult+"<tr class='gvHeaderStyle'><td colspan='5' align='center'>'"+reportname+"'</td></tr>";
            htmlresult=htmlresult+"<tr class='gvHeaderStyle'>";
            htmlresult=htmlresult+"<td>Sl.No</td>";
            htmlresult=htmlresult+"<td align='left'>EmpID</td>";
            htmlresult=htmlresult+"<td align='left'>Name</td>";
            htmlresult=htmlresult+"<td align='left'>Date of joining</td>";
            htmlresult=htmlresult+"</tr>";

            $.each(json_data,function(index,val){
                    htmlresult=htmlresult+"<tr>";
                    htmlresult=htmlresult+"<td>"+(index+1)+"</td>";
                    htmlresult=htmlresult+"<td align='left'>"+val["empid"]+"</td>";
                    htmlresult=htmlresult+"<td align='left'>"+val["Faculty"]+"</td>";
                    htmlresult=htmlresult+"<td align='left'>"+val["joindate"]+"</td>";
                    htmlresult=htmlresult+"</tr>";        
                }
                );


        htmlresult=htmlresult+"</table>";

        }

        $('#divdata').html(htmlresult);
        $('#trLoginReports').show();
        $('#trRptButtons').show();
            $('#trLoginReports').show();
            $('#trRptButtons').show();
            var tableToExcel = (function() {
                var uri = 'data:application/vnd.ms-excel;base64,'
    , template = '<html xmlns:o="urn:schemas-microsoft-com:office:office" xmlns:x="urn:schemas-microsoft-com:office:excel" xmlns="http://www.w3.org/TR/REC-html40"><head><!--[if gte mso 9]><xml><x:ExcelWorkbook><x:ExcelWorksheets><x:ExcelWorksheet><x:Name>{worksheet}</x:Name><x:WorksheetOptions><x:DisplayGridlines/></x:WorksheetOptions></x:ExcelWorksheet></x:ExcelWorksheets></x:ExcelWorkbook></xml><![endif]-->'
						
                    , base64 = function(s) { return window.btoa(unescape(encodeURIComponent(s))) }
    , format = function(s, c) { return s.replace(/{(\w+)}/g, function(m, p) { return c[p]; }) }
                return function(table, name) {
                    if (!table.nodeType) table = document.getElementById(table)
        var ctx = { worksheet: reportname, table: $('#divdata').html() }
                    window.location.href = uri + base64(format(template, ctx))
                }
            })()

            if ($("input:radio[name=orientation]:checked").val() == "1")
            {
            }
            else if ($("input:radio[name=orientation]:checked").val() == "2")
            {      
                $('#tblData tr').each(function() {        
                    $(this).find('td').hide();
                    $(this).find('td:first-child').show();
                    $(this).find('td:last-child').show();        
                });
            }
        $(document).ready(function() {
            $("#linkprintrpt").click(function() {
                $('#divprint').html($("#divdata")[0].innerHTML);
                $("#divprint").printArea();
            });
        
            $("#linkexportrpt").click(function() {
                tableToExcel('divdata',reportname);
                });
            });
        ResizeIFrame();
    }
    


</script>

        <table cellpadding="3">
            <tr><td><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="false" /></td></tr>
            <tr><td><input type="button" id="btnShow" class="buttonStyle" value="Show" onclick="onShowClick()" /></td></tr>
        </table>
        <div id="divLogin" style="width:100%">
        <table width="100%" cellpadding="4" cellspacing="0" border="0" rules="rows">
            <tr style="display:none">
                <td align="left" style="width:50%">
                    Orientation</td>
                <td align="left" style="width:50%" >
                    <input type="radio" name="orientation" checked='checked' value='1'/><span class="profileSubHead">Columnwise</span>
                    <input type="radio"  name="orientation" value='2'/><span class="profileSubHead">Rowwise</span>
                    </td>
            </tr>
            </table>
            </div>
        <div id="pnlReportsButtons">
            <table id="btnsLogin" cellpadding="2" cellspacing="0" border="0" width="0">
                <tr id="trLoginReports" style="display: none" align="center">
                    <td colspan="5">
                    <a id="linkprintrpt" class="subHead"><img alt="print" src="../images/PrintIcon.jpg" /></a>
                        <a id="linkexportrpt" onclick="return false;" href="#" class="subHead"><img alt="Excel" src="../images/excelicon - Copy.jpg" /></a>
                    </td>
                </tr>
            </table>
        </div>
        <div id="divprint" style="display: none">
        </div>
        <div id="divdata" style="width:70%">
       </div>
        <div id="divloading" style="display: none">
                        <img src="../collegeimages/ajax-loader_1.gif" />
        </div>
</asp:Content>
