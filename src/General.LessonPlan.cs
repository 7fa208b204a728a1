/*
 * Builds the editing form for one session's lesson plan, filled from the first row that
 * CAPEmpDAL.GetLessonPlan returns. When there is no row, the fields are blank, hdnFacultyId is 0
 * and the button reads Save. Input ids and database columns follow parallel naming patterns, so
 * the client script that reads the fields by id depends on the exact ids built here. The
 * attachment links pass the attachment kind and a subject_session key to OpenPhotoWindow.
 */
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

public partial class General
{
    /// <summary>
    /// The form of a session's lesson plan (lpnew), filled with the plan saved for it. The fields come in
    /// the order of lpnew's SaveLessonPlan parameters; hdnFacultyId holds the plan's owner (0 = none yet).
    /// </summary>
    public string ShowLessonPlan(int subjectId, int sessionId, int sectionId)
    {
        DataTable dt = new CAPEmpDAL().GetLessonPlan(subjectId, sessionId, sectionId);
        DataRow row = dt.Rows.Count > 0 ? dt.Rows[0] : null;
        // Each value is HTML-encoded so it can sit inside a value attribute or a textarea; a
        // column missing from the row throws an ArgumentException.
        System.Func<string, string> val = column => row == null ? "" : HttpUtility.HtmlEncode(row[column].ToString());
        System.Func<string, string, string> input = (id, column) => "<input type='text' id='" + id + "' size='60' value='" + val(column) + "' />";
        // For example, subject 12 and session 3 give the key "12_3" for the attachment links.
        string ext = subjectId + "_" + sessionId;

        StringBuilder html = new StringBuilder("<input type='hidden' id='hdnFacultyId' value='" + (row == null ? "0" : row["facultyid"].ToString()) + "' />");
        html.Append("<table width='100%' cellpadding='3' cellspacing='0' class='popupTable'>");
        html.Append("<tr><td>Chapter</td><td>" + input("txtChapter", "chapter") + "</td></tr>");
        html.Append("<tr><td>Part</td><td>" + input("txtPart", "part") + "</td></tr>");
        html.Append("<tr><td>Introduction, need and benefits of this session</td><td><textarea id='txtIntro' cols='60' rows='4'>" + val("introduction") + "</textarea></td></tr>");
        foreach (char c in "ABCDEF")
        {
            // Ids txtKC_A to txtKC_F read the columns kA to kF.
            html.Append("<tr><td>Key concept " + c + "</td><td>" + input("txtKC_" + c, "k" + c) + "</td></tr>");
        }
        foreach (string lead in new string[] { "BL", "JL", "IL" })
        {
            for (int n = 1; n <= 2; n++)
            {
                html.Append("<tr><td>" + (lead == "BL" ? "Book" : lead == "JL" ? "Journal" : "Internet") + " lead " + n + "</td><td>");
                for (int s = 1; s <= 3; s++)
                {
                    // For lead JL, n 2 and s 3, the id is txtJL2_Sec3 and the column is JL2_sec3.
                    html.Append("<input type='text' id='txt" + lead + n + "_Sec" + s + "' size='18' value='" + val(lead + n + "_sec" + s) + "' /> ");
                }
                // The pages column has no underscore (JL2pages), unlike its id txtJL2_Pages.
                html.Append("Pages <input type='text' id='txt" + lead + n + "_Pages' size='8' value='" + val(lead + n + "pages") + "' /></td></tr>");
            }
        }
        html.Append("<tr><td>Home work / unit assignments</td><td><textarea id='txtHomeWork' cols='60' rows='3'>" + val("homework") + "</textarea></td></tr>");
        foreach (char c in "ABCDEFGHI")
        {
            // The label shows the lowercase letter, while the id and column use the uppercase one:
            // "quiz a" is txtCRQ_A and column crqA.
            html.Append("<tr><td>Class room quiz " + char.ToLower(c) + "</td><td>" + input("txtCRQ_" + c, "crq" + c) + "</td></tr>");
        }
        foreach (string[] attach in new string[][] { new[] { "HO", "ho", "Handouts" }, new[] { "VA", "va", "Visual aid" }, new[] { "PPT", "pp", "Power point presentation" } })
        {
            // Each triple holds the attachment kind used in the link and div ids, the column whose
            // saved text fills the div, and the label.
            html.Append("<tr><td>" + attach[2] + " <a href='#' class='spanLink' onclick=\"OpenPhotoWindow('" + attach[0] + "','" + ext + "');return false;\">Attach..</a></td><td><div id='div"
                + attach[0] + "'>" + val(attach[1]) + "</div></td></tr>");
        }
        // The button reads Update when a plan already exists.
        html.Append("<tr><td colspan='2' align='center'><input type='button' id='btnSave' class='buttonStyle' value='" + (row == null ? "Save" : "Update") + "' onclick='OnSaveData()' /></td></tr></table>");
        return html.ToString();
    }
}
