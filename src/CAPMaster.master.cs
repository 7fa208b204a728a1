using System;
using System.Web.UI;

/// <summary>
/// The master of every academic page: one copy of jQuery and jQuery UI, the shared scripts and the
/// style sheet. The pages run in the shell's frame capIframe (Home.aspx).
/// </summary>
public class CAPMaster : System.Web.UI.MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        foreach (string script in new string[] { "~/Scripts/lib/jquery.js", "~/Scripts/lib/jquery-ui.js", "~/Scripts/CAPMaster.js" })
        {
            Page.Header.Controls.Add(new LiteralControl("<script type=\"text/javascript\" src=\"" + ResolveUrl(script) + "\"></script>\n"));
        }
    }
}
