/*
 * Shows a student's past performance by roll number. Page_Load registers the page for Ajax calls
 * and hooks _onBodyLoad() on first load. ShowStudentPerformance passes the roll number to
 * General.StudentPastPerformance with four true flags and returns its string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
public partial class Academics_performance_past : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_performance_past));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");

            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

        }
    }
    [AjaxMethod]
    public string ShowStudentPerformance(string RollNo)
    {
        General gen = new General();
        // Status starts as 'M' and is passed by reference, so StudentPastPerformance can change
        // it. This method does not read it afterwards.
        char Status = 'M';
        return gen.StudentPastPerformance(RollNo, true,true, true, true, ref Status); 
    }
}
