/*
 * Serves the faculty assignment page. Page_Load fills the sessional list and registers the class,
 * so the page script can call its Ajax methods. The script gets a subject's assignments, a hidden
 * entry form and a student checklist as HTML from FillAssignments, then edits them with
 * ShowAssignmentDetails, SaveSubjectAssignment and DeleteAssignment, and grades submissions with
 * ShowAssignedStudents and SaveAssignmentMarks. The ids written here, such as txtdescription,
 * tblstudents and tblassignedstudents, are the ones the client functions query, so both sides must
 * change together.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

public class Academics_Assignments : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    ///ddlsessionals 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddlsessionals;

    /// <summary>
    /// Casts Context.Profile to DefaultProfile to give typed access.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Shared by the Ajax methods. Each of them assigns a new CAPAdminDAL before using it, so no
    /// state carries over between calls.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, postback or not, so the page script can call the Ajax
        // proxy.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_Assignments));         
        if (!IsPostBack)
        {
            NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
            ddlsessionals.DataTextField = "internaltype";
            ddlsessionals.DataValueField = "internalid";
            ddlsessionals.DataSource = objAdmin.GetInternalTypes();
            ddlsessionals.DataBind();
            // Inserted after binding so that they stay on top. Index 0 (-1) is the placeholder
            // that loadSubjectAssignments rejects through selectedIndex > 0. Index 1 (0) is the
            // general sessional, so choosing -General- sends internalid 0 to FillAssignments.
            ddlsessionals.Items.Insert(0, new ListItem("-Select-", "-1"));
            ddlsessionals.Items.Insert(1, new ListItem("-General-", "0"));
            // The page script reloads the assignment list each time the sessional changes.
            ddlsessionals.Attributes.Add("onchange", "loadSubjectAssignments()");
        }
    }
    
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillFacultySubjects()
    {
        // Read-only session access. The page puts the result into spnsubject, and it sends the
        // user to the start page when the result is "SE".
        return (General.LoadFacultySubjects());
    }
    
    [Ajax.AjaxMethod()]
    public string FillAssignments(int subjectid, int internalid, int sectionid, bool allownew, bool allowedit, bool allowdelete)
    {
        StringBuilder strData = new StringBuilder();
        objAdmin = new NsCAPDAL.CAPAdminDAL();
        DataSet ds = objAdmin.GetSubjectSessionalAssignments(subjectid, internalid, sectionid);
        // Both tables are needed: table 0 holds the assignments and table 1 the section's
        // students. A null or short DataSet yields the error text instead.
        if (ds != null && ds.Tables.Count >= 2)
        {
            DataTable dtAssignments = ds.Tables[0];
            DataTable dtStudents = ds.Tables[1];
            // When there are no students nothing is appended at all, so the method returns an
            // empty string and the list area stays blank.
            if (dtStudents.Rows.Count > 0)
            {
                if (allownew)
                {
                    // Id 0 tells onShowAssignmentClick to open an empty form for a new assignment.
                    strData.Append("<table width='95%' cellpadding='2' cellspacing='0'><tr><td align='center'><input type='button' value='Add New' class='newbuttonStyle' onclick='onShowAssignmentClick(0,null)'/></td></tr></table>");
                }
                if (dtAssignments.Rows.Count > 0)
                {
                    strData.Append("</br><table width='95%' cellpadding='2' cellspacing='0' class='popupTable' id='tblassignments'>");
                    strData.Append("<tr class='gvHeaderStyle'>");
                    strData.Append("<td align='center'>Sl.No</td>");
                    strData.Append("<td align='left'>Assignment</td>");
                    strData.Append("<td align='center'>Given On</td>");
                    strData.Append("<td align='center'>Due Date</td>");
                    strData.Append("<td align='center'>File</td>");
                    strData.Append("<td align='center'>Marks</td>");
                    strData.Append("<td align='center'></td>");
                    strData.Append("<td align='center'></td>");
                    strData.Append("</tr>");
                    int count = 1;
                    foreach(DataRow dr in dtAssignments.Rows) 
                    {
                        strData.Append("<tr>");
                        strData.Append("<td align='center'>" + count + "</td>");
                        strData.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["assignment"].ToString()) + "</td>");
                        strData.Append("<td align='center'>" + dr["givendate"].ToString() + "</td>");
                        strData.Append("<td align='center'>" + dr["duedate"].ToString() + "</td>");
                        strData.Append("<td align='center'>");
                        strData.Append("<a href='../assignments/"+HttpUtility.HtmlEncode(dr["attachments"].ToString())+"' target='_blank'><div class='downloadimage'></div></a>");
                        strData.Append("</td>");
                        strData.Append("<td align='center'>");
                        // The view icon appears only when the submission count is not "0". The 5
                        // passed along selects the graded view that ShowAssignedStudents builds.
                        if (dr["noofsubmitted"].ToString() != "0")
                        {
                            strData.Append("<div class='viewimage' onclick='onStudentsShowClick(" + dr["id"].ToString() + ",5)'></div>");
                        }
                        strData.Append("</td>");
                        strData.Append("<td align='center'>");
                        if (allowedit)
                        {
                            // Passes the submission count as the third argument of
                            // onShowAssignmentClick.
                            strData.Append("<div class='editimage' onclick='onShowAssignmentClick(" + dr["id"].ToString() + ",this," + dr["noofsubmitted"].ToString() + ")'></div>");
                        }
                        strData.Append("</td>");
                        strData.Append("<td align='center'>");
                        if (allowdelete)
                        {
                            strData.Append("<div class='deleteimage' onclick='onDeleteAssignmentClick(" + dr["id"].ToString() + ")'></div>");
                        }
                        strData.Append("</td>");
                        strData.Append("</tr>");
                        count++;
                    }
                    strData.Append("</table>");
                }
                
                // Hidden until onShowAssignmentClick shows it. It is written even when there are
                // no assignments, so a first one can still be added.
                strData.Append("<br/><div id='divnew' style='display:none'>");
                strData.Append("<table width='80%' cellpadding='2' cellspacing='0' class='gvStyle'>");
                strData.Append("<tr>");
                strData.Append("<td style='width:40%' valign='top' align='right'>Description:</td>");
                strData.Append("<td align='left'><textarea id='txtdescription' rows='3' cols='70'></textarea></td>");
                strData.Append("</tr>");
                strData.Append("<tr>");
                strData.Append("<td align='right'>Due Date:</td>");
                strData.Append("<td align='left'><input type='text' id='txtdate' class='datePicker'/></td>");
                strData.Append("</tr>");
                strData.Append("<tr id='trfile'>");
                strData.Append("<td></td>");
                strData.Append("<td align='left'><input type='file' id='flattachment'/></td>");
                strData.Append("</tr>");
                strData.Append("<tr>");
                strData.Append("<td></td>");
                strData.Append("<td align='left'><span id='spnfile' title=''></span></td>");
                strData.Append("</tr>");
                strData.Append("</table><br/>");
                strData.Append("<table width='80%' cellpadding='2' cellspacing='0' id='tblstudents' class='popupTable'>");
                strData.Append("<tr class='gvHeaderStyle'>");
                strData.Append("<td align='center'>Sl.No</td>");
                // The header checkbox has no value. The save script selects only rows after the
                // first, so this checkbox never counts as a student.
                strData.Append("<td align='center'><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblstudents',1,this,null) \"/></td>");
                strData.Append("<td align='center'>Roll.No</td>");
                strData.Append("<td align='left'>Student Name</td>");
                strData.Append("</tr>");
                int k = 1;
                foreach (DataRow dr in dtStudents.Rows)
                {
                    strData.Append("<tr>");
                    strData.Append("<td align='center'>" + k + "</td>");
                    // The value is the student id. onSubjectAssignmentSaveClick collects the
                    // checked values, and onShowAssignmentClick ticks boxes by this value when an
                    // assignment is edited.
                    strData.Append("<td align='center'><input type='checkbox' value='" + dr["studentid"].ToString() + "' onclick=\"OnClickRowCheckBox('tblstudents', 1, null)\"/></td>");
                    strData.Append("<td align='center'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                    strData.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");
                    strData.Append("</tr>");
                    k++;
                }
                strData.Append("<tr><td align='center' colspan='4' nowrap='nowrap'>");
                strData.Append("<input type='button' id='btnsave' value='Save' class='buttonStyle' onclick='onSubjectAssignmentSaveClick()'/>&nbsp;");
                // Cancel empties the whole divassignments area, the assignment table included, not
                // only the form.
                strData.Append("<input type='button' value='Cancel' class='buttonStyle' onclick=\"$('#divassignments').html('');ResizeIFrame();\"/>");
                strData.Append("</td></tr>");
                strData.Append("</table>");
                strData.Append("</div>");
            }
        }
        else
        {
            strData.Append("<span class='style24'>Error while getting data</span>");
        }
        return (strData.ToString());
    }
    
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveSubjectAssignment(int id, int subjectid,int internalid, int sectionid, string assignment, string duedate, string filename, int[] arrstudentid)
    {
        string retval = string.Empty;
        // Without a UserId in session nothing is saved and "SE" is returned.
        if (Session["UserId"] != null)
        {
            DataTable dtSource = new DataTable();
            dtSource.Columns.Add("ANumber", typeof(Int32));
            dtSource.Columns.Add("StudentId", typeof(Int32));
            dtSource.Columns.Add("Status", typeof(char));
            dtSource.Columns.Add("Marks", typeof(double));
            dtSource.Columns.Add("Remarks", typeof(string));
            // One row per selected student, each with status P; Marks and Remarks stay null. For
            // example, id 12 with students [4, 9] gives rows (12, 4, P) and (12, 9, P). An id of 0
            // marks a new assignment.
            for (int k = 0; k < arrstudentid.Length; k++)
            {
                DataRow dr = dtSource.NewRow();
                dr["ANumber"] = id;
                dr["StudentId"] = arrstudentid[k];
                dr["Status"] = "P";
                dtSource.Rows.Add(dr);
            }
            objAdmin = new NsCAPDAL.CAPAdminDAL();
            // The page sends "update" when an edit has no newly chosen file, and it becomes an
            // empty string here. A new assignment without a file also arrives empty.
            filename = filename == "update" ? string.Empty : filename;
            // The date comes from the dd/mm/yy picker and passes through General.DateConversion
            // before it reaches the data layer.
            duedate = General.DateConversion(duedate);
            // The returned text goes straight to the user: the page treats an empty string as
            // success and shows any other text in an alert.
            retval = objAdmin.InsertUpdateSubjectSessionalAssignment(id, subjectid, Convert.ToInt32(Session["UserId"]), internalid, sectionid, assignment, duedate, filename, dtSource);
        }
        else
        {
            retval = "SE";
        }
        return retval;
    }
    
    [Ajax.AjaxMethod()]
    public DataTable ShowAssignmentDetails(int assignmentno)
    {
        objAdmin = new NsCAPDAL.CAPAdminDAL();
        DataTable dtAssignment = objAdmin.GetSubjectAssignmentDetails(assignmentno);
        return dtAssignment;
    }
    
    [Ajax.AjaxMethod()]
    public string ShowAssignedStudents(int assignmentno, int stype)
    {
        StringBuilder strData = new StringBuilder();
        objAdmin = new NsCAPDAL.CAPAdminDAL();
        DataTable dtAssignment = objAdmin.showAssignedStudents(assignmentno, stype);
        // A null table and an empty table produce different messages.
        if (dtAssignment != null)
        {
            if (dtAssignment.Rows.Count > 0)
            {
                int count = 1;
                strData.Append("<table width='100%' cellpadding='2' cellspacing='0' class='popupTable' id='tblassignedstudents'>");
                // Only type 5 writes the header and the student rows. Any other type gives a table
                // that holds just the Save button.
                if (stype == 5)
                {
                    strData.Append("<tr class='gvHeaderStyle'>");
                    strData.Append("<td style='width:5%' align='center'>Sl.No</td>");
                    strData.Append("<td style='width:10%' align='center'>Roll.No</td>");
                    strData.Append("<td align='center' style='width:10%'>Submitted<br/>Date</td>");
                    strData.Append("<td align='center' style='width:20%'>Submission Remarks</td>");
                    strData.Append("<td align='center' style='width:5%'>File</td>");
                    strData.Append("<td align='center' style='width:10%'>Marks</td>");
                    strData.Append("<td align='center'>Remarks</td>");
                    strData.Append("</tr>");
                    foreach (DataRow dr in dtAssignment.Rows)
                    {
                        // The row name carries the student id. onMarksSaveClick reads it together
                        // with the inputs named marks and remarks.
                        strData.Append("<tr name='" + dr["studentid"].ToString() + "'>");
                        strData.Append("<td align='center'>" + count + "</td>");
                        strData.Append("<td align='center'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                        strData.Append("<td align='center'>" + dr["SubmissionDate"].ToString() + "</td>");
                        strData.Append("<td align='center'>" + HttpUtility.HtmlEncode(dr["notes"].ToString()) + "</td>");
                        strData.Append("<td align='center'>");
                        if (dr["attachments"].ToString() != string.Empty)
                        {
                            strData.Append("<a target='_blank' href='..//responses/" + HttpUtility.HtmlEncode(dr["attachments"].ToString()) + "' ><div class='downloadimage'></div></a>");
                        }
                        strData.Append("</td>");
                        strData.Append("<td align='center'><input type='text' value='" + dr["marks"].ToString() + "' name='marks' style='width:50px;text-align:center'/></td>");
                        strData.Append("<td align='center'><input type='text' value='" + HttpUtility.HtmlAttributeEncode(dr["remarks"].ToString()) + "' name='remarks' style='width:90%'/></td>");
                        strData.Append("</tr>");
                        count++;
                    }
                }
                // onMarksSaveClick reloads this view with type 5 after a save succeeds.
                strData.Append("<tr><td colspan='7' align='center'><input type='button' value='Save' class='buttonStyle' onclick='onMarksSaveClick(" + assignmentno + ")'/></td></tr>");
                strData.Append("</table>");
            }
            else
            {
                strData.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            strData.Append("<span class='style24'>Error while getting details</span>");
        }
        return strData.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveAssignmentMarks(int assignmentno, int[] arrstudentid, string[] arrmarks, string[] arrremarks)
    {
        string retVal = string.Empty;
        // "SE" tells the page the session has no UserId, and nothing is changed.
        if (Session["UserId"] == null)
        {
            return "SE";
        }
        objAdmin = new NsCAPDAL.CAPAdminDAL();
        // Marks go into the assignment's detail rows, so only students already in that table can
        // be graded.
        DataTable dtAssignment = objAdmin.GetSubjectAssignmentDetails(assignmentno);
        if (dtAssignment != null)
        {
            // The arrays are parallel: marks and remarks at index k belong to arrstudentid[k], so
            // both need at least as many entries. An id without a matching row is skipped.
            for (int k = 0; k < arrstudentid.Length; k++)
            {
                DataRow[] dr = dtAssignment.Select("studentid=" + arrstudentid[k]);
                if (dr.Length > 0)
                {
                    dr[0]["marks"] = arrmarks[k];
                    dr[0]["remarks"] = arrremarks[k];
                }
            }
            dtAssignment.AcceptChanges();
            // The whole table goes to the data layer, untouched rows included. The page treats an
            // empty return as success.
            retVal = objAdmin.SaveSubjectAssignmentMarks(assignmentno, dtAssignment);
        }
        else
        {
            retVal = "Error while getting details";
        }
        return retVal;
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string DeleteAssignment(int assignmentno)
    {
        if (Session["UserId"] == null)
        {
            return "SE";
        }
        // Files are removed only after the database delete returns an empty string. The result of
        // the file step then becomes the return value.
        NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
        string retVal = objAdmin.DeleteSubjectAssignment(assignmentno);
        if (retVal == string.Empty)
        {
            // The name passed is Assig_ plus the number, so assignment 12 gives Assig_12.
            retVal = General.DeleteFilesInFolder("Assignmens", "Assig_" + assignmentno, 'E');
        }
        return retVal;
    }
}
#pragma warning restore 1591
