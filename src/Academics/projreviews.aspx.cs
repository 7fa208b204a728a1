/*
 * Runs a project review page for a project guide. Page_Load lists the guide's projects from
 * CAPAdminDAL.GetProjectsByGuideId and builds a hidden ddlExt list in the same order as
 * ddlProjects. Each ddlExt item holds the relative path of that project's review file as text and
 * value, and the path of its abstract file as title, or "-" when the file is missing on disk. The
 * two upload handlers save files under the same names that Page_Load looks for, then record the
 * extension through UpdateProjectFileExtension. Without a session user, every entry point
 * redirects to Default.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;

public partial class Academics_projreviews : System.Web.UI.Page
{
    /// <summary>
    /// Each method that needs the data access object creates it fresh.
    /// </summary>
    private CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Clears any message left from an earlier postback before handling this request.
        lblError.Text = "";
        if (!IsPostBack)
        {
            if (Session["UserId"] != null)
            {
                Int32 iFacultyId = Convert.ToInt32(Session["UserId"]);
                HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
                if (body != null)
                    body.Attributes.Add("onload", "_onBodyLoad(" + iFacultyId + ")");
                string err = "";
                objAdmin = new CAPAdminDAL();
                DataTable dt = objAdmin.GetProjectsByGuideId(iFacultyId, out err);
                if (err == "")
                {
                    ListItem li = new ListItem("-Select-", "0");
                    ddlProjects.Items.Add(li);
                    // Both lists start with a "-Select-" entry at index 0, so an index in
                    // ddlProjects names the same project in ddlExt.
                    ddlExt.Items.Add(li);

                    String filename, path;

                    foreach (DataRow dr in dt.Rows)
                    {
                        li = new ListItem(dr["ProjectName"].ToString(), dr["ProjectId"].ToString());
                        ddlProjects.Items.Add(li);

                        //Review File Extension

                        filename = "Project_" + dr["ProjectId"].ToString() + "_" + iFacultyId + dr["FileExtension"].ToString();
                        // Review files are named per project and guide, for example project 7 and
                        // faculty 15 with ".pdf" give "Project_7_15.pdf", the same name that
                        // btnUpload_Click writes.
                        path = Server.MapPath("../ProjectReviews/") + filename;
                        if (System.IO.File.Exists(path))
                            filename = "..\\ProjectReviews\\" + filename;
                        else
                            filename = "-";
                        li = new ListItem(filename, filename);

                        //Abstract file extensions

                        filename = "-";
                        // An empty abstract extension means no abstract was recorded, so the path
                        // stays "-" without checking the disk.
                        if (dr["abstractfileext"].ToString() != string.Empty)
                        {
                            filename = "abstract_" + dr["projectid"].ToString() + dr["abstractfileext"].ToString();
                            path = Server.MapPath("../ProjectAbstracts/") + filename;
                            if (System.IO.File.Exists(path))
                                filename = "..\\ProjectAbstracts\\" + filename;
                            else
                                filename = "-";
                        }
                        li.Attributes.Add("title", filename);
                        ddlExt.Items.Add(li);
                    }
                    ddlProjects.Attributes.Add("onchange", "_setLinkPath(this)");
                    // ddlExt is only a lookup table and is hidden from the user.
                    ddlExt.Style.Add("display", "none");
                }
                else
                    lblError.Text = err;
            }
            else
                Response.Redirect("~/Default.aspx");
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (Session["UserId"] != null)
        {
            string fname = reviewFile.PostedFile.FileName;

            try
            {
                int iProjectId = Convert.ToInt32(ddlProjects.SelectedValue);
                string ext = System.IO.Path.GetExtension(fname);
                // Rejects any extension listed in General.ServerExtensions; the match is
                // lower-case, so ".ASPX" is treated like ".aspx".
                if (Array.IndexOf(General.ServerExtensions, ext.ToLowerInvariant()) >= 0)
                {
                    lblError.Text = "Error : a " + ext + " file cannot be uploaded";
                    return;
                }
                // A new upload replaces any earlier review by the same guide for the project,
                // because the name depends only on the project id, the user id and the extension.
                string filepath = Server.MapPath("../ProjectReviews") + "/Project_" + iProjectId + "_" + Session["UserId"].ToString() + ext;
                reviewFile.PostedFile.SaveAs(filepath);
                objAdmin = new CAPAdminDAL();
                // The 'R' flag records a review extension, and an empty return value means
                // success.
                lblError.Text = objAdmin.UpdateProjectFileExtension(iProjectId, ext, 'R');
                if (lblError.Text == "")
                    lblError.Text = "File uploaded successfully !";
            }
            catch (Exception err)
            {
                // A non-numeric selected value or a failed save ends here, and the exception
                // message is shown to the user.
                lblError.Text = "Error : " + err.Message;
            }
        }
        else
            Response.Redirect("~/Default.aspx");
    }

    protected void btnAbstract_Click(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        string fname = abstractFile.PostedFile.FileName;
        try
        {
            int iProjectId = Convert.ToInt32(ddlProjects.SelectedValue);
            string ext = System.IO.Path.GetExtension(fname);
            if (Array.IndexOf(General.ServerExtensions, ext.ToLowerInvariant()) >= 0)
            {
                lblError.Text = "Error : a " + ext + " file cannot be uploaded";
                return;
            }
            // The abstract name has no user id, so each project keeps one abstract whoever uploads
            // it.
            string filepath = Server.MapPath("../ProjectAbstracts") + "/abstract_" + iProjectId + ext;
            abstractFile.PostedFile.SaveAs(filepath);
            objAdmin = new CAPAdminDAL();
            lblError.Text = objAdmin.UpdateProjectFileExtension(iProjectId, ext, 'A');

            if (lblError.Text == "")
                lblError.Text = "File uploaded successfully !";
        }
        catch (Exception err)
        {
            lblError.Text = "Error : " + err.Message;
        }
    }
}
