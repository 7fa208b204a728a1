/*
 * Lets staff correct one day's attendance for a course, branch, semester and section.
 * GetDayAttendance turns three tables from the data layer (the day's period schedule, the recorded
 * attendance and the student list) into an HTML grid of checkboxes, one column per period, where a
 * checked box marks an absentee. The page script sends the edited grid back to UpdateAttendance as
 * pipe- and comma-separated strings. These are unpacked into a DataTable for the data layer.
 * Page_Load only registers the Ajax type and hooks _onBodyLoad to the master body.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;

public class Academics_attendanceexception : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Each Ajax method assigns a new instance before use.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objDal;
    
    /// <summary>
    ///CourseBranchSemester1 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::ASP.coursebranchsemester_ascx CourseBranchSemester1;
    
    /// <summary>
    ///txtDate 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtDate;
    
    protected void Page_Load(object sender, EventArgs e)
    {   
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_attendanceexception));         
        if (!IsPostBack)
        {
            // The onload handler is added only when the master contains a MasterBody control.
            HtmlGenericControl lb = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (lb != null)
            {
                lb.Attributes.Add("onload", "_onBodyLoad()");
            }            
        }
    }
    
    [Ajax.AjaxMethod()]
    public string GetDayAttendance(int CourseId, int BranchId, int SemesterId, int Section, string DOA)
    {
        StringBuilder strData = new StringBuilder();
        objDal = new NsCAPDAL.CAPAdminDAL();
        string PeriodHeader = "";
        // The data layer fills PeriodHeader through ref. It is written into the hidden spnTable
        // span for the page script.
        DataSet dsAttendance = objDal.GetStudentsDayAttendance(CourseId, BranchId, SemesterId, Section, DOA, ref PeriodHeader);
        if (dsAttendance != null)
        {
            // A DataSet with fewer than three tables, or a schedule with no rows, is reported as
            // no attendance. A null DataSet is reported as a database error.
            if (dsAttendance.Tables.Count >= 3)
            {
                DataTable dtSchedule = dsAttendance.Tables[0];
                if (dtSchedule.Rows.Count > 0)
                {
                    DataTable dtAttendance = dsAttendance.Tables[1];
                    DataTable dtStudents = dsAttendance.Tables[2];
                    int colCount = dtSchedule.Columns.Count;
                    //Build header                                        
                    strData.Append("<table width='100%' class='innerTable' id='tblAttendance'>");
                    strData.Append("<tr class='gvHeaderStyle'><td style='width:10%' align='left'>Roll.No</td><td style='width:30%' align='left'>Name</td>");
                    // Schedule column 0 is skipped. Each later column is a period, and its name
                    // becomes a header cell.
                    for (int i = 1; i < colCount; i++)
                    {
                        strData.Append("<td style='width:8%'>" + dtSchedule.Columns[i].ColumnName + "</td>");
                    }
                    strData.Append("</tr>");
                    strData.Append("<tr><td colspan='2' class='profileSubHead'>Check absentees only</td>");
                    // subjects[i-1] holds the subject of period i, and a period not held leaves a
                    // null entry. With colCount 4, entries 0 to 2 are filled.
                    string[] subjects = new string[colCount];
                    for (int i = 1; i < colCount; i++)
                    {
                        if (dtSchedule.Rows[0][i] != DBNull.Value)
                        {
                            subjects[i - 1] = dtSchedule.Rows[0][i].ToString();
                            strData.Append("<td>" + subjects[i - 1] + "</td>");
                        }
                        else
                        {
                            strData.Append("<td>Not Held</td>");
                        }
                    }
                    strData.Append("</tr>");
                    // Attendance rows have two leading columns before the periods, so the bound
                    // grows by one and the loops below start at 2. With 3 periods, colCount goes
                    // from 4 to 5, and i runs from 2 to 4 while reading subjects[0] to
                    // subjects[2].
                    colCount += 1;
                    foreach (DataRow drStudents in dtStudents.Rows)
                    {
                        // The student's attendance is found by roll number, and only the first
                        // matching row is used.
                        DataRow[] drStudent = dtAttendance.Select("RollNo='" + drStudents["RollNo"].ToString() + "'");
                        strData.Append("<tr><td align='left'>" + HttpUtility.HtmlEncode(drStudents["RollNo"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(drStudents["StudentName"].ToString()) + "</td>");
                        if (drStudent.Length > 0)
                        {
                            for (int i = 2; i < colCount; i++)
                            {
                                strData.Append("<td><input type='checkbox' ");
                                // A null value disables the box, and so does a period whose
                                // subject is "-". Otherwise A checks the box, N disables it, and
                                // any other value leaves it enabled and unchecked.
                                if (drStudent[0][i] != DBNull.Value)
                                {
                                    if (subjects[i - 2] != "-")
                                    {
                                        // Convert.ToChar needs a one-character value, so the
                                        // stored code must be a single letter.
                                        char attendance = Convert.ToChar(drStudent[0][i]);
                                        if (attendance == 'A')
                                        {
                                            strData.Append("checked='checked' ");
                                        }
                                        else if(attendance=='N')
                                        {
                                            strData.Append("disabled='disabled' ");
                                        }
                                    }
                                    else
                                    {
                                        strData.Append("disabled='disabled'");
                                    }
                                }
                                else
                                {
                                    strData.Append("disabled='disabled'");
                                }
                                strData.Append("/></td>");
                            }
                            strData.Append("</tr>");
                        }
                        else
                        {
                            // A student with no attendance row gets a disabled box in every period
                            // column.
                            for (int i = 2; i < colCount; i++)
                            {
                                strData.Append("<td><input type='checkbox' ");
                                if (subjects[i - 2] != "-")
                                {
                                    strData.Append("disabled='disabled' ");
                                }
                                else
                                {
                                    strData.Append("disabled='disabled'");
                                }
                                strData.Append("/></td>");
                            }
                            strData.Append("</tr>");
                        }
                    }
                    strData.Append("</table><br/>");
                    strData.Append("<input type='button' value='Update' class='buttonStyle' onclick='_onUpdateClick()'/>&nbsp;");
                    strData.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                    strData.Append("<span style='display:none' id='spnTable'>" + PeriodHeader + "</span>");
                }
                else
                {
                    strData.Append("<span class='style24'>No attendance on this day..</span>");
                }
            }
            else
            {
                strData.Append("<span class='style24'>No attendance on this day..</span>");
            }
        }
        else
        {
            strData.Append("<span class='style24'>Sorry, database error</span>");
        }
        return strData.ToString();
    }
    
    [Ajax.AjaxMethod()]
    public string UpdateAttendance(string TableName,string RollNos,string Attendance, string DOA, int NoOfPeriods, int CourseId, int BranchId, int SemesterId, int Section)
    {
        DOA = General.DateConversion(DOA);
        DataTable dtSource= new DataTable();
        dtSource.Columns.Add("RollNo", Type.GetType("System.String"));
        dtSource.Columns.Add("DOAttendance", Type.GetType("System.DateTime"));
        // Period columns are named Period1 to PeriodN and hold strings.
        for (int i = 1; i <= NoOfPeriods; i++)
        {
            dtSource.Columns.Add("Period" + i);
        }
        string[] arrRolls = RollNos.Split('|');
        string[] arrAttendance = Attendance.Split('|');
        // The last piece of RollNos is skipped, so the input ends with a separator. With 2
        // periods, "R1|R2|" gives two rows, and Attendance "A,P|P,P|" sets R1 to A in Period1 and
        // P in Period2.
        for (int k = 0; k < arrRolls.Length - 1; k++)
        {
            DataRow dr = dtSource.NewRow();
            dr["RollNo"] = arrRolls[k];
            dr["DOAttendance"] = DOA;
            // Each piece needs at least NoOfPeriods comma-separated values, and only the first
            // NoOfPeriods are used.
            string[] periodValues = arrAttendance[k].Split(',');
            for (int i = 1; i <= NoOfPeriods; i++)
            {
                dr["Period"+i] = periodValues[i - 1];
            }
            dtSource.Rows.Add(dr);
        }
        objDal = new NsCAPDAL.CAPAdminDAL();
        // The data layer's result string is returned unchanged.
        return objDal.UpdateStudentDayAttendance(TableName, DOA, dtSource, CourseId, BranchId, SemesterId, Section, NoOfPeriods);        
    }

    /// <summary>
    /// Casts Context.Profile to DefaultProfile to give typed access.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Gives access to the HttpApplication serving the current request.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
}
#pragma warning restore 1591
