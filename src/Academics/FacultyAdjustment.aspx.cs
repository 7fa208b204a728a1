/*
 * Builds the HTML for a page where one class's periods on one date can be handed to substitute
 * faculty, and saves or deletes those adjustments through CAPAdminDAL. The theory, lab and
 * elective views each read the same positional DataSet from GetDetailsToFacultyAdjustments. Each
 * view marks every period with its scheduled subject and faculty, or with the adjustment already
 * saved for that date, and returns markup for client script to show. Client script sends the
 * chosen periods to one of three save methods. Each save method packs them into a DataTable with
 * the same seven columns and calls the same DAL save with a period list ending in "0". The serial
 * number of the first saved adjustment row decides whether the buttons read Save or Update and
 * whether a Delete button is offered.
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
using NsCAPDAL;
using Newtonsoft.Json;
using Ajax;
using System.Text;
using System.IO;

public partial class Academics_FacultyAdjustment : System.Web.UI.Page
{
    /// <summary>
    /// Data-access object for this page. Every method that uses it first assigns a new instance, so
    /// nothing stored here is reused from an earlier call.
    /// </summary>
    CAPAdminDAL objDal;
    /// <summary>
    /// User control whose four method properties are set in Page_Load; nothing else in this class
    /// reads it.
    /// </summary>
    protected ASP.coursebranchsemester_ascx CBS;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the [AjaxMethod] members below can be
        // called from client script.
        Utility.RegisterTypeForAjax(typeof(Academics_FacultyAdjustment));
        if (!IsPostBack)
        {
            // The master page body is looked up by ID; if it is absent, the onload hook is skipped
            // and no error is raised.
            HtmlGenericControl htmlBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (htmlBody != null)
                htmlBody.Attributes.Add("onload", "_onBodyLoad()");
            // All four selection hooks of the user control are pointed at the same client call,
            // _onCancelClick().
            CBS.CourseMethods="_onCancelClick()";
            CBS.BranchMethods="_onCancelClick()";
            CBS.SemesterMethods="_onCancelClick()";
            CBS.SectionMethods="_onCancelClick()";
        }
    }

    /// <summary>
    /// Returns the theory-view table of one date's periods as an HTML string, or a one-line message
    /// for a Sunday or a null DataSet. It is the only method here marked with read-write session
    /// state, and it reads Session["UserId"].
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowTimeTableDeails(int CourseId, int BranchId, int SemesterId, int Section, string DOA,bool AllowEdit)
    {
        
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        // DOA is rewritten by General.DateConversion before Convert.ToDateTime parses it, and the
        // converted string is also what goes to the DAL.
        DOA = General.DateConversion(DOA);

        if (Convert.ToDateTime(DOA).ToString("ddd").ToLower() != "sun")//sunday is hardcoded, as not allowing to adjust any day on sunday
        {

            // The DataSet is read by table position, so the DAL must return tables 0 to 4 in this
            // order. A null result yields the database-error span instead of a table.
            DataSet dt = objDal.GetDetailsToFacultyAdjustments(CourseId, BranchId, SemesterId, Section, DOA);

            if (dt != null)
            {
                DataTable dtSubjectsDetails = dt.Tables[0];//all details of subjects allocation
                DataTable dtDepartmentName = dt.Tables[1];//all department names
                DataTable dtEmployeeDetailsForPeriod = dt.Tables[2];//allocation of faculty for a particalur period on a day
                DataTable dtSwappedPeriodDetails = dt.Tables[3];//allocation of faculty for a day, done by faculty adjustment
                DataTable dtPeriodDetails = dt.Tables[4];//filtered details given by calling SP_CAP_DetailsToFacultyAdj we get here
                // The copy is taken before the sentinel rows below are added, so lookups against
                // dtSubjects see only real subjects and their true SubjectType.
                DataTable dtSubjects = dtSubjectsDetails.Copy();
                // A "-Select-" entry with id 0 is put at index 0 of the department list.
                DataRow dr = dtDepartmentName.NewRow();
                dr["DepartmentId"] = 0;
                dr["DepartmentName"] = "-Select-";
                dtDepartmentName.Rows.InsertAt(dr, 0);

                DropDownList ddlDepartment = new DropDownList();
                ddlDepartment.DataTextField = "DepartmentName";
                ddlDepartment.DataValueField = "DepartmentId";
                ddlDepartment.DataSource = dtDepartmentName;
                ddlDepartment.DataBind();
                ddlDepartment.Enabled = false;

                DropDownList ddlSubject = new DropDownList();
                // Three sentinel subjects are added with type 'T' so they pass the filter below.
                // "Not Held" (0) goes to index 0, and "-Lab-" (-1) and "-Elective-" (-2) go to the
                // end. Real lab ('L') and elective ('Z') subjects are filtered out and shown
                // through these two sentinels.
                dr = dtSubjectsDetails.NewRow();
                dr["SubjectId"] = 0;
                dr["ShortForm"] = "Not Held";
                dr["SubjectType"] = "T";
                dtSubjectsDetails.Rows.InsertAt(dr, 0);

                dr = dtSubjectsDetails.NewRow();
                dr["SubjectId"] = "-1";
                dr["ShortForm"] = "-Lab-";
                dr["SubjectType"] = "T";
                dtSubjectsDetails.Rows.Add(dr);

                dr = dtSubjectsDetails.NewRow();
                dr["SubjectId"] = "-2";
                dr["ShortForm"] = "-Elective-";
                dr["SubjectType"] = "T";
                dtSubjectsDetails.Rows.Add(dr);

                DataView dvSubject = dtSubjectsDetails.DefaultView;
                dvSubject.RowFilter = "SubjectType<>'L' and SubjectType<>'Z'";

                ddlSubject.DataTextField = "ShortForm";
                ddlSubject.DataValueField = "SubjectId";
                ddlSubject.DataSource = dvSubject;
                ddlSubject.DataBind();
                ddlSubject.Enabled = false;

                // The columns are checkbox, period, subject dropdown, a hidden cell holding the
                // subject id, scheduled faculty, department dropdown, and a div_i placeholder for
                // the substitute faculty.
                sb.Append("<table class='popupTable' cellspacing='0' cellpadding='2' width='95%' id='tblDetails'>");
                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td style='width:5%'></td><td style='width:10%' align='left'>Period</td>");
                sb.Append("<td style='width:15%' align='left'>Subject</td><td style='display:none'></td>");
                sb.Append("<td style='width:25%' align='left'>Faculty</td>");
                sb.Append("<td style='width:15%' align='left'>Department</td><td align='left'>Substitute Faculty</td><td></td>");
                sb.Append("</tr>");

                int i = 1;

                //Getting current user id
                int userId;
                if (Session["UserId"] != null)
                {
                    userId = Convert.ToInt32(Session["UserId"]);
                }


                // Emits one row per period in table 4. i is the 1-based row number used in every
                // element ID of that row (chk_i, ddlSubject_i, ddlDept_i, div_i).
                foreach (DataRow frrPeriod in dtPeriodDetails.Rows)
                {
                    // The same DropDownList instance is rendered once per row, so its selection is
                    // reset to index 0 ("Not Held") before each period.
                    ddlSubject.SelectedIndex = 0;
                    int period = Convert.ToInt16(frrPeriod["Period"]);

                    // A saved adjustment for the period (dtrow1) takes precedence over the regular
                    // allocation (dtrow2) when the subject and faculty are chosen below.
                    DataRow[] dtrow1 = dtSwappedPeriodDetails.Select("PeriodId=" + period);
                    DataRow[] dtrow2 = dtEmployeeDetailsForPeriod.Select("Period=" + frrPeriod["Period"].ToString());

                    int subjectId;
                    if (dtrow1.Length > 0)
                    {
                        if (dtrow1[0]["EmployeeId"] != DBNull.Value)
                        {
                            int empId = Convert.ToInt16(dtrow1[0]["EmployeeId"]);
                        }
                    }
                    else
                    {
                        if (dtrow2.Length > 0 && DBNull.Value != dtrow2[0]["EmployeeId"])
                        {
                            int empId = Convert.ToInt16(dtrow2[0]["EmployeeId"]);
                        }
                    }


                    sb.Append("<tr>");
                    // The checkbox title carries the period number and its onclick passes the row
                    // number.
                    sb.Append("<td><input type='checkbox'  id='chk_" + i + "' onclick='_onCheckBoxClick(" + i + ",this)' title='" + frrPeriod["Period"].ToString() + "' "
                        + (true==AllowEdit?"":""));
                    sb.Append("/></td>");
                    sb.Append("<td align='left'>Period" + period + "</td>");

                    // A fresh writer is made for each rendered control, so each cell gets only
                    // that control's markup.
                    StringWriter stringWriterDept = new StringWriter();
                    HtmlTextWriter htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);

                    // ID, ToolTip and onchange are reassigned before each render so each row's
                    // copy of the shared controls carries its own row number. Attributes.Add
                    // overwrites the earlier value for the same key.
                    ddlDepartment.ID = "ddlDept_" + i;
                    ddlDepartment.ToolTip = i.ToString();

                    ddlSubject.ID = "ddlSubject_" + i;
                    ddlSubject.Attributes.Add("onchange", "_enableDisableDeptDDL(" + i + ",this)");
                    ddlDepartment.Attributes.Add("onchange", "_fillFaculty(this)");

                    //subjects
                    subjectId = 0;
                    string empName = "-";
                    // With no saved adjustment, the subject and faculty come from the regular
                    // allocation. If that is missing or has no subject, the row shows "Not Held"
                    // and "-".
                    if (dtrow1.Length == 0)
                    {
                        if (dtrow2.Length > 0 && dtrow2[0]["SubjectId"] != DBNull.Value)
                        {
                            subjectId = Convert.ToInt16(dtrow2[0]["SubjectId"]);
                            // The lookup uses the sentinel-free copy. If the subject is not found,
                            // subjectId stays as the allocated id and the dropdown keeps index 0.
                            DataRow[] dtRow3 = dtSubjects.Select("SubjectId=" + subjectId);
                            if (dtRow3.Length > 0)
                            {
                                char subjectType = Convert.ToChar(dtRow3[0]["SubjectType"]);
                                if (subjectType == 'L')
                                {
                                    // Lab and elective periods select the matching sentinel
                                    // option, and subjectId is replaced with it. For example, a
                                    // scheduled lab subject 14 shows "-Lab-" and writes -1 to the
                                    // hidden cell and ToolTip. If a value is missing from the
                                    // list, IndexOf returns -1.
                                    ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue("-1"));
                                    subjectId = -1;
                                }
                                else if (subjectType == 'Z')
                                {
                                    ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue("-2"));
                                    subjectId = -2;
                                }
                                else
                                {
                                    ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue(dtrow2[0]["SubjectId"].ToString()));
                                }
                            }

                            // A null EmployeeName is shown as "NA"; otherwise the allocated
                            // faculty name appears in the Faculty column.
                            if (dtrow2[0]["EmployeeName"] != DBNull.Value)
                            {
                                empName = dtrow2[0]["EmployeeName"].ToString();
                            }
                            else
                            {
                                empName = "NA";
                            }
                        }
                    }
                    else
                    {
                        // With a saved adjustment, the real subject id is kept, even for lab and
                        // elective subjects. The faculty name is filled only for types other than
                        // 'L' and 'Z', so those rows show "-".
                        subjectId = Convert.ToInt16(dtrow1[0]["SubjectId"]);
                        // This lookup runs on the table that includes the sentinels. A saved
                        // subject id of 0 therefore matches "Not Held", which has type 'T',
                        // selects that option and shows the saved name.
                        DataRow[] drowSubjectType = dtSubjectsDetails.Select("subjectid=" + subjectId);
                        if (drowSubjectType.Length > 0)
                        {
                            if (drowSubjectType[0]["subjecttype"].ToString() == "L")
                            {
                                ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue("-1"));

                            }
                            else if (drowSubjectType[0]["subjecttype"].ToString() == "Z")
                            {
                                ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue("-2"));
                            }
                            else
                            {
                                ddlSubject.SelectedIndex = ddlSubject.Items.IndexOf(ddlSubject.Items.FindByValue(subjectId.ToString()));
                                empName = dtrow1[0]["EmployeeName"].ToString();
                            }
                        }

                    }
                    // The subject id chosen above is written both to the dropdown ToolTip and to
                    // the hidden cell two lines below.
                    ddlSubject.ToolTip = subjectId.ToString();

                    ddlSubject.RenderControl(htmlTextWriterDept);
                    sb.Append("<td align='left'>" + htmlTextWriterDept.InnerWriter.ToString() + "</td>");
                    sb.Append("<td style='display:none'>" + subjectId + "</td>");
                    sb.Append("<td align='left'>" + empName + "</td>");

                    stringWriterDept = new StringWriter();
                    htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);
                    ddlDepartment.RenderControl(htmlTextWriterDept);
                    sb.Append("<td align='left'>" + htmlTextWriterDept.InnerWriter.ToString() + "</td>");
                    sb.Append("<td align='left'><div id='div_" + i + "'></div></td>");
                    sb.Append("</tr>");
                    i = i + 1;
                }

                // SerialNo is taken from the first saved adjustment row through Convert.ToInt16,
                // so it must fit in 16 bits. It stays 0 when the date has no adjustment.
                int SerialNo = 0;

                if (dtSwappedPeriodDetails.Rows.Count > 0)
                {
                    SerialNo = Convert.ToInt16(dtSwappedPeriodDetails.Rows[0]["SerialNo"]);
                }
                sb.Append("</table><br/>");
                // i is still 1 only when table 4 had no periods. In that case no Save, Cancel or
                // Delete buttons are emitted.
                if (i > 1)
                {
                    // The button title carries SerialNo so the client can pass it to the save
                    // call. A value above 0 relabels the button as Update.
                    sb.Append("<input type='button' value='" + (SerialNo > 0 ? "Update" : "Save") + "' class='buttonStyle' onclick='_onSaveClick(this)' title='" + SerialNo + "'/>&nbsp;");
                    sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    if (SerialNo > 0)
                    {
                        // Delete type 'T' makes DeleteFacultyAdjustment pass false as its
                        // CollectionTable flag.
                        sb.Append("&nbsp;<input type='button' value='Delete' class='buttonStyle' onclick=\"_onDelete(" + SerialNo + ",'T')\">");
                    }
                }

            }
            else
            {
                sb.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Selected date is sunday, can't adjust</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the lab-view table as an HTML string, with one column per batch and a hidden
    /// sub-table for picking a lab subject and faculty. It returns the same two messages as the
    /// theory view for Sundays and null data.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowTimeTableDeailsToLab(int CourseId, int BranchId, int SemesterId, int Section, string DOA, bool AllowEdit)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        DOA = General.DateConversion(DOA);
        if (Convert.ToDateTime(DOA).ToString("ddd").ToLower() != "sun")//sunday is hardcoded, as not allowing to adjust any day on sunday
        {
            int noOfBatches = 0;

            // This DAL overload also fills noOfBatches by ref. The batch count sets how many batch
            // columns every row gets.
            DataSet dt = objDal.GetDetailsToFacultyAdjustments(CourseId, BranchId, SemesterId, Section, DOA, ref noOfBatches);

            if (dt != null)
            {
                DataTable dtSubjectDetails = dt.Tables[0];
                DataTable dtDepartmentName = dt.Tables[1];
                DataTable dtEmployeeDetailsForPeriod = dt.Tables[2];
                DataTable dtSwappedPeriodDetails = dt.Tables[3];
                DataTable dtPeriodDetails = dt.Tables[4];

                DataRow dr = dtDepartmentName.NewRow();
                dr["DepartmentId"] = 0;
                dr["DepartmentName"] = "-Select-";
                dtDepartmentName.Rows.InsertAt(dr, 0);

                DropDownList ddlDepartment = new DropDownList();
                ddlDepartment.DataTextField = "DepartmentName";
                ddlDepartment.DataValueField = "DepartmentId";
                ddlDepartment.DataSource = dtDepartmentName;
                ddlDepartment.DataBind();

                DropDownList ddlSubject = new DropDownList();
                ddlSubject.ID = "ddlSubject";
                // The "-Select-" row is given type 'L' so it survives the filter below, which
                // keeps only 'L' and 'P' subjects.
                dr = dtSubjectDetails.NewRow();
                dr["SubjectId"] = 0;
                dr["ShortForm"] = "-Select-";
                dr["SubjectType"] = "L";
                dtSubjectDetails.Rows.InsertAt(dr, 0);

                DataView dvSubject = dtSubjectDetails.DefaultView;
                dvSubject.RowFilter = "SubjectType='L' Or SubjectType='P'";

                ddlSubject.DataTextField = "ShortForm";
                ddlSubject.DataValueField = "SubjectId";
                ddlSubject.DataSource = dvSubject;
                ddlSubject.DataBind();
                // The subject dropdown is rendered only once, before the loop, and that markup is
                // placed in the hidden divSubjects sub-table at the end, not in each row.
                StringWriter stringWriterSubject = new StringWriter();
                HtmlTextWriter htmlTextWriterSubject = new HtmlTextWriter(stringWriterSubject);
                ddlSubject.RenderControl(htmlTextWriterSubject);

                StringWriter stringWriterDept = new StringWriter();
                HtmlTextWriter htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);
                // The department dropdown is also rendered once for the sub-table. Its ToolTip is
                // "Dept" instead of a row number.
                ddlDepartment.ToolTip = "Dept";
                ddlDepartment.Attributes.Add("onchange", "_fillFaculty(this)");
                stringWriterDept = new StringWriter();
                htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);
                ddlDepartment.RenderControl(htmlTextWriterDept);

                sb.Append("<div>");
                sb.Append("<table class='popupTable' cellspacing='1' cellpadding='2' width='95%' id='tblDetails'>");

                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td></td><td style='width:10%' align='left'>Period</td>");
                sb.Append("<td align='left' style='width:10%'>Subject</td>");
                sb.Append("<td align='left' style='width:20%'>Faculty</td>");
                // The batch headers are numbered from 1. With noOfBatches = 0, only the four fixed
                // columns appear.
                for (int q = 1; q <= noOfBatches; q++)
                {
                    sb.Append("<td align='center'>Batch - " + q + "</td>");
                }
                sb.Append("</tr>");
                int i = 1;
                foreach (DataRow frrPeriod in dtPeriodDetails.Rows)
                {
                    ddlSubject.SelectedIndex = 0;
                    int period = Convert.ToInt16(frrPeriod["Period"]);

                    sb.Append("<tr>");
                    // Lab rows use _onLabCheckBoxClick, and the checkbox title again carries the
                    // period number.
                    sb.Append("<td><input type='checkbox'  id='chk_" + i + "' onclick='_onLabCheckBoxClick(" + i + ",this)' title='" + frrPeriod["Period"].ToString() + "'/></td>");
                    sb.Append("<td align='left'>Period" + period + "</td>");

                    DataRow[] dtrow2 = dtEmployeeDetailsForPeriod.Select("Period=" + frrPeriod["Period"].ToString());
                    DataRow[] dtrow1 = dtSwappedPeriodDetails.Select("PeriodId=" + frrPeriod["Period"].ToString());
                    int subjectId = 0;
                    string empName = "-";
                    string strSubject = "-";
                    // The row layout depends on how many saved adjustment rows this period has:
                    // none, exactly one, or several (one per batch).
                    if (dtrow1.Length == 0)
                    {
                        if (dtrow2.Length > 0 && dtrow2[0]["SubjectId"] != DBNull.Value)
                        {
                            subjectId = Convert.ToInt16(dtrow2[0]["SubjectId"]);

                            if (dtrow2[0]["EmployeeName"] != DBNull.Value)
                            {
                                empName = dtrow2[0]["EmployeeName"].ToString();
                            }
                            else
                            {
                                empName = "NA";
                            }
                        }
                        // A scheduled lab or project subject is shown as "-Lab-" with the faculty
                        // hidden as "-". An unknown subject id keeps "-" but still shows the
                        // faculty name.
                        if (subjectId > 0)
                        {
                            DataRow[] subjects = dtSubjectDetails.Select("SubjectId=" + subjectId);
                            if (subjects.Length > 0)
                            {
                                if (subjects[0]["SubjectType"].ToString() != "L" && subjects[0]["SubjectType"].ToString() != "P")
                                {
                                    strSubject = subjects[0]["ShortForm"].ToString();
                                }
                                else
                                {
                                    strSubject = "-Lab-";
                                    empName = "-";
                                }
                            }
                            sb.Append("<td align='left'>" + strSubject + "</td>");
                            sb.Append("<td align='left'>" + empName + "</td>");
                        }
                        else
                        {
                            sb.Append("<td align='left'>-</td>");
                            sb.Append("<td align='left'>-</td>");
                        }
                        for (int j = 1; j <= noOfBatches; j++)
                        {
                            // Batch cells start at column 4, after checkbox, period, subject and
                            // faculty. With 2 batches, row 1 gets div1_4/spn1_4 and div1_5/spn1_5.
                            int colIndex = j + 3;
                            sb.Append("<td><div id='div" + i + "_" + colIndex + "' style='font-weight:bold'></div>");
                            // Each batch cell has an empty div for the chosen lab and faculty. A
                            // hidden "Select Lab & Faculty" link passes the row and column to
                            // _showSubjects.
                            sb.Append("<span class='spanLink' id='spn" + i + "_" + colIndex + "' onclick='_showSubjects(this," + i + "," + colIndex + ")' style='display:none'>Select Lab & Faculty</span>");
                            sb.Append("</td>");
                        }
                    }
                    else if (dtrow1.Length == 1)
                    {
                        // A single saved row is shown as that subject and faculty, the same as a
                        // regular allocation, and the batch cells start empty.
                        subjectId = Convert.ToInt16(dtrow1[0]["SubjectId"]);
                        empName = dtrow1[0]["EmployeeName"].ToString();
                        DataRow[] subjects = dtSubjectDetails.Select("SubjectId=" + subjectId);
                        if (subjects.Length > 0)
                        {
                            if (subjects[0]["SubjectType"].ToString() != "L" && subjects[0]["SubjectType"].ToString() != "P")
                            {
                                strSubject = subjects[0]["ShortForm"].ToString();
                            }
                            else
                            {
                                strSubject = "-Lab-";
                                empName = "-";
                            }
                        }
                        sb.Append("<td align='left'>" + strSubject + "</td>");
                        sb.Append("<td align='left'>" + empName + "</td>");
                        for (int j = 1; j <= noOfBatches; j++)
                        {
                            int colIndex = j + 3;
                            sb.Append("<td><div id='div" + i + "_" + colIndex + "' style='font-weight:bold'></div>");
                            sb.Append("<span class='spanLink' id='spn" + i + "_" + colIndex + "' onclick='_showSubjects(this," + i + "," + colIndex + ")' style='display:none'>Select Lab & Faculty</span>");
                            sb.Append("</td>");
                        }
                    }
                    else
                    {
                        // With several saved rows, the first row's subject type decides the label.
                        // Non-elective rows show "-Lab-" and elective rows show "-Elective-".
                        // empName is still "-" here.
                        DataRow[] drowSubjectType = dtSubjectDetails.Select("subjectid=" + dtrow1[0]["subjectid"].ToString());

                        if (drowSubjectType.Length > 0)
                        {
                            if (drowSubjectType[0]["subjecttype"].ToString() != "Z")
                            {

                                sb.Append("<td align='left'>-Lab-</td>");
                                sb.Append("<td align='left'>" + empName + "</td>");

                            }
                            else if (drowSubjectType[0]["subjecttype"].ToString() == "Z")
                            {
                                sb.Append("<td align='left'>-Elective-</td>");
                                sb.Append("<td align='left'>-</td>");

                            }

                            for (int j = 1; j <= noOfBatches; j++)
                            {
                                // For each batch, the saved row for this period and BatchId is
                                // looked up. Reusing dtrow1 here does not affect the earlier
                                // branch choice.
                                dtrow1 = dtSwappedPeriodDetails.Select("PeriodId=" + frrPeriod["Period"].ToString() + " And BatchId=" + j);
                                int colIndex = j + 3;
                                if (dtrow1.Length > 0)
                                {
                                    DataRow[] subjects = dtSubjectDetails.Select("SubjectId=" + dtrow1[0]["SubjectId"].ToString());
                                    // A filled batch cell stores "subjectId,employeeId" in the div
                                    // title and shows "ShortForm, EmployeeName". Its link reads
                                    // "Edit" instead of "Select Lab & Faculty".
                                    sb.Append("<td><div id='div" + i + "_" + colIndex + "' style='font-weight:bold' title='" + dtrow1[0]["SubjectId"].ToString() + "," + dtrow1[0]["EmployeeId"].ToString() + "'>" + subjects[0]["ShortForm"].ToString() + ", " + dtrow1[0]["EmployeeName"].ToString() + "</div>");
                                    sb.Append("<span class='spanLink' id='spn" + i + "_" + colIndex + "' onclick='_showSubjects(this," + i + "," + colIndex + ")' style='display:none'>Edit</span>");
                                    sb.Append("</td>");
                                }
                                else
                                {
                                    sb.Append("<td><div id='div" + i + "_" + colIndex + "' style='font-weight:bold'></div>");
                                    sb.Append("<span class='spanLink' id='spn" + i + "_" + colIndex + "' onclick='_showSubjects(this," + i + "," + colIndex + ")' style='display:none'>Select Lab & Faculty</span>");
                                    sb.Append("</td>");
                                }
                            }
                        }
                    }
                    sb.Append("</tr>");
                    i = i + 1;
                }

                // As in the theory view, the first saved row's SerialNo decides Save or Update and
                // whether a Delete button appears.
                int SerialNo = 0;

                if (dtSwappedPeriodDetails.Rows.Count > 0)
                {
                    SerialNo = Convert.ToInt16(dtSwappedPeriodDetails.Rows[0]["SerialNo"]);
                }
                sb.Append("</table></div><br/>");
                if (i > 1)
                {
                    sb.Append("<input type='button' value='" + (SerialNo > 0 ? "Update" : "Save") + "' class='buttonStyle' onclick='_onSaveClickLab(this)' title='" + SerialNo + "'/>&nbsp;");
                    sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    if (SerialNo > 0)
                    {
                        // Delete type 'L' makes DeleteFacultyAdjustment pass true as its
                        // CollectionTable flag.
                        sb.Append("&nbsp;<input type='button' value='Delete' class='buttonStyle' onclick=\"_onDelete(" + SerialNo + ",'L')\">");
                    }
                }

                //creating elements for sub table
                sb.Append("<div id='divSubjects' style='display:none'><table width='95%' class='popupTable' cellspacing='0' cellpadding='2'>");
                // The sub-table is a single shared picker. Its Faculty cell is the div_Dept
                // placeholder, and Submit calls _onSubmitClick().
                sb.Append("<tr class='gvHeaderStyle'><td align='left'>Subject</td><td align='left'>Department</td><td align='left'>Faculty</td><td >&nbsp;</td></tr>");
                sb.Append("<tr><td>" + htmlTextWriterSubject.InnerWriter.ToString() + "</td><td>" + htmlTextWriterDept.InnerWriter.ToString() + "</td><td><div id='div_Dept'></div></td></tr>");
                sb.Append("<tr><td colspan='4'><input type='button' value='Submit' class='buttonStyle' onclick='_onSubmitClick()'/></td></tr>");
                sb.Append("</table></div>");
            }
            else
            {
                sb.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Selected date is sunday, can't adjust</span>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Returns the elective-view table as an HTML string, with one column per elective area listing
    /// its subjects as disabled checkboxes. It uses tables 5 and 6 of the same DataSet in addition
    /// to tables 0 to 4.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowTimeTableDeailsToElective(int CourseId, int BranchId, int SemesterId, int Section, string DOA, bool AllowEdit)
    {
        StringBuilder sb = new StringBuilder();
        objDal = new CAPAdminDAL();
        DOA = General.DateConversion(DOA);
        if (Convert.ToDateTime(DOA).ToString("ddd").ToLower() != "sun")//sunday is hardcoded, as not allowing to adjust any day on sunday
        {
            DataSet dt = objDal.GetDetailsToFacultyAdjustments(CourseId, BranchId, SemesterId, Section, DOA);
            if (dt != null)
            {
                DataTable dtSubject = dt.Tables[0];
                DataTable dtDepartmentName = dt.Tables[1];
                DataTable dtEmployeeDetailsForPeriod = dt.Tables[2];
                DataTable dtSwappedPeriodDetails = dt.Tables[3];
                DataTable dtPeriodDetails = dt.Tables[4];
                // Tables 5 and 6 must be present here. Table 5 supplies ElectiveId and
                // ElectiveArea for the columns, and table 6 supplies a fallback employee per
                // elective subject.
                DataTable dtElective = dt.Tables[5];
                DataTable dtElectiveEmployees = dt.Tables[6];

                DataRow dr = dtDepartmentName.NewRow();
                dr["DepartmentId"] = 0;
                dr["DepartmentName"] = "-Select-";
                dtDepartmentName.Rows.InsertAt(dr, 0);

                DropDownList ddlDepartment = new DropDownList();
                ddlDepartment.DataTextField = "DepartmentName";
                ddlDepartment.DataValueField = "DepartmentId";
                ddlDepartment.DataSource = dtDepartmentName;
                ddlDepartment.DataBind();

                StringWriter stringWriterDept = new StringWriter();
                HtmlTextWriter htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);
                ddlDepartment.ToolTip = "Dept";
                ddlDepartment.Attributes.Add("onchange", "_fillFaculty(this)");
                stringWriterDept = new StringWriter();
                htmlTextWriterDept = new HtmlTextWriter(stringWriterDept);
                ddlDepartment.RenderControl(htmlTextWriterDept);



                dr = dtSubject.NewRow();
                dr["SubjectId"] = 0;
                dr["ShortForm"] = "-Select-";
                dr["SubjectType"] = "Z";
                dtSubject.Rows.InsertAt(dr, 0);

                sb.Append("<div>");
                sb.Append("<table class='popupTable' cellspacing='1' cellpadding='2' id='tblDetails' width='95%'>");
                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td></td><td align='left'>Period</td>");
                sb.Append("<td align='left' >Subject</td>");
                sb.Append("<td align='left'>Faculty</td>");

                foreach (DataRow item in dtElective.Rows)
                {
                    // Each elective column header carries its ElectiveId in the title, in the
                    // order of table 5.
                    sb.Append("<td align='center' title='" + item["ElectiveId"].ToString() + "' valign='top'>");
                    sb.Append(item["ElectiveArea"].ToString());
                    sb.Append("</td>");
                }
                sb.Append("</tr>");

                int i = 1;
                foreach (DataRow dtrow in dtPeriodDetails.Rows)
                {
                    int period = Convert.ToInt16(dtrow["Period"]);
                    sb.Append("<tr>");
                    // Period checkboxes share the name chkperiod and carry the period number as
                    // their value, unlike the other two views.
                    sb.Append("<td><input type='checkbox'  id='chk_" + i + "' onclick='showElectiveSubjects(this)' value='"
                     + dtrow["Period"].ToString() + "' name='chkperiod'/></td>");
                    sb.Append("<td align='left'>Period" + period + "</td>");

                    DataRow[] dtrow1 = dtEmployeeDetailsForPeriod.Select("Period=" + dtrow["Period"].ToString());
                    DataRow[] dtrow2 = dtSwappedPeriodDetails.Select("PeriodId=" + dtrow["Period"].ToString());
                    int subjectId = 0;
                    string empName = string.Empty;
                    string strSubject = "-";
                    char subjectType = 'T';
                    // i1 counts the names appended so far so that "<br/>" is placed only between
                    // names. For two allocation rows, the cell reads "Name1(SF1)<br/>Name2(SF2)"
                    // with no trailing break.
                    int i1 = 1;
                    if (dtrow2.Length == 0)
                    {
                        // Every allocation row for the period is appended, not only the first,
                        // because several elective subjects can share one period. A null name adds
                        // "NA".
                        foreach (DataRow item in dtrow1)
                        {
                            if (item["subjectid"] != DBNull.Value)
                            {
                                subjectId = Convert.ToInt16(item["SubjectId"]);
                                DataRow[] subjects = dtSubject.Select("subjectid=" + subjectId);
                                if (item["EmployeeName"] != DBNull.Value)
                                {
                                    empName = empName + item["EmployeeName"].ToString() + "(" + (subjects.Length > 0 ? subjects[0]["shortform"].ToString() : string.Empty) + ")";
                                     if (i1 < dtrow1.Length)
                                         empName=empName+"<br/>";
                                    i1++;

                                }
                                else
                                {
                                    empName = empName + "NA";
                                    if (i1 < dtrow1.Length)
                                        empName = empName + "<br/>";
                                    i1++;
                                }
                            }
                        }

                        // subjectId now holds the last processed row's subject, and only that
                        // subject's type picks the label.
                        if (subjectId > 0)
                        {
                             DataRow[] subjects = dtSubject.Select("SubjectId=" + subjectId);
                            if (subjects.Length > 0)
                            {
                                subjectType = Convert.ToChar(subjects[0]["SubjectType"]);
                                // 'L', 'P' and 'Z' map to fixed labels. Any other type shows the
                                // subject's ShortForm.
                                switch (subjectType)
                                {
                                    case 'L': // laboratory
                                        strSubject = "-Lab-";
                                        break;
                                    case 'P': //project
                                        strSubject = "-Project-";
                                        break;
                                    case 'Z': //elective
                                        strSubject = "-Elective-";
                                        break;
                                    default: //theory
                                        strSubject = subjects[0]["ShortForm"].ToString();
                                        break;
                                }
                            }
                            sb.Append("<td align='left'>" + strSubject + "</td>");
                            // Surrounding whitespace and trailing commas are trimmed from the
                            // faculty text only in this branch.
                            sb.Append("<td align='left'>" + empName.Trim().TrimEnd(new char[] { ',' }) + "</td>");
                        }
                        else
                        {
                            sb.Append("<td align='left'>-</td>");
                            sb.Append("<td align='left'>-</td>");
                        }
                        foreach (DataRow eDtrow in dtElective.Rows)
                        {

                            sb.Append("<td valign='top' nowrap='nowrap'>");

                            // Lists every subject of this elective area. Reassigning the elective
                            // variable inside the loop does not change the iteration, because
                            // foreach already holds the original array.
                            DataRow[] elective = dtSubject.Select("electiveid=" + eDtrow["electiveid"].ToString());
                            int c = 1;
                            foreach (DataRow item in elective)
                            {
                                elective = dtEmployeeDetailsForPeriod.Select("period=" + period + " and subjectid=" + item["subjectid"].ToString());

                                sb.Append("<input type='checkbox' value='" + item["subjectid"].ToString() + "' ");

                                // A subject allocated in this period is checked, and its name is
                                // the allocated employee id. Otherwise the name falls back to the
                                // first employee from table 6 and the box stays unchecked.
                                if (elective.Length > 0)
                                {
                                    sb.Append(" name='" + elective[0]["employeeid"].ToString() + "' checked='checked'");
                                }
                                else
                                {
                                    elective = dtElectiveEmployees.Select("subjectid=" + item["subjectid"].ToString());
                                    if (elective.Length > 0)
                                        sb.Append(" name='" + elective[0]["employeeid"].ToString() + "'");
                                }

                                // Every elective checkbox is rendered disabled. Its value is the
                                // subject id and its title is the elective id.
                                sb.Append(" disabled='disabled' title='" + eDtrow["electiveid"].ToString() + "' />&nbsp;"
                                    + item["shortform"].ToString() + "&nbsp;");

                                // c goes 1, 2, 1, 2, so a line break follows every second subject
                                // in a cell.
                                if (c == 2)
                                {
                                    sb.Append("<br/>");
                                    c = 1;
                                }
                                else
                                {
                                    c++;
                                }
                            }
                            sb.Append("</td>");
                        }
                    }
                    else
                    {
                        // Saved adjustments replace the allocation here. The names are joined the
                        // same way, but no comma trimming is applied.
                        foreach (DataRow item in dtrow2)
                        {
                            if (item["subjectid"] != DBNull.Value)
                            {
                                subjectId = Convert.ToInt16(item["SubjectId"]);

                                DataRow[] subjects = dtSubject.Select("subjectid=" + subjectId);
                                if (item["EmployeeName"] != DBNull.Value)
                                {
                                    empName=empName + item["EmployeeName"].ToString() + "(" + (subjects.Length > 0 ? subjects[0]["shortform"].ToString() : string.Empty) + ")";
                                     if (i1 < dtrow2.Length)
                                         empName=empName+"<br/>";
                                    i1++;

                                }
                                else
                                {
                                    empName = empName + "NA";
                                    if (i1 < dtrow2.Length)
                                        empName = empName + "<br/>";
                                    i1++;
                                }
                            }
                        }

                        DataRow[] subject1 = dtSubject.Select("subjectid=" + subjectId);
                        if (subject1.Length > 0)
                        {
                            subjectType = Convert.ToChar(subject1[0]["SubjectType"]);
                            switch (subjectType)
                            {
                                case 'L': // laboratory
                                    strSubject = "-Lab-";
                                    break;
                                case 'P': //project
                                    strSubject = "-Project-";
                                    break;
                                case 'Z': //elective
                                    strSubject = "-Elective-";
                                    break;
                                default: //theory
                                    strSubject = subject1[0]["ShortForm"].ToString();
                                    break;
                            }
                        }
                        sb.Append("<td align='left'>" + strSubject + "</td>");
                        sb.Append("<td align='left'>" + empName + "</td>");


                        foreach (DataRow eDtrow in dtElective.Rows)
                        {

                            sb.Append("<td valign='top' nowrap='nowrap'>");

                            DataRow[] elective = dtSubject.Select("electiveid=" + eDtrow["electiveid"].ToString());
                            int c = 1;
                            foreach (DataRow item in elective)
                            {
                                // Checked state and employee id come from the saved rows for this
                                // period instead of the regular allocation, with the same table 6
                                // fallback.
                                elective = dtSwappedPeriodDetails.Select("periodid=" + period + " and subjectid=" + item["subjectid"].ToString());

                                sb.Append("<input type='checkbox' value='" + item["subjectid"].ToString() + "' ");

                                if (elective.Length > 0)
                                {
                                    sb.Append("checked='checked' name='" + elective[0]["employeeid"].ToString() + "' ");
                                }
                                else
                                {
                                    elective = dtElectiveEmployees.Select("subjectid=" + item["subjectid"].ToString());
                                    if (elective.Length > 0)
                                        sb.Append("name='" + elective[0]["employeeid"].ToString() + "'");


                                }

                                sb.Append(" disabled='disabled' title='" + eDtrow["electiveid"].ToString()
                                    + "'/>&nbsp;" + item["shortform"].ToString() + "&nbsp;");

                                if (c == 2)
                                {
                                    sb.Append("<br/>");
                                    c = 1;
                                }
                                else
                                {
                                    c++;
                                }
                            }
                            sb.Append("</td>");
                        }

                    }

                    sb.Append("</tr>");
                    i = i + 1;
                }

                int SerialNo = 0;

                if (dtSwappedPeriodDetails.Rows.Count > 0)
                {
                    SerialNo = Convert.ToInt16(dtSwappedPeriodDetails.Rows[0]["SerialNo"]);
                }
                sb.Append("</table></div><br/>");
                if (i > 1)
                {
                    sb.Append("<input type='button' value='" + (SerialNo > 0 ? "Update" : "Save") + "' class='buttonStyle' onclick='_onSaveClickElective(this)' title='" + SerialNo + "'/>&nbsp;");
                    sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    if (SerialNo > 0)
                    {
                        // Delete type 'Z' also makes DeleteFacultyAdjustment pass true as its
                        // CollectionTable flag.
                        sb.Append("&nbsp;<input type='button' value='Delete' class='buttonStyle' onclick=\"_onDelete(" + SerialNo + ",'Z')\">");
                    }
                }
            }
            else
            {
                sb.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Selected date is sunday, can't adjust</span>");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Saves a theory adjustment. The three comma strings are read as parallel lists, and
    /// arrRemarks supplies one remark per period. The DAL call returns a string, which is passed
    /// back to the client unchanged.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SaveFacultyAdjustment(int SerialNo, int BranchId, int SemesterId, int Section, string DOA, string StrPeriods, string StrSubjects, string StrEmployees, string[] arrRemarks)
    {
        // This seven-column shape is repeated in all three save methods and goes to the same DAL
        // call. The theory save leaves SerialNo, BatchId and ElectiveId null.
        DataTable dt = new DataTable();
        dt.Columns.Add("SerialNo", typeof(System.Int16));
        dt.Columns.Add("PeriodId", typeof(System.Byte));
        dt.Columns.Add("SubjectId", typeof(System.Int16));
        dt.Columns.Add("EmployeeId", typeof(System.Int16));
        dt.Columns.Add("BatchId", typeof(System.Byte));
        dt.Columns.Add("ElectiveId", typeof(System.Int16));
        dt.Columns.Add("Remarks", typeof(string));
        string[] strPeriodArr = StrPeriods.Split(',');
        string[] strSubjectArr = StrSubjects.Split(',');
        string[] strEmployeeArr = StrEmployees.Split(',');
        // The last split element is skipped because the period string is expected to end with a
        // comma. "3,5," splits into "3", "5" and "", giving two rows. Subjects, employees and
        // remarks must have at least as many entries.
        for (int i = 0; i < strPeriodArr.Length - 1; i++)
        {
            DataRow dr = dt.NewRow();

            // The string values are converted to the typed columns on assignment. A non-numeric or
            // out-of-range value (PeriodId is a byte, the ids are Int16) makes the assignment
            // throw.
            dr["PeriodId"] = strPeriodArr[i];
            dr["SubjectId"] = strSubjectArr[i];
            dr["EmployeeId"] = strEmployeeArr[i];
            dr["Remarks"] = arrRemarks[i];
            dt.Rows.Add(dr);
        }
        DOA = General.DateConversion(DOA);
        objDal = new CAPAdminDAL();

        // The period list keeps its trailing comma and is closed with "0", for example "3,5,0",
        // before being passed with the table. The false flag matches the 'T' case of
        // DeleteFacultyAdjustment.
        StrPeriods += "0";
        return objDal.SaveFacultyAdjustment(SerialNo, BranchId, SemesterId, Section, DOA, dt, StrPeriods, false);

    }

    /// <summary>
    /// Deletes a saved adjustment by serial number. It returns the DAL's string result.
    /// </summary>
    [Ajax.AjaxMethod]
    public string DeleteFacultyAdjustment(int SerialNo,string DeleteType)
    {
        objDal = new CAPAdminDAL();
        // Only "T" maps to false; any other value, including null, maps to true.
        bool CollectionTable = (DeleteType == "T" ? false : true);
        return objDal.DeleteFacultyAdjustment(SerialNo, CollectionTable);
    }

    /// <summary>
    /// Returns a faculty dropdown for one department, with a "-Select Faculty-" option of value 0
    /// first. Every call produces a select with the same ID, ddlFaculty.
    /// </summary>
    [Ajax.AjaxMethod]
    public string FillFaculty(int departmentId)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmpDal = new CAPEmpDAL();
        // 'T' is passed to GetEmployeeList as the second argument and is not varied by this page.
        DataTable dtEmployee = objEmpDal.GetEmployeeList(departmentId,'T');
        sb.Append("<select id='ddlFaculty'><option value='0'>-Select Faculty-</option>");
        foreach (DataRow dr in dtEmployee.Rows)
        {
            sb.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + dr["EmployeeName"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Saves a lab adjustment with one row per period and batch. Entry i of arrSubjectAndEmployee
    /// holds one "subjectId,employeeId" pair per batch, separated by '|'. It passes true as the DAL
    /// flag.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SaveLabFacultyAdjustment(int SerialNo, int BranchId, int SemesterId, int Section, string DOA, int[] arrPeriod, int noOfBatches, string[] arrSubjectAndEmployee)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("SerialNo", typeof(System.Int16));
        dt.Columns.Add("PeriodId", typeof(System.Byte));
        dt.Columns.Add("SubjectId", typeof(System.Int16));
        dt.Columns.Add("EmployeeId", typeof(System.Int16));
        dt.Columns.Add("BatchId", typeof(System.Byte));
        dt.Columns.Add("ElectiveId", typeof(System.Int16));
        dt.Columns.Add("Remarks", typeof(string));
        string strPeriod = "";
        // arrSubjectAndEmployee must have an entry for each period, and each entry must split into
        // at least noOfBatches pairs.
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            // The period list is built with a trailing comma after each period and then closed
            // with "0", giving the same format as the theory save.
            strPeriod += arrPeriod[i] + ",";
            string[] arr1 = arrSubjectAndEmployee[i].Split('|');
            for (int j = 0; j < noOfBatches; j++)
            {
                string[] arr2 = arr1[j].Split(',');
                // A subject of "0" marks an unassigned batch and adds no row. With noOfBatches 2,
                // "12,34|0,0" yields one row: subject 12, employee 34, batch 1.
                if (arr2[0] != "0")
                {
                    DataRow dr = dt.NewRow();
                    dr["PeriodId"] = arrPeriod[i];
                    dr["SubjectId"] = arr2[0];
                    dr["EmployeeId"] = arr2[1];
                    // Batch numbers are 1-based, matching the "Batch - q" headers and the BatchId
                    // filter used in the lab view.
                    dr["BatchId"] = j + 1;
                    dt.Rows.Add(dr);
                }
            }
        }
        DOA = General.DateConversion(DOA);
        objDal = new CAPAdminDAL();
        strPeriod += "0";
        return objDal.SaveFacultyAdjustment(SerialNo, BranchId, SemesterId, Section, DOA, dt, strPeriod, true);
    }


    /// <summary>
    /// Saves an elective adjustment. For each period, the three string arrays hold matching comma
    /// lists of subject, employee and elective ids. It passes true as the DAL flag.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SaveElectiveFacultyAdjustment(int SerialNo, int BranchId, int SemesterId, int Section, string DOA, int[] arrPeriod
        , string[] arrsubjectid, string[] arremployeeid, string[] arrelectiveid)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("SerialNo", typeof(System.Int16));
        dt.Columns.Add("PeriodId", typeof(System.Byte));
        dt.Columns.Add("SubjectId", typeof(System.Int16));
        dt.Columns.Add("EmployeeId", typeof(System.Int16));
        dt.Columns.Add("BatchId", typeof(System.Byte));
        dt.Columns.Add("ElectiveId", typeof(System.Int16));
        dt.Columns.Add("Remarks", typeof(string));
        string strPeriod = "";
        for (int i = 0; i < arrPeriod.Length; i++)
        {
            strPeriod += arrPeriod[i] + ",";
            // The three lists for one period are read by the same index j, so the employee and
            // elective lists must be at least as long as the subject list.
            string[] arr1 = arrsubjectid[i].Split(',');
            string[] arr2 = arremployeeid[i].Split(',');
            string[] arr3 = arrelectiveid[i].Split(',');
            for (int j = 0; j < arr1.Length; j++)
            {
                // Empty subject entries, such as one left by a trailing comma, are skipped. The
                // remaining entries become one row each, with BatchId left null.
                if (arr1[j] != string.Empty)
                {
                    DataRow dr = dt.NewRow();
                    dr["PeriodId"] = arrPeriod[i];
                    dr["SubjectId"] = arr1[j];
                    dr["EmployeeId"] = arr2[j];
                    dr["ElectiveId"] = arr3[j];
                    dt.Rows.Add(dr);
                }
            }
        }
        DOA = General.DateConversion(DOA);
        objDal = new CAPAdminDAL();
        // The period list is closed with "0" just as in the other two save methods.
        strPeriod += "0";
        return objDal.SaveFacultyAdjustment(SerialNo, BranchId, SemesterId, Section, DOA, dt, strPeriod, true);
    }
}
