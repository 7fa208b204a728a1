/*
 * Tests the internal-marks pages, the assignments page and the assignments report against a
 * database that each class resets and seeds with subjects, faculty assignments, and exams or
 * internal types. Grids and lists come back as HTML strings, so the tests search them for cells,
 * input values, hidden columns and encoded text. One test counts the visible inputs in a single
 * student's row with a regular expression. The session user set through TestDb.NewRequest decides
 * which subjects a page shows and whether it saves. Without a user the pages answer "SE" or a
 * session message.
 */
using System.Linq;
using Xunit;

namespace Academics.Tests
{
    public class InternalMarksTests
    {
        public InternalMarksTests()
        {
            TestDb.Reset();
            // Subjects 1 to 3 are Data Structures, its lab and Physics. Faculty 2 teaches the
            // first two to section 1 and faculty 3 teaches Physics, and exam 1 'Mid I' has a
            // theory maximum of 30 and a lab maximum of 25.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype)
                    values (1, 1, 1, 'CS101', 'Data Structures', 'DS', 'T'), (1, 1, 1, 'CS1L', 'DS Lab', 'LAB', 'L'), (1, 1, 1, 'CS102', 'Physics', 'PH', 'T');
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (1, 2, 1), (2, 2, 1), (3, 3, 1);
                insert into tblinternalexams (courseid, semesterid, examname, theorymarks, labmarks) values (1, 1, 'Mid I', 30, 25)");
        }

        [Fact]
        public void ClassMarksAreSavedAndShown()
        {
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_internalmarks();
            Assert.Equal("<select id='ddlExam'><option value='0'>Select</option><option value=1>Mid I</option></select>", page.getExamNames(1, 1));
            // Marks travel as one block per student, each ended by '|'. A block holds one value
            // per subject in the order of the short forms, each ended by ','. Here 26CS001 gets 25
            // for DS and 20 for the lab.
            Assert.Equal("", page.SaveMarks("tblinternalmarks", 1, "DS|LAB|PH|", "26CS001|26CS002|", "25,20,-1,|250,-1,-1,|"));
            string grid = page.ShowInternalMarks(1, 1, 1, 1, 1, true);
            // The theory maximum shown is exam 1's 30.
            Assert.Contains("<span id='spnTheory'>30</span>", grid);
            Assert.Contains("value='25'", grid);
            Assert.Contains("value='20'", grid);
            Assert.Contains("value='A'", grid);
            // Physics is not his: its column is hidden
            Assert.Contains("style='width:75%;display:none'", grid);

            // Saving -1 in the DS place for 26CS001 leaves no box showing 25.
            Assert.Equal("", page.SaveMarks("tblinternalmarks", 1, "DS|LAB|PH|", "26CS001|", "-1,20,-1,|"));
            Assert.DoesNotContain("value='25'", page.ShowInternalMarks(1, 1, 1, 1, 1, true));

            // stored names are shown as text
            TestDb.Run(@"update tblstudents set studentname = 'O''Neil & <b>Sons</b>' where studentid = 1;
                update tblinternalexams set examname = 'Mid <b>I</b>'");
            // Student names and exam names are HTML-encoded, with the apostrophe written as &#39;.
            Assert.Contains("<td align='left'>26CS001</td><td align='left'>O&#39;Neil &amp; &lt;b&gt;Sons&lt;/b&gt;</td>", page.ShowInternalMarks(1, 1, 1, 1, 1, true));
            Assert.Contains("<option value=1>Mid &lt;b&gt;I&lt;/b&gt;</option>", page.getExamNames(1, 1));
        }

        [Fact]
        public void MarksAreClosedOnceTheBestOfAverageIsComputed()
        {
            // A row for this class in tblbestofaverage makes the grid report that the best of
            // average is calculated.
            TestDb.Run("insert into tblbestofaverage values (1, 1, 1, 1)");
            TestDb.NewRequest()["UserId"] = 2;
            Assert.Contains("Best of average calculated", new Academics_internalmarks().ShowInternalMarks(1, 1, 1, 1, 1, true));
        }

        [Fact]
        public void AnElectivesColumnIsOnlyForTheStudentsWhoChoseIt()
        {
            // Subjects 4 and 5 form elective 1. Faculty 2 teaches AI, student 1 chose AI and
            // student 2 chose ML.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype, electiveid)
                    values (1, 1, 1, 'CS103', 'Artificial Intelligence', 'AI', 'Z', 1), (1, 1, 1, 'CS104', 'Machine Learning', 'ML', 'Z', 1);
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (4, 2, 1);
                insert into tblstudentelectives values (1, 4), (2, 5)");
            TestDb.NewRequest()["UserId"] = 2;
            string grid = new Academics_internalmarks().ShowInternalMarks(1, 1, 1, 1, 1, true);
            // Counts the text inputs that are not hidden with display:none in one student's row,
            // from the roll cell to the next </tr>.
            System.Func<string, int> shown = roll =>
            {
                int i = grid.IndexOf("<td align='left'>" + roll + "</td>");
                string row = grid.Substring(i, grid.IndexOf("</tr>", i) - i);
                return System.Text.RegularExpressions.Regex.Matches(row, "<input type='text'[^>]*>").Cast<System.Text.RegularExpressions.Match>()
                    .Count(m => !m.Value.Contains("display:none"));
            };
            // DS, AI (his elective, her choice) and the lab; the student who chose ML gets no AI box
            Assert.Equal(3, shown("26CS001"));
            Assert.Equal(2, shown("26CS002"));
        }

        [Fact]
        public void SubjectMarksAreSavedAndShown()
        {
            var session = TestDb.NewRequest();
            var page = new Academics_subjectimmarks();
            // The exam list works without a login. The grid and the save answer "SE" until level
            // and user are set.
            Assert.Contains("<option value='1'>Mid I</option>", page.FillExams(1, 1));
            Assert.Equal("SE", page.ShowInternalMarks(1, 1, 1, 1, 1, true, true, true));
            Assert.Equal("SE", page.SaveMarks("tblinternalmarks", 1, new[] { 1 }, new[] { "26CS001" }, new[] { "20" }));
            session["LevelId"] = 2;
            session["UserId"] = 2;
            // 'a' and an empty mark are accepted along with 20, and 'a' comes back as 'A'. The
            // hidden studchkbox holds 3.
            Assert.Equal("Marks saved", page.SaveMarks("tblinternalmarks", 1, new[] { 1 }, new[] { "26CS001", "26CS002", "26CS003" }, new[] { "20", "a", "" }));
            string grid = page.ShowInternalMarks(1, 1, 1, 1, 1, true, true, true);
            // The header takes its maximum, 30, from exam 1's theory marks.
            Assert.Contains("<td colspan='4' name='1'><b>Data Structures</b>, Max.Marks : <span id='spnMaxMarks'>30</span>", grid);
            Assert.Contains("<td name='26CS001'>1</td><td>26CS001</td><td>Anil</td><td><input type='text' style='width:60px' value='20'/>", grid);
            Assert.Contains("value='A'", grid);
            Assert.Contains("<input type='hidden' id='studchkbox' value='3'/>", grid);
            // A mark of 'x' is refused.
            Assert.NotEqual("Marks saved", page.SaveMarks("tblinternalmarks", 1, new[] { 1 }, new[] { "26CS001" }, new[] { "x" }));
        }

        [Fact]
        public void SubjectMarksNeedASubjectOfTheUser()
        {
            var session = TestDb.NewRequest();
            session["LevelId"] = 2;
            session["UserId"] = 3;
            // User 3 gets Physics, which is subject 3. User 1 teaches nothing here and gets a
            // message instead.
            Assert.Contains("<td colspan='4' name='3'><b>Physics</b>", new Academics_subjectimmarks().ShowInternalMarks(1, 1, 1, 1, 1, true, true, true));
            session["UserId"] = 1;
            Assert.Contains("No subject of yours", new Academics_subjectimmarks().ShowInternalMarks(1, 1, 1, 1, 1, true, true, true));
        }
    }

