<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="academics_dailyattendancereport.aspx.cs" ValidateRequest="false" Inherits="Academics_DailyAttendanceReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<script type="text/javascript" language="javascript">
    function add() {
        var date = document.getElementById('txtReportDate').value;
        var courseid = document.getElementById('ddlCourse').value;

        if ((date == null) || (date == '')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a date';
        return false;
        }
        if ((courseid == null) || (courseid == '')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a course';
        return false;
        }
        else {
            document.getElementById('lblErrorMsg').innerHTML = ''; document.getElementById('pnlReport').innerHTML = '';
            document.getElementById('pnlSearchpopup').innerHTML = '';
            if (ShowTrainer(date, courseid) == true)
                return true;
            else
                return false;
        }
    }

    function ShowTrainer(date, courseid) {
        var values; 
        Academics_DailyAttendanceReport.showAbsentees(date, courseid, onShowComplete)
        return true;
    }

    function onShowComplete(res) {
        document.getElementById('pnlReport').innerHTML = res.value;
        return true;
    }

    function onCancelClick() {
        document.getElementById('pnlReport').innerHTML = '';
        document.getElementById('pnl_errormsg').innerText = '';
        return false;
    }

    function getAbsentees(courseid, branchid, sem_semid, period, section, rowid) {
        document.getElementById('pnl_absentees').innerHTML = '';
        var date = document.getElementById('txtReportDate').value;

        if (courseid == null)
            courseid = document.getElementById('ddlCourse').value;

        if ((date == null) || (date == '')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a date';
            document.getElementById('pnlReport').innerHTML = '';
            return false;
        }
        if ((courseid == null) || (courseid == '')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a course';
            document.getElementById('pnlReport').innerHTML = '';
            return false;
        }
        else {
            lblErrorMsg.innerText = '';
            if (rowid == null) {
                Academics_DailyAttendanceReport.showAbsentStudents(date, courseid, branchid, sem_semid, period, section, onComplete_getAbsentees);
                document.getElementById('pnlSearchpopup').style.display = '';
                document.getElementById('pnlSearchpopup').innerHTML = '';
                params = { buttontype: 24, width: 500, height: 300, left: 0, top: 0, position: 2, title: 'Northfield Institute:Absentees on ' + date + '.' };
                PopupModalandStayLoader(params, 'pnlSearchpopup');
                var modalpopup_e = document.getElementById('imgFormClose');
                if (modalpopup_e != null) {
                    AddOnClickEvent(modalpopup_e, onCloseClick);
                }
            }
            else {
                var divid = 'div_' + rowid;
                div = document.getElementById(divid);
                div.style.display = '';
                document.getElementById('pnlSearchpopup').style.display = '';
                document.getElementById('pnlSearchpopup').innerHTML = '';
                document.getElementById('pnlSearchpopup').innerHTML = div.innerHTML;
                div.style.display = 'none';

                params = { buttontype: 24, width: 500, height: 300, left: 0, top: 0, position: 2, title: 'Northfield Institute: Absentees on ' + date + '.' };
                PopupModalandStayLoader(params, 'pnlSearchpopup');
                var modalpopup_e = document.getElementById('imgFormClose');
                if (modalpopup_e != null) {
                    AddOnClickEvent(modalpopup_e, onCloseClick);
                }
            }
            return false;
        }
    }

    function onComplete_getAbsentees(res) {
        var modalpopup_e = document.getElementById('imgFormClose');
        if (modalpopup_e != null) {
            AddOnClickEvent(modalpopup_e, onCloseClick);
        }

        document.getElementById('pnlSearchpopup').innerHTML = res.value;
        return false;
    }

    function onCloseClick() {
        document.getElementById('pnlSearchpopup').innerHTML = '';
        var modalpopup_e = document.getElementById('imgFormClose');
        if (modalpopup_e != null) {
            AddOnClickEvent(modalpopup_e, function (evt) { closeModalWindow(); });
        }
        PopupImageHide('pnlSearchpopup');
        return false;
    }

    function ClearMessges() {
        document.getElementById('lblMessage').innerHTML = document.getElementById('pnl_errormsg').innerHTML = '';
        document.getElementById('pnlSearchpopup').innerHTML = '';
        document.getElementById('pnlReport').innerHTML = '';
        return false;
    }

    function Show_CumulativeAbsentees() {
        var reportdate = document.getElementById('txtReportDate').value;
        var noabsentperiods = document.getElementById('ddlNoAbsentPeriods').value;
        var courseid = document.getElementById('ddlCourse').value;
        if ((reportdate == null) || (reportdate == '')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a date';
            return false;
        }
        if ((noabsentperiods == null) || (noabsentperiods == '0')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select the absent periods';
            return false;
        }
        if ((courseid == null) || (courseid == '0')) {
            document.getElementById('lblErrorMsg').innerText = 'Please select a course';
            return false;
        }
        AjaxGeneral.Get_Option_From_Value('SEL_Option_CAP', 'OptionName', 'OptionValue', 'OptionId', 1, function (cres) {
            var date = cres.value;
            var d1 = date.split('/')[0];
            var m1 = date.split('/')[1];
            var y1 = date.split('/')[2];
            var enteredDate = new Date(y1, m1, d1);

            var reportdate = document.getElementById('txtReportDate').value;
            var rd = reportdate.split('/')[0];
            var rm = reportdate.split('/')[1];
            var ry = reportdate.split('/')[2];
            var enteredReportdate = new Date(ry, rm, rd);

            if (enteredReportdate.valueOf() > enteredDate.valueOf()) {
                document.getElementById('lblMessage').innerText = "Date can not be greater than system date : " + date;
                return;
            }

            var noabsentperiods = document.getElementById('ddlNoAbsentPeriods').value;
            var courseid = document.getElementById('ddlCourse').value;
            
            Academics_DailyAttendanceReport.ShowAbsentees_Cumulative(reportdate, noabsentperiods, courseid, function (rres) {
                document.getElementById('pnlReport').innerHTML = rres.value;
            });
        }, null);
    }


    function Print() {
        tblprint = document.getElementById('tblReport');
        if (tblprint != null) {
            printdata = tblprint.outerHTML;
            window.open("../Print.htm?title=Daily attendance report", "Daily attendance report", "dialogHeight=650px;dialogWidth=1050px;dialogHide:true;help:no;scroll:no;status:no;center:yes;");
            return false;
        }
    }

    function ExportToExcel() {
        var pnlData = document.getElementById('pnlReport');
        if (pnlData.style.visibility == 'hidden') {
            document.getElementById('lblErrorMsg').innerText = 'No data found for exporting';
        return false;
        }
        else {
            document.getElementById('ctl00_MPHActiveMenu_ctl00').value = pnlData.innerHTML;
            document.getElementById('ctl00_MPHActiveMenu_ctl01').value = pnl_errormsg.innerText;
            return true;
        }
    }
