public partial class Academics_studentacadamicregister
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divRegister;
}
