/*
 * Keeps per-course dates for two kinds of record chosen by a one-letter code: "C" means syllabus
 * coverage dates and any other value attendance-verify dates. Page_Load reads the code from the
 * dtype query string, defaulting to "C", shows the matching heading and puts the code in the
 * heading cell's title attribute. ShowCoverageDate lists saved dates with delete icons,
 * SetCoverageDate replaces the date for every chosen semester and branch pair, and
 * DeleteCoverageDate removes one pair or all dates of a course.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;

public class Academics_setsyllabuscoveragedate : System.Web.UI.Page
{
    protected HtmlTableCell tdhead;

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_setsyllabuscoveragedate));

        // The heading is set only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            if (Request.QueryString["dtype"] != null)
            {
                tdhead.Attributes.Add("title", Request.QueryString["dtype"]);
                if (Request.QueryString["dtype"] == "C")
                {
                    tdhead.InnerText = "Set Syllabus Coverage Date";
                }
                else
                {
                    tdhead.InnerText = "Set Attendance Verify Date";
                }
            }
            else
            {
                // Without dtype the page opens in syllabus coverage mode.
                tdhead.Attributes.Add("title", "C");
                tdhead.InnerText = "Set Syllabus Coverage Date";
            }
        }
    }
    [Ajax.AjaxMethod]
    public string ShowCoverageDate(int courseid, string setfor)
    {
        StringBuilder sbDates = new StringBuilder();
        CAPAdminDAL admDal = new CAPAdminDAL();
        DataTable dt = new DataTable();

        // Only an exact "C" selects coverage dates; every other setfor reads attendance-verify
        // dates.
        if (setfor == "C")
        {
            dt = admDal.GetSyllabusCoverageDate(courseid);
        }
        else
        {
            dt = admDal.GetAttendanceVerifyDate(courseid);
        }

        // A null or empty result returns an empty string, not a table.
        if (dt != null && dt.Rows.Count > 0)
        {
            sbDates.Append("<table cellpadding='2' cellspacing='0' class='popupTable' id='tbldates'>");
            sbDates.Append("<tr class='gvHeaderStyle'>");
            sbDates.Append("<td>Sl.No</td>");
            sbDates.Append("<td align='left'>Semester</td>");
            sbDates.Append("<td align='left'>Branch</td>");
            sbDates.Append("<td align='left'>Date</td>");
            sbDates.Append("<td></td>");
            sbDates.Append("</tr>");

            int Slno = 1;

            foreach (DataRow dr in dt.Rows)
            {
                sbDates.Append("<tr>");
                sbDates.Append("<td>" + Slno + "</td>");
                sbDates.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["semestername"].ToString()) + "</td>");
                sbDates.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["branch"].ToString()) + "</td>");
                // The date column depends on the mode: enteron for coverage, verifyupto otherwise.
                sbDates.Append("<td align='left'>" + (setfor == "C" ? dr["enteron"].ToString() : dr["verifyupto"].ToString()) + "</td>");
                // Each delete icon passes its semester and branch ids to the page script.
                sbDates.Append("<td align='center'><div class='deleteimage' onclick='onDeleteSyllabusCoverageDate(" + dr["semesterid"].ToString() + "," + dr["branchid"].ToString() + ")'></div></td>");
                sbDates.Append("</tr>");
                Slno++;
            }

            sbDates.Append("</table>");
        }

        return sbDates.ToString();
    }
    [Ajax.AjaxMethod]
    public string SetCoverageDate(int courseid, int[] arrsemid, int[] arrbranchid, string date, string setfor)
    {
        string success = string.Empty;
        date = General.DateConversion(date);

        StringBuilder semesterIds = new StringBuilder();
        StringBuilder branchIds = new StringBuilder();

        DataTable dtDates = new DataTable();
        // The byte and short column types reject course or semester ids above 255 and branch ids
        // above 32767 when assigned; the converted date string must also parse into the DateTime
        // column.
        dtDates.Columns.Add("courseid", typeof(byte));
        dtDates.Columns.Add("branchid", typeof(short));
        dtDates.Columns.Add("semesterid", typeof(byte));
        dtDates.Columns.Add("enteron", typeof(DateTime));

        // One row is built per semester and branch pair, so two semesters and three branches give
        // six rows. branchIds is appended inside the inner loop and repeats: semesters 1,2 with
        // branches 4,5 give "4,5,4,5", which is harmless inside IN.
        for (int i = 0; i < arrsemid.Length; i++)
        {
            semesterIds.Append(arrsemid[i] + ",");
            for (int j = 0; j < arrbranchid.Length; j++)
            {
                branchIds.Append(arrbranchid[j] + ",");

                DataRow dr = dtDates.NewRow();
                dr["courseid"] = courseid;
                dr["branchid"] = arrbranchid[j];
                dr["semesterid"] = arrsemid[i];
                dr["enteron"] = date;
                dtDates.Rows.Add(dr);
            }
        }

        string query = string.Empty;
        // The delete clears existing dates for the chosen pairs and is handed with the new rows to
        // the save call in one step.
        if (setfor == "C")
        {
            query = "delete from tblsyllabuscoveragedate where courseid=" + courseid + " and branchid in(" + branchIds.ToString().TrimEnd(',') + ") and semesterid in(" + semesterIds.ToString().TrimEnd(',') + ")";
        }
        else
        {
            query = "delete from tblattendanceverifydate where courseid=" + courseid + " and branchid in(" + branchIds.ToString().TrimEnd(',') + ") and semesterid in(" + semesterIds.ToString().TrimEnd(',') + ")";
        }

        CAPAdminDAL admDal = new CAPAdminDAL();
        // char.Parse requires setfor to be exactly one character.
        success = admDal.SaveSyllabusCoverageDate(query, dtDates, char.Parse(setfor));
        return success;
    }
    [Ajax.AjaxMethod]
    public string DeleteCoverageDate(int courseid, int semesterid, int branchid, string setfor)
    {
        string query = string.Empty;
        if (setfor == "C")
        {
            query = "delete from tblsyllabuscoveragedate where courseid=" + courseid;
        }
        else
        {
            query = "delete from tblattendanceverifydate where courseid=" + courseid;
        }

        // A semester id of zero or more narrows the delete to one branch and semester; a negative
        // one removes every date of the course in that mode.
        if (semesterid >= 0)
        {
            query = query + " and branchid=" + branchid + " and semesterid=" + semesterid;
        }

        CAPAdminDAL admDal = new CAPAdminDAL();
        return admDal.DeleteSyllabusCoverageDate(query);
    }
}
