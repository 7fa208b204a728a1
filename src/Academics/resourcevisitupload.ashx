<%@ WebHandler Language="C#" Class="ResourceVisitUpload" %>

using System.IO;
using System.Web;
using System.Web.SessionState;

// Stores the invitation (inv) and permission (perm) letters of a resource visit as
// ~/resourcevisits/RV<serialno>_I_<name> and RV<serialno>_P_<name> (facultyresourcevisit.aspx);
// a letter with an extension the server would run is refused.
public class ResourceVisitUpload : IHttpHandler, IReadOnlySessionState
{
    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "text/plain";
        if (context.Session["UserId"] == null) { context.Response.Write("SE"); return; }
        int serialno = int.Parse(context.Request.Form["serialno"]);
        string folder = context.Server.MapPath("~/resourcevisits");
        Directory.CreateDirectory(folder);
        foreach (string key in new string[] { "inv", "perm" })
        {
            HttpPostedFile file = context.Request.Files[key];
            if (file == null || file.ContentLength == 0) continue;
            if (System.Array.IndexOf(General.ServerExtensions, Path.GetExtension(file.FileName).ToLowerInvariant()) >= 0)
            {
                context.Response.Write("a " + Path.GetExtension(file.FileName) + " file cannot be stored ");
                continue;
            }
            string prefix = "RV" + serialno + "_" + (key == "inv" ? "I" : "P") + "_";
            foreach (string old in Directory.GetFiles(folder, prefix + "*")) File.Delete(old);
            file.SaveAs(Path.Combine(folder, prefix + Path.GetFileName(file.FileName)));
        }
        context.Response.Write("");
    }

    public bool IsReusable { get { return false; } }
}
