/*
 * Serves an ASP.NET page that shows the timetable for a course, branch, semester and section, and
 * lets the user edit it in the browser through Ajax calls. On the first request, the page wires
 * the body's onload and the selector control's change events to client script. That script then
 * calls GetTimeTable with the chosen values. GetTimeTable reads one data set from CAPAdminDAL and
 * returns HTML: a grid with a row for each of days 1 to 6 and a column for each period, plus a
 * hidden id and Edit and Cancel buttons. UpdateTimeTable sends the edited subject codes back with
 * an id and returns the data layer's reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Ajax;
using System.Text;
using StudentDetails;
using NsCAPDAL;
using System.Data;



public partial class TimeTable : System.Web.UI.Page
{
    /// <summary>
    /// Both fields are assigned fresh inside each Ajax method before they are read, so no value
    /// from an earlier request is used.
    /// </summary>
    DataSet dsTimeTable;
    CAPAdminDAL dalTimeTable;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Registration makes the AjaxMethod members callable from client script; it and the
            // hooks below are set only when the request is not a postback.
            Ajax.Utility.RegisterTypeForAjax(typeof(TimeTable));
            HtmlGenericControl bodyTag = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            bodyTag.Attributes.Add("onload", "TimeTableOnLoad()");
            // All four selector changes go to the same client handler, so a change of course,
            // semester, branch or section takes the same refresh path.
            CBSTimeTable.CourseMethods = "AllOnChange()";
            CBSTimeTable.SemesterMethods = "AllOnChange()";
            CBSTimeTable.BranchMethods = "AllOnChange()";
            CBSTimeTable.SectionMethods = "AllOnChange()";
            CBSTimeTable.IsShowSection = true;
        }
    }

    [AjaxMethod]
    public string GetTimeTable(int CourseId, int BranchId, int SemesterId, int Section, bool AllowNew, bool AllowEdit)
    {
        StringBuilder tt = new StringBuilder();
        StringBuilder dropdowns = new StringBuilder();
        dalTimeTable = new CAPAdminDAL();
        dsTimeTable = new DataSet();
        int identity = 0;
        // The data layer fills identity through ref, and it ends up in the hidden hdnId input.
        // Table 0 holds scheduled entries (SubjectCode, DayId, Period), table 1 holds the subjects
        // for the dropdown, and table 2 holds periods with StartTime and EndTime; the code below
        // relies on this order.
        dsTimeTable = dalTimeTable.GetTimeTable(CourseId, SemesterId, BranchId, Section, ref identity);
        StringWriter writer = new StringWriter();
        HtmlTextWriter ddlRenderer = new HtmlTextWriter(writer);

        if (dsTimeTable.Tables.Count > 0)
        {
            if (dsTimeTable.Tables[0].Rows.Count > 0)
            {
                string subCode = dsTimeTable.Tables[0].Rows[0]["SubjectCode"].ToString();
                // The number of period rows sets the column count, and colspan adds one for the
                // Day column; for example, 7 periods give colspan 8.
                int periods = dsTimeTable.Tables[2].Rows.Count;
                tt.Append("<table width='100%' cellspacing='1' cellpadding='5' id='tblTimeTable'><tr><td colspan='" + Convert.ToString(periods + 1) + "'><span id='spnHead' style='display:none' class='subMainHead'>Click on SubjectCode to change the period subject</span></td></tr>");
                tt.Append("<tr align='left' class='gvHeaderStyle'><td style='width:10%'>Day</td>");
                for (int i = 0; i < periods; i++)
                {
                    tt.Append("<td align='center'>" + dsTimeTable.Tables[2].Rows[i]["StartTime"] + "<br>" + dsTimeTable.Tables[2].Rows[i]["EndTime"] + "</td>");
                }
                tt.Append("</tr>");

                //Create a dropdown list
                dropdowns.Append("<select id='ddlSub' style='display:none' onchange='onSelChange(this)'>");
                foreach (DataRow dr in dsTimeTable.Tables[1].Rows)
                {
                    dropdowns.Append("<option>" + dr["SubjectCode"].ToString() + "</option>");
                }
                dropdowns.Append("</select>");
                for (int i = 1; i < 7; i++)
                {
                    tt.Append("<tr align='left'><td><b>" + General.GetDay(i) + "</b></td>");
                    // Sorting the day's entries by Period lets the single cursor x walk them in
                    // step with the period columns j.
                    DataRow[] drP = dsTimeTable.Tables[0].Select("DayId=" + i.ToString(), "Period");
                    int count = drP.Length;
                    int x = 0;
                    // A cell is filled when the entry at x has period j+1, and x then advances;
                    // otherwise the cell is blank. For example, with entries for periods 2 and 4,
                    // j=0 is blank, j=1 holds period 2, j=2 is blank and j=3 holds period 4; x
                    // then equals count and the loop stops.
                    for (int j = 0; x < count && j < periods; j++)
                    {
                        if (drP[x]["Period"].ToString() == Convert.ToString(j + 1))
                        {
                            // The Replace pattern includes the following '<', so only an exact
                            // code is preselected: code CS1 matches <option>CS1< but not
                            // <option>CS10<.
                            tt.Append("<td align='center' id='" + Convert.ToString(j + 1) + "' onblur='MouseOut(this," + Convert.ToString(j + 1) + ")'><span id='spn' onclick='spanClick(this," + Convert.ToString(j+1) + ")' onmouseover='mouseOver(this)'>" + drP[x]["SubjectCode"].ToString() + "</span>" + dropdowns.ToString().Replace("<option>" + drP[x]["SubjectCode"] + "<", "<option selected>" + drP[x]["SubjectCode"] + "<")+"</td>");
                            x++;
                        }
                        else
                        {
                            tt.Append("<td>&nbsp;</td>");
                        }
                    }
                    tt.Append("</tr>");
                }
                tt.Append("<tr><td>&nbsp;</td></tr><tr><td colspan='" + Convert.ToString(periods + 1) + "'><table><tr><td><input type='hidden' id='hdnId' value='"+identity+"'/></td><td><input type='button' id='btnUpdate' value='Edit' class='buttonStyle' onclick='OnTimeTableUpdateClick(this)' style='display:" + (AllowEdit ? "block" : "none") + "'></td><td><input type='button' class='buttonStyle' id='btnCancel' value='Cancel' onclick='OnTimeTableCancelClick(this)'/></td></tr></table></td></tr>");
                tt.Append("</table>");
            }
            else
            {
                // This branch runs when the data set has tables but no scheduled entries; the
                // assign link is hidden unless AllowNew is true.
                tt.Append("<span class='style24'>Subjects are not assigned to faculties to this Course/Branch/Semester</span><br><br><span style='display:" + (AllowNew ? "block" : "none") + "'>Click<a href='SubjectsAssigning.aspx' target='capIframe' class='style24'>&nbsp;here&nbsp;</a> to assign subject(s)</span>");
            }
        }

        // When the data layer returns no tables at all, the result is an empty string.
        return tt.ToString();
    }

    [AjaxMethod]
    public string UpdateTimeTable(int SelectionId, string SubjectCodes)
    {
        dalTimeTable = new CAPAdminDAL();
        // The id and the code string built by the client pass straight through, and the data
        // layer's reply string is returned as it is.
        string result = dalTimeTable.UpdateTimeTable(SelectionId, SubjectCodes);
        return result;
    }
}
