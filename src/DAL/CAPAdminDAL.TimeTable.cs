/*
 * Keeps each class's timetable as dated versions. A tbltimetableselection row names the class and
 * the date its version takes effect (wef), and tbltimetable holds that version's cells by day,
 * period and batch, with batch 0 meaning the whole class. The version in force is the latest one
 * already begun, and the higher selectionid wins a tie. Faculty per subject and section in
 * tblfacultyassigning supply the employees of cells. Lab batches are kept as a count per class and
 * one batch per student. Lists arrive as '|'-separated text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace NsCAPDAL
{
    /// <summary>
    /// Subjects, their faculty, the class timetables (theory and lab) and the lab batches
    /// (SubjectsAssigning, timetable, timetable_lab, TimeTableReport, workorder, batches).
    /// </summary>
    public partial class CAPAdminDAL
    {
        // the class's timetable in force: the latest that has begun
        const string CurrentSelection = @"(select selectionid from tbltimetableselection where courseid = @courseId and branchid = @branchId
            and semesterid = @semesterId and sectionid = @section and wef <= current_date order by wef desc, selectionid desc limit 1)";

        /// <summary>
        /// The subquery yields null when no version of the class has begun, which makes the result
        /// false; the bool? cast also turns a null scalar into false.
        /// </summary>
        public bool TimeTableExistenceChecking(int courseId, int branchId, int semesterId, int section)
        {
            return DbHelper.Scalar("select " + CurrentSelection + " is not null",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section) as bool? == true;
        }

        public DataTable GetSubjects(int courseId, int branchId, int semesterId)
        {
            return DbHelper.Table(@"select subjectid as ""SubjectId"", subjectname as ""SubjectName"", sessionsperweek as ""SessionsPerWeek"",
                    subjectcode as ""SubjectCode"", subjecttype as ""SubjectType"" from tblsubjects
                where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId);
        }

        static string[] List(string text)
        {
            // A null or empty text gives one empty entry rather than an empty array, so callers
            // can always index element 0: "3|5" gives ["3","5"] and "" gives [""].
            return (text ?? "").Split('|');
        }

        /// <summary>
        /// Makes the listed employees ('|' lists; -1 = none chosen) the faculty of the listed subjects for the section:
        /// one subject with several employees, or a subject per employee. "" = saved.
        /// </summary>
        public string InsertFacultyAssigning(int branchId, int semesterId, string subjectIds, string employeeIds, int section, string sessions, string permissions)
        {
            string[] subjects = List(subjectIds), employees = List(employeeIds), session = List(sessions);
            // Empty entries are dropped, so a trailing '|' adds none. Whether any entries remain
            // sets @given, which lets the upsert overwrite attendance permission.
            string[] permission = List(permissions).Where(p => p != "").ToArray();
            List<int> subjectList = new List<int>(), employeeList = new List<int>(), sessionList = new List<int>();
            List<bool> permissionList = new List<bool>();
            // With subjectIds "12", employeeIds "4|9|-1", sessions "3" and permissions "true|",
            // two rows result: (12, 4, 3, true) and (12, 9, 0, true), and the -1 is skipped. With
            // one subject every employee gets it; with several, employee i gets subject i.
            for (int i = 0; i < employees.Length; i++)
            {
                int employeeId;
                if (!int.TryParse(employees[i], out employeeId) || employeeId <= 0)
                    continue;
                int sessionCount;
                // An index past the last subject reuses the last one.
                subjectList.Add(int.Parse(subjects[Math.Min(i, subjects.Length - 1)]));
                employeeList.Add(employeeId);
                // A missing or non-numeric count becomes 0, which the upsert reads as keeping the
                // stored sessions per week.
                sessionList.Add(int.TryParse(i < session.Length ? session[i] : "", out sessionCount) ? sessionCount : 0);
                // bool.Parse ignores case, and an employee past the end of the permission list
                // gets true.
                permissionList.Add(i >= permission.Length || bool.Parse(permission[i]));
            }
            try
            {
                // For the listed subjects in this section, every employee not in the list is
                // removed first, so a save replaces the assignments rather than adding to them.
                // DISTINCT ON keeps one row per subject and employee, because PostgreSQL rejects
                // an ON CONFLICT DO UPDATE that reaches the same row twice in one statement. An
                // existing pair keeps its sessions when the new count is 0 and keeps its
                // permission when none were sent. If every employee was skipped, both arrays are
                // empty and nothing changes.
                DbHelper.Execute(@"delete from tblfacultyassigning where sectionid = @section and subjectid = any(@subjects) and not employeeid = any(@employees);
                    insert into tblfacultyassigning (subjectid, employeeid, sectionid, sessionsperweek, attendancepermission)
                    select distinct on (a.subjectid, a.employeeid) a.subjectid, a.employeeid, @section, a.sessions, a.permission
                        from unnest(@subjects, @employees, @sessions, @permissions) as a (subjectid, employeeid, sessions, permission)
                    on conflict (subjectid, employeeid, sectionid) do update
                        set sessionsperweek = case when excluded.sessionsperweek > 0 then excluded.sessionsperweek else tblfacultyassigning.sessionsperweek end,
                        attendancepermission = case when @given then excluded.attendancepermission else tblfacultyassigning.attendancepermission end",
                    "section", section, "given", permission.Length > 0, "subjects", subjectList.ToArray(), "employees", employeeList.ToArray(),
                    "sessions", sessionList.ToArray(), "permissions", permissionList.ToArray());
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>T0 the faculty assigned to the class's subjects, T1 the class's subjects.</summary>
        public DataSet GetAssignedFaculty(int courseId, int branchId, int semesterId, int section)
        {
            // The left join keeps employees without a department, whose DepartmentName comes back
            // empty. T1 lists every subject of the class, even one nobody teaches.
            return DbHelper.Set(@"select f.subjectid as ""SubjectId"", f.employeeid as ""EmployeeId"", f.attendancepermission,
                    e.employeename as ""EmployeeName"", coalesce(d.departmentname, '') as ""DepartmentName""
                from tblfacultyassigning f join tblsubjects s on s.subjectid = f.subjectid join tblemployees e on e.employeeid = f.employeeid
                left join tbldepartments d on d.departmentid = e.departmentid
                where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and f.sectionid = @section
                order by f.subjectid, e.employeename;
                select subjectid as ""SubjectId"", subjectname as ""SubjectName"", subjecttype from tblsubjects
                where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section);
        }

        public string DeleteAssignedFaculty(int subjectId, int employeeId, int sectionId)
        {
            DbHelper.Execute("delete from tblfacultyassigning where subjectid = @subjectId and employeeid = @employeeId and sectionid = @sectionId",
                "subjectId", subjectId, "employeeId", employeeId, "sectionId", sectionId);
            // Returns "" whether or not such an assignment existed.
            return "";
        }

        /// <summary>T0 the periods of the day, T1 the class's theory and lab subjects.</summary>
        public DataSet GetPeriodsAndSubjects(int courseId, int semesterId, int branchId, int section)
        {
            // Periods are found by course and semester alone, so every branch and section of them
            // gets the same list.
            return DbHelper.Set(@"select period as ""Period"" from tblperiods where courseid = @courseId and semesterid = @semesterId order by period;
                select subjecttype as ""SubjectType"", subjectcode as ""SubjectCode"", sessionsperweek as ""SessionsPerWeek"" from tblsubjects
                where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid",
                "courseId", courseId, "semesterId", semesterId, "branchId", branchId);
        }

        /// <summary>Starts a new timetable of the class from today with the rows given (SubjectCode, EmployeeID, DayId, Period).</summary>
        public string InsertTimeTable(int selectionId, int courseId, int branchId, int semesterId, int section, DataTable timeTable)
        {
            try
            {
                // One statement adds the version and its cells, with the new selectionid passed
                // from the CTE into the cell insert, so neither is saved without the other. wef is
                // not set here and takes the column's default. A code that matches no subject of
                // the class gives a cell with no subject, and an EmployeeID of 0 or less gives no
                // employee.
                DbHelper.Execute(@"with n as (insert into tbltimetableselection (courseid, branchid, semesterid, sectionid)
                        values (@courseId, @branchId, @semesterId, @section) returning selectionid)
                    insert into tbltimetable (selectionid, dayid, period, subjectid, employeeid)
                    select n.selectionid, t.dayid, t.period, s.subjectid, case when t.employeeid > 0 then t.employeeid end
                    from n, unnest(@codes, @employees, @days, @periods) as t (code, employeeid, dayid, period)
                    left join tblsubjects s on s.subjectcode = t.code and s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId",
                    "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section,
                    "codes", timeTable.Rows.Cast<DataRow>().Select(r => r["SubjectCode"].ToString()).ToArray(),
                    "employees", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["EmployeeID"])).ToArray(),
                    "days", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["DayId"])).ToArray(),
                    "periods", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Period"])).ToArray());
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Gives the periods of the listed subjects (codes or ids) in the class's timetable to the listed employees.</summary>
        public string UpdateTimeTable(int courseId, int branchId, int semesterId, int section, string subjectCodes, string employeeIds)
        {
            string[] codes = List(subjectCodes), employees = List(employeeIds);
            for (int i = 0; i < codes.Length; i++)
            {
                int employeeId;
                // A blank code is skipped. Each code takes the employee at its own index, or the
                // last employee when fewer are listed: codes "CS1|CS2" with employees "7" both go
                // to 7.
                if (codes[i] == "" || !int.TryParse(employees[Math.Min(i, employees.Length - 1)], out employeeId) || employeeId <= 0)
                    continue;
                // Each code runs as its own statement outside any try, so an error leaves the
                // earlier codes updated and reaches the caller. Only whole-class cells (batchid 0)
                // of the version in force change. A code matches either a subject code or a
                // subject id written as text, such as "15".
                DbHelper.Execute(@"update tbltimetable t set employeeid = @employeeId from tblsubjects s
                    where t.selectionid = " + CurrentSelection + @" and s.subjectid = t.subjectid and t.batchid = 0
                    and (s.subjectcode = @code or s.subjectid::text = @code)",
                    "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "code", codes[i], "employeeId", employeeId);
            }
            // Returns "" even when no cell matched.
            return "";
        }

        /// <summary>
        /// T0 the class's timetable in force (SubjectCode, DayId, Period), T1 the class's subject codes, T2 the periods
        /// (StartTime, EndTime); identity becomes its selection id.
        /// </summary>
        public DataSet GetTimeTable(int courseId, int semesterId, int branchId, int section, ref int identity)
        {
            object[] args = { "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section };
            // identity is 0 when no version of the class has begun. The same name-value pairs,
            // plus @id, then feed the set below.
            identity = Convert.ToInt32(DbHelper.Scalar("select coalesce(" + CurrentSelection + ", 0)", args));
            // T0 holds only whole-class cells, so lab batch periods are not in it.
            return DbHelper.Set(@"select s.subjectcode as ""SubjectCode"", t.dayid as ""DayId"", t.period as ""Period"" from tbltimetable t
                    join tblsubjects s on s.subjectid = t.subjectid where t.selectionid = @id and t.batchid = 0 order by t.dayid, t.period;
                select subjectcode as ""SubjectCode"" from tblsubjects where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid;
                select starttime as ""StartTime"", endtime as ""EndTime"" from tblperiods where courseid = @courseId and semesterid = @semesterId order by period",
                args.Concat(new object[] { "id", identity }).ToArray());
        }

        /// <summary>Sets the subjects of the timetable's periods: a day's codes end with '~', the days with '+' (rows without codes are skipped).</summary>
        public string UpdateTimeTable(int selectionId, string subjectCodes)
        {
            // "CS1~CS2~+MA1~~+" splits into "CS1~CS2~", "MA1~~" and a last "". That last part is
            // dropped, together with any part that is empty once its '~' are trimmed.
            string[] days = subjectCodes.Split('+').Where(d => d.Trim('~') != "").ToArray();
            try
            {
                for (int day = 0; day < days.Length; day++)
                {
                    string[] codes = days[day].Split('~');
                    // The piece after the final '~' is not a period, so "CS1~CS2~" gives CS1 to
                    // period 1 and CS2 to period 2. An empty piece between two '~' matches no
                    // subject and leaves its cell unchanged.
                    for (int period = 0; period < codes.Length - 1; period++)
                    {
                        // Only existing cells change, so the version's rows must already be in
                        // place. The subject is looked up by code within the version's class. The
                        // employee is one assigned to that subject in the version's section,
                        // taking those with attendance permission first and then the lowest
                        // employeeid, or nobody if none is assigned.
                        DbHelper.Execute(@"update tbltimetable t set subjectid = s.subjectid, employeeid = (select f.employeeid from tblfacultyassigning f
                                where f.subjectid = s.subjectid and f.sectionid = c.sectionid order by f.attendancepermission desc, f.employeeid limit 1)
                            from tbltimetableselection c, tblsubjects s
                            where c.selectionid = @id and t.selectionid = c.selectionid and t.dayid = @day and t.period = @period and t.batchid = 0
                            and s.courseid = c.courseid and s.branchid = c.branchid and s.semesterid = c.semesterid and s.subjectcode = @code",
                            "id", selectionId, "day", day + 1, "period", period + 1, "code", codes[period]);
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>The employee's periods in the timetables in force (T0) and the periods a week of each subject and class (T1).</summary>
        public DataSet GetTimeTable(string userCode)
        {
            // The temp table gathers the employee's cells once, so both result sets read the same
            // rows. ON COMMIT DROP removes it at commit. DISTINCT ON, with its ordering, picks for
            // each class the latest version already begun. The code is matched case-insensitively.
            // The section number becomes a letter, with 1 giving 'A', and lab cells show their
            // batch, as in "DBMS (B2)".
            return DbHelper.Set(@"create temp table mytt on commit drop as
                select t.dayid, t.period, t.batchid, s.shortform, s.subjectname,
                    c.semestername || ' ' || b.branch || ' ' || chr(64 + l.sectionid) as classname
                from (select distinct on (courseid, branchid, semesterid, sectionid) * from tbltimetableselection where wef <= current_date
                    order by courseid, branchid, semesterid, sectionid, wef desc, selectionid desc) l
                join tbltimetable t on t.selectionid = l.selectionid join tblsubjects s on s.subjectid = t.subjectid
                join tblemployees e on e.employeeid = t.employeeid join tblbranches b on b.branchid = l.branchid
                join tblsemesters c on c.semesterid = l.semesterid where lower(e.employeecode) = lower(@code);
                select dayid as ""DayId"", period as ""Period"", shortform || case when batchid > 0 then ' (B' || batchid || ')' else '' end as ""Subject"",
                    classname as ""ClassName"" from mytt order by dayid, period;
                select subjectname as ""SubjectName"", classname as ""ClassName"", count(*) as ""Periods"" from mytt
                group by subjectname, classname order by classname, subjectname", "code", userCode);
        }

        public DataTable GetLabBatches(int courseId, int branchId, int semesterId, int sectionId)
        {
            // A class with no row gives an empty table rather than a count of 0.
            return DbHelper.Table(@"select noofbatches as ""NoOfBatches"" from tbllabbatches
                where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and sectionid = @sectionId",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId);
        }

        /// <summary>T0 the students of the batch, T1 the other students of the class.</summary>
        public DataSet GetBatchList(byte courseId, byte branchId, byte semesterId, byte batchId, int sectionId)
        {
            // The byte ids are widened to int for the parameters. cls holds every student of the
            // class with their batch, or null when they have none. T1 uses IS DISTINCT FROM so
            // that students without a batch are listed too; <> would leave them out.
            return DbHelper.Set(@"create temp table cls on commit drop as select s.studentid, s.rollno, s.studentname, b.batchid from tblstudents s
                    left join tblbatchstudents b on b.studentid = s.studentid
                    where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @sectionId;
                select studentid as ""StudentId"", rollno as ""RollNo"", studentname as ""StudentName"" from cls where batchid = @batchId order by rollno;
                select studentid as ""StudentId"", rollno as ""RollNo"", studentname as ""StudentName"" from cls
                where batchid is distinct from @batchId order by rollno",
                "courseId", (int)courseId, "branchId", (int)branchId, "semesterId", (int)semesterId, "batchId", (int)batchId, "sectionId", sectionId);
        }

        /// <summary>Makes the listed students (StudentId, BatchId) the batch; its other students of their class leave it. "" = saved.</summary>
        public string SaveBatchStudents(DataTable studentBatches, string studentIds)
        {
            // Checked first, because the batch number is read from the first row.
            if (studentBatches.Rows.Count == 0)
                return "Select the students of the batch";
            int[] ids = studentBatches.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["StudentId"])).ToArray();
            // Every listed student goes to the first row's BatchId; the BatchId of the other rows
            // is not read.
            int batchId = Convert.ToInt32(studentBatches.Rows[0]["BatchId"]);
            try
            {
                // The delete reaches only this batch's students within the classes of the listed
                // students, so the same batch number in other classes is untouched. Because
                // studentid is the conflict key, a listed student already in another batch is
                // moved rather than rejected.
                DbHelper.Execute(@"delete from tblbatchstudents b using tblstudents s where b.studentid = s.studentid and b.batchid = @batchId
                        and not b.studentid = any(@ids) and (s.courseid, s.branchid, s.semesterid, s.sectionid) in
                        (select courseid, branchid, semesterid, sectionid from tblstudents where studentid = any(@ids));
                    insert into tblbatchstudents (studentid, batchid) select unnest(@ids), @batchId
                    on conflict (studentid) do update set batchid = excluded.batchid",
                    "batchId", batchId, "ids", ids);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// T0 the periods, T1 the class's subjects, T2 the rows of the class's timetable in force (all batches), T3 its selection;
        /// subjectCodes becomes the lab subjects' codes.
        /// </summary>
        public DataSet GetTimeTableDetails(int courseId, int branchId, int semesterId, int sectionId, ref string subjectCodes, ref string theorySubjects)
        {
            // CurrentSelection reads @section, which is filled here from sectionId. With no
            // version in force, T2 and T3 come back empty.
            DataSet ds = DbHelper.Set(@"select period as ""Period"", starttime as ""StartTime"", endtime as ""EndTime"" from tblperiods
                    where courseid = @courseId and semesterid = @semesterId order by period;
                select subjecttype as ""SubjectType"", shortform as ""ShortForm"", subjectid as ""SubjectId"", subjectcode as ""SubjectCode"" from tblsubjects
                    where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid;
                select selectionid as ""SelectionId"", dayid as ""DayId"", period as ""Period"", batchid as ""BatchId"", subjectid as ""SubjectId""
                    from tbltimetable where selectionid = " + CurrentSelection + @" order by dayid, period, batchid;
                select selectionid as ""SelectionId"", wef from tbltimetableselection where selectionid = " + CurrentSelection,
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", sectionId);
            // Lab subjects are those of type 'L', and their codes are joined with commas.
            subjectCodes = string.Join(",", ds.Tables[1].Select("SubjectType='L'").Select(r => r["SubjectCode"].ToString()));
            return ds;
        }

        /// <summary>
        /// Saves a batch's lab periods: the batch's rows and those of deleteCondition go and those of timeTable come in. From a w.e.f. date
        /// later than that of timetable serialNo, a copy of it starting then takes the change. Answers a script string
        /// literal whose text before '@' is shown in the lab timetable's place.
        /// </summary>
        public string SaveTimeTable(int serialNo, int courseId, int branchId, int semesterId, DataTable timeTable, int batchId, int section, string deleteCondition, string wef, int periods)
        {
            try
            {
                // The text is parsed with the invariant culture, so it is month first:
                // "02/03/2025" is 3 February. Text that does not parse ends in the catch.
                DateTime from = DateTime.Parse(wef, System.Globalization.CultureInfo.InvariantCulture);
                // serialNo is found only when its own wef is on or after the new date, and then
                // that version is edited in place.
                object id = DbHelper.Scalar(@"select selectionid from tbltimetableselection where selectionid = @id and wef >= @wef", "id", serialNo, "wef", from);
                if (id == null)
                {
                    // Otherwise the version is copied with the new wef and all of its cells, and
                    // the copy takes the change. Version 12, in force from 6 January and saved
                    // from 3 February, gets a new version from 3 February, while version 12 keeps
                    // its cells.
                    id = DbHelper.Scalar(@"with n as (insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef)
                            select courseid, branchid, semesterid, sectionid, @wef from tbltimetableselection where selectionid = @id returning selectionid),
                        c as (insert into tbltimetable (selectionid, dayid, period, batchid, subjectid, employeeid)
                            select n.selectionid, t.dayid, t.period, t.batchid, t.subjectid, t.employeeid from n, tbltimetable t where t.selectionid = @id)
                        select selectionid from n", "id", serialNo, "wef", from);
                }
                // deleteCondition is SQL text ORed into the delete's condition, so it can remove
                // cells beyond the batch's own; an empty string removes just the batch. Each row
                // of timeTable then comes in with its own BatchId, and an EmployeeId of 0 becomes
                // no employee.
                DbHelper.Execute("delete from tbltimetable where selectionid = @id and (batchid = @batchId" + (deleteCondition == "" ? "" : " or " + deleteCondition) + @");
                    insert into tbltimetable (selectionid, dayid, period, batchid, subjectid, employeeid)
                    select @id, t.dayid, t.period, t.batchid, t.subjectid, nullif(t.employeeid, 0) from unnest(@days, @periods, @batches, @subjects, @employees)
                        as t (dayid, period, batchid, subjectid, employeeid)",
                    "id", Convert.ToInt32(id), "batchId", batchId,
                    "days", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["DayId"])).ToArray(),
                    "periods", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Period"])).ToArray(),
                    "batches", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["BatchId"])).ToArray(),
                    "subjects", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["SubjectId"])).ToArray(),
                    "employees", timeTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["EmployeeId"])).ToArray());
                // JsonConvert.ToString quotes and escapes the text, which gives a string literal
                // ready for a script.
                return JsonConvert.ToString("<tr><td class='style24'>Lab time table of batch " + batchId + " saved w.e.f. " + from.ToString("dd/MM/yyyy") + "</td></tr>@");
            }
            catch (Exception ex)
            {
                // The exception message is HTML-encoded before it goes into the row.
                return JsonConvert.ToString("<tr><td class='style24'>" + System.Web.HttpUtility.HtmlEncode(ex.Message) + "</td></tr>@");
            }
        }
    }
}
