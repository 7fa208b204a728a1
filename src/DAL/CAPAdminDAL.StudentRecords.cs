/*
 * Reads and writes a student's records through DbHelper, which takes each SQL parameter as a name
 * followed by its value. A roll number picks the student for the performance report and for paper
 * presentations. The counselling methods pick a class by course, branch and semester, and a
 * sectionId of 0 takes every section. The project methods pick projects by guide and record the
 * extensions of their files. Saves inside a try return "" or the exception's message, and the
 * reads that catch return null, giving the message through err where they have one.
 */
using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>
    /// Student records: past performance and academic register, counselling faculty, paper presentations,
    /// and the review and abstract files of the projects a guide guides.
    /// </summary>
    public partial class CAPAdminDAL
    {
        // The academic year (June to May) of a date column: "2025-2026".
        const string PerformanceAcademicYearOf = "to_char({0} - interval '5 months', 'YYYY') || '-' || to_char({0} + interval '7 months', 'YYYY')";

        /// <summary>
        /// The student of the roll number: T0 the student, T1 marks, T2 attendance per subject, T3 paper
        /// presentations, T4 projects (T1 to T3 with the academic year).
        /// </summary>
        public DataSet GetStudentPerformance(string rollNo)
        {
            // Five result sets come from one call, all for the same roll number. In T2, held
            // periods are counted over the attendance rows of the student's class that belong to
            // the whole class (batchid 0) or to the student's own batch. A period counts as
            // attended when the student has no absentee row for it, and an elective counts only
            // when the student chose it. The academic year splits at June: 10 March 2025 gives
            // "2024-2025", and 1 June 2025 gives "2025-2026".
            return DbHelper.Set(@"select s.studentid, s.rollno, s.studentname, c.coursename, b.branch, m.semestername, s.sectionid
                    from tblstudents s join tblcourses c on c.courseid = s.courseid join tblbranches b on b.branchid = s.branchid
                    join tblsemesters m on m.semesterid = s.semesterid where s.rollno = @rollNo;
                select k.academicyear, m.semestername, sub.subjectname, k.internalmarks, k.externalmarks
                    from tblstudentsubjectmarks k join tblstudents s on s.studentid = k.studentid join tblsubjects sub on sub.subjectid = k.subjectid
                    join tblsemesters m on m.semesterid = sub.semesterid where s.rollno = @rollNo order by sub.semesterid, k.academicyear, sub.subjectcode;
                select academicyear, semestername, subjectname, sum(noofperiods) as held, sum(case when absent then 0 else noofperiods end) as attended
                    from (select " + string.Format(PerformanceAcademicYearOf, "a.doattendance") + @" as academicyear, a.semesterid, m.semestername, sub.subjectcode,
                            sub.subjectname, a.noofperiods, ab.studentid is not null as absent
                        from tblstudents s
                        join tblattendance a on a.courseid = s.courseid and a.branchid = s.branchid and a.sectionid = s.sectionid
                            and a.batchid in (0, coalesce((select batchid from tblbatchstudents bs where bs.studentid = s.studentid), 0))
                        join tblsubjects sub on sub.subjectid = a.subjectid join tblsemesters m on m.semesterid = a.semesterid
                        left join tblabsentees ab on ab.doattendance = a.doattendance and ab.periodno = a.periodno and ab.studentid = s.studentid
                        where s.rollno = @rollNo and (sub.electiveid is null
                            or exists (select 1 from tblstudentelectives e where e.studentid = s.studentid and e.subjectid = sub.subjectid))) x
                    group by academicyear, semesterid, semestername, subjectcode, subjectname order by semesterid, academicyear, subjectcode;
                select " + string.Format(PerformanceAcademicYearOf, "p.presentationdate") + @" as academicyear, to_char(p.presentationdate, 'DD/MM/YYYY') as presentationdate, p.remarks
                    from tblstudentpresentations p join tblstudents s on s.studentid = p.studentid where s.rollno = @rollNo order by p.presentationdate, p.ppid;
                select p.projectname, p.projecttype, e.employeename from tblprojects p join tblprojectstudents ps on ps.projectid = p.projectid
                    join tblstudents s on s.studentid = ps.studentid join tblemployees e on e.employeeid = p.guideid where s.rollno = @rollNo",
                "rollNo", rollNo);
        }

        /// <summary>The class's students (sectionId 0 = every section) with assignstatus 'Y' when they have a counselling faculty member.</summary>
        public DataTable getStudentsWithNoCounsStaffAssigned(int courseId, int branchId, int sectionId, ref string ayid, int semesterId)
        {
            // Each student appears once, because the upsert in SaveCounsAssignedStudents keys
            // counselling rows on studentid. assignstatus is 'N' when the left join finds no such
            // row.
            return DbHelper.Table(@"select s.studentid as ""StudentId"", s.rollno as ""RollNo"", s.studentname as ""StudentName"",
                    case when c.studentid is null then 'N' else 'Y' end as assignstatus
                from tblstudents s left join tblcounsellingstudents c on c.studentid = s.studentid
                where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and @sectionId in (0, s.sectionid) order by s.rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId);
        }

        /// <summary>The class's students (sectionId 0 = every section) whom the employee counsels.</summary>
        public DataTable getStudentsWithCounsStaffAssigned(int courseId, int branchId, int semesterId, int sectionId, int empId)
        {
            // Only students whose counselling row names empId come back, each as one SName made of
            // the roll number, a space and the name.
            return DbHelper.Table(@"select s.studentid as ""StudentId"", s.rollno || ' ' || s.studentname as ""SName""
                from tblstudents s join tblcounsellingstudents c on c.studentid = s.studentid
                where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and @sectionId in (0, s.sectionid)
                and c.employeeid = @empId order by s.rollno",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "empId", empId);
        }

        /// <summary>Makes the staff member's counselled students of the class those of the table (StudentId); "" = saved.</summary>
        public string SaveCounsAssignedStudents(DataTable students, int staffId, int courseId, int branchId, int semesterId, int sectionId)
        {
            // The ids are read before the try, so a StudentId that does not convert throws to the
            // caller rather than coming back as a message.
            int[] ids = students.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["StudentId"])).ToArray();
            try
            {
                // Clears only this staff member's students within the chosen class and then gives
                // every listed student to them. Because studentid is the conflict key, a student
                // counselled by someone else moves over: student 7 with staff 3, saved for staff
                // 5, ends with staff 5. An empty table inserts nothing, which leaves the staff
                // member with no students in the class.
                DbHelper.Execute(@"delete from tblcounsellingstudents where employeeid = @staffId and studentid in (select studentid from tblstudents
                        where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and @sectionId in (0, sectionid));
                    insert into tblcounsellingstudents (studentid, employeeid) select unnest(@ids), @staffId
                        on conflict (studentid) do update set employeeid = excluded.employeeid",
                    "staffId", staffId, "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "ids", ids);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Records a paper presentation (ppId 0) or updates it; date is MM/dd/yyyy. "" = saved.</summary>
        public string InsertUpdateStudentPresentation(int ppId, string rollNo, string date, string remarks)
        {
            try
            {
                // A new record gets its student id from the roll number, so an unknown roll number
                // inserts no row. An update goes by ppId alone and keeps the student. The date is
                // month first: "03/14/2025" is 14 March 2025.
                int rows = ppId == 0
                    ? DbHelper.Execute(@"insert into tblstudentpresentations (studentid, presentationdate, remarks)
                        select studentid, to_date(@date, 'MM/DD/YYYY'), @remarks from tblstudents where rollno = @rollNo",
                        "date", date, "remarks", remarks, "rollNo", rollNo)
                    : DbHelper.Execute("update tblstudentpresentations set presentationdate = to_date(@date, 'MM/DD/YYYY'), remarks = @remarks where ppid = @ppId",
                        "date", date, "remarks", remarks, "ppId", ppId);
                // Any row count other than one, including zero for an unknown roll number or ppId,
                // returns the roll-number message.
                return rows == 1 ? "" : "No student with the roll number " + rollNo;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public DataTable getStudentPresentations(string rollNo, ref string err)
        {
            try
            {
                // Dates come back day first while InsertUpdateStudentPresentation reads them month
                // first, so a shown date must be reordered before it is saved again.
                return DbHelper.Table(@"select p.ppid as ""PPId"", to_char(p.presentationdate, 'DD/MM/YYYY') as ""PresentationDate"", p.remarks as ""Remarks""
                    from tblstudentpresentations p join tblstudents s on s.studentid = p.studentid where s.rollno = @rollNo order by p.presentationdate, p.ppid",
                    "rollNo", rollNo);
            }
            catch (Exception ex)
            {
                // err is written only on failure; on success it keeps whatever the caller passed
                // in.
                err = ex.Message;
                return null;
            }
        }

        public string deleteStudentPresentation(int ppId)
        {
            // Returns "" whether or not a row with this ppId existed, and a database error is not
            // caught here.
            DbHelper.Execute("delete from tblstudentpresentations where ppid = @ppId", "ppId", ppId);
            return "";
        }

        /// <summary>The projects the employee guides, with the extensions of their review and abstract files.</summary>
        public DataTable GetProjectsByGuideId(int guideId, out string err)
        {
            // Cleared first, so the caller sees "" whenever rows come back.
            err = "";
            try
            {
                return DbHelper.Table(@"select projectid as ""ProjectId"", projectname as ""ProjectName"", fileextension as ""FileExtension"", abstractfileext
                    from tblprojects where guideid = @guideId order by projectname", "guideId", guideId);
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return null;
            }
        }

        /// <summary>Records the extension of the project's review ('R') or abstract ('A') file; "" = recorded.</summary>
        public string UpdateProjectFileExtension(int projectId, string extension, char fileType)
        {
            // Only 'A' selects abstractfileext; 'R' and any other character write fileextension.
            // The column is one of two fixed names, and the extension itself is passed as a
            // parameter.
            int rows = DbHelper.Execute("update tblprojects set " + (fileType == 'A' ? "abstractfileext" : "fileextension") + " = @extension where projectid = @projectId",
                "extension", extension, "projectId", projectId);
            // Zero rows means projectId matched no project, for example 0 when none was chosen.
            return rows == 1 ? "" : "Select the project";
        }
    }
}
