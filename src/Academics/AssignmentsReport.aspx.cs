/*
 * Serves HTML fragments to client script through three Ajax methods that Page_Load registers.
 * showStudents lists students, and each roll number calls the client function showAssignments with
 * that student's id. showAssignments then renders either the student's full assignment list or a
 * subject drop-down whose onchange calls showSubjectAssignments. The DataSet's table count decides
 * which of the two it renders. Every method first checks Session["UserId"] and returns a
 * session-expired message when it is missing. Each method creates a new CAPAdminDAL into the
 * shared objAdmin field before querying.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using NsCAPDAL;
using NsCAPBAL;
using System.IO;
using System.Web.SessionState;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using System.Web.UI.WebControls;


public partial class Academics_AssignmentsReport : System.Web.UI.Page
{
    /// <summary>
    /// Holds whichever CAPAdminDAL the current Ajax call created; no method reads a value left here
    /// by an earlier call.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library so the methods marked AjaxMethod can be
        // called from the page's script.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_AssignmentsReport));
    }

    /// <summary>
    /// ReadWrite session access is needed because the method reads Session["UserId"] to decide
    /// whether the caller is logged in.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showStudents(int courseid, int branchid,int semesterid, int sectionid)
    {
        StringBuilder Main = new StringBuilder();
        if (Session["UserId"] != null)
        {
            int UserId = Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            // A branchid of -1 goes to the data layer as 0; every other value passes through
            // unchanged.
            if (branchid == -1)
                branchid = 0;
            DataTable dtStudents = objAdmin.getStudentsDetails(courseid, branchid, semesterid, sectionid);
            // A null result and an empty table both give the "No Students Data." message instead
            // of an empty table.
            if (dtStudents != null && dtStudents.Rows.Count > 0)
            { 
                Main.Append("<table id = 'tblStudents' cellspacing='0' cellpadding='2' style='background-color:White;'>");
                Main.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>RollNo</td><td class = 'cellBorder'>Student Name</td></tr>");
                // The serial number is a display counter starting at 1, so the first row shows 1,
                // the second 2, and so on, whatever ids the rows carry.
                int slno = 1;
                foreach (DataRow dr in dtStudents.Rows)
                {
                    Main.Append("<tr>");
                    Main.Append("<td class = 'cellBorder'>" + slno + "</td>");
                    // The StudentId goes unencoded into the onclick call, while the roll number
                    // text is HTML-encoded. A click calls the client showAssignments with that id.
                    Main.Append("<td class = 'cellBorder'><span class = 'spanLink' onclick = 'showAssignments(" + dr["StudentId"].ToString() + ")'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</span></td>");
                    Main.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    Main.Append("</tr>");
                    
                    slno++;
                }
                Main.Append("</table>");
            }
            else
            {
                Main.Append("<span class = 'style24'>No Students Data.</span>");
            }

        }
        else
        {
            Main.Append("<span class = 'style24'> Sorry. Session expired. Please login again.</span>");
        }

        return Main.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showAssignments(int studentid)
    {
        StringBuilder assignments = new StringBuilder();
        if (Session["UserId"] != null)
        {
            // The logged-in user's id is passed with the student id, so the DataSet the data layer
            // returns can depend on who is asking.
            int UserId = Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            DataSet ds = objAdmin.showStudentAssignments(UserId,studentid);
            DataTable dtAssignments;
            // A three-table DataSet takes its rows from Tables[2] and renders the full list. Any
            // other count reads Tables[3], which here only decides whether the subject picker or
            // the "No Assignments..." message is shown.
            if(ds.Tables.Count==3)
                dtAssignments = ds.Tables[2];
            else
            dtAssignments = ds.Tables[3];
            if(dtAssignments!= null && dtAssignments.Rows.Count>0)
            {
                assignments.Append("<table id = 'tblAssignments' cellspacing='0' cellpadding='2' style='background-color:White;'>");
                int slno;
                if (ds.Tables.Count == 3)
                {
                    // The first row of Tables[0] supplies name and roll number. The colspans 6 + 5
                    // = 11 match the eleven column headers on the next line.
                    assignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder' colspan = '6' Student >Name:&nbsp;" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["StudentName"].ToString()) + "</td><td class = 'cellBorder' colspan = '5' >RollNo:&nbsp" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["RollNo"].ToString()) + "</td></tr>");
                    assignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Due Date</td><td class = 'cellBorder'>Assignment</td><td class = 'cellBorder'>Attachments</td><td class = 'cellBorder'>Submssion Date</td><td class = 'cellBorder'>Submission Notes</td><td class = 'cellBorder'>Attachments</td><td class = 'celBorder'>Remarks</td><td class = 'cellBorder'>Marks</td><td class = 'cellBorder'>Late in Days</td></tr>");
                    slno = 1;
                    foreach (DataRow dr in dtAssignments.Rows)
                    {
                        assignments.Append("<tr>");
                        assignments.Append("<td class = 'cellBorder'>" + slno + "</td>");
                        assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");
                        // The due date is parsed from its string form and shown in the short date
                        // format of the current culture.
                        assignments.Append("<td class = 'cellBorder'>" + Convert.ToDateTime(dr["ADate"].ToString()).ToShortDateString() + "</td>");
                        assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</td>");
                        // An empty attachment field shows "--". Otherwise a link under
                        // ../assignments/ opens the file in a new window.
                        if (dr["Attachments"].ToString().Equals(""))
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                        else
                            assignments.Append("<td class = 'cellBorder'><a href='../assignments/" + HttpUtility.HtmlEncode(dr["attachments"].ToString()) + "' target='_blank'><div class='downloadimage'></div></a></td>");
                        // An empty submission date marks the assignment as not submitted. That
                        // cell plus five "--" cells fill the six submission columns, so the row
                        // keeps eleven cells (5 + 6).
                        if (dr["SDate"].ToString().Equals(""))
                        {
                            assignments.Append("<td class = 'cellBorder' style = 'color:red'> Not Submitted</td>");
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                        }
                        else
                        {
                            assignments.Append("<td class = 'cellBorder'>" + Convert.ToDateTime(dr["SDate"].ToString()).ToShortDateString() + "</td>");
                            assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["SNotes"].ToString()) + "</td>");
                            assignments.Append("<td class = 'cellBorder'><a href='../responses/" + HttpUtility.HtmlEncode(dr["SAttachments"].ToString()) + "' target='_blank'><div class='downloadimage'></div></a></td>");
                            if (dr["Remarks"].ToString().Equals(""))
                                assignments.Append("<td class = 'cellBorder'>--</td>");
                            else
                                assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                            if (dr["Marks"].ToString().Equals(""))
                                assignments.Append("<td class = 'cellBorder'>--</td>");
                            else
                                assignments.Append("<td class = 'cellBorder'>" + dr["Marks"].ToString() + "</td>");
                            // The Late value is compared as text: "0" shows "On time", and any
                            // other value, for example "3", is shown in red as the number of days.
                            if (dr["Late"].ToString().Equals("0"))
                                assignments.Append("<td class = 'cellBorder'>On time</td>");
                            else
                                assignments.Append("<td class = 'cellBorder' style = 'color:red'>" + dr["Late"].ToString() + "</td>");
                        }
                        assignments.Append("</tr>");

                        slno++;

                    }
                }
                else
                {
                    assignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder' colspan = '6' >Student Name:&nbsp;" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["StudentName"].ToString()) + "</td><td class = 'cellBorder' colspan = '5' >RollNo:&nbsp;" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["RollNo"].ToString()) + "</td></tr>");
                    // The drop-down is built in memory, bound to this student's subjects and
                    // rendered to a string; it is never added to the page's control tree.
                    DropDownList ddlSubjects = new DropDownList();
                    ddlSubjects.DataTextField = "SubjectName";
                    ddlSubjects.DataValueField = "SubjectId";
                    ddlSubjects.Style.Value = "width:150px";
                    ddlSubjects.DataSource = objAdmin.showSubjects(studentid);
                    ddlSubjects.DataBind();
                    // "All" with value "0" is inserted after DataBind so that the binding does not
                    // clear it and it stays the first option.
                    ddlSubjects.Items.Insert(0, new ListItem("All", "0"));
                    // Changing the selection calls the client function showSubjectAssignments,
                    // which leads to the server method of the same name below.
                    ddlSubjects.Attributes.Add("onchange","showSubjectAssignments()");
                    ddlSubjects.ID = "ddlSubject";
                    StringWriter stringWrite = new StringWriter();
                    HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
                    // RenderControl writes the select markup into stringWrite.
                    // htmlWrite.InnerWriter is that same StringWriter, so its ToString returns the
                    // markup.
                    ddlSubjects.RenderControl(htmlWrite);
                    assignments.Append("</br>");
                    // colspan 11 stretches the picker across the full width of the student header
                    // row.
                    assignments.Append("<tr><td class = 'style24' colspan = '11' align = 'center'>Subject:&nbsp;" + htmlWrite.InnerWriter.ToString() + "</td>");
                }
                
                assignments.Append("</table>");
            }
            else
            {
                assignments.Append("<span class = 'style24'>No Assignments...</span>");
            }
        }
        else
        {

            assignments.Append("<span class = 'style24'> Sorry. Session expired. Please login again.</span>");
        }
        return assignments.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showSubjectAssignments(int studentid, int subjectid)
    {
        StringBuilder assignments = new StringBuilder();
        if (Session["UserId"] != null)
        {
            objAdmin = new CAPAdminDAL();
            DataTable dtAssignments = objAdmin.showSubjectAssignments(studentid, subjectid);
            if (dtAssignments != null && dtAssignments.Rows.Count > 0)
            {

                assignments.Append("<table id = 'tblStudentAssignments' cellspacing='0' cellpadding='2' style='background-color:White;'>");
                assignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Subject</td><td class = 'cellBorder'>Due Date</td><td class = 'cellBorder'>Assignment</td><td class = 'cellBorder'>Attachments</td><td class = 'cellBorder'>Submssion Date</td><td class = 'cellBorder'>Submission Notes</td><td class = 'cellBorder'>Attachments</td><td class = 'celBorder'>Remarks</td><td class = 'cellBorder'>Marks</td><td class = 'cellBorder'>Late in Days</td></tr>");
                int slno = 1;
                foreach (DataRow dr in dtAssignments.Rows)
                {
                    assignments.Append("<tr>");
                    assignments.Append("<td class = 'cellBorder'>" + slno + "</td>");
                    assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");
                    assignments.Append("<td class = 'cellBorder'>" + Convert.ToDateTime(dr["ADate"].ToString()).ToShortDateString() + "</td>");
                    assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</td>");
                    // Same attachment rule as the full list: an empty value shows "--", otherwise
                    // a link under ../assignments/.
                    if (dr["Attachments"].ToString().Equals(""))
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                    else
                        assignments.Append("<td><a href='../assignments/" + HttpUtility.HtmlEncode(dr["Attachments"].ToString()) + "' target='_blank'><div class='downloadimage'></div></a></td>");
                    // Not submitted rows fill the six submission columns with one red cell and
                    // five "--" cells, keeping eleven cells per row.
                    if (dr["SDate"].ToString().Equals(""))
                    {
                        assignments.Append("<td class = 'cellBorder' style = 'color:red'> Not Submitted</td>");
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                        assignments.Append("<td class = 'cellBorder'>--</td>");
                    }
                    else
                    {
                        assignments.Append("<td class = 'cellBorder'>" + Convert.ToDateTime(dr["SDate"].ToString()).ToShortDateString() + "</td>");
                        assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["SNotes"].ToString()) + "</td>");
                        assignments.Append("<td><a href='../responses/" + HttpUtility.HtmlEncode(dr["SAttachments"].ToString()) + "' target='_blank'><div class='downloadimage'></div></a></td>");
                        if (dr["Remarks"].ToString().Equals(""))
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                        else
                            assignments.Append("<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                        if (dr["Marks"].ToString().Equals(""))
                            assignments.Append("<td class = 'cellBorder'>--</td>");
                        else
                            assignments.Append("<td class = 'cellBorder'>" + dr["Marks"].ToString() + "</td>");
                        // "0" days late reads "On time". Any other Late text is shown in red as
                        // given.
                        if (dr["Late"].ToString().Equals("0"))
                            assignments.Append("<td class = 'cellBorder'>On time</td>");
                        else
                            assignments.Append("<td class = 'cellBorder' style = 'color:red'>" + dr["Late"].ToString() + "</td>");
                    }
                    assignments.Append("</tr>");

                    slno++;

                }
                assignments.Append("</table>");
            }
            else
            {
                assignments.Append("<span class = 'style24'> No Assignments...</span>");
            }
        }

        else
        {
            assignments.Append("<span class = 'style24'> Session expired. Please login again.</span>");
        }

        return assignments.ToString();
    }
 }
