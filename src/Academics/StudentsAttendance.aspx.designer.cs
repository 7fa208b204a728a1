public partial class Academics_StudentsAttendance {

    protected global::ASP.coursebranchsemester_ascx ctlAttendance;
}
