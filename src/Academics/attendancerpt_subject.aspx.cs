/*
 * Builds single-subject attendance reports as HTML strings and returns them to client script
 * through Ajax methods, which Page_Load registers. Each report method creates a new CAPAdminDAL
 * and fetches a DataSet whose tables it reads by position. It then walks the student rows, finds
 * each student's attendance with DataTable.Select and Compute filters, and appends table rows to a
 * StringBuilder. Lab subjects are grouped by batch, and BatchId 100 or 0 in the data marks classes
 * counted for every batch. Page_Load only wires client handlers and the year list; the report
 * methods share just objDal, and each one reassigns it before use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NsCAPDAL;
using System.Data;
using System.Linq;
using System.Text;
using StudentAutoPhoto;

public partial class Academics_attendancerpt_subject : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns a fresh instance here before its data call, so nothing is carried
    /// over from an earlier request.
    /// </summary>
    private CAPAdminDAL objDal;

    /// <summary>
    /// Ajax registration runs on every request, postbacks included. The control wiring and year
    /// list are set up only on the first load, because the list items and attributes are then kept
    /// by view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_attendancerpt_subject));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            // FindControl returns null when the master has no control with this ID; the check
            // below then skips the onload wiring, so the client _onBodyLoad function simply isn't
            // hooked to the body.
            var cph1 = (System.Web.UI.HtmlControls.HtmlGenericControl)
                       Master.FindControl("MasterBody");

            if (cph1 != null)
            {
                cph1.Attributes.Add("onload", "_onBodyLoad()");
            }

            // The section picker is hidden. A change of course, branch or semester runs the client
            // _fillSubjects function, so the subject list is rebuilt whenever any of the three
            // selections changes.
            CourseBranchSemester1.IsShowSection = false;
            CourseBranchSemester1.CourseMethods = "_fillSubjects()";
            CourseBranchSemester1.BranchMethods = "_fillSubjects()";
            CourseBranchSemester1.SemesterMethods = "_fillSubjects()";
            // The year comes from General.ConvertUTCTimeToIndianTime, not from the server clock.
            // The list gets a "-Year-" placeholder with value "0", then that year, then the year
            // before it. For a converted year Y, the items are "-Year-", Y and Y-1.
            int currentYear = General.ConvertUTCTimeToIndianTime().Year;
            ddlYear.Items.Add(new ListItem("-Year-", "0"));
            ddlYear.Items.Add(new ListItem(currentYear.ToString(), currentYear.ToString()));
            currentYear--;
            // The string overload of Items.Add uses the same text for the item's display text and
            // its value, so this entry matches the one added explicitly above.
            ddlYear.Items.Add(currentYear.ToString());
            // Both the month and year lists run the client _onCancelClick handler when their
            // selection changes.
            ddlMonth.Attributes.Add("onchange", "_onCancelClick()");
            ddlYear.Attributes.Add("onchange", "_onCancelClick()");
        }
    }

    /// <summary>
    /// Returns the markup that General.ShowSubjects builds for the chosen course, branch and
    /// semester. The markup is given "_onCancelClick()" as its client handler, the same one the
    /// month and year lists use.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string FillSubjects(int CourseId, int BranchId, int SemesterId)
    {
        General objGen = new General();
        return objGen.ShowSubjects(CourseId, BranchId, SemesterId, false, "_onCancelClick()", false);
    }

    /// <summary>
    /// Needs at least three tables from the DAL, in this order: students, held counts and attended
    /// counts. A fourth table switches the report to lab mode and lists the batches. A null result
    /// or fewer than three tables gives the error span instead of a report.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowMonthlySubjectAttendance(int SubjectId, int Section, string MonthNYear, string Course, string Branch, string Semester, string Subject, bool AllowPrint)
    {
        StringBuilder strReport = new StringBuilder("");
        objDal = new CAPAdminDAL();
        DataSet subjectDS = objDal.ShowSubjectAttendance(SubjectId, Section, MonthNYear);
        if (subjectDS != null && subjectDS.Tables.Count > 2)
        {
            DataTable studentsDT = subjectDS.Tables[0];
            DataTable attendDT = subjectDS.Tables[1];
            DataTable attendedDT = subjectDS.Tables[2];
            DataTable batchesDT = new DataTable();
            bool isLabSubject = false;
            // The report treats the subject as a lab only when exactly four tables come back. The
            // per-batch held totals are then computed below instead of using one figure for the
            // whole class.
            if (subjectDS.Tables.Count == 4)
            {
                batchesDT = subjectDS.Tables[3];
                // A batch row with BatchId 100 replaces the whole batch list with batches 1 and 2.
                // For example, {100} or {1, 100} both become {1, 2}. The new rows only set
                // BatchId, and their other columns keep default values.
                DataRow[] drBatches = batchesDT.Select("BatchId=100");
                if(drBatches.Length>0)
                {
                    batchesDT.Rows.Clear();
                    DataRow dr = batchesDT.NewRow();
                    dr["BatchId"] = 1;
                    batchesDT.Rows.Add(dr);
                    dr = batchesDT.NewRow();
                    dr["BatchId"] = 2;
                    batchesDT.Rows.Add(dr);
                }
                isLabSubject = true;
            }
            // In theory mode, the Held value from the first row is used for every student. When
            // the table is empty, held stays 0 and every percentage is printed as 0.00.
            double heldDBL = 0;
            if (attendDT.Rows.Count > 0)
                heldDBL=Convert.ToDouble(attendDT.Rows[0]["Held"]);
            strReport.Append("<center><div id='tblReport' style='background-color:White'>");
            // The month text and the course, branch, semester and subject labels all come from the
            // caller. Each is HTML-encoded before it goes into the markup.
            string reportHeading = "Subject attendance for the month of " + HttpUtility.HtmlEncode(MonthNYear);
            strReport.Append(General.ReportHead(reportHeading));
            strReport.Append("<table width='100%' cellspacing='0' class='reportTable' border='1'>");
            strReport.Append("<tr><td style='width:15%' class='reportHeading2' align='right'>Course</td><td style='width:1%'>:</td><td style='width:34%' class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Course) + "</td>");
            strReport.Append("<td style='width:15%' class='reportHeading2' align='right'>Semester</td><td style='width:1%'>:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
            strReport.Append("<tr><td class='reportHeading2' align='right'>Branch</td><td>:</td><td align='left' class='reportData2'>" + HttpUtility.HtmlEncode(Branch) + "</td>");
            strReport.Append("<td align='right' class='reportHeading2'>Section</td><td>:</td><td align='left' class='reportData2'> " + Section + "</td></tr>");
            // Lab reports leave out the Subject and Classes Held row, because held differs per
            // batch; each batch header row carries its own total instead.
            if (!isLabSubject)
                strReport.Append("<tr><td align='right' class='reportHeading2'>Subject</td><td>:</td><td align='left' class='reportData2'>" + HttpUtility.HtmlEncode(Subject) + "</td><td class='reportHeading2' align='right'>Classes Held</td><td>:</td><td align='left'>" + heldDBL + "</td></tr>");
            strReport.Append("<tr><td colspan='6'></td></tr></table>");
            strReport.Append("<table width='100%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
            strReport.Append("<tr class='reportHeading2' style='background-color:White'><td style='width:5%'>Sl.No</td><td style='width:15%' align='left'>Roll.No</td><td align='left' style='width:60%'>Name</td><td style='width:10%'>Attended</td><td>%</td></tr>");
            // slno is declared once outside both branches. In lab mode the serial numbers
            // therefore continue from one batch block to the next instead of restarting at 1.
            int slno = 1;
            double attendedDBL = 0;
            double perDBL = 0;
            #region Theory/Mixed Subjects
            if (!isLabSubject)
            {
                foreach (DataRow studentDR in studentsDT.Rows)
                {
                    strReport.Append("<tr style='background-color:White' class='reportData2'><td>" + (slno++) + "</td><td align='left'>" + HttpUtility.HtmlEncode(studentDR["RollNo"].ToString()) + "</td>");
                    strReport.Append("<td align='left'>" + HttpUtility.HtmlEncode(studentDR["StudentName"].ToString()) + "</td>");
                    // Only the first matching row is read. With no row, or a DBNull Attended
                    // value, the student is shown as attending 0.
                    DataRow[] drArray = attendedDT.Select("StudentId=" + studentDR["StudentId"].ToString());
                    attendedDBL = 0;
                    perDBL = 0;
                    if (drArray.Length > 0 && drArray[0]["Attended"] != DBNull.Value)
                        attendedDBL = Convert.ToDouble(drArray[0]["Attended"]);
                    // For example, 18 attended out of 24 held gives 75.00. A zero held count skips
                    // the division and leaves 0.00.
                    if (heldDBL > 0)
                        perDBL = (attendedDBL / heldDBL) * 100;
                    strReport.Append("<td>" + attendedDBL + "</td><td>" + perDBL.ToString("0.00") + "</td></tr>");
                }
            }
            #endregion
            #region Practical Subjects
            else
            {
                foreach (DataRow batchDR in batchesDT.Rows)
                {
                    // The sum adds this batch's sessions to the whole-class sessions marked
                    // BatchId 100. For example, 6 held for batch 1 plus 4 common gives 10. With no
                    // matching rows, Compute returns DBNull, and the whole block is skipped,
                    // header and students alike.
                    object labHeld = attendDT.Compute("Sum(Held)", "BatchId="+batchDR["BatchId"].ToString() +" Or BatchId=100");
                    DataRow[] batchRow = attendDT.Select("BatchId=" + batchDR["BatchId"].ToString());
                    heldDBL = 0;
                    if (labHeld != null && labHeld != DBNull.Value)
                    {
                        heldDBL = Convert.ToDouble(labHeld);
                        strReport.Append("<tr style='background-color:White' class='reportData1'><td colspan='2'>Batch " + (batchDR["BatchId"].ToString()) + "</td><td></td><td align='center'>" + heldDBL + "</td><td></td></tr>");
                        // Students are chosen by BatchId. A student whose BatchId is not in the
                        // batch list, or whose batch has no held rows, does not appear in the lab
                        // report.
                        foreach (DataRow studentDR in studentsDT.Select("BatchId=" + batchDR["BatchId"].ToString()))
                        {
                            DataRow[] drArray = attendedDT.Select("StudentId=" + studentDR["StudentId"].ToString());
                            attendedDBL = 0;
                            perDBL = 0;
                            if (drArray.Length > 0 && drArray[0]["Attended"] != DBNull.Value)
                                attendedDBL = Convert.ToDouble(drArray[0]["Attended"]);

                            strReport.Append("<tr style='background-color:White' class='reportData1' align='left'>");
                            strReport.Append("<td>" + slno + "</td>");
                            strReport.Append("<td>" + HttpUtility.HtmlEncode(studentDR["RollNo"].ToString()) + "</td>");
                            strReport.Append("<td>" + HttpUtility.HtmlEncode(studentDR["StudentName"].ToString()) + "</td>");
                            strReport.Append("<td align='right'>" + attendedDBL + "</td>");
                            // The percentage uses the batch total computed above. For example, 8
                            // attended of 10 held gives 80.00.
                            if (heldDBL > 0)
                                perDBL = (attendedDBL / heldDBL) * 100;
                            strReport.Append("<td align='right'>" + perDBL.ToString("0.00") + "</td>");
                            strReport.Append("</tr>");
                            slno++;
                        }
                    }
                }
            }
            #endregion
            strReport.Append("</table>");
            strReport.Append("</div><br/>");
            strReport.Append(General.AppendUtilityButtons(AllowPrint, "_onCancelClick()", true));
            strReport.Append("</center>");
        }
        else
            strReport.Append("<span class='style24'>Sorry, error while getting data..</span>");
        return strReport.ToString();

    }

    /// <summary>
    /// Dates are converted with General.DateConversion before use. The DAL overload reports the
    /// number of batches through its ref argument. Exactly four tables are required: subject type
    /// with held count, students, attended counts and per-batch class counts. Any other result
    /// returns an empty string, with no error text.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowPeriodSubjectAttendance(int CourseId, int BranchId, int SemesterId, int SubjectId, int Section, String FromDate, String ToDate, string Course, string Branch, string Semester, string Subject, bool AllowPrint)
    {
        StringBuilder strReport = new StringBuilder("");
        objDal = new CAPAdminDAL();
        int batchCnt = 0;
        // The converted date strings are passed to the DAL and also shown in the heading, so the
        // heading shows the converted form.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // The loop below runs only up to the batchCnt value filled in here. If it is 0, the report
        // holds only the heading tables and no student rows.
        DataSet subjectDS = objDal.ShowSubjectAttendance(CourseId, BranchId, SemesterId, Section, FromDate, ToDate, SubjectId, ref batchCnt);
        if (subjectDS != null && subjectDS.Tables.Count == 4)
        {
            DataTable subjectTypeDT = subjectDS.Tables[0];
            DataTable studentsDT = subjectDS.Tables[1];
            DataTable attendedDT = subjectDS.Tables[2];
            DataTable classDT = subjectDS.Tables[3];
            double heldDBL = 0;
            strReport.Append("<center><div id='tblReport' style='background-color:White'>");
            string reportHeading = "Subject attendance for the period of " + HttpUtility.HtmlEncode(FromDate) + " to " + HttpUtility.HtmlEncode(ToDate);
            strReport.Append(General.ReportHead(reportHeading));
            strReport.Append("<table width='100%' cellspacing='0' class='reportTable' border='1'>");
            strReport.Append("<tr><td style='width:15%' class='reportHeading2' align='right'>Course</td><td style='width:1%'>:</td><td style='width:34%' class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Course) + "</td>");
            strReport.Append("<td style='width:15%' class='reportHeading2' align='right'>Semester</td><td style='width:1%'>:</td><td class='reportData2' align='left'>" + HttpUtility.HtmlEncode(Semester) + "</td></tr>");
            strReport.Append("<tr><td class='reportHeading2' align='right'>Branch</td><td>:</td><td align='left' class='reportData2'>" + HttpUtility.HtmlEncode(Branch) + "</td>");
            strReport.Append("<td align='right' class='reportHeading2'>Section</td><td>:</td><td align='left' class='reportData2'> " + Section + "</td></tr>");
            strReport.Append("<tr><td align='right' class='reportHeading2'>Subject</td><td>:</td><td align='left' class='reportData2'>" + HttpUtility.HtmlEncode(Subject) + "</td><td class='reportHeading2' align='right'></td><td></td><td align='left'></td></tr>");
            strReport.Append("<tr><td colspan='6'></td></tr></table>");
            strReport.Append("<table width='100%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
            strReport.Append("<tr class='reportHeading2' style='background-color:White'><td style='width:5%'>Sl.No</td><td style='width:15%' align='left'>Roll.No</td><td align='left' style='width:60%'>Name</td><td style='width:10%'>Attended</td><td>%</td></tr>");
            int slno = 1;
            int batchId = 1;
            // Batches are numbered from 1 up to batchCnt inclusive. With batchCnt 2, blocks for
            // batch 1 and then batch 2 are written, each with its own Classes Held row.
            while (batchId <= batchCnt)
            {
                heldDBL = 0;
                // The subject type is read from the first row of table 0. For 'T' or 'O', every
                // batch uses the same Held value. For any other type, each batch takes Held from
                // its first class-count row, or 0 when that batch has none.
                char subType = Convert.ToChar(subjectTypeDT.Rows[0]["SubjectType"]);
                if (subType == 'T' || subType == 'O')
                    heldDBL = Convert.ToDouble(subjectTypeDT.Rows[0]["Held"]);
                else
                {
                    heldDBL = 0;
                    DataRow[] drCount = classDT.Select("BatchId=" + batchId);
                    if (drCount.Length > 0)
                        heldDBL = Convert.ToDouble(drCount[0]["Held"]);
                }
                strReport.Append("<tr style='background-color:White' class='reportHeading1'><td colspan='3'>Classes Held</td><td>" + heldDBL + "</td><td></td></tr>");
                // Students are listed only by BatchId 1 to batchCnt, even for theory subjects. A
                // student whose BatchId falls outside that range does not appear.
                DataRow[] drStudents = studentsDT.Select("BatchId=" + batchId);
                foreach (DataRow studentDR in drStudents)
                {
                    strReport.Append("<tr style='background-color:White' class='reportData2'><td>" + (slno++) + "</td><td align='left'>" + HttpUtility.HtmlEncode(studentDR["RollNo"].ToString()) + "</td>");
                    strReport.Append("<td align='left'>" + HttpUtility.HtmlEncode(studentDR["StudentName"].ToString()) + "</td>");
                    // The first matching attended row is used. With none, or with a DBNull value,
                    // the student is shown as attending 0, and held 0 leaves the percentage at
                    // 0.00.
                    DataRow[] drArray = attendedDT.Select("StudentId=" + studentDR["StudentId"].ToString());
                    double attendedDBL = 0;
                    double perDBL = 0;
                    if (drArray.Length > 0 && drArray[0]["Attended"] != DBNull.Value)
                        attendedDBL = Convert.ToDouble(drArray[0]["Attended"]);
                    if (heldDBL > 0)
                        perDBL = (attendedDBL / heldDBL) * 100;
                    strReport.Append("<td>" + attendedDBL + "</td><td>" + perDBL.ToString("0.00") + "</td></tr>");
                }
                batchId++;
            }
            strReport.Append("</table>");
            strReport.Append("</div>");
            strReport.Append(General.AppendUtilityButtons(AllowPrint, "_onCancelClick()", true));
            strReport.Append("</center>");
        }
        return strReport.ToString();

    }
    /// <summary>
    /// Builds a grid with one column per day, or per scheduled period, and a running count of
    /// attended periods in each cell. Non-lab subjects find their periods by matching the short
    /// form in the timetable columns. Lab subjects use a separate lab schedule per batch.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowAttendanceByDay_Old(int courseId, int branchId, int semesterId, int section, int subjectId, String fromDate, String toDate, string subjectType, string subjectShortForm, int month, int year)
    {
        StringBuilder strReport = new StringBuilder("");
        objDal = new CAPAdminDAL();
        // In month mode, only fromDate is built, as the first day of the month, and converted;
        // toDate is left unconverted here. Otherwise, both strings pass through DateConversion.
        if (fromDate == "" && month > 0 && year > 0)
        {
            fromDate = "01/" + month + "/" + year;
            fromDate = General.DateConversion(fromDate);
        }
        else
        {
            fromDate = General.DateConversion(fromDate);
            toDate = General.DateConversion(toDate);
        }
        // An empty toDate becomes the last day of the given month. For example, month 4 gives
        // 30/4/year before conversion. DaysInMonth throws for a month outside 1 to 12, so this
        // path needs a valid month and year.
        if (toDate == "")
        {

            DateTime ToDate = DateTime.Parse(fromDate);
            int days = DateTime.DaysInMonth(year, month);
            toDate = days + "/" + month + "/" + year;
            toDate = General.DateConversion(toDate);
        }

        // The four tables are read by index as calendar, attendance, students and lab schedule.
        // Only a null DataSet is handled, by the error span.
        DataSet attendanceDS = objDal.ShowSubjectAttendance(courseId, branchId, semesterId, section, subjectId, fromDate, toDate);
        if (attendanceDS != null)
        {
            DataTable calenderDT = attendanceDS.Tables[0];
            DataTable attendDT = attendanceDS.Tables[1];
            DataTable studentsDT = attendanceDS.Tables[2];
            DataTable labsDT = attendanceDS.Tables[3];
            DateTime FromDate = DateTime.Parse(fromDate);
            DateTime ToDate = DateTime.Parse(toDate);

            // CounterFDate holds the start date, because FromDate is advanced by the header loop
            // and then reset to it before each student's row.
            DateTime CounterFDate = FromDate;
            int slno = 0;
            int noAttended = 0;

            if (subjectType != "L")
            {

                strReport.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll' >");
                strReport.Append("<table width='98%' class='reportTable' cellspacing='0' cellpadding='2'>");
                string reportHead = HttpUtility.HtmlEncode(subjectShortForm) + " ATTENDANCE FOR THE DATE RANGE " + HttpUtility.HtmlEncode(fromDate) + " - " + HttpUtility.HtmlEncode(toDate);
                strReport.Append("<tr><td>" + General.ReportHead(reportHead) + "</td></tr>");
                strReport.Append("<tr><td>");
                strReport.Append("<table width='100%' border='1' cellspacing='0' cellpadding='2'>");
                DataTable filteredDates = new DataTable();
                filteredDates.Columns.Add("DOA", typeof(string));
                filteredDates.Columns.Add("PeriodNo", typeof(string));

                CounterFDate = FromDate;
                strReport.Append("<tr class='reportHeading2WithBackground' align='center'>");
                strReport.Append("<td class='cellBorder'>Sl.No.</td><td align='left' class='cellBorder'>Roll.No</td><td align='left' class='cellBorder'>Student Name</td>");
                for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
                {
                    // The calendar row for the day is matched on the dd/MM/yyyy text, so the
                    // calendar's DOA strings must use that format.
                    DataRow[] droc = calenderDT.Select("DOA='" + FromDate.ToString("dd/MM/yyyy") + "'");
                    if (droc.Length > 0)
                    {
                        bool foundSubject = false;
                        // Columns from index 2 onward are treated as periods. A cell equal to the
                        // subject short form records that date and period in filteredDates and
                        // adds one heading column. A day whose calendar row has no matching period
                        // still gets a single column.
                        for (int count = 2; count < calenderDT.Columns.Count; count++)
                        {
                            string periodNo = calenderDT.Columns[count].ColumnName;
                            if (droc[0][periodNo].ToString() == subjectShortForm)
                            {
                                DataRow dr = filteredDates.NewRow();
                                dr["DOA"] = FromDate.ToString("dd/MM/yyyy");
                                dr["PeriodNo"] = periodNo;
                                filteredDates.Rows.Add(dr);
                                strReport.Append("<td class='cellBorder'>" + FromDate.ToString("dd/MM") + "</td>");
                                foundSubject = true;
                            }
                        }
                        if (!foundSubject)
                            strReport.Append("<td class='cellBorder'>" + FromDate.ToString("dd/MM") + "</td>");

                    }
                    else
                        strReport.Append("<td class='cellBorder'>" + FromDate.ToString("dd/MM") + "</td>");
                }
                strReport.Append("</tr>");
                foreach (DataRow student in studentsDT.Rows)
                {
                    slno++;
                    string rollNo = student["RollNo"].ToString();
                    strReport.Append("<tr class='reportData1' align='center'>");
                    strReport.Append("<td class='cellBorder'>" + slno + "</td>");
                    strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(rollNo) + "</td>");
                    strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + "</td>");
                    FromDate = CounterFDate;
                    noAttended = 0;

                    // The body must produce the same number of cells as the heading. A day with
                    // recorded periods gets one cell per period. Any other day gets one "-".
                    for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
                    {
                        string dateString = FromDate.ToString("dd/MM/yyyy");
                        DataRow[] droc = filteredDates.Select("DOA='" + dateString + "'");
                        if (droc.Length > 0)
                        {
                            // The attendance row is matched on roll number and date text. Only the
                            // first match is read, and its period columns are named as in the
                            // calendar.
                            DataRow[] drAttend = attendDT.Select("RollNo='" + rollNo + "' And DOA='" + dateString + "'");
                            if (drAttend.Length > 0)
                            {
                                foreach (DataRow dr in droc)
                                {
                                    string periodNo = dr["PeriodNo"].ToString();
                                    // "P" adds one to the running total, and the cell shows that
                                    // total. For example, periods marked P, A, P show 1, A, 2. A
                                    // day with no attendance row marks every recorded period A
                                    // without changing the total.
                                    if (drAttend[0][periodNo].ToString() == "P")
                                    {
                                        noAttended++;
                                        strReport.Append("<td class='cellBorder'>" + noAttended + "</td>");
                                    }
                                    else
                                    {
                                        strReport.Append("<td class='cellBorder' style='color:Red'>A</td>");
                                    }
                                }
                            }
                            else
                            {
                                foreach (DataRow dr in droc)
                                {
                                    strReport.Append("<td class='cellBorder'>A</td>");
                                }
                            }
                        }
                        else
                        {
                            strReport.Append("<td class='cellBorder'>-</td>");
                        }
                    }
                    strReport.Append("</tr>");
                }
                strReport.Append("</table>");
                strReport.Append("</td></tr>");
                strReport.Append("</table>");
                strReport.Append("</div>");
                strReport.Append("<br/>" + General.AppendUtilityButtons(true, "_onCancelClick()"));

            }
            else if (subjectType == "L")
            {
                strReport.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll' >");
                strReport.Append("<table width='98%' class='reportTable' cellspacing='0' cellpadding='2'>");
                string reportHead = HttpUtility.HtmlEncode(subjectShortForm) + " ATTENDANCE FOR THE DATE RANGE " + HttpUtility.HtmlEncode(fromDate) + " - " + HttpUtility.HtmlEncode(toDate);
                strReport.Append("<tr><td>" + General.ReportHead(reportHead) + "</td></tr>");
                strReport.Append("<tr><td>");
                strReport.Append("<table width='100%'  cellspacing='0' cellpadding='2'>");
                CounterFDate = FromDate;
                strReport.Append("<tr class='reportHeading2WithBackground' align='center'>");
                strReport.Append("<td class='cellBorder'>Sl.No</td><td align='left' class='cellBorder'>Roll.No</td><td align='left' class='cellBorder'>Student Name</td>");
                // Lab mode puts one heading column for every day in the range, whether or not a
                // lab is scheduled, so each body row writes exactly one cell per day.
                for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
                {
                    strReport.Append("<td class='cellBorder'>" + FromDate.ToString("dd/MM") + "</td>");
                }
                strReport.Append("</tr>");
                foreach (DataRow student in studentsDT.Rows)
                {
                    slno++;
                    string rollNo = student["RollNo"].ToString();
                    int batchId = Convert.ToInt16(student["BatchId"]);
                    strReport.Append("<tr align='center'>");
                    strReport.Append("<td class='cellBorder'>" + slno + "</td>");
                    strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(rollNo) + "</td>");
                    strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + "</td>");
                    noAttended = 0;
                    FromDate = CounterFDate;
                    for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
                    {
                        // The lab applies to the student when the schedule has a row for that date
                        // with the student's batch or BatchId 100. Only the first such row's
                        // period range is used.
                        DataRow[] drLabForBatch = labsDT.Select("LabDate='" + FromDate.ToString("dd/MM/yyyy") + "' And (BatchId=" + batchId + " Or BatchId=100)");
                        DataRow[] droc = attendDT.Select("RollNo='" + rollNo + "' And DOA='" + FromDate.ToString("dd/MM/yyyy") + "'");
                        if (drLabForBatch.Length > 0)
                        {
                            if (droc.Length > 0)
                            {
                                // Each period from FromPeriod to ToPeriod inclusive adds one when
                                // its Period column reads "P". For example, periods 3 to 5 with P
                                // in 3 and 4 add 2, and the cell shows the new running total.
                                for (int ctr = Convert.ToInt16(drLabForBatch[0]["FromPeriod"]); ctr <= Convert.ToInt16(drLabForBatch[0]["ToPeriod"]); ctr++)
                                {

                                    if (droc[0]["Period" + ctr].ToString() == "P")
                                        noAttended++;
                                }
                                strReport.Append("<td class='cellBorder'>" + noAttended + "</td>");

                            }
                            else
                            {
                                // A scheduled lab with no attendance row for the student shows A
                                // and leaves the running total unchanged.
                                strReport.Append("<td class='cellBorder'>A</td>");
                            }
                        }
                        else
                        {
                            strReport.Append("<td class='cellBorder'>-</td>");
                        }
                    }
                    strReport.Append("</tr>");
                }
                strReport.Append("</table>");
                strReport.Append("</td></tr>");
                strReport.Append("</table>");
                strReport.Append("</div>");
                strReport.Append("<br/>" + General.AppendUtilityButtons(true, "_onCancelClick()"));
            }

        }
        else
        {
            // Reached only when the DAL returns a null DataSet.
            strReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return strReport.ToString();
    }
    /// <summary>
    /// Uses the same date handling as ShowAttendanceByDay_Old. Here the calendar has one row per
    /// scheduled class, with PeriodNo and NoOfPeriods. A row in the attendance table for a student,
    /// date and period marks that class as missed, and an absent row counts it as attended. Late
    /// joiners are not counted for classes before their join date.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowAttendanceByDay(int courseId, int branchId, int semesterId, int section, int subjectId, String fromDate, String toDate, string subjectType, string subjectShortForm, int month, int year)
    {
        StringBuilder strReport = new StringBuilder();
        objDal = new CAPAdminDAL();
        
        if (fromDate == "" && month > 0 && year > 0)
        {
            fromDate = "01/" + month + "/" + year;
            fromDate = General.DateConversion(fromDate);
        }
        else
        {
            fromDate = General.DateConversion(fromDate);
            toDate = General.DateConversion(toDate);
        }
        if (toDate == "")
        {

            DateTime ToDate = DateTime.Parse(fromDate);
            int days = DateTime.DaysInMonth(year, month);
            toDate = days + "/" + month + "/" + year;
            toDate = General.DateConversion(toDate);
        }
        // The four tables are read by index as calendar, attendance, students and the table used
        // for type "Z" and lab checks. Only a null DataSet is handled here.
        DataSet attendanceDS = objDal.ShowSubjectAttendance(courseId, branchId, semesterId, section, subjectId, fromDate, toDate);
        if (attendanceDS != null)
        {
            DataTable calenderDT = attendanceDS.Tables[0];
            DataTable attendDT = attendanceDS.Tables[1];
            DataTable studentsDT = attendanceDS.Tables[2];
            DataTable extraClassesLab = attendanceDS.Tables[3];
            DataTable filteredDT = new DataTable();
            DateTime FromDate = DateTime.Parse(fromDate);
            DateTime ToDate = DateTime.Parse(toDate);

            DateTime CounterFDate = FromDate;
            int slno = 0;
            int noAttended = 0;
            DataRow[] drBatches = null;
            // The outer div scrolls sideways for wide grids. Both subject branches write inside
            // these two divs, which are closed together after the branch.
            strReport.Append("<div style='width:800px;overflow-x:scroll'>");
            strReport.Append("<div id='tblReport' style='background-color:White;'>");
            if (subjectType != "L")
            {
                strReport.Append("<table width='98%' class='reportTable' cellspacing='0' cellpadding='2'>");
                string reportHead = HttpUtility.HtmlEncode(subjectShortForm) + " ATTENDANCE FOR THE DATE RANGE " + HttpUtility.HtmlEncode(fromDate) + " - " + HttpUtility.HtmlEncode(toDate);
                strReport.Append("<tr><td>" + General.ReportHead(reportHead) + "</td></tr>");
                strReport.Append("<tr><td>");
                strReport.Append("<table width='100%' border='1' cellspacing='0' cellpadding='2'>");
                // Holds one row per scheduled class, in date order, with the DOA text used in
                // filters, the period, its length in periods, and a DateTime copy for the
                // late-join comparison.
                DataTable filteredDates = new DataTable();
                filteredDates.Columns.Add("DOA", typeof(string));
                filteredDates.Columns.Add("PeriodNo",typeof(short));
                filteredDates.Columns.Add("NoOfPeriods", typeof(short));
                filteredDates.Columns.Add("DOAttend", typeof(DateTime));
                CounterFDate = FromDate;
                strReport.Append("<tr class='reportHeading2WithBackground' align='center'>");
                strReport.Append("<td class='cellBorder'>Sl.No.</td><td align='left' class='cellBorder'>Roll.No</td><td align='left' class='cellBorder'>Student Name</td>");
                // sbHead builds a second heading row with the period name and length for each
                // column. It is appended right after the date row, so both rows line up column for
                // column with the cells below.
                StringBuilder sbHead = new StringBuilder();
                sbHead.Append("<tr class='reportHeading2WithBackground' align='center'>");
                sbHead.Append("<td class='cellBorder' colspan='3'>&nbsp;</td>");

                for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
                {
                    // Every calendar row for the day adds a column. A day with two classes gets
                    // two columns, and a day with none gets no column at all.
                    DataRow[] droc = calenderDT.Select("DOA='" + General.IndianDateFormat(FromDate) + "'");
                    foreach(DataRow dr in droc)
                    {
                        short periodNo = Convert.ToInt16(dr["PeriodNo"]);
                        DataRow drSub = filteredDates.NewRow();
                        drSub["DOA"] = General.IndianDateFormat(FromDate);
                        drSub["PeriodNo"] = periodNo;
                        drSub["NoOfPeriods"] = dr["NoOfPeriods"];
                        drSub["DOAttend"] = FromDate;
                        filteredDates.Rows.Add(drSub);
                        strReport.Append("<td class='cellBorder'>" + FromDate.ToString("dd/MM") + "</td>");
                        sbHead.Append("<td class='cellBorder'>");
                        // PeriodNo values of 200 or more are labelled Extra Class instead of a
                        // period number.
                        if (periodNo < 200)
                        {
                            sbHead.Append("Period" + periodNo);
                        }
                        else
                            sbHead.Append("Extra Class");

                        sbHead.Append("&nbsp;<br/>(" + dr["NoOfPeriods"].ToString() + ")</td>");
                    }
                }
                strReport.Append("</tr>");
                strReport.Append(sbHead.ToString());
                foreach (DataRow student in studentsDT.Rows)
                {
                    bool passCondition=true;
                    // For subject type "Z", only students who have a row in table 3 are listed.
                    // Skipped students do not use up a serial number.
                    if (subjectType == "Z")
                    {
                        DataRow[] drStu=extraClassesLab.Select("studentid="+student["studentid"].ToString());
                        if (drStu.Length == 0)
                            passCondition = false;

                    }
                    if (passCondition)
                    {
                        slno++;
                        string rollNo = student["RollNo"].ToString();
                        strReport.Append("<tr class='reportData1' align='center'>");
                        strReport.Append("<td class='cellBorder'>" + slno + "</td>");
                        strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(rollNo) + "</td>");
                        strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + "</td>");
                        FromDate = CounterFDate;
                        noAttended = 0;

                        bool lateJoin = false;
                        DateTime lateJoinDate = new DateTime();
                        // With a late join date, classes before that date show a red "-" and add
                        // nothing to the total.
                        if (student["latejoindate"] != DBNull.Value)
                        {
                            lateJoinDate = Convert.ToDateTime(student["latejoindate"]);
                            lateJoin = true;
                        }
                        foreach (DataRow dr in filteredDates.Rows)
                        {
                            if (!lateJoin || Convert.ToDateTime(dr["DOAttend"]) >= lateJoinDate)
                            {
                                // A missing row counts the class as attended and adds its
                                // NoOfPeriods. For example, classes of 1, 2 and 1 periods, with a
                                // row only for the second, show 1, A, 2.
                                DataRow[] drPresent = attendDT.Select("StudentId= " + student["StudentId"].ToString() + " And DOA='"+dr["DOA"]+"' And PeriodNo="+dr["PeriodNo"].ToString());

                                if (drPresent.Length == 0)
                                {
                                    noAttended += Convert.ToInt16(dr["NoOfPeriods"]);
                                    strReport.Append("<td class='cellBorder'>" + noAttended + "</td>");
                                }
                                else
                                {
                                    strReport.Append("<td class='cellBorder' style='color:Red'>A</td>");

                                }
                            }
                            else
                            {
                                strReport.Append("<td class='cellBorder' style='color:Red'>-</td>");
                            }

                        }
                        strReport.Append("</tr>");
                    }
                }
                strReport.Append("</table>");
                strReport.Append("</td></tr>");
                strReport.Append("</table>");

            }
            else if (subjectType == "L")
            {
                // The distinct BatchIds in the calendar decide how many batch blocks are written.
                // BatchId 0 marks whole-class sessions.
                DataView dv = calenderDT.DefaultView;
                DataTable dtBatches = dv.ToTable(true, "BatchId");
                foreach (DataRow dr in dtBatches.Select())
                {
                    // whole-class periods count in every batch's register; alone, they list all the students
                    if (dr["batchid"].ToString() == "0" && dtBatches.Rows.Count > 1)
                    {
                        // If batch 1 already exists, the 0 row is dropped; otherwise it becomes
                        // batch 1. For example, {0, 1, 2} becomes {1, 2}, and {0, 2} becomes {1,
                        // 2}. A lone {0} is left as it is.
                        if (dtBatches.Select("batchid=1").Length > 0)
                            dr.Delete();
                        else
                            dr["batchid"] = 1;
                    }
                }
                // Commits the deletions and renames, so the batch loop below sees only the final
                // batch list.
                dtBatches.AcceptChanges();
                strReport.Append("<table width='98%' class='reportTable' cellspacing='0' cellpadding='2'>");
                string reportHead = HttpUtility.HtmlEncode(subjectShortForm) + " ATTENDANCE FOR THE DATE RANGE " + HttpUtility.HtmlEncode(fromDate) + " - " + HttpUtility.HtmlEncode(toDate);
                strReport.Append("<tr><td>" + General.ReportHead(reportHead) + "</td></tr>");
                // Batches are written in ascending BatchId order, each as its own sub-table under
                // a Batch heading.
                foreach (DataRow dr in dtBatches.Select(string.Empty, "batchid"))
                {
                    // Every batch gets the same date columns: the distinct DOA values across all
                    // batches. Dates with no session for a given batch show "-" in that batch's
                    // rows.
                    DataTable dtDates = dv.ToTable(true, "DOA");
                    dtDates.Columns.Add("DOAttend", typeof(DateTime));
                    foreach (DataRow dr1 in dtDates.Rows)
                    {
                        dr1["DOAttend"] = General.DateConversion(dr1["doa"].ToString());
                    }
                    if (dr["batchid"].ToString() != "0")
                        strReport.Append("<tr class='reportHeading2WithBackground'><td align='left'>Batch-" + dr["BatchId"].ToString() + "</td></tr>");
                    strReport.Append("<tr><td>");
                    strReport.Append("<table width='100%'  cellspacing='0' cellpadding='2'>");
                    CounterFDate = FromDate;
                    strReport.Append("<tr class='reportHeading2WithBackground' align='center'>");
                    strReport.Append("<td class='cellBorder'>Sl.No</td><td align='left' class='cellBorder'>Roll.No</td><td align='left' class='cellBorder'>Student Name</td>");
                    foreach (DataRow dr2 in dtDates.Rows)
                    {
                        // The heading shows the first five characters of the stored DOA text, so
                        // each DOA value must be at least five characters long.
                        strReport.Append("<td class='cellBorder'>" + dr2["DOA"].ToString().Substring(0, 5) + "</td>");
                    }
                    strReport.Append("</tr>");
                    DataRow[] drStudentArray = null;
                    // Batch 0 is left only when it is the sole batch. It then lists every student,
                    // ordered by roll number.
                    if (dr["batchid"].ToString() != "0")
                    {
                        drStudentArray = studentsDT.Select("BatchId=" + dr["BatchId"].ToString(), "rollno");
                    }
                    else
                    {
                        drStudentArray = studentsDT.Select(string.Empty, "rollno");
                    }
                    // Serial numbers restart at 1 in each batch block.
                    slno = 1;
                    foreach (DataRow studentDr in drStudentArray)
                    {
                        string rollNo = studentDr["RollNo"].ToString();
                        strReport.Append("<tr align='center'>");
                        strReport.Append("<td class='cellBorder'>" + slno + "</td>");
                        strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(rollNo) + "</td>");
                        strReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(studentDr["StudentName"].ToString()) + "</td>");
                        noAttended = 0;
                        FromDate = CounterFDate;
                        bool lateJoin = false;
                        DateTime lateJoinDate = new DateTime();
                        if (studentDr["latejoindate"] != DBNull.Value)
                        {
                            lateJoinDate = Convert.ToDateTime(studentDr["latejoindate"]);
                            lateJoin = true;
                        }
                        foreach (DataRow dr2 in dtDates.Rows)
                        {
                            // The DOA text is converted and parsed back into a date only for the
                            // late-join comparison; the filters below use IndianDateFormat text.
                            DateTime date = DateTime.Parse(General.DateConversion(dr2["doa"].ToString()));
                            if (!lateJoin || date >= lateJoinDate)
                            {
                                int periodsPresent = 0;
                                // The day's held periods add this batch's sessions to the
                                // whole-class batch-0 sessions. Each matching attendance row then
                                // subtracts its NoOfPeriods. For example, 3 held periods with one
                                // 1-period row add 2. A day with nothing held shows "-".
                                object objNA = calenderDT.Compute("Sum(NoOfPeriods)", "DOA='" + General.IndianDateFormat(date) + "' And (BatchId=" + dr["BatchId"].ToString() +" or batchid=0)");
                                if (objNA != null && objNA!=DBNull.Value)
                                    periodsPresent = Convert.ToInt16(objNA);
                                DataRow[] drDOAttended=null;
                                if (periodsPresent > 0)
                                {
                                    drDOAttended = attendDT.Select("StudentId=" + studentDr["StudentId"].ToString() + " And DOA='" + General.IndianDateFormat(date) + "' And (BatchId=" + dr["BatchId"].ToString() + " or batchid=0)");
                                    foreach (DataRow dr3 in drDOAttended)
                                    {
                                        periodsPresent -= Convert.ToInt16(dr3["NoOfPeriods"]);
                                    }
                                    noAttended += periodsPresent;
                                    strReport.Append("<td class='cellBorder'>" + noAttended + "</td>");
                                }
                                else
                                {
                                    strReport.Append("<td class='cellBorder'>-</td>");
                                }
                            }
                            else
                            {
                                strReport.Append("<td class='cellBorder' style='color:Red'>-</td>");
                            }
                        }
                        strReport.Append("</tr>");
                        slno++;
                    }
                    strReport.Append("</table>");
                    strReport.Append("</td></tr>");
                }
                strReport.Append("</table>");
            }
            strReport.Append("</div></div>");
            strReport.Append("<br/>" + General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            strReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return strReport.ToString();
    }

    /// <summary>
    /// Delegates the whole report to General.ShowClassSubjectAtendance with the caller's dates and
    /// labels. The remaining flags and the empty string argument are fixed here.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowSubjectAttendance(int courseId, int branchId, int semesterId, int sectionId, int subjectId, String fromDate, String toDate, string course, string branch, string semester)
    {
        General objGen = new General();
        int batchCnt = 0;
        return objGen.ShowClassSubjectAtendance(courseId, branchId, semesterId, sectionId, subjectId, fromDate, toDate, true, true, course, branch, semester, "", true,ref batchCnt);
    }
}
