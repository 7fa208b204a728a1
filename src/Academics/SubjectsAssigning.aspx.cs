/*
 * Backs a page that assigns faculty to the subjects of a course, branch, semester and section, and
 * builds a weekly time table from those assignments. Page_Load only wires a shared selector
 * control to client script. Everything else runs through Ajax methods that return HTML fragments
 * or status strings built from CAPAdminDAL and CAPEmpDAL results. FillSubjects renders the
 * assignment grid, the faculty methods render pickers and current assignments, and the write
 * methods first refuse work when the session has no UserId. GenerateTimeTable places lab blocks,
 * then fills and shuffles theory slots, and saves one row per filled slot.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlTypes;
using NsCAPDAL;
using NsCAPDTO;
using System.IO;
using Ajax;
using System.Web.SessionState;

public partial class SubjectsAssigning : System.Web.UI.Page
{
    /// <summary>
    /// FillBranchesAndSemesters and GetAssignedFaculty reassign this shared field;
    /// GenerateTimeTable declares its own local ds, which hides it.
    /// </summary>
    DataSet ds;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(SubjectsAssigning));
        if (!IsPostBack)
        {
            // Course, semester, section and branch changes all route to the same client
            // OnChangeDropDowns() handler; these hooks are set only on the first load.
            ctlFacultyAssigning.CourseMethods = "OnChangeDropDowns()";
            ctlFacultyAssigning.SemesterMethods = "OnChangeDropDowns()";
            ctlFacultyAssigning.SectionMethods = "OnChangeDropDowns()";
            ctlFacultyAssigning.IsShowSection = true;
            ctlFacultyAssigning.BranchMethods = "OnChangeDropDowns()";
        }
    }

    [Ajax.AjaxMethod()]
    public DataSet FillBranchesAndSemesters(int CourseId)
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        // The empty DataSet is replaced at once by the DAL result, which is returned as is.
        ds = new DataSet();
        ds = objAdmin.GetBranchesAndSemestersByCourseId(CourseId);
        return ds;
    }

    [Ajax.AjaxMethod()]
    public string FillSubjects(int CourseId, int BranchId, int SemesterId, int Section, bool AllowNew, bool AllowEdit)
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        StringBuilder sbdisplay = new StringBuilder();
        // Whether a time table already exists decides the Save/Update button label and which
        // fragment follows the '~' separator.
        bool boolTimeTableExits = objAdmin.TimeTableExistenceChecking(CourseId, BranchId, SemesterId, Section);
        DataTable dtSubjects = new DataTable();
        dtSubjects = objAdmin.GetSubjects(CourseId, BranchId, SemesterId);
        if (dtSubjects != null)
        {
            if (dtSubjects.Rows.Count > 0)
            {
                // The department dropdown is built and rendered to HTML once. Its markup is then
                // copied into every subject row, with the id made unique by a row-index suffix.
                DropDownList ddlDepartments = new DropDownList();
                ddlDepartments.ID = "ddlDepartment";
                ddlDepartments.Width = Unit.Percentage(95);
                ddlDepartments.Attributes.Add("onchange", "GetEmployees(this)");
                ddlDepartments.DataTextField = "DepartmentName";
                ddlDepartments.DataValueField = "DepartmentId";
                ddlDepartments.DataSource = objAdmin.GetDepartments(0);
                ddlDepartments.DataBind();
                // The 'Select' item with value -1 is inserted after DataBind, so it stays first.
                ddlDepartments.Items.Insert(0, new ListItem("Select", "-1"));
                StringWriter swDept = new StringWriter();
                HtmlTextWriter htmlWriterDept = new HtmlTextWriter(swDept);
                ddlDepartments.RenderControl(htmlWriterDept);
                string ddlDeptHtml = htmlWriterDept.InnerWriter.ToString();
                swDept.Close();
                htmlWriterDept.Close();

                swDept = new StringWriter();
                // The faculty list box holds only a '-' item with value -1; no employee options
                // are bound here.
                ListBox ddlEmp = new ListBox();
                ddlEmp.SelectionMode = ListSelectionMode.Multiple;
                ddlEmp.ID = "ddlFaculty";
                ddlEmp.Width = Unit.Percentage(95);
                htmlWriterDept = new HtmlTextWriter(swDept);
                ddlEmp.Items.Insert(0, new ListItem("-", "-1"));
                ddlEmp.RenderControl(htmlWriterDept);
                string ddlempHtml = htmlWriterDept.InnerWriter.ToString();
                string status = "Save";
                sb.Append("<table width='100%' class='gvStyle' border='0' cellpadding='1' cellspacing='1'>");
                sbdisplay.Append("<table width='100%' class='gvStyle' border='0' cellpadding='1' cellspacing='1' id='tblDisplay'>");

                if (boolTimeTableExits)
                {
                    status = "Update";
                }
                sb.Append("<tr><td><table width='100%' border='0' id='tblSubjects'>");
                sbdisplay.Append("<tr><td><table width='100%' border='0' id='tblSubjects'>");
                // The hidden cells carry SubjectId, sessions per week, subject code and subject
                // type on each edit row without showing them.
                sb.Append("<tr class='gvHeaderStyle'><td style='display:none'>ID</td><td width='45%'>Subject</td><td width='25%'>Department</td>");
                sb.Append("<td width='20%'>Faculty</td><td width='10%' style='display:none'>S/W</td><td style='display:none'>SW</td><td style='display:none'>SubCode</td><td style='display:none'>Type</td></tr>");
                
                sbdisplay.Append("<tr class='gvHeaderStyle'><td width='45%'>Subject</td><td width='25%'>Department</td><td width='20%'>Faculty</td><td width='10%' style='display:none'>S/W</td></tr>");
                // indx starts at 1 and ties each row's controls together. Row 2 gets
                // ddlDepartment2, ddlFaculty2 and txtSessions2, and in the read-only table
                // spnDept2 and spnEmployee2.
                int indx = 1;
                foreach (DataRow dr in dtSubjects.Rows)
                {
                    sb.Append("<tr><td style='display:none'>" + dr["SubjectId"].ToString() + "</td><td>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");
                    sbdisplay.Append("<tr><td>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");

                    // Replace rewrites every occurrence of the base id in the rendered markup, not
                    // just the first.
                    sb.Append("<td>" + ddlDeptHtml.Replace("ddlDepartment", "ddlDepartment" + indx.ToString()) + "</td><td>"+ddlempHtml.Replace("ddlFaculty", "ddlFaculty" + indx.ToString())+"</td>");
                    sbdisplay.Append("<td><span id='spnDept" + indx.ToString() + "'></span></td><td><span id='spnEmployee" + indx.ToString() + "'></span></td>");
                    sb.Append("<td style='display:none'><input type='text' id='txtSessions" + indx.ToString() + "' value='" + dr["SessionsPerWeek"].ToString() + "' style='text-align:right;width:40%'></td>");
                    sbdisplay.Append("<td style='display:none'>" + dr["SessionsPerWeek"].ToString() + "</td>");
                    sb.Append("<td style='display:none'>" + dr["SessionsPerWeek"].ToString() + "</td><td style='display:none'>"+dr["SubjectCode"].ToString()+"</td><td style='display:none'>" + dr["SubjectType"].ToString() + "</td></tr>");
                
                    indx++;
                }
                sb.Append("</table></td></tr><tr><td colspan='4' align='center'><input type='button' class='buttonStyle' id='btnSave' value='" + status + "' onclick='SaveDetails(this.value)'>");
                sb.Append("&nbsp;<input type='button' class='buttonStyle' value='Cancel' onclick='OnAssignCancelClick()'/></td></tr></table>");
                // The read-only view shows an Edit button only when AllowEdit is true.
                sbdisplay.Append("</table></td></tr><tr><td colspan='4' align='center'>" + (AllowEdit ? "<input type='button'  class='buttonStyle' id='btnEdit' value='Edit' onclick='OnAssignEditClick()'>" : "") + "</td></tr></table>");
            }
            else
            {
                sb.Append("<span class='style24'>No subjects for selected Course/Branch/Semester</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>No subjects for selected Course/Branch/Semester</span>");
        }

        // The result is always two parts joined by '~'. The first is the edit grid or a
        // no-subjects message. The second is the read-only table when a time table exists, or else
        // a prompt whose text depends on AllowNew. Example: no time table and AllowNew false gives
        // '...~<center>...You don't have create permission...'.
        if (boolTimeTableExits)
        {
            sb.Append("~" + sbdisplay.ToString());
        }
        else
        {
            sb.Append("~<center><span id='spnNew'>"+(AllowNew? "Click <a href='#' onclick='OnAssignNewClick()' class='style24'>here</a> to assign":"You don't have create permission")+"</span></center>");
        }

        return sb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string FillFaculty()
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataTable dtDepartment = objAdmin.GetDepartments(0);
        CAPEmpDAL objEmp = new CAPEmpDAL();
        StringBuilder sb = new StringBuilder();
        DataTable dtFaculty = new DataTable();
        // All employees are fetched once, with department 0 and 'T', then filtered per department
        // in memory.
        dtFaculty = objEmp.GetEmployeeList(0, 'T');
        sb.Append("<div id='divaccordian'>");
        bool HasFaculty = false;
        foreach (DataRow dr in dtDepartment.Rows)
        {
            int DeptId = Convert.ToInt16(dr["DepartmentId"]);
            // A department with no matching employees gets no accordion section. If no department
            // matches, HasFaculty stays false and no Submit button is emitted.
            DataRow[] facults = dtFaculty.Select("DepartmentId=" + DeptId.ToString());
            if (facults.Length > 0)
            {
                HasFaculty = true;
                sb.Append("<h1>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</h1>");
                sb.Append("<div>");
                sb.Append("<table width='100%' class='popupTable' cellpadding='2' name='faculty' cellspacing='0' id='tbl" + DeptId + "'>");
                foreach (DataRow drEmp in facults)
                {
                    sb.Append("<tr align='left'>");
                    // The checkbox name carries the EmployeeId; the unnamed checkbox in the same
                    // row is labelled as that employee's attendance permission.
                    sb.Append("<td><input type='checkbox' name='" + drEmp["EmployeeId"].ToString() + "' class='dummy' onclick='onFacultySelect(this)'/></td>");
                    sb.Append("<td title='" + HttpUtility.HtmlEncode(drEmp["DepartmentName"].ToString()) + "'>" + HttpUtility.HtmlEncode(drEmp["EmployeeName"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(drEmp["Designation"].ToString()) + "</td>");
                    sb.Append("<td><input type='checkbox' /><label >Attendance Permission</label></td>");
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
                sb.Append("</div>");
            }
        }
        sb.Append("</div>");
        if (HasFaculty)
        {
            sb.Append("</br><input type='button' value='Submit' class='buttonStyle' onclick='onSubmitClick()'/>");
        }

        return sb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string FillEmployees(int CourseId, int BranchId, int SemesterId, string Section, int DepartmentId)
    {
        // The output is bare option markup starting with a selected '-' option of value -1,
        // followed by one option per employee in DepartmentId.
        StringBuilder sb = new StringBuilder("<option value='-1' selected='selected'>-</option>");
        foreach (DataRow dr in new CAPEmpDAL().GetEmployeeList(DepartmentId, 'T').Rows)
        {
            sb.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Read session access is requested so Session["UserId"] can be checked; a missing UserId
    /// returns the expiry message without calling the DAL.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveData(string SubjectIds, string EmployeeIds, int Section, string Sessions, int CourseId, int BranchId, int SemesterId,string strpermissions)
    {
        if (Session["UserId"] == null)
            return "Sorry, your session has expired";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        // The id, session and permission lists arrive as strings and go unparsed to
        // InsertFacultyAssigning, whose string result is returned unchanged.
        string str = objAdmin.InsertFacultyAssigning(BranchId, SemesterId, SubjectIds, EmployeeIds, Section, Sessions, strpermissions);
        return str;
    }

    [Ajax.AjaxMethod()]
    public string GetAssignedFaculty(int CourseId, int BranchId, int SemesterId, int Section)
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        ds = new DataSet();
        ds = objAdmin.GetAssignedFaculty(CourseId, BranchId, SemesterId, Section);
        // At least two tables are expected: table 0 lists assigned employees with SubjectId, and
        // table 1 lists subjects. A null result or fewer tables returns an empty string.
        if (ds != null && ds.Tables.Count > 1)
        {
            DataTable dtEmployee = ds.Tables[0];
            DataTable dtSubject = ds.Tables[1];
            sb.Append("<table width='98%' class='popupTable' cellspacing='0' cellpadding='2' id='tblSubjects'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td>Subject</td><td></td>");
            sb.Append("<td valign='top'>");
            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'><td style='width:50%'>Faculty</td><td style='width:40%'>Department</td><td></td></tr>");
            sb.Append("</table></td>");
            sb.Append("</tr>");
            int indx = 1;
            foreach (DataRow dr in dtSubject.Rows)
            {
                sb.Append("<tr align='left' name='dummy'><td>" + indx.ToString() + "</td>");
                sb.Append("<td name='" + dr["SubjectId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td>");
                // Employees are matched to this subject through a DataTable.Select filter on
                // SubjectId.
                DataRow[] emps = dtEmployee.Select("SubjectId=" + dr["SubjectId"].ToString());
                // Add Faculty passes the display index, SubjectId and subject type to showFaculty.
                sb.Append("<td><span class='spanLink' onclick=\"showFaculty(" + indx + "," + dr["SubjectId"].ToString() + ",'" + dr["subjecttype"].ToString() + "')\">Add Faculty</span></td>");
                // Each subject's nested table has id tbl_<SubjectId>. Its first row reads 'Not
                // Assigned' when no employee matches and is blank otherwise.
                sb.Append("<td valign='top'><table width='100%' cellspacing='0' cellpadding='2' class='popupTable' id='tbl_" + dr["SubjectId"].ToString() + "'>");
                sb.Append("<tr><td style='width:50%'>" + (emps.Length == 0 ? "Not Assigned" : "") + "</td><td style='width:40%'></td><td></td></tr>");
                int count = 1;
                foreach (DataRow dremp in emps)
                {
                    // The row name holds EmployeeId and the first cell's name holds
                    // attendancepermission. Delete passes the 1-based position within this
                    // subject, then SubjectId, then EmployeeId.
                    sb.Append("<tr name='" + dremp["EmployeeId"].ToString() + "' title=''><td name='" + dremp["attendancepermission"].ToString() + "'>" + HttpUtility.HtmlEncode(dremp["EmployeeName"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dremp["DepartmentName"].ToString()) + "</td>");
                    sb.Append("<td><span class='spanLink' onclick='onDeleteClick(" + count + "," + dr["SubjectId"].ToString() + "," + dremp["EmployeeId"].ToString() + ")'>Delete</td>");
                    sb.Append("</tr>");
                    count++;
                }
                sb.Append("</table></td>");
                sb.Append("</tr>");
                indx++;
            }
            // Save and Cancel are added only when at least one subject row was written.
            if (indx > 1)
            {
                sb.Append("<tr><td colspan='3' align='center' nowrap='nowrap'><input type='button' value='Save' class='buttonStyle' onclick='onSaveClick()'/>&nbsp;");
                sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='onCancelClick()'/>");
                sb.Append("</td></tr>");
            }
            sb.Append("</table>");
        }
        return sb.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string DeleteAssignedEmployee(int subjectId, int employeeId, int sectionId)
    {
        if (Session["UserId"] == null)
            return "Sorry, your session has expired";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        string str = objAdmin.DeleteAssignedFaculty(subjectId, employeeId, sectionId);
        return str;
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string GenerateTimeTable(int CourseId, int SemesterId, int BranchId, int Section, string SubjectCodes, string EmployeeIds)
    {
        if (Session["UserId"] == null)
            return "Sorry, your session has expired";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataSet ds = new DataSet();
        DataTable dt = new DataTable();
        string str = "";
        try
        {
            // Table 0 holds one row per period; table 1 holds the subjects with SubjectType,
            // SubjectCode and SessionsPerWeek.
            ds = objAdmin.GetPeriodsAndSubjects(CourseId, SemesterId, BranchId, Section);
            int periods = ds.Tables[0].Rows.Count;
            if (periods > 0)
            {
                // Column 0 is DayId, and one column follows per period, named Period plus the
                // period value. Row 0 stays empty and rows 1..6 are days 1..6, so day d is row d.
                // Later code builds names like Period5 from plain numbers, which lines up when
                // period values run 1..periods.
                dt.Columns.Add("DayId", Type.GetType("System.Int32"));
                for (int j = 0; j < periods; j++)
                {
                    dt.Columns.Add("Period" + ds.Tables[0].Rows[j]["Period"].ToString());
                }
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                for (int j = 1; j < 7; j++)
                {
                    dr = dt.NewRow();
                    dr["DayId"] = j;
                    dt.Rows.Add(dr);
                }
                // Lab subjects needing more than three sessions are collected here to get a second
                // three-period block.
                ArrayList lstDoubleSubjects = new ArrayList();

                DataRow[] targetsub = ds.Tables[1].Select("SubjectType='L'");
                //here p represents subject class row num
                int p = 0;
                // c is the first of the last three periods, where lab blocks go, and rowcnt counts
                // days that carry a lab block. Example: periods 7 gives c 5, so labs take
                // Period5..Period7.
                int c = periods - 2;
                int rowcnt = targetsub.Length;
                int t = rowcnt;

                // Lab k fills the last three periods of day k+1, so two labs occupy days 1 and 2.
                for (int k = 0; k < t; k++)
                {
                    for (int p1 = c; p1 < c + 3; p1++)
                    {
                        dt.Rows[k + 1]["Period" + p1.ToString()] = targetsub[k]["SubjectCode"].ToString();
                    }
                    if (int.Parse(targetsub[k]["SessionsPerWeek"].ToString()) > 3)
                    {
                        lstDoubleSubjects.Add(targetsub[k]["SubjectCode"]);
                        rowcnt++;
                    }
                }
                int deci = 0;
                // A second block goes to the next free day, t+d+1, in the same last three periods.
                // Once that passes day 6, it goes into periods c-3..c-1 of day 6. Example: with t
                // 1, one double lab gets its second block on day 2. With periods 7 and t 6, it
                // lands in Period2..Period4 of day 6.
                for (int d = 0; d < lstDoubleSubjects.Count; d++)
                {
                    deci = t + d + 1;
                    if (deci < 7)
                    {
                        for (int p1 = c; p1 < c + 3; p1++)
                        {
                            dt.Rows[deci]["Period" + p1.ToString()] = lstDoubleSubjects[d].ToString();
                        }
                    }
                    else
                    {
                        int beg = c - 3;
                        for (int p1 = beg; p1 < c; p1++)
                        {
                            dt.Rows[6]["Period" + p1.ToString()] = lstDoubleSubjects[d].ToString();
                        }
                    }
                }

                //for theory subjects
                String[,] strSubCodes = new string[6, periods];
                // dtFrames records each theory slot as 'day,period' with a running serial 1, 2,
                // 3... in fill order. strSubCodes keeps the same unshuffled placement, indexed by
                // day-1 and period-1.
                DataTable dtFrames = new DataTable();
                dtFrames.Columns.Add("RowNColumn", Type.GetType("System.String"));
                dtFrames.Columns.Add("SerialNo", Type.GetType("System.Int32"));
                p = 1;//start day

                int frmcnt = 1;
                int maxframecnt = 1;
                targetsub = ds.Tables[1].Select("SubjectType='T'");
                int subjectrowcnt = 0;
                if (targetsub.Length > 0)
                {
                    int d = 0;
                    // Theory subjects are laid out in order, day by day. Each subject takes
                    // SessionsPerWeek consecutive slots and runs over into the next day when a day
                    // fills.
                    int sess = int.Parse(targetsub[d]["SessionsPerWeek"].ToString());
                    string start = targetsub[d]["SubjectCode"].ToString();
                    for (int cnt = 0; d < targetsub.Length; cnt++)
                    {
                        // Days 1..rowcnt stop before period c so the lab block is left alone;
                        // later days use every period. Example: with periods 7 and rowcnt 2, days
                        // 1 and 2 get periods 1..4 and days 3..6 get periods 1..7.
                        if (p < rowcnt + 1)
                            subjectrowcnt = c;
                        else
                            subjectrowcnt = periods + 1;
                        for (int j = 1; j < subjectrowcnt; j++)
                        {
                            dt.Rows[p]["Period" + j.ToString()] = start;
                            strSubCodes[p - 1, j - 1] = start;
                            dr = dtFrames.NewRow();
                            dr["RowNColumn"] = p.ToString() + "," + j.ToString();
                            dr["SerialNo"] = frmcnt;
                            dtFrames.Rows.Add(dr);
                            frmcnt++;
                            sess--;
                            // When the current subject's sessions run out, the next subject starts
                            // in the following slot; the loop breaks after the last subject.
                            if (sess == 0)
                            {
                                d++;
                                if (d >= targetsub.Length)
                                    break;
                                sess = int.Parse(targetsub[d]["SessionsPerWeek"].ToString());
                                start = targetsub[d]["SubjectCode"].ToString();
                            }
                        }
                        if (sess <= 0)
                            d++;
                        // p stops at 6, the last day row.
                        if (p < 6)
                            p++;
                    }
                    int random = 0;
                    Random r = new Random();
                    DataTable dtRandomFrames = new DataTable();
                    dtRandomFrames.Columns.Add("RowNColumn", Type.GetType("System.String"));
                    dtRandomFrames.Columns.Add("SerialNo", Type.GetType("System.Int32"));
                    // lstSerailNo holds serials 1..frmcnt-1. Each frame draws and removes a random
                    // entry, so every frame gets a distinct serial, giving a random permutation of
                    // the theory slots.
                    ArrayList lstSerailNo = new ArrayList();
                    for (int l = 0; l < frmcnt - 1; l++)
                        lstSerailNo.Add(l + 1);
                    foreach (DataRow drRanFrame in dtFrames.Rows)
                    {
                        if (drRanFrame["SerialNo"].ToString() != "0")
                        {
                            dr = dtRandomFrames.NewRow();
                            dr["RowNColumn"] = drRanFrame["RowNColumn"].ToString();
                            int ind = r.Next(0, lstSerailNo.Count);
                            random = (int)lstSerailNo[ind];
                            lstSerailNo.RemoveAt(ind);
                            dr["SerialNo"] = random;
                            dtRandomFrames.Rows.Add(dr);
                        }
                    }
                    // For each frame, the frame that drew its serial supplies the source slot. The
                    // code first placed there, read from strSubCodes, is written into this frame's
                    // cell. Only theory slots move, so lab blocks stay put. Example: if frame
                    // '3,2' drew serial 1, frame 1's cell gets the code first placed at day 3,
                    // period 2.
                    foreach (DataRow drFrame in dtFrames.Rows)
                    {
                        targetsub = dtRandomFrames.Select("SerialNo=" + drFrame["SerialNo"]);
                        if (targetsub.Length > 0)
                        {
                            string[] str1 = targetsub[0]["RowNColumn"].ToString().Split(',');
                            int frameRow = int.Parse(str1[0]) - 1;
                            int frameColumn = int.Parse(str1[1]) - 1;
                            str1 = drFrame["RowNColumn"].ToString().Split(',');
                            int dtRow = int.Parse(str1[0]);
                            int dtColumn = int.Parse(str1[1]);
                            // dtColumn is a column index, and column 0 is DayId, so index j is the
                            // j-th period column.
                            dt.Rows[dtRow][dtColumn] = strSubCodes[frameRow, frameColumn];
                        }
                    }
                    dt.AcceptChanges();
                }

                StringBuilder sb = new StringBuilder();
                if (str == "" && dt.Rows.Count > 0)
                {
                    try
                    {
                        // SubjectCodes and EmployeeIds are parallel '|' lists, where position s
                        // pairs a code with its employee. Example: 'CS1|CS2' with '7|9' maps CS2
                        // cells to employee 9.
                        string[] codes = SubjectCodes.Split('|');
                        string[] empids = EmployeeIds.Split('|');
                        int ColIndx = dt.Columns.Count;
                        int RowIndx = dt.Rows.Count;
                        int SubjCnt = codes.Length;
                        DataTable dtTimeTable = new DataTable();
                        dtTimeTable.Columns.Add("SelectionID", Type.GetType("System.Int32"));
                        dtTimeTable.Columns.Add("SubjectCode", Type.GetType("System.String"));
                        dtTimeTable.Columns.Add("EmployeeID", Type.GetType("System.Int32"));
                        dtTimeTable.Columns.Add("DayID", Type.GetType("System.Int32"));
                        dtTimeTable.Columns.Add("Period", Type.GetType("System.Int32"));
                        int empid = 0;
                        for (int r = 1; r < RowIndx; r++)
                            for (int col = 1; col < ColIndx; col++)
                            {
                                empid = 0;
                                // The first matching code wins; a cell whose code is not in the
                                // list is saved with EmployeeID 0.
                                for (int s = 0; s < SubjCnt; s++)
                                {
                                    if (codes[s] == dt.Rows[r][col].ToString())
                                    {
                                        empid = int.Parse(empids[s]);
                                        break;
                                    }
                                }

                                // Only non-empty cells become rows, each tagged with its day row
                                // and its column index as Period.
                                if (dt.Rows[r][col].ToString() != "")
                                {
                                    DataRow dr1 = dtTimeTable.NewRow();
                                    dr1["SubjectCode"] = dt.Rows[r][col].ToString();
                                    dr1["EmployeeID"] = empid;
                                    dr1["DayId"] = r;
                                    dr1["Period"] = col;
                                    dtTimeTable.Rows.Add(dr1);
                                }
                            }
                        // SelectionID stays unset on every row, and 0 is passed as the first
                        // InsertTimeTable argument.
                        str = objAdmin.InsertTimeTable(0, CourseId, BranchId, SemesterId, Section, dtTimeTable);
                    }
                    catch (Exception ec)
                    {
                        // Errors while building or inserting come back as the message text rather
                        // than being thrown; the outer catch does the same for the layout stage.
                        str = ec.Message;
                    }
                }
            }
            else
            {
                // With no periods configured for the selection, this message is returned and
                // nothing is saved.
                str = "Enter periods for the selected semester and branch";
            }
        }
        catch (Exception ex)
        {
            str = ex.Message;
        }
        return str;
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string UpdateTimeTable(int CourseId, int BranchId, int SemesterId, int Section, string SubjectCodes, string EmployeeIds)
    {
        if (Session["UserId"] == null)
            return "Sorry, your session has expired";
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        // Codes and employee ids go straight to the DAL as given; no grid is built here, unlike
        // GenerateTimeTable.
        string str = objAdmin.UpdateTimeTable(CourseId,BranchId, SemesterId, Section, SubjectCodes, EmployeeIds);
        return str;
    }
}
