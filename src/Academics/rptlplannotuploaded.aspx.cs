/*
 * Returns the faculty that the data layer reports as not having uploaded a lesson plan for a
 * course, branch and semester, serialized as indented JSON text for client script, which Page_Load
 * enables by registering the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using Newtonsoft.Json;

public partial class Academics_rptlplannotuploaded : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rptlplannotuploaded));
    }

    [AjaxMethod]
    public string GetNotUploadedFaculty(int courseid, int branchid, int semesterid)
    {
        NsCAPDAL.CAPEmpDAL empdal = new NsCAPDAL.CAPEmpDAL();
        return JsonConvert.SerializeObject(empdal.GetLessonPlanNotUploadedFaculty(courseid, branchid, semesterid),Formatting.Indented);

    }
}
