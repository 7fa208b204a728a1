/*
 * Builds an HTML attendance report for one course, branch, semester and section over a date range,
 * and returns it to client script as a string. On the first request only, Page_Load registers the
 * page class for Ajax calls, hooks the master body's onload, and points the selector control's
 * course, branch, semester and section callbacks at _onCancelClick(). ShowClassAttendance fetches
 * three tables in one DataSet: subjects with held counts, students per batch, and per-student
 * attendance. It joins them in memory with DataTable.Select and writes one block of rows per
 * batch.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ASP;
using Ajax;
using System.Text;
using NsCAPDAL;
using System.Data.SqlClient;
using System.Data;
public partial class Academics_StudentsAttendance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Academics_StudentsAttendance));
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            // When the master page has no MasterBody control, the onload hook is skipped and the
            // callbacks are still set.
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
            ((CourseBranchSemester)ctlAttendance).CourseMethods = "_onCancelClick()";
            ((CourseBranchSemester)ctlAttendance).BranchMethods = "_onCancelClick()";
            ((CourseBranchSemester)ctlAttendance).SemesterMethods = "_onCancelClick()";
            ((CourseBranchSemester)ctlAttendance).SectionMethods = "_onCancelClick()";
        }
    }

    /// <summary>
    /// Returns one of three things: the finished report markup, the error span when the data layer
    /// returns no DataSet, or an empty string when the DataSet does not hold exactly three tables.
    /// </summary>
    [AjaxMethod]
    public string ShowClassAttendance(int CourseId, int BranchId, int SemesterId, int Section, string FromDate, string ToDate, string Course, string Branch, string Semester, bool AllowPrint)
    {
        StringBuilder sHtml = new StringBuilder();
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        // Both dates are converted before they go to the data layer, and the report heading shows
        // the converted strings, not the originals.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        int NumberOfBatches=0;
        // NumberOfBatches comes back through the out parameter and drives the batch loop below.
        // Zero gives a report with column headers but no held or student rows.
        DataSet ds = objAdmin.ShowClassAttendance(CourseId, BranchId, SemesterId, Section, FromDate, ToDate, out NumberOfBatches);
        if (ds != null)
        {
            if (ds.Tables.Count == 3)
            {
                // dt has the subject rows with type, batch, short name and Held count. dt0 has the
                // students with their BatchId. dt1 has the Attended count per StudentId and
                // SubjectId.
                DataTable dt = ds.Tables[0];
                DataTable dt0 = ds.Tables[1];
                DataTable dt1 = ds.Tables[2];
                

                sHtml.Append("<center><div id='tblReport' style='background-color:White'>");
                string sHead = "Students Attendance For Date Range " + HttpUtility.HtmlEncode(FromDate) + " To " + HttpUtility.HtmlEncode(ToDate);
                sHtml.Append(General.ReportHead(sHead));
                sHtml.Append("<table width='100%' cellspacing='0' border='1' class='reportTable'>");
                sHtml.Append("<tr><td style='width:48%' align='right' class='reportHeading1'>Course</td><td style='width:1%'>:</td><td class='reportData1' align='left'>" + HttpUtility.HtmlEncode(Course) + "</td></tr>");
                // The Branch row appears only when BranchId is positive, and the Section row below
                // only when Section is above 1.
                if (BranchId > 0)
                {
                    sHtml.Append("<tr><td class='reportHeading1' align='right' class='reportHeading1'>Branch</td><td>:</td><td class='reportData1' align='left'>" + HttpUtility.HtmlEncode(Branch) + "</td></tr>");
                }
                sHtml.Append("<tr><td class='reportHeading1' align='right' class='reportHeading1'>Semester</td><td>:</td><td class='reportData1' align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
                if (Section > 1)
                {
                    sHtml.Append("<tr><td class='reportHeading1' align='right' class='reportHeading1'>Section</td><td>:</td><td class='reportData1' align='left'>" + Section + "</td></tr>");
                }
                sHtml.Append("</table>");
                sHtml.Append("<table cellspacing='1' style='background-color:Gray'>");
                sHtml.Append("<tr style='background-color:White' class='reportHeading1'><td>Sl.No</td><td align='left'>Roll.No</td>");
                sHtml.Append("<td align='left'>Student Name</td>");
                // Non-lab subjects form the first columns, in dt's order. Later only those of type
                // T are added to the totals, so other non-lab types are shown but not summed.
                DataRow[] drs = dt.Select("SubjectType<>'L'");
                foreach (DataRow dr in drs)
                {
                    sHtml.Append("<td>" + HttpUtility.HtmlEncode(dr["ShortName"].ToString()) + "</td>");
                }
                // Lab column labels come from batch 1 rows plus rows with BatchId 100. BatchId 100
                // rows are also selected for every batch inside the loop.
                var drs1 = dt.Select("SubjectType='L' And (BatchId=1 Or BatchId=100)");
                foreach (DataRow dr in drs1)
                {
                    sHtml.Append("<td>" + HttpUtility.HtmlEncode(dr["ShortName"].ToString()) + "</td>");
                }
                sHtml.Append("<td>Total</td><td style='width:6%'>%</td></tr>");
                // sNo is not reset per batch, so serial numbers run on across all batch blocks.
                int sNo = 1;
                for(int i=1;i<=NumberOfBatches;i++)
                {
                    // Held total for this batch: type T subjects plus this batch's lab subjects.
                    // It is the denominator for every student percentage in the batch.
                    double theoryHeldCount = 0.0;
                    sHtml.Append("<tr style='background-color:White' class='reportHeading1'><td colspan='3'>Classes Held (Batch-" + i + ")</td>");
                    int held = 0;
                    foreach (DataRow dr in drs)
                    {
                        held = Convert.ToInt16(dr["Held"]);
                        sHtml.Append("<td>" + held + "</td>");
                        if (dr["SubjectType"].ToString() == "T")
                            theoryHeldCount = theoryHeldCount + held;
                    }
                    // drs1 is reselected for batch i, replacing the header selection, and this
                    // batch's student rows reuse it.
                    drs1 = dt.Select("SubjectType='L' And (BatchId=" + i + " Or BatchId=100)");
                    foreach (DataRow dr in drs1)
                    {
                        held = Convert.ToInt16(dr["Held"]);
                        sHtml.Append("<td>" + dr["Held"].ToString() + "</td>");
                        theoryHeldCount = theoryHeldCount + held;
                    }
                    sHtml.Append("<td>" + theoryHeldCount + "</td><td></td>");
                    sHtml.Append("</tr>");
                    // Only students of batch i are listed, each in one row under the batch's held
                    // row.
                    DataRow[] sRows = dt0.Select("BatchId=" + i);
                    foreach (DataRow sRow in sRows)
                    {
                        sHtml.Append("<tr style='background-color:White;' class='reportData2''><td>" + sNo + "</td><td align='left'>" + General.AppendProfileLink(sRow["RollNo"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(sRow["StudentName"].ToString()) + "</td>");
                        double theoryAttendCount = 0.0;
                        DataRow[] drAttend;
                        foreach (DataRow dr in drs)
                        {
                            // Only the first matching attendance row is used. With no match the
                            // cell is left blank and nothing is added to the student's total.
                            drAttend = dt1.Select("StudentId=" + sRow["StudentId"].ToString() + " And SubjectId=" + dr["SubjectId"].ToString());
                            if (drAttend.Length > 0)
                            {
                                sHtml.Append("<td>" + drAttend[0]["Attended"].ToString() + "</td>");
                                if (dr["SubjectType"].ToString() == "T")
                                    theoryAttendCount = theoryAttendCount + Convert.ToInt16(drAttend[0]["Attended"]);
                            }
                            else
                            {
                                sHtml.Append("<td>&nbsp;</td>");
                            }
                        }
                        foreach (DataRow dr in drs1)
                        {
                            drAttend = dt1.Select("StudentId=" + sRow["StudentId"].ToString() + " And SubjectId=" + dr["SubjectId"].ToString());
                            if (drAttend.Length > 0)
                            {
                                sHtml.Append("<td>" + drAttend[0]["Attended"].ToString() + "</td>");
                                theoryAttendCount = theoryAttendCount + Convert.ToInt16(drAttend[0]["Attended"]);
                            }
                            else
                            {
                                sHtml.Append("<td>&nbsp;</td>");
                            }
                        }
                        double attendPer = 0;
                        // A zero held total leaves the percentage at 0 instead of dividing by
                        // zero.
                        if (theoryHeldCount > 0)
                        {
                            // Example: 45 attended out of 60 held gives 75, shown as 75.00.
                            attendPer = (theoryAttendCount / theoryHeldCount) * 100;
                        }
                        sHtml.Append("<td>" + theoryAttendCount + "</td><td>" + attendPer.ToString("0.00") + "</td></tr>");
                        sNo += 1;
                    }
                }
                sHtml.Append("</table></div>");
                sHtml.Append(General.AppendUtilityButtons(AllowPrint, "_onCancelClick()",true));
            }
        }
        else
        {
            // Reached only when the data layer returns null.
            sHtml.Append("<span class='style24'>Sorry, error while processing attendance calculation...</span>");
        }
        return sHtml.ToString();
    }
}
