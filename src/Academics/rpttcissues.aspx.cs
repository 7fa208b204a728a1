/*
 * Builds an HTML report of transfer-certificate issues for the Ajax caller. ShowTCIssuesReport
 * loads rows for a course, branch and batch once. It then filters them in memory, one section per
 * branch id, with the branch names in arrBranch at the same indexes. The result is an HTML string
 * for the client to insert, or an empty string when the DAL returns null.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;
using NsCAPDAL;

public partial class Academics_rpttcissues : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_rpttcissues));
        // Also exposes AjaxGeneral's methods to this page's client script.
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
                body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }

    [AjaxMethod]
    public string ShowTCIssuesReport(int courseId, int branchId, int batch, string reportType, int[] arrBranchId, string[] arrBranch)
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataTable dtTemp = objAdmin.GetTCIssuesReport(courseId, branchId, batch);
        if (dtTemp != null)
        {
            string b = "";
            // "I" keeps only issued rows, "N" keeps only rows without an issue date, and any other
            // value keeps all rows.
            if (reportType == "I")
                b = "IssueDate Is Not Null And ";
            else if (reportType == "N")
                b = "IssueDate Is Null And ";
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append(General.ReportHead("TC ISSUES STATUS REPORT"));

            sb.Append("<table width='95%' border='1' cellspacing='0' cellpadding='2'>");
            for (int i = 0; i < arrBranchId.Length; i++)
            {
                // The prefix and branch form one DataTable filter; "N" with branch 3 gives
                // "IssueDate Is Null And  BranchId=3". arrBranch must be at least as long as
                // arrBranchId.
                DataRow[] r = dtTemp.Select(b + " BranchId=" + arrBranchId[i]);

                // Each branch gets a heading row even when it has no matching rows.
                sb.Append("<tr class='reportHeading2WithBackground' align='left'><td colspan='4'>" + HttpUtility.HtmlEncode(arrBranch[i]) + "</td></tr>");
                if (r.Length > 0)
                {
                    sb.Append("<tr class='reportHeading2'>");
                    sb.Append("<td>Sl.No.</td>");
                    sb.Append("<td>Roll.No.</td>");
                    sb.Append("<td>Student Name</td>");
                    sb.Append("<td>Date Of Issue</td>");
                    sb.Append("</tr>");
                    String issueDate;
                    // The serial number restarts at 1 for each branch.
                    int n = 1;
                    foreach (DataRow dr in r)
                    {
                        issueDate = dr["IssueDate"].ToString();
                        sb.Append("<tr class='reportData1' align='left'>");
                        sb.Append("<td>" + n + "</td>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                        // An empty issue date is shown as "-".
                        sb.Append("<td>" + (issueDate == "" ? "-" : issueDate) + "</td>");
                        sb.Append("</tr>");
                        n++;
                    }
                }
                else
                    sb.Append("<tr class='reportData1'><td colspan='4'>No data found !</td></tr>");
            }
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append("<br/>");

            // Adds the shared utility buttons; the close action clears _divreport and calls
            // ResizeIFrame.
            sb.Append(General.AppendUtilityButtons(true, "_divreport.innerHTML='';ResizeIFrame()"));
        }

        return sb.ToString();
    }
}
