/*
 * Saves, lists and deletes a student's paper presentations through three Ajax methods, each of
 * which returns "SE" when the session has no UserId. getPresentations renders the list as an HTML
 * table whose Edit and Delete links pass each PPId to client handlers. SaveUpdatePresentation and
 * deletePresentation take those ids back; the data layer does all storing.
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
using System.Text;

public partial class Academics_student_paperpresent : System.Web.UI.Page
{
    /// <summary>
    /// Each method reassigns this before use.
    /// </summary>
    NsCAPDAL.CAPAdminDAL admDal;

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_student_paperpresent));
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveUpdatePresentation(string PPId, string RollNo, string AchieveDate, string Remarks)
    {
        // The session check runs before any parsing, so an expired session never reaches
        // int.Parse.
        if (Session["UserId"] == null)
            return "SE";
        string dt=AchieveDate;
        // AchieveDate must have three slash-separated parts, and the first two are swapped, so
        // "a/b/c" is sent as "b/a/c". int.Parse throws on a PPId that is not numeric.
        string[] dates=dt.Split('/');
        admDal = new NsCAPDAL.CAPAdminDAL();
        return admDal.InsertUpdateStudentPresentation(int.Parse(PPId), RollNo, dates[1]+"/"+dates[0]+"/"+dates[2], Remarks);
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string getPresentations(string RollNo)
    {
        if (Session["UserId"] == null)
            return "SE";
        string err="";
       admDal=new NsCAPDAL.CAPAdminDAL();
        StringBuilder sbresult = new StringBuilder();
        // The data layer fills err by reference; a non-empty err replaces the table with the
        // encoded message.
        DataTable dtPres = admDal.getStudentPresentations(RollNo, ref err);

        if (err == "")
        {
            if (dtPres.Rows.Count > 0)
            {
                sbresult.Append("<table width='90%' id='tblData' cellspacing='0' class='poupTable'>");
                sbresult.Append("<tr class='gvHeaderStyle'><td colspan='5'>Paper Presentations</td></tr>");
                sbresult.Append("<tr class='gvHeaderStyle'>");

                sbresult.Append("<td>Sl.No</td>");
                sbresult.Append("<td align='left'>Date</td>");
                sbresult.Append("<td align='left'>Remarks</td>");
                sbresult.Append("<td></td><td ></td>");
                sbresult.Append("</tr>");
                int slNo = 1;
                foreach (DataRow dr in dtPres.Rows)
                {
                    sbresult.Append("<tr>");
                    sbresult.Append("<td>" + slNo + "</td>");
                    sbresult.Append("<td>" + HttpUtility.HtmlEncode(dr["PresentationDate"].ToString()) + "</td>");
                    sbresult.Append("<td>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                    // Edit passes PPId as a quoted string plus the clicked element; Delete passes
                    // it unquoted, as a number.
                    sbresult.Append("<td><span class='spanLink' onclick=\"OnEditClk('" + dr["PPId"].ToString() + "',this)\">Edit</span></td>");
                    sbresult.Append("<td><span class='spanLink' onclick=\"OnDelClk(" + dr["PPId"].ToString() + ")\">Delete</span></td>");
                    sbresult.Append("</tr>");

                    slNo += 1;
                }
                sbresult.Append("</table>");
            }
            else
            {
                sbresult.Append("<b class='style24'>No paper presentations.. </b>");
            }
        }
        else
        {
            sbresult.Append("<b class='style24'>" + HttpUtility.HtmlEncode(err) + "</b>");
        }
        return sbresult.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string deletePresentation(string PPId)
    {
        if (Session["UserId"] == null)
            return "SE";
        admDal = new NsCAPDAL.CAPAdminDAL();
        // The data layer's reply is returned unchanged.
        return admDal.deleteStudentPresentation(int.Parse(PPId));
    }
}
