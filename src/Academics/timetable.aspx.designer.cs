public partial class TimeTable
{
    protected global::ASP.coursebranchsemester_ascx CBSTimeTable;
    protected global::System.Web.UI.WebControls.Label lblError;
}
