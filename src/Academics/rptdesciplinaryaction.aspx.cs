/*
 * Produces a disciplinary action report for students or staff as an HTML string. On the first,
 * non-postback load the page fills the department dropdown. The Ajax method later fetches matching
 * rows through CAPAdminDAL and writes a title, a header row and one row per record. The search
 * type switches the column headings and the fields read from each row.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using NsCAPDAL;

public partial class Academics_rptdesciplinaryaction : System.Web.UI.Page
{
    /// <summary>
    /// Each method makes its own instance before use, so neither relies on a value left by the
    /// other.
    /// </summary>
    private CAPAdminDAL objadmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every load, postbacks included, so the page's and AjaxGeneral's
        // Ajax methods can be called from the client.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_rptdesciplinaryaction));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            objadmin = new CAPAdminDAL();
            ddldept.DataTextField = "departmentname";
            ddldept.DataValueField = "departmentid";
            ddldept.DataSource = objadmin.GetDepartments(0);
            ddldept.DataBind();
            // Inserted after DataBind so the bound items do not replace it; "0" stands for all
            // departments.
            ddldept.Items.Insert(0, new ListItem("-All-", "0"));
        }
    }

    [Ajax.AjaxMethod]
    public string ShowDesciplinaryActionsReport(string searchtype, int courseid, int branchid, int semesterid, int departmentid, string fromdate, string todate)
    {
        StringBuilder sb = new StringBuilder();
        // Empty dates are passed on unchanged; only non-empty ones go through
        // General.DateConversion.
        if (fromdate != string.Empty)
            fromdate = General.DateConversion(fromdate);
        if (todate != string.Empty)
            todate = General.DateConversion(todate);

        objadmin = new CAPAdminDAL();
        // char.Parse throws unless searchtype is exactly one character.
        DataTable dt = objadmin.GetDesciplainaryActions(char.Parse(searchtype), courseid, branchid, semesterid, fromdate, todate, departmentid);
        // A null table and an empty table get different messages, and both return before any table
        // markup is written.
        if (dt == null)
        {
            sb.Append("<span class='style24'>Sorry, error while getting data !</span>");
            return sb.ToString();
        }
        if (dt.Rows.Count == 0)
        {
            sb.Append("<span class='style24'>No data found !</span>");
            return sb.ToString();
        }

        // Only "S" selects student columns; any other type gets the staff layout.
        bool isStudent = searchtype == "S";
        sb.Append("<div id='tblReport' style='width:1000px;overflow-x:scroll;background-color:White'>");
        sb.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
        sb.Append("<tr><td align='center'>" + General.ReportHead((isStudent ? "STUDENTS" : "STAFF") + " DESCIPLINARY ACTION REPORT") + "</td></tr>");
        sb.Append("<tr><td valign='top'>");
        sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
        sb.Append("<tr class='reportHeading2WithBackground'>");
        sb.Append("<td>Sl.No</td>");
        sb.Append("<td class='headcellBorder' align='left'>" + (isStudent ? "Roll.No" : "Emp.Code") + "</td>");
        sb.Append("<td class='headcellBorder' align='left'>" + (isStudent ? "Student Name" : "Employee Name") + "</td>");
        sb.Append("<td class='headcellBorder' align='left'>" + (isStudent ? "Semester/Branch,Section" : "Department") + " </td>");
        sb.Append("<td class='headcellBorder' align='center'>Complaint<br/>Date</td>");
        sb.Append("<td class='headcellBorder' align='center'>Complaint<br/>From</td>");
        sb.Append("<td class='headcellBorder' align='left'>Complaint Description</td>");
        sb.Append("<td class='headcellBorder' align='left'>Action Taken</td>");
        sb.Append("</tr>");

        int slno = 1;
        foreach (DataRow dr in dt.Rows)
        {
            string group;
            if (isStudent)
            {
                string branch = dr["branch"].ToString();
                // Adds 64 to the numeric section id to get a letter: 1 becomes 'A' (code 65) and 2
                // becomes 'B'.
                char section = Convert.ToChar(Convert.ToInt16(dr["sectionid"]) + 64);
                // Semester "III", branch "CSE" and section 1 give "III, CSE- A"; with an empty
                // branch it is "III- A".
                group = string.Concat(dr["semestername"].ToString(), branch != string.Empty ? ", " + branch : string.Empty, "- ", section.ToString());
            }
            else
            {
                group = dr["departmentname"].ToString();
            }

            sb.Append("<tr>");
            sb.Append("<td class='cellBorder'>" + slno + "</td>");
            // Data values are HTML-encoded before insertion, but the fixed heading text is not.
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(isStudent ? dr["rollno"].ToString() : dr["employeecode"].ToString()) + "</td>");
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(isStudent ? dr["studentname"].ToString() : dr["employeename"].ToString()) + "</td>");
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(group) + "</td>");
            sb.Append("<td class='cellBorder' align='center'>" + HttpUtility.HtmlEncode(dr["cdate"].ToString()) + "</td>");
            sb.Append("<td class='cellBorder' align='center'>" + HttpUtility.HtmlEncode(dr["complaintfrom"].ToString()) + "</td>");
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["complaint"].ToString()) + "</td>");
            // The trailing &nbsp; keeps the cell from being empty when no action is recorded.
            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["actiontaken"].ToString()) + "&nbsp;</td>");
            sb.Append("</tr>");
            slno++;
        }

        sb.Append("</table>");
        sb.Append("</td></tr>");
        sb.Append("</table>");
        sb.Append("</div><br/>");
        // The script passed in empties #divreport and calls ResizeIFrame.
        sb.Append(General.AppendUtilityButtons(true, "$('#divreport').html('');ResizeIFrame();"));
        return sb.ToString();
    }
}
