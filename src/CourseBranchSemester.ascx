<%@ Control Language="C#" Inherits="ASP.coursebranchsemester_ascx" ClassName="CourseBranchSemesterControl" %>
