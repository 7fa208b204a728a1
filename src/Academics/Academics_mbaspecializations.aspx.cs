/*
 * Serves an admin page for MBA specializations grouped by elective area. The first page load fills
 * the elective dropdown and wires client script. Three Ajax methods let that script list, save and
 * delete specializations through CAPAdminDAL. The listing comes back as an HTML table string whose
 * Edit and Delete links call the page's client functions with a row position and a serial number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlTypes;
using NsCAPDAL;
using NsCAPDTO;
using Ajax;

public partial class Academics_mbaspecializations : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns a fresh instance before use, rather than relying on the one set in
    /// Page_Load, which only runs on non-postback loads.
    /// </summary>
    private CAPAdminDAL objAdmin;
	  protected void Page_Load(object sender, EventArgs e)
    {
        // Registration sits before the postback check, so it runs on every request.
        Utility.RegisterTypeForAjax(typeof(Academics_mbaspecializations));
        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetMBAElectiveAreas();
            // A placeholder row with ElectiveId 0 goes in at index 0, so the list opens on a
            // prompt rather than the first real area.
            DataRow dr = dt.NewRow();
            dr["ElectiveId"] = 0;
            dr["ElectiveArea"] = "-Select Elective Area-";
            dt.Rows.InsertAt(dr, 0);
            ddlElective.DataTextField = "ElectiveArea";
            ddlElective.DataValueField = "ElectiveId";
            ddlElective.DataSource = dt;
            ddlElective.DataBind();
            ddlElective.Attributes.Add("onchange", "_fillSpecializations(this)");
            // The onload hook is added only when the master page exposes a MasterBody control;
            // otherwise it is skipped.
            HtmlGenericControl hg=(HtmlGenericControl)Master.FindControl("MasterBody");
            if(hg!=null)
            {
                hg.Attributes.Add("onload","_onBodyLoad()");
            }
        }
    }
    
    [Ajax.AjaxMethod()]
    public string SaveSpecialization(int SerialNo,string Specialization,int ElectiveId,int SequenceId)
    {
        objAdmin = new CAPAdminDAL();
        return objAdmin.SaveMBASpecialization(SerialNo,Specialization,ElectiveId, SequenceId);
    }
    
    [Ajax.AjaxMethod()]
    public string ShowSpecializations(int ElectiveId)
    {
        StringBuilder sb=new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetMBASpecializations(ElectiveId);
        // A null or empty result returns an empty string, not an empty table.
        if(dt!=null && dt.Rows.Count>0)
        {
            sb.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2' id='tblDetails'>");
            sb.Append("<tr class='gvHeaderStyle'><td style='width:5%'>Seq.No</td>");
            sb.Append("<td align='left' style='width:50%'>Specialization</td>");
            sb.Append("<td style='width:10%'></td><td></td></tr>");
            int i=1;
            foreach(DataRow dr in dt.Rows)
            {
                int SerialNo=Convert.ToInt32(dr["SerialNo"]);
                sb.Append("<tr>");
                sb.Append("<td>"+dr["SequenceId"].ToString()+"</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Specialization"].ToString()) + "</td>");
                // Edit passes the 1-based display position and the element, and carries SerialNo
                // in the title attribute; Delete passes SerialNo directly. Example: the third row
                // with SerialNo 42 emits _onEditClick(3,this) with title '42'.
                sb.Append("<td><span class='spanLink' onclick='_onEditClick(" + i + ",this)' title='" + SerialNo + "'>Edit</span></td>");
                sb.Append("<td><span class='spanLink' onclick='_onDeleteClick(" + SerialNo + ")'>Delete</span></td>");
                sb.Append("</tr>");
                i++;
            }
            sb.Append("</table>");
        }
        return sb.ToString();
    }
    
     [Ajax.AjaxMethod()]
     public string DeleteSpecialization(int SerialNo)
     {
        objAdmin = new CAPAdminDAL();
        return objAdmin.DeleteMBASpecialization(SerialNo);
     }
}
