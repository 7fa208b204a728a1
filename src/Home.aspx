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
        <a href="Academics/onlineattendance.aspx" target="capIframe">Online Attendance</a>
        <a href="Academics/onlineattendancenew.aspx" target="capIframe">Online Attendance (new)</a>
        <a href="Academics/attendanceexception.aspx" target="capIframe">Attendance Exception</a>
        <a href="Academics/electiveattendance.aspx" target="capIframe">Elective Attendance</a>
    </div>
    <div id="main">
        <iframe id="capIframe" name="capIframe" src="Academics/circularbox.aspx"></iframe>
        <div id="divReport"></div>
    </div>
</body>
</html>
