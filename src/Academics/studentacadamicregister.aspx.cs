/*
 * On the first request only, fills divRegister with the academic register HTML for
 * Session["UserCode"]. When that code is missing or empty, the div is left as the markup defines
 * it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Academics_studentacadamicregister : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["UserCode"] != null && Session["UserCode"].ToString() != String.Empty)
            {
                General obj = new General();

                divRegister.InnerHtml = obj.ShowStudentAcadamicRegister(Session["UserCode"].ToString(), 0, 0, "", 0, "", 0, "", "", false, string.Empty,string.Empty);
            }
        }

    }
}
