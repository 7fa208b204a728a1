using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>
    /// Data access for the academic administration: classes, circulars, projects and the login.
    /// Each page area adds its members in a file of its own beside this one.
    /// </summary>
    public partial class CAPAdminDAL
    {
        /// <summary>Finds the user with this code and password; an empty table when none fits.</summary>
        public DataTable CheckUserLogin(string userCode, string password)
        {
            return DbHelper.Table("select userid, usercode, levelid, departmentid from tblusers where lower(usercode) = lower(@code) and password = encode(sha256(convert_to(@password, 'UTF8')), 'hex')",
                "code", userCode, "password", password);
        }

        /// <summary>The departments; 0 = all of them.</summary>
        public DataTable GetDepartments(int departmentId)
        {
            return DbHelper.Table(@"select departmentid as ""DepartmentId"", departmentname as ""DepartmentName"" from tbldepartments
                where @departmentId in (0, departmentid) order by departmentname", "departmentId", departmentId);
        }

        public DataTable GetCourses()
        {
            return DbHelper.Table("select courseid, coursename from tblcourses order by courseid");
        }

        /// <summary>T0 branches, T1 semesters, T2 sections (noofsections) of the course; 0 = every course.</summary>
        public DataSet GetBranchesAndSemestersByCourseId(int courseId)
        {
            return DbHelper.Set(@"select courseid, branchid, branch from tblbranches where @courseId in (0, courseid) order by branchid;
                select courseid, semesterid, semestername from tblsemesters where @courseId in (0, courseid) order by semesterid;
                select courseid, branchid, semesterid, noofsections from tblclasssections where @courseId in (0, courseid)",
                "courseId", courseId);
        }

        /// <summary>Circulars sent to the employee in the last 30 days, newest first, with the employee's read status.</summary>
        public DataTable GetEmployeeCirculars(int userId)
        {
            return DbHelper.Table(@"select c.serialno as ""SerialNo"", to_char(c.cdate, 'DD/MM/YYYY') as ""CDate"", c.cfrom as ""CFrom"",
                    c.circular_subject as ""Circular_Subject"", c.body as ""Body"", c.fileextension as ""FileExtension"", r.readstatus
                from tblcirculars c join tblcircularemployees r on r.serialno = c.serialno
                where r.employeeid = @userId and c.cdate >= current_date - 30 order by c.cdate desc, c.serialno desc",
                "userId", userId);
        }

        public string UpdateCircularReadStatus(int serialNo, int userId)
        {
            DbHelper.Execute("update tblcircularemployees set readstatus = true where serialno = @serialNo and employeeid = @userId",
                "serialNo", serialNo, "userId", userId);
            return "";
        }

        public DataTable GetProjects(int courseId, int branchId, int semesterId, int sectionId, ref string errorMessage)
        {
            try
            {
                return DbHelper.Table(@"select projectid as ""ProjectId"", projectname as ""ProjectName"", projecttype from tblprojects
                    where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and sectionid = @sectionId order by projectid",
                    "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>The project's guide and students, a row per student (one row with no student when it has none).</summary>
        public DataTable GetProjectDetails(int projectId, ref string errorMessage)
        {
            return DbHelper.Table(@"select p.guideid as ""GuideId"", s.studentid as ""StudentId"" from tblprojects p
                left join tblprojectstudents s on s.projectid = p.projectid where p.projectid = @projectId order by s.studentid",
                "projectId", projectId);
        }

        /// <summary>
        /// The class's students; pstudentid is the project a student is in (0 = none). With withProjects
        /// false only the students in no project come back.
        /// </summary>
        public DataTable GetAllStudentsForProjects(int courseId, int branchId, int semesterId, int sectionId, bool withProjects, ref string errorMessage)
        {
            try
            {
                return DbHelper.Table(@"select s.studentid, coalesce(ps.projectid, 0) as pstudentid, s.rollno, s.studentname from tblstudents s
                    left join tblprojectstudents ps on ps.studentid = s.studentid
                    where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @sectionId
                    and (@withProjects or ps.projectid is null) order by s.rollno",
                    "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "withProjects", withProjects);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>Creates the project (projectId 0) or updates it, and makes its students those of the table. "" = saved.</summary>
        public string InsertUpdateAcademicProject(int projectId, string projectName, int courseId, int branchId, int semesterId, int sectionId, int guideId, DataTable students, string studentIds, char projectType, string errorMessage)
        {
            int[] ids = students.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["StudentId"])).ToArray();
            try
            {
                if (projectId == 0)
                {
                    DbHelper.Execute(@"with p as (insert into tblprojects (projectname, courseid, branchid, semesterid, sectionid, guideid, projecttype)
                        values (@name, @courseId, @branchId, @semesterId, @sectionId, @guideId, @type) returning projectid)
                        insert into tblprojectstudents (projectid, studentid) select p.projectid, unnest(@ids) from p",
                        "name", projectName, "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId,
                        "guideId", guideId, "type", projectType.ToString(), "ids", ids);
                }
                else
                {
                    DbHelper.Execute(@"update tblprojects set projectname = @name, guideid = @guideId, projecttype = @type where projectid = @id;
                        delete from tblprojectstudents where projectid = @id;
                        insert into tblprojectstudents (projectid, studentid) select @id, unnest(@ids)",
                        "id", projectId, "name", projectName, "guideId", guideId, "type", projectType.ToString(), "ids", ids);
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
