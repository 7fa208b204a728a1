/*
 * Serves an academic projects page whose client script calls the Ajax methods below, each of which
 * asks a data-access object for rows and returns HTML fragments or a string array for the script
 * to place in the page. getProjects lists the projects of one course, branch, semester and section
 * with Edit links. getStudents builds a checkbox table of students with a Save or Update button.
 * getFaculty builds the guide drop-down, and getProjectDetails returns one project's guide and
 * student ids. saveProject turns a tilde-separated id string into a table for the save call; each
 * Ajax method creates its own data-access object.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;

public class Academics_Projects : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load hands this selector control the client script to run for each of its four lists.
    /// </summary>
    protected ASP.coursebranchsemester_ascx CourseBranchSemester1;
    protected HtmlInputHidden hdnProjId;

    CAPEmpDAL dal;
    CAPAdminDAL admDal;

    /// <summary>
    /// Gets the project id in getStudents only when an existing project is being edited; a non-zero
    /// count there selects the Update button instead of Save.
    /// </summary>
    ArrayList arrList = new ArrayList();

    bool allStds = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Must run on every load so the client proxy for the AjaxMethod-marked methods below is
        // emitted.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_Projects));

        // The same two client calls go to all four selectors, so course, branch, semester and
        // section are treated alike.
        CourseBranchSemester1.CourseMethods = "getFaculty();onCancelClk();";
        CourseBranchSemester1.BranchMethods = "getFaculty();onCancelClk();";
        CourseBranchSemester1.SemesterMethods = "getFaculty();onCancelClk();";
        CourseBranchSemester1.SectionMethods = "getFaculty();onCancelClk();";

    }
    [Ajax.AjaxMethod]
    public string getProjects(string courseId, string branchId, string semesterId, string sectionId,bool AllowEdit)
    {
        admDal = new CAPAdminDAL();
        StringBuilder sbProjects = new StringBuilder();
        string errormessage = "";

        // Ids arrive as strings and int.Parse throws on non-numeric text; data errors come back
        // through errormessage, where an empty string means success.
        DataTable dt = admDal.GetProjects(int.Parse(courseId), int.Parse(branchId), int.Parse(semesterId), int.Parse(sectionId), ref errormessage);
        if (errormessage == "")
        {
            sbProjects.Append("<table cellpadding='2' cellspacing='0'>");
            // Cancel clears both result divs, shows btnshow again and resizes the frame.
            sbProjects.Append("<tr><td align='left'><input type='button' class='newbuttonStyle' onclick='onNewProjectClick()' value='New Project'/></td><td align='left'><input type='button' value='Cancel' class='newbuttonStyle' onclick=\"$('#divProjects').html('');$('#divStudents').html('');$('#btnshow').show();ResizeIFrame();\"/></td></tr>");
            sbProjects.Append("</table>");
          
            // With no rows only the New Project and Cancel buttons are returned.
            if (dt.Rows.Count > 0)
            {
                sbProjects.Append("<table width='75%' id='tblProjects' class='popupTable' cellpadding='2' cellspacing='0'>");
                sbProjects.Append("<tr class='gvHeaderStyle'>");
                sbProjects.Append("<td>Sl.No</td>");
                sbProjects.Append("<td align='left'>Project Name</td>");
                sbProjects.Append("<td>Edit</td>");

                sbProjects.Append("</tr>");

                int Slno = 1;

                foreach (DataRow dr in dt.Rows)
                {
                    // The row's name carries ProjectId so the script can tell which project a row
                    // is.
                    sbProjects.Append("<tr name='" + dr["ProjectId"].ToString() + "'>");
                    sbProjects.Append("<td>" + Slno + "</td>");
                    sbProjects.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ProjectName"].ToString()) + "</td>");
                    // Edit passes the four ids and the project type to onProjEditClick; without
                    // AllowEdit the link is still written but hidden with display:none.
                    sbProjects.Append("<td><span class='spanLink' onclick=\"onProjEditClick(this,"+courseId+","+branchId+","+semesterId+","+sectionId+",'"+ dr["projecttype"].ToString() + "')\" style='display:" + (AllowEdit ?"block":"none") + "'>Edit</span></td>");
                    sbProjects.Append("</tr>");
                    Slno++;
                }

                sbProjects.Append("</table>");
            }
        }
        else
        {
            sbProjects.Append("<span class='style24'>" + errormessage + "</span>");
        }

        return sbProjects.ToString();
    }
    [Ajax.AjaxMethod]
    public string[] getProjectDetails(int projectId,int noofstudents)
    {
        // Slot 0 holds the guide id taken from the first row, or "0" when there are none, and
        // slots 1 onward hold student ids in row order. With noofstudents 4 and two rows the
        // result is guide, s1, s2, null, so noofstudents must be at least one more than the row
        // count.
        string[] arrList = new string[noofstudents];
        admDal = new CAPAdminDAL();
        StringBuilder sbStudents = new StringBuilder();
        string errormessage = string.Empty;

        DataTable dt = admDal.GetProjectDetails(projectId, ref errormessage);
        int i = 0;
        if (dt.Rows.Count > 0)
        {
            arrList[i] = dt.Rows[0]["GuideId"].ToString();
        }
        else
        {
            arrList[i] = "0";
        }
        i++;
        foreach (DataRow dr in dt.Rows)
        {  
            arrList[i] = dr["StudentId"].ToString();
            i++;
        }

        return arrList;
    }
    [Ajax.AjaxMethod]
    public string getStudents(string courseId, string branchId, string SemesterId,string sectionId,bool AllowNew,bool AllowEdit,string projectId)
    {
        admDal = new CAPAdminDAL();
        // The project being edited ("0" for a new one) decides between the Update and Save buttons below.
        if (projectId != "0")
            arrList.Add(projectId);
        StringBuilder sbStudents = new StringBuilder();
        string errormessage = "";
        DataTable dsStudents = new DataTable();

        DataTable dt = admDal.GetAllStudentsForProjects(int.Parse(courseId), int.Parse(branchId), int.Parse(SemesterId),int.Parse(sectionId),true, ref errormessage);
        if (errormessage == "")
        {
            int count = dt.Rows.Count;

            if (count > 0)
            {
                sbStudents.Append("<table width='95%' cellspacing='0'  cellpadding='2' class='popupTable' id='tblStudents'>");
             
                sbStudents.Append("<tr class='gvHeaderStyle'>");
                sbStudents.Append("<td>Sl.No</td>");
                sbStudents.Append("<td></td>");
                sbStudents.Append("<td align='left'>Roll.No</td>");
                sbStudents.Append("<td align='left'>Student Name</td>");
                sbStudents.Append("</tr>");
                int i = 1;

                foreach (DataRow dr in dt.Rows)
                {
                    sbStudents.Append("<tr>");
                    sbStudents.Append("<td>" + i + "</td>");
                    // The checkbox value is the studentid column and its name the pstudentid
                    // column, both read by the page script.
                    sbStudents.Append("<td><input type='checkbox' value='" + dr["studentid"].ToString() + "' name='" + dr["pstudentid"].ToString() + "'/></td>");
                    sbStudents.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                    sbStudents.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");
                    sbStudents.Append("</tr>");
                    i++;
                }
                // Update appears only for an existing project with AllowEdit, Save only for a new
                // one with AllowNew; editing without AllowEdit or creating without AllowNew gives
                // no button.
                if (arrList.Count>0&&AllowEdit!=false)
                {
                    sbStudents.Append("<tr><td colspan='4' align='center'><input id='btnSave' class='buttonStyle' type='button' value='Update' onclick='onSaveClick(this.value)' ></td></tr>");                 
                }
                else if (arrList.Count==0)
                {
                    if (AllowNew)
                    {
                        sbStudents.Append("<tr><td colspan='4' align='center'><input id='btnSave' class='buttonStyle' type='button' value='Save' onclick='onSaveClick(this.value)' ></td></tr>");  
                    }
                }
                sbStudents.Append("</table>");
            }
            else
            {
                sbStudents.Append("<p class='style24'> All Students are assigned / No students data found to this course,branch and semester</p>");
            }
        }
        else
        {
            sbStudents.Append("<p class='style24'>" + errormessage + "</p>");
        }
        return sbStudents.ToString();
    }
    [Ajax.AjaxMethod]
    public string getFaculty(string BranchId)
    {
        dal = new CAPEmpDAL();
        StringBuilder strfaculty = new StringBuilder();

        DataTable EmpDataTabl = dal.GetEmployeesByBranch(int.Parse(BranchId));

        // A null table gives a message instead of the list, while an empty table gives an empty
        // select.
        if (EmpDataTabl != null)
        {
            strfaculty.Append("<select id='ddlFaculty'>");
            foreach (DataRow dr in EmpDataTabl.Rows)
            {
                // Values are attribute-encoded and names HTML-encoded before going into the option
                // tags.
                strfaculty.Append("<option value='" + HttpUtility.HtmlAttributeEncode(dr["EmployeeId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</option>");
            }
            strfaculty.Append("</select>");
            

        }
        else
        {
            strfaculty.Append("<b class='style24'>Null data expected</b>");
        }
        return strfaculty.ToString();
    }
    [Ajax.AjaxMethod]
    public string saveProject(string ProjectId, string CourseId, string branchId, string semesterId,string sectionId, string empId, string projectName, string studentIds, string projecttype)
    {
        admDal = new CAPAdminDAL();


        // The name is saved in proper case whatever case the user typed.
        projectName = General.ToProperCase(projectName);

        // Ids are expected to end with a tilde, so "12~15~" splits into "12", "15" and an empty
        // last part that the loop skips. Empty input or a single id without a tilde gives Length 1
        // and the "No projects.." reply.
        string[] arr = studentIds.Split('~');

        if (arr.Length >1)
        {
            DataTable dtStudents = new DataTable();
            dtStudents.Columns.Add("ProjectId", typeof(int));
            dtStudents.Columns.Add("StudentId", typeof(int));

            for (int i = 0; i < arr.Length - 1; i++)
            {
                string temp = (string)arr[i];

                DataRow dr = dtStudents.NewRow();
                // Rows carry ProjectId 0; the real project id goes to the save call as its first
                // argument.
                dr["ProjectId"] = 0;
                dr["StudentId"] = int.Parse(temp);

                dtStudents.Rows.Add(dr);
            }

            // Char.Parse throws unless projecttype is exactly one character; the raw tilde string
            // is passed along with the table.
            string success = admDal.InsertUpdateAcademicProject(int.Parse(ProjectId), projectName, int.Parse(CourseId), int.Parse(branchId), int.Parse(semesterId), int.Parse(sectionId), int.Parse(empId),dtStudents,studentIds,Char.Parse(projecttype),"");

            return success;
        }
        else
        {
            return "No projects..";
        }
    }
}
