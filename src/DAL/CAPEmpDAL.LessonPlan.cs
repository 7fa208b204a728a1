/*
 * Reads and writes an employee's teaching records: the subjects assigned, lesson-plan chapters and
 * their parts, the plan of each session, the unit-wise teaching plan and the units covered on each
 * date. Every method makes a single DbHelper call, which opens its own connection and binds the
 * values as parameters from name/value pairs. Most saves replace rather than update: a delete and
 * an insert go together in one Execute batch keyed on the same columns. The write methods return
 * "" once the call returns and catch nothing, so database errors reach the caller as exceptions;
 * GetEmployeeSubjects never sets its errorMessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>Lesson plans (chapters, parts, session plans), teaching plans and the units covered.</summary>
    public partial class CAPEmpDAL
    {
        /// <summary>
        /// The subjects and sections assigned to the employee. SubjectValue is
        /// "subjectId~number of sessions~number of units~sectionId".
        /// </summary>
        public DataTable GetEmployeeSubjects(int employeeId, ref string errorMessage)
        {
            // chr(64 + sectionid) turns section 1 into 'A' and 2 into 'B'. SubjectValue joins four
            // numbers with '~', so subject 12 with 40 sessions and 5 units in section 2 gives
            // "12~40~5~2", which callers split back into its parts.
            return DbHelper.Table(@"select s.subjectname || ' - ' || b.branch || ' ' || chr(64 + fa.sectionid) as ""Subject"",
                    s.subjectid || '~' || s.noofsessions || '~' || s.noofunits || '~' || fa.sectionid as ""SubjectValue"",
                    c.coursename as ""CourseName"", sm.semestername as ""SemesterName""
                from tblfacultyassigning fa join tblsubjects s on s.subjectid = fa.subjectid
                join tblcourses c on c.courseid = s.courseid join tblbranches b on b.branchid = s.branchid
                join tblsemesters sm on sm.semesterid = s.semesterid
                where fa.employeeid = @employeeId order by s.subjectname, fa.sectionid", "employeeId", employeeId);
        }

        /// <summary>
        /// Only inserts a chapter row for the faculty, section, subject and unit; nothing here
        /// checks for a chapter of the same name.
        /// </summary>
        public string SaveDeleteLPChapter(int facultyId, int sectionId, int subjectId, int unitId, string chapterName)
        {
            DbHelper.Execute(@"insert into tbllpchapters (facultyid, sectionid, subjectid, unitid, chaptername)
                values (@facultyId, @sectionId, @subjectId, @unitId, @name)", "facultyId", facultyId, "sectionId", sectionId,
                "subjectId", subjectId, "unitId", unitId, "name", chapterName);
            return "";
        }

        /// <summary>Deletes the faculty's chapter with its parts.</summary>
        public string DeleteLPChapter(int chapterId, int facultyId)
        {
            // The facultyid condition means an id belonging to another faculty's chapter matches
            // no row, so nothing is deleted and "" is still returned.
            DbHelper.Execute("delete from tbllpchapters where chapterid = @id and facultyid = @facultyId", "id", chapterId, "facultyId", facultyId);
            return "";
        }

        public DataTable getLPChapter(int facultyId, int sectionId, int subjectId, int unitId)
        {
            return DbHelper.Table(@"select chapterid as ""ChapterId"", chaptername as ""ChapterName"" from tbllpchapters
                where facultyid = @facultyId and sectionid = @sectionId and subjectid = @subjectId and unitid = @unitId order by chapterid",
                "facultyId", facultyId, "sectionId", sectionId, "subjectId", subjectId, "unitId", unitId);
        }

        /// <summary>
        /// Only chapterId and partName reach the insert; the other arguments are not used.
        /// </summary>
        public string SaveDeleteLPPart(int facultyId, int sectionId, int subjectId, int unitId, int chapterId, string partName)
        {
            DbHelper.Execute("insert into tbllpparts (chapterid, partname) values (@chapterId, @name)", "chapterId", chapterId, "name", partName);
            return "";
        }

        public string DeleteLPPart(int partId, int facultyId)
        {
            // The subquery admits the part only when its chapter belongs to facultyId, so a
            // faculty cannot delete another faculty's parts.
            DbHelper.Execute("delete from tbllpparts where partid = @id and chapterid in (select chapterid from tbllpchapters where facultyid = @facultyId)",
                "id", partId, "facultyId", facultyId);
            return "";
        }

        public DataTable getLPPart(int facultyId, int sectionId, int subjectId, int unitId, int chapterId)
        {
            // Parts are found by chapterId alone, since a part row carries no faculty, section or
            // subject.
            return DbHelper.Table(@"select partid as ""PartId"", partname as ""PartName"" from tbllpparts where chapterid = @chapterId order by partid",
                "chapterId", chapterId);
        }

        /// <summary>The lesson plan of a session of a subject's section (none or one row).</summary>
        public DataTable GetLessonPlan(int subjectId, int sessionId, int sectionId)
        {
            // The unit column of tbllessonplan holds the session number, here and in
            // saveLPDetails.
            return DbHelper.Table("select * from tbllessonplan where subjectid = @subjectId and unit = @sessionId and sectionid = @sectionId",
                "subjectId", subjectId, "sessionId", sessionId, "sectionId", sectionId);
        }

        /// <summary>Saves the one row of lessonPlan as the plan of the session (replacing the one saved). "" = saved.</summary>
        public string saveLPDetails(int subjectId, int sessionId, DataTable lessonPlan, int sectionId)
        {
            // lessonPlan must hold at least one row, as Rows[0] throws on an empty table; rows
            // after the first are ignored.
            DataRow row = lessonPlan.Rows[0];
            List<object> args = new List<object> { "subjectId", subjectId, "sessionId", sessionId, "sectionId", sectionId };
            foreach (DataColumn column in lessonPlan.Columns)
            {
                // The "p_" prefix keeps each column's parameter apart from the three key
                // parameters, even when a column is itself named subjectId or sectionId.
                args.Add("p_" + column.ColumnName);
                args.Add(row[column]);
            }
            // Column names are lower-cased for the SQL column list, while the parameter names keep
            // their case: a column "Topics" becomes topics in the list and @p_Topics in the
            // values.
            string columns = string.Join(", ", lessonPlan.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToLower()));
            string values = string.Join(", ", lessonPlan.Columns.Cast<DataColumn>().Select(c => "@p_" + c.ColumnName));
            // subjectId, sessionId and sectionId drive only the delete; the new row gets just the
            // columns lessonPlan carries, so the table must include the key columns for the row to
            // be found again.
            DbHelper.Execute("delete from tbllessonplan where subjectid = @subjectId and unit = @sessionId and sectionid = @sectionId; insert into tbllessonplan ("
                + columns + ") values (" + values + ")", args.ToArray());
            return "";
        }

        /// <summary>
        /// The faculty teaching a subject of the class (branchId 0 or -1: every branch) who have saved no
        /// lesson plan for it.
        /// </summary>
        public DataTable GetLessonPlanNotUploadedFaculty(int courseId, int branchId, int semesterId)
        {
            // A branchId of 0 or below makes the branch test true for every row. A faculty is
            // listed when any one subject-section assigned to them lacks a plan, and distinct
            // collapses several such subjects into one line.
            return DbHelper.Table(@"select distinct c.coursename || ' ' || sm.semestername as ""fromsem"", e.employeecode as ""empid"",
                    e.employeename as ""Faculty"", coalesce(to_char(e.joindate, 'DD/MM/YYYY'), '') as ""joindate""
                from tblfacultyassigning fa join tblsubjects s on s.subjectid = fa.subjectid
                join tblemployees e on e.employeeid = fa.employeeid join tblcourses c on c.courseid = s.courseid
                join tblsemesters sm on sm.semesterid = s.semesterid
                where s.courseid = @courseId and s.semesterid = @semesterId and (@branchId <= 0 or s.branchid = @branchId)
                and not exists (select 1 from tbllessonplan lp where lp.subjectid = fa.subjectid and lp.sectionid = fa.sectionid)
                order by ""Faculty""", "courseId", courseId, "branchId", branchId, "semesterId", semesterId);
        }

        /// <summary>The unit-wise plan: UnitId is text (the page filters it as '1' or 'I'); dates as dd/MM/yyyy.</summary>
        public DataTable getTeachingPlan(int employeeId, int subjectId, int sectionId)
        {
            // A unit with no completeddate comes back with a null CompletedDate.
            return DbHelper.Table(@"select unitid as ""UnitId"", to_char(probabledate, 'DD/MM/YYYY') as ""ProbableDate"",
                    to_char(completeddate, 'DD/MM/YYYY') as ""CompletedDate"", remarks as ""Remarks"" from tblteachingplan
                where employeeid = @employeeId and subjectid = @subjectId and sectionid = @sectionId order by unitid",
                "employeeId", employeeId, "subjectId", subjectId, "sectionId", sectionId);
        }

        /// <summary>Makes the rows of plan the employee's plan of the subject's section. "" = saved.</summary>
        public string SaveTeachingPlan(int employeeId, int subjectId, byte sectionId, DataTable plan)
        {
            // The four arrays each hold one element per row of plan, so unnesting them side by
            // side rebuilds the rows in order. Dates travel as yyyy-MM-dd text and are cast to
            // date by the server. A DBNull CompletedDate becomes a null element, but ProbableDate
            // must hold a DateTime or the cast in C# throws. An empty plan only deletes, which
            // clears the saved plan. The byte sectionId is widened to int before it is bound.
            DbHelper.Execute(@"delete from tblteachingplan where employeeid = @employeeId and subjectid = @subjectId and sectionid = @sectionId;
                insert into tblteachingplan (employeeid, subjectid, sectionid, unitid, probabledate, completeddate, remarks)
                select @employeeId, @subjectId, @sectionId, unnest(@units), unnest(@pdates)::date, unnest(@cdates)::date, unnest(@remarks)",
                "employeeId", employeeId, "subjectId", subjectId, "sectionId", (int)sectionId,
                "units", plan.Rows.Cast<DataRow>().Select(r => r["UnitId"].ToString()).ToArray(),
                "pdates", plan.Rows.Cast<DataRow>().Select(r => ((DateTime)r["ProbableDate"]).ToString("yyyy-MM-dd")).ToArray(),
                "cdates", plan.Rows.Cast<DataRow>().Select(r => r["CompletedDate"] == DBNull.Value ? null : ((DateTime)r["CompletedDate"]).ToString("yyyy-MM-dd")).ToArray(),
                "remarks", plan.Rows.Cast<DataRow>().Select(r => r["Remarks"].ToString()).ToArray());
            return "";
        }

        /// <summary>What the employee covered in each session of the subject's section, by date (dd/MM/yyyy).</summary>
        public DataTable getUnitsCovered(int employeeId, int subjectId, int sectionId)
        {
            return DbHelper.Table(@"select to_char(dateofteach, 'DD/MM/YYYY') as ""DateOfTeach"", sessionno, unit as ""Unit"",
                    noofperiods as ""NoOfPeriods"", topics as ""Topics"" from tblunitscovered
                where employeeid = @employeeId and subjectid = @subjectId and sectionid = @sectionId order by dateofteach, sessionno",
                "employeeId", employeeId, "subjectId", subjectId, "sectionId", sectionId);
        }

        /// <summary>Records what was covered on a date (yyyy-MM-dd) in a session, replacing what was recorded for it.</summary>
        public string SaveUnitTopic(int employeeId, int subjectId, string unitDate, string unitNo, string noOfPeriods, string topicsCovered, int sectionId, int sessionNo)
        {
            // The delete keys on employee, subject, section, date and session, so each session of
            // a day keeps a single entry and saving it again overwrites it.
            DbHelper.Execute(@"delete from tblunitscovered where employeeid = @employeeId and subjectid = @subjectId and sectionid = @sectionId
                    and dateofteach = @date::date and sessionno = @sessionNo;
                insert into tblunitscovered (employeeid, subjectid, sectionid, dateofteach, unit, noofperiods, topics, sessionno)
                values (@employeeId, @subjectId, @sectionId, @date::date, @unit, @periods, @topics, @sessionNo)",
                "employeeId", employeeId, "subjectId", subjectId, "sectionId", sectionId, "date", unitDate, "unit", unitNo,
                "periods", noOfPeriods, "topics", topicsCovered, "sessionNo", sessionNo);
            return "";
        }

        /// <summary>Deletes what the employee recorded for the subject on the date (MM/dd/yyyy).</summary>
        public string DeleteUnitTopic(int employeeId, int subjectId, string date)
        {
            // The date is read with to_date as month/day/year, and the delete covers every section
            // and session the employee recorded for the subject on that day.
            DbHelper.Execute("delete from tblunitscovered where employeeid = @employeeId and subjectid = @subjectId and dateofteach = to_date(@date, 'MM/DD/YYYY')",
                "employeeId", employeeId, "subjectId", subjectId, "date", date);
            return "";
        }
    }
}
