/*
 * An ASP.NET page for entering and reporting per-period special assignments of faculty on a given
 * date, with its work done through Ajax methods called from client script. Page_Load fills the
 * department list and the hidden employee type, and wires the client handlers deptChange and
 * _onBodyLoad. getEmps returns the employee picker for a department. getSavTable renders the
 * editable period grid, plus an "Other" row with time pickers, for one employee and date.
 * InsFacSpAssigns turns the delimited strings posted back from that grid into a DataTable for
 * CAPAdminDAL. SpecialAssignmentReport renders the printable grid. getSavTable and InsFacSpAssigns
 * both treat employee id 0 as the signed-in user from Session["UserId"].
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Text;
using NsCAPDAL;
public class Academics_FacultySpecialAssignments : System.Web.UI.Page
{
    protected DropDownList ddlDepartment;
    /// <summary>
    /// Carries the employee type to client script; it is taken from the "emptype" query string or
    /// defaults to "T", and getEmps later receives it as TOrNt.
    /// </summary>
    protected HtmlInputHidden hdEmpTyp;
    /// <summary>
    /// Shared by Page_Load, getSavTable and InsFacSpAssigns; SpecialAssignmentReport replaces it
    /// with a fresh instance before use.
    /// </summary>
    CAPAdminDAL admDal = new CAPAdminDAL();
    CAPEmpDAL empDal = new CAPEmpDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the Ajax library always emits the client
        // proxies for the [AjaxMethod] members below.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_FacultySpecialAssignments));
        // The department list, the dropdown's onchange handler and the body onload hook are set
        // only on the first load; the dropdown keeps its items through view state on postback.
        if (!IsPostBack)
        {
            if(Request.QueryString["emptype"] != null)
            {
                hdEmpTyp.Value = Request.QueryString["emptype"].ToString();
            }
            else
            {
                hdEmpTyp.Value = "T";
            }
            admDal.FillDepartments(ddlDepartment);
            ddlDepartment.Attributes.Add("onchange", "deptChange()");
            // Assumes the master page has a control with id "MasterBody"; the cast fails if it is
            // not an HtmlGenericControl, and a missing control gives a null reference.
            HtmlGenericControl ctrlBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            ctrlBody.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
    [AjaxMethod()]
    public string getEmps(int deptID, string TOrNt, string transactype)
    {
        StringBuilder strHtml = new StringBuilder();
        DataTable dtEmps = new DataTable();
        // char.Parse throws unless TOrNt is exactly one character, such as the "T" default from
        // hdEmpTyp.
        dtEmps = empDal.GetEmployeeList(deptID, char.Parse(TOrNt));
        if (dtEmps.Rows.Count > 0)
        {
            strHtml.Append("<select id='SelEmps' ");
            // Transaction type "R" builds a three-row multi-select whose change clears
            // divAssignments. Any other value builds a single select that calls empChange.
            if (transactype == "R")
            {
                strHtml.Append(" size = '3' multiple='multiple' onchange=\"$('#divAssignments').html('');ResizeIFrame();\"");
            }
            else
            {
                strHtml.Append("onchange = 'empChange()'");
            }
            strHtml.Append(">");
            if (transactype == "R")
            {
                // The "-All-" entry has value 0; SpecialAssignmentReport strips a 0 from its
                // employee id list and, if nothing is left, lists every employee found in the
                // data.
                strHtml.Append("<option value='0'>-All-</option>");
            }
            for (int i = 0; i < dtEmps.Rows.Count; i++)
            {
                strHtml.Append("<option value='" + HttpUtility.HtmlEncode(dtEmps.Rows[i]["EmployeeId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dtEmps.Rows[i]["EmployeeName"].ToString()) + "</option>");
            }
            strHtml.Append("</select>");
        }
        else
        {
            strHtml.Append("<p style='font-weight:bold;color:orange'>No Employees Found</p>");
        }
        return strHtml.ToString();
    }
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getSavTable(int empId, string txtDt, bool AllowNew)
    {
        // An id of 0 means "the current user"; when the session has no UserId, the message string
        // is returned in place of HTML for the client to show.
        if (empId == 0)
        {
            if (Session["UserId"] != null)
            {
                empId = Convert.ToInt32(Session["UserId"]);
            }
            else
            {
                return "Sorry, your session has expired";
            }
        }
        StringBuilder strHtml = new StringBuilder();
        DataTable dtSAssigns = new DataTable();
        dtSAssigns = admDal.GetSpecialAssignmentsByDateAndEmployee(empId, General.DateConversion(txtDt));
        // When the DAL returns no rows, the method returns an empty string and no grid is drawn.
        if (dtSAssigns.Rows.Count > 0)
        {
            strHtml.Append("<input type='hidden' id='hdndate' value='" + HttpUtility.HtmlEncode(txtDt) + "'/>");
            strHtml.Append("<table cellpadding='2' cellspacing='0' class='popupTable' id='tblassignments' >");
            strHtml.Append("<tr class='gvHeaderStyle'>");
            strHtml.Append("<td>Free In</td>");
            strHtml.Append("<td align='left'>Check To Assign</td>");
            strHtml.Append("<td align='left'>Assignment Description</td>");
            strHtml.Append("</tr>");
            int cnt = dtSAssigns.Rows.Count;
            bool blnOtherFlg = false;
            // Only the last row is checked: if its Period is "0", it is the "Other" assignment, so
            // it is kept out of the period loop and drawn separately below. For example, rows for
            // periods 1..7 followed by a period-0 row give cnt = 7 and blnOtherFlg = true.
            if (dtSAssigns.Rows[dtSAssigns.Rows.Count - 1]["Period"].ToString() == "0")
            {
                cnt = dtSAssigns.Rows.Count - 1;
                blnOtherFlg = true;
            }
            for (int i = 0; i < cnt; i++)
            {
                strHtml.Append("<tr><td>Period " + dtSAssigns.Rows[i]["Period"].ToString() + "</td>");
                string ischecked = "";
                // Status must parse as a bool ("True"/"False"), or bool.Parse throws. When it is
                // true, the faculty member is free in that period and gets a checkbox: checked
                // with an editable description if one exists, otherwise unchecked with a disabled
                // textarea. When it is false, the description is shown as read-only text with no
                // checkbox.
                if (bool.Parse(dtSAssigns.Rows[i]["Status"].ToString()))
                {
                    if (dtSAssigns.Rows[i]["AssignmentDescription"].ToString() != "")
                    {
                        ischecked = "checked='checked'";
                        strHtml.Append("<td align='left'><input type='checkbox' " + ischecked + " onclick='statusClick(this)' ></td>");
                        strHtml.Append("<td align='left'><textarea rows='2' cols='20' >" + HttpUtility.HtmlEncode(dtSAssigns.Rows[i]["AssignmentDescription"].ToString()) + "</textarea></td>");
                    }
                    else
                    {
                        strHtml.Append("<td align='left'><input type='checkbox'  onclick='statusClick(this)' ></td>");
                        strHtml.Append("<td align='left'><textarea rows='2' disabled='disabled' cols='20' ></textarea></td>");
                    }
                }
                else
                {
                    strHtml.Append("<td></td>");
                    strHtml.Append("<td>" + HttpUtility.HtmlEncode(dtSAssigns.Rows[i]["AssignmentDescription"].ToString()) + "</td>");
                }
                strHtml.Append("</tr>");
            }
            // Index of the last row, which is read for the Other row's times; those reads are
            // guarded by the Period == "0" checks or by oAssiDesc being set.
            int rwCnt = dtSAssigns.Rows.Count - 1;
            StringBuilder strFrmIns = new StringBuilder();
            StringBuilder strHIns=new StringBuilder();
            string oFrmIns = "";
            string oFormCheckd = "";
            string oAssiDesc = "";
            // All six Other time pickers and the textarea start disabled. They are enabled and
            // pre-filled only when an Other row with a description exists.
            string oFrmdisabled = " disabled='disabled'";
            string[] oFrmDtm = new string[0];
            if (blnOtherFlg && dtSAssigns.Rows[rwCnt]["AssignmentDescription"].ToString() != "")
            {
                oFrmIns = dtSAssigns.Rows[rwCnt]["FromTime"].ToString();
                // FromTime is expected as "h:mm AM". For example, "9:30 PM" splits into ["9", "30
                // PM"], so the hour is "9", the minutes are Substring(0,2) = "30" and the meridian
                // is Substring(3,2) = "PM". The part after the colon needs at least five
                // characters for these Substring calls.
                oFrmDtm = oFrmIns.Split(':');
                oFormCheckd = "checked='checked'";
                oAssiDesc = dtSAssigns.Rows[rwCnt]["AssignmentDescription"].ToString();
                oFrmdisabled = "";
            }
            strFrmIns.Append("<select " + oFrmdisabled+"><option value='-1'>select</option>");
            for (int i = 1; i <= 12; i++)
            {
                string sapped = "";
                if (oFrmDtm.Length > 0)
                {
                    // The hour is compared as text, so a stored "09" would match no option and the
                    // picker would stay on "select".
                    if (oFrmDtm[0] == i.ToString())
                    {
                        sapped = " selected='selected'";
                    }
                }
                strFrmIns.Append("<option " + sapped + " value='" + i + "'>" + i + "</option>");
            }
            strFrmIns.Append("</select>&nbsp;<select " + oFrmdisabled + "><option value='-1'>select</option>");
            // Minutes are offered in five-minute steps, 00 to 55. Values below 10 are zero-padded,
            // so the option value and the comparison both use forms like "05". A stored minute
            // that is not a multiple of five leaves no option selected.
            for (int i = 0; i < 60; i = i + 5)
            {
                string sapped = "";
                if (i < 10)
                {
                    if (oFrmDtm.Length > 0)
                    {
                        if (dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oFrmDtm[1].Substring(0,2)=="0"+i.ToString())
                        {
                            sapped = " selected='selected'";
                        }
                    }
                    strFrmIns.Append("<option " + sapped + " value='0" + i + "'>0" + i + "</option>");
                }
                else
                {
                    if (oFrmDtm.Length > 0)
                    {
                        if (dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oFrmDtm[1].Substring(0, 2) == i.ToString())
                        {
                            sapped = " selected='selected'";
                        }
                    }
                    strFrmIns.Append("<option " + sapped + " value='" + i + "'>" + i + "</option>");
                }
            }
            strFrmIns.Append("</select>&nbsp;<select "+oFrmdisabled+">");
            string oFrmamps = "";
            string oFrmpmps = "";
            if (oFrmDtm.Length > 1 && dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oFrmDtm[1].Substring(3, 2) == "AM")
            {
                oFrmamps = " selected='selected'";
            }
            strFrmIns.Append("<option " + oFrmamps + " value='AM'>AM</option>");
            if (oFrmDtm.Length > 1 && dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oFrmDtm[1].Substring(3, 2) == "PM")
            {
                oFrmpmps = " selected='selected'";
            }
            strFrmIns.Append("<option " + oFrmpmps + " value='PM'>PM</option>");
            strFrmIns.Append("</select>");


            // The To-time pickers repeat the From-time logic against ToTime. oToIns is filled only
            // when oAssiDesc is non-empty, which is the same condition that filled oFrmDtm.
            strHIns.Append("<select " + oFrmdisabled + "><option value='-1'>select</option>");
            string oToTm = "";
            string[] oToIns = new string[0];
            if (oAssiDesc != "")
            {
                oToTm = dtSAssigns.Rows[rwCnt]["ToTime"].ToString();
                oToIns = oToTm.Split(':');
            }
            for (int i = 1; i <= 12; i++)
            {
                string sapped = "";
                if (oToIns.Length > 0)
                {
                    if (oToIns[0] == i.ToString())
                    {
                        sapped = " selected='selected'";
                    }
                }
                strHIns.Append("<option " + sapped + " value='" + i + "'>" + i + "</option>");
            }
            strHIns.Append("</select>&nbsp;<select " + oFrmdisabled + "><option value='-1'>select</option>");
            for (int i = 0; i < 60; i = i + 5)
            {
                string sapped = "";
                if (i < 10)
                {
                    if (oToIns.Length > 0)
                    {
                        if (dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oToIns[1].Substring(0, 2) == "0" + i.ToString())
                        {
                            sapped = " selected='selected'";
                        }
                    }
                    strHIns.Append("<option " + sapped + " value='0" + i + "'>0" + i + "</option>");
                }
                else
                {
                    if (oToIns.Length > 0)
                    {
                        if (dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oToIns[1].Substring(0, 2) == i.ToString())
                        {
                            sapped = " selected='selected'";
                        }
                    }
                    strHIns.Append("<option " + sapped + " value='" + i + "'>" + i + "</option>");
                }
            }
            strHIns.Append("</select>&nbsp;<select " + oFrmdisabled + ">");
            string oToamps = "";
            string oTopmps = "";
            if (oToIns.Length > 1 && dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oToIns[1].Substring(3, 2) == "AM")
            {
                oToamps = " selected='selected'";
            }
            strHIns.Append("<option " + oToamps + " value='AM'>AM</option>");
            if (oToIns.Length > 1 && dtSAssigns.Rows[rwCnt]["Period"].ToString() == "0" && oToIns[1].Substring(3, 2) == "PM")
            {
                oTopmps = " selected='selected'";
            }
            strHIns.Append("<option " + oTopmps + " value='PM'>PM</option>");
            strHIns.Append("</select>");

            // The Other row combines a checkbox handled by OtherCheckClick, the From pickers, the
            // To pickers and the description textarea, all sharing the same enabled or disabled
            // state.
            strHtml.Append("<tr><td>Other</td><td><input type='checkbox' " + oFormCheckd + " onclick='OtherCheckClick(this)' />&nbsp;" + strFrmIns.ToString() + " To ");
            strHtml.Append(strHIns.ToString() + "</td><td><textarea rows='2' cols='20' " + oFrmdisabled + " >" + HttpUtility.HtmlEncode(oAssiDesc) + "</textarea></td></tr>");
            strHtml.Append("<tr><td colspan='3'>");
            // Without AllowNew the grid is shown with no Save button, so OnSaveClick cannot be
            // triggered from it.
            if (AllowNew)
            {
                strHtml.Append("<input type='button' class='buttonStyle' value='Save' onclick='OnSaveClick()' />");
            }
            strHtml.Append("</td></tr>");
            strHtml.Append("</table>");
        }
        return strHtml.ToString();
    }
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string InsFacSpAssigns(int empId, string AssiDate, string periods,string asDescs,string frmTime,string toTime)
    {
        // Same session fallback as getSavTable: an id of 0 resolves to Session["UserId"], or the
        // expiry message is returned.
        if (empId == 0)
        {
            if (Session["UserId"] != null)
            {
                empId = Convert.ToInt32(Session["UserId"]);
            }
            else
            {
                return "Sorry, your session has expired";
            }
        }
        // periods is a comma list with a trailing comma, so the loop stops one short. For example,
        // "1,3,Other," splits into ["1","3","Other",""] and yields three rows. descs is read by
        // the same index, so it must hold at least that many '~'-separated entries.
        string[] Prds = periods.Split(',');
        string[] descs = asDescs.Split('~');
        DataTable dtSAssgn = new DataTable();
        // The column name is spelled "EmpolyeeId"; the table is passed as is to
        // InsertFacultySpecialAssignments, so the names here and the DAL's expectations have to
        // stay in step.
        dtSAssgn.Columns.Add("EmpolyeeId", System.Type.GetType("System.Int64"));
        dtSAssgn.Columns.Add("AssignmentDate", System.Type.GetType("System.DateTime"));
        dtSAssgn.Columns.Add("Period", System.Type.GetType("System.Int16"));
        dtSAssgn.Columns.Add("AssignmentDescription", System.Type.GetType("System.String"));
        dtSAssgn.Columns.Add("FromTime", System.Type.GetType("System.String"));
        dtSAssgn.Columns.Add("ToTime", System.Type.GetType("System.String"));
        string assiDt = General.DateConversion(AssiDate);

        for (int i = 0; i < Prds.Length-1; i++)
        {
            DataRow dr = dtSAssgn.NewRow();
            dr["EmpolyeeId"] = empId;
            // The converted date string goes into a DateTime column and the period text into an
            // Int16 column, so both must be convertible or the assignment throws.
            dr["AssignmentDate"] = assiDt;
            dr["AssignmentDescription"] = descs[i];
            // The "Other" entry is stored as period 0 with the posted From and To times;
            // getSavTable and SpecialAssignmentReport both recognise the Other assignment by that
            // 0. Numbered periods get empty times.
            if (Prds[i] != "Other")
            {
                dr["Period"] = Prds[i];
                dr["FromTime"] = "";
                dr["ToTime"] = "";
            }
            else
            {
                dr["Period"] = 0;
                dr["FromTime"] = frmTime;
                dr["ToTime"] = toTime;
            }
            dtSAssgn.Rows.Add(dr);
        }
        // The DAL's result string is returned unchanged to the client script.
        string retval = admDal.InsertFacultySpecialAssignments(empId, assiDt, dtSAssgn);
        return retval;
    }
    [AjaxMethod()]
    public string SpecialAssignmentReport(int departmentid,int employeeid,string assignmentdate,int[] arrdeptid,string[] arrdeptname,int[] arrempid)
    {
        StringBuilder strHtml = new StringBuilder();
        admDal = new CAPAdminDAL();
        // The converted date is used both for the query and in the report heading.
        assignmentdate = General.DateConversion(assignmentdate);
        DataTable dtAssignments = admDal.GetSpecialAssignments(departmentid, employeeid, assignmentdate);
        if (dtAssignments != null)
        {
            if (dtAssignments.Rows.Count > 0)
            {
                // Removes only the first 0 (the "-All-" option from getEmps). For example, {0}
                // becomes empty, which switches to listing everyone, and {0, 12} becomes {12}.
                int emp = Array.IndexOf(arrempid,0);
                List<int> EMPdepid = new List<int>(arrempid);
                if (emp >= 0)
                {
                    EMPdepid.RemoveAt(emp);
                }
                arrempid = EMPdepid.ToArray();
                // Distinct employees who have any assignment on the date; rows are printed only
                // for employees found here.
                DataTable dtEmps = dtAssignments.DefaultView.ToTable(true, new string[] { "employeeid", "employeecode", "employeename", "departmentid" });
                // The number of period columns follows the data. A max of 5 gives
                // Period-1..Period-5, and 7 is used only when the max is null or DBNull.
                int maxPeriod = 7;
                if(dtAssignments.Compute("max(period)", "") != null && dtAssignments.Compute("max(period)", "") != System.DBNull.Value)
                {
                    maxPeriod = Convert.ToInt16(dtAssignments.Compute("max(period)", ""));
                }
                strHtml.Append("<div id='tblReport' style='background-color:White'>");
                strHtml.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                strHtml.Append("<tr><td align='center'>" + General.ReportHead("SPECIAL ASSIGNMENTS ON " + assignmentdate) + "</td></tr>");
                strHtml.Append("<tr><td valign='top'>");
                strHtml.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                strHtml.Append("<tr class='reportHeading2WithBackground'>");
                strHtml.Append("<td class='headcellBorder' align='center'>S.No</td>");
                strHtml.Append("<td class='headcellBorder' align='left'>Emp.Code</td>");
                strHtml.Append("<td class='headcellBorder' align='left'>Emp.Name</td>");
                for(int i = 1; i <= maxPeriod; i++)
                {
                    strHtml.Append("<td class='headcellBorder' align='center'>Period-" + i + "</td>");
                }
                strHtml.Append("<td class='headcellBorder' align='center'>Other</td>");
                strHtml.Append("</tr>");
                // Decided once, before the loop. When true, arrempid is rebuilt for each
                // department from dtEmps, so every employee with assignments is listed under their
                // department.
                bool AllDeps = (arrempid.Length == 0) ? true : false;
                int slno = 1;
                for (int i = 0; i < arrdeptid.Length; i++)
                {
                    int j = 0;
                    if (AllDeps)
                    {
                        DataRow[] drs = dtEmps.Select("departmentid=" + arrdeptid[i]);
                        arrempid= new int[drs.Length];
                        foreach (DataRow dr in drs)
                        {
                            arrempid[j] = Convert.ToInt32(dr["employeeid"]);
                            j++;
                        }
                    }
                    j = 0;
                    if (arrempid.Length > 0)
                    {
                        // The heading spans S.No, code and name (3), every period column, and
                        // Other (1). For example, maxPeriod 7 gives colspan 11. arrdeptname is
                        // read with the same index as arrdeptid.
                        strHtml.Append("<tr><td align='left' class='reportHeading2WithBackground' colspan='" + System.Convert.ToString(3 + maxPeriod + 1) + "'>" + HttpUtility.HtmlEncode(arrdeptname[i]) + "</td></tr>");
                        for (; j < arrempid.Length; j++)
                        {
                            // Skips ids that have no assignment rows in this department. slno
                            // keeps counting across departments, so serial numbers run through the
                            // whole report.
                            DataRow[] dFids = dtEmps.Select("employeeid=" + arrempid[j] + " and departmentid=" + arrdeptid[i]);
                            if (dFids.Length > 0)
                            {
                                strHtml.Append("<tr>");
                                strHtml.Append("<td class='cellBorder' align='center'>" + slno + "</td>");
                                strHtml.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dFids[0]["employeecode"].ToString()) + "</td>");
                                strHtml.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dFids[0]["employeename"].ToString()) + "</td>");

                                for (int k = 1; k <= maxPeriod; k++)
                                {
                                    strHtml.Append("<td align='left' class='cellBorder'>");
                                    // dFids is reused for the per-period lookup, which filters by
                                    // employee and period only; the first matching row's
                                    // description fills the cell.
                                    dFids = dtAssignments.Select("employeeid=" + arrempid[j] + " and period=" + k);
                                    if (dFids.Length > 0)
                                    {
                                        strHtml.Append(HttpUtility.HtmlEncode(dFids[0]["assignmentdescription"].ToString()));
                                    }
                                    else
                                    {
                                        strHtml.Append("&nbsp;");
                                    }
                                    strHtml.Append("</td>");
                                }
                                dFids = dtAssignments.Select("employeeid=" + arrempid[j] + " and period=0");
                                strHtml.Append("<td align='left' class='cellBorder'>");
                                if (dFids.Length > 0)
                                {
                                    strHtml.Append(HttpUtility.HtmlEncode(dFids[0]["assignmentdescription"].ToString()));
                                    // Times are appended when either is present. For example,
                                    // "Seminar" with 9:30 AM and 11:00 AM shows as "Seminar(9:30
                                    // AM - 11:00 AM)".
                                    if (dFids[0]["fromtime"].ToString() != "" || dFids[0]["totime"].ToString() != "")
                                    {
                                        strHtml.Append("(" + HttpUtility.HtmlEncode(dFids[0]["fromtime"].ToString()) + " - " + HttpUtility.HtmlEncode(dFids[0]["totime"].ToString()) + ")");
                                    }
                                }
                                else
                                {
                                    strHtml.Append("&nbsp;");
                                }
                                strHtml.Append("</td>");
                                strHtml.Append("</tr>");
                                slno++;
                            }
                        }
                    }
                }
                strHtml.Append("</table>");
                strHtml.Append("</td></tr>");
                strHtml.Append("</table>");
                strHtml.Append("</div>");
                // The utility buttons get a script that clears divAssignments and resizes the
                // frame, the same reset used by the multi-select in getEmps.
                strHtml.Append("<br/>" + General.AppendUtilityButtons(true, "$('#divAssignments').html('');ResizeIFrame();"));
            }
            else
            {
                strHtml.Append("<span >No data found</span>");
            }
        }
        else
        {
            // A null table from GetSpecialAssignments gives this message, while an empty table
            // gives "No data found" above.
            strHtml.Append("<span >Error while getting details</span>");
        }        
        return strHtml.ToString();
    }
}
