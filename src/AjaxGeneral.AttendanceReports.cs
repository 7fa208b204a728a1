using System.Data;
using Ajax;
using NsCAPDAL;

/// <summary>Ajax methods that several pages register (Utility.RegisterTypeForAjax(typeof(AjaxGeneral))).</summary>
public partial class AjaxGeneral
{
    /// <summary>The valueField of the row of the options view whose idField is id (option 1 of SEL_Option_CAP is today, dd/MM/yyyy).</summary>
    [AjaxMethod]
    public string Get_Option_From_Value(string optionView, string nameField, string valueField, string idField, int id)
    {
        return new CAPAdminDAL().GetOptionValue(optionView, valueField, idField, id);
    }

    /// <summary>The courses (courseid, coursename): the daily attendance report's course list.</summary>
    [AjaxMethod]
    public DataTable GetCourses()
    {
        return new CAPAdminDAL().GetCourses();
    }

    /// <summary>A course's classes (BranchId, SemesterId, Batch, noofSections): the absentees report passes each semester's batch.</summary>
    [AjaxMethod]
    public DataTable GetBranchSections(int courseId)
    {
        return new CAPAdminDAL().GetBranchSections(courseId, 0, 0);
    }
}