    public class AssignmentsTests
    {
        public AssignmentsTests()
        {
            TestDb.Reset();
            // There is one subject, taught by faculty 2 to section 1, and one internal type.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype)
                    values (1, 1, 1, 'CS101', 'Data Structures', 'DS', 'T');
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (1, 2, 1);
                insert into tblinternaltypes (internaltype) values ('Sessional I')");
        }

        [Fact]
        public void AssignmentIsPostedEditedMarkedAndDeleted()
        {
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_Assignments();
            Assert.Contains("<option value='1' sectionid='1'>Data Structures - B.Tech CSE I A</option>", page.FillFacultySubjects());
            // A first argument of 0 posts a new assignment for students 1 and 2. Dates go in and
            // come out as dd/MM/yyyy.
            Assert.Equal("", page.SaveSubjectAssignment(0, 1, 1, 1, "Linked lists", "20/12/2026", "", new[] { 1, 2 }));
            string list = page.FillAssignments(1, 1, 1, true, true, true);
            Assert.Contains("<td align='left'>Linked lists</td>", list);
            Assert.Contains("<td align='center'>20/12/2026</td>", list);
            // With no submissions yet, there is no viewimage link.
            Assert.DoesNotContain("viewimage", list);

            // Editing assignment 1 replaces its students with 2 and 3, so student 1's row goes and
            // the first detail row is student 2.
            Assert.Equal("", page.SaveSubjectAssignment(1, 1, 1, 1, "Stacks", "21/12/2026", "update", new[] { 2, 3 }));
            var details = page.ShowAssignmentDetails(1);
            Assert.Equal(2, details.Rows.Count);
            Assert.Equal("Stacks", details.Rows[0]["assignment"]);
            Assert.Equal(2, details.Rows[0]["studentid"]);

            // Once student 2 has a submission date, the list links to it. ShowAssignedStudents
            // lists student 2 but not student 3, who has no submission.
            TestDb.Run("update tblassignmentstudents set submissiondate = '2026-12-22', notes = 'late' where studentid = 2");
            Assert.Contains("viewimage", page.FillAssignments(1, 1, 1, true, true, true));
            Assert.Contains("<tr name='2'>", page.ShowAssignedStudents(1, 5));
            Assert.DoesNotContain("<tr name='3'>", page.ShowAssignedStudents(1, 5));
            // Marks may be decimal, such as 7.5. 'x' is refused with a message.
            Assert.Equal("", page.SaveAssignmentMarks(1, new[] { 2 }, new[] { "7.5" }, new[] { "good" }));
            Assert.Contains("value='7.5'", page.ShowAssignedStudents(1, 5));
            Assert.NotEqual("", page.SaveAssignmentMarks(1, new[] { 2 }, new[] { "x" }, new[] { "" }));

            // stored text is shown as text
            TestDb.Run(@"update tblassignments set assignment = 'Lists & <b>trees</b>', attachments = 'Q''s & A.pdf';
                update tblassignmentstudents set notes = 'done <b>early</b>', attachments = 'my answer''s.pdf', remarks = 'see ''me'' & <b>him</b>' where studentid = 2");
            list = page.FillAssignments(1, 1, 1, true, true, true);
            Assert.Contains("<td align='left'>Lists &amp; &lt;b&gt;trees&lt;/b&gt;</td>", list);
            // In href attributes & and ' are encoded. In the remarks value '<' and ' are encoded
            // but '>' is left as is.
            Assert.Contains("<a href='../assignments/Q&#39;s &amp; A.pdf'", list);
            string students = page.ShowAssignedStudents(1, 5);
            Assert.Contains("<td align='center'>done &lt;b&gt;early&lt;/b&gt;</td>", students);
            Assert.Contains("href='..//responses/my answer&#39;s.pdf'", students);
            Assert.Contains("value='see &#39;me&#39; &amp; &lt;b>him&lt;/b>' name='remarks'", students);

            Assert.Equal("", page.DeleteAssignment(1));
            Assert.DoesNotContain("tblassignments", page.FillAssignments(1, 1, 1, true, true, true));
        }

        [Fact]
        public void WithoutALoginNothingIsPosted()
        {
            TestDb.NewRequest();
            var page = new Academics_Assignments();
            // Without a user id all three writes return "SE".
            Assert.Equal("SE", page.SaveSubjectAssignment(0, 1, 1, 1, "Linked lists", "20/12/2026", "", new[] { 1 }));
            Assert.Equal("SE", page.SaveAssignmentMarks(1, new[] { 1 }, new[] { "5" }, new[] { "" }));
            Assert.Equal("SE", page.DeleteAssignment(1));
        }

        [Fact]
        public void ReportShowsTheFacultysAssignmentsOrAsksOthersForTheSubject()
        {
            // Student 1 submitted on 23/12/2026 against a due date of 20/12/2026 and got mark 8.
            // Student 2 has no submission.
            TestDb.Run(@"insert into tblassignments (subjectid, internalid, sectionid, employeeid, assignment, duedate) values (1, 1, 1, 2, 'Linked lists', '2026-12-20');
                insert into tblassignmentstudents (anumber, studentid, submissiondate, notes, marks, remarks) values (1, 1, '2026-12-23', 'done', 8, 'late'), (1, 2, null, '', null, '')");
            var session = TestDb.NewRequest();
            var page = new Academics_AssignmentsReport();
            Assert.Contains("Session expired", page.showStudents(1, 1, 1, 1));
            session["UserId"] = 2;
            // For faculty 2, with -1 as the second argument, the output contains a call to
            // showAssignments(3).
            Assert.Contains("showAssignments(3)", page.showStudents(1, -1, 1, 1));
            string own = page.showAssignments(1);
            Assert.Contains("<td class = 'cellBorder'>done</td>", own);
            // The red 3 is the gap between the due date of 20/12/2026 and the submission on
            // 23/12/2026.
            Assert.Contains("<td class = 'cellBorder' style = 'color:red'>3</td>", own);
            // With 2 the report contains Not Submitted; only student 2's row has no submission
            // date.
            Assert.Contains("Not Submitted", page.showAssignments(2));

            // User 1 does not teach the subject and is offered a subject list.
            // showSubjectAssignments then shows student 1's mark of 8.
            session["UserId"] = 1;
            Assert.Contains("<option value=\"1\">Data Structures</option>", page.showAssignments(1));
            Assert.Contains("<td class = 'cellBorder'>8</td>", page.showSubjectAssignments(1, 1));
            // With 3 there are no assignments to report.
            Assert.Contains("No Assignments", page.showAssignments(3));

            // stored assignment text is shown as text
            TestDb.Run("update tblassignments set assignment = 'Lists & <b>trees</b>'");
            // Both the subject view and the faculty's own view encode the stored assignment text.
            Assert.Contains("<td class = 'cellBorder'>Lists &amp; &lt;b&gt;trees&lt;/b&gt;</td>", page.showSubjectAssignments(1, 1));
            session["UserId"] = 2;
            Assert.Contains("<td class = 'cellBorder'>Lists &amp; &lt;b&gt;trees&lt;/b&gt;</td>", page.showAssignments(1));
        }
    }
}
