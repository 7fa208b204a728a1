public partial class Academics_StudentCounsellingAssignments
{
    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;
}
