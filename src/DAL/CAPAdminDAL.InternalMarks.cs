/*
 * Loads and saves internal exam marks for a class section. GetInternalMarks reads seven tables in
 * one batch and pivots the marks from one row per student and subject into one row per roll number
 * with a column per subject code, keeping the pivot in the third position. The save methods map
 * roll numbers and subject columns back to student and subject ids. In one batch they delete the
 * marks given as null and upsert the rest, keyed on exam, student and subject. The save methods
 * return errors as text, and "" means success.
 */
using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>Internal exams and their marks (internalmarks, subjectimmarks).</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// The exams of the course's semester, ordered by id.
        /// </summary>
        public DataSet GetInternalExams(int courseId, int semesterId)
        {
            return DbHelper.Set(@"select examid as ""ExamId"", examname as ""ExamName"" from tblinternalexams
                where courseid = @courseId and semesterid = @semesterId order by examid", "courseId", courseId, "semesterId", semesterId);
        }

        /// <summary>
        /// T0 the class's subjects (ElectiveId: an elective's own subject id), T1 its students (ElectiveId: the elective
        /// subject chosen, 0 = none; the page compares the two, so an elective's column is for those who chose it), T2 the marks,
        /// a row per student and a column per subject code, T3 the maximum marks, T4 a row when the best of average is
        /// computed, T5 the subjects the user teaches to the section, T6 the codes of marks (250 = absent).
        /// msg is the table the marks are kept in.
        /// </summary>
        public DataSet GetInternalMarks(int courseId, int branchId, int semesterId, int section, int examId, ref string msg, int userId)
        {
            // In T1, ElectiveId is the highest subject id among the student's chosen subjects of
            // that semester that belong to an elective group, and 0 when there is none; a student
            // with two such choices shows only the larger id. T2 carries marks as text so the
            // pivot keeps them as strings, and a student without marks has no rows in it. T4 only
            // signals presence, so the caller checks its row count. T6 is a fixed single row, not
            // read from a table.
            DataSet ds = DbHelper.Set(@"select subjecttype as ""SubjectType"", shortform as ""ShortForm"", subjectid as ""SubjectId"",
                    case when electiveid is not null then subjectid end as ""ElectiveId"", subjectcode as ""SubjectCode"" from tblsubjects
                    where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid;
                select s.rollno as ""RollNo"", s.studentname as ""StudentName"", coalesce((select max(b.subjectid) from tblstudentelectives e
                    join tblsubjects b on b.subjectid = e.subjectid where e.studentid = s.studentid and b.semesterid = s.semesterid and b.electiveid is not null), 0) as ""ElectiveId""
                    from tblstudents s where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @section order by s.rollno;
                select s.rollno, b.subjectcode, m.marks::text as marks from tblinternalmarks m join tblstudents s on s.studentid = m.studentid
                    join tblsubjects b on b.subjectid = m.subjectid where m.examid = @examId
                    and s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @section;
                select theorymarks as ""TheoryMarks"", labmarks as ""LabMarks"" from tblinternalexams where examid = @examId;
                select 1 from tblbestofaverage where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and sectionid = @section;
                select distinct f.subjectid as ""SubjectId"" from tblfacultyassigning f join tblsubjects b on b.subjectid = f.subjectid
                    where f.employeeid = @userId and f.sectionid = @section and b.courseid = @courseId and b.branchid = @branchId and b.semesterid = @semesterId;
                select 250 as ""Code"", 'A' as ""Description""",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "examId", examId, "userId", userId);
            // The pivot holds RollNo plus one column per distinct subject code of T0;
            // Columns.Add(name) gives every column the string type.
            DataTable marks = new DataTable("Marks");
            marks.Columns.Add("RollNo");
            foreach (DataRow subject in ds.Tables[0].Rows)
            {
                // Subjects that share a code share one column, since a DataTable refuses duplicate
                // column names; a later mark for that roll then overwrites the earlier one.
                if (!marks.Columns.Contains(subject["SubjectCode"].ToString()))
                    marks.Columns.Add(subject["SubjectCode"].ToString());
            }
            foreach (DataRow mark in ds.Tables[2].Rows)
            {
                // Finds the roll's row by scanning the rows built so far; Equals compares the
                // boxed values, so the roll numbers must match in both type and value.
                DataRow row = marks.Rows.Cast<DataRow>().FirstOrDefault(r => r["RollNo"].Equals(mark["rollno"]));
                // A roll's first mark creates its row, so students without any mark get no row
                // here and appear only in T1.
                if (row == null)
                {
                    row = marks.NewRow();
                    row["RollNo"] = mark["rollno"];
                    marks.Rows.Add(row);
                }
                // Fills the cell for the subject code; for example, a mark row (roll R1, code C1,
                // "18") sets column C1 of row R1 to "18", and the absent code stays "250".
                row[mark["subjectcode"].ToString()] = mark["marks"];
            }
            // The tables are copied out before Clear because a DataTable can belong to only one
            // DataSet; clearing frees them so they can be added back.
            DataTable[] t = ds.Tables.Cast<DataTable>().ToArray();
            ds.Tables.Clear();
            // The raw T2 is dropped and the pivot takes index 2, while every other table keeps its
            // position.
            foreach (DataTable table in new[] { t[0], t[1], marks, t[3], t[4], t[5], t[6] })
                ds.Tables.Add(table);
            // Set only after the data set is built; an exception from Set leaves msg as the caller
            // passed it.
            msg = "tblinternalmarks";
            return ds;
        }

        /// <summary>
        /// Saves the marks: a row per roll number, a column per subject (its short form or code); a null value
        /// removes the mark. "" = saved.
        /// </summary>
        public string SaveInternalMarks(string tableName, int examId, DataTable marks)
        {
            // Flattens the grid into one triple per cell, skipping the RollNo and ExamId columns;
            // for example, 2 rows by 3 subject columns give 6 triples. Column names are
            // upper-cased to compare with upper(shortform) or upper(subjectcode), and DBNull
            // becomes null, which marks the cell for deletion. This runs before the try, so a
            // missing RollNo column throws to the caller.
            var values = marks.Rows.Cast<DataRow>().SelectMany(r => marks.Columns.Cast<DataColumn>()
                .Where(c => c.ColumnName != "RollNo" && c.ColumnName != "ExamId")
                .Select(c => new { roll = r["RollNo"].ToString(), col = c.ColumnName.ToUpper(), mark = r[c] == DBNull.Value ? null : r[c].ToString() })).ToArray();
            try
            {
                // A column name matches a subject of the student's own course, branch and semester
                // by short form or by code, and every subject that matches is written. Roll
                // numbers with no student match nothing and are skipped. The delete runs first, on
                // the null cells only. The insert then adds the other cells or overwrites them on
                // the (examid, studentid, subjectid) conflict. A mark that is not numeric fails
                // the ::numeric cast, and the error comes back as the message.
                DbHelper.Execute(@"delete from tblinternalmarks m using unnest(@rolls, @cols, @marks) as v(roll, col, mark), tblstudents s, tblsubjects b
                        where v.mark is null and s.rollno = v.roll and b.courseid = s.courseid and b.branchid = s.branchid and b.semesterid = s.semesterid
                        and v.col in (upper(b.shortform), upper(b.subjectcode)) and m.examid = @examId and m.studentid = s.studentid and m.subjectid = b.subjectid;
                    insert into tblinternalmarks (examid, studentid, subjectid, marks)
                        select @examId, s.studentid, b.subjectid, v.mark::numeric from unnest(@rolls, @cols, @marks) as v(roll, col, mark)
                        join tblstudents s on s.rollno = v.roll join tblsubjects b on b.courseid = s.courseid and b.branchid = s.branchid
                        and b.semesterid = s.semesterid and v.col in (upper(b.shortform), upper(b.subjectcode)) where v.mark is not null
                        on conflict (examid, studentid, subjectid) do update set marks = excluded.marks",
                    "examId", examId, "rolls", values.Select(v => v.roll).ToArray(), "cols", values.Select(v => v.col).ToArray(),
                    "marks", values.Select(v => v.mark).ToArray());
                // Reached only when both statements ran without an exception.
                return "";
            }
            catch (Exception ex)
            {
                // The exception text is returned instead of being thrown.
                return ex.Message;
            }
        }

        /// <summary>
        /// T0 the subject the user teaches to the class's section (the first, when more) with the exam's maximum marks,
        /// T1 the section's students with their marks in it (text; 250 = absent).
        /// </summary>
        public DataSet GetSubjectInternalMarks(int courseId, int branchId, int semesterId, int sectionId, int examId, int userId)
        {
            // T0 takes the user's assigned subject for the section with the lowest id. Its
            // maxmarks is labmarks for subject types L and P and theorymarks otherwise; for
            // example, type P with lab 25 and theory 30 gives 25. T1 repeats the same subquery to
            // pick that subject's marks, and the left join keeps students without a mark, whose
            // marks value is null. If the user teaches no subject here, T0 is empty and every mark
            // in T1 is null.
            return DbHelper.Set(@"select b.subjectid, b.subjectname, case when b.subjecttype in ('L', 'P') then e.labmarks else e.theorymarks end as maxmarks
                    from tblfacultyassigning f join tblsubjects b on b.subjectid = f.subjectid join tblinternalexams e on e.examid = @examId
                    where f.employeeid = @userId and f.sectionid = @sectionId and b.courseid = @courseId and b.branchid = @branchId and b.semesterid = @semesterId
                    order by b.subjectid limit 1;
                select s.rollno, s.studentname, m.marks::text as marks from tblstudents s
                    left join tblinternalmarks m on m.studentid = s.studentid and m.examid = @examId and m.subjectid = (select f.subjectid from tblfacultyassigning f
                        join tblsubjects b on b.subjectid = f.subjectid where f.employeeid = @userId and f.sectionid = @sectionId and b.courseid = @courseId
                        and b.branchid = @branchId and b.semesterid = @semesterId order by b.subjectid limit 1)
                    where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and s.sectionid = @sectionId order by s.rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "examId", examId, "userId", userId);
        }

        /// <summary>Saves one subject's marks by roll number; a null mark removes it. "" = saved.</summary>
        public string SaveSubjectInternalMarks(int examId, int subjectId, string[] rollNos, string[] marks)
        {
            try
            {
                // rollNos and marks are zipped by position, and unnest pads the shorter array with
                // nulls, so a missing mark counts as null and deletes. Students are matched by
                // roll number alone. Deletes and upserts touch only this exam and subject, and a
                // non-numeric mark fails the cast.
                DbHelper.Execute(@"delete from tblinternalmarks m using unnest(@rolls, @marks) as v(roll, mark), tblstudents s
                        where v.mark is null and s.rollno = v.roll and m.examid = @examId and m.subjectid = @subjectId and m.studentid = s.studentid;
                    insert into tblinternalmarks (examid, studentid, subjectid, marks)
                        select @examId, s.studentid, @subjectId, v.mark::numeric from unnest(@rolls, @marks) as v(roll, mark)
                        join tblstudents s on s.rollno = v.roll where v.mark is not null
                        on conflict (examid, studentid, subjectid) do update set marks = excluded.marks",
                    "examId", examId, "subjectId", subjectId, "rolls", rollNos, "marks", marks);
                // Reached only when both statements ran without an exception.
                return "";
            }
            catch (Exception ex)
            {
                // The exception text is returned instead of being thrown.
                return ex.Message;
            }
        }
    }
}
