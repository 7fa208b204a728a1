public partial class SubjectsAssigning
{
    protected global::ASP.coursebranchsemester_ascx ctlFacultyAssigning;
}
