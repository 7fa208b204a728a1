/*
 * Serves a teaching-plan page for the signed-in employee. On first load it fills a subject list
 * from that employee's subjects. The remaining public methods are AjaxMethod calls that return
 * HTML or status strings to client script. Each selected subject value is a '~'-separated string:
 * field 0 is the subject id, field 2 the number of units and field 3 the section id. getData reads
 * the stored plan, adds a download link if a plan file exists, and appends the covered-topics
 * table from getUnitData after a '~'. It also records FacultyId, SubjectId and SectionId in
 * session, which Page_Load clears on first load.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using System.IO;
using Ajax;

public partial class Academics_TeachingPlan : System.Web.UI.Page
{
    /// <summary>
    /// Every method that uses this field assigns a new CAPEmpDAL first, so no method relies on an
    /// instance created by another.
    /// </summary>
    CAPEmpDAL dal;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so client script can call this page's
        // AjaxMethod members and those of AjaxGeneral.
        Utility.RegisterTypeForAjax(typeof(Academics_TeachingPlan));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        // Changing the subject calls client-side showData with the selected item's value, which is
        // the '~'-separated string that getData and the save methods split.
        ddlSubjects.Attributes.Add("onchange", "showData(this.value)");

        if (!IsPostBack)
        {
            dal = new CAPEmpDAL();
            string whereCondition = "";
            // A missing UserId in session becomes "0", so the lookup runs for employee 0. The
            // whereCondition passed by ref is not read afterwards.
            DataTable dt = dal.GetEmployeeSubjects( Convert.ToInt32( Session["UserId"]??"0"), ref whereCondition);
            // The placeholder occupies index 0 with value "0", which is why the counter below
            // starts at 1.
            ddlSubjects.Items.Add(new ListItem("-Select Subject-", "0"));

            if (dt != null)
            {
                int i = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    ddlSubjects.Items.Add(new ListItem(dr["Subject"].ToString(), dr["SubjectValue"].ToString()));
                    // Items[i] is the item just added because of the placeholder offset. The
                    // tooltip shows course and semester, e.g. "CourseName, SemesterName" from the
                    // row.
                    ddlSubjects.Items[i].Attributes.Add("title", dr["CourseName"].ToString() + ", " + dr["SemesterName"].ToString());
                    i++;
                }
            }

            // The master page must expose an HtmlGenericControl with id MasterBody; otherwise bdy
            // is null and the next line throws.
            HtmlGenericControl bdy = (HtmlGenericControl)Master.FindControl("MasterBody");
            bdy.Attributes.Add("onload", "_onBodyLoad()");

            // Clears the selection kept from an earlier visit; getData sets these again when a
            // subject is chosen.
            Session["FacultyId"] = null;
            Session["SubjectId"] = null;
            Session["SectionId"] = null;
        } 
    }

    /// <summary>
    /// Gets Course Teaching Plan
    /// </summary>
    /// <returns>HTML Table</returns>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string getData( string SubjetValue,bool AllowNew, bool AllowEdit,bool AllowDelete)
    {
        dal = new CAPEmpDAL();
        StringBuilder tblhtml = new StringBuilder();

        // Example: "12~x~5~3" gives subject 12, 5 units and section 3. Field 1 is not read in this
        // method.
        string[] xVals = SubjetValue.Split('~');
        // Convert.ToInt32 of a null session value yields 0.
        int EmployeeId = Convert.ToInt32(Session["UserId"]);
        int SubjectId = int.Parse(xVals[0]);
        int SectionId = int.Parse(xVals[3]);
        Session["FacultyId"] = EmployeeId;
        Session["SubjectId"] = SubjectId;
        Session["SectionId"] = SectionId;


        // Saved plan rows for this employee, subject and section; each unit is looked up in this
        // table below.
        DataTable dtPlans = dal.getTeachingPlan(EmployeeId,SubjectId, SectionId);

        if (xVals.Length > 0)
        {
            // Sets how many unit rows are drawn. With 0 only the header row is emitted and no
            // Save/Update button.
            int TotalUnits = int.Parse(xVals[2]);
            // Set true as soon as any unit has a stored row; it decides whether the button reads
            // Update or Save.
            bool isSaved = false;

            //Checking for Teaching plan File
            string fileIsthere = FileChecking(EmployeeId, SubjectId, SectionId);
            // FileChecking returns an empty string when no plan file exists, so the download link
            // appears above the table only when a file is found.
            if (fileIsthere != "")
            {
                tblhtml.Append(fileIsthere);
            }

            //Teaching plan
            tblhtml.Append("<table width='100%' id='tblData' class='gvStyle'>" +
                "<tr class='gvHeaderStyle'>" +
                "<td width='10%'>Unit</td>" +
                "<td width='25%'>Probable Date</td>" +
                "<td width='25%'>Complete Date</td>" +
                "<td width='40%'>Remarks</td></tr>");
            // Units are numbered from 1, and input ids carry the unit number. For example, unit 3
            // yields txtPDate3, txtCDate3 and txtDesc3.
            for (int i = 1; i <= TotalUnits; i++)
            {
                // A stored UnitId matches either as the plain number or as the string
                // General.ConvertIntegerToRoman returns for it. Only the first matching row is
                // used.
                DataRow[] drsNew = dtPlans.Select("UnitId='" + i + "' or unitid='" + General.ConvertIntegerToRoman(i) + "'");
                if (drsNew.Length > 0)
                {
                    isSaved = true;
                    DataRow dr = drsNew[0];
                    tblhtml.Append("<tr><td>" + i + "</td>");
                    tblhtml.Append("<td><input type='text' id='txtPDate" + i.ToString() + "' name='txtPDate" + i.ToString() +
                        "'  style='width: 50%' ");
                    // A DBNull date renders as an empty value; otherwise the column's ToString
                    // text is written.
                    tblhtml.Append("value='" + (dr["ProbableDate"] == DBNull.Value ? "" : dr["ProbableDate"].ToString()) +
                        "' /><a href='javascript:void(0)' onclick='if(self.Pop)Pop.PopCalendar(txtPDate"
                        + i.ToString() + ",true);return false;'>");
                    tblhtml.Append("<img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' ");
                    tblhtml.Append(" border='0' alt='' id='IMG" + i.ToString() + "' language='javascript' /></a></td>");

                    tblhtml.Append("<td><input type='text' id='txtCDate" + i.ToString() + "' name='txtCDate" + i.ToString() +
                        "'  style='width: 50%'");
                    // In this saved-row branch, only the completed-date box is taken out of the
                    // tab order; the probable-date box above keeps its normal tab position.
                    tblhtml.Append(" tabindex='-1' value='" + (dr["CompletedDate"] == DBNull.Value ? "" : dr["CompletedDate"].ToString()) +
                        "' /><a href='javascript:void(0)' onclick='if(self.Pop)Pop.PopCalendar(txtCDate"
                        + i.ToString() + ",true);return false;'>");
                    tblhtml.Append("<img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' ");
                    tblhtml.Append(" border='0' alt='' id='IMG" + i.ToString() + "' language='javascript' /></a></td>");

                    // Convert.ToString turns a DBNull remark into an empty string before it is
                    // HTML-encoded into the value attribute.
                    tblhtml.Append("<td><input type='text' id='txtDesc" + i.ToString() + "'  value='" + Server.HtmlEncode(Convert.ToString(dr["Remarks"])) + "'/></td></tr>");
                }
                else
                {
                    // No saved row for this unit: the same inputs are drawn empty.
                    tblhtml.Append("<tr><td>" + i + "</td>");
                    tblhtml.Append("<td><input type='text' id='txtPDate" + i.ToString() + "' name='txtPDate" + i.ToString()
                        + "'  style='width: 50%'");
                    tblhtml.Append(" tabindex='-1'/><a href='javascript:void(0)' onclick='if(self.Pop)Pop.PopCalendar(txtPDate"
                        + i.ToString() + ",true);return false;'>");
                    tblhtml.Append("<img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' ");
                    tblhtml.Append(" border='0' alt='' id='IMG" + i.ToString() + "' language='javascript' /></a></td>");

                    tblhtml.Append("<td><input type='text' id='txtCDate" + i.ToString() + "' name='txtCDate" + i.ToString()
                        + "'  style='width: 50%'");
                    tblhtml.Append(" tabindex='-1'/><a href='javascript:void(0)' onclick='if(self.Pop)Pop.PopCalendar(txtCDate"
                        + i.ToString() + ",true);return false;'>");
                    tblhtml.Append("<img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' ");
                    tblhtml.Append(" border='0' alt='' id='IMG" + i.ToString() + "' language='javascript' /></a></td>");
                    tblhtml.Append("<td><input type='text' id='txtDesc" + i.ToString() + "' /></td></tr>");
                }
            }

            // The button row appears only when there are units and AllowNew is true. Its label is
            // Update if any unit had a saved row, otherwise Save.
            if (TotalUnits > 0)
            {
                if (AllowNew)
                {
                    if (isSaved)
                    {
                        tblhtml.Append("<tr><td align='center' colspan='4'><input type='button' id='btnSave' class='buttonStyle' value='Update' onclick='OnSaveData(this.value)' /></td></tr></table>");
                    }
                    else {
                        tblhtml.Append("<tr><td align='center' colspan='4'><input type='button' id='btnSave' class='buttonStyle' value='Save' onclick='OnSaveData(this.value)' /></td></tr></table>");
                    }
                }
            }
        }
        else
        {
            tblhtml.Append("<span class='style24'>Sorry, database error !</span>~");
        }

        // The plan HTML and the covered-topics HTML are joined with '~'. Field 0 and field 3 of
        // the subject value are reused as subject and section.
        return tblhtml.ToString() + "~" + getUnitData(xVals[0], int.Parse(xVals[3]),AllowEdit,AllowDelete);
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string getUnitData_Old( string SubjectId ,int SectionId, bool AllowEdit,bool AllowDelete)
    {
        dal = new CAPEmpDAL();
        StringBuilder tableHTML = new StringBuilder();
        DataTable dt = dal.getUnitsCovered(Convert.ToInt32(Session["UserId"]), int.Parse(SubjectId), SectionId);
        int rowCount = dt.Rows.Count;
        if (rowCount > 0)
        {
            tableHTML.Append("<table width='100%' cellspacing='0' cellpadding='2' border='0' style='border-collapse:collapse'>");
            tableHTML.Append("<tr><td colspan='3'>");

            int courseCount = 0;
            // Rows are split into pages of 5. Each page is a div and only the first is shown
            // initially.
            int pageSize = 5;

            // Example: 12 rows gives Ceiling(2.4) = 3 pages.
            int pageCount = Convert.ToInt16(Math.Ceiling((double)rowCount / (double)pageSize));

            for (int k = 1; k <= pageCount; k++)
            {
                if (k == 1)
                {
                    tableHTML.Append("<div id='div1'>");
                }
                else if (k > 1)
                {
                    tableHTML.Append("<div id='div" + k.ToString() + "' style='display:none;'>");
                }

                tableHTML.Append("<table width='100%' border='0' id='tblUnit' class='gvStyle'><tr class='gvHeaderStyle'>" +
                    "<td width='5%'>Sl.No</td><td width='10%'>Date</td><td width='10%'>Unit</td><td width='10%'>Period.Nos</td><td width='55%'>Topics covered</td><td width='5%'></td><td width='5%'></td></tr>");
                for (int i = 0; i < pageSize; i++)
                {
                    // Stops the last page when rows run out. With 12 rows, page 3 shows only rows
                    // 11 and 12.
                    if (courseCount < rowCount)
                    {
                        DataRow drow = dt.Rows[courseCount];

                        // Increments the running row index and prints the new value, so serial
                        // numbers run 1, 2, 3 across all pages.
                        tableHTML.Append("<tr><td>" + (courseCount = courseCount + 1) + "</td>");
                        tableHTML.Append("<td>" + drow["DateOfTeach"].ToString() + "</td>");
                        tableHTML.Append("<td>" + drow["Unit"].ToString() + "</td>");
                        tableHTML.Append("<td>" + drow["NoOfPeriods"].ToString() + "</td>");
                        tableHTML.Append("<td>" + Server.HtmlEncode(drow["Topics"].ToString()) + "</td>");
                        // The span id carries the page number k, not the row, so rows on the same
                        // page share an id. The link is rendered but hidden when AllowEdit is
                        // false.
                        tableHTML.Append("<td><span id='spn" + k + "' class='spanLink' onclick='onEdit(this)' style='display:" + (AllowEdit ? "block" : "none") + "'>Edit</span></td>");
                        tableHTML.Append("<td><span id='spnD" + k + "' class='spanLink' onclick='onDelete(this)' style='display:" + (AllowDelete ? "block" : "none") + "'>Delete</span></td>");
                        tableHTML.Append("</tr>");
                    }
                }

                tableHTML.Append("</table></div>");
            }
            tableHTML.Append("</td></tr>");

            // Navigation appears only with more than one page. Previous starts disabled, and the
            // page list offers 1 to pageCount.
            if (pageCount > 1)
            {
                tableHTML.Append("<tr><td colspan='3'><hr/></td></tr>");
                tableHTML.Append("<tr><td style='width:10%'><a href='#' id='aPrv' " +
                    "style='text-decoration:none;' disabled='disabled'  onclick='PageNavigation(2,this)' >Previous</a></td><td style='width:10%' >" +
                     "<a href='#' id='aNext' style='text-decoration:none' onclick='PageNavigation(1,this)'>Next</a></td>");

                tableHTML.Append("<td align='right'><b>Page</b>&nbsp;&nbsp;<select id='ddlPages' style='width:15%' onchange='PageNavigation(0,this)'>");
                for (int i = 1; i <= pageCount; i++)
                {
                    tableHTML.Append("<option value='" + i.ToString() + "'>" + i.ToString() + "</option>");
                }
                tableHTML.Append("</select></td></tr>");
            }

            tableHTML.Append("</table>");
        }
        return tableHTML.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string getUnitData(string SubjectId, int SectionId, bool AllowEdit, bool AllowDelete)
    {
        dal = new CAPEmpDAL();
        StringBuilder tableHTML = new StringBuilder();
        DataTable dt = dal.getUnitsCovered(Convert.ToInt32(Session["UserId"]), int.Parse(SubjectId), SectionId);
        // A null table yields an error message, and an empty table yields "No data !", so the
        // caller always gets displayable HTML.
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                int courseCount = 1;

                // Rows sit in a 150px-high box that scrolls vertically instead of paging.
                tableHTML.Append("<div style='height:150px;overflow-y:auto'>");
                tableHTML.Append("<table width='95%' id='tblcovered' cellspacing='0' cellpadding='2' class='popupTable'>");

                tableHTML.Append("<tr class='gvHeaderStyle'>");
                tableHTML.Append("<td>Sl.No</td>");
                tableHTML.Append("<td align='left'>Date</td>");
                tableHTML.Append("<td align='left'>Session</td>");
                tableHTML.Append("<td align='left'>Unit</td>");
                tableHTML.Append("<td align='left'>Period.Nos</td>");
                tableHTML.Append("<td align='left'>Topics covered</td>");
                tableHTML.Append("<td></td>");
                tableHTML.Append("<td></td></tr>");

                foreach (DataRow drow in dt.Rows)
                {
                    // The serial number counts from 1 in row order; it is not a stored value.
                    tableHTML.Append("<tr><td>" + courseCount + "</td>");
                    tableHTML.Append("<td>" + drow["DateOfTeach"].ToString() + "</td>");
                    tableHTML.Append("<td>" + drow["sessionno"].ToString() + "</td>");
                    tableHTML.Append("<td>" + drow["Unit"].ToString() + "</td>");
                    tableHTML.Append("<td>" + drow["NoOfPeriods"].ToString() + "</td>");
                    tableHTML.Append("<td>" + Server.HtmlEncode(drow["Topics"].ToString()) + "</td>");
                    // Edit and delete icons are always emitted and only hidden with display:none
                    // when the permission flag is false.
                    tableHTML.Append("<td><div class='editimage' onclick='onEdit(this)' style='display:" + (AllowEdit ? "block" : "none") + "'></div></td>");
                    tableHTML.Append("<td><div class='deleteimage' title='delete' onclick='onDelete(this)' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td>");
                    tableHTML.Append("</tr>");
                    courseCount++;
                }

                tableHTML.Append("</table>");
                tableHTML.Append("</div>");
            }
            else
            {
                tableHTML.Append("<span class='style24'>No data !</span>");
            }
        }
        else
        {
            tableHTML.Append("<span class='style24'>Error when getting data</span>");
        }
        return tableHTML.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string saveTeachingData(string subjectId, string dates1, string dates2, string descs)
    {

        DataTable dtInfo = new DataTable();
        // Column types bound the values: subject ids must fit Int16, and unit numbers and section
        // ids must fit Byte (0–255).
        dtInfo.Columns.Add("EmployeeId", Type.GetType("System.Int16"));
        dtInfo.Columns.Add("SubjectId", Type.GetType("System.Int16"));
        dtInfo.Columns.Add("UnitId", Type.GetType("System.Byte"));
        dtInfo.Columns.Add("ProbableDate", Type.GetType("System.DateTime"));
        dtInfo.Columns.Add("CompletedDate", Type.GetType("System.DateTime"));
        dtInfo.Columns.Add("Remarks", Type.GetType("System.String"));
        dtInfo.Columns.Add("SectionId", Type.GetType("System.Byte"));

        StringBuilder dateArray = new StringBuilder();
        StringBuilder dateArray2 = new StringBuilder();

        // dates1, dates2 and descs each hold one '~'-separated piece per unit, in unit order, so
        // index i-1 belongs to unit i in all three.
        string[] xdate1 = dates1.Split('~');
        string[] xdate2 = dates2.Split('~');
        string[] xVals = subjectId.Split('~');
        string[] xdesc = descs.Split('~');
        int i = 1;

        int empId = Convert.ToInt32(Session["UserId"]);
        int subId = Convert.ToInt16(xVals[0]);
        // Convert.ToByte throws OverflowException for a section id above 255.
        byte sectionId = Convert.ToByte(xVals[3]);

        // The loop stops one short of the piece count, so the final piece is never read. For
        // example, "d1~~d3~" splits into four pieces and units 1 to 3 are processed. Input without
        // a trailing '~' drops its last unit.
        for (i = 1; i < xdate1.Length; i++)
        {
            // A unit with an empty probable date is left out entirely; in the example above, unit
            // 2 produces no row.
            if (xdate1[i - 1] != "")
            {
                DataRow drow = dtInfo.NewRow();

                drow["EmployeeId"] = empId;
                drow["SubjectId"] = subId;
                // UnitId is stored as the plain number i, which the lookup in getData matches by
                // its numeric form.
                drow["UnitId"] = i;
                drow["ProbableDate"] = General.DateConversion(xdate1[i - 1]);
                // The completed date is optional and stays DBNull when its piece is empty.
                if (xdate2[i - 1] != "")
                {
                    drow["CompletedDate"] = General.DateConversion(xdate2[i - 1]);
                }
                // xdate2 and xdesc must have at least as many pieces as xdate1, or indexing here
                // and above throws.
                drow["Remarks"] = xdesc[i - 1];
                drow["SectionId"] = sectionId;
                dtInfo.Rows.Add(drow);
            }
        }

        dal = new CAPEmpDAL();
        // The whole set of rows goes to the DAL together with the employee, subject and section
        // ids, and the DAL's result string is returned to the client unchanged.
        return dal.SaveTeachingPlan(empId, subId, sectionId, dtInfo);

    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public String saveUnitsData(string SubjectId, string UnitDate, string UnitNo, string NoOfPerds, string TopicsCovered,int sessionno)
    {

        dal = new CAPEmpDAL();
        // The incoming date text is converted with General.DateConversion before being passed on
        // as a string.
        UnitDate = General.DateConversion(UnitDate);

        string[] xVals = SubjectId.Split('~');
        int EmployeeId = Convert.ToInt32(Session["UserId"]);
        int subId = int.Parse(xVals[0]);
        int SectionId = int.Parse(xVals[3]);

        // The session value is checked after the Convert call above, which already yields 0 for
        // null. This check is what stops the save.
        if (Session["UserId"] == null)
        {
            return "User Id not found.so, Action Aborted";
        }

        return dal.SaveUnitTopic(EmployeeId, subId, UnitDate, UnitNo, NoOfPerds, TopicsCovered, SectionId,sessionno);
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public String deleteUnitData(string SubjectId, string unitDate)
    {
        dal = new CAPEmpDAL();

        // The date is split on '/' and reassembled with the first two parts swapped. For example,
        // "a/b/c" becomes "b/a/c" before it reaches DeleteUnitTopic.
        string[] xDate = unitDate.Split('/');

        if (Session["UserId"] == null)
        {
            return "User Id not found. Action Aborted";
        }

        // Only field 0 of the subject value is used; no section id is passed to the delete.
        return dal.DeleteUnitTopic(Convert.ToInt32(Session["UserId"]), int.Parse(SubjectId.Split('~')[0]), xDate[1] + "/" + xDate[0] + "/" + xDate[2]);
    }

    private string FileChecking(int EmployeeId, int SubjectId, int SectionId)
    {
        string htmlString = "";
        // The file base name joins the three ids. For example, employee 7, subject 12 and section
        // 3 gives TP_7_12_3 under the TeachingPlans folder one level up.
        string file_name = Server.MapPath("..//TeachingPlans") + "/" + "TP_" + EmployeeId + "_" + SubjectId + "_" + SectionId;
        string web_file_name = "../TeachingPlans/TP_" + EmployeeId + "_" + SubjectId + "_" + SectionId;
        bool isFileThere = true;

        // Extensions are tried in the order .doc, .docx, .rtf, .pdf. The first existing file wins,
        // so a .doc hides a .pdf of the same name.
        if (File.Exists(file_name + ".doc"))
        {
            web_file_name = web_file_name + ".doc";
        }
        else if (File.Exists(file_name + ".docx"))
        {
            web_file_name = web_file_name + ".docx";
        }
        else if (File.Exists(file_name + ".rtf"))
        {
            web_file_name = web_file_name + ".rtf";
        }
        else if (File.Exists(file_name + ".pdf"))
        {
            web_file_name = web_file_name + ".pdf";
        }
        else
        {
            isFileThere = false;
        }

        if (isFileThere)
        {
            // The link opens the file in a new window using the relative web path, not the
            // physical path.
            htmlString = "<div class='gvStyle' id='divPlanFile'>Click<a href='" + web_file_name + "' class='spanLink' target='_blank'>&nbsp;here&nbsp;</a>to download teaching plan</div>";
        }

        // An empty string signals that no plan file was found; getData checks for exactly that.
        return htmlString;
    }
}
