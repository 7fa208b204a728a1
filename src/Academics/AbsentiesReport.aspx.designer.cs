public partial class Academics_AbsentiesReport {

    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;
}
