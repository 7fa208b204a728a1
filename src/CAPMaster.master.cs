using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// The master of every academic page: one copy of jQuery and jQuery UI, the shared scripts and the
/// style sheet. The pages run in the shell's frame capIframe (Home.aspx).
/// </summary>
public class CAPMaster : System.Web.UI.MasterPage
{
    protected ContentPlaceHolder MPHActiveMenu;

    protected void Page_Init(object sender, EventArgs e)
    {
        foreach (string script in new string[] { "~/Scripts/lib/jquery.js", "~/Scripts/lib/jquery-ui.js", "~/Scripts/CAPMaster.js" })
        {
            Page.Header.Controls.Add(new LiteralControl("<script type=\"text/javascript\" src=\"" + ResolveUrl(script) + "\"></script>\n"));
        }
    }

    // A page's export post (DailyAttendanceReport's ExportToExcel): ctl00 holds the report's HTML, ctl01 its message.
    protected void Page_Load(object sender, EventArgs e)
    {
        HtmlInputHidden html = (HtmlInputHidden)MPHActiveMenu.FindControl("ctl00");
        HtmlInputHidden message = (HtmlInputHidden)MPHActiveMenu.FindControl("ctl01");
        if (IsPostBack && html != null && html.Value != "")
        {
            Response.Clear();
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
            Response.Write("<html><body>" + HttpUtility.HtmlEncode(message.Value) + html.Value + "</body></html>");
            Response.End();
        }
    }
}
