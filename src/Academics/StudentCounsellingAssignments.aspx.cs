/*
 * Serves a page that assigns students to a counselling staff member, with each step's drop-down
 * built as HTML by an Ajax method. On every request, Page_Load points the selector's course,
 * branch, semester and section changes at _onShowClick() and registers the page for Ajax. On first
 * load it also hooks _onBodyLoad() and hides the section picker. The department list chains to the
 * employee list through fillEmployees(), and the employee list chains to
 * fillAssignedStudentsByFaculty(). saveSaveFacultyAssignment turns the chosen student ids into a
 * table and returns the DAL's result string.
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
using Ajax;
using System.Text;

public partial class Academics_StudentCounsellingAssignments : System.Web.UI.Page
{
    CAPAdminDAL objDal;

    protected void Page_Load(object sender, EventArgs e)
    {

        // These are set before the IsPostBack check, so the callbacks are reassigned on every
        // request, postbacks included.
        CourseBranchSemester1.CourseMethods = "_onShowClick()";
        CourseBranchSemester1.BranchMethods = "_onShowClick()";
        CourseBranchSemester1.SemesterMethods = "_onShowClick()";
        CourseBranchSemester1.SectionMethods = "_onShowClick()";
        Utility.RegisterTypeForAjax(typeof(Academics_StudentCounsellingAssignments));
        if (!IsPostBack)
        {
            // The body element comes from the master page. If no control named MasterBody is
            // found, no onload handler is attached.
            System.Web.UI.HtmlControls.HtmlGenericControl body = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");

            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

            CourseBranchSemester1.IsShowSection = false;

        }
    }

    [AjaxMethod]
    public string FillDepartments()
    {

        StringBuilder strb = new StringBuilder();
        CAPAdminDAL adminDAL = new CAPAdminDAL();
        DataTable dtDepts = adminDAL.GetDepartments(0);

        strb.Append("<select onchange='fillEmployees()' id='ddlDepartments'>");
        // The placeholder carries value 0, so a department must be chosen before any real id
        // reaches FillEmployees.
        strb.Append("<option value='0' >- Select Department -</option>");
        foreach (DataRow dr in dtDepts.Rows)
        {
            strb.Append("<option value='" + dr["DepartmentId"].ToString() + "'  >");
            strb.Append(dr["DepartmentName"].ToString());
            strb.Append("</option>");
        }

        strb.Append("</select>");

        return strb.ToString();

    }

    [AjaxMethod]
    public string FillEmployees(int DeptId)
    {
        CAPEmpDAL empDAL = new CAPEmpDAL();
        StringBuilder strb = new StringBuilder();
        // There is no placeholder option here, so the first employee shows as selected as soon as
        // the list is built.
        DataTable dtAssgnEmployees = empDAL.GetEmployeeList(DeptId, 'T');

        strb.Append("<select onchange='fillAssignedStudentsByFaculty()' id='ddlStaff'>");
        foreach (DataRow dr in dtAssgnEmployees.Rows)
        {
            strb.Append("<option value='" + dr["EmployeeId"].ToString() + "'  >");
            strb.Append(dr["EmployeeName"].ToString() + " [ " + dr["EmployeeCode"].ToString() + "  ] ");
            strb.Append("</option>");
        }

        strb.Append("</select>");

        return strb.ToString();
    }

    [AjaxMethod]
    public string FillStudents(int CourseId, int Branch, int Semester, int sectionId)
    {
        StringBuilder sb = new StringBuilder();

        try
        {
            string ayid = "";
            objDal = new CAPAdminDAL();

            DataTable dt = objDal.getStudentsWithNoCounsStaffAssigned(CourseId, Branch, sectionId, ref ayid, Semester);

            sb.Append("<select id='ddlStudents' multiple  size='30' width='80%' >");
            if (dt != null && dt.Rows.Count > 0)
            {

                // Students with status 'N' go in the first group and those with 'Y' in the second,
                // each sorted by roll number. Rows with any other status appear in neither group.
                DataRow[] dr = dt.Select("assignstatus='N'", "rollno");
                if (dr.Length > 0)
                {
                    sb.Append("<optgroup label='Not assigned students'>");
                    foreach (DataRow buf in dr)
                    {
                        sb.Append("<option value='" + buf["StudentId"].ToString() + "' >");
                        sb.Append(HttpUtility.HtmlEncode(buf["RollNo"].ToString() + " " + buf["StudentName"].ToString()));
                        sb.Append("</option>");
                    }
                    sb.Append("</optgroup>");
                }

                dr = dt.Select("assignstatus='Y'", "rollno");
                if (dr.Length > 0)
                {
                    sb.Append("<optgroup label='Assigned students'>");

                    foreach (DataRow buf in dr)
                    {
                        sb.Append("<option value='" + buf["StudentId"].ToString() + "' >");
                        sb.Append(HttpUtility.HtmlEncode(buf["RollNo"].ToString() + " " + buf["StudentName"].ToString()));
                        sb.Append("</option>");
                    }
                    sb.Append("</optgroup>");
                }

            }
            else
            {
                // An empty result yields a single option with value 0 in place of student ids.
                sb.Append("<option value='0' >- no students -</option>");
            }
            sb.Append("</select>");
        }
        catch (Exception)
        {
            throw;
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string getStudentsWithCounStaffAssigned(int CourseId, int BranchId, int SemesterId, int SectionId, int EmpId)
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("<select id='ddlAssgnStudents' multiple  size='30' width='80%' >");

        objDal = new CAPAdminDAL();

        DataTable dt = objDal.getStudentsWithCounsStaffAssigned(CourseId, BranchId, SemesterId, SectionId, EmpId);


        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Lists the students already assigned to EmpId for the chosen course, branch,
                // semester and section. An empty result gives an empty select.
                sb.Append("<option value='" + dr["StudentId"].ToString() + "'>" + dr["SName"].ToString() + "</option>");
            }
        }

        sb.Append("</select>");

        return sb.ToString();

    }


    [AjaxMethod]
    public string saveSaveFacultyAssignment(string[] _arrStudentIds, int StaffId, int courseid, int branchid, int semesterid, int sectionid)
    {
        DataTable dtCFed = new DataTable();
        dtCFed.Columns.Add("StudentId", typeof(int));
        dtCFed.Columns.Add("StaffId", typeof(int));

        DataRow dr = null;
        for (int i = 0; i < _arrStudentIds.Length; i++)
        {
            // A non-numeric id throws here, before anything is passed to the DAL.
            int stuId = Convert.ToInt32(_arrStudentIds[i]);
            dr = dtCFed.NewRow();
            dr["StudentId"] = stuId;
            dr["StaffId"] = StaffId;
            dtCFed.Rows.Add(dr);
        }

        objDal = new CAPAdminDAL();
        // An empty id array still reaches the DAL as an empty table along with the staff and class
        // identifiers.
        return objDal.SaveCounsAssignedStudents(dtCFed, StaffId, courseid, branchid, semesterid, sectionid);
    }
}
