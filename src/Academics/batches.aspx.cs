/*
 * Serves a page where a class's students are split into numbered lab batches: the browser calls
 * the Ajax methods below and inserts the HTML or status text they return. The course, branch,
 * semester and section selector's change handlers are set to the client _FillBatches() routine.
 * FillLabBatches builds the batch dropdown, FillStudents renders the class list beside the chosen
 * batch's list with move buttons, and SaveBatchStudents stores the chosen student ids against a
 * batch. Each Ajax method assigns a new data access object to objDal before using it, so no call
 * depends on a value left by an earlier one.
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
using System.Text;

public partial class Academics_batches : System.Web.UI.Page
{
    #region Fields
    NsCAPDAL.CAPAdminDAL objDal;
    #endregion

    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration sits before the postback check, so it runs on every request.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_batches));
        if (!IsPostBack)
        {
            // The master page must hold a control with id MasterBody; if it does not, the cast
            // yields null and the Attributes call throws.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "_OnBodyLoad()");
            // A change to any of the four selections reruns the same client routine,
            // _FillBatches().
            CourseBranchSemester1.CourseMethods = "_FillBatches()";
            CourseBranchSemester1.BranchMethods = "_FillBatches()";
            CourseBranchSemester1.SemesterMethods = "_FillBatches()";
            CourseBranchSemester1.SectionMethods = "_FillBatches()";
        }
    }
    #endregion

    #region Methods

    [Ajax.AjaxMethod]
    public string FillLabBatches(int CourseId, int SemesterId, int BranchId, int SectionId)
    {
        StringBuilder htmltxt = new StringBuilder();
        objDal = new NsCAPDAL.CAPAdminDAL();
        DataTable dtbatches = objDal.GetLabBatches(CourseId, BranchId, SemesterId, SectionId);
        // Defaults to one batch when no row comes back. For example, a stored NoOfBatches of 3
        // gives -Select- (0), Batch1, Batch2 and Batch3.
        int noOfBatches = 1;
        if (dtbatches.Rows.Count > 0)
        {
            // Only the first row's count is read, and any later rows are ignored.
            noOfBatches = Convert.ToInt16(dtbatches.Rows[0]["NoOfBatches"]);
        }
        
        htmltxt.Append("<select id='ddlBatch'>");
        htmltxt.Append("<option value='0' >-Select-</option>");
        for (int i = 1; i <= noOfBatches; i++)
        {
            htmltxt.Append("<option value='" + i + "'>Batch" + i + "</option>");
        }
        htmltxt.Append("</select>");
       
        return htmltxt.ToString();
    }

    /// <summary>
    /// noOfBatches comes from the caller and only sizes the Move To dropdown. The method returns an
    /// empty string unless the data set has exactly two tables: the batch's students first, then
    /// the class students that fill the left list.
    /// </summary>
    [Ajax.AjaxMethod]
    public string FillStudents(int CourseId, int BranchId, int SemesterId,int BatchId,int SectionId,int noOfBatches)
    {
        StringBuilder htmltxt = new StringBuilder();
        objDal = new NsCAPDAL.CAPAdminDAL();
        // Convert.ToByte throws OverflowException for course, branch, semester or batch ids
        // outside 0 to 255, while SectionId passes through as an int.
        DataSet ds = objDal.GetBatchList(Convert.ToByte(CourseId), Convert.ToByte(BranchId), Convert.ToByte(SemesterId), Convert.ToByte(BatchId),SectionId);
        if (ds != null && ds.Tables.Count == 2)
        {
            DataTable dtbatchstudents = ds.Tables[0];
            DataTable dtclassstudents = ds.Tables[1];
            // attr is used twice. Here it disables >> when the left list is empty, and it is later
            // recomputed to disable << when the batch list is empty.
            string attr = dtclassstudents.Rows.Count > 0 ? "" : "disabled='disabled'";
            htmltxt.Append("<table width='100%' class='popupTable' cellpadding='2' cellspacing='0' id='tblstudents'>");
            htmltxt.Append("<tr class='gvHeaderStyle'>");
            htmltxt.Append("<td style='width:45%'>&nbsp;</td>");
            htmltxt.Append("<td style='width:10%' valign='center'></td>");
            htmltxt.Append("<td style='width:45%' align='left'>Move To:&nbsp;");
            htmltxt.Append("<select id='ddlRBatch'>");
            htmltxt.Append("<option value='-1'>Select Batch</option>");
            for (int i = 1; i <= noOfBatches; i++)
            {
                htmltxt.Append("<option value='"+i+"'>Batch "+i+"</option>");
            }
            htmltxt.Append("</select>");
            htmltxt.Append("</td>");
            htmltxt.Append("</tr>");
            htmltxt.Append("<tr>");
            htmltxt.Append("<td valign='top' align='left'>");
            htmltxt.Append("<select id='ddlClassStudents' multiple='multiple' size='15' style='width:350px'>");
            foreach (DataRow dr in dtclassstudents.Rows)
            {
                // Each option shows "RollNo - StudentName" HTML-encoded and carries StudentId as
                // its value, so the client can send ids back.
                htmltxt.Append("<option value='" + dr["StudentId"] + "'>" + HttpUtility.HtmlEncode(dr["RollNo"] + " - " + dr["StudentName"]) + "</option>");
            }
            htmltxt.Append("</select>");
            htmltxt.Append("</td>");
            htmltxt.Append("<td valign='center'>");
            htmltxt.Append("<input type='button' value='>>' id='btnForward' class='buttonStyle' " + attr + " onclick='_OnForwardClick()'><br/><br/>");
            attr = dtbatchstudents.Rows.Count > 0 ? "" : "disabled='disabled'";
            htmltxt.Append("<input type='button' value='<<' id='btnBackward' class='buttonStyle' " + attr + " onclick='_OnBackwardClick()'>");
            htmltxt.Append("</td>");
            htmltxt.Append("<td align='left'>");
            htmltxt.Append("<select id='ddlBatchStudents' multiple='multiple' size='15' style='width:350px'>");
            foreach (DataRow dr in dtbatchstudents.Rows)
            {
                htmltxt.Append("<option value='" + dr["StudentId"] + "'>" + HttpUtility.HtmlEncode(dr["RollNo"] + " - " + dr["StudentName"]) + "</option>");
            }
            htmltxt.Append("</select>");
            htmltxt.Append("</td>");
            htmltxt.Append("</tr>");
            htmltxt.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
            htmltxt.Append("<tr>");
            htmltxt.Append("<td colspan='3' align='center'>");
            // attr still reflects the batch list at this point, so an empty batch shows Save and a
            // batch with students shows Update.
            htmltxt.Append("<input type='button' id='btnSave'  class='buttonStyle' value='" + (attr != "" ? "Save":"Update") + "' onclick='_OnSaveClick()'/>&nbsp;");
            htmltxt.Append("</td>");
            htmltxt.Append("</tr>");
            htmltxt.Append("</table>");
        }
        return htmltxt.ToString();
    }

    /// <summary>
    /// StudentIds is a '~'-separated list that ends with '~', because the loop skips the final
    /// piece. For example, "12~15~" splits into "12", "15" and "", which gives two rows and the
    /// string "12,15,". The DAL's result string is returned to the client unchanged.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SaveBatchStudents(int BatchId, string StudentIds)
    {
        DataTable dtStudentBatches = new DataTable();
        dtStudentBatches.Columns.Add("StudentId", Type.GetType("System.Int32"));
        // BatchId is stored in a Byte column, so values above 255 make the row assignment throw.
        dtStudentBatches.Columns.Add("BatchId", Type.GetType("System.Byte"));
        string[] eachstudent = StudentIds.Split('~');
        StringBuilder studentIds = new StringBuilder();
        for (int i = 0; i < eachstudent.Length - 1; i++)
        {
            DataRow dr = dtStudentBatches.NewRow();
            // The trimmed text is converted to the Int32 column type on assignment, so non-numeric
            // text throws.
            dr["StudentId"] = eachstudent[i].Trim();
            dr["BatchId"] = BatchId;
            dtStudentBatches.Rows.Add(dr);
            studentIds.Append(eachstudent[i].Trim() + ",");
        }
        objDal = new NsCAPDAL.CAPAdminDAL();
        return objDal.SaveBatchStudents(dtStudentBatches, studentIds.ToString());
    }

    #endregion
}
