using System.Data;
using Ajax;
using NsCAPDAL;

/// <summary>
/// Ajax methods that several pages register beside their own class (Utility.RegisterTypeForAjax(typeof(AjaxGeneral))):
/// the options, course, branch and semester lists of their plain selects.
/// </summary>
public class AjaxGeneral
{
    /// <summary>The valueField of the row of the options view whose idField is id (option 1 of SEL_Option_CAP is today, dd/MM/yyyy).</summary>
    [AjaxMethod]
    public string Get_Option_From_Value(string optionView, string nameField, string valueField, string idField, int id)
    {
        return new CAPAdminDAL().GetOptionValue(optionView, valueField, idField, id);
    }

    /// <summary>The courses (courseid, coursename).</summary>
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

    /// <summary>A course's classes (BranchId, SemesterId, Batch, noofSections): the absentees report passes each semester's batch.</summary>
    [AjaxMethod]
    public DataTable GetBranchSections(int courseId)
    {
        return new CAPAdminDAL().GetBranchSections(courseId, 0, 0);
    }
}
