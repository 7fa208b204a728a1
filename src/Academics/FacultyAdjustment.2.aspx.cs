using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Academics_FacultyAdjustment : System.Web.UI.Page
{
    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_FacultyAdjustment));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "onBodyLoad()");
            CBS.CourseMethods = "onCBSChanged()";
            CBS.BranchMethods = "onCBSChanged()";
            CBS.SemesterMethods = "onCBSChanged()";
            CBS.SectionMethods = "onCBSChanged()";
        }
    }
    #endregion
}
