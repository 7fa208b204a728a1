public partial class Academics_mbaspecializations {

    protected global::System.Web.UI.WebControls.DropDownList ddlElective;
}
