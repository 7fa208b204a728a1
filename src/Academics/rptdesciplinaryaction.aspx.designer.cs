public partial class Academics_rptdesciplinaryaction {

    protected global::System.Web.UI.WebControls.DropDownList ddldept;
}
