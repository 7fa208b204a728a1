/*
 * Builds the HTML for the attendance reports: a subject picker for a class and a table of one
 * subject's attendance in one section. ShowSubjects lists the rows from
 * CAPAdminDAL.GetClassSubjects as options. ShowClassSubjectAtendance reads a four-table DataSet
 * from CAPAdminDAL.ShowSubjectAttendance, which also sets batchCnt by ref. It then prints one
 * block per lab batch, with a "Classes Held" row followed by that batch's students. ReportHead and
 * AppendUtilityButtons from General.cs add the heading and the buttons.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>The attendance reports' helpers.</summary>
public partial class General
{
    /// <summary>
    /// The select ddlSubject of a class's subjects (value the subject id; subjecttype and shortform as attributes),
    /// onChange run when it changes; multiple makes it a list, withAll adds "-All-" (0).
    /// </summary>
    public string ShowSubjects(int courseId, int branchId, int semesterId, bool multiple, string onChange, bool withAll)
    {
        // The caller's script goes in as is inside a double-quoted attribute, so it must not hold
        // a double quote.
        StringBuilder sb = new StringBuilder("<select id='ddlSubject'" + (multiple ? " multiple='multiple'" : "") + " onchange=\"" + onChange + "\">");
        // The first option's value tells the client what was chosen: 0 means every subject, -1
        // means none yet.
        sb.Append(withAll ? "<option value='0'>-All-</option>" : "<option value='-1'>-Select-</option>");
        foreach (DataRow dr in new CAPAdminDAL().GetClassSubjects(courseId, branchId, semesterId).Rows)
        {
            // SubjectType and ShortForm sit inside single-quoted attributes, so they are
            // attribute-encoded; the visible name is HTML-encoded.
            sb.Append("<option value='" + dr["SubjectId"] + "' subjecttype='" + HttpUtility.HtmlAttributeEncode(dr["SubjectType"].ToString())
                + "' shortform='" + HttpUtility.HtmlAttributeEncode(dr["ShortForm"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</option>");
        }
        return sb.Append("</select>").ToString();
    }

    /// <summary>
    /// A subject's attendance in a class section between two dates (dd/MM/yyyy): the periods held and each student's
    /// attended and %, by lab batch (batchCnt of them); with showButtons the utility buttons follow.
    /// </summary>
    public string ShowClassSubjectAtendance(int courseId, int branchId, int semesterId, int sectionId, int subjectId, string fromDate, string toDate,
        bool allowPrint, bool allowExport, string course, string branch, string semester, string subject, bool showButtons, ref int batchCnt)
    {
        // Both dates go through DateConversion (d/M/yyyy to yyyy-MM-dd), which throws a
        // FormatException on any other shape; batchCnt is filled here and sets how many batch
        // blocks follow.
        DataSet ds = new CAPAdminDAL().ShowSubjectAttendance(courseId, branchId, semesterId, sectionId, DateConversion(fromDate), DateConversion(toDate), subjectId, ref batchCnt);
        StringBuilder sb = new StringBuilder("<div id='tblReport' style='background-color:White'>");
        sb.Append(ReportHead(HttpUtility.HtmlEncode(course + " / " + branch + " / " + semester + " " + subject) + " attendance from "
            + HttpUtility.HtmlEncode(fromDate) + " to " + HttpUtility.HtmlEncode(toDate)));
        sb.Append("<table width='100%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
        sb.Append("<tr class='reportHeading2' style='background-color:White'><td>Sl.No</td><td align='left'>Roll.No</td><td align='left'>Name</td><td>Attended</td><td>%</td></tr>");
        // A SubjectType of "T" or "O" counts as theory, and then every batch uses the single Held
        // of table 0; with no rows in table 0 the subject is treated as a lab.
        bool theory = ds.Tables[0].Rows.Count > 0 && "TO".Contains(ds.Tables[0].Rows[0]["SubjectType"].ToString());
        // The serial number is not reset per batch, so it runs on through all the batches.
        int slno = 1;
        // Batches are numbered from 1 to batchCnt; when batchCnt is 0 the table has only its
        // header.
        for (int batch = 1; batch <= batchCnt; batch++)
        {
            DataRow[] batchHeld = ds.Tables[3].Select("BatchId=" + batch);
            // A lab batch with no row in table 3 gets 0 held, and its students' % cells stay blank
            // rather than dividing by zero.
            double held = Convert.ToDouble(theory ? ds.Tables[0].Rows[0]["Held"] : batchHeld.Length > 0 ? batchHeld[0]["Held"] : 0);
            sb.Append("<tr style='background-color:White' class='reportHeading1'><td colspan='3'>Classes Held" + (batchCnt > 1 ? " (Batch-" + batch + ")" : "") + "</td><td>" + held + "</td><td></td></tr>");
            foreach (DataRow student in ds.Tables[1].Select("BatchId=" + batch))
            {
                // Only the first matching row of table 2 is used; a student with no row there
                // shows 0 attended.
                DataRow[] attended = ds.Tables[2].Select("StudentId=" + student["StudentId"]);
                double count = attended.Length > 0 ? Convert.ToDouble(attended[0]["Attended"]) : 0;
                // For example, 18 attended of 24 held gives 18 / 24 * 100 = "75.00".
                sb.Append("<tr style='background-color:White' class='reportData2'><td>" + (slno++) + "</td><td align='left'>" + HttpUtility.HtmlEncode(student["RollNo"].ToString())
                    + "</td><td align='left'>" + HttpUtility.HtmlEncode(student["StudentName"].ToString()) + "</td><td>" + count + "</td><td>"
                    + (held > 0 ? (count / held * 100).ToString("0.00") : "") + "</td></tr>");
            }
        }
        sb.Append("</table></div>");
        // The buttons are left out when the table is embedded in a larger output.
        if (showButtons)
            sb.Append(AppendUtilityButtons(allowPrint, "_onCancelClick()", allowExport));
        return sb.ToString();
    }
}
