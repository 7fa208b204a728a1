public partial class Academics_subjectimmarks
{
    protected ASP.coursebranchsemester_ascx CourseBranchSemester1;
}
