/*
 * Serves report queries and small edits, with one DbHelper call per method run and named
 * parameters throughout. Filters take 0 as "all" through the form "@p in (0, column)", and
 * optional dates take "" as open. Resource visits and MBA specializations follow one pattern:
 * serial number 0 inserts, any other number updates that row, and errors come back as text.
 * GetDesciplainaryActions returns null on failure, and GetPreviousCollegeStrength reports through
 * errText.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    /// <summary>
    /// Student feedback, disciplinary actions, past-year strength and TC reports; faculty resource
    /// visits; MBA specializations.
    /// </summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// A class section's feedback in a phase: T0 the class's subjects with their faculty, T1 the
        /// questions, T2 the average rating of each subject on each question, T3 the class strength and
        /// how many students gave feedback.
        /// </summary>
        public DataSet GetClassFeedback(int courseId, int branchId, int semesterId, int sectionId, int examId)
        {
            // In T0, string_agg joins the faculty names in name order, giving '' when there are
            // none, and the left joins keep subjects without faculty. T2 rounds each average to 2
            // decimals and has rows only for subject and question pairs that received ratings. In
            // T3, strength counts all of the section's students and posted counts those with at
            // least one feedback row in the phase, once each however many rows they have; for
            // example, 60 students with 45 responding gives 60 and 45.
            return DbHelper.Set(@"select s.subjectid, s.subjectname, coalesce(string_agg(e.employeename, ', ' order by e.employeename), '') as faculty
                    from tblsubjects s left join tblfacultyassigning fa on fa.subjectid = s.subjectid and fa.sectionid = @sectionId
                    left join tblemployees e on e.employeeid = fa.employeeid
                    where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId
                    group by s.subjectid, s.subjectname order by s.subjectid;
                select questionid, question from tblfeedbackquestions order by questionid;
                select f.subjectid, f.questionid, round(avg(f.rating), 2) as rating from tblfeedback f
                    join tblstudents st on st.studentid = f.studentid
                    where st.courseid = @courseId and st.branchid = @branchId and st.semesterid = @semesterId and st.sectionid = @sectionId and f.examid = @examId
                    group by f.subjectid, f.questionid;
                select count(*) as strength, count(*) filter (where exists (select 1 from tblfeedback f where f.studentid = st.studentid and f.examid = @examId)) as posted
                    from tblstudents st where st.courseid = @courseId and st.branchid = @branchId and st.semesterid = @semesterId and st.sectionid = @sectionId",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "examId", examId);
        }

        /// <summary>The section's students; PostedStatus P when the student gave feedback in the phase, else N.</summary>
        public DataTable GetFeedbackStudentsList(int branchId, int semesterId, int sectionId, int examId)
        {
            // exists marks a student P once, however many feedback rows they have. No course
            // filter is applied, only branch, semester and section.
            return DbHelper.Table(@"select st.rollno as ""RollNo"", st.studentname as ""StudentName"",
                    case when exists (select 1 from tblfeedback f where f.studentid = st.studentid and f.examid = @examId) then 'P' else 'N' end as ""PostedStatus""
                from tblstudents st where st.branchid = @branchId and st.semesterid = @semesterId and st.sectionid = @sectionId order by st.rollno",
                "branchId", branchId, "semesterId", semesterId, "sectionId", sectionId, "examId", examId);
        }

        /// <summary>
        /// Complaints against students ('S': of the course and branch, semester 0 = all) or staff (else:
        /// of the department, 0 = all) between the dates (yyyy-MM-dd, "" = open); null on error.
        /// </summary>
        public DataTable GetDesciplainaryActions(char searchType, int courseId, int branchId, int semesterId, string fromDate, string toDate, int departmentId)
        {
            // The select tail shared by both branches; it ends with a space so the join text can
            // follow directly.
            string common = @"to_char(d.cdate, 'DD/MM/YYYY') as cdate, d.complaintfrom, d.complaint, d.actiontaken from tbldisciplinaryactions d ";
            // An empty date becomes -infinity or infinity, leaving that side open; for example,
            // fromDate "" with a toDate set gives every complaint up to and including toDate. A
            // non-empty date must parse, or the query fails and the method returns null.
            string dates = " and d.cdate >= coalesce(nullif(@fromDate, '')::date, '-infinity') and d.cdate <= coalesce(nullif(@toDate, '')::date, 'infinity') order by d.cdate, d.serialno";
            try
            {
                // 'S' selects student complaints; any other character selects staff complaints,
                // where persontype is 'E'.
                if (searchType == 'S')
                    return DbHelper.Table("select st.rollno, st.studentname, sm.semestername, b.branch, st.sectionid, " + common
                        + @"join tblstudents st on st.studentid = d.personid join tblsemesters sm on sm.semesterid = st.semesterid
                        join tblbranches b on b.branchid = st.branchid
                        where d.persontype = 'S' and st.courseid = @courseId and st.branchid = @branchId and @semesterId in (0, st.semesterid)" + dates,
                        "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "fromDate", fromDate, "toDate", toDate);
                // The left join keeps staff without a department, shown with ''.
                return DbHelper.Table("select e.employeecode, e.employeename, coalesce(dp.departmentname, '') as departmentname, " + common
                    + @"join tblemployees e on e.employeeid = d.personid left join tbldepartments dp on dp.departmentid = e.departmentid
                    where d.persontype = 'E' and @departmentId in (0, e.departmentid)" + dates,
                    "departmentId", departmentId, "fromDate", fromDate, "toDate", toDate);
            }
            catch (Exception)
            {
                // Every failure collapses to null, so callers must check for it before use.
                return null;
            }
        }

        /// <summary>
        /// The strength of the academic year that began in academicYear: a row per class with its boys,
        /// girls and total. errText "" when found, "-1000" when the year has no students, else the error.
        /// </summary>
        public DataSet GetPreviousCollegeStrength(int academicYear, out string errText)
        {
            // Preset so that a successful, non-empty result leaves errText as "".
            errText = "";
            try
            {
                // Each row is one class of the year. male and female count only the rows whose
                // gender is M or F, while total counts every row, so any other gender value adds
                // to total only.
                DataSet ds = DbHelper.Set(@"select p.courseid, c.coursename, p.branchid, b.branch, p.semesterid, sm.semestername,
                        count(*) filter (where p.gender = 'M') as male, count(*) filter (where p.gender = 'F') as female, count(*) as total
                    from tblpreviousstudents p join tblcourses c on c.courseid = p.courseid join tblbranches b on b.branchid = p.branchid
                    join tblsemesters sm on sm.semesterid = p.semesterid where p.academicyear = @year
                    group by p.courseid, c.coursename, p.branchid, b.branch, p.semesterid, sm.semestername order by p.courseid, p.branchid, p.semesterid",
                    "year", academicYear);
                // An empty year still returns the data set, with "-1000" in errText.
                if (ds.Tables[0].Rows.Count == 0)
                    errText = "-1000";
                return ds;
            }
            catch (Exception ex)
            {
                // On failure the data set is null and errText holds the exception text.
                errText = ex.Message;
                return null;
            }
        }

        /// <summary>The year's students of the branch and semester (0 = all) of a gender (M, F; T = both).</summary>
        public DataTable GetPreviousCollegeStrength(int academicYear, int semesterId, char gender, int branchId)
        {
            // gender is passed as a string to compare with the text column; 'T' matches every row,
            // and 0 for semester or branch matches every value.
            return DbHelper.Table(@"select rollno, studentname, gender from tblpreviousstudents where academicyear = @year
                and @semesterId in (0, semesterid) and @branchId in (0, branchid) and @gender in ('T', gender) order by rollno",
                "year", academicYear, "semesterId", semesterId, "gender", gender.ToString(), "branchId", branchId);
        }

        /// <summary>The students of the course's batch (branch 0 = all) with their TC issue date (null = none).</summary>
        public DataTable GetTCIssuesReport(int courseId, int branchId, int batch)
        {
            // The join with tblclasssections finds the batch through the student's course, branch
            // and semester. A student appears once per matching section row and per TC row, and
            // IssueDate is null when no TC matches.
            return DbHelper.Table(@"select st.branchid as ""BranchId"", st.rollno as ""RollNo"", st.studentname as ""StudentName"",
                    to_char(t.issuedate, 'DD/MM/YYYY') as ""IssueDate""
                from tblstudents st join tblclasssections cs on cs.courseid = st.courseid and cs.branchid = st.branchid and cs.semesterid = st.semesterid
                left join tbltcissues t on t.studentid = st.studentid
                where st.courseid = @courseId and @branchId in (0, st.branchid) and cs.batch = @batch order by st.rollno",
                "courseId", courseId, "branchId", branchId, "batch", batch);
        }

        /// <summary>
        /// The employee's visits in date order, with the date formatted DD/MM/YYYY as vdate.
        /// </summary>
        public DataTable GetFacultyResourceVisits(int userId)
        {
            return DbHelper.Table(@"select serialno, specialization, organization, venuename, to_char(visitdate, 'DD/MM/YYYY') as vdate,
                    invitationfile, permissionfile
                from tblfacultyresourcevisits where employeeid = @userId order by visitdate, serialno", "userId", userId);
        }

        /// <summary>Adds the visit (serialNo 0) or updates it; returns its serial number, or the error.</summary>
        public string InsertUpdateFacultyResourceVisit(int serialNo, int userId, string specialization, string organization, string place, string visitDate, string invFileName, string permissionFileName)
        {
            try
            {
                // Scalar returns the serialno from returning. An update changes only the row owned
                // by userId, and an empty file name keeps the stored file. visitDate must parse as
                // a date, or the error text is returned.
                return DbHelper.Scalar(serialNo == 0
                    ? @"insert into tblfacultyresourcevisits (employeeid, specialization, organization, venuename, visitdate, invitationfile, permissionfile)
                        values (@userId, @specialization, @organization, @place, @visitDate::date, @inv, @permission) returning serialno"
                    : @"update tblfacultyresourcevisits set specialization = @specialization, organization = @organization, venuename = @place,
                        visitdate = @visitDate::date, invitationfile = case when @inv = '' then invitationfile else @inv end,
                        permissionfile = case when @permission = '' then permissionfile else @permission end
                        where serialno = @serialNo and employeeid = @userId returning serialno",
                    "serialNo", serialNo, "userId", userId, "specialization", specialization, "organization", organization, "place", place,
                    "visitDate", visitDate, "inv", invFileName, "permission", permissionFileName).ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>"" = deleted; only the employee's own visit is.</summary>
        public string DeleteFacultyResourceVisit(int serialNo, int userId)
        {
            try
            {
                // Execute's count of deleted rows is 0 when the serial does not exist or belongs
                // to another employee.
                if (DbHelper.Execute("delete from tblfacultyresourcevisits where serialno = @serialNo and employeeid = @userId", "serialNo", serialNo, "userId", userId) == 0)
                    return "The visit was not found";
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Every elective area, ordered by id.
        /// </summary>
        public DataTable GetMBAElectiveAreas()
        {
            return DbHelper.Table(@"select electiveid as ""ElectiveId"", electivearea as ""ElectiveArea"" from tblmbaelectiveareas order by electiveid");
        }

        /// <summary>
        /// The area's specializations, ordered by sequence and then by serial number.
        /// </summary>
        public DataTable GetMBASpecializations(int electiveId)
        {
            return DbHelper.Table(@"select serialno as ""SerialNo"", sequenceid as ""SequenceId"", specialization as ""Specialization""
                from tblmbaspecializations where electiveid = @electiveId order by sequenceid, serialno", "electiveId", electiveId);
        }

        /// <summary>Adds the specialization (serialNo 0) or updates it; "" = saved, else the error.</summary>
        public string SaveMBASpecialization(int serialNo, string specialization, int electiveId, int sequenceId)
        {
            try
            {
                // An update can also move the specialization to another elective area and
                // sequence.
                DbHelper.Execute(serialNo == 0
                    ? "insert into tblmbaspecializations (electiveid, specialization, sequenceid) values (@electiveId, @specialization, @sequenceId)"
                    : "update tblmbaspecializations set specialization = @specialization, electiveid = @electiveId, sequenceid = @sequenceId where serialno = @serialNo",
                    "serialNo", serialNo, "specialization", specialization, "electiveId", electiveId, "sequenceId", sequenceId);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>"" = deleted.</summary>
        public string DeleteMBASpecialization(int serialNo)
        {
            // Deletes by serial number alone; "" is returned whenever Execute returns, and an
            // exception reaches the caller.
            DbHelper.Execute("delete from tblmbaspecializations where serialno = @serialNo", "serialNo", serialNo);
            return "";
        }
    }
}
