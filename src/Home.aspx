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
