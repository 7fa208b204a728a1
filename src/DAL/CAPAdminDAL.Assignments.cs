/*
 * Reads and writes assignments and the students they are given to, using DbHelper queries with
 * named parameters against PostgreSQL. An assignment is a row in tblassignments. Each student's
 * copy, holding submission, marks and remarks, is a row in tblassignmentstudents linked through
 * anumber. The insert/update and marks-saving methods catch database errors and return the
 * message, with an empty string meaning success, so callers must check the returned text instead
 * of expecting an exception.
 */
using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>Assignments given to students and their submissions (Assignments, AssignmentsReport).</summary>
    public partial class CAPAdminDAL
    {
        public DataTable GetInternalTypes()
        {
            return DbHelper.Table("select internalid, internaltype from tblinternaltypes order by internalid");
        }

        /// <summary>The subjects the employee teaches, with the section and the class.</summary>
        public DataTable GetFacultySubjects(int employeeId)
        {
            return DbHelper.Table(@"select b.subjectid, f.sectionid, b.subjectname, c.coursename, r.branch, m.semestername
                from tblfacultyassigning f join tblsubjects b on b.subjectid = f.subjectid join tblcourses c on c.courseid = b.courseid
                join tblbranches r on r.branchid = b.branchid join tblsemesters m on m.semesterid = b.semesterid
                where f.employeeid = @employeeId order by b.subjectname, f.sectionid", "employeeId", employeeId);
        }

        /// <summary>T0 the assignments of the subject's section in the sessional, T1 the students who take the subject there.</summary>
        public DataSet GetSubjectSessionalAssignments(int subjectId, int internalId, int sectionId)
        {
            // T0's noofsubmitted counts only the student rows that have a submission date, and it
            // is returned as text. T1 keeps the section's students whose course, branch and
            // semester match the subject; for an elective subject, only those who chose it.
            return DbHelper.Set(@"select a.id, a.assignment, to_char(a.givendate, 'DD/MM/YYYY') as givendate, to_char(a.duedate, 'DD/MM/YYYY') as duedate,
                    a.attachments, (select count(*) from tblassignmentstudents t where t.anumber = a.id and t.submissiondate is not null)::text as noofsubmitted
                    from tblassignments a where a.subjectid = @subjectId and a.internalid = @internalId and a.sectionid = @sectionId order by a.id;
                select s.studentid, s.rollno, s.studentname from tblstudents s join tblsubjects b on b.subjectid = @subjectId
                    and b.courseid = s.courseid and b.branchid = s.branchid and b.semesterid = s.semesterid
                    where s.sectionid = @sectionId and (b.electiveid is null or exists (select 1 from tblstudentelectives e
                        where e.studentid = s.studentid and e.subjectid = b.subjectid)) order by s.rollno",
                "subjectId", subjectId, "internalId", internalId, "sectionId", sectionId);
        }

        /// <summary>Creates (id 0) or updates the assignment and gives it to the students of the table. "" = saved.</summary>
        public string InsertUpdateSubjectSessionalAssignment(int id, int subjectId, int userId, int internalId, int sectionId, string assignment, string dueDate, string fileName, DataTable students)
        {
            // Student ids are read from the StudentId column before the try, so a missing column
            // or a non-numeric id throws to the caller instead of being returned as a message.
            int[] ids = students.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["StudentId"])).ToArray();
            try
            {
                // A new assignment and its student rows are written in one statement: the CTE
                // returns the new id, and each id in the array is paired with it.
                if (id == 0)
                {
                    DbHelper.Execute(@"with a as (insert into tblassignments (subjectid, internalid, sectionid, employeeid, assignment, duedate, attachments)
                        values (@subjectId, @internalId, @sectionId, @userId, @assignment, @dueDate::date, @fileName) returning id)
                        insert into tblassignmentstudents (anumber, studentid) select a.id, unnest(@ids) from a",
                        "subjectId", subjectId, "internalId", internalId, "sectionId", sectionId, "userId", userId,
                        "assignment", assignment, "dueDate", dueDate, "fileName", fileName, "ids", ids);
                }
                else
                {
                    // The update keeps the old attachment when fileName is empty, removes students
                    // who are not in the array and adds new ones, leaving existing rows and their
                    // marks alone. E.g. assigned {1,2,3} and table {2,3,4}: 1 is deleted, 4 is
                    // inserted, 2 and 3 are kept. An empty table deletes every student row,
                    // because <> all over an empty array is true.
                    DbHelper.Execute(@"update tblassignments set assignment = @assignment, duedate = @dueDate::date,
                            attachments = case when @fileName = '' then attachments else @fileName end where id = @id;
                        delete from tblassignmentstudents where anumber = @id and studentid <> all(@ids);
                        insert into tblassignmentstudents (anumber, studentid) select @id, unnest(@ids) on conflict do nothing",
                        "id", id, "assignment", assignment, "dueDate", dueDate, "fileName", fileName, "ids", ids);
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>A row per student given the assignment: studentid, marks, remarks (text) and the assignment's own fields.</summary>
        public DataTable GetSubjectAssignmentDetails(int assignmentNo)
        {
            // Marks come back as text, with an empty string for null, so a grid can show and edit
            // them without handling nulls.
            return DbHelper.Table(@"select t.studentid, coalesce(t.marks::text, '') as marks, t.remarks, a.assignment,
                    to_char(a.duedate, 'DD/MM/YYYY') as duedate, a.attachments
                from tblassignments a join tblassignmentstudents t on t.anumber = a.id where a.id = @id order by t.studentid", "id", assignmentNo);
        }

        /// <summary>The students given the assignment; sType 5: those who submitted it.</summary>
        public DataTable showAssignedStudents(int assignmentNo, int sType)
        {
            // For any sType other than 5 the submission filter is skipped, and every assigned
            // student is listed.
            return DbHelper.Table(@"select t.studentid, s.rollno, to_char(t.submissiondate, 'DD/MM/YYYY') as ""SubmissionDate"", t.notes, t.attachments,
                    coalesce(t.marks::text, '') as marks, t.remarks
                from tblassignmentstudents t join tblstudents s on s.studentid = t.studentid
                where t.anumber = @id and (@sType <> 5 or t.submissiondate is not null) order by s.rollno", "id", assignmentNo, "sType", sType);
        }

        /// <summary>Writes the marks and remarks of the table's rows. "" = saved.</summary>
        public string SaveSubjectAssignmentMarks(int assignmentNo, DataTable assignmentDetails)
        {
            // The rows are taken once so that the three arrays below are built in the same order
            // and unnest pairs them by position.
            DataRow[] rows = assignmentDetails.Rows.Cast<DataRow>().ToArray();
            try
            {
                // A blank or whitespace mark is stored as null. Any other value must parse as
                // numeric, or the whole update fails and its message is returned. Rows whose
                // studentid is not assigned this assignment match nothing and change nothing.
                DbHelper.Execute(@"update tblassignmentstudents t set marks = nullif(trim(v.marks), '')::numeric, remarks = v.remarks
                    from unnest(@ids, @marks, @remarks) as v(studentid, marks, remarks) where t.anumber = @id and t.studentid = v.studentid",
                    "id", assignmentNo, "ids", rows.Select(r => Convert.ToInt32(r["studentid"])).ToArray(),
                    "marks", rows.Select(r => r["marks"].ToString()).ToArray(), "remarks", rows.Select(r => r["remarks"].ToString()).ToArray());
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public string DeleteSubjectAssignment(int assignmentNo)
        {
            // There is no catch here, so unlike the save methods a database error reaches the
            // caller as an exception; when no error occurs the result is always "".
            DbHelper.Execute("delete from tblassignments where id = @id", "id", assignmentNo);
            return "";
        }

        /// <summary>The class's students; branch 0 = every branch.</summary>
        public DataTable getStudentsDetails(int courseId, int branchId, int semesterId, int sectionId)
        {
            // @branchId in (0, branchid) is true either for 0 or for an exact branch match.
            return DbHelper.Table(@"select studentid as ""StudentId"", rollno as ""RollNo"", studentname as ""StudentName"" from tblstudents
                where courseid = @courseId and @branchId in (0, branchid) and semesterid = @semesterId and sectionid = @sectionId order by rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId);
        }

        /// <summary>
        /// The query ends at its where clause so that callers can append further conditions and an
        /// order by. Late is the submission date minus the due date, floored at 0: submitted three
        /// days after the due date gives 3, early gives 0, and unsubmitted rows also give 0 because
        /// greatest ignores nulls.
        /// </summary>
        const string StudentAssignments = @"select b.subjectname as ""SubjectName"", a.duedate as ""ADate"", a.assignment as ""Assignment"",
                a.attachments as ""Attachments"", t.submissiondate as ""SDate"", t.notes as ""SNotes"", t.attachments as ""SAttachments"",
                t.remarks as ""Remarks"", coalesce(t.marks::text, '') as ""Marks"", greatest(t.submissiondate - a.duedate, 0)::text as ""Late""
            from tblassignmentstudents t join tblassignments a on a.id = t.anumber join tblsubjects b on b.subjectid = a.subjectid
            where t.studentid = @studentId";

        /// <summary>
        /// T0 the student, T1 the subjects of the student's assignments; then for a faculty who gave the student assignments
        /// T2 those, else T2 empty and T3 all the student's assignments (the page then asks for the subject).
        /// </summary>
        public DataSet showStudentAssignments(int userId, int studentId)
        {
            // Four result sets run in one batch. T2 and T3 reuse the same base query, and T2 is
            // limited to the assignments this user gave.
            DataSet ds = DbHelper.Set(@"select studentname as ""StudentName"", rollno as ""RollNo"" from tblstudents where studentid = @studentId;
                select distinct b.subjectid as ""SubjectId"", b.subjectname as ""SubjectName"" from tblassignmentstudents t
                    join tblassignments a on a.id = t.anumber join tblsubjects b on b.subjectid = a.subjectid where t.studentid = @studentId;
                " + StudentAssignments + " and a.employeeid = @userId order by a.duedate;\n" + StudentAssignments + " order by a.duedate",
                "userId", userId, "studentId", studentId);
            // When T2 has rows, T3 is removed and the set holds three tables; otherwise T2 stays
            // as an empty table and T3 holds all of the student's assignments.
            if (ds.Tables[2].Rows.Count > 0)
                ds.Tables.RemoveAt(3);
            return ds;
        }

        public DataTable showSubjects(int studentId)
        {
            // T1, the student's subjects, does not depend on the user, so user 0 is passed and
            // only T1 is returned.
            return showStudentAssignments(0, studentId).Tables[1];
        }

        /// <summary>The student's assignments in the subject; 0 = every subject.</summary>
        public DataTable showSubjectAssignments(int studentId, int subjectId)
        {
            // Subject 0 matches every subject through the same in (0, ...) pattern.
            return DbHelper.Table(StudentAssignments + " and @subjectId in (0, a.subjectid) order by a.duedate", "studentId", studentId, "subjectId", subjectId);
        }
    }
}
