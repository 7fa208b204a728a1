/*
 * Renders a student's record as HTML from CAPAdminDAL.GetStudentPerformance. Table 0 is the
 * student, and tables 1 to 4 are the marks, attendance, paper presentations and projects.
 * StudentPastPerformance picks the sections by its flags and builds each one with
 * PerformanceTable, passing a lambda that turns a row into its cells. ShowStudentAcadamicRegister
 * adds a heading and the class line, then calls StudentPastPerformance with every flag set, so the
 * data is fetched twice.
 */
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>A student's records as HTML: past performance (performance_past) and the academic register (studentacadamicregister).</summary>
public partial class General
{
    /// <summary>
    /// The student's marks, attendance, paper presentations and projects, each shown when its flag is set;
    /// each row has name = its academic year. status becomes 'N' when no student has the roll number.
    /// </summary>
    public string StudentPastPerformance(string rollNo, bool showMarks, bool showAttendance, bool showPresentations, bool showProjects, ref char status)
    {
        // rollNo is trimmed before the lookup, so a null roll number throws a
        // NullReferenceException.
        DataSet ds = new CAPAdminDAL().GetStudentPerformance(rollNo.Trim());
        if (ds.Tables[0].Rows.Count == 0)
        {
            // status is only written here; when the student is found it keeps the caller's value.
            status = 'N';
            return "<b class='style24'>No student with the roll number " + HttpUtility.HtmlEncode(rollNo) + "</b>";
        }
        DataRow st = ds.Tables[0].Rows[0];
        StringBuilder sb = new StringBuilder();
        sb.Append("<div class='reportHeading2'>" + HttpUtility.HtmlEncode(st["rollno"] + " " + st["studentname"]) + "</div>");
        if (showMarks)
        {
            // The unboxing casts need both marks to be non-null Int32 values, or they throw
            // InvalidCastException; for example, 18 internal and 52 external give 70.
            sb.Append(PerformanceTable("Marks", new[] { "Semester", "Subject", "Internal", "External", "Total" }, ds.Tables[1],
                r => new object[] { r["semestername"], r["subjectname"], r["internalmarks"], r["externalmarks"], (int)r["internalmarks"] + (int)r["externalmarks"] }));
        }
        if (showAttendance)
        {
            // The percentage is computed in decimal: 45 attended of 50 held gives "90.00", and 0
            // held throws a DivideByZeroException.
            sb.Append(PerformanceTable("Attendance", new[] { "Semester", "Subject", "Periods held", "Attended", "%" }, ds.Tables[2],
                r => new object[] { r["semestername"], r["subjectname"], r["held"], r["attended"],
                    (System.Convert.ToDecimal(r["attended"]) * 100 / System.Convert.ToDecimal(r["held"])).ToString("0.00") }));
        }
        if (showPresentations)
        {
            sb.Append(PerformanceTable("Paper presentations", new[] { "Date", "Remarks" }, ds.Tables[3],
                r => new object[] { r["presentationdate"], r["remarks"] }));
        }
        if (showProjects)
        {
            // A projecttype of "P" is shown as Main Project, and any other value as Mini Project.
            sb.Append(PerformanceTable("Projects", new[] { "Project", "Type", "Guide" }, ds.Tables[4],
                r => new object[] { r["projectname"], r["projecttype"].ToString() == "P" ? "Main Project" : "Mini Project", r["employeename"] }));
        }
        return sb.ToString();
    }

    static string PerformanceTable(string title, string[] heads, DataTable dt, System.Func<DataRow, object[]> cells)
    {
        StringBuilder sb = new StringBuilder("<table width='90%' cellspacing='0' class='popupTable'>");
        // The colspan adds 1 to the heading count for the leading academic-year column.
        sb.Append("<tr class='gvHeaderStyle'><td colspan='" + (heads.Length + 1) + "'>" + title + "</td></tr><tr class='gvHeaderStyle'>");
        sb.Append(dt.Columns.Contains("academicyear") ? "<td>Academic year</td>" : "<td></td>");
        foreach (string head in heads)
        {
            sb.Append("<td>" + head + "</td>");
        }
        sb.Append("</tr>");
        foreach (DataRow r in dt.Rows)
        {
            // Tables without an academicyear column get an empty year cell and an empty name
            // attribute.
            string year = dt.Columns.Contains("academicyear") ? r["academicyear"].ToString() : "";
            sb.Append("<tr name='" + year + "'><td>" + year + "</td>");
            foreach (object cell in cells(r))
            {
                sb.Append("<td>" + HttpUtility.HtmlEncode(cell.ToString()) + "</td>");
            }
            sb.Append("</tr>");
        }
        // An empty table still shows its headings, followed by a single "None" row.
        if (dt.Rows.Count == 0)
        {
            sb.Append("<tr><td colspan='" + (heads.Length + 1) + "'>None</td></tr>");
        }
        return sb.Append("</table><br/>").ToString();
    }

    /// <summary>
    /// The academic register of the student whose roll number is userCode: the student's class and all of
    /// their past performance. The other arguments narrow a staff member's view and are not used here.
    /// </summary>
    public string ShowStudentAcadamicRegister(string userCode, int courseId, int branchId, string batch, int semesterId, string semesterName,
        int sectionId, string fromDate, string toDate, bool forPrint, string title, string closeScript)
    {
        // userCode is passed untrimmed here, while StudentPastPerformance trims it again for its
        // own lookup.
        DataSet ds = new CAPAdminDAL().GetStudentPerformance(userCode);
        if (ds.Tables[0].Rows.Count == 0)
        {
            return "<b class='style24'>Only a student has an academic register</b>";
        }
        DataRow st = ds.Tables[0].Rows[0];
        // The ref argument needs a variable; its value afterwards is not read.
        char status = 'M';
        return ReportHead("Academic Register") + "<div>" + HttpUtility.HtmlEncode(st["coursename"] + " " + st["branch"] + ", semester "
            + st["semestername"] + ", section " + GetSectionName(System.Convert.ToInt32(st["sectionid"]))) + "</div>"
            + StudentPastPerformance(userCode, true, true, true, true, ref status);
    }
}
