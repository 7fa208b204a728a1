/*
 * Serves the internal marks page. Page_Load wires the course/branch/semester selector's change
 * handlers to client functions and sets the body's onload handler. Three Ajax methods do the work.
 * getExamNames returns an exam drop-down for a course and semester. ShowInternalMarks fetches
 * subjects, students, stored marks and permissions as a seven-table DataSet and renders a
 * marks-entry grid as HTML. SaveMarks takes pipe- and comma-delimited values posted back from that
 * grid, rebuilds them into a DataTable and hands it to the data layer. The client is expected to
 * call them in that order: pick the exam, show the grid, then save it.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Ajax;
using NsCAPDAL;

/// <summary>
/// Summary description for Academics_internalmarks
/// </summary>
public class Academics_internalmarks : System.Web.UI.Page
{
    #region Page Events
    /// <summary>
    /// Assigned when the page's control tree is built; Page_Load sets its client handler strings on
    /// the first request.
    /// </summary>
    protected ASP.coursebranchsemester_ascx CourseBranchSemester1;
    /// <summary>
    /// Target for the error message if configuring the selector throws.
    /// </summary>
    protected Label lblError;
    /// <summary>
    /// Recreated inside each method that uses it, so no method relies on another having run first.
    /// </summary>
    private NsCAPDAL.CAPAdminDAL objDal;
    /// <summary>
    /// Registration runs on every load, postback or not, so the Ajax methods stay callable from the
    /// page's script.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_internalmarks));
        // Setup runs only on the first GET.
        if (!IsPostBack)
        {
            // MasterBody is looked up on the master page; if the master has no such control, the
            // onload handler is just skipped.
            HtmlGenericControl objBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            //Add onload event for the body tag
            if (objBody != null)
            {
                objBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            // This instance is not used later in Page_Load; the Ajax methods build their own.
            objDal = new NsCAPDAL.CAPAdminDAL();
            try
            {
                //Binding scripts 
                CourseBranchSemester1.CourseMethods = "_onDropDownChange();_fillExamTypes()";
                CourseBranchSemester1.BranchMethods = "_onDropDownChange()";
                CourseBranchSemester1.SemesterMethods = "_onDropDownChange();_fillExamTypes()";
                CourseBranchSemester1.SectionMethods = "_onDropDownChange()";
            }
            catch (Exception ex)
            {
                //Displaying error if page error occurs
                lblError.Text = "Error : " + ex.Message;
            }
        }
    } 
    #endregion

    #region Ajax Methods

    /// <summary>
    ///  THIS METHOD IS USED TO MASHUP INTERNAL MARKS WITH STUDENTDETAILS TABLE AND BIND TO DATAGRID
    /// </summary>
    /// <param name="CourseId"></param>
    /// <param name="BranchId"></param>
    /// <param name="SemesterId"></param>
    /// <param name="Section"></param>
    /// <param name="ExamId"></param>
    /// <param name="AllowNew"></param>
    /// <returns>String</returns>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string ShowInternalMarks(int CourseId, int BranchId, int SemesterId, int Section, int ExamId, bool AllowNew)
    {
        // Always returns an HTML fragment: the grid, or a one-line message for no students, a
        // locked batch or a data error.
        StringBuilder strMarks = new StringBuilder();
        int Userid = 0;
        // A missing session value converts to 0 and is passed on to the data layer as the user id.
        Userid = Convert.ToInt32(Session["UserId"]);
        objDal = new NsCAPDAL.CAPAdminDAL();
        string strMsg = "";
        // strMsg is filled by the data layer and later embedded, hidden, under the grid.
        DataSet Ds = objDal.GetInternalMarks(CourseId, BranchId, SemesterId, Section, ExamId, ref strMsg, Userid);
        // All seven tables must be present. Fewer tables, or a null DataSet, fall through to the
        // generic error message.
        if (Ds != null && Ds.Tables.Count >= 7)
        {
            // Any row in the fifth table locks the batch and shows the best-of-average message
            // instead of the grid.
            if (Ds.Tables[4].Rows.Count == 0)
            {
                // Table roles by index: 0 subjects, 1 students, 2 stored marks keyed by RollNo
                // with one column per subject code, 3 maximum marks, 5 subjects this user may
                // enter, 6 description codes. Index 4 was only used for the lock check above.
                DataTable dtSubjects = Ds.Tables[0];
                DataTable dtStudents = Ds.Tables[1];
                DataTable dtMarks = Ds.Tables[2];
                DataTable dtOtherDetails = Ds.Tables[3];
                DataTable dtAllowedSubjects = Ds.Tables[5];
                DataTable dtDescriptionCodes = Ds.Tables[6];
                if (dtStudents.Rows.Count > 0)
                {
                    // Both stay 0 when no maximum-marks row exists; the values come from the first
                    // row only.
                    byte theory = 0;
                    byte lab = 0;
                    if (dtOtherDetails.Rows.Count > 0)
                    {
                        theory = Convert.ToByte(dtOtherDetails.Rows[0]["TheoryMarks"]);
                        lab = Convert.ToByte(dtOtherDetails.Rows[0]["LabMarks"]);
                    }
                    // Theory columns take subject types T and Z, and practical columns take L and
                    // P. Any other type gets no column at all.
                    DataRow[] drTChecks = dtSubjects.Select("SubjectType='T' Or SubjectType='Z'");
                    // One flag per theory column, set below, telling whether this user may enter
                    // marks in it.
                    Boolean[] blTChecks = new Boolean[drTChecks.Length];
                    DataRow[] drLChecks = dtSubjects.Select("SubjectType='L' Or SubjectType='P'");
                    Boolean[] blLChecks = new Boolean[drLChecks.Length];
                    // Two header rows. The first spans two columns for the lab checkbox, then as
                    // many columns as there are theory or practical subjects. Example: 4 theory
                    // and 2 lab subjects give colspans 4 and 2.
                    strMarks.Append("<div class='profileSubHead' style='text-align:left'>Enter 'A' for absentees</div><table width='100%' cellspacing='0' border='1' cellpadding='1' id='tblMarks'>");
                    strMarks.Append("<tr><td colspan='2' style='border-top-color:#7C9FD7;border-top-width:1px;border-top-style:solid;'><input type='checkbox' id='chkLab' style='border-width:0' onclick='_onClickCheckBox(this)'>Including lab</td>");
                    strMarks.Append("<td colspan='" + drTChecks.Length + "' style='border-left-color:#7C9FD7;border-top-color:#7C9FD7;border-right-color:#7C9FD7;border-left-width:1px;border-top-width:1px;border-right-width:1px;border-left-style:solid;border-top-style:solid;border-right-style:solid'><b>Theory</b><br/>Max.Marks : <span id='spnTheory'>" + theory + "</span></td>");
                    strMarks.Append("<td colspan='" + drLChecks.Length + "' style='border-top-color:#7C9FD7;border-right-color:#7C9FD77;border-right-width:1px;border-top-width:1px;border-top-style:solid;border-right-style:solid'><b>Practical</b><br/>Max.Marks : <span id='spnLab'>" + lab + "</span></td></tr>");
                    strMarks.Append("<tr class='gvHeaderStyle'><td style='width:10%' align='left'>Roll.No</td><td style='width:20%' align='left'>Student Name</td>");
                    // Shared counter that keeps each column's flag aligned with its position in
                    // drTChecks.
                    int i = 0;
                    bool blFlag = true;
                    // Each theory header cell carries a hidden T marker after the short form.
                    foreach (DataRow dr in drTChecks)
                    {
                        blFlag = true;
                        strMarks.Append("<td style='width:5%'><span>" + HttpUtility.HtmlEncode(dr["ShortForm"].ToString()) + "</span><span style='display:none'>T</span></td>");
                        // A subject is editable only if its SubjectId appears in the
                        // allowed-subjects table; no match clears the flag.
                        DataRow[] drSubjectTypes = dtAllowedSubjects.Select("SubjectId=" + dr["SubjectId"]);
                        if (drSubjectTypes.Length == 0)
                        {
                            blFlag = false;
                        }
                        blTChecks[i] = blFlag;
                        i++;
                    }
                    i = 0;
                    // Same as the theory loop, with a hidden L marker, filling blLChecks for the
                    // practical columns.
                    foreach (DataRow dr in drLChecks)
                    {
                        blFlag = true;
                        strMarks.Append("<td style='width:5%'><span>" + HttpUtility.HtmlEncode(dr["ShortForm"].ToString()) + "</span><span style='display:none'>L</span></td>");
                        DataRow[] drSubjectTypes = dtAllowedSubjects.Select("SubjectId=" + dr["SubjectId"]);
                        if (drSubjectTypes.Length == 0)
                        {
                            blFlag = false;
                        }
                        blLChecks[i] = blFlag;
                        i++;
                    }
                    strMarks.Append("</tr>");
                    // From here on blFlag means stored marks exist for this selection; it is no
                    // longer a per-subject flag.
                    blFlag = dtMarks.Rows.Count > 0 ? true : false;
                    string strMarksValues = "";
                    // Becomes true if at least one visible, allowed input is written anywhere in
                    // the grid; otherwise Save is disabled below.
                    Boolean AnitiThectExists = false;
                    // Ends as N if no stored lab mark was found. Otherwise it reflects the last
                    // stored lab mark in grid order: B if that column is allowed for this user, Y
                    // if not.
                    char saveLock = 'N';
                    foreach (DataRow drStudent in dtStudents.Rows)
                    {
                        strMarksValues = "";
                        // The student's elective decides which Z-type theory subjects apply to
                        // them.
                        int StudentElective = Convert.ToInt16(drStudent["ElectiveId"]);
                        strMarks.Append("<tr><td align='left'>" + HttpUtility.HtmlEncode(drStudent["RollNo"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(drStudent["StudentName"].ToString()) + "</td>");
                        i = 0;
                        foreach (DataRow drTSubject in drTChecks)
                        {
                            int SubjectElective = 0;
                            if (drTSubject["ElectiveId"] != System.DBNull.Value)
                            {
                                SubjectElective = Convert.ToInt16(drTSubject["ElectiveId"]);
                            }
                            // T subjects apply to every student. A Z subject applies only when its
                            // ElectiveId equals the student's; a null ElectiveId counts as 0.
                            // Example: a student with elective 3 gets an input for a Z subject
                            // with elective 3, but only a hidden input for one with elective 5.
                            if (StudentElective == SubjectElective || drTSubject["SubjectType"].ToString() == "T")
                            {
                                if (blFlag)
                                {
                                    string strSubjectCode = drTSubject["SubjectCode"].ToString();
                                    // Finds this student's stored marks row; only the first match
                                    // is read.
                                    DataRow[] drMarks = dtMarks.Select("RollNo='" + drStudent["RollNo"].ToString() + "'");
                                    strMarksValues = "";
                                    if (drMarks.Length > 0)
                                    {
                                        if (drMarks[0][strSubjectCode] != System.DBNull.Value)
                                        {
                                            strMarksValues = drMarks[0][strSubjectCode].ToString();
                                        }
                                        // A stored 250 is shown as A, the code for an absentee.
                                        if (strMarksValues == "250")
                                            strMarksValues = "A";
                                        // Not-allowed columns still get an input, but hidden, so
                                        // every row keeps the same number of cells for the client
                                        // script.
                                        strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' value='" + strMarksValues + "' style='width:75% " + (blTChecks[i] ? "'" : ";display:none'") + "/></td>");
                                        if (blTChecks[i])
                                            AnitiThectExists = true;
                                    }
                                    else
                                    {
                                        strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%" + (blTChecks[i] ? "'" : ";display:none'") + "/></td>");
                                        if (blTChecks[i])
                                            AnitiThectExists = true;
                                    }
                                }
                                else
                                {
                                    strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%" + (blTChecks[i] ? "'" : ";display:none;'") + "/></td>");
                                    if (blTChecks[i])
                                        AnitiThectExists = true;
                                }
                            }
                            else
                            {
                                // Inapplicable electives also get a hidden input to keep column
                                // positions aligned.
                                strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%;display:none'/></td>");
                            }
                            i++;
                        }
                        i = 0;
                        foreach (DataRow drLSubject in drLChecks)
                        {
                            // Lab inputs are disabled unless a stored value exists, so only lab
                            // marks already on record can be edited here.
                            if (blFlag)
                            {
                                string strSubjectCode = drLSubject["SubjectCode"].ToString();
                                DataRow[] drMarks = dtMarks.Select("RollNo='" + drStudent["RollNo"].ToString() + "'");
                                strMarksValues = "";
                                if (drMarks.Length > 0)
                                {
                                    if (drMarks[0][strSubjectCode] != System.DBNull.Value)
                                    {
                                        strMarksValues = drMarks[0][strSubjectCode].ToString();
                                        if (strMarksValues == "250")
                                            strMarksValues = "A";
                                        strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' value='" + strMarksValues + "' style='width:75% " + (blLChecks[i] ? "'" : ";display:none'") + " /></td>");
                                        if (blLChecks[i])
                                            AnitiThectExists = true;
                                        // Marks that a stored lab mark was seen; the check after
                                        // this branch raises it to B if the column is allowed.
                                        saveLock = 'Y';
                                    }
                                    else
                                    {
                                        strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%" + (blLChecks[i] ? "'" : ";display:none'") + " disabled='disabled' /></td>");
                                        if (blLChecks[i])
                                            AnitiThectExists = true;
                                    }
                                }
                                else
                                {
                                    strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%" + (blLChecks[i] ? "'" : ";display:none'") + " disabled='disabled'/></td>");
                                    if (blLChecks[i])
                                        AnitiThectExists = true;
                                }
                            }
                            else
                            {
                                strMarks.Append("<td>&nbsp;<input type='text' onfocus='_onTBFocus(event)' onblur='_onTBlur(event)' style='width:75%" + (blLChecks[i] ? "'" : ";display:none'") + "  disabled='disabled'/></td>");
                                if (blLChecks[i])
                                    AnitiThectExists = true;
                            }
                            // Example: a stored mark in an allowed lab column moves saveLock from
                            // Y to B. A later stored mark in a non-allowed column sets it back to
                            // Y, and it stays Y.
                            if (saveLock == 'Y' && blLChecks[i])
                            {
                                saveLock = 'B';
                            }
                            i++;
                        }
                        strMarks.Append("</tr>");
                    }
                    // With no allowed, visible input anywhere, the caller's AllowNew is overridden
                    // so Save is disabled.
                    if (!AnitiThectExists)
                        AllowNew = false;
                    // saveLock travels to the client in the hidden span's title, alongside the
                    // data layer's message.
                    strMarks.Append("<tr><td colspan='2'><span id='spnTable' style='display:none' title='" + saveLock + "'>" + strMsg + "</span></td>");
                    // Save spans the theory columns and is disabled when AllowNew is false. Cancel
                    // reloads the grid through _onDropDownChange().
                    strMarks.Append("<td colspan='" + drTChecks.Length + "'><input type='button' class='buttonStyle' value='Save' onclick='_onSaveClick()' " + (AllowNew ? "" : "disabled='disabled'") + ">&nbsp;");
                    strMarks.Append("<input type='button' class='buttonStyle' value='Cancel' onclick='_onDropDownChange()'></td></tr>");
                    strMarks.Append("</table>");
                }
                else
                {
                    // The batch is not locked but has no students.
                    strMarks.Append("<span class='style24'>No students...</span>");
                }
            }
            else
            {
                // Reached when the lock table has rows; no inputs are rendered.
                strMarks.Append("<span class='style24'>Best of average calculated to this batch, you can't insert/update internal marks</span>");
            }
        }
        else
        {
            strMarks.Append("<span class='style24'>Sorry, error while getting data</span>");
        }
        return strMarks.ToString();
    }

    /// <summary>
    /// THIS METHOD IS USED TO SAVE ENTERED INTERNAL MARKS TO DB
    /// </summary>
    /// <param name="TableName"></param>
    /// <param name="ExamId"></param>
    /// <param name="ColumnNames"></param>
    /// <param name="RollNos"></param>
    /// <param name="Marks"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string SaveMarks(string TableName, int ExamId, string ColumnNames, string RollNos, string Marks)
    {
        // Rebuilds the grid as a table: RollNo, ExamId, then one column per subject code,
        // uppercased.
        DataTable dtMarks = new DataTable();
        dtMarks.Columns.Add("RollNo");
        dtMarks.Columns.Add("ExamId");
        string[] Columns = ColumnNames.Split('|');
        int i;
        // Each list ends with a trailing separator, so the last empty element is skipped. Example:
        // SUB1|SUB2| adds two subject columns.
        for (i = 0; i < Columns.Length - 1; i++)
        {
            dtMarks.Columns.Add(Columns[i].ToUpper());
        }
        string[] Rolls = RollNos.Split('|');
        string[] strValues = Marks.Split('|');
        // Rows follow the same rule: R1|R2| yields two rows, and strValues[i] holds the
        // comma-separated marks for roll i.
        for (i = 0; i < Rolls.Length - 1; i++)
        {
            DataRow drMarks = dtMarks.NewRow();
            drMarks["RollNo"] = Rolls[i];
            drMarks["ExamId"] = ExamId;
            string[] Values = strValues[i].Split(',');
            // Each row's values also end with a trailing comma. Example: 45,-1, sets the first
            // subject to 45 and clears the second. Column lookup by name ignores case, so the
            // original names still match the uppercased columns.
            for (int j = 0; j < Values.Length - 1; j++)
            {
                // -1 marks a blank cell and is stored as null; any other text, such as A, is
                // stored as given.
                if (Values[j] != "-1")
                {
                    drMarks[Columns[j]] = Values[j];
                }
                else
                {
                    drMarks[Columns[j]] = null;
                }
            }
            dtMarks.Rows.Add(drMarks);
        }
        objDal = new NsCAPDAL.CAPAdminDAL();
        // The data layer's message is returned to the client unchanged.
        string strMsg = objDal.SaveInternalMarks(TableName, ExamId, dtMarks);
        return strMsg;
    }
    /// <summary>
    /// THIS METHOD IS USED TO SHOW EXAMNAMES DROP DOWN BASED ON COURSEID & SEMESTERID
    /// </summary>
    /// <param name="CourseId"></param>
    /// <param name="SemesterId"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string getExamNames(int CourseId, int SemesterId)
    {
        string result = "";
        try
        {
            objDal = new NsCAPDAL.CAPAdminDAL();
            DataSet ds = new DataSet();
            // An exception here, or a DataSet with no tables, is caught below and returned as an
            // error string.
            ds = objDal.GetInternalExams(CourseId, SemesterId);
            if (ds != null && ds.Tables[0] != null)
            {
                // Option 0 is the Select prompt; each exam follows with ExamId as its value and
                // the encoded name as its text.
                result = "<select id='ddlExam'><option value='0'>Select</option>";
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    result = result + "<option value=" + ds.Tables[0].Rows[i]["ExamId"].ToString() + ">" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["ExamName"].ToString()) + "</option>";
                }
                result += "</select>";
            }
            else
            {
                // Returned when the data layer gives back no DataSet.
                result = "No Dataset Found";
            }
            return result;
        }
        catch (Exception ex)
        {
            // Any failure is reported to the client as text rather than thrown.
            return "Error encountered:" + ex.Message;
        }
    }
    #endregion
}
