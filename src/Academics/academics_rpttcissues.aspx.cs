/*
 * Page class with an unused data access field and a user id starting at 0.
 */
using System;
using NsCAPDAL;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Academics_rpttcissues : System.Web.UI.Page
{
    CAPAdminDAL objAdmin;
    int strgUserId = 0;
}
