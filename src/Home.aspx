<%@ Page Language="C#" AutoEventWireup="true" Inherits="Home" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Academics</title>
    <link href="~/StyleSheet.css" rel="stylesheet" type="text/css" />
    <style type="text/css">
        #menu { float: left; width: 210px; }
        #menu a { display: block; padding: 3px; }
        #main { margin-left: 220px; }
        #capIframe { width: 100%; min-height: 500px; border: 1px solid #b8c8dc; }
    </style>
    <script type="text/javascript" src="Scripts/lib/jquery.js"></script>
    <script type="text/javascript" src="Scripts/CAPMaster.js"></script>
    <script type="text/javascript">
        // Pages in the frame call this to close the popup that they were opened in.
        function CloseModalPopUp(id, n) {
            var popup = document.getElementById(id);
            if (popup != null) popup.style.display = 'none';
        }
    </script>
</head>
<body>
    <h2>College Management System - Academics</h2>
    <div id="menu">
        <a href="Academics/circularbox.aspx" target="capIframe">Circulars</a>
        <a href="Academics/Projects.aspx" target="capIframe">Projects</a>
        <a href="Academics/FacultyAdjustment.aspx" target="capIframe">Faculty Adjustment</a>
        <a href="Academics/FacultySpecialAssignments.aspx" target="capIframe">Special Assignments</a>
        <a href="Academics/performance_past.aspx" target="capIframe">Student Performance</a>
        <a href="Academics/studentacadamicregister.aspx" target="capIframe">Academic Register</a>
        <a href="Academics/StudentCounsellingAssignments.aspx" target="capIframe">Counselling Assignments</a>
        <a href="Academics/student_paperpresent.aspx" target="capIframe">Paper Presentations</a>
        <a href="Academics/projreviews.aspx" target="capIframe">Project Reviews</a>
        <a href="Academics/rptfeedback.aspx?rtype=D" target="capIframe">Feedback Report (Detailed)</a>
        <a href="Academics/rptfeedback.aspx?rtype=A" target="capIframe">Feedback Report (Average)</a>
        <a href="Academics/rptfeedback.aspx?rtype=B" target="capIframe">Feedback Status</a>
        <a href="Academics/rptdesciplinaryaction.aspx" target="capIframe">Disciplinary Actions</a>
        <a href="Academics/rptpreviousstudents.aspx" target="capIframe">Previous Years Strength</a>
        <a href="Academics/academics_rpttcissues.aspx" target="capIframe">TC Issues</a>
        <a href="Academics/facultyresourcevisit.aspx" target="capIframe">Resource Person Visits</a>
        <a href="Academics/mbaspecializations.aspx" target="capIframe">MBA Specializations</a>
        <a href="Academics/LessonPlan.aspx" target="capIframe">Lesson Plan (units)</a>
        <a href="Academics/lpnew.aspx" target="capIframe">Lesson Plan</a>
        <a href="Academics/TeachingPlan.aspx" target="capIframe">Teaching Plan</a>
        <a href="Academics/rptlplannotuploaded.aspx" target="capIframe">Lesson Plans Not Uploaded</a>
        <a href="Academics/internalmarks.aspx" target="capIframe">Internal Marks</a>
        <a href="Academics/subjectimmarks.aspx" target="capIframe">Subject Internal Marks</a>
        <a href="Academics/Assignments.aspx" target="capIframe">Assignments</a>
        <a href="Academics/AssignmentsReport.aspx" target="capIframe">Assignments Report</a>
        <a href="Academics/SubjectsAssigning.aspx" target="capIframe">Subject Assigning</a>
        <a href="Academics/timetable.aspx" target="capIframe">Time Table</a>
        <a href="Academics/TimeTableReport.aspx" target="capIframe">My Time Table</a>
        <a href="Academics/workorder.aspx" target="capIframe">Work Orders</a>
        <a href="Academics/batches.aspx" target="capIframe">Lab Batches</a>
        <a href="Academics/timetable_lab.aspx" target="capIframe">Time Table (Lab)</a>
        <a href="Academics/onlineattendance.aspx" target="capIframe">Online Attendance</a>
        <a href="Academics/onlineattendancenew.aspx" target="capIframe">Online Attendance (new)</a>
        <a href="Academics/attendanceexception.aspx" target="capIframe">Attendance Exception</a>
        <a href="Academics/electiveattendance.aspx" target="capIframe">Elective Attendance</a>
        <a href="Academics/StudentsAttendance.aspx" target="capIframe">Class Attendance</a>
        <a href="Academics/attendancerpt_subject.aspx" target="capIframe">Subject Attendance</a>
        <a href="Academics/AbsentiesReport.aspx" target="capIframe">Absentees Report</a>
        <a href="Academics/academics_dailyattendancereport.aspx" target="capIframe">Daily Attendance Report</a>
        <a href="Academics/setsyllabuscoveragedate.aspx?dtype=C" target="capIframe">Syllabus Coverage Date</a>
        <a href="Academics/setsyllabuscoveragedate.aspx?dtype=V" target="capIframe">Attendance Verify Date</a>
    </div>
    <div id="main">
        <iframe id="capIframe" name="capIframe" src="Academics/circularbox.aspx"></iframe>
        <div id="divReport"></div>
    </div>
</body>
</html>
