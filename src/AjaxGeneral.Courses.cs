using System.Data;
using Ajax;
using NsCAPDAL;

/// <summary>Ajax methods that several pages register: the course, branch and semester lists of plain selects.</summary>
public partial class AjaxGeneral
{
    [AjaxMethod]
    public DataTable GetCourses()
    {
        return new CAPAdminDAL().GetCourses();
    }

    /// <summary>T0 the course's branches, T1 its semesters, T2 its sections.</summary>
    [AjaxMethod]
    public DataSet GetBranchesAndSemesters(int courseId)
    {
        return new CAPAdminDAL().GetBranchesAndSemestersByCourseId(courseId);
    }
}
