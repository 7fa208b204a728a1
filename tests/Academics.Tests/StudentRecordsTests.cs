/*
 * Checks the pages that show and edit a student's record: past performance, the academic register,
 * counselling assignments, paper presentations and project file extensions. Each class resets the
 * test database and seeds its own rows. Tests that need a logged-in user put UserCode or UserId
 * into the new request's session before the page method runs. Some checks call data classes such
 * as CAPAdminDAL and General directly instead of going through a page.
 */
using System;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Xunit;

namespace Academics.Tests
{
    public class StudentPerformanceTests
    {
        public StudentPerformanceTests()
        {
            TestDb.Reset();
            // Student 1 has marks 22 and 55 in subject 1, and student 2 has 10 and 20. Subject 2
            // is an elective that student 1 does not take. The lab, subject 3, is held for two
            // batches on the same day with three periods each, and student 1 is only in batch 1.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, electiveid) values
                    (1, 1, 1, 'PH', 'Physics', 'PH', null), (1, 1, 1, 'AI', 'Artificial Intelligence', 'AI', 1), (1, 1, 1, 'PL', 'Physics Lab', 'PL', null);
                insert into tblstudentsubjectmarks values (1, 1, '2025-2026', 22, 55), (2, 1, '2025-2026', 10, 20);
                insert into tblstudentelectives values (2, 2);
                insert into tblbatchstudents values (1, 1);
                insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid, noofperiods) values
                    ('2025-08-04', 1, 1, 1, 1, 1, 0, 1, 1), ('2025-08-05', 1, 1, 1, 1, 1, 0, 1, 1), ('2025-08-05', 1, 1, 1, 1, 2, 0, 2, 1),
                    ('2025-08-06', 1, 1, 1, 1, 3, 1, 3, 3), ('2025-08-06', 1, 1, 1, 1, 3, 2, 3, 3);
                insert into tblabsentees values ('2025-08-05', 1, 1, 1);
                insert into tblstudentpresentations (studentid, presentationdate, remarks) values (1, '2026-01-05', 'IEEE conference');
                insert into tblprojects (projectname, courseid, branchid, semesterid, sectionid, guideid, projecttype) values ('Library System', 1, 1, 1, 1, 2, 'P');
                insert into tblprojectstudents values (1, 1);
                insert into tblusers values ('26CS001', '', 1, 9, 0)");
            // Past performance is looked up by the roll number passed in, while the register page
            // reads this UserCode from the session.
            TestDb.NewRequest()["UserCode"] = "26CS001";
        }

        [Fact]
        public void PastPerformanceShowsTheStudentsMarksAttendancePresentationsAndProjects()
        {
            string html = new Academics_performance_past().ShowStudentPerformance("26CS001");
            // Each mark row is tagged with its academic year and adds the two marks: 22 + 55 = 77.
            Assert.Contains("<tr name='2025-2026'><td>2025-2026</td><td>I</td><td>Physics</td><td>22</td><td>55</td><td>77</td></tr>", html);
            // Subject 1 was held on two days, one period each, and the student was absent on the
            // second, so 1 of 2 periods gives 50.00 percent.
            Assert.Contains("<td>Physics</td><td>2</td><td>1</td><td>50.00</td>", html);
            // Only the batch-1 lab session counts for a batch-1 student: 3 periods held, 3
            // attended, 100.00 percent. The batch-2 session's three periods are not added.
            Assert.Contains("<td>Physics Lab</td><td>3</td><td>3</td><td>100.00</td>", html);
            // The presentation date is shown as day/month/year, under its academic year.
            Assert.Contains("<tr name='2025-2026'><td>2025-2026</td><td>05/01/2026</td><td>IEEE conference</td></tr>", html);
            // Project type P is shown as Main Project, along with the guide's name.
            Assert.Contains("<td>Library System</td><td>Main Project</td><td>Ravi Kumar</td>", html);
            // an elective the student does not take and another student's marks are left out
            Assert.DoesNotContain("Artificial Intelligence", html);
            // The other student's marks must not appear.
            Assert.DoesNotContain("<td>20</td>", html);
        }

        [Fact]
        public void UnknownRollNumberIsReported()
        {
            // The status is passed by reference and starts as M, so the test can see that it
            // changed.
            char status = 'M';
            Assert.Equal("<b class='style24'>No student with the roll number XX9</b>", new General().StudentPastPerformance("XX9", true, true, true, true, ref status));
            // An unknown roll number sets the status to N.
            Assert.Equal('N', status);
        }

