<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="electiveattendance.aspx.cs" Inherits="Academics_electiveattendance" Title="" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

    <script src="../Scripts/jquery-1.10.2.js" type="text/javascript"></script>

    <link href="../Css/jquery-ui.css" rel="stylesheet" type="text/css" />
  

    <script type="text/javascript">
    var popUpObj = null;
    $(function () {
        $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true }).datepicker('setDate', new Date());
    });

    function onShowClick() {
        $('#divLoading').show();
        var divElectives = document.getElementById("divElectives")
        divElectives.innerHTML = "";
        Academics_electiveattendance.ShowFacultyElectiveSubjects(getCourseId(), getBranchId(), getSemesterId(), $('#txtDate').val(), onShowComplete);
    }
    function onShowComplete(result) {        
        $('#divLoading').hide();
        var divElectives = document.getElementById("divElectives");
        divElectives.innerHTML = result.value;
        ResizeIFrame();
    }

    function onSaveElectiveAttendanceClick() {
        if (document.getElementById("tblstudents") == null) {
            alert("Please select course details to fetch students..");
            return;
        }

        $('#divLoading').show();
        var doa = $('#spndate').text();
        var totalRows = { value: document.getElementById("tblstudents").rows.length - 1 };
        var colLength = document.getElementById("tblstudents").rows[0].cells.length;
        var rowStudentch = totalRows.value;
        var classname=$('#tblstudents').attr('name');
        var arrPeriod = new Array(colLength - 3);
        var arrSubjectId = new Array(colLength - 3);
        var arrStudentId = new Array(rowStudentch);
        var arrAbsentees = new Array(rowStudentch);
        var arrSectionId = new Array();
        var arrStudentSection=new Array(rowStudentch);
        var x = 3;
        while (x < colLength) {
            arrPeriod[x - 3] = document.getElementById("tblstudents").rows[0].cells[x].getElementsByTagName('input')[0].name;
            arrSubjectId[x - 3] = document.getElementById("tblstudents").rows[0].cells[x].getElementsByTagName('input')[0].value;
            x += 1;
        }

        var p = 1;
        while (p <= rowStudentch) {
            arrStudentId[p - 1] = "";
            arrAbsentees[p - 1] = "";
            arrStudentSection[p-1]=0;
            p += 1;
        } ;
        var y = 1;
        while (y <= rowStudentch) {
            arrStudentId[y - 1] = document.getElementById("tblstudents").rows[y].getAttribute('name');
            arrStudentSection[y-1]=document.getElementById("tblstudents").rows[y].cells[0].getAttribute('name');
            if ($.inArray(arrStudentSection[y - 1], arrSectionId) < 0) arrSectionId.push(arrStudentSection[y - 1]);
            var a = 3;
            while (a < colLength) {
                if (document.getElementById("tblstudents").rows[y].cells[a].firstChild.checked == true) {
                    arrAbsentees[y - 1] = arrAbsentees[y - 1] + "A,";
                }
                else {
                    arrAbsentees[y - 1] = arrAbsentees[y - 1] + "P,";
                }
                a += 1;
            } ;
            arrAbsentees[y - 1] = arrAbsentees[y - 1].substring(0, arrAbsentees[y - 1].length - 1);
            y += 1;
        } ;
        var tablename='';
        if ($('#tblstudents').attr('name')!= null)
            tablename= $('#tblstudents').attr('name');
        
        var validate=ValidateTopicsCovered();
         if(validate==true){
         
        var totalunits=0;
        var totalperiods=0;
        var cphysics='';
        var plin = 0;
        if(document.getElementById('tblunits')!=null)
            {
                totalRows = { value: document.getElementById("tblunits").rows.length - 2 };
                 plin = totalRows.value;
            }
            
           
        var arrunitsubjectid=new Array(plin);
        var arrunitperiod=new Array(plin);
        var arrunitno=new Array(plin);
        var arrtopics=new Array(plin);
        
        p = 1;
        while (p <= plin) {
            arrunitsubjectid[p - 1] = 0;
            arrunitperiod[p - 1] = "";
            arrunitno[p - 1] = 0;
            arrtopics[p - 1]="";
           
            p += 1;
        } ;
        if (document.getElementById('tblunits') != null) {
            totalunits = plin;        
            y = 1;
            while (y <= plin) {
                arrunitsubjectid[y - 1] = document.getElementById("tblunits").rows[y + 1].getAttribute('name');
                arrunitperiod[y - 1] = document.getElementById("tblunits").rows[y + 1].cells[1].innerText;
                arrunitno[y - 1] = document.getElementById("tblunits").rows[y + 1].cells[2].firstChild.value;
                arrtopics[y - 1] = document.getElementById("tblunits").rows[y + 1].cells[3].firstChild.value;
                totalperiods = arrunitperiod[y-1].split(',').length + totalperiods;
                y += 1;
            } ;
            
        }
        var colCount=0;
        var totalAttendance = totalRows.value * (colLength-2);
        var electiveAttendanceCount=0;
        while(colCount<(colLength-3)){
        var rowCount=1;
        while(rowCount<rowStudentch){
        if(document.getElementById("tblstudents").rows[rowCount].cells[colCount+3].firstChild.checked==true)
        {
            electiveAttendanceCount+=1;
        }
        rowCount+=1;
        }
        colCount+=1;
        }       

         colCount=0;
        var unitPeriod=totalperiods-1;
        var notAttendance=(rowStudentch-1)-electiveAttendanceCount;
        var unitMessage="";
        var attendanceMessage=""
        if(unitPeriod>0){
            unitMessage="You have selected "+unitPeriod+" periods for "+totalunits+" units..";
            }
            
            if(notAttendance>0){
            attendanceMessage="You are marking "+notAttendance+" students attendance..";
            }
        
        if (confirm("Are you sure you want to save attendance of "+classname+" on "+doa+"?"+unitMessage+attendanceMessage ))
            Academics_electiveattendance.SaveElectiveAttendanceByFaculty(doa, arrPeriod, arrSubjectId, arrStudentId, arrAbsentees, arrSectionId, arrStudentSection, tablename, arrunitsubjectid, arrunitperiod, arrunitno, arrtopics, OnSaveComplete);
            else {
            $('#divLoading').hide();
            }
            }
            else{
            $('#divLoading').hide();
            }
    }

    function ValidateTopicsCovered() {
        var plin
        var cphysics;
        if(document.getElementById('tblunits')!=null)
        {
            cphysics = { value: document.getElementById("tblunits").rows.length - 2 };
            plin=cphysics.value;            
           
            var ny=1;
            while(ny<=plin){
            var txtphysics=document.getElementById("tblunits").rows[ny + 1].cells[2].firstChild.value;
            var txtdphysics=document.getElementById("tblunits").rows[ny + 1].cells[3].firstChild.value;
              if ((txtphysics.length == 0 && txtdphysics.length > 0) || (txtphysics.length>0 && txtdphysics.length==0)){
              $("#dvModalPopupContent").html('Please enter unit number and topics covered on selected date');
            if (popUpObj == null) {
                popUpObj = showModalPopup("dvModalPopup", "Message", 400, 100, 0, false, false);
            }
            else {
                popUpObj.show();
            }
            return false;
            }
             ny+=1;
             }
             return true;
        }
        else
            return true;
    }

    function OnSaveComplete(result) {
        $('#divLoading').hide();     
        onShowClick();
    }
    function enableUnitsCovered(ishepl) {
        // the server lists a row per subject in tblunits: ticking the period opens its unit and topics
        $("#tblunits tr[name=" + ishepl.value + "]").find("input, textarea").prop("disabled", !ishepl.checked);
        return;
        var flagUnitscovered = false;
        var colCount = 0;
        var subjectId = ishepl.value;
        $("#tblstudents tr td[colindex=" + $("#"+$(ishepl).parent()[0].id).attr('colindex')+ "] input:checkbox:checked").each(function() {
            flagUnitscovered = true;
        });

        if (flagUnitscovered == true) {
            if ($("#tblunits tr[name=" + subjectId + "]").length == 0) {
                $("#tblunits").append("<tr name=" + ishepl.value + "><td> " + $("#" + ishepl.id).parent().parent().parent().parent().find("tr th:nth-child(" + ($(ishepl).parent()[0].cellIndex + 1) + ")").text() + "</td><td>" + $(ishepl).parent().parent().parent().parent().find("table td[colindex='" + $("#" + $(ishepl).parent()[0].id).attr('colindex') + "'] input:checkbox:checked").map(function() { return $(this).val(); }).get().join(',') + "</td><td><input type='text' style='width:100px'/></td><td><textarea rows='2' cols='50'/></td></tr>");
                if ($("#" + ishepl.id).parent().parent().find("input:checkbox[disabled]").length > 0) {
                    $("#" + $(ishepl).parent()[0].id).parent().parent().parent().find('tr td[name=' + subjectId + '] input:lt(0)').attr('disabled', true);
                }
                return;
            }
            var perItem = 1;
            var hasRecord = 0;
            var periodNo = 0;
            $("#tblstudents tr td[colindex=" + $("#" + $(ishepl).parent()[0].id).attr('colindex')+ "] input:checkbox:checked").each(function() {
                if (perItem == 1) {
                    periodNo = parseInt($(this).val());
                }
                if ($("#tblunits tr[name=" + subjectId + "] td:nth-child(2)").text().split(',').indexOf($(this).val()) >= 0) {
                    hasRecord = 1;
                }

                perItem += 1;
            });
            if (hasRecord == 1) {
                return;
            }
            if (shouldAddPeriod("tblunits tr[name=" + subjectId + "] td:nth-child(2)", periodNo) == 'n') {
                var newPer = $("#tblunits tr[name=" + subjectId + "] td:nth-child(2)").text();
                $("#tblunits tr[name=" + subjectId + "] td:nth-child(2)").text($("#" + ishepl.id).parent().parent().parent().parent().find("table td[colindex='" + $("#" + $(ishepl).parent()[0].id).attr('colindex') + "']:gt(0) input[name=" + ishepl.name + "]:checkbox:checked").map(function() { return $(this).val(); }).get().join(','));
                return;
            }
            newPer = $("#tblunits tr[name=" + subjectId + "] td:nth-child(2)").text()+ ",";
            newPer += $(ishepl).parent().parent().parent().parent().find("table td[colindex='" + $("#" + $(ishepl).parent()[0].id).attr('colindex') + "']:gt(0) input[name=" + ishepl.name + "]:checkbox:checked").map(function() { return $(this).val(); }).get().join(',');
            $("#tblunits tr[name=" + subjectId + "]").remove();
            $("#tblunits").append("<tr name=" + ishepl.value + "><td> " + $("#" + ishepl.id).parent().parent().parent().parent().find("tr th:nth-child(" + ($(ishepl).parent()[0].cellIndex + 1) + ")").text() + "</td><td>" + sortNumbers(newPer) + "</td><td><input type='text' style='width:100px'/></td><td><textarea rows='2' cols='50'/></td></tr>");
        }
        else {
            removeSubjectUnits(subjectId);
            if ($("#" + ishepl.id).parent().parent().find("input:checkbox").length > 0) {
                $('#tblstudents tr td[name=' + subjectId + '] input:lt(0)').attr('disabled', false);
            }
        }
    }

    function shouldAddPeriod(targetId, newPeriod) {
        var retVal = 'y';
        var arraySpecialityPeriods = $("#" + targetId).text().split(',');
        try {
            arraySpecialityPeriods.map(function(val) {
                if (val == newPeriod) {
                    retVal = 'n';
                }
            });
        }
        catch (ex) {
            retVal = ex.message;
        }
        return retVal;
    }

    function removeSubjectUnits(subjectId) {
        $("#tblunits tr[name=" + subjectId + "]").remove();
    }


    function sortComparer(a, b) {
        return a - b;
    }

    function sortNumbers(strNums) {
        var arr1 = strNums.split(",");
        return arr1.sort(sortComparer).join(',');
    }
    </script>

    <table cellpadding="2" cellspacing="0">
        <tr><td align="left"><uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" IsShowSection="false" /></td></tr>
        <tr><td align="left">Date <input type="text" id="txtDate" size="10" />
            <input type="button" value="Show" class="buttonStyle" onclick="onShowClick()" /></td></tr>
    </table>
    <div id="dvModalPopup" style="display:none"><div id="dvModalPopupContent"></div></div>

    <div id="divLoading" style="display:none" class="divLoading" align="center">
                    <img src="../collegeimages/ajax-loader_1.gif" /></div> 
                    
    <div id="divElectives" style='float:left;left:8px' >
    </div>  
                    
</asp:Content>
