using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace NsCAPDAL
{
    /// <summary>
    /// The attendance reports (StudentsAttendance, attendancerpt_subject, AbsentiesReport, the daily report) and the
    /// syllabus-coverage / attendance-verify dates. A period held is a row of tblattendance (batchid 0 = the whole
    /// class, else the lab batch; it covers periodno .. periodno + noofperiods - 1); a student absent in it is a row
    /// of tblabsentees with its date and periodno. A student's lab batch is tblbatchstudents' (1 when none).
    /// </summary>
    public partial class CAPAdminDAL
    {
        // the students of a class section with their lab batch
        const string ClassStudents = @"select s.*, coalesce(bs.batchid, 1) as batch from tblstudents s
            left join tblbatchstudents bs on bs.studentid = s.studentid
            where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @section";

        // the periods of a subject held for the class section between @fromDate and @toDate
        const string SubjectHeld = @"select * from tblattendance a where a.subjectid = @subjectId and a.courseid = @courseId
            and a.branchid = @branchId and a.semesterid = @semesterId and a.sectionid = @section
            and a.doattendance between @fromDate::date and @toDate::date";

        // a student's periods attended of each subject: held for the whole class or the student's batch, less those absent
        // (an elective counts only for the students who took it)
        const string Attended = @"select st.studentid as ""StudentId"", a.subjectid as ""SubjectId"",
                sum(a.noofperiods) - coalesce(sum(a.noofperiods) filter (where ab.studentid is not null), 0) as ""Attended""
            from st join tblattendance a on a.courseid = st.courseid and a.branchid = st.branchid and a.semesterid = st.semesterid
                and a.sectionid = st.sectionid and a.batchid in (0, st.batch) and a.doattendance between @fromDate::date and @toDate::date
            join tblsubjects sb on sb.subjectid = a.subjectid
            left join tblabsentees ab on ab.doattendance = a.doattendance and ab.periodno = a.periodno and ab.studentid = st.studentid
            where (@subjectId = 0 or a.subjectid = @subjectId)
                and (sb.electiveid is null or exists (select 1 from tblstudentelectives se where se.studentid = st.studentid and se.subjectid = sb.subjectid))
            group by st.studentid, a.subjectid";

        const string StudentColumns = @"select st.studentid as ""StudentId"", st.rollno as ""RollNo"", st.studentname as ""StudentName"",
            st.batch as ""BatchId"", st.latejoindate from st";

        // the elective filter of StudentColumns for one subject
        const string Enrolled = @" where not exists (select 1 from tblsubjects sb where sb.subjectid = @subjectId and sb.electiveid is not null)
            or exists (select 1 from tblstudentelectives se where se.studentid = st.studentid and se.subjectid = @subjectId)";

        int LabBatches(int courseId, int branchId, int semesterId, int section)
        {
            object n = DbHelper.Scalar(@"select noofbatches from tbllabbatches where courseid = @courseId and branchid = @branchId
                and semesterid = @semesterId and sectionid = @section", "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section);
            return n == null ? 1 : Math.Max(Convert.ToInt32(n), 1);
        }

        /// <summary>
        /// A class's attendance between two dates (yyyy-MM-dd): T0 the subjects with the periods held (theory BatchId 100,
        /// a lab a row per batch), T1 the students with their batch, T2 the periods each attended of each subject.
        /// </summary>
        public DataSet ShowClassAttendance(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate, out int numberOfBatches)
        {
            numberOfBatches = LabBatches(courseId, branchId, semesterId, section);
            return DbHelper.Set(@"with h as (select a.subjectid, a.batchid, sum(a.noofperiods) as held from tblattendance a
                    where a.courseid = @courseId and a.branchid = @branchId and a.semesterid = @semesterId and a.sectionid = @section
                    and a.doattendance between @fromDate::date and @toDate::date group by a.subjectid, a.batchid)
                select sb.subjectid as ""SubjectId"", sb.shortform as ""ShortName"", sb.subjecttype as ""SubjectType"", n.b as ""BatchId"",
                    coalesce((select sum(h.held) from h where h.subjectid = sb.subjectid and (n.b = 100 or h.batchid in (0, n.b))), 0) as ""Held""
                from tblsubjects sb join (select 100 as b union all select generate_series(1, @batches)) n
                    on (sb.subjecttype = 'L') = (n.b <> 100)
                where sb.courseid = @courseId and sb.branchid = @branchId and sb.semesterid = @semesterId
                order by sb.subjectid, n.b;
                with st as (" + ClassStudents + @") select st.studentid as ""StudentId"", st.rollno as ""RollNo"", st.studentname as ""StudentName"",
                    st.batch as ""BatchId"" from st order by st.rollno;
                with st as (" + ClassStudents + ") " + Attended,
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section,
                "fromDate", fromDate, "toDate", toDate, "batches", numberOfBatches, "subjectId", 0);
        }

        /// <summary>
        /// A subject's attendance in a month ("March 2026") for a section: T0 the students, T1 the periods held by batch
        /// (100 = the whole class), T2 the periods each attended, and for a lab T3 the batches it was held for.
        /// </summary>
        public DataSet ShowSubjectAttendance(int subjectId, int section, string monthNYear)
        {
            DateTime from = DateTime.ParseExact(monthNYear.Trim(), "MMMM yyyy", CultureInfo.InvariantCulture);
            DataTable subject = DbHelper.Table("select courseid, branchid, semesterid, subjecttype from tblsubjects where subjectid = @subjectId", "subjectId", subjectId);
            if (subject.Rows.Count == 0)
                return null;
            DataRow s = subject.Rows[0];
            string held = @"select case when a.batchid = 0 then 100 else a.batchid end as ""BatchId"", sum(a.noofperiods) as ""Held""
                from (" + SubjectHeld + ") a group by 1 order by 1";
            return DbHelper.Set("with st as (" + ClassStudents + ") " + StudentColumns + Enrolled + @" order by st.rollno;
                " + held + @";
                with st as (" + ClassStudents + ") " + Attended
                + (s["subjecttype"].ToString() == "L" ? @";
                select ""BatchId"" from (" + held + ") h" : ""),
                "courseId", s["courseid"], "branchId", s["branchid"], "semesterId", s["semesterid"], "section", section, "subjectId", subjectId,
                "fromDate", from.ToString("yyyy-MM-dd"), "toDate", from.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// A subject's attendance between two dates: T0 its type and the periods held, T1 the students with their batch,
        /// T2 the periods each attended, T3 the periods held for each batch (batchCnt of them).
        /// </summary>
        public DataSet ShowSubjectAttendance(int courseId, int branchId, int semesterId, int section, string fromDate, string toDate, int subjectId, ref int batchCnt)
        {
            batchCnt = LabBatches(courseId, branchId, semesterId, section);
            return DbHelper.Set(@"select sb.subjecttype as ""SubjectType"", (select coalesce(sum(a.noofperiods), 0) from (" + SubjectHeld + @") a) as ""Held""
                    from tblsubjects sb where sb.subjectid = @subjectId;
                with st as (" + ClassStudents + ") " + StudentColumns + Enrolled + @" order by st.rollno;
                with st as (" + ClassStudents + ") " + Attended + @";
                select n.b as ""BatchId"", coalesce(sum(a.noofperiods), 0) as ""Held"" from generate_series(1, @batches) n(b)
                    left join (" + SubjectHeld + ") a on a.batchid in (0, n.b) group by n.b order by n.b",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "subjectId", subjectId,
                "fromDate", fromDate, "toDate", toDate, "batches", batchCnt);
        }

        /// <summary>
        /// A subject's day-by-day register between two dates: T0 the periods held (DOA dd/MM/yyyy), T1 the absences in
        /// them, T2 the students (those who took it, for an elective), T3 the students who took the subject.
        /// </summary>
        public DataSet ShowSubjectAttendance(int courseId, int branchId, int semesterId, int section, int subjectId, string fromDate, string toDate)
        {
            return DbHelper.Set(@"select to_char(a.doattendance, 'DD/MM/YYYY') as ""DOA"", a.periodno as ""PeriodNo"", a.noofperiods as ""NoOfPeriods"",
                    a.batchid as ""BatchId"" from (" + SubjectHeld + @") a order by a.doattendance, a.periodno, a.batchid;
                with st as (" + ClassStudents + @") select ab.studentid as ""StudentId"", to_char(a.doattendance, 'DD/MM/YYYY') as ""DOA"",
                    a.periodno as ""PeriodNo"", a.batchid as ""BatchId"", a.noofperiods as ""NoOfPeriods""
                    from (" + SubjectHeld + @") a join tblabsentees ab on ab.doattendance = a.doattendance and ab.periodno = a.periodno
                    join st on st.studentid = ab.studentid and a.batchid in (0, st.batch);
                with st as (" + ClassStudents + ") " + StudentColumns + Enrolled + @" order by st.rollno;
                select studentid from tblstudentelectives where subjectid = @subjectId",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "subjectId", subjectId,
                "fromDate", fromDate, "toDate", toDate);
        }

        /// <summary>The periods of a day for a course's semester.</summary>
        public DataSet GetPeriods(int courseId, int semesterId)
        {
            return DbHelper.Set(@"select period as ""Period"" from tblperiods where courseid = @courseId and semesterid = @semesterId order by period",
                "courseId", courseId, "semesterId", semesterId);
        }

        /// <summary>The number of sections of a course's classes; branchId and batch 0 = all.</summary>
        public DataTable GetBranchSections(int courseId, int branchId, int batch)
        {
            return DbHelper.Table(@"select branchid as ""BranchId"", semesterid as ""SemesterId"", batch as ""Batch"", noofsections as ""noofSections"",
                    noofsections as ""Sections"" from tblclasssections
                where courseid = @courseId and (@branchId = 0 or branchid = @branchId) and (@batch = 0 or batch = @batch) order by branchid, semesterid",
                "courseId", courseId, "branchId", branchId, "batch", batch);
        }

        /// <summary>
        /// The students of a class section absent (in some period) on each of the last noOfDays days up to the date
        /// (yyyy-MM-dd) on which the class held attendance, the date being one of them; onlyHostel "Y" = hostellers only.
        /// </summary>
        public DataTable getConsequentNoOfDaysAbsentiesStudents(int courseId, int branchId, int semesterId, int section, string date, int noOfDays, string onlyHostel)
        {
            return DbHelper.Table(@"with days as (select distinct doattendance from tblattendance where courseid = @courseId and branchid = @branchId
                    and semesterid = @semesterId and sectionid = @section and doattendance <= @date::date order by doattendance desc limit @days)
                select s.rollno as ""RollNo"", s.studentname as ""StudentName"", sm.semestername || '/' || b.branch as ""Semester/Branch"",
                    s.mobilenumber, s.fathermobilenumber, s.mothermobilenumber
                from tblstudents s join tblsemesters sm on sm.semesterid = s.semesterid join tblbranches b on b.branchid = s.branchid
                where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @section
                    and (@onlyHostel <> 'Y' or s.ishosteller) and exists (select 1 from days where doattendance = @date::date)
                    and (select count(distinct ab.doattendance) from tblabsentees ab
                        where ab.studentid = s.studentid and ab.doattendance in (select doattendance from days)) = @days
                order by s.rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "date", date,
                "days", Math.Max(noOfDays, 1), "onlyHostel", onlyHostel ?? "");
        }

        /// <summary>The students of a class section absent on the date (yyyy-MM-dd) in the period (0 = any), with the periods.</summary>
        public DataTable getAbsentiesReport(int courseId, int branchId, int semesterId, int section, int periodId, string date, string onlyHostel)
        {
            return DbHelper.Table(@"select s.rollno as ""RollNo"", s.studentname as ""StudentName"", sm.semestername || '/' || b.branch as ""Semester/Branch"",
                    string_agg(ab.periodno::text, ',' order by ab.periodno) as ""Period""
                from tblabsentees ab join tblstudents s on s.studentid = ab.studentid
                join tblsemesters sm on sm.semesterid = s.semesterid join tblbranches b on b.branchid = s.branchid
                where ab.doattendance = @date::date and (@periodId = 0 or ab.periodno = @periodId) and (@onlyHostel <> 'Y' or s.ishosteller)
                    and s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @section
                group by s.rollno, s.studentname, sm.semestername, b.branch order by s.rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "periodId", periodId,
                "date", date, "onlyHostel", onlyHostel ?? "");
        }

        /// <summary>
        /// The day's (dd/MM/yyyy) absentees of a course by class section and period: T0 the course, T1 its branches,
        /// T2 its semesters with their batch and number of periods, T3 the absentees of each period held.
        /// No table on a Sunday.
        /// </summary>
        public DataSet getDailyAbsentees(int userId, string date, int courseId)
        {
            DateTime day = DateTime.ParseExact(date.Trim(), "d/M/yyyy", CultureInfo.InvariantCulture);
            if (day.DayOfWeek == DayOfWeek.Sunday)
                return new DataSet();
            return DbHelper.Set(@"select courseid as ""CourseId"", coursename as ""CourseName"" from tblcourses where courseid = @courseId;
                select courseid as ""CourseId"", branchid as ""BranchId"", branch as ""Branch"" from tblbranches where courseid = @courseId order by branchid;
                select sm.courseid as ""CourseId"", sm.semesterid as ""SemesterId"", sm.semestername as ""SemesterName"",
                    coalesce((select max(cs.batch) from tblclasssections cs where cs.courseid = sm.courseid and cs.semesterid = sm.semesterid), 0) as batch,
                    coalesce((select max(p.period) from tblperiods p where p.courseid = sm.courseid and p.semesterid = sm.semesterid), 0) as periods
                from tblsemesters sm where sm.courseid = @courseId order by sm.semesterid;
                select a.courseid as ""CourseId"", a.branchid as ""BranchId"", a.semesterid as ""SemesterId"", a.sectionid as ""Section"",
                    p.period as ""Period"", sum((select count(*) from tblabsentees ab join tblstudents s on s.studentid = ab.studentid
                        left join tblbatchstudents bs on bs.studentid = s.studentid
                        where ab.doattendance = a.doattendance and ab.periodno = a.periodno and ab.subjectid = a.subjectid and s.courseid = a.courseid and s.branchid = a.branchid
                        and s.semesterid = a.semesterid and s.sectionid = a.sectionid and a.batchid in (0, coalesce(bs.batchid, 1)))) as ""Absentees""
                from tblattendance a cross join lateral generate_series(a.periodno, a.periodno + a.noofperiods - 1) p(period)
                where a.doattendance = @day and a.courseid = @courseId group by 1, 2, 3, 4, 5 order by 1, 2, 3, 4, 5",
                "courseId", courseId, "day", day);
        }

        /// <summary>The students of a class section (branchId 0 = any branch) absent on the date (dd/MM/yyyy) in the period.</summary>
        public DataTable showAbsentStudents(string date, int courseId, int branchId, int semesterId, int period, int section)
        {
            return DbHelper.Table(@"select distinct s.rollno as ""RollNo"", s.studentname as ""StudentName"" from tblabsentees ab
                join tblstudents s on s.studentid = ab.studentid
                join tblattendance a on a.doattendance = ab.doattendance and a.periodno = ab.periodno and a.courseid = s.courseid
                    and a.branchid = s.branchid and a.semesterid = s.semesterid and a.sectionid = s.sectionid
                where ab.doattendance = to_date(@date, 'DD/MM/YYYY') and s.courseid = @courseId and (@branchId = 0 or s.branchid = @branchId)
                    and s.semesterid = @semesterId and s.sectionid = @section and @period between a.periodno and a.periodno + a.noofperiods - 1
                order by 1",
                "date", date.Trim(), "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "period", period, "section", section);
        }

        /// <summary>
        /// The day's (dd/MM/yyyy) attendance of the class sections of a course that held periods: T0 a row (roid) per class
        /// section with its students, presentees and absentees (absent in noOfAbsentPeriods periods or more), T1 the absentees.
        /// </summary>
        public DataSet GetDayAbsentees_Cumulative(string reportDate, int noOfAbsentPeriods, int courseId)
        {
            const string cte = @"with cls as (select row_number() over (order by courseid, branchid, semesterid, sectionid) as roid, *
                    from (select distinct courseid, branchid, semesterid, sectionid from tblattendance where doattendance = @day and courseid = @courseId) c),
                absent as (select cls.roid, s.studentid, s.rollno, s.studentname from cls join tblstudents s on s.courseid = cls.courseid
                    and s.branchid = cls.branchid and s.semesterid = cls.semesterid and s.sectionid = cls.sectionid
                    left join tblbatchstudents bs on bs.studentid = s.studentid
                    where (select coalesce(sum(a.noofperiods), 0) from tblabsentees ab join tblattendance a on a.doattendance = ab.doattendance
                        and a.periodno = ab.periodno and a.subjectid = ab.subjectid and a.courseid = s.courseid and a.branchid = s.branchid and a.semesterid = s.semesterid
                        and a.sectionid = s.sectionid and a.batchid in (0, coalesce(bs.batchid, 1))
                        where ab.studentid = s.studentid and ab.doattendance = @day) >= @periods) ";
            DateTime day = DateTime.ParseExact(reportDate.Trim(), "d/M/yyyy", CultureInfo.InvariantCulture);
            return DbHelper.Set(cte + @"select t.*, t.totalstudents - t.absentees as presentees from (
                    select cls.roid, cls.courseid, c.coursename, cls.branchid, b.branch, cls.semesterid, sm.semestername, cls.sectionid,
                        (select count(*) from tblstudents s where s.courseid = cls.courseid and s.branchid = cls.branchid
                            and s.semesterid = cls.semesterid and s.sectionid = cls.sectionid) as totalstudents,
                        (select count(*) from absent where absent.roid = cls.roid) as absentees
                    from cls join tblcourses c on c.courseid = cls.courseid join tblbranches b on b.branchid = cls.branchid
                    join tblsemesters sm on sm.semesterid = cls.semesterid) t order by t.roid;
                " + cte + "select roid, rollno, studentname from absent order by roid, rollno",
                "day", day, "courseId", courseId, "periods", noOfAbsentPeriods);
        }

        /// <summary>The syllabus-coverage dates of a course's semesters and branches.</summary>
        public DataTable GetSyllabusCoverageDate(int courseId)
        {
            return DbHelper.Table(@"select sm.semestername, coalesce(b.branch, 'All Branches') as branch, to_char(d.enteron, 'DD/MM/YYYY') as enteron,
                    d.semesterid, d.branchid from tblsyllabuscoveragedate d join tblsemesters sm on sm.semesterid = d.semesterid
                left join tblbranches b on b.branchid = d.branchid where d.courseid = @courseId order by d.semesterid, d.branchid",
                "courseId", courseId);
        }

        /// <summary>The attendance-verify dates of a course's semesters and branches.</summary>
        public DataTable GetAttendanceVerifyDate(int courseId)
        {
            return DbHelper.Table(@"select sm.semestername, coalesce(b.branch, 'All Branches') as branch, to_char(d.verifyupto, 'DD/MM/YYYY') as verifyupto,
                    d.semesterid, d.branchid from tblattendanceverifydate d join tblsemesters sm on sm.semesterid = d.semesterid
                left join tblbranches b on b.branchid = d.branchid where d.courseid = @courseId order by d.semesterid, d.branchid",
                "courseId", courseId);
        }

        /// <summary>
        /// Runs the given delete and stores the dates (columns courseid, branchid, semesterid, enteron), in one
        /// transaction, as syllabus-coverage dates (setFor 'C') or attendance-verify dates.
        /// </summary>
        public string SaveSyllabusCoverageDate(string deleteQuery, DataTable dates, char setFor)
        {
            StringBuilder sql = new StringBuilder(deleteQuery + ";");
            object[] args = new object[dates.Rows.Count * 8];
            for (int i = 0; i < dates.Rows.Count; i++)
            {
                sql.Append((setFor == 'C' ? "insert into tblsyllabuscoveragedate (courseid, branchid, semesterid, enteron)"
                    : "insert into tblattendanceverifydate (courseid, branchid, semesterid, verifyupto)")
                    + " values (@c" + i + ", @b" + i + ", @s" + i + ", @d" + i + ");");
                DataRow r = dates.Rows[i];
                object[] row = { "c" + i, Convert.ToInt32(r["courseid"]), "b" + i, Convert.ToInt32(r["branchid"]),
                    "s" + i, Convert.ToInt32(r["semesterid"]), "d" + i, Convert.ToDateTime(r["enteron"]) };
                row.CopyTo(args, i * 8);
            }
            try
            {
                DbHelper.Execute(sql.ToString(), args);
                return "Date saved";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Runs the given delete of syllabus-coverage or attendance-verify dates.</summary>
        public string DeleteSyllabusCoverageDate(string query)
        {
            try
            {
                DbHelper.Execute(query);
                return "Date deleted";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>The subjects of a class with their type and short form (General.ShowSubjects).</summary>
        public DataTable GetClassSubjects(int courseId, int branchId, int semesterId)
        {
            return DbHelper.Table(@"select subjectid as ""SubjectId"", subjectname as ""SubjectName"", shortform as ""ShortForm"", subjecttype as ""SubjectType""
                from tblsubjects where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectname",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId);
        }

        /// <summary>The value column of row id of a system options view such as sel_option_cap (Get_Option_From_Value).</summary>
        public string GetOptionValue(string view, string valueColumn, string idColumn, int id)
        {
            if (!view.StartsWith("sel_option", StringComparison.OrdinalIgnoreCase))
                return "";
            string q = "\"";
            Func<string, string> name = n => q + n.ToLower().Replace(q, q + q) + q;
            return Convert.ToString(DbHelper.Scalar("select " + name(valueColumn) + " from " + name(view) + " where " + name(idColumn) + " = @id", "id", id));
        }
    }
}
