/*
 * Builds printable work orders for chosen employees of a department, through Ajax calls from the
 * page. Page_Load fills the department list. FillEmployees returns a multi-select list of one
 * department's employees, with a Show button that calls ShowWorkOrder in script. ShowWorkOrder
 * lays out each chosen employee's schedule from General.FillEmployeeWorkOrder_Shift, two employees
 * per printed page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NsCAPDAL;
using Ajax;
using ASP;
using System.Text;
using System.Data.SqlClient;
using System.Data;


public partial class Academics_workorder : System.Web.UI.Page
{
    CAPAdminDAL objAdmin;
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_workorder));
        if (!IsPostBack && Session["LevelId"] != null)
        {
            General objGen = new General();
            objGen.FillDepartmentDropDown(ddlDepartment, "-Select Department-", "FillEmployees(this)");
            // Users above level 1 get their own department preselected, so DepartmentId must be in
            // session for them.
            if (Convert.ToInt16(Session["LevelId"]) > 1)
            {
                ddlDepartment.SelectedIndex = ddlDepartment.Items.IndexOf(ddlDepartment.Items.FindByValue(Session["DepartmentId"].ToString()));
            }
        }
    }

    [AjaxMethod]
    public string FillEmployees(int DepartmentId)
    {
        System.Text.StringBuilder sHtml = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.GetEmployeeList(DepartmentId, 'T');
        int rc = dt.Rows.Count;
        if (rc > 0)
        {
            sHtml.Append("<span class='style24'>To select multple employees, Press Ctrl & select employee</span><br/>");
            sHtml.Append("<select id='ddlEmployee' size='5' multiple='multiple'>");
            // The -All- entry carries value -1 alongside the real employee codes, so client code
            // can receive -1 among the selected values.
            sHtml.Append("<option value='-1'>-All-</option>");
            for (int i = 0; i < rc; i++)
            {
                DataRow dr = dt.Rows[i];
                sHtml.Append("<option value='" + HttpUtility.HtmlAttributeEncode(dr["EmployeeCode"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
            }
            sHtml.Append("</select>");
            sHtml.Append("<br/><input type='button' value='Show' class='buttonStyle' onclick='ShowWorkOrder()'/>");
        }
        else
        {
            sHtml.Append("<span class='subMainHead'>No employees found</span>");
        }
        return sHtml.ToString();
    }

    [AjaxMethod]
    public string ShowWorkOrder(string DepartmentName, string[] arrEmpCode, string[] arrEmpName)
    {
        StringBuilder sHTml = new StringBuilder();
        sHTml.Append("<center><div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
        int cnt = 1;
        bool bFullPageCompleted = false;
        // Two employees go on each page. For example, 5 employees give Math.Ceiling(2.5) = 3
        // pages, and every table except the last gets page-break-after so each prints on its own
        // sheet.
        double numberOfPage = Math.Ceiling((double)(arrEmpCode.Length / (double)2));
        int pageNumber = 1;
        // arrEmpName is indexed in step with arrEmpCode, so it must be at least as long.
        for (int i = 0; i < arrEmpCode.Length; i++)
        {
            // cnt alternates between 1 and 2: a new table opens when it is 1 and closes when it is
            // 2.
            if (cnt == 1)
            {
                sHTml.Append("<table width='95%' class='reportTable' cellpadding='2' cellspacing='0' " + (pageNumber < numberOfPage? @"style='page-break-after:always'":"") + ">");
                sHTml.Append("<tr><td>" + General.ReportHead("WORK ORDER FOR DEPARTMENT- " + HttpUtility.HtmlEncode(DepartmentName)) + "</td></tr>");
            }
            sHTml.Append("<tr class='reportHeading2WithBackground'><td align='left'>" + HttpUtility.HtmlEncode(arrEmpName[i]) + "</td></tr>");
            General objGen = new General();
            sHTml.Append("<tr><td valign='top'>");
            sHTml.Append(objGen.FillEmployeeWorkOrder_Shift(arrEmpCode[i]));
            sHTml.Append("</td></tr>");
            if (cnt == 2)
            {
                sHTml.Append("<tr><td>&nbsp;</td></tr>");
                sHTml.Append("</table>");
                cnt = 1;
                bFullPageCompleted = true;
                pageNumber++;
            }
            else
            {
                cnt++;
                bFullPageCompleted = false;
            }
        }
        // With an odd count the last table holds one employee and is still open, so it is closed
        // here. For example, with 3 employees the loop closes the first table and this line closes
        // the second.
        if (!bFullPageCompleted)
        {
            sHTml.Append("</table>");
        }
        sHTml.Append("</div>");
        // The utility buttons get a script that empties divWorkOrder and then calls
        // ResizeIFrame().
        sHTml.Append(General.AppendUtilityButtons(true, "$('#divWorkOrder').html('');ResizeIFrame()"));
        sHTml.Append("</center>");
        return sHTml.ToString();
    }
}
