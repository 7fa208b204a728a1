using System;
using System.Data;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>
/// The login that the pages send an expired session to: a staff member or a student signs in with
/// the code and password stored in tblusers and goes on to the shell.
/// </summary>
public class _Default : System.Web.UI.Page
{
    protected TextBox txtUserCode, txtPassword;
    protected Label lblMessage;

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        lblMessage.Text = Login(txtUserCode.Text, txtPassword.Text);
        if (lblMessage.Text == "")
        {
            Response.Redirect("~/Home.aspx");
        }
    }

    /// <summary>Starts the user's session; "" when signed in, else the message to show.</summary>
    public string Login(string userCode, string password)
    {
        if (userCode.Trim() == "" || password == "")
        {
            return "Enter the user code and the password";
        }
        DataTable dt = new CAPAdminDAL().CheckUserLogin(userCode.Trim(), password);
        if (dt.Rows.Count == 0)
        {
            return "Invalid user code or password";
        }
        Session["UserId"] = dt.Rows[0]["userid"];
        Session["UserCode"] = dt.Rows[0]["usercode"].ToString();
        Session["LevelId"] = dt.Rows[0]["levelid"];
        Session["DepartmentId"] = dt.Rows[0]["departmentid"];
        return "";
    }
}
