<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="attendancerpt_subject.aspx.cs" Inherits="Academics_attendancerpt_subject" Title="Subject Attendance" %>
<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="cap" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table cellpadding="2" cellspacing="0">
        <tr><td colspan="3"><cap:CourseBranchSemester ID="CourseBranchSemester1" runat="server" /></td></tr>
        <tr>
            <td align="left">Section <select id="ddlSectionNo" onchange="_onCancelClick()"></select></td>
            <td align="left" colspan="2">Subject <span id="spnSubjects"></span></td>
        </tr>
        <tr>
            <td align="left">Month
                <asp:DropDownList ID="ddlMonth" runat="server">
                    <asp:ListItem Value="0" Text="-Month-" />
                    <asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" />
                    <asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" />
                    <asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" />
                    <asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" />
                </asp:DropDownList>
                <asp:DropDownList ID="ddlYear" runat="server" />
            </td>
            <td align="left">or From <input type="text" id="txtFromDate" maxlength="10" size="10" /> To <input type="text" id="txtToDate" maxlength="10" size="10" /></td>
            <td align="left">
                <input type="button" class="buttonStyle" value="Monthly" onclick="_onMonthlyClick()" />
                <input type="button" class="buttonStyle" value="Date Range" onclick="_onPeriodClick()" />
                <input type="button" class="buttonStyle" value="Day by Day" onclick="_onByDayClick()" />
            </td>
        </tr>
    </table>
    <div id="divReport"></div>
    <script type="text/javascript">
        function _onBodyLoad() {
            $('#txtFromDate, #txtToDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true, onSelect: _onCancelClick });
        }

        // The subjects and the sections of the class chosen.
        function _fillSubjects() {
            _onCancelClick();
            var res = Academics_attendancerpt_subject.FillSubjects(getCourseId(), getBranchId(), getSemesterId());
            $('#spnSubjects').html(res.error == null ? res.value : res.error.Message);
            var data = CBS_pickers[CBS_last], count = 1, select = document.getElementById('ddlSectionNo');
            for (var i = 0; i < data.sections.length; i++) {
                var s = data.sections[i];
                if (s[0] == getCourseId() && s[1] == getBranchId() && s[2] == getSemesterId()) count = s[3];
            }
            select.options.length = 0;
            for (var n = 1; n <= count; n++) select.options.add(new Option(String.fromCharCode(64 + n), n));
        }

        function _onCancelClick() {
            $('#divReport').html('');
            ResizeIFrame();
        }

        function selectedText(id) {
            var select = document.getElementById(id);
            return select.options[select.selectedIndex].text;
        }

        // The class and subject chosen, or null after telling what is missing.
        function chosen() {
            var subject = document.getElementById('ddlSubject');
            if (getCourseId() == '-1' || getBranchId() == '-1' || getSemesterId() == '-1' || subject == null || subject.value == '-1') {
                alert('Select the course, branch, semester and subject');
                return null;
            }
            var option = subject.options[subject.selectedIndex];
            return { course: getCourseId(), branch: getBranchId(), semester: getSemesterId(), section: $('#ddlSectionNo').val(),
                subject: subject.value, subjectName: option.text, subjectType: option.getAttribute('subjecttype'), shortForm: option.getAttribute('shortform'),
                courseName: selectedText('CourseBranchSemester1_ddlCourse'), branchName: selectedText('CourseBranchSemester1_ddlBranch'),
                semesterName: selectedText('CourseBranchSemester1_ddlSem') };
        }

        function show(res) {
            if (res.error != null) { alert(res.error.Message); return; }
            $('#divReport').html(res.value);
            ResizeIFrame();
        }

        function _onMonthlyClick() {
            var c = chosen();
            if (c == null) return;
            if ($('#ddlMonth').val() == '0' || $('#ddlYear').val() == '0') { alert('Select the month and year'); return; }
            show(Academics_attendancerpt_subject.ShowMonthlySubjectAttendance(c.subject, c.section, selectedText('ddlMonth') + ' ' + $('#ddlYear').val(),
                c.courseName, c.branchName, c.semesterName, c.subjectName, true));
        }

        function _onPeriodClick() {
            var c = chosen();
            if (c == null) return;
            if ($('#txtFromDate').val() == '' || $('#txtToDate').val() == '') { alert('Select the from and to dates'); return; }
            show(Academics_attendancerpt_subject.ShowPeriodSubjectAttendance(c.course, c.branch, c.semester, c.subject, c.section,
                $('#txtFromDate').val(), $('#txtToDate').val(), c.courseName, c.branchName, c.semesterName, c.subjectName, true));
        }

        // The register: for the dates given, else for the month chosen.
        function _onByDayClick() {
            var c = chosen();
            if (c == null) return;
            var from = $('#txtFromDate').val(), to = $('#txtToDate').val();
            if ((from == '' || to == '') && ($('#ddlMonth').val() == '0' || $('#ddlYear').val() == '0')) { alert('Select the dates or the month and year'); return; }
            if (from == '' || to == '') from = to = '';
            show(Academics_attendancerpt_subject.ShowAttendanceByDay(c.course, c.branch, c.semester, c.section, c.subject, from, to,
                c.subjectType, c.shortForm, $('#ddlMonth').val(), $('#ddlYear').val()));
        }
    </script>
</asp:Content>
