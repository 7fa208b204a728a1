/*
 * Builds HTML fragments for an absentee report page and returns them to client script through
 * Ajax-callable methods. Page_Load registers the page class and AjaxGeneral for Ajax calls and, on
 * first load only, wires the course/branch/semester selector to client functions that refresh the
 * period list. FillPeriods returns a period drop-down for a course and semester.
 * ShowAbsentiesReport and ShowAbsentiesReport_Old walk every chosen branch, semester and section,
 * copy absent students from CAPAdminDAL into an in-memory table, then render that table grouped by
 * its "Semester/Branch" text. Both report methods return an exception's message in place of the
 * HTML rather than throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Academics_AbsentiesReport : System.Web.UI.Page
{
    /// <summary>
    /// Every method that uses objDal assigns a new CAPAdminDAL to it first, so no method depends on
    /// a value left behind by another call.
    /// </summary>
    CAPAdminDAL objDal;
    /// <summary>
    /// Written and read only inside FillPeriods.
    /// </summary>
    DataTable dtPeriods;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page's [AjaxMethod] members, and those of AjaxGeneral, so client script
        // can call them.
        Utility.RegisterTypeForAjax(typeof(Academics_AbsentiesReport));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            // The strings below name client script functions the selector runs on change. A course
            // change also runs changeSelectToAll(), and a semester change only rebuilds the
            // periods.
            CourseBranchSemester1.IsShowSection = false;
            CourseBranchSemester1.CourseMethods = "_fillPeriods(),changeSelectToAll()";
            CourseBranchSemester1.SemesterMethods = "_fillPeriods()";
        }
    }
    [AjaxMethod]
    public string FillPeriods(int CourseId, int SemesterId)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        DataSet ds = objDal.GetPeriods(CourseId, SemesterId);
        // Only the first table of the DataSet is read. A DataSet with no tables would throw here.
        dtPeriods = ds.Tables[0];
        sb.Append("<select id='ddlPeriods'  >");
        // This option has no value attribute, so the browser reports its text "-All-" as the
        // selected value.
        sb.Append("<option>-All-</option>");

        if (dtPeriods != null && dtPeriods.Rows.Count > 0)
        {
            foreach (DataRow dr in dtPeriods.Rows)
            {
                // A row with Period 3 becomes an option with value '3' and text "Period3".
                sb.Append("<option value='" + dr["Period"].ToString() + "'>Period" + dr["Period"].ToString() + "</option>");
            }
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    /// <summary>
    /// Each absent row is tagged with its section, and the report splits into "All"-period rows and
    /// period-specific rows. The choice depends on NoOfDays: above zero it runs the
    /// consecutive-days query, otherwise it runs the per-period query.
    /// </summary>
    [AjaxMethod]
    public string ShowAbsentiesReport_Old(int CourseId, string CourseName, int[] Branch, string BranchName, int[] Semester, string SemesterName, string Date, string OnlyHostel, int PeriodId, string PeriodName, int NoOfDays, bool AllowPrint, int[] arrBatch, int sectionId)
    {
        StringBuilder sb = new StringBuilder();

        try
        {

            objDal = new CAPAdminDAL();

            DataTable dt = new DataTable();
            dt.Columns.Add("RollNo");
            dt.Columns.Add("StudentName");
            dt.Columns.Add("Semester/Branch");
            dt.Columns.Add("Period");
            // Holds BranchId, Batch and Sections for the course. It is looked up below when the
            // caller asks for all sections.
            DataTable dtbrach = objDal.GetBranchSections(CourseId, 0, 0);

            int noofsections = 1; DataRow drn = null;
            for (int i = 0; i < Branch.Length; i++)
            {
                for (int j = 0; j < Semester.Length; j++)
                {
                    // A sectionId of -1 means every section. The count comes from the row matching
                    // both the branch and the batch at the same index as the semester, so arrBatch
                    // must have at least as many entries as Semester.
                    if (sectionId == -1)
                    {
                        noofsections = 1;
                        DataRow[] dr = dtbrach.Select("BranchId=" + Branch[i] + " And Batch=" + arrBatch[j]);
                        if (dr.Length > 0)
                        {
                            // With no matching row, noofsections stays 1, so only section 1 is
                            // queried.
                            noofsections = Convert.ToInt16(dr[0]["Sections"].ToString());
                        }
                    }
                    else
                    {
                        noofsections = sectionId;
                    }
                    // With sectionId -1 and Sections 3, sec runs 1, 2, 3. With sectionId 2,
                    // noofsections is also 2, so the loop runs once for section 2.
                    for (int sec = (sectionId == -1) ? 1 : sectionId; sec <= noofsections; sec++)
                    {
                        DataTable dtAbsent = null;
                        if (NoOfDays > 0)
                        {
                            dtAbsent = objDal.getConsequentNoOfDaysAbsentiesStudents(CourseId, Branch[i], Semester[j], sec, General.DateConversion(Date), NoOfDays, OnlyHostel);
                        }
                        else
                        {
                            dtAbsent = objDal.getAbsentiesReport(CourseId, Branch[i], Semester[j], sec, PeriodId, General.DateConversion(Date), OnlyHostel);
                        }

                        if (dtAbsent != null && dtAbsent.Rows.Count > 0)
                        {
                            foreach (DataRow  dr in dtAbsent.Rows)
                            {
                                drn = dt.NewRow();
                                drn["RollNo"] = dr["RollNo"].ToString();
                                drn["StudentName"] = dr["StudentName"].ToString();
                                // Appending the section makes each section its own group below.
                                // For example, the text "Sem1/CSE" becomes "Sem1/CSE/Section-2".
                                drn["Semester/Branch"] = dr["Semester/Branch"].ToString() + "/Section-" + sec.ToString();
                                if (NoOfDays > 0)
                                {
                                    // Consecutive-days rows carry no period, so they are marked
                                    // "All". The renderer uses this marker to list them first.
                                    drn["Period"] = "All";
                                }
                                else
                                {
                                    drn["Period"] = dr["Period"].ToString();
                                }
                                dt.Rows.Add(drn);
                            }
                        }
                    }
                }
            }

            dt.AcceptChanges();

            sb.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
            {
                string filter = " <u>&nbsp; ABSENTIES REPORT &nbsp;</u>";
                sb.Append(General.ReportHead(filter));
                sb.Append("<table width='100%'  cellpadding='3' style='bgcolor:gray;' border='1' class='reportTable'>");
                sb.Append("<tr class='reportHeading2'>"); ;
                sb.Append("<td align='left'>slno</td>");
                sb.Append("<td align='left'>Roll No</td>");
                sb.Append("<td align='left'>Student Name</td>");
                sb.Append("<td align='left'>Period(s) Absent</td>");
                sb.Append("</tr>");

                if (dt != null && dt.Rows.Count > 0)
                {

                    // Distinct group values in first-seen order, so group headers follow the
                    // branch, semester, section loop order.
                    DataTable dtd = dt.DefaultView.ToTable(true, "Semester/Branch");
                    foreach (DataRow d1 in dtd.Rows)
                    {
                        int sno = 1;
                        sb.Append("<tr class='reportData2'>");
                        sb.Append("<td align='left' colspan='4'><strong>" + d1["Semester/Branch"].ToString() + "</strong></td>");
                        sb.Append("</tr>");
                        // Single quotes are doubled so the group text fits inside the filter's
                        // quoted literal. "All" rows are listed before the period rows of the same
                        // group, and sno keeps counting across both.
                        DataRow[] dr1 = dt.Select("Period='All' and [Semester/Branch]='" + d1["Semester/Branch"].ToString().Replace("'", "''") + "'");
                        foreach (DataRow dr in dr1)
                        {
                            sb.Append("<tr class='reportData2'>");
                            sb.Append("<td align='left'>" + sno.ToString() + "</td>");
                            sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                            sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                            sb.Append("<td align='left'>" + dr["Period"].ToString() + "</td>");
                            sb.Append("</tr>");
                            sno = sno + 1;
                        }

                        DataRow[] dr2 = dt.Select("Period<>'All' and [Semester/Branch]='" + d1["Semester/Branch"].ToString().Replace("'", "''") + "'");
                        foreach (DataRow dr in dr2)
                        {
                            sb.Append("<tr class='reportData2'>");
                            sb.Append("<td align='left'>" + sno.ToString() + "</td>");
                            sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                            sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                            sb.Append("<td align='left'>" + dr["Period"].ToString() + "</td>");
                            sb.Append("</tr>");
                            sno = sno + 1;
                        }
                    }
                }
                else
                {
                    sb.Append("<tr  class='reportData2'><td colspan='4'>Sorry! No Data Found.</td></tr>");
                }
                sb.Append("</table>");
                sb.Append(General.AppendUtilityButtons(true, ""));
            }

        }
        catch (Exception ex)
        {

            // On any failure, the caller receives the message text alone, without the partial
            // report.
            sb.Append(ex.Message);
        }
        return sb.ToString();
    }
    /// <summary>
    /// Unlike the older method, this one always runs the consecutive-days query with NoOfDays, adds
    /// student and parent mobile numbers, and shows no period column.
    /// </summary>
    [AjaxMethod]
    public string ShowAbsentiesReport(int CourseId, string CourseName, int[] Branch, string BranchName, int[] Semester, string SemesterName, string Date, string OnlyHostel, int PeriodId, string PeriodName, int NoOfDays, bool AllowPrint, int[] arrBatch, int sectionId)
    {
        StringBuilder sb = new StringBuilder();

        try
        {

            objDal = new CAPAdminDAL();

            DataTable dt = new DataTable();
            dt.Columns.Add("RollNo");
            dt.Columns.Add("StudentName");
            dt.Columns.Add("Semester/Branch");
            dt.Columns.Add("Period");
            // These two extra columns feed the Student Mobile and Parent Mobile cells.
            dt.Columns.Add("mobilenumber");
            dt.Columns.Add("parentmobile");
            DataTable dtbrach = objDal.GetBranchSections(CourseId, 0, 0);

            int noofsections = 1; DataRow drn = null;
            for (int i = 0; i < Branch.Length; i++)
            {
                for (int j = 0; j < Semester.Length; j++)
                {
                    if (sectionId == -1)
                    {
                        noofsections = 1;
                        DataRow[] dr = dtbrach.Select("BranchId=" + Branch[i] + " And Batch=" + arrBatch[j]);
                        if (dr.Length > 0)
                        {
                            // The section count is read from a column named noofSections here, not
                            // Sections as in the older method.
                            noofsections = Convert.ToInt16(dr[0]["noofSections"].ToString());
                        }
                    }
                    else
                    {
                        noofsections = sectionId;
                    }
                    // Same section range as before: 1 through the branch's count when sectionId is
                    // -1, otherwise just sectionId.
                    for (int sec = (sectionId == -1) ? 1 : sectionId; sec <= noofsections; sec++)
                    {
                        DataTable dtAbsent = null;
                        dtAbsent = objDal.getConsequentNoOfDaysAbsentiesStudents(CourseId, Branch[i], Semester[j], sec, General.DateConversion(Date), NoOfDays, OnlyHostel);

                        if (dtAbsent != null && dtAbsent.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtAbsent.Rows)
                            {
                                drn = dt.NewRow();
                                drn["RollNo"] = dr["RollNo"].ToString();
                                drn["StudentName"] = dr["StudentName"].ToString();
                                // No section suffix is added, so every section of one branch and
                                // semester falls under a single header if the DAL returns the same
                                // text for them.
                                drn["Semester/Branch"] = dr["Semester/Branch"].ToString();
                                drn["mobilenumber"] = dr["mobilenumber"].ToString();

                                // Takes the father's number when it is not empty, otherwise the
                                // mother's. With father "" and mother "98765", the cell shows
                                // "98765".
                                drn["parentmobile"] = dr["fathermobilenumber"].ToString() != string.Empty ? dr["fathermobilenumber"].ToString() : dr["mothermobilenumber"].ToString();

                                dt.Rows.Add(drn);
                            }
                        }
                    }
                }
            }

            dt.AcceptChanges();

            sb.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
            {
                string filter = " <u>&nbsp; ABSENTIES REPORT &nbsp;</u>";
                sb.Append(General.ReportHead(filter));
                sb.Append("<table width='100%'  cellpadding='3' class='reportTable'>");
                sb.Append("<tr class='reportHeading2WithBackground'>"); ;
                sb.Append("<td align='left'>slno</td>");
                sb.Append("<td align='left'>Roll No</td>");
                sb.Append("<td align='left'>Student Name</td>");
                sb.Append("<td align='center'>Student Mobile</td>");
                sb.Append("<td align='center'>Parent Mobile</td>");
                sb.Append("</tr>");

                if (dt != null && dt.Rows.Count > 0)
                {

                    // Distinct Semester/Branch values in first-seen order. Each one gets a header
                    // row and its own serial numbering from 1.
                    DataTable dtd = dt.DefaultView.ToTable(true, "Semester/Branch");



                    foreach (DataRow d1 in dtd.Rows)
                    {
                        int sno = 1;
                      
                        sb.Append("<tr>");
                        sb.Append("<td align='left' colspan='5' class='cellBorder'><strong>" + d1["Semester/Branch"].ToString() + "</strong></td>");
                        sb.Append("</tr>");                      
                        
                        // Quotes are doubled for the filter literal. Rows keep their insertion
                        // order within each group.
                        DataRow[] dr1 = dt.Select("[Semester/Branch]='" + d1["Semester/Branch"].ToString().Replace("'", "''") + "'");
                        foreach (DataRow dr in dr1)
                        {
                            sb.Append("<tr>");
                            sb.Append("<td class='cellBorder' align='left'>" + sno.ToString() + "</td>");
                            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                            sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                            sb.Append("<td class='cellBorder' align='center'>" + dr["mobilenumber"].ToString() + "</td>");
                            sb.Append("<td class='cellBorder' align='center'>" + dr["parentmobile"].ToString() + "</td>");
                            sb.Append("</tr>");
                            sno = sno + 1;
                        }               
                    }
                }
                else
                {
                    // The colspan of 5 matches the five header columns.
                    sb.Append("<tr  class='reportData2'><td colspan='5'>Sorry! No Data Found.</td></tr>");
                }
                sb.Append("</table>");
                sb.Append(General.AppendUtilityButtons(true, ""));
            }

        }
        catch (Exception ex)
        {

            sb.Append(ex.Message);
        }
        return sb.ToString();
    }
}