        /// <summary>
        /// Lets the test run the register page's Page_Load without a page request cycle.
        /// </summary>
        class RegisterPage : Academics_studentacadamicregister
        {
            public string Show()
            {
                // divRegister is set here so Page_Load has a control to write into. Its InnerHtml
                // is the page's output.
                divRegister = new HtmlGenericControl("div");
                Page_Load(this, EventArgs.Empty);
                return divRegister.InnerHtml;
            }
        }

        [Fact]
        public void AcademicRegisterIsTheLoggedInStudentsOwn()
        {
            string html = new RegisterPage().Show();
            Assert.Contains("B.Tech CSE, semester I, section A", html);
            Assert.Contains("<td>Physics</td><td>22</td><td>55</td><td>77</td>", html);
            TestDb.NewRequest()["UserCode"] = "E101";
            // A user code that is not a student's roll number gives a message instead of a
            // register.
            Assert.Contains("Only a student has an academic register", new RegisterPage().Show());
            TestDb.NewRequest();
            // With no UserCode at all, the register stays empty.
            Assert.Equal("", new RegisterPage().Show());
        }
    }

    public class CounsellingAssignmentsTests
    {
        public CounsellingAssignmentsTests()
        {
            TestDb.Reset();
            // Student 4 joins the same class in section 2, so a section argument of 0 has to span
            // both sections.
            TestDb.Run("insert into tblstudents (rollno, studentname, courseid, branchid, semesterid, sectionid) values ('26CS004', 'Divya', 1, 1, 1, 2)");
            TestDb.NewRequest();
        }

        [Fact]
        public void StudentsAreAssignedToAFacultyMemberAndMovedToAnother()
        {
            var page = new Academics_StudentCounsellingAssignments();
            // The arguments are the chosen student ids, the faculty member, course, branch,
            // semester and section. Section 0 lets students from sections 1 and 2 be assigned
            // together.
            Assert.Equal("", page.saveSaveFacultyAssignment(new[] { "1", "4" }, 2, 1, 1, 1, 0));
            Assert.Equal("<select id='ddlAssgnStudents' multiple  size='30' width='80%' ><option value='1'>26CS001 Anil</option><option value='4'>26CS004 Divya</option></select>",
                page.getStudentsWithCounStaffAssigned(1, 1, 1, 0, 2));
            // Assigning student 4 to employee 3 takes that student away from employee 2, while
            // student 1 stays.
            Assert.Equal("", page.saveSaveFacultyAssignment(new[] { "4" }, 3, 1, 1, 1, 0));
            Assert.Contains(">26CS001 Anil<", page.getStudentsWithCounStaffAssigned(1, 1, 1, 0, 2));
            Assert.DoesNotContain("Divya", page.getStudentsWithCounStaffAssigned(1, 1, 1, 0, 2));
            // FillStudents groups the class into students with no counsellor and students with
            // one, whoever the counsellor is.
            string students = page.FillStudents(1, 1, 1, 0);
            Assert.Contains("<optgroup label='Not assigned students'><option value='2' >26CS002 Bala</option><option value='3' >26CS003 Chitra</option></optgroup>", students);
            Assert.Contains("<optgroup label='Assigned students'><option value='1' >26CS001 Anil</option><option value='4' >26CS004 Divya</option></optgroup>", students);
            // An empty selection clears every student of employee 2, so a save replaces the
            // employee's whole list rather than adding to it.
            Assert.Equal("", page.saveSaveFacultyAssignment(new string[0], 2, 1, 1, 1, 0));
            Assert.DoesNotContain("<option", page.getStudentsWithCounStaffAssigned(1, 1, 1, 0, 2));
        }

        [Fact]
        public void FacultyComeFromTheChosenDepartment()
        {
            var page = new Academics_StudentCounsellingAssignments();
            Assert.Contains("<option value='1'  >Computer Science</option>", page.FillDepartments());
            // Only department 1 employees are offered, each with the employee code in brackets.
            string staff = page.FillEmployees(1);
            Assert.Contains("Ravi Kumar [ E101  ]", staff);
            Assert.DoesNotContain("Sita Devi", staff);
        }

        [Fact]
        public void ClassWithNoStudentsSaysSo()
        {
            // Branch 2 has no students.
            Assert.Contains("- no students -", new Academics_StudentCounsellingAssignments().FillStudents(1, 2, 1, 0));
        }
    }

    public class PaperPresentationTests
    {
        public PaperPresentationTests()
        {
            TestDb.Reset();
            // Employee 2 is logged in, and presentations are saved by the student's roll number.
            TestDb.NewRequest()["UserId"] = 2;
        }

        [Fact]
        public void PresentationIsRecordedListedEditedAndDeleted()
        {
            var page = new Academics_student_paperpresent();
            // Id "0" inserts. Dates are given as day/month/year, and success returns an empty
            // string.
            Assert.Equal("", page.SaveUpdatePresentation("0", "26CS002", "25/01/2026", "IEEE conference"));
            Assert.Equal("", page.SaveUpdatePresentation("0", "26CS002", "05/03/2026", "Symposium <AI>"));
            string list = page.getPresentations("26CS002");
            // Rows are numbered in order, and the edit link passes the presentation id. The
            // remarks are HTML-encoded, as the next row shows.
            Assert.Contains("<td>1</td><td>25/01/2026</td><td>IEEE conference</td><td><span class='spanLink' onclick=\"OnEditClk('1',this)\">Edit</span></td>", list);
            Assert.Contains("<td>05/03/2026</td><td>Symposium &lt;AI&gt;</td>", list);
            Assert.Equal("", page.SaveUpdatePresentation("1", "26CS002", "26/01/2026", "IEEE conference, best paper"));
            Assert.Contains("<td>26/01/2026</td><td>IEEE conference, best paper</td>", page.getPresentations("26CS002"));
            // Replaces the current request with one whose session has no UserId.
            TestDb.NewRequest();
            // A page built under the empty session gets SE. The page built earlier, under the
            // logged-in request, can still delete.
            Assert.Equal("SE", new Academics_student_paperpresent().deletePresentation("2"));
            Assert.Equal("", page.deletePresentation("2"));
            Assert.DoesNotContain("Symposium", page.getPresentations("26CS002"));
            Assert.Equal("<b class='style24'>No paper presentations.. </b>", page.getPresentations("26CS001"));
        }

        [Fact]
        public void UnknownStudentOrImpossibleDateIsNotSaved()
        {
            var page = new Academics_student_paperpresent();
            Assert.Equal("No student with the roll number XX9", page.SaveUpdatePresentation("0", "XX9", "25/01/2026", "x"));
            // An impossible date returns an error, and the next check shows that nothing was
            // stored.
            Assert.NotEqual("", page.SaveUpdatePresentation("0", "26CS002", "31/02/2026", "x"));
            Assert.Equal("<b class='style24'>No paper presentations.. </b>", page.getPresentations("26CS002"));
        }
    }

    public class ProjectReviewsTests
    {
        public ProjectReviewsTests()
        {
            TestDb.Reset();
            TestDb.Run(@"insert into tblprojects (projectname, courseid, branchid, semesterid, sectionid, guideid, projecttype) values
                ('Library System', 1, 1, 1, 1, 2, 'P'), ('Hostel Portal', 1, 1, 1, 1, 2, 'M'), ('Other Guide', 1, 1, 1, 1, 3, 'M')");
            TestDb.NewRequest();
        }

        [Fact]
        public void ReviewAndAbstractExtensionsAreRecordedForTheGuidesProjects()
        {
            var dal = new CAPAdminDAL();
            // Flag R stores the review file's extension and A stores the abstract's. Success
            // returns an empty string.
            Assert.Equal("", dal.UpdateProjectFileExtension(1, ".pdf", 'R'));
            Assert.Equal("", dal.UpdateProjectFileExtension(2, ".docx", 'A'));
            // Project id 0 is refused with a message.
            Assert.Equal("Select the project", dal.UpdateProjectFileExtension(0, ".txt", 'R'));
            string err;
            // Only the two projects guided by employee 2 come back; the other guide's project is
            // left out.
            var dt = dal.GetProjectsByGuideId(2, out err);
            Assert.Equal("", err);
            Assert.Equal(2, dt.Rows.Count);
            // Each row holds id, name, review extension and abstract extension. An extension that
            // was not set comes back as an empty string.
            Assert.Equal(new object[] { 2, "Hostel Portal", "", ".docx" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { 1, "Library System", ".pdf", "" }, dt.Rows[1].ItemArray);
        }
    }
}
