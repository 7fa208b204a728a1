/*
 * Backs an internal-marks page. On first load it hands client-script strings to the
 * CourseBranchSemester1 selectors. Three Ajax methods then build the exam dropdown, render the
 * marks-entry grid and save marks; the last two delegate to General.
 */
using System;
using System.Data;
using System.Text;
using Ajax;
public partial class Academics_subjectimmarks : System.Web.UI.Page
{
    /// <summary>
    /// Created when the page object is constructed, then replaced again in FillExams.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Academics_subjectimmarks));
        if (!IsPostBack)
        {
            // These strings are handed to the user control as script: course and semester both
            // call fillExams(), while branch empties divMarks and calls ResizeIFrame.
            CourseBranchSemester1.CourseMethods = "fillExams()";
            CourseBranchSemester1.SemesterMethods = "fillExams()";
            CourseBranchSemester1.BranchMethods = "$('#divMarks').html('');ResizeIFrame()";
        }
    }

    [AjaxMethod]
    public string FillExams(int courseId, int semesterId)
    {
        StringBuilder sbExams = new StringBuilder();

        objAdmin = new NsCAPDAL.CAPAdminDAL();
        // Only the first table of the result is used; the option with value 0 acts as the
        // placeholder.
        DataTable dtExams = objAdmin.GetInternalExams(courseId, semesterId).Tables[0];
        if (dtExams != null && dtExams.Rows.Count > 0)
        {
            sbExams.Append("<select id='ddlExam'><option value='0'>-Select Exam-</option>");
            foreach (DataRow dr in dtExams.Rows)
            {
                sbExams.Append("<option value='" + dr["ExamId"].ToString() + "'>" + System.Web.HttpUtility.HtmlEncode(dr["ExamName"].ToString()) + "</option>");
            }
            sbExams.Append("</select><input type='button' id='btnSubmit' value='Submit' class='buttonStyle' onclick='onSubmitClick()'/>");
        }
        else
        {
            sbExams.Append("<span class='style24'>No internal exam types, please create and set exam types</span>");
        }

        return sbExams.ToString();
    }

    [AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string ShowInternalMarks(int courseId, int branchId, int semesterId, int sectionId, int examId, bool allownew
            , bool allowedit, bool allowdelete)
    {
        // Access depends on LevelId being set; UserId is optional and defaults to 0 when absent.
        if (Session["LevelId"] != null)
        {
            int userId = 0;
            if (System.Web.HttpContext.Current.Session["UserId"] != null)
            {
                userId = System.Convert.ToInt32(System.Web.HttpContext.Current.Session["UserId"]);
            }
            General objGen = new General();
            return objGen.ShowStudentsToInternalMarksEntry(courseId, branchId, semesterId, sectionId, examId, userId, allownew, allowedit, allowdelete);
        }
        else
        {
            return "SE";
        }
    }

    [AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveMarks(string tableName, int examId, int[] arrSubjectId, string[] arrRollNo, string[] arrMarks)
    {
        if (Session["LevelId"] != null)
        {
            General objGen = new General();
            // The table name and the parallel arrays are passed to General exactly as received,
            // and its reply is returned.
            return objGen.SaveSemesterInternalMarks(tableName, examId, arrSubjectId, arrRollNo, arrMarks);
        }
        else
        {
            return "SE";
        }
    }

}
