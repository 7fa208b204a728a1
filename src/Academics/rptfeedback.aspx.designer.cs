public partial class Academics_rptfeedback {

    protected global::System.Web.UI.WebControls.Label lblHead;

    protected global::System.Web.UI.WebControls.DropDownList ddlExam;
}
