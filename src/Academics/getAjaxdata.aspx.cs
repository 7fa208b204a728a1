/*
 * Serves GET requests that return an HTML fragment chosen by the funName query value: the
 * coverage-date table built by the syllabus coverage page's ShowCoverageDate, or option elements
 * for all courses, a course's branches or its semesters. The courseid value is parsed once and
 * shared by every case. The fragment is written as text/html and the response is ended, so nothing
 * else of the page is rendered.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>
/// Answers the GET calls of setsyllabuscoveragedate.aspx (getData) by funName: showcoveragedate (its dates
/// table), getbranches (the course's branches as options), getcourses and getsemesters (the options of its lists).
/// </summary>
public class Academics_getAjaxdata : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int courseId;
        // A missing or non-numeric courseid leaves courseId at 0 instead of failing; getcourses
        // never reads it.
        int.TryParse(Request.QueryString["courseid"], out courseId);
        StringBuilder sb = new StringBuilder();
        // An absent or unknown funName matches no case, so the response body is empty.
        switch (Request.QueryString["funName"])
        {
            case "showcoveragedate":
                sb.Append(new Academics_setsyllabuscoveragedate().ShowCoverageDate(courseId, Request.QueryString["setfor"]));
                break;
            case "getbranches":
                Options(sb, new CAPAdminDAL().GetBranchesAndSemestersByCourseId(courseId).Tables[0], "branchid", "branch");
                break;
            case "getcourses":
                Options(sb, new CAPAdminDAL().GetCourses(), "courseid", "coursename");
                break;
            case "getsemesters":
                // Table 1 of the course's set holds its semesters; a placeholder option with value
                // 0 is written before them.
                DataTable semesters = new CAPAdminDAL().GetBranchesAndSemestersByCourseId(courseId).Tables[1];
                sb.Append("<option value='0'>-- Select --</option>");
                Options(sb, semesters, "semesterid", "semestername");
                // With two or more semesters, one extra option carries all their ids joined by
                // commas, e.g. semesters 3 and 4 give the value '3,4'. A single semester gets no
                // such option.
                if (semesters.Rows.Count > 1)
                    sb.Append("<option value='" + string.Join(",", semesters.Rows.Cast<DataRow>().Select(r => r["semesterid"].ToString())) + "'>All Semesters</option>");
                break;
        }
        Response.ContentType = "text/html";
        Response.Write(sb.ToString());
        Response.End();
    }

    /// <summary>
    /// Appends one option per row, taking the value column as it is and HTML-encoding only the text
    /// column.
    /// </summary>
    static void Options(StringBuilder sb, DataTable dt, string value, string text)
    {
        foreach (DataRow dr in dt.Rows)
            sb.Append("<option value='" + dr[value] + "'>" + HttpUtility.HtmlEncode(dr[text].ToString()) + "</option>");
    }
}
