/*
 * Returns the signed-in user's timetable as HTML to client script. Every request, postback or not,
 * registers the class for Ajax calls and sets the master body's onload to getReportTbl().
 * getTimeTableReport reads UserCode from session, loads that user's timetable DataSet and passes
 * it to General.ShowTimeTable for rendering.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using ASP;
using Ajax;
using NsCAPDAL;

public partial class Academics_TimeTableReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_TimeTableReport));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "getReportTbl()");
    }

    /// <summary>
    /// Maps 1 to 6 onto Mon through Sat. Any other value gives an empty string.
    /// </summary>
    private string GetDay(int dayId)
    {
        string sDay = string.Empty;
        switch (dayId)
        {
            case 1:
                sDay = "Mon";
                break;
            case 2:
                sDay = "Tue";
                break;
            case 3:
                sDay = "Wed";
                break;
            case 4:
                sDay = "Thu";
                break;
            case 5:
                sDay = "Fri";
                break;
            case 6:
                sDay = "Sat";
                break;
        }
        return sDay;
    }

    /// <summary>
    /// ReadWrite session state is requested so Session can be read during the Ajax call. Without a
    /// UserCode the plain text Session expired is returned instead of markup.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getTimeTableReport()
    {
        if (Session["UserCode"] != null)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataSet ds = objAdmin.GetTimeTable(Session["UserCode"].ToString());
            General objGen = new General();
            return objGen.ShowTimeTable(ds, "", "", "", 0, "");
        }
        return "Session expired";
    }
}
