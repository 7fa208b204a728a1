/*
 * Tests three pages against a database that each test class resets in its constructor and seeds
 * with SQL. The login page fills the session, the circular box lists employees' circulars and
 * marks them read, and the projects page saves student projects and builds HTML lists of projects,
 * students and guides. Each test opens a fresh request through TestDb.NewRequest, and sets or
 * reads session keys on what that call returns. The page objects are created after that call.
 */
using Xunit;

namespace Academics.Tests
{
    public class LoginTests
    {
        public LoginTests()
        {
            TestDb.Reset();
            // The password column holds the lowercase hex of the SHA-256 digest of 'secret',
            // computed by the database, so a successful login with 'secret' shows that the typed
            // password is hashed the same way before it is compared.
            TestDb.Run("insert into tblusers (usercode, password, userid, levelid, departmentid) values ('E101', encode(sha256('secret'), 'hex'), 2, 2, 1)");
        }

        [Fact]
        public void RightCodeAndPasswordStartTheSession()
        {
            var session = TestDb.NewRequest();
            // The code is typed in lowercase yet accepted. The session then carries the stored
            // 'E101' together with the user's id, level and department, each read back as the
            // integer inserted above.
            Assert.Equal("", new _Default().Login("e101", "secret"));
            Assert.Equal(2, session["UserId"]);
            Assert.Equal("E101", session["UserCode"]);
            Assert.Equal(2, session["LevelId"]);
            Assert.Equal(1, session["DepartmentId"]);
        }

        [Fact]
        public void EmptyOrWrongPasswordIsRefused()
        {
            var session = TestDb.NewRequest();
            // A code of a single space counts as empty. 'Secret' differs from 'secret' only in
            // case and is still refused, so the password check is case-sensitive.
            Assert.Equal("Enter the user code and the password", new _Default().Login(" ", "secret"));
            Assert.Equal("Invalid user code or password", new _Default().Login("E101", "Secret"));
            // Neither refusal leaves a user id in the session.
            Assert.Null(session["UserId"]);
        }
    }

