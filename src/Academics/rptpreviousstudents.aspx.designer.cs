public partial class Academics_rptpreviousstudents {

    protected global::System.Web.UI.WebControls.DropDownList ddlaccyear;
}
