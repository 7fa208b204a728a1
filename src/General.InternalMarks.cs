using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;

public partial class General
{
    /// <summary>
    /// The marks-entry grid tblMarks of the subject the user teaches to the class (subjectimmarks): a title row that names
    /// the subject, a header row, a row per student (the roll number in its first cell's name) and the Save row.
    /// 250 is shown as "A" (absent).
    /// </summary>
    public string ShowStudentsToInternalMarksEntry(int courseId, int branchId, int semesterId, int sectionId, int examId, int userId, bool allownew, bool allowedit, bool allowdelete)
    {
        DataSet ds = new NsCAPDAL.CAPAdminDAL().GetSubjectInternalMarks(courseId, branchId, semesterId, sectionId, examId, userId);
        if (ds.Tables[0].Rows.Count == 0)
            return "<span class='style24'>No subject of yours in this class for this exam</span>";
        if (ds.Tables[1].Rows.Count == 0)
            return "<span class='style24'>No students...</span>";
        DataRow subject = ds.Tables[0].Rows[0];
        StringBuilder grid = new StringBuilder("<table id='tblMarks' name='tblinternalmarks' class='popupTable' cellpadding='2' cellspacing='0'>");
        grid.Append("<tr><td colspan='4' name='" + subject["subjectid"] + "'><b>" + HttpUtility.HtmlEncode(subject["subjectname"].ToString())
            + "</b>, Max.Marks : <span id='spnMaxMarks'>" + subject["maxmarks"] + "</span>. Enter 'A' for absentees</td></tr>");
        grid.Append("<tr class='gvHeaderStyle'><td>Sl.No</td><td>Roll.No</td><td>Student Name</td><td>Marks</td></tr>");
        int slno = 1;
        foreach (DataRow dr in ds.Tables[1].Rows)
        {
            string marks = dr["marks"].ToString() == "250" ? "A" : dr["marks"].ToString();
            grid.Append("<tr><td name='" + HttpUtility.HtmlAttributeEncode(dr["rollno"].ToString()) + "'>" + slno++ + "</td><td>" + HttpUtility.HtmlEncode(dr["rollno"].ToString())
                + "</td><td>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td><td><input type='text' style='width:60px' value='" + marks + "'/></td></tr>");
        }
        grid.Append("<tr><td colspan='4' align='center'><input type='hidden' id='studchkbox' value='" + ds.Tables[1].Rows.Count + "'/>");
        grid.Append("<input type='button' class='buttonStyle' value='Save' onclick='onSaveClick()'" + (allownew || allowedit ? "" : " disabled='disabled'") + "/></td></tr></table>");
        return grid.ToString();
    }

    /// <summary>Saves the marks of the first subject by roll number: "A" is kept as 250, an empty mark is removed.</summary>
    public string SaveSemesterInternalMarks(string tableName, int examId, int[] arrSubjectId, string[] arrRollNo, string[] arrMarks)
    {
        string[] marks = arrMarks.Select(m => m == null || m.Trim() == "" ? null : m.Trim().ToUpper() == "A" ? "250" : m.Trim()).ToArray();
        string msg = new NsCAPDAL.CAPAdminDAL().SaveSubjectInternalMarks(examId, arrSubjectId[0], arrRollNo, marks);
        return msg == "" ? "Marks saved" : msg;
    }
}
