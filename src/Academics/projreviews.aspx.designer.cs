public partial class Academics_projreviews
{
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.DropDownList ddlProjects;
    protected global::System.Web.UI.WebControls.DropDownList ddlExt;
    protected global::System.Web.UI.WebControls.FileUpload reviewFile;
    protected global::System.Web.UI.WebControls.FileUpload abstractFile;
}
