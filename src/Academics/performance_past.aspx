<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="performance_past.aspx.cs" Inherits="Academics_performance_past" Title="Student Performance" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script type="text/javascript">
        function _onBodyLoad() {
            _fillAcademicYears();
        }

        // The academic years to pick from: the running one (from June) and the five before it.
        function _fillAcademicYears() {
            var today = new Date();
            var year = today.getMonth() >= 5 ? today.getFullYear() : today.getFullYear() - 1;
            var ddl = document.getElementById('ddlAcademicYear');
            ddl.options.add(new Option('- All years -', ''));
            for (var i = 0; i < 6; i++) ddl.options.add(new Option((year - i) + '-' + (year - i + 1), (year - i) + '-' + (year - i + 1)));
        }

        // Shows only the rows of the chosen academic year (rows named by their year; rows of no year stay).
        function _onAcademicYearChange(ddl) {
            $('#yearStyle').remove();
            if (ddl.value != '')
                $('head').append("<style id='yearStyle'>#tblPerformance tr[name]:not([name='']):not([name='" + ddl.value + "']) { display: none; }</style>");
        }

        function _showpastperformance() {
            var rollno = $('#txtStudent').val();
            if (rollno == "") {
                $('#tblPerformance').hide();
                return;
            }
            $("#tblPerformance").html('Loading student details.. ');
            $("#tblPerformance").show();
            Academics_performance_past.ShowStudentPerformance(rollno, _showPerformance_CallBack);
        }

        function _showPerformance_CallBack(response) {
            if (response.error != null) {
                alert(response.error);
            }
            else {
                if (response.value != null) $("#tblPerformance").html(response.value);
            }

        }
 
    </script>
    <div>
        <div id="pageTitle" style="text-align: center; font-size: 1.2em;">
            Student Performance
        </div>
        <div align="center" style="min-height: 80px;">
            <table>
                <tr>
                    <td style="text-align: right;">
                        Roll No.:
                    </td>
                    <td class="ui-front">
                        <input type="text" id="txtStudent" style="width: 150px;" />
                    </td>
                    <td>
                        <input type="button" class="btnSubmit" id="SubmitClick" onclick="_showpastperformance();"
                            value="Student Performance" />
                    </td>
                    <td>
                        Academic year: <select id="ddlAcademicYear" onchange="_onAcademicYearChange(this)"></select>
                    </td>
                </tr>
            </table>
            <br />
            Note: Please enter completee rollnumber.<font color="Red">(Hostellers should follow
                below example) </font>
            <br />
            Example:
            <div style="background-color: #FDD421; color: Black;">
                For TALMETOR student : <b>201022981002</b> 
            </div>
            <div>
                <br />
                <br />
                Note: Please select  academic year/semester to view past performance.
                <br />Click on the marks header row  to sort.
            </div>
        </div>
        <div align="center" id="tblPerformance">
        </div>
    </div>
</asp:Content>
