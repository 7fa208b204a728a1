/*
 * Builds HTML attendance reports and returns them as strings to client script through
 * Ajax-callable page methods. One method draws a grid of absentee counts for each course, branch,
 * semester, section and period, with a clickable count per cell. A second returns the absent
 * student list behind one such cell. A third builds a day summary of totals, present, absent and
 * percentages per section, with subtotals per branch and course and a grand total, followed by
 * hidden per-row student lists. Every method first requires a UserId in session and gets its data
 * from CAPAdminDAL.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;
public partial class Academics_DailyAttendanceReport : System.Web.UI.Page
{
    /// <summary>
    /// Data access object shared by the page's methods; each Ajax method creates a new one before
    /// use, so no state carries between calls.
    /// </summary>
    CAPAdminDAL objAdmin;

    /// <summary>
    /// Registers this page type and AjaxGeneral with the Ajax library so that client script can
    /// call their methods marked with Ajax.AjaxMethod.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_DailyAttendanceReport));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
    }

    /// <summary>
    /// Session access is Read so the method can check Session["UserId"]; the result is an HTML
    /// fragment or a one-line message, never an exception for a missing session.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showAbsentees(string date, int courseid)
    {
        // Every outcome writes into this builder: the report, a holiday message, a no-attendance
        // message or a session-expired message.
        StringBuilder sb = new StringBuilder();

        if (Session["UserId"] != null)
        {
            int strgUserId;
            strgUserId = Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            // The data set is read by position: courses, branches, semesters (with period counts
            // and batch), and per-section, per-period absentee summary rows.
            DataSet ds = objAdmin.getDailyAbsentees(strgUserId, date, courseid);
            // A null or empty data set is reported to the user as a holiday or Sunday for the
            // chosen date.
            if ((ds == null) || (ds.Tables.Count <= 0))
                sb.Append("<span class = 'style24'>" + HttpUtility.HtmlEncode(date) + " &nbsp; is either holiday or sunday. Please select another date.</span>");
            else
            {
                DataTable dt_Course = ds.Tables[0];
                DataTable dt_Branches = ds.Tables[1];
                DataTable dt_semsesters = ds.Tables[2];
                DataTable dt_student = ds.Tables[3];

                // If courses, branches or semesters are empty, neither branch is taken and the
                // method returns an empty string.
                if ((dt_Course != null) && (dt_Course.Rows.Count > 0) && (dt_Branches != null) && (dt_Branches.Rows.Count > 0) && (dt_semsesters != null) && (dt_semsesters.Rows.Count > 0))
                {
                    if ((dt_student != null) && (dt_student.Rows.Count > 0))
                    {
                        sb.Append("<div id = 'tblReport' style='background-color:White;'>");
                        sb.Append("<table width='95%' cellspacing='0' cellpadding='2' >");
                        sb.Append("<tr><td>" + General.ReportHead("Period wise absentees for all Courses, Branches, Semesters and Sections on &nbsp;" + HttpUtility.HtmlEncode(date)) + "</td></tr>");
                        sb.Append("<tr><td valign='top'>");
                        sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");

                        // Reused for both Max(periods) and Max(Section) results from
                        // DataTable.Compute, which return DBNull when no row matches the filter.
                        object maxperiods;
                        int noofperiods, sections;
                        foreach (DataRow dr_course in dt_Course.Rows)
                        {
                            // Courses with branches take the first path below; courses with no
                            // branch rows take the else path, which has no branch level.
                            DataRow[] dr_branches = dt_Branches.Select("CourseId=" + dr_course["CourseId"]);
                            if (dr_branches.Length > 0)
                            {
                                foreach (DataRow dr_brch in dr_branches)
                                {
                                    // A course/branch heading is written only when at least one
                                    // summary row exists for that branch, so branches with no
                                    // attendance are left out of the report.
                                    DataRow[] dr_dispSems = dt_student.Select("branchid=" + dr_brch["branchid"].ToString());
                                    if (dr_dispSems.Length > 0)
                                    {
                                        sb.Append("<tr class = 'reportHeading2WithBackground'><td class = 'cellBorder' colspan='2'>Course:&nbsp;" + dr_course["CourseName"].ToString() + "</td><td class = 'cellBorder' colspan= '2'>Branch:&nbsp;" + dr_brch["Branch"].ToString() + "</td></tr>");
                                        DataRow[] dr_sems = dt_semsesters.Select("CourseId=" + dr_course["CourseId"]);
                                        if (dr_sems.Length > 0)
                                        {
                                            // The longest period count among the course's
                                            // semesters sets the number of Period header columns.
                                            // For example, with semesters of 6 and 7 periods the
                                            // header shows 7 columns, and rows for the 6-period
                                            // semester get 6 cells.
                                            maxperiods = dt_semsesters.Compute("Max(periods)", " CourseId = " + dr_course["CourseId"]);
                                            // DBNull.ToString() is an empty string, so this skips
                                            // the whole semester table when no semester of the
                                            // course matched.
                                            if (!maxperiods.ToString().Equals(""))
                                            {
                                                sb.Append("<tr><td class = 'cellBorder'><b>Semester</b></td>");
                                                noofperiods = Convert.ToInt16(maxperiods);
                                                for (int periods = 1; periods <= noofperiods; periods++)
                                                {
                                                    sb.Append("<td class = 'cellBorder' align='center'><b>Period:&nbsp;" + periods + "</b></td>");
                                                }
                                                sb.Append("</tr>");
                                                foreach (DataRow dr_sectionsdata in dr_sems)
                                                {
                                                    // Section count is looked up per course, branch and
                                                    // the semester row's batch; when no row comes back,
                                                    // a single section is assumed.
                                                    DataTable dtsections = objAdmin.GetBranchSections((int)Convert.ToInt16(dr_course["courseid"]), (int)Convert.ToInt16(dr_brch["branchid"]), (int)Convert.ToInt16(dr_sectionsdata["batch"]));
                                                    sections = 1;
                                                    if ((dtsections != null) && (dtsections.Rows.Count > 0))
                                                        sections = Convert.ToInt16(dtsections.Rows[0]["noofsections"]);
                                                    // One row per section, labelled with the semester
                                                    // name and the name General.GetSectionName gives for
                                                    // the section number.
                                                    for (int section = 1; section <= sections; section++)
                                                    {
                                                        sb.Append("<tr>");
                                                        sb.Append("<td align='left' class='cellBorder'><b>" + dr_sectionsdata["semestername"].ToString() + ", Section-" + General.GetSectionName(section) + "</b></td>");

                                                        // Each semester row runs to its own period count,
                                                        // parsed from the semesters table on every pass of
                                                        // the loop.
                                                        for (int period = 1; period <= Convert.ToInt16(dr_sectionsdata["periods"].ToString()); period++)
                                                        {
                                                            // Finds the summary row for this exact course,
                                                            // branch, semester, section and period; only the
                                                            // first match is used.
                                                            dr_dispSems = dt_student.Select("CourseId=" + dr_course["CourseId"] + " and BranchId = " + dr_brch["BranchId"] + " and SemesterId = " + dr_sectionsdata["SemesterID"] + " and Section = " + section + " and period=" + period);
                                                            // A matching row with an absentee count of "0" shows
                                                            // All Present, any other count becomes a red link
                                                            // that passes course, branch, semester, period and
                                                            // section to client-side getAbsentees; no matching
                                                            // row means the period shows Not Held.
                                                            if (dr_dispSems.Length > 0)
                                                            {
                                                                if (dr_dispSems[0]["Absentees"].ToString().Equals("0"))
                                                                    sb.Append("<td class = 'cellBorder' style = 'color:green' align='center'>All Present</td>");
                                                                else
                                                                    sb.Append("<td class = 'cellBorder' align='center'><span class = 'spanLink' style = 'color:red' onclick = 'getAbsentees(" + dr_course["CourseId"].ToString() + "," + dr_brch["BranchId"].ToString() + "," + dr_dispSems[0]["SemesterId"].ToString() + "," + dr_dispSems[0]["Period"].ToString() + "," + dr_dispSems[0]["Section"].ToString() + ")'>" + dr_dispSems[0]["absentees"].ToString() + "</span></td>");
                                                            }
                                                            else
                                                                sb.Append("<td class = 'cellBorder' style = 'color:blue' align='center'>Not Held</td>");
                                                        }
                                                        sb.Append("</tr>");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Course without branches: the heading has only the course name,
                                // and summary rows are matched on course, semester, section and
                                // period without a branch.
                                sb.Append("<tr class = 'reportHeading2WithBackground'><td class = 'cellBorder' colspan='2'>Course:&nbsp;" + dr_course["CourseName"].ToString() + "</td></tr>");
                                DataRow[] dr_dispSems = dt_semsesters.Select("CourseId=" + dr_course["CourseId"]);
                                maxperiods = dt_semsesters.Compute("Max(periods)", " CourseId = " + dr_course["CourseId"]);
                                if (!maxperiods.ToString().Equals(""))
                                {
                                    noofperiods = Convert.ToInt16(maxperiods);
                                    sb.Append("<tr><td class = 'cellBorder'><b>Semester</b></td>");
                                    for (int periods = 1; periods <= noofperiods; periods++)
                                    {
                                        sb.Append("<td class = 'cellBorder'>Period:&nbsp;" + periods + "</td>");
                                    }
                                    sb.Append("</tr>");
                                    foreach (DataRow dr_sems in dr_dispSems)
                                    {
                                        // Here the section count comes from the highest Section
                                        // value in the summary rows for this course and semester,
                                        // not from GetBranchSections; a semester with no summary
                                        // rows gets no rows at all.
                                        maxperiods = dt_student.Compute("Max(Section)", "CourseId=" + dr_course["CourseId"] + " and SemesterId = " + dr_sems["SemesterID"]);
                                        if (!maxperiods.ToString().Equals(""))
                                        {
                                            sections = Convert.ToInt16(maxperiods);
                                            for (int section = 1; section <= sections; section++)
                                            {
                                                sb.Append("<tr>");
                                                sb.Append("<td class = 'cellBorder'><b>" + dr_sems["SemesterName"].ToString() + ", Section-" + General.GetSectionName(section) + "</b></td>");
                                                for (int period = 1; period <= Convert.ToInt16(dr_sems["periods"].ToString()); period++)
                                                {
                                                    // The cell rules match the branch path, except the
                                                    // client call passes 0 as the branch id and an
                                                    // unmatched period shows NH/NP.
                                                    DataRow[] dr_day = dt_student.Select("CourseId=" + dr_course["CourseId"] + " and SemesterId = " + dr_sems["SemesterID"] + " and Section = " + section + " and period=" + period);
                                                    if (dr_day.Length > 0)
                                                    {
                                                        if (dr_day[0]["Absentees"].ToString().Equals("0"))
                                                            sb.Append("<td class = 'cellBorder' style = 'color:green'>All Present</td>");
                                                        else
                                                            sb.Append("<td class = 'cellBorder'><span class = 'spanLink' style = 'color:red' onclick = 'getAbsentees(" + dr_course["CourseId"].ToString() + ",0," + dr_day[0]["SemesterId"].ToString() + "," + dr_day[0]["Period"].ToString() + "," + dr_day[0]["Section"].ToString() + ")'>" + dr_day[0]["absentees"].ToString() + "</span></td>");
                                                    }
                                                    else
                                                        sb.Append("<td class = 'cellBorder' style = 'color:blue'>NH/NP</td>");
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                    foreach (DataRow dr_sems in dr_dispSems)
                                    {
                                        sb.Append("<tr>");
                                        // When no semester of the course has a period count, each
                                        // semester is listed with a No periods set note instead of
                                        // a grid.
                                        sb.Append("<td class = 'cellBorder'>" + dr_sems["SemesterName"].ToString() + "</td>&nbsp;<td class = 'style24' style = 'color:red'>  No periods set</td>");
                                        sb.Append("</tr>");
                                    }
                            }
                        }
                        // Closes the inner table, its holding cell and the outer report table,
                        // then appends General.AppendUtilityButtons output with onCancelClick() as
                        // the cancel handler.
                        sb.Append("</table>");
                        sb.Append("</td></tr>");
                        sb.Append("</table>");
                        sb.Append("</div>" + (General.AppendUtilityButtons(true, "onCancelClick()")));
                    }
                    else
                        sb.Append("<span class='style24'>No attendance posted on " + HttpUtility.HtmlEncode(date) + "</span>");
                }
            }
        }
        else
            sb.Append("<span class = 'style24'> Sorry. Your session expired. Please login again.</span>");

        return sb.ToString();
    }

    /// <summary>
    /// Returns a three-column table (serial, roll number, name) of students absent for one date,
    /// course, branch, semester, period and section, as chosen by a clicked grid cell.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showAbsentStudents(string date, int cid, int bid, int sid, int period, int section)
    {
        // Checked before any data access, so an expired session returns only the message.
        if (Session["UserId"] == null)
            return "<span class = 'style24'> Sorry. Your session expired. Please login again.</span>";
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt_students = objAdmin.showAbsentStudents(date, cid, bid, sid, period, section);
        sb.Append("<table id = 'tblstudents' width='100%' cellpadding='2'>");
        if ((dt_students != null) && (dt_students.Rows.Count > 0))
        {
            // Serial numbers run from 1 in the order the data layer returned the rows.
            int sno = 1;
            sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Roll.No</td><td class = 'cellBorder'>Student Name</td></tr>");
            foreach (DataRow dr in dt_students.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class = 'cellBorder'>" + sno + "</td>");
                // Roll number and name are HTML-encoded before being placed in the cell.
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                sb.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                sb.Append("</tr>");
                sno++;
            }
        }
        else
            sb.Append("<tr><td class = 'style24' colspan = '3'> Students data could not be retrieved.</td></tr>");
        sb.Append("</table>");
        return sb.ToString();
    }

    /// <summary>
    /// Builds the day summary for a report date, passing noofabsentperiods and courseid on to the
    /// data layer, which returns the section summaries and the absent students.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string ShowAbsentees_Cumulative(string reportdate, int noofabsentperiods, int courseid)
    {
        if (Session["UserId"] == null)
            return "<span class = 'style24'> Sorry. Your session expired. Please login again.</span>";
        objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        DataSet ds = objAdmin.GetDayAbsentees_Cumulative(reportdate, noofabsentperiods, courseid);

        // Two tables are expected: section summary rows (course, branch, semester, section,
        // totalstudents, presentees, absentees, roid) and absent student rows linked to them by
        // roid.
        if ((ds != null) && (ds.Tables.Count >= 2))
        {
            DataTable dtstudents = ds.Tables[0];
            DataTable dtAbsentees = ds.Tables[1];
            if (dtstudents.Rows.Count > 0)
            {
                sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sb.Append("<tr><td align='center'>" + General.ReportHead("DAY ATTENDACE ON " + HttpUtility.HtmlEncode(reportdate)) + "</td></tr>");
                sb.Append("<tr><td valign='top'>");
                sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td class='headecellBorder'>Sl.No</td>");
                sb.Append("<td class='headecellBorder' align='left'>Semester</td>");
                sb.Append("<td class='headecellBorder' align='center'>Total<br/>Students</td>");
                sb.Append("<td class='headecellBorder' align='center'>Present</td>");
                sb.Append("<td class='headecellBorder' align='center'>Absent</td>");
                sb.Append("<td class='headecellBorder' align='center'>Present %</td>");
                sb.Append("</tr>");
                // Grand totals summed over every section row in the report; course and branch
                // totals below follow the same pattern within their own scope.
                double total_totalstudents = 0;
                double total_totalpresent = 0;
                double total_totalabsent = 0;
                // Hidden student lists are collected separately and appended after the report
                // table, so each can be shown by its div id.
                StringBuilder sbstudentsdata = new StringBuilder();

                DataView dv = dtstudents.DefaultView;
                // ToTable with distinct set to true gives one row per course, per course/branch
                // pair and per course/semester pair found in the summary rows.
                DataTable dtcourses = dv.ToTable(true, "courseid", "coursename");
                DataTable dtbranches = dv.ToTable(true, "courseid", "branchid", "branch");
                DataTable dtsemesters = dv.ToTable(true, "courseid", "semesterid", "semestername");

                int rowid = 1;
                foreach (DataRow dr_course in dtcourses.Rows)
                {
                    double course_total_totalstudents = 0;
                    double course_totalpresent = 0;
                    double course_totalabsent = 0;
                    DataRow[] dr_branches = dtbranches.Select("courseid=" + dr_course["courseid"].ToString());
                    // The course's semesters are tried under every branch; the Select below keeps
                    // only combinations that have summary rows, so a branch without a semester
                    // simply adds no rows.
                    DataRow[] dr_sems = dtsemesters.Select("courseid=" + dr_course["courseid"].ToString());
                    if (dr_branches.Length > 0)
                    {
                        sb.Append("<tr class='reportHeading2'>");
                        sb.Append("<td class='cellBorder' colspan='6' align='left'><b>"+dr_course["coursename"].ToString()+"</b></td>");
                        sb.Append("</tr>");
                        foreach (DataRow dr_branch in dr_branches)
                        {
                            sb.Append("<tr><td colspan='6' align='center' class='reportData1'><b>"+dr_branch["branch"].ToString()+"</b></td></tr>");
                            double branch_totalstudents = 0;
                            double branch_totalpresent = 0;
                            double branch_totalabsent = 0;
                            // Serial number restarts at 1 for each branch, while rowid keeps
                            // counting across the whole report so every hidden div id is unique.
                            int semno = 1;
                            foreach (DataRow dr_sem in dr_sems)
                            {
                                // Rows come sorted by sectionid, so a semester's sections appear
                                // in order under it.
                                DataRow[] dr_dispSems = dtstudents.Select("courseid=" + dr_course["courseid"].ToString() + " and branchid=" + dr_branch["branchid"].ToString() + " and semesterid=" + dr_sem["semesterid"].ToString(), "sectionid");
                                foreach (DataRow dr_semdata in dr_dispSems)
                                {
                                    double totalstudents = Convert.ToDouble(dr_semdata["totalstudents"]);
                                    double presentees = Convert.ToDouble(dr_semdata["presentees"]);
                                    double presentpercentage = 0;
                                    // With zero students the percentage stays 0 rather than
                                    // dividing by zero. For example, 40 students with 36 present
                                    // gives 90.00, and 4 is added to the absent totals.
                                    if (totalstudents > 0)
                                        presentpercentage = (presentees / totalstudents) * 100;

                                    branch_totalstudents += totalstudents;
                                    branch_totalpresent += presentees;
                                    // Absent totals are derived as total minus present, while each
                                    // row's Absent cell shows the absentees value from the data.
                                    branch_totalabsent += (totalstudents - presentees);

                                    course_total_totalstudents += totalstudents;
                                    course_totalpresent += presentees;
                                    course_totalabsent += (totalstudents - presentees);

                                    total_totalstudents += totalstudents;
                                    total_totalpresent += presentees;
                                    total_totalabsent += (totalstudents - presentees);

                                    sb.Append("<tr>");
                                    sb.Append("<td class='cellBorder'>" + semno + "</td>");
                                    sb.Append("<td class='cellBorder' align='left'>" + dr_sem["semestername"].ToString()+", "+General.GetSectionName(Convert.ToInt16(dr_semdata["sectionid"])) + "</td>");
                                    sb.Append("<td class='cellBorder' align='center'>" + totalstudents + "</td>");
                                    sb.Append("<td class='cellBorder' align='center'>" + presentees + "</td>");
                                    // Only rows with fewer present than total get a link; it
                                    // passes semno and rowid to getAbsentees, which can use rowid
                                    // to reach the hidden div_ with the same number.
                                    if (presentees < totalstudents)
                                        sb.Append("<td class='cellBorder' align='center'><span class='spanLink' onclick='getAbsentees(null,null,null,null,"+semno+","+rowid+")'>" + dr_semdata["absentees"].ToString() + "</span></td>");
                                    else
                                        sb.Append("<td class='cellBorder' align='center'>" + dr_semdata["absentees"].ToString() + "</td>");
                                    sb.Append("<td class='cellBorder' align='center'>" + String.Format("{0:0.00}", presentpercentage) + "</td>");
                                    sb.Append("</tr>");

                                    // Absent students for this row are matched by roid and sorted
                                    // by roll number into a hidden div; with none found the div is
                                    // still written empty so every rowid has a div.
                                    DataRow[] dr_studentsdata = dtAbsentees.Select("roid=" + dr_semdata["roid"].ToString(),"rollno");
                                    sbstudentsdata.Append("<div id='div_" + rowid + "' style='display:none'>");
                                    if (dr_studentsdata.Length > 0)
                                    {
                                        sbstudentsdata.Append("<table width='100%' cellpadding='2' cellspacing='0' style='background-color:White'>");
                                        sbstudentsdata.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td align='left'>Roll.No</td><td align='left'>Student Name</td></tr>");
                                        int stuno = 1;
                                        foreach (DataRow dr_studentdata in dr_studentsdata)
                                        {
                                            sbstudentsdata.Append("<tr>");
                                            sbstudentsdata.Append("<td class='cellBorder'>" + stuno + "</td>");
                                            sbstudentsdata.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr_studentdata["rollno"].ToString()) + "</td>");
                                            sbstudentsdata.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr_studentdata["studentname"].ToString()) + "</td>");
                                            sbstudentsdata.Append("</tr>");
                                            stuno++;
                                        }
                                        sbstudentsdata.Append("</table>");
                                    }
                                    sbstudentsdata.Append("</div>");
                                    rowid++;
                                    semno++;
                                }
                            }
                            sb.Append("<tr class='reportHeading2'>");
                            sb.Append("<td align='right' colspan='2' class='cellBorder'>"+dr_branch["branch"].ToString()+" TOTALS</td>");
                            sb.Append("<td align='center' class='cellBorder'>" + branch_totalstudents + "</td>");
                            sb.Append("<td align='center' class='cellBorder'>" + branch_totalpresent + "</td>");
                            sb.Append("<td align='center' class='cellBorder'>" + branch_totalabsent + "</td>");
                            // Branch percentage is recomputed from the summed counts instead of
                            // averaging the row percentages, and falls back to 0 when the branch
                            // has no students.
                            sb.Append("<td class='cellBorder' align='center'>" + String.Format("{0:0.00}", branch_totalstudents > 0 ? (branch_totalpresent/branch_totalstudents)*100 : 0) + "</td>");
                            sb.Append("</tr>");
                            sb.Append("<tr><td colspan='6'>&nbsp;</td></tr>");
                        } // end of branches loop
                    }
                    // Inside this loop the course table always has rows, so a totals row is
                    // written for every course, including one whose branch list came back empty.
                    if (dtcourses.Rows.Count > 0)
                    {
                        sb.Append("<tr class='reportHeading2'>");
                        sb.Append("<td align='right' colspan='2' class='cellBorder'>" + dr_course["coursename"].ToString() + " TOTALS</td>");
                        sb.Append("<td align='center' class='cellBorder'>" + course_total_totalstudents + "</td>");
                        sb.Append("<td align='center' class='cellBorder'>" + course_totalpresent + "</td>");
                        sb.Append("<td align='center' class='cellBorder'>" + course_totalabsent + "</td>");
                        sb.Append("<td class='cellBorder' align='center'>" + String.Format("{0:0.00}", course_total_totalstudents > 0 ? (course_totalpresent / course_total_totalstudents) * 100 : 0) + "</td>");
                        sb.Append("</tr>");
                    }
                } // end of courses loop

                sb.Append("<tr class='reportHeading2'>");
                sb.Append("<td align='right' colspan='2' class='cellBorder'>TOTALS</td>");
                sb.Append("<td align='center' class='cellBorder'>" + total_totalstudents + "</td>");
                sb.Append("<td align='center' class='cellBorder'>" + total_totalpresent + "</td>");
                sb.Append("<td align='center' class='cellBorder'>" + total_totalabsent + "</td>");
                // The grand percentage again comes from summed counts: 180 present of 200 students
                // gives 90.00.
                sb.Append("<td class='cellBorder' align='center'>"+String.Format("{0:0.00}", total_totalstudents > 0 ? (total_totalpresent / total_totalstudents) * 100 : 0) + "</td>");
                sb.Append("</tr>");
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div>");
                // The hidden student divs follow the closed report div, then a line break and the
                // utility buttons.
                sb.Append(sbstudentsdata.ToString());
                sb.Append("<br/>"+(General.AppendUtilityButtons(true, "onCancelClick()")));
            }
            else
                sb.Append("<span class='style24'>Attendance has been not posted to any course</span>");
        }
        else
            sb.Append("<span class='style24'>Error when getting data !</span>");
        return sb.ToString();
    }
}