</script>

<table width="100%">
    <tr>
        <td class="textstyle" align="right" style="width:34%">Attendance on</td>
        <td class="textstyle" style="width:1%">:</td>
        <td class="textstyle" align="left" style="width:31%">
        <input type="text" id="txtReportDate" class="txtbox" />
        <img id="imgBtnreport" class="cursor" src="../Images/cal.jpg" title="Select Date of admission" alt="" />
        </td>
        <td class="textstyle" align="left" colspan="3">
        Minimum no.of periods to be absent to show
        <br/><select id="ddlNoAbsentPeriods">
        <option value="0">Select</option>
        <option value="1">1</option>
        <option value="2">2</option>
        <option value="3">3</option>
        <option value="4">4</option>
        <option value="5">5</option>
        <option value="6">6</option>
        <option value="7">7</option>
        <option value="8">8</option>
        <option value="9">9</option>
        <option value="10">10</option>
        <option value="11">11</option>
        <option value="12">12</option>
        </select>
        </td>
    </tr>
    <tr>
        <td class="textstyle" align="right">Course</td>
        <td class="textstyle" >:</td>
        <td class="textstyle" align="left">
        <select id="ddlCourse">
        </select>
        </td>
        <td align="right" class="textstyle" >Select Batch</td>
        <td align="left" class="textstyle">:</td>
        <td align="left" >
        <select id="ddlBatch" class="ddlStyle">
        </select>
        </td>
    </tr>
    <tr>
        <td align="right"><input type="button" id="btnShow" class="BtN" value="Show" onclick="return add()" /></td><td>:</td><td align="left"><input type="button" id="Button1" class="Btn" onclick="ClearMessges()" value="Cancel" /></td>
        <td style="text-align:right"><input type="button" class="Btn" id="btnCumulative" style="width:120px" value="Cumulative" onclick="Show_CumulativeAbsentees();"/></td><td>:</td><td style="text-align:left"><input type="submit" id="Button2" class="Btn" value="Export To Excel" onclick="return ExportToExcel()" /></td>
    </tr>
    <tr>
        <span id="pnl_errormsg" class="lblerrstyle"></span>
    </tr>
    <tr>
        <div id="pnlReport"></div>
        <span id="lblErrorMsg" class="lblerrstyle"></span>
        <div id="pnlSearchpopup"></div>
        <div id="pnl_message"><td align="center"><span id="lblMessage" class="lblMessagestyle"></span></td></div>
         <div id="pnl_absentees"></div>
    </tr>
</table>
    <input type="hidden" id="hf_course_branch_sem_sec_period_Ab" />
    <input type="hidden" id="hfraboid" />
    <input type="hidden" id="hfsemsecabid" />
<script type="text/javascript">
    // The course list and the date picker.
    $(function () {
        var res = AjaxGeneral.GetCourses();
        if (res.error == null)
            for (var i = 0; i < res.value.Rows.length; i++)
                document.getElementById('ddlCourse').options.add(new Option(res.value.Rows[i].coursename, res.value.Rows[i].courseid));
        $('#txtReportDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        $('#imgBtnreport').click(function () { $('#txtReportDate').datepicker('show'); });
    });
</script>
</asp:Content>