    public class CircularBoxTests
    {
        public CircularBoxTests()
        {
            TestDb.Reset();
            // The three circulars get serial numbers 1 to 3 in insert order: one from today and
            // one forty days old for employee 2, and one from yesterday for employee 3 only.
            TestDb.Run(@"insert into tblcirculars (cdate, cfrom, circular_subject, body) values
                    (current_date, 'Principal', 'Exam timetable', 'The mid exams start on Monday; submit the question papers by Friday please.'),
                    (current_date - 40, 'Office', 'Old notice', 'Posted long ago'), (current_date - 1, 'Office', 'Other staff', 'Not for E101');
                insert into tblcircularemployees (serialno, employeeid) values (1, 2), (2, 2), (3, 3)");
        }

        [Fact]
        public void RecentCircularsAreListedAndMarkedReadWhenOpened()
        {
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_circularbox();
            string list = page.ShowEmployeeCirculars();
            // Today's unread circular for employee 2 carries the row name 'new'. The forty-day-old
            // circular and employee 3's circular are left out.
            Assert.Contains("<tr name='new'>", list);
            Assert.Contains("Exam timetable", list);
            // The body is cut to its first 50 characters, which end at 'question', and six dots
            // follow.
            Assert.Contains(">The mid exams start on Monday; submit the question......<", list);
            Assert.DoesNotContain("Old notice", list);
            Assert.DoesNotContain("Other staff", list);

            // Marking serial 1 read returns an empty string and clears the row name on the next
            // listing.
            Assert.Equal("", page.UpdateReadStatus(1));
            Assert.Contains("<tr name=''>", page.ShowEmployeeCirculars());

            // stored text is shown as text, to an employee with a large id too
            TestDb.Run(@"insert into tblemployees (employeeid, employeecode, employeename, departmentid) values (40000, 'E400', 'Hari', 1);
                insert into tblcirculars (cdate, cfrom, circular_subject, body) values (current_date, 'O''Neil & Sons', 'Fees <b>due</b>',
                    'Pay the fees at the office by Friday this week, <b>with the new rates</b>, it''s fine.');
                insert into tblcircularemployees (serialno, employeeid) values (4, 40000)");
            // The page is created again after the new request, so it reads user id 40000.
            TestDb.NewRequest()["UserId"] = 40000;
            page = new Academics_circularbox();
            list = page.ShowEmployeeCirculars();
            // Sender and subject are HTML-encoded, with the apostrophe written as &#39;.
            Assert.Contains("<td align='left'>O&#39;Neil &amp; Sons</td><td align='left'>Fees &lt;b&gt;due&lt;/b&gt;</td>", list);
            // In the title attribute '<' and the apostrophe are encoded but '>' is left as is. The
            // cell again shows 50 characters, which here end in '<b' (written as '&lt;b'),
            // followed by the dots.
            Assert.Contains("title='Pay the fees at the office by Friday this week, &lt;b>with the new rates&lt;/b>, it&#39;s fine.'>"
                + "Pay the fees at the office by Friday this week, &lt;b......</td>", list);
            Assert.Equal("", page.UpdateReadStatus(4));
        }

        [Fact]
        public void WithoutALoggedInEmployeeNothingIsShownOrMarked()
        {
            TestDb.NewRequest();
            var page = new Academics_circularbox();
            // With no user id in the session the list is empty and marking returns "SE".
            Assert.Equal("", page.ShowEmployeeCirculars());
            Assert.Equal("SE", page.UpdateReadStatus(1));
        }
    }

    public class ProjectsTests
    {
        public ProjectsTests()
        {
            TestDb.Reset();
            TestDb.NewRequest();
        }

        [Fact]
        public void ProjectIsCreatedListedAndEdited()
        {
            var page = new Academics_Projects();
            // A new project (id "0") with students 1 and 2, each id ended by '~', saves with an
            // empty result. Its title is listed with each word capitalised.
            Assert.Equal("", page.saveProject("0", "1", "1", "1", "1", "2", "library management", "1~2~", "M"));
            string list = page.getProjects("1", "1", "1", "1", true);
            Assert.Contains("<tr name='1'>", list);
            Assert.Contains("Library Management", list);
            // The details array is four long, as asked. It holds "2", the sixth argument of
            // saveProject, then students "1" and "2", and null in the slot left over.
            Assert.Equal(new[] { "2", "1", "2", null }, page.getProjectDetails(1, 4));

            // Saving with id "1" edits project 1. It replaces the students with student 3 and the
            // last argument with 'P', which the listing then shows.
            Assert.Equal("", page.saveProject("1", "1", "1", "1", "1", "2", "library system", "3~", "P"));
            Assert.Contains("'P')", page.getProjects("1", "1", "1", "1", true));
            // Asked for two entries, the details now hold "2" and the single student "3".
            Assert.Equal(new[] { "2", "3" }, page.getProjectDetails(1, 2));
            // students 1 and 2 are free again, student 3 is in project 1
            string students = page.getStudents("1", "1", "1", "1", true, true, "0");
            // In the student list the name attribute is the project a student is in, or 0 for
            // none. The button reads Save when the last argument is "0".
            Assert.Contains("value='1' name='0'", students);
            Assert.Contains("value='3' name='1'", students);
            Assert.Contains("value='Save'", students);
            // editing project 1
            Assert.Contains("value='Update'", page.getStudents("1", "1", "1", "1", true, true, "1"));
        }

        [Fact]
        public void GuidesAreTheFacultyOfTheBranchDepartment()
        {
            // Only faculty of the branch's department are offered, so Ravi Kumar (2) is listed and
            // Sita Devi is not.
            string faculty = new Academics_Projects().getFaculty("1");
            Assert.Contains("<option value='2'>Ravi Kumar</option>", faculty);
            Assert.DoesNotContain("Sita Devi", faculty);
        }

        [Fact]
        public void ProjectWithoutStudentsOrWithATakenStudentIsNotSaved()
        {
            var page = new Academics_Projects();
            // A project with no student ids is refused with 'No projects..'. A second project
            // naming student 1, who is already in 'first', returns a message and is not stored,
            // which the capitalised title 'Second' confirms.
            Assert.Equal("No projects..", page.saveProject("0", "1", "1", "1", "1", "2", "empty", "", "M"));
            Assert.Equal("", page.saveProject("0", "1", "1", "1", "1", "2", "first", "1~", "M"));
            Assert.NotEqual("", page.saveProject("0", "1", "1", "1", "1", "2", "second", "1~", "M"));
            Assert.DoesNotContain("Second", page.getProjects("1", "1", "1", "1", true));
        }
    }
}
