using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>An employee's timetable and work order, and the department list (TimeTableReport, workorder).</summary>
public partial class General
{
    /// <summary>
    /// The weekly grid (Mon–Sat × periods) of an employee's timetable from CAPAdminDAL.GetTimeTable(userCode):
    /// T0 DayId, Period, Subject, ClassName. The other arguments are not used.
    /// </summary>
    public string ShowTimeTable(DataSet ds, string title, string subTitle, string footer, int mode, string closeScript)
    {
        DataTable periods = ds.Tables[0];
        if (periods.Rows.Count == 0)
            return "<span class='style24'>No periods are allotted in the time tables in force</span>";
        int last = periods.Rows.Cast<DataRow>().Max(r => Convert.ToInt32(r["Period"]));
        StringBuilder sb = new StringBuilder("<table width='100%' class='reportTable' cellpadding='2' cellspacing='0'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Day</td>");
        for (int p = 1; p <= last; p++)
            sb.Append("<td class='cellBorder' align='center'>" + p + "</td>");
        sb.Append("</tr>");
        for (int day = 1; day < 7; day++)
        {
            sb.Append("<tr><td class='cellBorder'><b>" + GetDay(day).Substring(0, 3) + "</b></td>");
            for (int p = 1; p <= last; p++)
            {
                DataRow[] rows = periods.Select("DayId=" + day + " And Period=" + p);
                sb.Append("<td class='cellBorder' align='center'>" + (rows.Length == 0 ? "&nbsp;" : string.Join("<br/>", rows.Select(r =>
                    HttpUtility.HtmlEncode(r["Subject"].ToString()) + "<br/><small>" + HttpUtility.HtmlEncode(r["ClassName"].ToString()) + "</small>"))) + "</td>");
            }
            sb.Append("</tr>");
        }
        return sb.Append("</table>").ToString();
    }

    /// <summary>An employee's work order: the individual timetable and the workload (periods a week per subject and class).</summary>
    public string FillEmployeeWorkOrder_Shift(string employeeCode)
    {
        DataSet ds = new CAPAdminDAL().GetTimeTable(employeeCode);
        StringBuilder sb = new StringBuilder(ShowTimeTable(ds, "", "", "", 0, ""));
        sb.Append("<table width='100%' class='reportTable' cellpadding='2' cellspacing='0'><tr class='reportHeading2'><td class='cellBorder'>Subject</td><td class='cellBorder'>Class</td><td class='cellBorder'>Periods / week</td></tr>");
        foreach (DataRow dr in ds.Tables[1].Rows)
            sb.Append("<tr><td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td><td class='cellBorder'>"
                + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</td><td class='cellBorder' align='right'>" + dr["Periods"] + "</td></tr>");
        sb.Append("<tr class='reportHeading2'><td class='cellBorder' colspan='2'>Total workload</td><td class='cellBorder' align='right'>"
            + ds.Tables[1].Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["Periods"])) + "</td></tr></table>");
        return sb.ToString();
    }

    /// <summary>Fills the list with the departments (value DepartmentId) after a first item (value -1) and sets its onchange script.</summary>
    public void FillDepartmentDropDown(DropDownList ddl, string firstItem, string onChange)
    {
        ddl.DataSource = new CAPAdminDAL().GetDepartments(0);
        ddl.DataTextField = "DepartmentName";
        ddl.DataValueField = "DepartmentId";
        ddl.DataBind();
        ddl.Items.Insert(0, new ListItem(firstItem, "-1"));
        ddl.Attributes["onchange"] = onChange;
    }
}
