using System;
using System.Data;
using System.Text;
using System.Web;

public partial class General
{
    /// <summary>
    /// The logged-in faculty's subjects as the select ddlsubject: the value is the subject, the option's sectionid
    /// attribute its section.
    /// </summary>
    public static string LoadFacultySubjects()
    {
        object userId = HttpContext.Current.Session["UserId"];
        if (userId == null)
            return "SE";
        StringBuilder select = new StringBuilder("<select id='ddlsubject' onchange='loadSubjectAssignments()'><option value='-1'>-Select-</option>");
        foreach (DataRow dr in new NsCAPDAL.CAPAdminDAL().GetFacultySubjects(Convert.ToInt32(userId)).Rows)
        {
            select.Append("<option value='" + dr["subjectid"] + "' sectionid='" + dr["sectionid"] + "'>" + HttpUtility.HtmlEncode(dr["subjectname"] + " - "
                + dr["coursename"] + " " + dr["branch"] + " " + dr["semestername"] + " " + GetSectionName(Convert.ToInt32(dr["sectionid"]))) + "</option>");
        }
        return select.Append("</select>").ToString();
    }
}
