/*
 * Loads and saves a class's daily attendance: which periods were held, with which subject and lab
 * batch, and which students were absent in each. Every method addresses a class by course, branch,
 * semester and section. The load methods hand that key back joined with underscores, and the save
 * methods split it again, so the first four parts of a table name must stay numeric. Dates arrive
 * as strings and pass through Day. Elective periods have their own load and save pair, which spans
 * every section of a class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>
    /// Daily attendance: the periods held (tblattendance) and their absentees (tblabsentees). The table
    /// names that travel through the pages are the class's key "course_branch_semester_section".
    /// </summary>
    public partial class CAPAdminDAL
    {
        // The timetable of the class in force on @day (latest w.e.f. not after it), for its weekday.
        const string DayTimeTable = @"select t.period, t.subjectid, t.batchid from tbltimetable t
            where t.dayid = extract(isodow from @day::date) and t.selectionid = (select selectionid from tbltimetableselection
                where courseid = @c and branchid = @b and semesterid = @s and sectionid = @sec and wef <= @day::date order by wef desc, selectionid desc limit 1)";

        /// <summary>
        /// Accepts yyyy-MM-dd or day/month/year with one- or two-digit day and month, so 5/3/yyyy
        /// reads as 5 March. Surrounding spaces are trimmed. Any other format throws a
        /// FormatException; the callers' try blocks turn it into a message, but
        /// GetStudentsDayAttendance has no try, so there it propagates.
        /// </summary>
        static DateTime Day(string date)
        {
            return DateTime.ParseExact(date.Trim(), new[] { "yyyy-MM-dd", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// The class's day to take attendance: T0 periods, T1 and T2 the timetable of the day, T3 subjects, T4 students
        /// (lab batch, 1 when none), T5 periods held, T6 absentees, T7 extra classes (period -1), T8 elective groups, T9 students' electives.
        /// </summary>
        public DataSet ShowStudentsToAttendanceOnLine(int courseId, int branchId, int semesterId, int section, string doa, out string tableName, out string errorMessage, short type)
        {
            // The key is built before the query, so the caller receives it even when loading
            // fails.
            tableName = courseId + "_" + branchId + "_" + semesterId + "_" + section;
            errorMessage = string.Empty;
            try
            {
                // All ten statements share one parameter set, and T1 and T2 both run DayTimeTable,
                // with T2 only renaming period to periodid. Regular periods are stored with
                // positive numbers and extra classes with negative ones, which is how T5 and T7
                // split the same table. Students without a batch row get batch 1.
                return DbHelper.Set(@"select period from tblperiods where courseid = @c and semesterid = @s order by period;
                    " + DayTimeTable + @" order by t.period, t.batchid;
                    select q.period as periodid, q.subjectid, q.batchid from (" + DayTimeTable + @") q order by q.period, q.batchid;
                    select subjectid, shortform, subjecttype, electiveid from tblsubjects where courseid = @c and branchid = @b and semesterid = @s order by subjectid;
                    select s.studentid, s.rollno, s.studentname, coalesce(bs.batchid, 1) as batchid from tblstudents s left join tblbatchstudents bs on bs.studentid = s.studentid
                        where s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec order by s.rollno;
                    select periodno, batchid, subjectid, noofperiods from tblattendance
                        where doattendance = @day::date and courseid = @c and branchid = @b and semesterid = @s and sectionid = @sec and periodno > 0 order by periodno, batchid;
                    select a.periodno, a.studentid, a.subjectid from tblabsentees a join tblstudents s on s.studentid = a.studentid
                        where a.doattendance = @day::date and s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec;
                    select noofperiods, subjectid, batchid from tblattendance
                        where doattendance = @day::date and courseid = @c and branchid = @b and semesterid = @s and sectionid = @sec and periodno < 0;
                    select distinct electiveid, 'Elective-' || electiveid as electivearea from tblsubjects
                        where courseid = @c and branchid = @b and semesterid = @s and electiveid is not null order by electiveid;
                    select e.studentid, e.subjectid as electiveid from tblstudentelectives e join tblstudents s on s.studentid = e.studentid
                        where s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec",
                    "c", courseId, "b", branchId, "s", semesterId, "sec", section, "day", Day(doa));
            }
            catch (Exception ex)
            {
                // On failure the caller gets null and the text in errorMessage, so it must check
                // for null before reading any table.
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>The form of onlineattendancenew: the same tables (it reads T0 to T7).</summary>
        public DataSet ShowStudentsToAttendanceOnLine(int courseId, int branchId, int semesterId, int section, string doa, ref string tableName, ref string message, int userId)
        {
            // The ref arguments are overwritten through the out form, so their incoming values do
            // not matter.
            return ShowStudentsToAttendanceOnLine(courseId, branchId, semesterId, section, doa, out tableName, out message, (short)userId);
        }

        /// <summary>T0 elective subjects, T1 students, T2 the subjects (electiveid) each student takes, of every section of the class.</summary>
        public DataSet GetStudentsElectives(int courseId, int batch, int branchId, int semesterId)
        {
            // There is no section filter, so students of every section appear, with sectionid
            // returned for the caller to group them.
            return DbHelper.Set(@"select subjectid, shortform, electiveid from tblsubjects where courseid = @c and branchid = @b and semesterid = @s and electiveid is not null;
                select studentid, rollno, sectionid from tblstudents where courseid = @c and branchid = @b and semesterid = @s order by rollno;
                select e.studentid, e.subjectid as electiveid from tblstudentelectives e join tblstudents s on s.studentid = e.studentid
                    where s.courseid = @c and s.branchid = @b and s.semesterid = @s",
                "c", courseId, "b", branchId, "s", semesterId);
        }

        /// <summary>
        /// Replaces the class's attendance of the day (tableName starts with the class key) by the periods held
        /// in classes and the absentees of those periods; elective periods not in classes (the new page cannot
        /// show them) are kept. "S" = saved.
        /// </summary>
        public string SaveAttendance(DataTable classes, DataTable absentees, string tableName, string date, DataTable extra, string mode, int userId)
        {
            try
            {
                // The first four underscore parts give course, branch, semester and section, e.g.
                // "2_5_3_1" gives 2, 5, 3, 1. A non-numeric part, or fewer than four parts,
                // throws, and the exception text is returned as the message.
                int[] key = tableName.Split('_').Take(4).Select(int.Parse).ToArray();
                // One batch replaces the day in this order. First it deletes the non-elective
                // periods and any elective period being saved again. Then it deletes absentees
                // whose period no longer has an attendance row, inserts the new periods, and
                // finally inserts absentees. E.g. an elective in period 4 that classes omits keeps
                // its attendance and absentees, while period 2 saved again is fully replaced.
                // Distinct on keeps a student once per period, and absentee rows with subject 0 or
                // with a period missing from classes are dropped.
                DbHelper.Execute(@"delete from tblattendance t using tblsubjects sb where sb.subjectid = t.subjectid and t.doattendance = @day
                        and t.courseid = @c and t.branchid = @b and t.semesterid = @s and t.sectionid = @sec and (sb.electiveid is null or t.periodno = any(@periods));
                    delete from tblabsentees a using tblstudents s where s.studentid = a.studentid and a.doattendance = @day
                        and s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec and a.periodno not in (select periodno from tblattendance
                            where doattendance = @day and courseid = @c and branchid = @b and semesterid = @s and sectionid = @sec);
                    insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid, noofperiods, postedby)
                        select @day, @c, @b, @s, @sec, x.p, x.bt, x.su, x.n, @user from unnest(@periods, @batches, @subjects, @counts) as x(p, bt, su, n);
                    insert into tblabsentees (doattendance, periodno, studentid, subjectid)
                        select distinct on (x.p, x.st) @day, x.p, x.st, x.su from unnest(@aperiods, @astudents, @asubjects) as x(p, st, su)
                        where x.su > 0 and x.p = any(@periods)",
                    "day", Day(date), "c", key[0], "b", key[1], "s", key[2], "sec", key[3], "user", userId,
                    "periods", Ints(classes, "PeriodNo"), "batches", Ints(classes, "BatchId"), "subjects", Ints(classes, "SubjectId"), "counts", Ints(classes, "NoOfPeriods"),
                    "aperiods", Ints(absentees, "PeriodNo"), "astudents", Ints(absentees, "StudentId"), "asubjects", Ints(absentees, "SubjectId"));
                return "S";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Null cells become 0, so a missing subject yields subject 0, which SaveAttendance's
        /// absentee insert then filters out.
        /// </summary>
        static int[] Ints(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column] == DBNull.Value ? 0 : Convert.ToInt32(r[column])).ToArray();
        }

        /// <summary>
        /// A class's attendance of one day: T0 "Date" then a column per period with the subjects held (null = not held);
        /// T1 RollNo, DOAttendance, Period1..N: 'A' absent, 'P' present, 'N' not held for the student; T2 the students.
        /// periodHeader becomes the class key.
        /// </summary>
        public DataSet GetStudentsDayAttendance(int courseId, int branchId, int semesterId, int section, string doa, ref string periodHeader)
        {
            // The key is written back through periodHeader before the query runs.
            periodHeader = courseId + "_" + branchId + "_" + semesterId + "_" + section;
            // T2 packs each student's electives and absent periods into comma-wrapped lists, e.g.
            // ',3,5,', so searching for ',5,' matches period 5 and never 15.
            DataSet ds = DbHelper.Set(@"select period from tblperiods where courseid = @c and semesterid = @s order by period;
                select a.periodno, a.batchid, a.subjectid, sb.shortform, sb.electiveid from tblattendance a left join tblsubjects sb on sb.subjectid = a.subjectid
                    where a.doattendance = @day and a.courseid = @c and a.branchid = @b and a.semesterid = @s and a.sectionid = @sec and a.periodno > 0 order by a.periodno, a.batchid;
                select s.studentid, s.rollno as ""RollNo"", s.studentname as ""StudentName"", coalesce(bs.batchid, 1) as batchid,
                    ',' || coalesce((select string_agg(e.subjectid::text, ',') from tblstudentelectives e where e.studentid = s.studentid), '') || ',' as electives,
                    ',' || coalesce((select string_agg(ab.periodno::text, ',') from tblabsentees ab where ab.studentid = s.studentid and ab.doattendance = @day), '') || ',' as absent
                from tblstudents s left join tblbatchstudents bs on bs.studentid = s.studentid
                where s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec order by s.rollno",
                "c", courseId, "b", branchId, "s", semesterId, "sec", section, "day", Day(doa));
            // Select with no filter returns the period rows in the query's order, so index i lines
            // up with the i-th period column.
            DataRow[] periods = ds.Tables[0].Select();
            DataTable held = ds.Tables[1];
            DataTable schedule = new DataTable("Schedule");
            DataTable attendance = new DataTable("Attendance");
            schedule.Columns.Add("Date");
            attendance.Columns.Add("RollNo");
            attendance.Columns.Add("DOAttendance");
            // Schedule columns are named Period-N and attendance columns PeriodN, where N is the
            // period number rather than its position.
            foreach (DataRow period in periods)
            {
                schedule.Columns.Add("Period-" + period["period"]);
                attendance.Columns.Add("Period" + period["period"]);
            }
            // When nothing was held, both tables keep their columns but have no rows.
            if (held.Rows.Count > 0)
            {
                DataRow row = schedule.Rows.Add(doa);
                for (int i = 0; i < periods.Length; i++)
                {
                    // Several rows for one period, such as different batches or electives, are
                    // merged into their distinct short forms joined by '/', e.g. 'X/Y'.
                    DataRow[] subjects = held.Select("periodno=" + periods[i]["period"]);
                    if (subjects.Length > 0)
                    {
                        row[i + 1] = string.Join("/", subjects.Select(r => r["shortform"].ToString()).Distinct());
                    }
                }
                foreach (DataRow student in ds.Tables[2].Rows)
                {
                    DataRow line = attendance.Rows.Add(student["RollNo"], doa);
                    for (int i = 0; i < periods.Length; i++)
                    {
                        string period = periods[i]["period"].ToString();
                        // A period applies to a student when one of its rows is for the student's
                        // batch, or is for batch 0 and is either not an elective or an elective
                        // the student takes. E.g. for a batch 2 student, a period held only for
                        // batch 1 gives N, while a batch 0 non-elective period gives A or P.
                        bool applies = held.Select("periodno=" + period).Any(r => Convert.ToInt32(r["batchid"]) == Convert.ToInt32(student["batchid"])
                            || (Convert.ToInt32(r["batchid"]) == 0 && (r["electiveid"] == DBNull.Value || student["electives"].ToString().Contains("," + r["subjectid"] + ","))));
                        // An absentee record counts only if the period applies; otherwise the
                        // student gets N even when recorded absent.
                        line[i + 2] = !applies ? "N" : student["absent"].ToString().Contains("," + period + ",") ? "A" : "P";
                    }
                }
            }
            DataSet result = new DataSet();
            result.Tables.Add(schedule);
            result.Tables.Add(attendance);
            // The student table is copied because a DataTable can belong to only one DataSet.
            result.Tables.Add(ds.Tables[2].Copy());
            return result;
        }

        /// <summary>
        /// Sets the students' attendance of the day from the table: Period i (the class's i-th period) 'A' makes the
        /// student absent in the subject held for him, 'P' present; anything else leaves it. "" = updated.
        /// </summary>
        public string UpdateStudentDayAttendance(string tableName, string doa, DataTable attendance, int courseId, int branchId, int semesterId, int section, int noOfPeriods)
        {
            try
            {
                // These are the class's period numbers in order; column Period i means the i-th of
                // them, not period number i. E.g. with periods 1, 2 and 4, Period3 maps to period
                // 4.
                int[] periods = DbHelper.Table("select period from tblperiods where courseid = @c and semesterid = @s order by period", "c", courseId, "s", semesterId)
                    .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["period"])).ToArray();
                List<string> rolls = new List<string>(), states = new List<string>();
                List<int> cells = new List<int>();
                foreach (DataRow row in attendance.Rows)
                {
                    // Columns beyond noOfPeriods or beyond the class's period count are ignored.
                    // Each student and period becomes one entry in three parallel arrays, which
                    // unnest pairs by position.
                    for (int i = 1; i <= noOfPeriods && i <= periods.Length; i++)
                    {
                        rolls.Add(row["RollNo"].ToString());
                        cells.Add(periods[i - 1]);
                        // A missing PeriodN column throws here, before anything is written, and
                        // its message is returned.
                        states.Add(row["Period" + i].ToString());
                    }
                }
                // The temp table keeps only the A and P cells whose roll number exists in the
                // class; any other text leaves the record as it is. Both states first clear the
                // student's absentee record for that period, then A inserts a new one. The
                // recorded subject comes from the period's row for the student's batch or for
                // batch 0, preferring a non-elective or one of the student's electives, and is
                // null when no row matches.
                DbHelper.Execute(@"create temp table x on commit drop as
                        select s.studentid, s.sectionid, coalesce(bs.batchid, 1) as batchid, u.p, u.st from unnest(@rolls, @periods, @states) as u(r, p, st)
                        join tblstudents s on s.rollno = u.r and s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec
                        left join tblbatchstudents bs on bs.studentid = s.studentid where u.st in ('A', 'P');
                    delete from tblabsentees a using x where a.studentid = x.studentid and a.periodno = x.p and a.doattendance = @day;
                    insert into tblabsentees (doattendance, periodno, studentid, subjectid)
                        select @day, x.p, x.studentid, (select t.subjectid from tblattendance t left join tblsubjects sb on sb.subjectid = t.subjectid
                            where t.doattendance = @day and t.courseid = @c and t.branchid = @b and t.semesterid = @s and t.sectionid = @sec and t.periodno = x.p
                            and (t.batchid = x.batchid or t.batchid = 0) order by (sb.electiveid is null or t.subjectid in
                                (select e.subjectid from tblstudentelectives e where e.studentid = x.studentid)) desc limit 1)
                        from x where x.st = 'A'",
                    "rolls", rolls.ToArray(), "periods", cells.ToArray(), "states", states.ToArray(),
                    "c", courseId, "b", branchId, "s", semesterId, "sec", section, "day", Day(doa));
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The faculty's elective periods of the class on the day, in every section: T0 period, subjectid, shortform;
        /// T1 the students taking them; T2 the periods held (periodno); T3 absentees (studentid, period); T4 units covered.
        /// tableName becomes "course_branch_semester_0" (the page puts the section in place of the last part).
        /// </summary>
        public DataSet ShowFacultyElectiveSubjectsOnDay(int courseId, int branchId, int semesterId, string doa, int userId, ref string errorMessage, ref string tableName)
        {
            // The key is set before the try, so it is available even when the query fails.
            tableName = courseId + "_" + branchId + "_" + semesterId + "_0";
            try
            {
                // The temp table e collects the distinct period and subject pairs that this
                // employee teaches as electives on the day's weekday, using for each section the
                // timetable version in force on that day. Every later statement joins against e,
                // so it must be created first in the same batch. T1 takes students of any section
                // who chose one of those subjects.
                return DbHelper.Set(@"create temp table e on commit drop as
                        select distinct t.period, t.subjectid, sb.shortform from tbltimetableselection ts
                        join tbltimetable t on t.selectionid = ts.selectionid join tblsubjects sb on sb.subjectid = t.subjectid
                        where ts.courseid = @c and ts.branchid = @b and ts.semesterid = @s and t.employeeid = @user and sb.electiveid is not null
                        and t.dayid = extract(isodow from @day) and ts.selectionid = (select x.selectionid from tbltimetableselection x where x.courseid = @c
                            and x.branchid = @b and x.semesterid = @s and x.sectionid = ts.sectionid and x.wef <= @day order by x.wef desc, x.selectionid desc limit 1);
                    select period, subjectid, shortform from e order by period, subjectid;
                    select distinct s.studentid, s.sectionid, s.rollno, s.studentname from tblstudents s join tblstudentelectives se on se.studentid = s.studentid
                        where s.courseid = @c and s.branchid = @b and s.semesterid = @s and se.subjectid in (select subjectid from e) order by s.rollno;
                    select distinct a.periodno from tblattendance a join e on e.period = a.periodno and e.subjectid = a.subjectid
                        where a.doattendance = @day and a.courseid = @c and a.branchid = @b and a.semesterid = @s;
                    select a.studentid, a.periodno as period from tblabsentees a join e on e.period = a.periodno and e.subjectid = a.subjectid where a.doattendance = @day;
                    select subjectid, noofperiods, unit, topics from tblunitscovered where employeeid = @user and dateofteach = @day and subjectid in (select subjectid from e)",
                    "c", courseId, "b", branchId, "s", semesterId, "day", Day(doa), "user", userId);
            }
            catch (Exception ex)
            {
                // As in the other loaders, a null result together with errorMessage signals
                // failure.
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Saves, per section, the elective periods held (replacing those of the same period and subject), their
        /// absentees and the units covered (SerialNo 0 = new; rows with no unit and no topics are skipped). "" = saved.
        /// </summary>
        public string SaveElectiveAttendance(DataTable[] attendance, DataTable[] studentAbsentees, string[] tableNames, string message, DataTable[] units, int[] sectionIds)
        {
            // The arrays are parallel and indexed by j, so each must have at least
            // tableNames.Length entries. Nothing is caught here, so a bad key or a database error
            // throws to the caller.
            for (int j = 0; j < tableNames.Length; j++)
            {
                // The class key is split the same way as in SaveAttendance: the first four
                // underscore parts must be numeric.
                int[] key = tableNames[j].Split('_').Take(4).Select(int.Parse).ToArray();
                foreach (DataRow row in attendance[j].Rows)
                {
                    // For each held row, the absentees and the attendance row of that period and
                    // subject are deleted before the attendance is inserted again, so saving again
                    // replaces rather than duplicates. Other subjects in the same period are left
                    // untouched.
                    DbHelper.Execute(@"delete from tblabsentees a using tblstudents s where s.studentid = a.studentid and a.doattendance = @day and a.periodno = @p
                            and a.subjectid = @su and s.courseid = @c and s.branchid = @b and s.semesterid = @s and s.sectionid = @sec;
                        delete from tblattendance where doattendance = @day and courseid = @c and branchid = @b and semesterid = @s and sectionid = @sec
                            and periodno = @p and subjectid = @su;
                        insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid, noofperiods)
                            values (@day, @c, @b, @s, @sec, @p, @bt, @su, @n)",
                        "day", row["DOAttendance"], "p", Convert.ToInt32(row["PeriodNo"]), "su", Convert.ToInt32(row["SubjectId"]), "bt", Convert.ToInt32(row["BatchId"]),
                        "n", Convert.ToInt32(row["NoOfPeriods"]), "c", key[0], "b", key[1], "s", key[2], "sec", key[3]);
                }
                foreach (DataRow row in studentAbsentees[j].Rows)
                {
                    // An absentee already recorded for the day, period and student is updated to
                    // the new subject instead of being duplicated. This relies on a unique
                    // constraint over those three columns.
                    DbHelper.Execute(@"insert into tblabsentees (doattendance, periodno, studentid, subjectid) values (@day, @p, @st, @su)
                        on conflict (doattendance, periodno, studentid) do update set subjectid = excluded.subjectid",
                        "day", row["DOAttendance"], "p", Convert.ToInt32(row["PeriodNo"]), "st", Convert.ToInt32(row["StudentId"]), "su", Convert.ToInt32(row["SubjectId"]));
                }
                foreach (DataRow row in units[j].Rows)
                {
                    // Rows with both Unit and Topics blank, such as an untouched grid row, are
                    // skipped.
                    if (row["Unit"].ToString().Trim() == "" && row["Topics"].ToString().Trim() == "")
                    {
                        continue;
                    }
                    // Both statements run for each row. With a SerialNo above 0, the update
                    // changes that row and the insert selects nothing; with 0, the insert adds a
                    // new row with empty remarks.
                    DbHelper.Execute(@"update tblunitscovered set unit = @unit, topics = @topics where serialno = @serial;
                        insert into tblunitscovered (employeeid, subjectid, sectionid, dateofteach, unit, noofperiods, topics, remarks)
                            select @emp, @su, @sec, @day, @unit, @n, @topics, '' where @serial = 0",
                        "serial", Convert.ToInt32(row["SerialNo"]), "emp", Convert.ToInt32(row["EmployeeId"]), "su", Convert.ToInt32(row["SubjectId"]),
                        "sec", Convert.ToInt32(row["SectionId"]), "day", row["DateOfTeach"], "unit", row["Unit"].ToString(), "n", row["NoOfPeriods"].ToString(),
                        "topics", row["Topics"].ToString());
                }
            }
            // Success always returns the empty string; failures reach the caller as exceptions
            // because nothing is caught.
            return "";
        }
    }
}
