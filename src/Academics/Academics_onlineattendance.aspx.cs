/*
 * Builds and saves one class's attendance for one day through two methods that client script can
 * call. ShowPeriodsAndStudents reads a ten-table DataSet from the data layer and returns an HTML
 * grid. The grid has a subject drop-down for each period, optional lab and elective rows, and one
 * checkbox row for each student, with check states taken from saved absentees.
 * SaveOnLineAttendance receives the posted grid as parallel arrays, one set indexed by period
 * position and one by student position. It rebuilds a timetable table and an absentee table and
 * passes both to the data layer. Both sides share one subject encoding: 0 means not held, -1 means
 * a per-batch lab, and -1000 minus an elective id means an elective area.
 */
using System;
using System.Data;
using System.Text;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web;
using System.IO;
using System.Web.UI;

public partial class Academics_onlineattendance : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Data-layer object. Each Ajax method assigns a new instance before calling into it, so
    /// neither method depends on a value left by an earlier call.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objadmin;
    
    /// <summary>
    /// Registers this page class and AjaxGeneral with the Ajax library on every load, so that
    /// methods marked with Ajax.AjaxMethod can be called from client script.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_onlineattendance));
    }

    /// <summary>
    /// Returns the attendance grid as one HTML string, or an empty string when the session has no
    /// positive user id or the data layer returns fewer than ten tables. checkType "A" checks the
    /// boxes of recorded absentees, "P" checks every student not recorded absent, and any other
    /// value leaves saved columns unchecked.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ShowPeriodsAndStudents(int courseId,int branchId,int semesterId,int section,string doa,bool allowNew,bool allowEdit,string checkType)
    {
        StringBuilder display = new StringBuilder();
        int iUserId = 0;
        if (Session["UserId"] != null)
            iUserId = Convert.ToInt32(Session["UserId"]);

        // Filled through an out parameter by the data layer and written into the grid's name
        // attribute. SaveOnLineAttendance later receives a table name and appends a suffix to it.
        string iTableName = default(string);

        // A missing session value leaves iUserId at 0, so the whole body is skipped and an empty
        // string is returned.
        if (iUserId > 0)
        {
            // doa is overwritten here, so the date shown in the header and the date sent to the
            // data layer are the converted form, not the caller's text.
            doa = General.DateConversion(doa);

            string errorMessage = string.Empty;
            objadmin = new NsCAPDAL.CAPAdminDAL();
            DataSet ds = objadmin.ShowStudentsToAttendanceOnLine(courseId, branchId, semesterId, section, doa,out iTableName, out errorMessage,(short) 1);

            // Any non-empty errorMessage replaces the whole grid with that message, and the
            // DataSet is ignored.
            if (errorMessage == string.Empty)
            {
                // The table positions are fixed. The default timetable is table 1 and the day's
                // timetable is table 2, which is the reverse of the variable order below. With
                // fewer than ten tables nothing is appended at all.
                if (ds != null && ds.Tables.Count >= 10)
                {
                    DataTable dtPeriod = ds.Tables[0];
                    DataTable dtTimeTable = ds.Tables[2];
                    DataTable dtDefaultTimeTable = ds.Tables[1];
                    DataTable dtSubjects = ds.Tables[3];
                    DataTable dtStudents = ds.Tables[4];
                    DataTable dtAttendancePeriods = ds.Tables[5];
                    DataTable dtStudentAbsentees = ds.Tables[6];
                    DataTable dtExtraClasses = ds.Tables[7];
                    DataTable dtElectives = ds.Tables[8];
                    DataTable dtStudentElectives = ds.Tables[9];

                    // One drop-down is built here and rendered again for every period column. It
                    // starts with -Not Held- (value 0), followed by every subject except labs (L)
                    // and elective members (Z), each with its type in the title attribute.
                    DataRow[] dr = dtSubjects.Select("SubjectType<>'L' And SubjectType<>'Z'");
                    DropDownList ddlPeriodSubjects = new DropDownList();
                    ListItem li = null;
                    li = new ListItem("-Not Held-", "0");
                    ddlPeriodSubjects.Items.Add(li);
                    // Becomes true once any period already has saved attendance, which changes the
                    // final button caption from Save to Update.
                    bool allowEditPeriod = false;
                    foreach (DataRow drSub in dr)
                    {
                        li = new ListItem(drSub["ShortForm"].ToString(), drSub["SubjectId"].ToString());
                        li.Attributes.Add("title", drSub["subjecttype"].ToString());
                        ddlPeriodSubjects.Items.Add(li);
                    }

                    int electiveAreaId = 0;
                    foreach (DataRow drElectiveArea in dtElectives.Rows)
                    {
                        // Elective areas are encoded as -1000 minus the elective id, so area 3
                        // becomes -1003. The real id goes into the name attribute and the title is
                        // Z. SaveOnLineAttendance treats any value below -1 as an elective area.
                        electiveAreaId = -1000 - Convert.ToInt16(drElectiveArea["electiveid"]);
                        li = new ListItem(drElectiveArea["electivearea"].ToString(), electiveAreaId.ToString());
                        li.Attributes.Add("name", drElectiveArea["electiveid"].ToString());
                        li.Attributes.Add("title", "Z");
                        ddlPeriodSubjects.Items.Add(li);
                    }

                    DataView dataView = dtStudents.DefaultView;
                    // Distinct batch ids among the listed students, sorted ascending into drBatch.
                    // The lab row later emits one line for each batch in this order.
                    DataTable dtBatch = dataView.ToTable(true, new string[] { "BatchId" });
                    DataRow[] drBatch = dtBatch.Select(string.Empty, "batchid");
                    bool blnEnableLabs = false;
                    // With more than one batch, all lab subjects collapse into one -Lab- item
                    // (value -1), and the choice for each batch moves to the lab row. With one
                    // batch or none, each lab subject is listed directly and is saved like an
                    // ordinary subject. Labs count as enabled only when a lab subject exists.
                    if (dtBatch.Rows.Count > 1)
                    {
                        dr = dtSubjects.Select("SubjectType='L'");
                        if (dr.Length > 0)
                        {
                            blnEnableLabs = true;

                            li = new ListItem("-Lab-", "-1");
                            li.Attributes.Add("name", "0");
                            li.Attributes.Add("title", "L");
                            ddlPeriodSubjects.Items.Add(li);
                        }
                    }
                    else
                    {
                        dr = dtSubjects.Select("SubjectType='L'");
                        foreach (DataRow drSub in dr)
                        {
                            li = new ListItem(drSub["shortform"].ToString(), drSub["subjectid"].ToString());
                            li.Attributes.Add("title", "L");
                            ddlPeriodSubjects.Items.Add(li);
                        }
                    }

                    // dr still holds the lab subjects selected in whichever branch ran above, so
                    // ddlLabs lists exactly those subjects after -Select- (value 0).
                    DropDownList ddlLabs = new DropDownList();
                    ddlLabs.Items.Add(new ListItem("-Select-", "0"));                    
                    foreach (DataRow drSub in dr)
                    {
                        ddlLabs.Items.Add(new ListItem(drSub["ShortForm"].ToString(), drSub["SubjectId"].ToString()));
                    }

                    // Records what each period column shows. An ordinary subject adds one row, a
                    // lab adds one row per batch, and an elective adds one row per member subject.
                    // The lab, elective and student rows below all read from it.
                    DataTable dtSelectedPeriodSubject = new DataTable();
                    dtSelectedPeriodSubject.Columns.Add("periodno", typeof(int));
                    dtSelectedPeriodSubject.Columns.Add("batchid", typeof(int));
                    dtSelectedPeriodSubject.Columns.Add("electiveid", typeof(int));
                    dtSelectedPeriodSubject.Columns.Add("subjectid", typeof(int));
                    DataRow[] drPeriods = dtPeriod.Select(string.Empty, "period");
                    DataRow[] drPeriodSubjects = null;
                    // Hidden divelective_<id> blocks, one for each elective area, each listing
                    // that area's subjects as checkboxes. They are appended after the buttons at
                    // the very end of the output.
                    StringBuilder electiveSubjects = new StringBuilder();
                    foreach (DataRow dr1 in dtElectives.Rows)
                    {
                        drPeriodSubjects = dtSubjects.Select("electiveid=" + dr1["electiveid"].ToString());

                        electiveSubjects.Append("<div id='divelective_" + dr1["electiveid"].ToString() + "' style='display:none'>");
                        electiveSubjects.Append("<table>");
                        foreach (DataRow drElectiveSubject in drPeriodSubjects)
                        {
                            electiveSubjects.Append("<tr>");
                            electiveSubjects.Append("<td><input type='checkbox' value='" + drElectiveSubject["subjectid"].ToString() + "'/></td>");
                            electiveSubjects.Append("<td align='left'>" + drElectiveSubject["shortform"].ToString() + "</td>");
                            electiveSubjects.Append("</tr>");
                        }
                        electiveSubjects.Append("</table>");
                        electiveSubjects.Append("</div>");
                    }


                    display.Append("<span class='style24'>Attendance on <span id='spndate'><b>" + doa.ToString() + "</b></span></span><br/>");
                    display.Append("<div style='width:1000px;overflow-x:scroll'>");
                    display.Append("<table id='tblstudents' width='95%' class='popupTable' cellpadding='2' cellspacing='0' name='" + iTableName + "'>");

                    StringWriter stringWriter = null;
                    HtmlTextWriter output = null;
                    // Header row: two leading cells, then one cell per period in ascending period
                    // order, then one per extra class, named with its noofperiods value. Every
                    // later row keeps this shape, which is why the column index sent to client
                    // handlers is colIndex + 2.
                    display.Append("<tr class='gvHeaderStyle'><td></td><td  align='center'>Periods</td>");
                    foreach (DataRow dr1 in drPeriods)
                    {
                        display.Append("<td name='" + dr1["period"].ToString() + "' align='center'>Period-" + dr1["period"].ToString() + "</td>");
                    }
                    foreach (DataRow dr1 in dtExtraClasses.Rows)
                    {
                        display.Append("<td name='" + dr1["noofperiods"].ToString() + "' align='center'>Extra Class</td>");
                    }
                    display.Append("</tr>");

                    int subjectId = 0;
                    int colIndex = 0;
                    bool isLab = false;
                    bool isElective = false;
                    // These arrays are indexed by colIndex, the position in drPeriods, not by
                    // period number: periods 2, 3 and 5 use entries 0, 1 and 2. electiveAreas
                    // holds an elective id or 0, defaultLab marks lab columns, and
                    // periodSubjectChange marks columns that have saved attendance.
                    int[] electiveAreas = new int[drPeriods.Length];
                    bool[] defaultLab = new bool[drPeriods.Length];
                    bool[] periodSubjectChange = new bool[drPeriods.Length];
                    DataRow dr2 = null;

                    // Set once, so the width appears on every rendered copy of the drop-down.
                    ddlPeriodSubjects.Style.Add("width", "100%");

                    display.Append("<tr class='gvHeaderStyle'><td></td><td  align='center'>Subjects</td>");
                    foreach (DataRow dr1 in drPeriods)
                    {
                        // A period's subject comes from the first source that has rows: the day's
                        // saved attendance, then table 2, then the default timetable in table 1.
                        // Only the saved case marks the column as changed and switches the button
                        // to Update.
                        drPeriodSubjects = dtAttendancePeriods.Select("periodno=" + dr1["period"].ToString());

                        if (drPeriodSubjects.Length == 0)
                        {
                            drPeriodSubjects = dtTimeTable.Select("periodid=" + dr1["period"].ToString());
                            if (drPeriodSubjects.Length == 0)
                            {
                                drPeriodSubjects = dtDefaultTimeTable.Select("period=" + dr1["period"].ToString());
                            }
                        }
                        else 
                        {
                            periodSubjectChange[colIndex] = true;
                            allowEditPeriod = true;
                        }

                        // Reset for each column, so a period with no source rows, or whose subject
                        // is not in dtSubjects, selects -Not Held-.
                        subjectId = 0;

                        if (drPeriodSubjects != null && drPeriodSubjects.Length > 0)
                        {
                            // Only the first source row decides the column's type. The remaining
                            // rows matter only for labs and electives, where each row adds one
                            // batch or one member subject.
                            dr = dtSubjects.Select("subjectid=" + drPeriodSubjects[0]["subjectid"].ToString());
                            if (dr.Length > 0)
                            {
                                char subtype = Convert.ToChar(dr[0]["subjecttype"]);
                                // A lab subject becomes a lab column only when labs are enabled
                                // (several batches). Otherwise it falls to the last branch and is
                                // selected by its own id, which the single-batch list contains.
                                if (subtype == 'L' && blnEnableLabs != false)
                                {
                                    subjectId = -1;
                                    isLab = true;
                                    defaultLab[colIndex] = true;
                                    foreach (DataRow dr4 in drPeriodSubjects)
                                    {
                                        dr2 = dtSelectedPeriodSubject.NewRow();
                                        dr2["periodno"] = dr1["period"].ToString();
                                        dr2["batchid"] = dr4["batchid"];
                                        dr2["electiveid"] = 0;
                                        dr2["subjectid"] = dr4["subjectid"];
                                        dtSelectedPeriodSubject.Rows.Add(dr2);
                                    }
                                }
                                else if (subtype == 'Z')
                                {

                                    // The column selects the encoded area value. The area id comes
                                    // from the first row's subject, so every row of this period is
                                    // recorded under that area.
                                    subjectId = -1000 - Convert.ToInt16(dr[0]["electiveid"]);
                                    isElective = true;
                                    electiveAreas[colIndex] = Convert.ToInt16(dr[0]["electiveid"]);
                                    foreach (DataRow dr3 in drPeriodSubjects)
                                    {
                                        dr2 = dtSelectedPeriodSubject.NewRow();
                                        dr2["periodno"] = dr1["period"].ToString();
                                        dr2["batchid"] = 0;
                                        dr2["electiveid"] = dr[0]["electiveid"];
                                        dr2["subjectid"] = dr3["subjectid"];
                                        dtSelectedPeriodSubject.Rows.Add(dr2);
                                    }
                                    
                                }
                                else
                                {
                                    subjectId = Convert.ToInt16(dr[0]["subjectid"]);
                                    dr2 = dtSelectedPeriodSubject.NewRow();
                                    dr2["periodno"] = dr1["period"].ToString();
                                    dr2["batchid"] = 0;
                                    dr2["electiveid"] = 0;
                                    dr2["subjectid"] = subjectId;
                                    dtSelectedPeriodSubject.Rows.Add(dr2);                                    
                                }

                            }
                        }

                        // FindByValue returns null when the value is not in the list, IndexOf then
                        // gives -1, and setting -1 clears the selection.
                        ddlPeriodSubjects.SelectedIndex = ddlPeriodSubjects.Items.IndexOf(ddlPeriodSubjects.Items.FindByValue(subjectId.ToString()));
                        stringWriter = new StringWriter();
                        output = new HtmlTextWriter(stringWriter);
                        // Because the same control is rendered for every column, its selection and
                        // onchange handler are reset before each render. The handler receives the
                        // column's client index, colIndex + 2.
                        ddlPeriodSubjects.Attributes.Add("onchange", "onPeriodSubjectChange(this," + Convert.ToString(colIndex + 2) + ")");
                        ddlPeriodSubjects.RenderControl(output);
                        display.Append("<td name='1' align='center'>" + output.InnerWriter.ToString() + "</td>");

                        colIndex += 1;
                    }

                    // Extra classes show their subject in a disabled copy of the drop-down, with a
                    // lab subject mapped to -1 (-Lab-). Nothing is rendered from this control
                    // after this loop, so the disabled state does not leak into another cell.
                    foreach (DataRow dr1 in dtExtraClasses.Rows)
                    {
                        stringWriter = new StringWriter();
                        output = new HtmlTextWriter(stringWriter);

                        drPeriodSubjects = dtSubjects.Select("subjectid=" + dr1["subjectid"].ToString());
                        if (drPeriodSubjects.Length > 0)
                        {
                            char subtype = Convert.ToChar(drPeriodSubjects[0]["subjecttype"]);
                            if (subtype == 'L')
                            {
                                subjectId = -1;
                            }
                            else
                            {
                                subjectId = Convert.ToInt16(drPeriodSubjects[0]["subjectid"]);
                            }
                        }

                        ddlPeriodSubjects.Enabled = false;
                        ddlPeriodSubjects.SelectedIndex = ddlPeriodSubjects.Items.IndexOf(ddlPeriodSubjects.Items.FindByValue(subjectId.ToString()));
                        ddlPeriodSubjects.RenderControl(output);
                        display.Append("<td name='1'>" + output.InnerWriter.ToString() + "</td>");
                    }
                    display.Append("</tr>");
                    // The lab row is visible only when some period defaulted to a lab. Otherwise
                    // it is still emitted, but hidden.
                    if (blnEnableLabs)
                    {
                        display.Append("<tr class='gvHeaderStyle' id='trlabs' " + (isLab ? string.Empty : "style='display:none'") + ">");
                        display.Append("<td>Labs</td>");
                        display.Append("<td align='center' valign='top'>");
                        display.Append("<table>");
                        // The left cell lists the batches. Each period cell after it lists the
                        // same batches in the same order, with one checkbox and one lab drop-down
                        // per batch.
                        foreach (DataRow drbatch in drBatch)
                        {
                            display.Append("<tr><td>Batch-" + drbatch["batchid"].ToString() + "</td></tr>");
                        }
                        display.Append("</table>");
                        display.Append("</td>");
                        // Restarts the column position so defaultLab lines up with drPeriods
                        // again.
                        colIndex = 0;

                        foreach (DataRow drPeriod in drPeriods)
                        {
                            display.Append("<td valign='top' >");
                            display.Append("<table>");
                            foreach (DataRow drbatch in drBatch)
                            {
                                drPeriodSubjects = dtSelectedPeriodSubject.Select("periodno=" + drPeriod["period"].ToString() + " and batchid=" + drbatch["batchid"].ToString());
                                if (drPeriodSubjects.Length > 0)
                                {
                                    // Preselects the lab recorded for this period and batch. If
                                    // none is recorded, -Select- is selected.
                                    ddlLabs.SelectedIndex = ddlLabs.Items.IndexOf(ddlLabs.Items.FindByValue(drPeriodSubjects[0]["subjectid"].ToString()));
                                }
                                else
                                {
                                    ddlLabs.SelectedIndex = 0;
                                }

                                display.Append("<tr>");
                                // Checkbox chklab_<col> is disabled in columns that are not labs.
                                // In lab columns it is checked only when a lab is preselected for
                                // the batch.
                                display.Append("<td><input type='checkbox' name='chklab_" + Convert.ToString(colIndex + 2) + "' "
                                               + (!defaultLab[colIndex] ? "disabled='disabled'" : (ddlLabs.SelectedIndex > 0) ? " checked='checked'" : string.Empty));
                                display.Append(" title='Batch-" + drbatch["batchid"].ToString() + "' value='" + drbatch["batchid"].ToString()+ "' onclick='onLabCheckboxClick(this," + Convert.ToString(colIndex + 2) + ")'/>");
                                display.Append("</td>");

                                // The drop-down is named ddllab_<col>_<batch>, so the third period
                                // column and batch 2 give ddllab_4_2. It is enabled only in lab
                                // columns.
                                ddlLabs.Enabled = defaultLab[colIndex];
                                ddlLabs.Attributes.Add("name", "ddllab_" + Convert.ToString(colIndex + 2) + "_" + drbatch["batchid"].ToString());
                                stringWriter = new StringWriter();
                                output = new HtmlTextWriter(stringWriter);
                                ddlLabs.RenderControl(output);
                                display.Append("<td>" + output.InnerWriter.ToString() + "</td>");
                                display.Append("</tr>");
                            }
                            display.Append("</table>");
                            display.Append("</td>");
                            colIndex += 1;
                        }

                        // Empty cells keep the row aligned under the extra-class columns.
                        foreach (DataRow dr1 in dtExtraClasses.Rows)
                        {
                            display.Append("<td></td>");
                        }

                        display.Append("</tr>");
                    }
                    else
                    {
                        // Without labs, a hidden placeholder with the same id and the same cell
                        // count is emitted instead.
                        display.Append("<tr class='gvHeaderStyle' id='trlabs' style='display:none'>");
                        display.Append("<td></td><td></td>");
                        foreach (DataRow drPeriod in drPeriods)
                        {
                            display.Append("<td></td>");
                        }
                        foreach (DataRow dr1 in dtExtraClasses.Rows)
                        {
                            display.Append("<td></td>");
                        }
                        display.Append("</tr>");
                    }

                    // The electives row is visible only when some period defaulted to an elective
                    // area. Each period cell is named tdelective_<col>.
                    if (dtElectives.Rows.Count > 0)
                    {
                        display.Append("<tr class='gvHeaderStyle' id='trelectives' " + (isElective ? string.Empty : "style='display:none'") + ">");
                        display.Append("<td></td><td>Electives</td>");
                        colIndex = 0;
                        foreach (DataRow drPeriod in drPeriods)
                        {
                            display.Append("<td valign='top' name='tdelective_" + Convert.ToString(colIndex + 2) + "'>");
                            display.Append("<table>");
                            // Only elective columns list the area's subjects. A subject's box is
                            // checked when the period's record includes that subject.
                            if (electiveAreas[colIndex] > 0)
                            {
                                drPeriodSubjects = dtSubjects.Select("electiveid=" + electiveAreas[colIndex]);
                                foreach (DataRow dr1 in drPeriodSubjects)
                                {
                                    dr = dtSelectedPeriodSubject.Select("periodno=" + drPeriod["period"].ToString() + " and subjectid=" + dr1["subjectid"].ToString() );
                                    display.Append("<tr>");
                                    display.Append("<td><input type='checkbox' name='chkelective_" + Convert.ToString(colIndex + 2) + "' value='" + dr1["subjectid"].ToString() + "' "
                                                    + (dr.Length > 0 ? "checked='checked'" : string.Empty) + " onclick='onElectiveSubjectClick(this,"+ (colIndex+2) +")'/></td>");
                                    display.Append("<td align='left'>" + dr1["shortform"].ToString() + "</td>");
                                    display.Append("</tr>");
                                }
                            }
                            display.Append("</table>");
                            display.Append("</td>");
                            colIndex += 1;
                        }

                        foreach (DataRow dr1 in dtExtraClasses.Rows)
                        {
                            display.Append("<td></td>");
                        }

                        display.Append("</tr>");
                    }
                    else
                    {
                        // Without elective areas, a hidden placeholder with the same id and the
                        // same cell count is emitted.
                        display.Append("<tr id='trelectives' style='display:none'>");
                        display.Append("<td></td><td></td>");
                        foreach (DataRow drPeriod in drPeriods)
                        {
                            display.Append("<td></td>");
                        }
                        foreach (DataRow dr1 in dtExtraClasses.Rows)
                        {
                            display.Append("<td></td>");
                        }
                        display.Append("</tr>");
                    }


                    int rowIndex = 1;
                    DataRow[] drStuElectives = null;
                    StringBuilder stuelectives = new StringBuilder();
                    // One row per student, in the order of table 4. The first cell's name is the
                    // batch id, and the second cell's name is the student id.
                    foreach (DataRow dr1 in dtStudents.Rows)
                    {
                        // The second cell's title lists the student's elective ids, each followed
                        // by a comma, so two electives give 4,7, with a trailing comma.
                        drStuElectives = dtStudentElectives.Select("studentid=" + dr1["studentid"].ToString());
                        stuelectives = new StringBuilder();
                        foreach (DataRow drStuElective in drStuElectives)
                        {
                            stuelectives.Append(drStuElective["electiveid"].ToString() + ",");
                        }

                        display.Append("<tr title='" + HttpUtility.HtmlAttributeEncode(dr1["rollno"] + ", " + dr1["studentname"]) + "' name='student'>");
                        display.Append("<td name='" + dr1["batchid"] + "'>" + rowIndex + "</td>");
                        display.Append("<td name='" + dr1["studentid"] + "' title='" + stuelectives.ToString() + "'>" + HttpUtility.HtmlEncode(dr1["rollno"].ToString()) + "</td>");
                        colIndex = 0;
                        foreach (DataRow drPeriod in drPeriods)
                        {
                            // The checkbox is disabled when nothing is recorded for the period
                            // (not held). A check state is computed only for columns with saved
                            // attendance; other columns start unchecked whatever checkType is.
                            drPeriodSubjects = dtSelectedPeriodSubject.Select("periodno=" + drPeriod["period"].ToString());
                            display.Append("<td align='center'>");
                            display.Append("<input type='checkbox' ");
                            if (drPeriodSubjects.Length == 0)
                            {
                                display.Append(" disabled='disabled'");
                            }
                            if (periodSubjectChange[colIndex])
                            {
                                // Lab column: only students whose batch has a saved row for this
                                // period get a check state. The absentee lookup itself uses only
                                // the period and the student.
                                if (defaultLab[colIndex])
                                {
                                    drPeriodSubjects = dtAttendancePeriods.Select("periodno=" + drPeriod["period"].ToString() + " and batchid=" + dr1["batchid"].ToString());
                                    if (drPeriodSubjects.Length > 0)
                                    {
                                        drPeriodSubjects = dtStudentAbsentees.Select("periodno=" + drPeriod["period"].ToString() + " and studentid=" + dr1["studentid"].ToString());
                                        // With A, a recorded absentee is checked; with P, a
                                        // student without an absentee row is checked. The same
                                        // test is used in the elective, regular and extra-class
                                        // cases.
                                        if ((drPeriodSubjects.Length > 0 && checkType == "A") || (drPeriodSubjects.Length == 0 && checkType == "P"))
                                        {
                                            display.Append(" checked='checked'");
                                        }
                                    }
                                }
                                else if (electiveAreas[colIndex] > 0)
                                {
                                    // Elective column: the box stays enabled only if the student's
                                    // elective rows include one of the area's subjects (matched on
                                    // their electiveid column) and that subject is recorded for
                                    // the period.
                                    drPeriodSubjects = dtSubjects.Select("electiveid=" + electiveAreas[colIndex]);
                                    bool disable = false;
                                    foreach (DataRow drElectiveSubject in drPeriodSubjects)
                                    {
                                        dr = dtStudentElectives.Select("studentid=" + dr1["studentid"].ToString() + " and electiveid=" + drElectiveSubject["subjectid"].ToString() );
                                        if (dr.Length > 0)
                                        {
                                            dr = dtSelectedPeriodSubject.Select("periodno=" + drPeriod["period"].ToString() + " and subjectid=" + drElectiveSubject["subjectid"].ToString());
                                            if (dr.Length > 0)
                                            {
                                                disable = true;
                                                drStuElectives = dtStudentAbsentees.Select("periodno=" + drPeriod["period"].ToString() + " and studentid=" + dr1["studentid"].ToString());
                                                if ((drStuElectives.Length > 0 && checkType == "A") || (drStuElectives.Length == 0 && checkType == "P"))
                                                {
                                                    display.Append(" checked='checked'");
                                                }
                                            }
                                        }
                                    }
                                    
                                    if (!disable)
                                    {
                                        display.Append(" disabled='disabled'");
                                    }
                                }
                                else
                                {
                                    // Ordinary subject column: the check state comes straight from
                                    // the absentees saved for the period and the student.
                                    drStuElectives = dtStudentAbsentees.Select("periodno=" + drPeriod["period"].ToString() + " and studentid=" + dr1["studentid"].ToString());
                                    if ((drStuElectives.Length > 0 && checkType == "A") || (drStuElectives.Length == 0 && checkType == "P"))
                                    {
                                        display.Append(" checked='checked'");
                                    }
                                }
                            }
                            display.Append("/>");
                            display.Append("</td>");
                            colIndex = colIndex + 1;
                        }

                        foreach (DataRow drExtra in dtExtraClasses.Rows)
                        {
                            // Extra-class checkboxes are never disabled. They match absentees
                            // using the extra class's noofperiods as the period number, together
                            // with the subject and the student.
                            drPeriodSubjects = dtStudentAbsentees.Select("periodno=" + drExtra["noofperiods"].ToString() +
                                                                         " and subjectid=" + drExtra["subjectid"].ToString() +
                                                                         " and studentid=" + dr1["studentid"].ToString());
                            display.Append("<td><input type='checkbox' ");
                            if ((checkType == "A" && drPeriodSubjects.Length > 0) || (checkType == "P" && drPeriodSubjects.Length ==0)  )
                            {
                                display.Append(" checked='checked'");
                            }
                            display.Append("/></td>");
                        }
                        display.Append("</tr>");
                        
                        rowIndex += 1;
                    }

                    display.Append("</table>");
                    display.Append("</div>");
                    // The caption is Update when any period had saved attendance and Save
                    // otherwise.
                    display.Append("<br/><div style='float:left'><input type='button' id='btnsave' value='" + ((allowEditPeriod) ? "Update" : "Save") + "' class='buttonStyle' onclick='onSaveAttendanceClick()'/></div>");
                    display.Append("<div style='float:left'><input type='button' id='btncancel' value='Cancel' class='buttonStyle' onclick='clearStudents()'/></div>");
                    // The hidden elective blocks built at the start are appended last.
                    display.Append(electiveSubjects.ToString());
                    
                }
            }
            else
            {
                display.Append("<span class='style24'>" + errorMessage + "</span>");
            }

        }

        return display.ToString();
    }
    

    /// <summary>
    /// Saves the period subjects and the absentees of the day
    /// </summary>
    /// <returns>status message</returns>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string SaveOnLineAttendance(string doa, int[] arrPeriod, int[] arrSubjectId, string[] arrLabs, int[] arrNoOfPeriods, int[] arrStudentId, string[] arrAbsentees,string tableName,
                                       int[] arrStudentBatch, string[] arrElectives, int courseid, int branchid, int semesterid, int batch,string[] arrsubjecttype, String mode )
    {
        // The period arrays (arrPeriod, arrSubjectId, arrLabs, arrNoOfPeriods, arrElectives,
        // arrsubjecttype) are read at the same position and must be at least as long as arrPeriod.
        // The student arrays (arrStudentId, arrAbsentees, arrStudentBatch) are read the same way
        // up to the length of arrStudentId. Without a session user id the result is SE.
        string result = string.Empty;
        if (Session["UserId"] != null)
        {
            // DateTime.Parse uses the current culture, and / in a custom format stands for the
            // culture's date separator. A culture that uses - or . would therefore produce
            // dd-MM-yyyy text, which the replacements further down turn back into slashes.
            string selDate = DateTime.Parse(doa).ToString("dd/MM/yyyy");
            // One row for each held subject entry. ShortForm is never filled in here.
            DataTable dtTimetable = new DataTable();
            dtTimetable.Columns.Add("DOAttendance", typeof(DateTime));
            dtTimetable.Columns.Add("PeriodNo", typeof(short));
            dtTimetable.Columns.Add("SubjectId", typeof(short));
            dtTimetable.Columns.Add("BatchId", typeof(short));
            dtTimetable.Columns.Add("ShortForm", typeof(string));
            dtTimetable.Columns.Add("NoOfPeriods", typeof(short));

            int index;
            DataRow dr = null;
            for (index = 0; index < arrPeriod.Length; index++)
            {
                // A subject value of 0 (-Not Held-) adds no row.
                if (arrSubjectId[index] != 0)
                {
                    dr = null;
                    if (arrSubjectId[index] > 0)
                    {
                        dr = dtTimetable.NewRow();
                        dr["DOAttendance"] = doa;
                        dr["PeriodNo"] = arrPeriod[index];
                        dr["SubjectId"] = arrSubjectId[index];
                        // BatchId is 1 when the posted subject type is L and 0 otherwise.
                        // NoOfPeriods is taken from the posted array, while lab and elective rows
                        // always use 1.
                        dr["BatchId"] = arrsubjecttype[index] == "L" ? 1 : 0;
                        dr["NoOfPeriods"] = arrNoOfPeriods[index];
                        dtTimetable.Rows.Add(dr);
                    }
                    else if (arrSubjectId[index] == -1)
                    {
                        // The entry is a list of batch,subject pairs joined by ~, so 1,12~2,15
                        // adds batch 1 with subject 12 and batch 2 with subject 15. Pairs with an
                        // empty or -1 batch or a -1 subject are skipped. An empty entry splits
                        // into one empty string, and the first test skips it.
                        foreach (String strLab in arrLabs[index].Split('~'))
                        {
                            string[] strLabSubject = strLab.Split(',');
                            if (strLabSubject[0] != string.Empty && strLabSubject[0] != "-1" && strLabSubject[1] != "-1")
                            {
                                dr = dtTimetable.NewRow();
                                dr["DOAttendance"] = doa;
                                dr["PeriodNo"] = arrPeriod[index];
                                dr["SubjectId"] = strLabSubject[1];
                                dr["BatchId"] = strLabSubject[0];
                                dr["NoOfPeriods"] = 1;
                                dtTimetable.Rows.Add(dr);
                            }
                        }
                    }
                    else if (arrSubjectId[index] < -1)
                    {
                        // Any value below -1 is an elective area. Its member subjects come from
                        // arrElectives as a comma list such as 21,22, and each one adds a row with
                        // BatchId 0. Empty parts left by extra commas are skipped.
                        string[] electives = arrElectives[index].Split(',');
                        for (int index1 = 0; index1 < electives.Length; index1++)
                        {
                            if (electives[index1] != string.Empty)
                            {                                
                                dr = dtTimetable.NewRow();
                                dr["DOAttendance"] = doa;
                                dr["PeriodNo"] = arrPeriod[index];
                                dr["SubjectId"] = electives[index1];
                                dr["BatchId"] = 0;
                                dr["NoOfPeriods"] = 1;
                                dtTimetable.Rows.Add(dr);
                            }
                        }
                    }
                }
            }

            DataTable dtStudentAbsentees = new DataTable();
            dtStudentAbsentees.Columns.Add("DOAttendance", typeof(DateTime));
            dtStudentAbsentees.Columns.Add("PeriodNo", typeof(short));
            dtStudentAbsentees.Columns.Add("SubjectId", typeof(short));
            dtStudentAbsentees.Columns.Add("StudentId", typeof(int));
            objadmin = new NsCAPDAL.CAPAdminDAL();
            DataTable dtElective = new DataTable();            
            // Student elective enrolments come from table 2 of this call. If fewer than three
            // tables come back, dtElective stays an empty table.
            DataSet ds = objadmin.GetStudentsElectives(courseid, batch, branchid, semesterid);
            if (ds != null && ds.Tables.Count > 2)
            {
                dtElective = ds.Tables[2];
            }

            for (index = 0; index < arrStudentId.Length; index++)
            {
                // Students with a zero or negative id are skipped entirely.
                if (arrStudentId[index] > 0)
                {
                    // Each student's entry is a comma list with one mark per period position, read
                    // up to the length of arrPeriod. Only A records an absence.
                    string[] absentees = arrAbsentees[index].Split(',');
                    for (int j = 0;j <arrPeriod.Length;j++)
                    {
                        if (absentees[j] == "A")
                        {
                            int subjectId = arrSubjectId[j];
                            DataRow[] drabsenteesubject = null;
                            if (subjectId == -1)
                            {
                                // Lab: the subject is the one already placed in dtTimetable for
                                // this period and the student's batch, so the timetable must be
                                // built first. If that batch has no lab there, subjectId stays -1
                                // and no absence is stored.
                                drabsenteesubject = dtTimetable.Select("PeriodNo=" + arrPeriod[j] + " And BatchId=" + arrStudentBatch[index]);
                                if (drabsenteesubject.Length > 0)
                                {
                                    subjectId = Convert.ToInt16(drabsenteesubject[0]["SubjectId"]);
                                }
                            }
                            else if (subjectId < -1)
                            {                                
                                // Elective: the first listed subject the student is enrolled in
                                // becomes the subject, so the list 21,22 with enrolment only in 22
                                // gives 22. If none match, the negative area value remains and the
                                // absence is dropped.
                                string[] electives = arrElectives[j].Split(',');                                
                                for (int index1 = 0; index1 < electives.Length; index1++)
                                {
                                    if (electives[index1] != string.Empty)
                                    {
                                        drabsenteesubject = dtElective.Select("studentid=" + arrStudentId[index] + " and electiveid=" + electives[index1]);
                                        if (drabsenteesubject.Length > 0)
                                        {
                                            subjectId = Convert.ToInt16(electives[index1]);
                                            break;
                                        }
                                    }
                                }
                            }

                            // Only a resolved positive subject id produces an absentee row.
                            if (subjectId > 0)
                            {
                                dr = dtStudentAbsentees.NewRow();
                                dr["DOAttendance"] = doa;
                                dr["PeriodNo"] = arrPeriod[j];
                                dr["SubjectId"] = subjectId;
                                dr["StudentId"] = arrStudentId[index];
                                dtStudentAbsentees.Rows.Add(dr);
                            }
                        }
                    }

                }
            }

            // An empty table is passed to the data layer as the mail list argument.
            DataTable dtmaillist = new DataTable();
            // The suffix is added to the table name received from the caller before saving.
            tableName = tableName+"_AttendancePeriods";
            selDate = selDate.Replace("-", "/");
            selDate = selDate.Replace(".", "/");
            // The data layer's status string is returned to the caller unchanged.
            result = objadmin.SaveAttendance(dtTimetable, dtStudentAbsentees, tableName, selDate, dtmaillist, mode, Convert.ToInt32(Session["UserId"]));

        }
        else
        {
            result = "SE";
        }

        return result;
        }
}
