/*
 * Serves an ASP.NET page for setting a per-batch lab timetable on a class whose timetable already
 * has entries, with all work done through Ajax methods. When course, branch, semester or section
 * changes, client script calls FillBatches to get a batch dropdown. It then calls ShowTimeTable,
 * which returns a read-only grid followed by a hidden grid of subject dropdowns for editing. The
 * chosen dropdown values come back to SaveTimeTable as one delimited string, which it turns into a
 * DataTable of lab slots and a condition string for CAPAdminDAL. GetDayName takes no argument and
 * reads the _dayId field, which ShowTimeTable sets just before each call.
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
using System.IO;
using NsCAPDAL;
using Ajax;
using System.Text;
using NsCAPMessages;
using Newtonsoft.Json;

public partial class Academics_timetable_lab : System.Web.UI.Page
{
    /// <summary>
    /// _dayId is state shared between ShowTimeTable, which stores the current day number in it, and
    /// GetDayName, which reads it.
    /// </summary>
    CAPAdminDAL objDal;
    byte _dayId;

    protected void Page_Load(object sender, EventArgs e)
    {        
        // Registration runs on every request, postbacks included, unlike the client hooks below.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_timetable_lab));
        if (!IsPostBack)
        {
            HtmlGenericControl bodyTag = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            // The onload hook is added only when the master page exposes a MasterBody control.
            if (bodyTag != null)
            {
                bodyTag.Attributes.Add("onload", "_onBodyLoad()");
            }
            CourseBranchSemester1.CourseMethods = "_fillBatches()";
            CourseBranchSemester1.SemesterMethods = "_fillBatches()";
            CourseBranchSemester1.BranchMethods = "_fillBatches()";
            CourseBranchSemester1.SectionMethods = "_fillBatches()";
        }
    }

    [AjaxMethod]
    public string FillBatches(int CourseId, int SemesterId, int BranchId,int SectionId)
    {
        StringBuilder sb = new StringBuilder();
        // Batch 1 is always present, even when the data layer returns null or no rows.
        sb.Append("<select id='ddlBatch' onchange='_onDropdownChange()'><option value='1'>Batch 1</option>");
        objDal = new CAPAdminDAL();
        DataTable dtBatches = objDal.GetLabBatches(CourseId, BranchId, SemesterId, SectionId);
        if (dtBatches != null)
        {
            int batches = 1;
            // NoOfBatches from the first row sets the total, and the loop adds options 2 up to
            // that number. For example, 3 gives Batch 1, Batch 2 and Batch 3, while 0 or 1 leaves
            // Batch 1 alone.
            if (dtBatches.Rows.Count > 0)
                batches = Convert.ToInt16(dtBatches.Rows[0]["NoOfBatches"]);
            int j = 2;
            while (batches > 1)
            {
                sb.Append("<option value='" + j + "'>Batch "+j+"</option>");
                j++; 
                batches--;
            }
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [AjaxMethod]
    public string ShowTimeTable(int CourseId, int BranchId, int SemesterId, int BatchId, int SectionId,bool AllowNew,bool AllowEdit)
    {
        StringBuilder sb = new StringBuilder();
        StringBuilder sbTableSave = new StringBuilder();
        objDal = new CAPAdminDAL();
        string subjectCodes=string.Empty;
        string theorySubjects=string.Empty;
        // subjectCodes comes back through ref and is placed on the edit table's name attribute,
        // where client script can read it.
        DataSet ds = objDal.GetTimeTableDetails(CourseId, BranchId, SemesterId, SectionId, ref subjectCodes, ref theorySubjects);
        // Fewer than four tables is reported as a database error. Tables 0, 1 and 2 hold periods,
        // subjects and existing timetable entries.
        if (ds.Tables.Count >= 4)
        {
            DataTable dtPeriods = ds.Tables[0];
            DataTable dtSubjects = ds.Tables[1];
            DataTable dtTT = ds.Tables[2];
            int periods = dtPeriods.Rows.Count;
            int subjects = dtSubjects.Rows.Count;
            if (periods > 0 && subjects > 0)
            {
                // Lab slots can be set only once timetable entries exist for the class; with no
                // entries, the theory-first message is shown instead.
                if (dtTT.Rows.Count > 0)
                {
                    // The header row is built once in sbTableSave and then copied into sb with
                    // tblEdit renamed to tblShow, so the read-only and edit tables have identical
                    // columns.
                    sbTableSave.Append("<table style='display:none' width='100%'  class='innerTable' id='tblEdit' name='" + subjectCodes + "'>");
                    sbTableSave.Append("<tr class='gvHeaderStyle'><td style='width:15%'>Day of week</td>");
                    foreach (DataRow dr in dtPeriods.Rows)
                    {
                        sbTableSave.Append("<td style='width:10%'>Period " + dr["Period"].ToString() + "<br/>" + dr["StartTime"].ToString() + "<br/>" + dr["EndTime"].ToString() + "</td>");
                    }
                    sbTableSave.Append("</tr>");

                    // The dropdown lists only lab subjects (type L), each by ShortForm with
                    // SubjectId as its value. -Select- sits at index 0, and the -Theory- and
                    // -Elective- markers sit at the end; SaveTimeTable skips all three markers by
                    // their text.
                    DropDownList ddlSubjects = new DropDownList();
                    DataRow[] drSubjects = dtSubjects.Select("SubjectType='L'");
                    ddlSubjects.Items.Add("-Select-");
                    foreach (DataRow dr in drSubjects)
                    {
                        ListItem li = new ListItem(dr["ShortForm"].ToString(), dr["SubjectId"].ToString());
                        ddlSubjects.Items.Add(li);
                    }
                    ddlSubjects.Items.Add("-Theory-");
                    ddlSubjects.Items.Add("-Elective-");

                    if (dtTT.Rows.Count > 0)
                    {
                        // The SelectionId of the first entry is kept in a hidden span for client
                        // script.
                        sb.Append("<span id='spnSerialNo' style='display:none'>" + dtTT.Rows[0]["SelectionId"].ToString() + "</span>");
                        sb.Append("<span id='spnEdit'>Click <a href='#' class='spanLink' onclick='_onEditClick()'>here</a> to edit time table</span><br/>");
                        sb.Append(sbTableSave.ToString().Replace("tblEdit", "tblShow"));
                        for (byte i = 1; i < 7; i++)
                        {
                            _dayId = i;
                            string day = GetDayName();
                            sb.Append("<tr><td>" + day + "</td>");
                            sbTableSave.Append("<tr><td>" + day+ "</td>");
                            for (byte j = 1; j <= periods ; j++)
                            {
                                // The first entry found in this slot, whatever its batch, decides
                                // whether the slot shows as theory, elective or lab.
                                DataRow[] drSubject = dtTT.Select("DayId=" + i + " And Period=" + j);
                                // A fresh writer for each cell makes InnerWriter.ToString() return
                                // only this cell's dropdown, not every dropdown rendered so far.
                                StringWriter writer = new StringWriter();
                                HtmlTextWriter ddlRenderer = new HtmlTextWriter(writer);
                                // The selection is reset so the previous cell's choice does not
                                // carry over when this slot has no entry.
                                ddlSubjects.SelectedIndex = 0;
                                if (drSubject.Length > 0)
                                {
                                    string subjectId = drSubject[0]["SubjectId"].ToString();
                                    DataRow[] drSub=dtSubjects.Select("SubjectId=" + subjectId);
                                    if (drSub.Length > 0)
                                    {
                                        char subType = Convert.ToChar(drSub[0]["SubjectType"]);
                                        string val = drSub[0]["ShortForm"].ToString();
                                        // Types T, O and P all count as theory and Z as elective;
                                        // these slots show a label and preselect the matching
                                        // marker in the edit dropdown.
                                        if (subType == 'T' || subType == 'O' || subType == 'P')
                                        {
                                            sb.Append("<td>Theory</td>");
                                            val = "-Theory-";
                                        }
                                        else if (subType == 'Z')
                                        {
                                            sb.Append("<td>Elective</td>");
                                            val = "-Elective-";
                                        }
                                        else
                                        {
                                            val = "";
                                            // Any other type is a lab slot, and only the entry for
                                            // the chosen batch is shown. If only another batch has
                                            // a lab here, the cell is blank and val stays empty.
                                            DataRow[] drBatchSub = dtTT.Select("DayId=" + i + " And Period=" + j+" And BatchId="+BatchId);
                                            if (drBatchSub.Length > 0)
                                            {
                                                drSub = dtSubjects.Select("SubjectId=" + drBatchSub[0]["SubjectId"].ToString());
                                                if (drSub.Length > 0)
                                                {
                                                    val = drSub[0]["ShortForm"].ToString();
                                                }
                                                sb.Append("<td>" + val + "</td>");
                                            }
                                            else
                                            {
                                                sb.Append("<td>&nbsp;</td>");
                                            }
                                        }
                                        // When val is empty or matches no item, FindByText returns
                                        // null, IndexOf gives -1, and the dropdown renders with no
                                        // item selected.
                                        ddlSubjects.SelectedIndex = ddlSubjects.Items.IndexOf(ddlSubjects.Items.FindByText(val));
                                        ddlSubjects.RenderControl(ddlRenderer);
                                        sbTableSave.Append("<td>" + ddlRenderer.InnerWriter.ToString() + "</td>");
                                    }
                                    else
                                    {
                                        // An entry whose SubjectId is missing from the subjects
                                        // table gives an empty cell and a dropdown left at
                                        // -Select-.
                                        sb.Append("<td></td>");
                                        ddlSubjects.RenderControl(ddlRenderer);
                                        sbTableSave.Append("<td>" + ddlRenderer.InnerWriter.ToString() + "</td>");
                                    }
                                }
                                else
                                {
                                    sb.Append("<td></td>");
                                    ddlSubjects.RenderControl(ddlRenderer);
                                    sbTableSave.Append("<td>" + ddlRenderer.InnerWriter.ToString() + "</td>");
                                }
                            }
                            sb.Append("</tr>");
                            sbTableSave.Append("</tr>");
                        }
                        sb.Append("</table>");
                        // The button row spans the day column plus every period column; for
                        // example, 8 periods give colspan 9.
                        sbTableSave.Append("<tr><td colspan='" + (periods + 1) + "'>");
                        sbTableSave.Append("<input type='button' class='buttonStyle' value='Update' onclick='_onSaveClick(this)'/>&nbsp;");
                        sbTableSave.Append("<input type='button' class='buttonStyle' value='Cancel' onclick='_onCancelClick()'/>");
                        sbTableSave.Append("</td></tr>");
                        sbTableSave.Append("</table>");
                    }
                    else
                    {
                        sb.Append("<table width='100%' id='tblShow' style='display:" + (AllowEdit ? "block" : "none") + "'><tr><td>Click <a href='#' class='spanLink' onclick='_onEditClick()'> here </a> to set time table</td></tr></table>");
                        for (byte i = 1; i < 7; i++)
                        {
                            _dayId = i;
                            sbTableSave.Append("<tr><td>" + GetDayName() + "</td>");
                            for (byte j = 1; j <= periods ; j++)
                            {
                                StringWriter writer = new StringWriter();
                                HtmlTextWriter ddlRenderer = new HtmlTextWriter(writer);
                                ddlSubjects.RenderControl(ddlRenderer);
                                sbTableSave.Append("<td>" + ddlRenderer.InnerWriter.ToString() + "</td>");
                            }
                            sb.Append("</tr>");
                        }
                        sb.Append("</table>");
                        sbTableSave.Append("<tr><td colspan='" + (periods + 1) + "'>");
                        sbTableSave.Append("<input type='button' class='buttonStyle' value='Save' onclick='_onSaveClick(this)' style='display:"+ (AllowNew?"block":"none") +"'/>&nbsp;");
                        sbTableSave.Append("<input type='button' class='buttonStyle' value='Cancel' onclick='_onCancelClick()'/>");
                        sbTableSave.Append("</td></tr>");
                        sbTableSave.Append("</table>");
                    }
                }
                else
                {
                    //Saving Theory Time Table should be done first.
                    sb.Append("<span class='style24'>Please set theory time table first</span>");
                }
            }
            else
            {
                // Both messages appear when periods and subjects are both missing.
                if (periods == 0)
                    sb.Append("No periods entered. Click <a href='../Admin/periodmaster.aspx?scrid=8' target='capIframe' class='spanLink'>here</a> to add periods<br/>");
                if (subjects == 0)
                    sb.Append("No subjects entered. Click <a href='../Admin/subjects.aspx?scrid=138' target='capIframe' class='spanLink'>here</a> to add subjects<br/>");
            }
        }
        else
        {
            sb.Append("<span class='spanLink'>Database error, please contact administrator</span>");
        }
        // The read-only output comes first, then the hidden edit table. On every message path
        // sbTableSave is still empty, so only the message is returned.
        return sb.ToString()+sbTableSave.ToString();
    }

    [AjaxMethod]
    public string SaveTimeTable(int SerialNo,int CourseId, int BranchId, int SemesterId, string timetableSubjects, int BatchId,int Section,string wef)
    {
        // Each row is one lab slot. SelectionId and ElectiveId are defined as columns but not set
        // here.
        DataTable dtTimeTable = new DataTable();
        dtTimeTable.Columns.Add("SelectionId", Type.GetType("System.Int16"));
        dtTimeTable.Columns.Add("SubjectId", Type.GetType("System.Int16"));
        dtTimeTable.Columns.Add("EmployeeId", Type.GetType("System.Int16"));
        dtTimeTable.Columns.Add("DayId", Type.GetType("System.Byte"));
        dtTimeTable.Columns.Add("Period", Type.GetType("System.Byte"));
        dtTimeTable.Columns.Add("BatchId", Type.GetType("System.Byte"));
        dtTimeTable.Columns.Add("ElectiveId", Type.GetType("System.Int16"));
        // Days are separated by '|' and periods by '~', each value followed by its separator. For
        // example, "5~-Theory-~7~|-Select-~-Select-~-Select-~|" splits into two days plus an empty
        // tail.
        string[] dayTT = timetableSubjects.Split('|');
        objDal = new CAPAdminDAL();
        // Table 0 of the result supplies the faculty rows used to pick an EmployeeId for each
        // subject.
        DataSet dsTT = objDal.GetAssignedFaculty(CourseId, BranchId, SemesterId, Section);
        int periods = 0;
        bool updateDeleteList = false;
        StringBuilder sbUpdatedRows = new StringBuilder();
        DataTable dtAllFaculties = new DataTable();
        if (dsTT != null)
        {
            dtAllFaculties = dsTT.Tables[0];
            DataTable dtAllAssignFaculties = dsTT.Tables[1];
        }
        // The loop skips the element after the last '|', and the inner loop skips the one after
        // the last '~'. In the example, day 1 gives ["5","-Theory-","7",""], which counts as three
        // periods.
        for (int i = 0; i < dayTT.Length-1; i++)
        {
            bool ok = false;
            string[] periodSub = dayTT[i].Split('~');
            // periods ends up as the largest per-day period count and is passed to the data layer.
            if (periodSub.Length - 1 > periods)
                periods = periodSub.Length - 1;
            StringBuilder sbPeriod = new StringBuilder();
            // Starting the list with 0 lets every selected period be appended with a leading
            // comma.
            sbPeriod.Append("(DayId=" + Convert.ToString(i+1) + " And Period In(0");
            for (int j = 0; j < periodSub.Length - 1; j++)
            {
                // The marker values carry no subject id, so only actual lab selections become
                // rows.
                if (periodSub[j] != "-Theory-" && periodSub[j] != "-Select-" && periodSub[j] != "-Elective-")
                {
                    short subjectId = Convert.ToInt16(periodSub[j]);
                    // The faculty with the highest attendancepermission for the subject is chosen;
                    // if there is none, EmployeeId is 0.
                    DataRow[] drFaculty = dtAllFaculties.Select("subjectid=" + subjectId, "attendancepermission desc");
                    DataRow drSub = dtTimeTable.NewRow();
                    drSub["SubjectId"] = subjectId;
                    drSub["EmployeeId"] = drFaculty.Length > 0 ? drFaculty[0]["employeeid"].ToString() : "0";
                    drSub["DayId"] = i+1;
                    drSub["Period"] = j+1;
                    drSub["BatchId"] = BatchId;
                    dtTimeTable.Rows.Add(drSub);
                    sbPeriod.Append(","+Convert.ToString(j+1));
                    ok = true;
                }
            }
            if (ok)
            {
                // Each day with at least one lab selection adds a clause that matches its selected
                // periods for this batch or for a null batch.
                sbUpdatedRows.Append(sbPeriod.ToString() + ") And (BatchId=" + BatchId + " Or BatchId Is  Null)) or ");
                updateDeleteList = true;
            }
        }
        string DeleteData = string.Empty;
        if (updateDeleteList)
            DeleteData = sbUpdatedRows.ToString().Trim().Substring(0, sbUpdatedRows.Length - 3);
        wef = General.DateConversion(wef);
        // The data layer's reply string is returned unchanged.
        return objDal.SaveTimeTable(SerialNo,CourseId, BranchId, SemesterId, dtTimeTable, BatchId, Section, DeleteData,wef,periods);
    }    

    /// <summary>
    /// Maps _dayId values 1 to 6 onto Mon to Sat; any other value yields an empty string.
    /// </summary>
    private string GetDayName()
    {
        string dayName = "";
        switch (_dayId)
        {
            case 1:
                dayName = "Mon";
                break;
            case 2:
                dayName = "Tue";
                break;
            case 3:
                dayName = "Wed";
                break;
            case 4:
                dayName = "Thu";
                break;
            case 5:
                dayName = "Fri";
                break;
            case 6:
                dayName = "Sat";
                break;
        }
        return dayName;
    }


}
