/*
 * Serves the circular box page's Ajax calls. Page_Load only registers the class with the Ajax
 * library. ShowEmployeeCirculars reads the logged-in user's id from session and asks CAPAdminDAL
 * for that user's circulars. It returns them as an HTML table string, with per-row markers for
 * unread circulars and attached files. UpdateReadStatus marks one circular as read for the same
 * session user and returns the data layer's status string. Both methods treat a user id of 0 or 1
 * as not logged in.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Text;
using NsCAPDAL;

/// <summary>
/// Summary description for Academics_circularbox
/// </summary>
public class Academics_circularbox : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh inside each Ajax method rather than in Page_Load, because Ajax calls do not
    /// rely on Page_Load having run on the same instance.
    /// </summary>
    private NsCAPDAL.CAPAdminDAL objdal;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Makes the public AjaxMethod members below callable from script on this page.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_circularbox));
    }

    #region Ajax methods
    /// <summary>
    /// This method is used to get All circulars to particular employee
    /// </summary>
    /// <returns></returns>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ShowEmployeeCirculars()
    {
        // Stays empty and is returned as an empty string when there is no usable session user.
        StringBuilder strcirculars = new StringBuilder();

        int sessionUserId = 0;
        if (Session["UserId"] != null)
        {
            sessionUserId = Convert.ToInt32(Session["UserId"]);
        }
        // Only ids above 1 proceed. A missing session value leaves 0, and an id of 1 is also
        // skipped, so both cases return an empty string.
        if (sessionUserId > 1)
        {
            objdal = new CAPAdminDAL();

            // The header row is written even when this returns null, in which case the caller gets
            // a header-only table.
            DataTable dt = objdal.GetEmployeeCirculars(sessionUserId);
            strcirculars.Append("<span class='style24'>Following circulars are below 30 days posted</span>");
            strcirculars.Append("<table width='90%' cellpadding='2' cellspacing='0' class='popupTable' id='tblcirculars'>");
            strcirculars.Append("<tr class='gvHeaderStyle'>");
            strcirculars.Append("<td>Sl.No</td>");
            strcirculars.Append("<td align='left'>Date</td>");
            strcirculars.Append("<td align='left'>Circular From</td>");
            strcirculars.Append("<td align='left'>Subject</td>");
            strcirculars.Append("<td align='left'>Description</td>");
            strcirculars.Append("<td align='left'></td>");
            strcirculars.Append("</tr>");
            // Table markup is opened above, so it is closed below in both the null and non-null
            // cases.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    int sno = 1;
                    foreach (DataRow dr in dt.Rows)
                    {
                        string strUrl = string.Empty;
                        // A row without a file extension keeps an empty strUrl, so its first cell
                        // carries an empty name attribute.
                        if (dr["FileExtension"].ToString() != string.Empty)
                        {
                            // Example: SerialNo 12 and FileExtension .pdf give the file name
                            // CR12.pdf.
                            string strfilename = "CR" + dr["SerialNo"].ToString() + dr["FileExtension"].ToString();

                            // Checks the physical file under the Circulars folder one level up.
                            // The link is then rewritten as a relative path, or dropped if the
                            // file is missing.
                            strUrl = Server.MapPath("..\\Circulars") + "/" + strfilename;
                            if (System.IO.File.Exists(strUrl))
                            {
                                strUrl = "..\\Circulars\\" + strfilename;
                            }
                            else
                            {
                                strUrl = string.Empty;
                            }
                        }
                        // The body is stored HTML-encoded, so it is decoded once here and then
                        // re-encoded for each output context below.
                        string strdecoded = Server.HtmlDecode(dr["Body"].ToString());
                        // Rows whose readstatus is false get name='new'; any other value,
                        // including an empty one, leaves the name empty.
                        strcirculars.Append("<tr name='" + (dr["readstatus"].ToString().ToLower()=="false" ? "new" : "") + "'>");
                        // The serial-number cell carries the attachment's relative path in its
                        // name attribute, or an empty string when there is none.
                        strcirculars.Append("<td name='" + strUrl + "'>" + sno + "</td>");
                        strcirculars.Append("<td align='left'>" + dr["CDate"].ToString() + "</td>");
                        strcirculars.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["CFrom"].ToString()) + "</td>");
                        strcirculars.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Circular_Subject"].ToString()) + "</td>");
                        // The full decoded body goes into the title attribute, attribute-encoded,
                        // so a hover shows the complete text while the cell shows a short form.
                        strcirculars.Append("<td align='left' title='" + HttpUtility.HtmlAttributeEncode(strdecoded) + "'>");

                        // Example: a 120-character body shows its first 50 characters plus six
                        // dots; a body of exactly 50 characters is shown whole.
                        if (strdecoded.Length > 50)
                        {

                            strcirculars.Append(HttpUtility.HtmlEncode(strdecoded.Substring(0, 50)) + "......");
                        }
                        else
                        {
                            strcirculars.Append(HttpUtility.HtmlEncode(strdecoded));
                        }

                        strcirculars.Append("</td>");
                        // The serialno value is written unquoted as the second argument of
                        // onViewCircularClick.
                        strcirculars.Append("<td><span class='spanLink' onclick='onViewCircularClick(this," + dr["serialno"].ToString() + ")'>View</span></td>");
                        strcirculars.Append("</tr>");
                        sno++;
                    }
                }
                else
                {
                    // Reached only when the data table exists but has no rows; six columns match
                    // the header.
                    strcirculars.Append("<tr><td align='left' colspan='6'>No circulars</td></tr>");
                }
            }
            strcirculars.Append("</table>");
        }

        // Returns the table markup, or an empty string when no session user was found.
        return strcirculars.ToString();

    }

    /// <summary>
    /// This method is used to update the readstatus of circular to particular employee
    /// </summary>
    /// <param name="serialno"></param>
    /// <returns></returns>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string UpdateReadStatus(int serialno)
    {
        // Starts at 0, so a missing session value is treated like no user.
        int sessionUserId = 0;
        string status = "";
        objdal = new CAPAdminDAL();
        if (Session["UserId"] != null)
        {
            sessionUserId = Convert.ToInt32(Session["UserId"]);
        }
        if (sessionUserId > 1)
        {

            // Whatever status string the data layer returns is passed back to the caller
            // unchanged.
            status = objdal.UpdateCircularReadStatus(serialno, sessionUserId);
        }
        else
        {
            // SE is returned when the session has no user id above 1, and no update is attempted.
            status = "SE";
        }
        return status;

    }
    #endregion
}
