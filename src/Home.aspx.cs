using System;

/// <summary>The shell: a menu of the academic pages and the frame capIframe that shows them.</summary>
public class Home : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            Response.Redirect("~/Default.aspx");
        }
    }
}
