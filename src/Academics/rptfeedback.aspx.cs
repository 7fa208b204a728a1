/*
 * Builds feedback report pages as HTML fragments. On first load the page sets its heading from the
 * rtype query value, hooks a body onload handler on the master page and fills the exam-phase list.
 * Client script then calls ShowSubjectReport with the chosen course, branch, semester, section and
 * exam IDs plus their display names. Codes "D" and "A" fetch class feedback and pass it, with an
 * encoded header table, to General's detailed or group generator. Any other code builds a student
 * list split by posting status. Missing data returns an error span in place of the report.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Academics_rptfeedback : System.Web.UI.Page
{
    /// <summary>
    /// Shared data-access object used by all three report builders; StudentsList replaces it with a
    /// fresh instance before querying.
    /// </summary>
    CAPAdminDAL objAdmin = new CAPAdminDAL();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library so that methods marked AjaxMethod, such
        // as ShowSubjectReport, can be called from client script.
        Utility.RegisterTypeForAjax(typeof(Academics_rptfeedback));

        if (!IsPostBack)
        {
            char reportType;
            if (Request.QueryString["rtype"] != null)
            {
                // char.Parse throws unless the value is exactly one character, so "DA" or an empty
                // rtype fails here.
                reportType = char.Parse(Request.QueryString["rtype"]);
                if (reportType == 'D' || reportType == 'A')
                {
                    lblHead.Text = "Feedback Report By Subject";
                }
                else
                {
                    lblHead.Text = "Students List";
                }
                // Renders the report type as the label's name attribute, so client script can read
                // it back and pass it to ShowSubjectReport.
                lblHead.Attributes.Add("name",reportType.ToString());
            }

            // FindControl returns null when the master has no MasterBody control, and the null
            // check covers that case; a control of another type would make the cast throw.
            HtmlGenericControl masterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (masterBody != null)
            {
                masterBody.Attributes.Add("onload", "_onBodyLoad()");
            }

            // The placeholder uses value "0", so an exam ID of 0 means no phase was chosen; the
            // phases map to IDs 1 to 4.
            ddlExam.Items.Add(new ListItem("-Select-", "0"));
            ddlExam.Items.Add(new ListItem("Phase-1", "1"));
            ddlExam.Items.Add(new ListItem("Phase-2", "2"));
            ddlExam.Items.Add(new ListItem("Phase-3", "3"));
            ddlExam.Items.Add(new ListItem("Phase-4", "4"));
        }
    }


    [Ajax.AjaxMethod()]
    public string ShowSubjectReport(int courseId, int branchId, int semesterId, int sectionId,
        int examId, string courseName, string branchName, string semester, string reportType)
    {
        string sreport = string.Empty;

        // Dispatch on the report code: "D" gives the detailed report, "A" gives the group report,
        // and every other string is treated as a student-list code. A multi-character or empty
        // string makes char.Parse throw.
        if (reportType == "D")
        {
            sreport = DetailedReport(courseId,branchId,semesterId,sectionId,examId,
                courseName,branchName,semester);
        }
        else if (reportType == "A")
        {
            sreport = GroupReport(courseId,branchId,semesterId,sectionId,examId,
                courseName,branchName,semester);
        }
        else
            sreport = StudentsList(branchId,semesterId,sectionId,examId,courseName,branchName,semester,
                char.Parse(reportType));

        return sreport;
    }

    string DetailedReport(int courseId, int branchId, int semesterId, int sectionId,
        int examId, string courseName, string branchName, string semester)
    {
        StringBuilder sbReport = new StringBuilder();
        // The same GetClassFeedback query serves both DetailedReport and GroupReport; only the
        // header layout and the General generator called differ.
        DataSet ds = objAdmin.GetClassFeedback(courseId, branchId, semesterId,
            sectionId, examId);
        if (ds != null)
        {
            // A DataSet with fewer than four tables is reported as a database error, the same as a
            // null DataSet.
            if (ds.Tables.Count >= 4)
            {
                StringBuilder sbHead = new StringBuilder();
                sbHead.Append("<table cellpadding='2' cellspacing='0'>");
                sbHead.Append("<tr>");
                sbHead.Append("<td align='left' class='reportHeading2'>Branch & Semester</td><td >:</td>");
                sbHead.Append("<td align='left' class='reportData2'>");
                // Names come from the client, so each one is HTML-encoded before it is
                // concatenated into markup. The branch part is added only when a branch name was
                // supplied.
                sbHead.Append(HttpUtility.HtmlEncode(courseName) + " " + HttpUtility.HtmlEncode(semester));
                if (branchName != string.Empty)
                {
                    sbHead.Append(", " + HttpUtility.HtmlEncode(branchName));
                }
                sbHead.Append("</td></tr>");
                sbHead.Append("<tr><td align='left' class='reportHeading2'>Acadamic Year</td><td>:</td>");
                sbHead.Append("<td align='left' class='reportData2'>" + General.AcadamicYear + "</td></tr>");
                sbHead.Append("</table>");

                General gen = new General();
                // A fixed 1000px width with horizontal scrolling lets the wide detailed table
                // scroll inside the page.
                sbReport.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
                sbReport.Append(gen.GenerateDetailedFeedbackReport(ds, sbHead.ToString()));
                sbReport.Append("</div><br/>");

                // The script passed to the button helper empties the divReport element and calls
                // ResizeIFrame, so closing the report also shrinks the frame.
                sbReport.Append(General.AppendUtilityButtons(true, "$('#divReport').html('');ResizeIFrame();"));
            }
            else
            {
                sbReport.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }

    string GroupReport(int courseId, int branchId, int semesterId, int sectionId,
        int examId, string courseName, string branchName, string semester)
    {
        StringBuilder sbReport = new StringBuilder();
        DataSet ds = objAdmin.GetClassFeedback(courseId, branchId, semesterId,
            sectionId, examId);
        if (ds != null)
        {
            if (ds.Tables.Count >= 4)
            {
                StringBuilder sbHead = new StringBuilder();
                sbHead.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
                // Unlike the detailed report, this header puts course and semester in separate
                // labelled cells and gives the branch its own full-width row.
                sbHead.Append("<tr align='left'><td style='width:15%' align='right' class='reportHeading1'>Course:</td><td style='width:35%'>" + HttpUtility.HtmlEncode(courseName) + "</td>");
                sbHead.Append("<td style='width:15%' align='left' class='reportHeading1'>Semester:</td><td>" + HttpUtility.HtmlEncode(semester) + "</td></tr>");
                if (branchName != "")
                {
                    sbHead.Append("<tr align='left'><td class='reportHeading1' align='right'>Branch:</td><td colspan='3'>" + HttpUtility.HtmlEncode(branchName) + "</td></tr>");
                }
                sbHead.Append("</table>");

                sbReport.Append("<div id='tblReport' style='background-color:White'>");
                General gen = new General();
                sbReport.Append(gen.GenerateGroupFeedbackReport(ds, sbHead.ToString()));

                sbReport.Append("</div><br/>");

                sbReport.Append(General.AppendUtilityButtons(true, "$('#divReport').html('');ResizeIFrame();"));
            }
            else
            {
                sbReport.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }


    /// <summary>
    /// The reportType value selects which lists are shown: 'N' shows only students who have not
    /// posted, 'P' shows only those who have, and 'B' shows both, not-attempted first. Any other
    /// character produces the headers with no student rows.
    /// </summary>
    string StudentsList(int branchId, int semesterId, int sectionId, int examId,
        string courseName, string branchName, string semester,char reportType)
    {
        StringBuilder sbReport = new StringBuilder();

        objAdmin = new CAPAdminDAL();
        // Unlike the class reports, this query takes no course ID; the course name is used only
        // for display.
        DataTable dt = objAdmin.GetFeedbackStudentsList(branchId, semesterId, sectionId, examId);
        if (dt != null)
        {
            // An empty result is reported as no matching students, not as a database error.
            if (dt.Rows.Count > 0)
            {
                sbReport.Append("<div id='tblReport' style='background-color:White'>");
                sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
                sbReport.Append("<tr><td colspan='3'>");
                sbReport.Append(General.ReportHead("FEEDBACK STATUS INFORMATION"));
                sbReport.Append("</td></tr>");
                sbReport.Append("<tr><td style='width:40%' align='right'>Course</td><td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(courseName) + "</td></tr>");
                // The section is shown by name through General.GetSectionName, not by its numeric
                // ID.
                sbReport.Append("<tr><td align='right'>Semester</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(semester) + ", Section-" + General.GetSectionName(sectionId) + "</td></tr>");
                if (branchName != "")
                {
                    sbReport.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(branchName) + "</td></tr>");
                }
                sbReport.Append("<tr><td colspan='3'><table width='100%' cellspacing='0' cellpadding='2'>");

                sbReport.Append("<tr class='reportHeading2WithBackground'>");
                sbReport.Append("<td class='cellBorder'>Sl.No</td>");
                sbReport.Append("<td class='cellBorder' align='left'>Roll.No.</td>");
                sbReport.Append("<td class='cellBorder' align='left'>Student Name</td>");
                sbReport.Append("</tr>");

                DataRow[] drArr=null;
                int count = 1;
                // Each list gets its own heading row only when its filter matches at least one
                // row, so an empty group adds nothing.
                if (reportType == 'B' || reportType == 'N')
                {
                    // DataTable.Select filters on the PostedStatus column, so the table must
                    // contain that column. Each matched row must also have RollNo and StudentName
                    // columns.
                    drArr = dt.Select("PostedStatus='N'");
                    if (drArr.Length > 0)
                    {
                        sbReport.Append("<tr class='reportHeading2WithBackground'><td colspan='3' align='left'>FEEDBACK NOT ATTEMPTED STUDENTS LIST</td></tr>");
                        foreach (DataRow dr in drArr)
                        {
                            sbReport.Append("<tr>");
                            sbReport.Append("<td class='cellBorder'>"+count+"</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                            sbReport.Append("</tr>");
                            count++;
                        }
                    }
                }

                if (reportType == 'B' || reportType == 'P')
                {
                    drArr = dt.Select("PostedStatus='P'");
                    // The serial number restarts for the second list. For example, with 3 'N' rows
                    // and 2 'P' rows under 'B', the lists are numbered 1 to 3 and then 1 to 2.
                    count = 1;
                    if (drArr.Length > 0)
                    {
                        sbReport.Append("<tr class='reportHeading2WithBackground'><td colspan='3' align='left'>FEEDBACK ATTEMPTED STUDENTS LIST</td></tr>");
                        foreach (DataRow dr in drArr)
                        {
                            sbReport.Append("<tr>");
                            sbReport.Append("<td class='cellBorder'>" + count + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                            sbReport.Append("</tr>");
                            count++;
                        }
                    }
                }
                sbReport.Append("</table></td></tr>");
                sbReport.Append("</table>");
                sbReport.Append("</div></br>");

                // An empty script is passed, so these buttons do not clear divReport the way the
                // class-report buttons do.
                sbReport.Append(General.AppendUtilityButtons(true, ""));
            }
            else
            {
                sbReport.Append("<span class='style24'>No students selected criteria!</span>");
            }
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }     
        return sbReport.ToString();
    }
}
