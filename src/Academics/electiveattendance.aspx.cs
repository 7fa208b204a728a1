/*
 * Builds and saves a faculty member's elective-subject attendance for one date through two Ajax
 * calls. ShowFacultyElectiveSubjects loads the electives scheduled for the logged-in user on that
 * day, together with students, topics already recorded, existing absentees and unit plans. It
 * returns HTML: a student grid with one checkbox column per period, and a topics-covered table per
 * subject. Client script sends the checkbox state back as parallel arrays to
 * SaveElectiveAttendanceByFaculty, which splits the data into per-section DataTables and passes
 * them to the data layer in one call. The two methods share only the objdal field, which each call
 * reassigns before use.
 */
using System;
using System.Data;
using System.Text;
using Ajax;

public partial class Academics_electiveattendance : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method reassigns this before using it, so no value carries over from one call to
    /// the next.
    /// </summary>
    private NsCAPDAL.CAPAdminDAL objdal;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the page type exposes its [AjaxMethod] members to client script; AjaxGeneral
        // is registered as well, so its Ajax methods can also be called from this page.
        Utility.RegisterTypeForAjax(typeof(Academics_electiveattendance));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
    }

    /// <summary>
    /// Read-only session access is enough here, because the method only reads UserId.
    /// </summary>
    [AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string ShowFacultyElectiveSubjects(int courseid, int branchid, int semesterid, string doa)
    {
        StringBuilder sbElectives = new StringBuilder();
        // When no user id is in the session, the reply is just "SE" and no data is queried.
        if (Session["UserId"] != null)
        {
            objdal = new NsCAPDAL.CAPAdminDAL();
            string errmesg = string.Empty;
            string tablename = string.Empty;
            // doa is replaced by the General.DateConversion result, and that converted text is
            // also what the heading span displays.
            doa = General.DateConversion(doa);
            // The data layer fills errmesg and tablename by reference; tablename goes into the
            // grid's name attribute, so the page carries it until the save call receives it back.
            DataSet ds = objdal.ShowFacultyElectiveSubjectsOnDay(courseid, branchid, semesterid, doa, System.Convert.ToInt32(Session["UserId"]), ref errmesg, ref tablename);

            if (errmesg == string.Empty)
            {
                // Tables are read by position: 0 holds electives with one row per period, 1
                // students, 2 topics already recorded per period, 3 recorded absentees by student
                // and period, and 4 unit plans. If this check fails nothing is appended, and the
                // reply is an empty string.
                if (ds != null && ds.Tables.Count > 3)
                {
                    DataTable dtElectives = ds.Tables[0];
                    DataTable dtStudents = ds.Tables[1];
                    DataTable dtTopics = ds.Tables[2];
                    DataTable dtAttStudents = ds.Tables[3];
                    DataTable dtAllUnits = ds.Tables[4];
                    // heldstatus is a helper column: the header loop fills it and the student loop
                    // reads it to decide which cells to disable.
                    dtElectives.Columns.Add("heldstatus", typeof(System.Char));

                    if (dtElectives.Rows.Count > 0)
                    {
                        sbElectives.Append("<table cellpadding='2' width='90%' cellspacing='0'>");
                        sbElectives.Append(@"<tr><td align='left' class='style24'>Attendance on <span id='spndate'>" + doa + @"</span></td><td align='right'><img src='../collegeimages/tickmark.png'/><span class='profileSubHead'> absentees</span></td></tr>");
                        sbElectives.Append(@"</table>");

                        sbElectives.Append(@"<table id='tblstudents' width='90%' class='popupTable' cellpadding='2' cellspacing='0' class='popupTable' name='" + System.Web.HttpUtility.HtmlEncode(tablename) + "'>");
                        sbElectives.Append("<tr class='gvHeaderStyle'>");

                        sbElectives.Append("<td>Sl.No</td>");
                        sbElectives.Append("<td align='left'>Roll.No</td>");
                        sbElectives.Append("<td align='left'>Student Name</td>");
                        DataRow[] drheld = null;
                        DataTable dtSubjectUnits = new DataTable();
                        dtSubjectUnits.Columns.Add("subjectid", typeof(System.Int16));
                        dtSubjectUnits.Columns.Add("subjectname", typeof(System.String));
                        dtSubjectUnits.Columns.Add("periodnos", typeof(System.String));
                        DataTable dtSubPeriod = new DataTable();
                        dtSubPeriod.Columns.Add("subjectid", typeof(System.Int16));
                        dtSubPeriod.Columns.Add("periodno", typeof(System.Int16));

                        // Each elective row becomes one header column. Its checkbox carries the
                        // subject id as value and the period number as name, and calls
                        // enableUnitsCovered when clicked.
                        foreach (DataRow dr in dtElectives.Rows)
                        {
                            // A period counts as held when dtTopics already has a row with that
                            // period number. For example, period 3 with a topics row gets a
                            // disabled header checkbox and heldstatus "Y".
                            drheld = dtTopics.Select("periodno=" + dr["period"].ToString());
                            sbElectives.Append("<td align='center'>" + "Period-" + dr["period"].ToString() + "</br>" + System.Web.HttpUtility.HtmlEncode(dr["shortform"].ToString()) + "</br>");
                            sbElectives.Append(@"<input type='checkbox' value='" + dr["subjectid"].ToString() + "'");
                            if (drheld.Length > 0)
                            {
                                sbElectives.Append(" disabled='disabled'");
                                dr["heldstatus"] = "Y";
                            }
                            else
                            {
                                dr["heldstatus"] = "N";
                            }
                            sbElectives.Append(@" name='" + dr["period"].ToString() + "' onclick='enableUnitsCovered(this)'/>");
                            sbElectives.Append("</td>");
                            // dtSubPeriod gathers every subject/period pair so that the periods of
                            // each subject can be grouped after the grid is built.
                            DataRow drsp = dtSubPeriod.NewRow();
                            drsp["subjectid"] = dr["subjectid"].ToString();
                            drsp["periodno"] = dr["Period"].ToString();
                            dtSubPeriod.Rows.Add(drsp);
                        }
                        // Commits the heldstatus values written in the loop, leaving the rows
                        // unchanged before the student loop reads them.
                        dtElectives.AcceptChanges();

                        sbElectives.Append("</tr>");


                        int slno = 1;
                        // One row per student, numbered from slno. The row's name holds the
                        // student id, and the first cell's name holds the section id.
                        foreach (DataRow dr in dtStudents.Rows)
                        {
                            sbElectives.Append("<tr name='" + dr["studentid"].ToString() + "'>");
                            sbElectives.Append(@"<td name='" + dr["sectionid"].ToString() + @"'>" + slno + @"</td>");
                            sbElectives.Append(@"<td align='left'>" + System.Web.HttpUtility.HtmlEncode(dr["rollno"].ToString()) + @"</td>");
                            sbElectives.Append(@"<td align='left'>" + System.Web.HttpUtility.HtmlEncode(dr["studentname"].ToString()) + @"</td>");
                            foreach (DataRow drelective in dtElectives.Rows)
                            {
                                // A cell is checked when dtAttStudents already has a row for this
                                // student and period, that is, an absence already on record; the
                                // legend above marks checks as absentees.
                                drheld = dtAttStudents.Select("studentid=" + dr["Studentid"].ToString() + " and period=" + drelective["period"].ToString());
                                sbElectives.Append("<td align='center'>");
                                sbElectives.Append(@"<input type='checkbox' value='" + drelective["period"].ToString() + @"' ");
                                // A held period stays disabled in every student row as well as in
                                // the header.
                                if (drelective["heldstatus"].ToString() == "Y")
                                {
                                    sbElectives.Append(" disabled='disabled' ");
                                }

                                if (drheld.Length > 0)
                                {
                                    sbElectives.Append("checked='checked'");
                                }
                                sbElectives.Append(@"/>");
                                sbElectives.Append("</td>");
                            }
                            sbElectives.Append("</tr>");

                            slno += 1;
                        }
                        sbElectives.Append("</table>");

                        // ToTable(true, "subjectid") keeps distinct subject ids only, so a subject
                        // taught in periods 2 and 5 gives one row here.
                        DataView sp = dtSubPeriod.DefaultView;
                        DataTable dtSubjects = sp.ToTable(true, "subjectid");

                        foreach (DataRow dr in dtSubjects.Rows)
                        {
                            string periodnos = string.Empty;
                            // A subject's periods are joined in the order they were added. For
                            // periods 2 and 5 the loop builds "2,5,", which TrimEnd turns into
                            // "2,5".
                            drheld = dtSubPeriod.Select("subjectid=" + dr["subjectid"].ToString());
                            foreach (DataRow dper in drheld)
                            {
                                periodnos += dper["periodno"].ToString() + ",";
                            }
                            DataRow drSubject = dtSubjectUnits.NewRow();
                            // The subject name comes from the first elective row's ShortForm; if
                            // no elective row matches, subjectname is left unset.
                            drheld = dtElectives.Select("subjectid=" + dr["subjectid"].ToString());
                            drSubject["subjectid"] = dr["subjectid"].ToString();
                            if (drheld.Length > 0)
                            {
                                drSubject["subjectname"] = drheld[0]["ShortForm"].ToString();

                            }
                            drSubject["periodnos"] = periodnos.TrimEnd(',');
                            dtSubjectUnits.Rows.Add(drSubject);

                        }
                        if (dtSubjectUnits.Rows.Count > 0)
                        {
                            sbElectives.Append(@"</br><table width='90%' class='popupTable' cellpadding='2' cellspacing='0' id='tblunits' >");
                            sbElectives.Append("<tr class='gvHeaderStyle'><td colspan='4' align='left'>Topics Covered</td></tr>");
                            sbElectives.Append(@"<tr class='gvHeaderStyle'>");
                            sbElectives.Append(@"<td align='left'>Subject</td>");
                            sbElectives.Append(@"<td align='left'>Period.No</td>");
                            sbElectives.Append(@"<td align='left'>Unit</td>");
                            sbElectives.Append(@"<td align='left'>Topics Covered</td>");
                            sbElectives.Append(@"</tr>");
                            foreach (DataRow dr in dtSubjectUnits.Rows)
                            {
                                string unitno = string.Empty, topics = string.Empty;
                                // The first unit whose noofperiods text contains the periodnos
                                // string as a substring supplies the unit and topics. For example,
                                // periodnos "2,5" matches noofperiods "1,2,5". If no unit matches,
                                // both fields stay empty.
                                DataRow[] drunits = dtAllUnits.Select("subjectid=" + dr["subjectid"].ToString());
                                foreach (DataRow drunit in drunits)
                                {
                                    if (drunit["noofperiods"].ToString().IndexOf(dr["periodnos"].ToString(), 0) >= 0)
                                    {
                                        unitno = drunit["unit"].ToString();
                                        topics = drunit["topics"].ToString();
                                        break;
                                    }
                                }
                                // The row's name carries the subject id; the unit and topics
                                // fields are rendered disabled.
                                sbElectives.Append(@"<tr name='" + dr["subjectid"].ToString() + @"'>");
                                sbElectives.Append(@"<td align='left' >" + System.Web.HttpUtility.HtmlEncode(dr["subjectname"].ToString()) + @"</td>");
                                sbElectives.Append(@"<td align='left' >" + dr["periodnos"].ToString() + @"</td>");
                                sbElectives.Append(@"<td align='left' ><input type='text' style='width:100px' disabled='disabled' value='" + System.Web.HttpUtility.HtmlEncode(unitno) + @"'/></td>");
                                sbElectives.Append(@"<td align='left' ><textarea rows='2' cols='50' disabled='disabled'>" + System.Web.HttpUtility.HtmlEncode(topics) + @"</textarea ></td>");
                                sbElectives.Append(@"</tr>");
                            }
                            sbElectives.Append("</table>");
                        }
                        // Only this button sends the grid back, through the client function
                        // onSaveElectiveAttendanceClick.
                        sbElectives.Append(@"<br/><input type='button' value='Save' class='buttonStyle' onclick='onSaveElectiveAttendanceClick()'/>");
                    }
                    else
                    {
                        // This message is shown when the data layer returns no elective rows for
                        // the date.
                        sbElectives.Append("<span class='style24'>No elective subject(s) on selected date</span>");
                    }
                }
            }
            else
            {
                // A data-layer error replaces the whole grid with the HTML-encoded message.
                sbElectives.Append("<span class='style24'>Error:" + System.Web.HttpUtility.HtmlEncode(errmesg) + "</span>");
            }
        }
        else
        {
            sbElectives.Append("SE");
        }
        return sbElectives.ToString();
    }

    /// <summary>
    /// Needs ReadWrite session access. arrPeriod and arrSubjectId go together, one entry per period
    /// column. arrStudentId, arrAbsentees and arrStudentSection go together, one entry per student.
    /// The arrunit arrays go together, one entry per subject row. arrSectionId lists the sections
    /// to save.
    /// </summary>
    [AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string SaveElectiveAttendanceByFaculty(string doa, int[] arrPeriod, int[] arrSubjectId, int[] arrStudentId, string[] arrAbsentees, int[] arrSectionId, int[] arrStudentSection, string tableName, int[] arrunitsubjectid, string[] arrunitperiod, string[] arrunitno, string[] arrtopics)
    {
        string str = string.Empty;

        try
        {
            if (Session["UserId"] != null)
            {
                // Each section gets its own attendance, absentee and units table and its own
                // target table name, all indexed by its position in arrSectionId.
                DataTable[] dtAttendance = new DataTable[arrSectionId.Length];
                DataTable[] dtStudentAbs = new DataTable[arrSectionId.Length];
                DataTable[] dtUnits = new DataTable[arrSectionId.Length];
                string[] tablename = new string[arrSectionId.Length];

                // Drops the last underscore-separated part of the name and keeps the rest with a
                // trailing underscore. For example, "a_b_c" becomes "a_b_", and section 4 then
                // gives "a_b_4_AttendancePeriods". A name with no underscore leaves an empty
                // prefix.
                string[] str1 = tableName.Split('_');
                tableName = string.Empty;
                for (int j = 0; j < str1.Length - 1; j++)
                {
                    tableName += str1[j] + "_";
                }

                for (int j = 0; j < arrSectionId.Length; j++)
                {
                    dtAttendance[j] = new DataTable();                    
                    dtAttendance[j].Columns.Add("DOAttendance", typeof(System.DateTime));
                    dtAttendance[j].Columns.Add("PeriodNo", typeof(System.Int16));
                    dtAttendance[j].Columns.Add("SubjectId", typeof(System.Int16));
                    dtAttendance[j].Columns.Add("BatchId", typeof(System.Int16));
                    dtAttendance[j].Columns.Add("ShortForm", typeof(System.String));
                    dtAttendance[j].Columns.Add("NoOfPeriods", typeof(System.Int16));

                    dtStudentAbs[j] = new DataTable();
                    dtStudentAbs[j].Columns.Add("DOAttendance", typeof(System.DateTime));
                    dtStudentAbs[j].Columns.Add("PeriodNo", typeof(System.Int16));
                    dtStudentAbs[j].Columns.Add("SubjectId", typeof(System.Int16));
                    dtStudentAbs[j].Columns.Add("StudentId", typeof(System.Int32));

                    dtUnits[j] = new DataTable();
                    dtUnits[j].Columns.Add("SerialNo", typeof(System.Int32));

                    dtUnits[j].Columns.Add("EmployeeId", typeof(System.Int32));
                    dtUnits[j].Columns.Add("SubjectId", typeof(System.Int16));
                    dtUnits[j].Columns.Add("DateOfTeach", typeof(System.DateTime));
                    dtUnits[j].Columns.Add("Unit", typeof(System.String));
                    dtUnits[j].Columns.Add("NoOfPeriods", typeof(System.String));
                    dtUnits[j].Columns.Add("Topics", typeof(System.String));
                    dtUnits[j].Columns.Add("SectionId", typeof(System.Byte));
                    dtUnits[j].Columns.Add("Remarks", typeof(System.String));

                    tablename[j] = tableName + arrSectionId[j].ToString() + "_AttendancePeriods";
                }


                // The session user id is used below as the employee id for every unit row and
                // every unit lookup.
                int empId = System.Convert.ToInt32(Session["UserId"]);

                // Every period is added to every section's attendance table, each counted as one
                // period with BatchId 0; ShortForm is left unset.
                for (int i = 0; i < arrPeriod.Length; i++)
                {
                    for (int k = 0; k < arrSectionId.Length; k++)
                    {
                        DataRow drAttendance = null;
                        drAttendance = dtAttendance[k].NewRow();
                        drAttendance["DOAttendance"] = doa;
                        drAttendance["PeriodNo"] = arrPeriod[i];
                        drAttendance["SubjectId"] = arrSubjectId[i];
                        drAttendance["BatchId"] = 0;

                        drAttendance["NoOfPeriods"] = 1;
                        dtAttendance[k].Rows.Add(drAttendance);
                    }
                }

                // Student ids of 0 or less are skipped. arrAbsentees[i] is a comma list with one
                // entry per period, in arrPeriod order, and only entries equal to "A" are
                // recorded. For example, ",A" with periods 3 and 4 records an absence for period 4
                // only.
                for (int i = 0; i < arrStudentId.Length; i++)
                {
                    if (arrStudentId[i] > 0)
                    {
                        string[] absentees = arrAbsentees[i].Split(',');
                        for (int j = 0; j < arrPeriod.Length; j++)
                        {
                            if (absentees[j] == "A")
                            {
                                int stsection = arrStudentSection[i];
                                // The absence goes into the table of the section whose id equals
                                // arrStudentSection[i], found by a linear search.
                                int k = 0;
                                for (; k < arrSectionId.Length; k++)
                                {
                                    if (arrSectionId[k] == stsection)
                                        break;
                                }
                                DataRow drStudent = dtStudentAbs[k].NewRow();
                                drStudent["DOAttendance"] = doa;
                                drStudent["PeriodNo"] = arrPeriod[j];
                                drStudent["SubjectId"] = arrSubjectId[j];
                                drStudent["StudentId"] = arrStudentId[i];
                                dtStudentAbs[k].Rows.Add(drStudent);
                            }
                        }
                    }
                }

                // The existing-units lookup uses doa parsed by DateTime.Parse and reformatted by
                // General.IndianDateFormat, while the stored DateOfTeach takes the raw doa text.
                string dateofteach = General .IndianDateFormat(DateTime.Parse(doa));
                // Each subject row with a positive id adds one units row per section. Units
                // already covered for that employee, subject, section and date are fetched, so a
                // matching row reuses its serialno; otherwise SerialNo is 0.
                for (int i = 0; i < arrunitsubjectid.Length; i++)
                {
                    if (arrunitsubjectid[i] > 0)
                    {
                        for (int j = 0; j < arrSectionId.Length; j++)
                        {
                            NsCAPDAL.CAPEmpDAL objempdal = new NsCAPDAL.CAPEmpDAL();
                            DataTable dtunsc = objempdal.GetUnitsCoveredForRemarksEntry(empId, arrunitsubjectid[i], arrSectionId[j], dateofteach, true, 0);
                            // The match is exact string equality on noofperiods, so "2,5" does not
                            // match "5,2".
                            DataRow[] drs = dtunsc.Select("noofperiods='" + arrunitperiod[i] + "'");
                            DataRow drUnits = null;
                            drUnits = dtUnits[j].NewRow();
                            if (drs.Length == 0)
                                drUnits["SerialNo"] = 0;
                            else
                                drUnits["serialno"] = drs[0]["serialno"];


                            drUnits["EmployeeId"] = empId;
                            drUnits["SubjectId"] = arrunitsubjectid[i];
                            drUnits["DateOfTeach"] = doa;
                            drUnits["Unit"] = arrunitno[i];
                            drUnits["NoOfPeriods"] = arrunitperiod[i];
                            drUnits["Topics"] = arrtopics[i];
                            drUnits["SectionId"] = arrSectionId[j];
                            dtUnits[j].Rows.Add(drUnits);
                        }
                    }
                }

                objdal = new NsCAPDAL.CAPAdminDAL();
                // All per-section tables and names go to the data layer together, and its returned
                // string becomes the reply.
                str = objdal.SaveElectiveAttendance(dtAttendance, dtStudentAbs, tablename, string.Empty, dtUnits, arrSectionId);
            }
            else
            {
                str = "Sorry, session has expired, please log out";
            }

        }
        catch (System.Exception ex)
        {
            // Any exception, including a failed date parse or an array index error, is turned into
            // its message text as the reply.
            str = ex.Message;
        }
        return str;
    }
}
