/*
 * Builds and saves an online class-attendance grid through two methods that browser script can
 * call. ShowTimeTableAndStudents reads the session user and loads one data set from CAPAdminDAL
 * holding the timetable, subjects, students, labs, absentees and extra classes for a class and
 * date. It renders that data as an HTML table with a subject dropdown per column, a lab row of
 * batch checkboxes and lab dropdowns, and one checkbox per student per column.
 * SaveOnLineAttendance takes the grid back as parallel arrays indexed by column or by student and
 * turns them into a classes table and an absentees table. It passes both tables, with the table
 * name the grid carried, to CAPAdminDAL.SaveAttendance, and both methods need Session["UserId"] to
 * do any work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using NsCAPDAL;
using System.IO;
using Ajax;

public partial class Academics_onlineattendancenew : System.Web.UI.Page
{
    /// <summary>
    /// Shared data-access object; each Ajax method creates a fresh instance before using it.
    /// </summary>
    CAPAdminDAL objAdmin = new CAPAdminDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type and AjaxGeneral with the Ajax library so their
        // AjaxMethod-marked methods can be called from client script; this runs on every load.
        Utility.RegisterTypeForAjax(typeof(Academics_onlineattendancenew));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
    }

    /// <summary>
    /// To show students.
    /// </summary>
    /// <param name="courseId">Course id.</param>
    /// <param name="branchId">Branch id.</param>
    /// <param name="semesterId">Semester id.</param>
    /// <param name="section">Section.</param>
    /// <param name="doa">Date of attendance.</param>
    /// <param name="allowNew">Allow new.</param>
    /// <param name="allowEdit">Allow edit.</param>
    /// <returns>Returns list of students to take attendance.</returns>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string ShowTimeTableAndStudents(int courseId, int branchId, int semesterId, int section, string doa, bool allowNew, bool allowEdit, string checkType)
    {
        // Filled by reference from the data layer and written into the grid's name attribute, so
        // the same value can be sent back to SaveOnLineAttendance.
        string tableName = string.Empty;
        StringBuilder returnString = new StringBuilder();

        // Stays 0 when the session has no user, which sends control to the session-expired
        // message.
        int userId = 0;
        int levelId = 0;
        if (Session["UserId"] != null)
        {
            userId = Convert.ToInt32(Session["UserId"]);
        }
        if (Session["LevelId"] != null)
        {
            // A levelId above 1 locks the subject dropdown in lab periods and disables the
            // prefilled checkboxes in those periods.
            levelId = Convert.ToInt16(Session["LevelId"]);
        }
        if (userId > 0)
        {
            // The date string is converted by General.DateConversion before it goes to the data
            // layer.
            doa = General.DateConversion(doa);
            string message = string.Empty;

            objAdmin = new CAPAdminDAL();
            // A non-empty message from the data layer means no grid is built; the message is shown
            // instead.
            DataSet dsStudentsList = objAdmin.ShowStudentsToAttendanceOnLine(courseId, branchId, semesterId, section, doa, ref tableName, ref message, userId);
            if (message == string.Empty)
            {
                if (dsStudentsList != null)
                {
                    // Tables are read by position: 0 timetable, 1 electives, 2 subject units, 3
                    // subjects, 4 students, 5 scheduled labs, 6 absentees, 7 extra classes;
                    // reordering them in the data layer changes every lookup below.
                    if (dsStudentsList.Tables.Count >= 6)
                    {
                        DataTable dtTimeTable = dsStudentsList.Tables[0];
                        DataTable dtSubjectUnits = dsStudentsList.Tables[2];
                        DataTable dtSubjectElectives = dsStudentsList.Tables[1];
                        DataTable dtSubjects = dsStudentsList.Tables[3];
                        DataTable dtStudents = dsStudentsList.Tables[4];
                        DataTable dtLabScheduled = dsStudentsList.Tables[5];
                        DataTable dtAbsenties = dsStudentsList.Tables[6];
                        DataTable dtExtraClass = dsStudentsList.Tables[7];
                        DataRow[] drTempArray;
                        DataRow[] drTempElectives;

                        //Populate dropdownlist with subjects.
                        drTempArray = dtSubjects.Select("SubjectType<>'L' And SubjectType<>'Z'");
                        // Only used to decide whether the "-Elective-" option is added; the
                        // variable is reused per period later.
                        drTempElectives = dtSubjects.Select("SubjectType='Z'");
                        DropDownList ddlSubjects = new DropDownList();
                        // Option values form the column codes used throughout: 0 not held, a
                        // positive subject id, -1 lab, -2 elective; the same codes go into
                        // arrPeriodSubject and come back as arrSubjectId on save.
                        ddlSubjects.Items.Add(new ListItem("-Not Held-", "0"));
                        foreach (DataRow drTemp in drTempArray)
                        {
                            ddlSubjects.Items.Add(new ListItem(drTemp["ShortForm"].ToString(), drTemp["SubjectId"].ToString()));
                        }
                        // drTempArray now holds the lab subjects, and the lab dropdown loop below
                        // depends on that.
                        drTempArray = dtSubjects.Select("SubjectType='L'");
                        if (drTempArray.Length > 0)
                            ddlSubjects.Items.Add(new ListItem("-Lab-", "-1"));


                        //Populate dropdownlist with subjects  labs for student selection.
                        DropDownList ddlLabSubjects = new DropDownList();
                        // One lab dropdown instance is reconfigured and rendered once for every
                        // batch cell.
                        ddlLabSubjects.Items.Add(new ListItem("-Select-", "0"));
                        foreach (DataRow drTemp in drTempArray)
                        {
                            ddlLabSubjects.Items.Add(new ListItem(drTemp["ShortForm"].ToString(), drTemp["SubjectId"].ToString()));
                        }

                        if (drTempElectives.Length > 0)
                            ddlSubjects.Items.Add(new ListItem("-Elective-", "-2"));
                        //Header
                            DataView view = dtStudents.DefaultView;
                            string[] selectedColumns = new[] { "BatchId" };
                            // Distinct BatchId values among the students; their count sets how
                            // many batch rows each lab cell gets, numbered 1 to N. For example,
                            // students in batches 1, 2 and 3 give totalBatches 3.
                            DataTable dtBatches = view.ToTable(true, selectedColumns);

                            returnString.Append("<div style='width:1000px;overflow-x:scroll'>");//Div1
                            // The name attribute carries tableName so the page can return it when
                            // saving.
                            returnString.Append("<table width='95%' id='tblStudents' cellpadding='2' cellspacing='0' class='popupTable' name='" + tableName + "'>");
                            returnString.Append("<tr class='gvHeaderStyle'>");
                            returnString.Append("<td>Sl.No</td><td align='left'>Roll.No</td>");
                            foreach(DataRow drTemp in dtTimeTable.Rows)
                            {
                                // Each header cell's name is the period number.
                                returnString.Append("<td name='" + drTemp["Period"].ToString() + "'>Period" + drTemp["Period"].ToString() + "</td>");

                            }
                        foreach (DataRow drTemp in dtExtraClass.Rows)
                        {
                            // Extra-class headers use name -1, matching PeriodNo=-1 used when
                            // absentees of extra classes are looked up.
                            returnString.Append("<td name='-1'>Extra Class</td>");
                        }
                            returnString.Append("</tr>");
                            int totalBatches = dtBatches.Rows.Count;

                            var tempStringBuiderForLab = new StringBuilder(); 

                          
                            // The lab row is built in its own builder and appended after the
                            // subject row is closed.
                            tempStringBuiderForLab.Append("<tr class='gvHeaderStyle'><td></td><td><b>Labs</b></td>");

                            returnString.Append("<tr>");
                            returnString.Append("<td></td><td></td>");
                            // Starts at 2 because Sl.No and Roll.No take columns 0 and 1, so each
                            // period's id matches its column position; it ties the subject
                            // dropdown's onchange to that period's l_ lab controls.
                            int idCount = 2;
                            // Both arrays have one slot per column (periods, then extra classes)
                            // and are indexed by intBatchNo, which counts columns.
                            bool[] arrIsLabInPeriod = new bool[dtTimeTable.Rows.Count + dtExtraClass.Rows.Count];//Flags
                            int[] arrPeriodSubject = new int[dtTimeTable.Rows.Count + dtExtraClass.Rows.Count];//Flags
                            // Column counter shared by the period loop, the extra-class loop and
                            // each student row.
                            int intBatchNo=0;
                            System.IO.StringWriter strWrite = null;
                            System.Web.UI.HtmlTextWriter htmlWrite = null;
                            foreach (DataRow drTemp in dtTimeTable.Rows)
                            {
                                int subjectId = 0;
                                bool allowNewPeiod = false;
                                drTempElectives = null;
                                // A period's subject is looked up first in scheduled labs, then in
                                // subject units, then in electives; only a scheduled-lab match
                                // sets allowNewPeiod.
                                drTempArray = dtLabScheduled.Select("PeriodNo=" + drTemp["Period"].ToString(), "BatchId");

                                if (drTempArray.Length == 0)
                                {
                                    drTempArray = dtSubjectUnits.Select("PeriodId=" + drTemp["Period"].ToString(), "BatchId");
                                    if (drTempArray.Length == 0)
                                    {
                                        drTempArray = dtSubjectElectives.Select("Period=" + drTemp["Period"].ToString(), "BatchId");
                                        
                                    }
                                }
                                else
                                {
                                    allowNewPeiod = true;
                                }

                                if (drTempArray.Length > 0)
                                {
                                    // The first matching row decides the period's subject.
                                    subjectId = Convert.ToInt16(drTempArray[0]["SubjectId"]);
                                    drTempElectives = dtSubjects.Select("SubjectId=" + drTempArray[0]["SubjectId"].ToString());

                                    // Lab and elective subjects are shown through their group
                                    // option: a period whose subject has type L gets subjectId -1
                                    // and selects "-Lab-", type Z gets -2 and selects
                                    // "-Elective-".
                                    if (drTempElectives.Length > 0)
                                    {
                                        if (drTempElectives[0]["SubjectType"].ToString() == "L")
                                        {
                                            subjectId = -1;
                                        }
                                        else if (drTempElectives[0]["SubjectType"].ToString() == "Z")
                                        {
                                            subjectId = -2;
                                        }
                                    }
                                }
                                // Records the column's code; 0 later disables every student
                                // checkbox in that column.
                                arrPeriodSubject[intBatchNo] = subjectId;

                                // Lab periods are locked for users whose levelId is above 1; other
                                // periods stay editable.
                                if (allowNewPeiod && levelId > 1)
                                {                        
                                    ddlSubjects.Enabled = false;
                                }
                                else
                                {
                                    ddlSubjects.Enabled = true;
                                }
                                

                                // When the value is not among the options, IndexOf returns -1,
                                // which clears the selection left by the previous period.
                                ddlSubjects.SelectedIndex = ddlSubjects.Items.IndexOf(ddlSubjects.Items.FindByValue(subjectId.ToString()));
                                strWrite = new System.IO.StringWriter();
                                htmlWrite = new System.Web.UI.HtmlTextWriter(strWrite);
                                // Setting the attribute again replaces its value, so each rendered
                                // copy carries its own column id.
                                ddlSubjects.Attributes.Add("onchange", "onAttendanceSubjectChange(this," + idCount + ")");
                                // The control is rendered straight into a string, outside any page
                                // tree, so one instance yields many HTML copies.
                                ddlSubjects.RenderControl(htmlWrite);
                                
                                // The cell name holds the column's period count, 1 for a timetable
                                // period.
                                returnString.Append("<td name='1'>" + htmlWrite.InnerWriter.ToString() + "</td>");
                                arrIsLabInPeriod[intBatchNo] = allowNewPeiod;

                                //End of attendance portal for subject
                                		
                                //Attendance portal for Labs
                                tempStringBuiderForLab.Append("<td class='lab'>");
                                tempStringBuiderForLab.Append("<table width='100%'>");
                                // One row per batch inside this period's lab cell.
                                for(int batch=1;batch<= totalBatches;batch++)
                                {
                                    // subjectId is not reset per batch, so a batch with no match
                                    // keeps the value from the period lookup or from the previous
                                    // batch.
                                    DataRow[] drBatchArray = dtLabScheduled.Select("periodno=" + drTemp["period"].ToString() + " and batchid=" + batch);
                                    if (drBatchArray.Length > 0)
                                    {
                                        subjectId = Convert.ToInt16(drBatchArray[0]["SubjectId"]);
                                    }
                                    // For periods without a scheduled lab, batch-specific subject
                                    // units are tried first, then electives.
                                    if (!allowNewPeiod)
                                    {
                                        drBatchArray = dtSubjectUnits.Select("PeriodId=" + drTemp["Period"].ToString() + " and batchid=" + batch);
                                        if (drBatchArray.Length == 0)
                                        {
                                            drBatchArray = dtSubjectElectives.Select("Period=" + drTemp["Period"].ToString() + " and batchid=" + batch);
                                        }

                                        if (drBatchArray.Length > 0)
                                        {
                                            subjectId = Convert.ToInt16(drBatchArray[0]["SubjectId"]);
                                        }
                                    }

                                    // The subject type comes from the period-level match, so all
                                    // batch rows of one period share the same enabled state.
                                    if (drTempArray.Length > 0)
                                    {
                                        drTempElectives = dtSubjects.Select("SubjectId=" + drTempArray[0]["SubjectId"].ToString());
                                    }

                                    // Stays '-' when the period has no subject, which leaves the
                                    // lab dropdown and checkbox disabled.
                                    char subjectType='-';
                                    if(drTempElectives!=null && drTempElectives.Length > 0)
                                    {
                                        subjectType=Convert.ToChar(drTempElectives[0]["subjecttype"]);
                                    }

                                    strWrite = new System.IO.StringWriter();
                                    htmlWrite = new System.Web.UI.HtmlTextWriter(strWrite);
                                    ddlLabSubjects.SelectedIndex = ddlLabSubjects.Items.IndexOf(ddlLabSubjects.Items.FindByValue(subjectId.ToString()));
                                    // The dropdown and the checkbox share the name l_ plus the
                                    // column id, pairing them per period.
                                    ddlLabSubjects.Attributes.Add("name", "l_" + idCount);
                                    if (subjectType == 'L')
                                    {
                                        ddlLabSubjects.Enabled = true;
                                    }
                                    else
                                    {
                                        ddlLabSubjects.Enabled = false;
                                    }
                                    ddlLabSubjects.RenderControl(htmlWrite);
                                    tempStringBuiderForLab.Append("<tr>");
                                    tempStringBuiderForLab.Append("<td><input name='l_" + idCount + "' type='checkbox' ");
                                    // In lab periods every batch checkbox starts checked; in other
                                    // periods it is disabled.
                                    if (subjectType == 'L')
                                    {
                                        tempStringBuiderForLab.Append("checked='checked'");
                                    }
                                    else
                                    {
                                        tempStringBuiderForLab.Append("disabled='disabled'");
                                    }
                                    // The checkbox value is the batch number, 1 to totalBatches.
                                    tempStringBuiderForLab.Append(" title='Batch-" + batch + "' value='" + batch + "' onclick='onLabCheckBoxClick(this," + idCount + ")'/>");
                                    tempStringBuiderForLab.Append("</td>");
                                    tempStringBuiderForLab.Append("<td>");
                                    tempStringBuiderForLab.Append(htmlWrite.InnerWriter.ToString());
                                    tempStringBuiderForLab.Append("</td>");
                                    tempStringBuiderForLab.Append("</tr>");
                                    
                                    
                                }

                                tempStringBuiderForLab.Append("</table>");
                                tempStringBuiderForLab.Append("</td>");
                                // Both counters advance once per period so arrays and ids stay
                                // aligned with columns.
                                intBatchNo++;
                                idCount++;
                            }     
                            
                           // Extra classes follow the periods: BatchId "0" shows the class's own
                           // subject, any other BatchId shows "-Lab-" and records -1; the dropdown
                           // is always disabled here.
                           foreach (DataRow drTemp in dtExtraClass.Rows)
                          {

                                strWrite = new System.IO.StringWriter();
                                htmlWrite = new System.Web.UI.HtmlTextWriter(strWrite);

                                if (drTemp["BatchId"].ToString() == "0")
                                {
                                    ddlSubjects.SelectedIndex = ddlSubjects.Items.IndexOf(ddlSubjects.Items.FindByValue(drTemp["SubjectId"].ToString()));
                                    arrPeriodSubject[intBatchNo] = Convert.ToInt16(drTemp["SubjectId"]); 
                                }
                                else
                                {
                                    ddlSubjects.SelectedIndex = ddlSubjects.Items.IndexOf(ddlSubjects.Items.FindByValue("-1"));
                                    arrPeriodSubject[intBatchNo] = -1;
                                }

                                ddlSubjects.Enabled = false;
                                ddlSubjects.RenderControl(htmlWrite);
                                // The cell name is the extra class's NoOfPeriods instead of 1.
                                returnString.Append("<td name='" + drTemp["NoOfPeriods"].ToString() + "'>" + htmlWrite.InnerWriter.ToString() + "</td>");
                                intBatchNo++; 
                          }

                            returnString.Append("</tr>");

                        // Read-only lab cells for extra classes, one row per batch.
                        foreach (DataRow drTemp in dtExtraClass.Rows)
                        {
                            
                            tempStringBuiderForLab.Append("<td class='lab'><table width='100%'>");
                            // Holds the extra class's SubjectId, which selects the lab dropdown's
                            // option.
                            int batchId=Convert.ToInt16(drTemp["SubjectId"]);
                             for(int batch=1;batch<= totalBatches;batch++)
                                {
                                    strWrite = new System.IO.StringWriter();
                                    htmlWrite = new System.Web.UI.HtmlTextWriter(strWrite);

                                    ddlLabSubjects.SelectedIndex = ddlLabSubjects.Items.IndexOf(ddlLabSubjects.Items.FindByValue(batchId.ToString()));
                                    ddlLabSubjects.Enabled = false;
                                    string checkedStatus = string.Empty;
                                    // A batch is checked when it matches the extra class's
                                    // BatchId; BatchId 100 checks every batch.
                                    if (drTemp["BatchId"].ToString() == batch.ToString() || drTemp["BatchId"].ToString()=="100")           
                                    {
                                        checkedStatus = "checked='checked'";
                                    }

                                    tempStringBuiderForLab.Append("<tr><td>");                              
                                    tempStringBuiderForLab.Append("<input type='checkbox' disabled='disabled' " + checkedStatus + " title='Batch-" + batch 
                                        + "' value='" + batch + "'/>");
                                    tempStringBuiderForLab.Append("</td>");
                                    ddlLabSubjects.RenderControl(htmlWrite);
                                    tempStringBuiderForLab.Append("<td>");
                                    tempStringBuiderForLab.Append(htmlWrite.InnerWriter.ToString());
                                    tempStringBuiderForLab.Append("</td>");
                                    tempStringBuiderForLab.Append("</tr>"); 
                                }

                            tempStringBuiderForLab.Append("</table></td>");
                            
                        }
                        // Closes the lab row and appends it after the subject row.
                        tempStringBuiderForLab.Append("</tr>");
                        returnString.Append(tempStringBuiderForLab.ToString());
                            //Attendance portal for Labs


                        //Student List
                        int countStudent = 1;
                        // One row per student: the row name is StudentId, the first cell's name is
                        // the student's BatchId, and roll number and name are HTML-encoded.
                        foreach (DataRow drTemp in dtStudents.Rows)
                        {
                            returnString.Append("<tr class='dummy' name='" + drTemp["StudentId"].ToString() + "' title='" + HttpUtility.HtmlAttributeEncode(drTemp["RollNo"].ToString() + ", " + drTemp["StudentName"].ToString()) + "'>");
                            returnString.Append("<td name='" + drTemp["BatchId"].ToString() + "'>" + countStudent + "</td>");
                            returnString.Append("<td>" + HttpUtility.HtmlEncode(drTemp["RollNo"].ToString()) + "</td>");

                            // Column counter restarts for each student so it lines up with
                            // arrIsLabInPeriod and arrPeriodSubject.
                            intBatchNo= 0;
                            string checkString=string.Empty;
                            foreach (DataRow drTemp1 in dtTimeTable.Rows)
                            {
                                checkString = string.Empty;
                                // Only lab periods are prefilled from stored absentees. checkType
                                // "A" checks absent students and "P" checks present ones; a
                                // student with an absentee row for period 4 under "P" stays
                                // unchecked, and any other checkType leaves all unchecked.
                                if (arrIsLabInPeriod[intBatchNo])
                                {
                                    drTempArray = dtAbsenties.Select("StudentId=" + drTemp["StudentId"].ToString() + " And PeriodNo="
                                        + drTemp1["Period"].ToString());

                                    if ((drTempArray.Length > 0 && checkType == "A")||(drTempArray.Length == 0 && checkType == "P"))
                                    {
                                        checkString = "checked='checked'";
                                    }

                                    returnString.Append("<td><input type='checkbox' " + checkString + (levelId >1 ? "  disabled='disabled'" : string.Empty) + "/></td>");
                                }
                                else if (arrPeriodSubject[intBatchNo]==0)
                                {
                                    // Columns marked not held get a disabled checkbox.
                                    returnString.Append("<td><input type='checkbox' disabled='disabled'/></td>");
                                }
                                else
                                {
                                    // Other periods get an empty, editable checkbox.
                                    returnString.Append("<td><input type='checkbox'/></td>");
                                }

                                intBatchNo++;
                            }
                            foreach (DataRow drTemp1 in dtExtraClass.Rows)
                            {
                                checkString = string.Empty;
                                // Extra-class absentees are stored with PeriodNo -1 and found by
                                // SubjectId.
                                drTempArray = dtAbsenties.Select("StudentId=" + drTemp["StudentId"].ToString() + " And PeriodNo=-1 And SubjectId="
                                    + drTemp1["SubjectId"].ToString());

                                if ((drTempArray.Length > 0 && checkType == "A") || (drTempArray.Length == 0 && checkType == "P"))
                                {
                                    checkString = "checked='checked'";
                                }
                                // Extra-class BatchId 0 or 100 enables the checkbox for every
                                // student; any other value enables it only for students of that
                                // batch, so BatchId 2 leaves a batch-3 student disabled.
                                int studentBatch = Convert.ToInt16(drTemp1["BatchId"]);
                                string labianced = "disabled='disabled'";

                                switch (studentBatch)
                                {
                                    case 0:
                                        labianced = string.Empty;
                                        break;
                                    case 100:
                                        labianced = string.Empty;
                                        break;
                                    default: if (studentBatch.ToString() == drTemp["BatchId"].ToString())
                                        {
                                            labianced = string.Empty;
                                        }
                                        break;
                                }

                                returnString.Append("<td><input type='checkbox' " + checkString + " " + labianced + "/></td>");


                            }

                           

                            returnString.Append("</tr>");
                            countStudent++;
                        }
                            returnString.Append("</table>");
                            //End of Studentlist

                       returnString.Append("</div>");//div1
                        // Save and Cancel buttons follow the grid and call client-side handlers.
                        returnString.Append("</br>");
                        returnString.Append("<div style='float:left'>");
                         returnString.Append("<input type='button' id='btnSave' value='Save' class='buttonStyle' onclick='onAttendanceSaveClick()'/>");
                        returnString.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='onAttendanceCancelClick()'/></div>");

                    }
                }
            }
            else
            {
                // The data layer's message is shown as is, in place of the grid.
                returnString.Append("<span class='style24'>" + message + "</span>");
            }
        }
        else
        {
            // Shown when Session["UserId"] is missing or not positive.
            returnString.Append("Session has expired, please logout and login");
        }
        // Returns the HTML, the message or the expiry text; it is empty when the data set is null
        // or too short.
        return returnString.ToString();
    }

    /// <summary>
    /// To save online attendance of class
    /// </summary>
    /// <param name="doa">Date of attendance.</param>
    /// <param name="arrPeriod">List of period no in attendance portal.</param>
    /// <param name="arrSubjectId">List of subject id in attendance portal.For elective period subjecct in -2 and for lab it is -1</param>
    /// <param name="arrLabs">List of lab's subject id, batch no  in attendance portal.</param>
    /// <param name="arrNoOfPeriods">List of no of periods of attendance portal.</param>
    /// <param name="arrStudentId">List of student id.</param>
    /// <param name="arrAbsentees">List of list of absentees with 'A' on the respective column as per attendance portal</param>
    /// <param name="tableName">Table name</param>
    /// <param name="arrStudentBatch">Batch of the student</param>
    /// <param name="mode">Attendance type</param>
    /// <returns>Returns SE-Session is expired S- all ok if any error it returns error message</returns>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveOnLineAttendance( string doa, int[] arrPeriod, int[] arrSubjectId,
        string[] arrLabs, int[] arrNoOfPeriods, int[] arrStudentId, string[] arrAbsentees,
        string tableName, int[] arrStudentBatch,string mode)
    {
        // Becomes "SE" without a session user, otherwise whatever SaveAttendance returns.
        string result = string.Empty;
        if (Session["UserId"] != null)
        {
            // Keeps the date as received; it is slash-normalized below and passed to
            // SaveAttendance, while doa gets the converted form.
            string batch = doa;
            doa = General.DateConversion(doa);
            // One row per class held: a regular period gives one row with BatchId 0, a lab period
            // gives one row per selected batch.
            DataTable dtClasses = new DataTable();
            dtClasses.Columns.Add("DOAttendance", typeof(DateTime));
            dtClasses.Columns.Add("PeriodNo", typeof(Int16));
            dtClasses.Columns.Add("SubjectId", typeof(Int16));
            dtClasses.Columns.Add("BatchId", typeof(Int16));
            dtClasses.Columns.Add("ShortForm", typeof(string));
            dtClasses.Columns.Add("NoOfPeriods", typeof(Int16));

            // arrPeriod, arrSubjectId, arrLabs and arrNoOfPeriods are parallel, one entry per grid
            // column, and are read with the same index.
            for (int intCount = 0; intCount < arrPeriod.Length; intCount++)
            {
                // Code 0 means not held and adds nothing; code -2 matches neither branch, so
                // elective columns add no class row.
                if (arrSubjectId[intCount] != 0)
                {
                    DataRow drTemp = null;
                    if (arrSubjectId[intCount] > 0)
                    {
                        drTemp = dtClasses.NewRow();
                        drTemp["DOAttendance"] = doa;
                        drTemp["PeriodNo"] = arrPeriod[intCount];
                        drTemp["SubjectId"] = arrSubjectId[intCount];
                        drTemp["BatchId"] = 0;
                        // Taken from the column, so an extra class can count for several periods.
                        drTemp["NoOfPeriods"] =arrNoOfPeriods[ intCount];
                        dtClasses.Rows.Add(drTemp);
                    }
                    else if (arrSubjectId[intCount] == -1)
                    {
                        // Lab entries are "batch,subject" pairs joined by '~'; pairs with an empty
                        // or -1 batch or a -1 subject are dropped. For example "1,45~2,-1~3,47"
                        // adds batch 1 with subject 45 and batch 3 with subject 47, each counting
                        // one period.
                        string[] arr1 = arrLabs[intCount].Split('~');
                        string[] arr2;

                        foreach (string temp in arr1)
                        {
                            arr2 = temp.Split(',');
                            if (arr2[0] != string.Empty && arr2[0] != "-1" && arr2[1]!="-1")
                            {
                                drTemp = dtClasses.NewRow();
                                drTemp["DOAttendance"] = doa;
                                drTemp["PeriodNo"] = arrPeriod[intCount];
                                drTemp["SubjectId"] = arr2[1];
                                drTemp["BatchId"] = arr2[0];
                                drTemp["NoOfPeriods"] = 1;
                                dtClasses.Rows.Add(drTemp);
                            }
                        }
                    }
                }
            }

            // One row per student per column marked absent.
            DataTable dtAbsenties = new DataTable();
            dtAbsenties.Columns.Add("DOAttendance", typeof(DateTime));
            dtAbsenties.Columns.Add("PeriodNo", typeof(Int16));
            dtAbsenties.Columns.Add("SubjectId", typeof(Int16));
            dtAbsenties.Columns.Add("StudentId", typeof(Int32));

            string[] arrSubjects;
            DataRow[] drTempArray;
            int subjectId;
            DataRow drTemp1;
            for (int intCount1 = 0; intCount1 < arrStudentId.Length; intCount1++)
            {
                // Entries with a student id of 0 or less are skipped.
                if (arrStudentId[intCount1] >0)
                {
                    // Each student's entry is comma-separated with one value per column, and only
                    // "A" counts as absent; "A,,A" over periods 1, 2 and 3 marks periods 1 and 3.
                    arrSubjects = arrAbsentees[intCount1].Split(',');
                    for (int intCount = 0; intCount < arrPeriod.Length; intCount++)
                    {
                        if (arrSubjects[intCount] == "A")
                        {
                            
                            subjectId = arrSubjectId[intCount];
                            // For lab and elective columns the real subject comes from the class
                            // row for that period and the student's batch; if none matches, the
                            // negative code is stored as is.
                            if (subjectId < 0)
                            {
                                // arrStudentBatch is indexed by student, parallel to arrStudentId.
                                drTempArray = dtClasses.Select("PeriodNo=" + arrPeriod[intCount] + " And BatchId=" + arrStudentBatch[intCount1]);
                                if (drTempArray.Length > 0)
                                {
                                    subjectId =Convert.ToInt16( drTempArray[0]["SubjectId"].ToString());
                                }
                            }

                            drTemp1 = dtAbsenties.NewRow();
                            drTemp1["DOAttendance"] = doa;
                            drTemp1["PeriodNo"] = arrPeriod[intCount];
                            drTemp1["SubjectId"] = subjectId;
                            drTemp1["StudentId"] = arrStudentId[intCount1];
                            dtAbsenties.Rows.Add(drTemp1);
                        }
                    }
                }
            }

            // Passed to SaveAttendance with no rows or columns.
            DataTable dtBatchOnlyForLabs = new DataTable();
            objAdmin = new CAPAdminDAL();
            // The suffix is added to the name that the grid carried.
            tableName = tableName + "_AttendancePeriods";
            // '-' and '.' in the received date become '/'.
            batch = batch.Replace('-', '/');
            batch = batch.Replace(".", "/");
            // Both tables, the date, the mode and the session user id go to the data layer in one
            // call.
            result = objAdmin.SaveAttendance(dtClasses, dtAbsenties, tableName,  batch,dtBatchOnlyForLabs,mode,Convert.ToInt32(Session["UserId"]));
        }
        else
        {
            result = "SE";
        }

        return result;
    }
}
