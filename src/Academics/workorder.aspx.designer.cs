public partial class Academics_workorder {

    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
}
