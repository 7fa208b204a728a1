/*
 * Lists, saves and deletes the signed-in user's resource visit records through Ajax methods whose
 * HTML or status strings the browser uses directly. Each method reads Session["UserId"] and
 * returns "SE" when it is absent, which is why each is registered with read access to session
 * state. The listing's edit and delete icons pass each row's serialno to client routines, and the
 * save and delete methods each take a serialno in turn.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class Academics_facultyresourcevisit : System.Web.UI.Page
{
    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no postback check, registration happens on every request.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_facultyresourcevisit));
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// The three flags come from the caller and only decide which buttons and icons are emitted.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillFacultyResourceVisits(bool allownew, bool allowedit, bool allowdelete)
    {
        StringBuilder htmltext = new StringBuilder();
        if (Session["UserId"] != null)
        {
            int userid = 0;
            userid = Convert.ToInt32(Session["UserId"]);
            NsCAPDAL.CAPAdminDAL ObjDAL = new NsCAPDAL.CAPAdminDAL();

            DataTable dt = ObjDAL.GetFacultyResourceVisits(userid);
            // A null table yields an error message. An empty table yields only the Add New button
            // (when allowed) and no grid.
            if (dt != null)
            {
                if (allownew)
                    htmltext.Append("<table width='90%'><tr><td align='center'><input type='button' value='Add New' class='newbuttonStyle' onclick='onShowVisitDialogClick(0,null)'/></td></tr></table></br>");               
                if (dt.Rows.Count > 0)
                {
                    htmltext.Append("<table width='90%' cellpadding='2' cellspacing='0' class='popupTable' id='tblvisits'>");
                    htmltext.Append("<tr class='gvHeaderStyle'>");
                    htmltext.Append("<td align='center'>Sl.No</td>");
                    htmltext.Append("<td align='left'>Specialization</td>");
                    htmltext.Append("<td align='left'>Organization</td>");
                    htmltext.Append("<td align='left'>Place</td>");
                    htmltext.Append("<td align='center'>Date</td>");
                    htmltext.Append("<td></td>");
                    htmltext.Append("<td></td>");
                    htmltext.Append("</tr>");
                    // Rows are numbered from 1 in table order, independent of serialno.
                    int count = 1;
                    foreach (DataRow dr in dt.Rows)
                    {
                        htmltext.Append("<tr>");
                        htmltext.Append("<td align='center'>" + count + "</td>");
                        htmltext.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["specialization"].ToString()) + "</td>");
                        htmltext.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["organization"].ToString()) + "</td>");
                        htmltext.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["venuename"].ToString()) + "</td>");
                        // The date cell is the column value's default string form and is not
                        // HTML-encoded, unlike the text cells before it.
                        htmltext.Append("<td align='left'>" + (dr["vdate"].ToString()) + "</td>");
                        htmltext.Append("<td align='center'>");
                       
                        if (allowedit)
                            htmltext.Append("<div class='editimage' onclick='onShowVisitDialogClick(" + (dr["serialno"].ToString()) + ",this)'></div>");
                        htmltext.Append("</td>");
                        htmltext.Append("<td align='center'>");
                        if (allowdelete)
                            htmltext.Append("<div class='deleteimage' onclick='onDeleteVisitClick(" + (dr["serialno"].ToString()) + ")'></div>");
                        htmltext.Append("</td>");
                        htmltext.Append("</tr>");
                        count++;
                    }
                    htmltext.Append("</table>");
                }
            }
            else
            {
                htmltext.Append("<span class='style24'>" + "Error while getting data" + "</span>");
            }
        }
        else
        {
            // "SE" is the status string the client receives when no user id is in session.
            htmltext.Append("SE");
        }
        return htmltext.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveFacultyResourceVisit(int serialno, string specialization, string organization, string place, 
        string visitdate, string invfilename, string permissionfilename)
    {
        string ret = string.Empty;
        if (Session["UserId"] != null)
        {
            Int32 userid = Convert.ToInt32(Session["UserId"]);
            NsCAPDAL.CAPAdminDAL ObjDAL = new NsCAPDAL.CAPAdminDAL();
            // The visit date is passed through General.DateConversion before it reaches the DAL,
            // and the DAL's result string is returned as it comes.
            visitdate = General.DateConversion(visitdate);
            ret = ObjDAL.InsertUpdateFacultyResourceVisit(serialno, userid, specialization, organization, place, visitdate, invfilename, permissionfilename);
        }
        else
            ret = "SE";
        return ret;
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string DeleteResourceVisit(int serialno)
    {
        string ret = string.Empty;
        if (Session["UserId"] == null)
            return "SE";
        NsCAPDAL.CAPAdminDAL ObjDAL = new NsCAPDAL.CAPAdminDAL();
        ret = ObjDAL.DeleteFacultyResourceVisit(serialno, Convert.ToInt32(Session["UserId"]));
        // Files are removed only when the DAL returns an empty string. For example, serialno 7
        // clears files starting with "RV7_" in the resourcevisits folder, and that call's result
        // becomes the return value.
        if (ret == string.Empty)
        {
            ret=General.DeleteFilesInFolder("resourcevisits","RV"+serialno+"_");
        }
        return ret;
    }
    
    #endregion
}
