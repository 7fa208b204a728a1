public partial class Academics_batches
{
    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;
}
