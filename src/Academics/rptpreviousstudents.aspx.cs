/*
 * Lists past academic years and returns report data as JSON strings for the page's Ajax calls.
 * Page_Load fills the year list once, on the first load. The two Ajax methods pass the chosen year
 * and filters to CAPAdminDAL and serialize the returned data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using Newtonsoft.Json;
using NsCAPDAL;

public partial class Academics_rptpreviousstudents : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rptpreviousstudents));
        if (!IsPostBack)
        {
            string academicYear = General.AcadamicYear;
            string[] AY;
            int iStart, i;
            AY = academicYear.Split('-');
            if (AY.Length > 1)
            {
                // Starts one year before the first part of General.AcadamicYear; if that part is
                // N, the list shows N-1 down to N-10.
                iStart = Convert.ToInt16(AY[0].Trim()) - 1;
                ddlaccyear.Items.Add(new ListItem("-Select-", "0"));
                for (i = 1; i <= 10; i++) //Loading add-year for past 10 years
                {
                    ddlaccyear.Items.Add(new ListItem(iStart.ToString(), iStart.ToString()));
                    iStart--;
                }
            }
        }
    }

    [AjaxMethod]
    public string ShowCollegeStrength(int academicyear)
    {
        string errText = "";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataSet dsstrength = objAdmin.GetPreviousCollegeStrength(academicyear, out errText);
        if (errText == "")
            return JsonConvert.SerializeObject(dsstrength);
        else
        {
            // Passes "-1000" through unchanged and replaces any other error text with "error".
            if (errText != "-1000")
                errText = "error";
        }
        return errText;
    }

    [AjaxMethod]
    public string ShowStudentsList(int academicyear, int semesterid, string gender, int branchid)
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        // gender must be exactly one character, otherwise Char.Parse throws.
        return JsonConvert.SerializeObject(objAdmin.GetPreviousCollegeStrength(academicyear, semesterid, Char.Parse(gender), branchid));
    }
}
