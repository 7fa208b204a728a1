public partial class Academics_timetable_lab
{
    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;
}
