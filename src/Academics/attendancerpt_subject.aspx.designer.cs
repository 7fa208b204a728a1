public partial class Academics_attendancerpt_subject {

    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;

    protected global::System.Web.UI.WebControls.DropDownList ddlYear;

    protected global::System.Web.UI.WebControls.DropDownList ddlMonth;
}
