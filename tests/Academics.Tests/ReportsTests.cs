/*
 * Exercises the report and record pages of the academics site against a freshly reset test
 * database. Each class seeds its own rows with TestDb.Run on top of the base data that
 * TestDb.Reset inserts, then opens an empty request with TestDb.NewRequest; some tests also put a
 * user id into that session. Results are checked as HTML or JSON fragments, so the exact markup,
 * number formats and row order are all part of what is tested. Reset must come before Run, because
 * it truncates every public table and restarts the identity counters that the seeded ids rely on.
 */
using Xunit;

namespace Academics.Tests
{
    public class FeedbackReportTests
    {
        public FeedbackReportTests()
        {
            // xUnit builds a new instance for each test, so every test starts from the same
            // truncated and reseeded database.
            TestDb.Reset();
            // Only subject 1 has feedback in exam 1. Question 1 is rated 4 and 3 by students 1 and
            // 2, and question 2 is rated 5 by student 1. The single rating for subject 2 belongs
            // to exam 2, and only subject 1 gets a faculty row.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform) values (1, 1, 1, 'DS', 'Data Structures', 'DS'), (1, 1, 1, 'OS', 'Operating Systems', 'OS');
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (1, 2, 1);
                insert into tblfeedbackquestions (question) values ('Explains clearly'), ('Is punctual');
                insert into tblfeedback (studentid, subjectid, examid, questionid, rating) values (1, 1, 1, 1, 4), (2, 1, 1, 1, 3), (1, 1, 1, 2, 5), (1, 2, 2, 1, 1)");
            TestDb.NewRequest();
        }

        [Fact]
        public void DetailedReportGivesEachQuestionsAverage()
        {
            // Report type D has one column per subject. Question 1 of subject 1 averages (4 + 3) /
            // 2 = 3.50, while subject 2, which has no exam-1 feedback, shows a dash.
            string report = new Academics_rptfeedback().ShowSubjectReport(1, 1, 1, 1, 1, "B.Tech", "CSE", "I", "D");
            Assert.Contains("Data Structures<br/>Ravi Kumar", report);
            Assert.Contains("Explains clearly</td><td class='cellBorder'>3.50</td><td class='cellBorder'>-</td>", report);
            // Two of the three seeded students in the class rated something, so the count line
            // reads 2 of 3.
            Assert.Contains("Feedback given by 2 of 3 students", report);
        }

        [Fact]
        public void AverageReportGivesEachSubjectsRatingAndPercentage()
        {
            // Type A averages the per-question averages rather than the raw ratings: (3.50 + 5) /
            // 2 = 4.25 instead of (4 + 3 + 5) / 3 = 4.00. Then 4.25 out of 5 gives the 85.00
            // percentage.
            string report = new Academics_rptfeedback().ShowSubjectReport(1, 1, 1, 1, 1, "B.Tech", "CSE", "I", "A");
            Assert.Contains("Data Structures</td><td class='cellBorder' align='left'>Ravi Kumar</td><td class='cellBorder'>4.25</td><td class='cellBorder'>85.00</td>", report);
            // A subject with no faculty assigned still gets a row, with an empty faculty cell and
            // a dash for its rating.
            Assert.Contains("Operating Systems</td><td class='cellBorder' align='left'></td><td class='cellBorder'>-</td>", report);
        }

        [Fact]
        public void StatusListsSplitStudentsByFeedbackGiven()
        {
            var page = new Academics_rptfeedback();
            string both = page.ShowSubjectReport(1, 1, 1, 1, 1, "B.Tech", "CSE", "I", "B");
            Assert.Contains("Section-A", both);
            // With type B the not-attempted list comes before the attempted one. The third
            // student, who gave no feedback, falls under the first heading and student 1 under the
            // second.
            Assert.True(both.IndexOf("NOT ATTEMPTED") < both.IndexOf("Chitra") && both.IndexOf("Chitra") < both.IndexOf("FEEDBACK ATTEMPTED") && both.IndexOf("FEEDBACK ATTEMPTED") < both.IndexOf("Anil"));
            // Type N keeps only the students who gave no feedback.
            string notPosted = page.ShowSubjectReport(1, 1, 1, 1, 1, "B.Tech", "CSE", "I", "N");
            Assert.Contains("Chitra", notPosted);
            Assert.DoesNotContain("Anil", notPosted);
            // Changing the fourth argument to 2 leaves no student to list, and the report prints a
            // message in place of a table.
            Assert.Contains("No students", page.ShowSubjectReport(1, 1, 1, 2, 1, "B.Tech", "CSE", "I", "P"));
        }
    }

    public class DisciplinaryActionTests
    {
        public DisciplinaryActionTests()
        {
            TestDb.Reset();
            // Two complaints are against students 1 and 2, and two against employees 2 and 3, who
            // belong to different departments. One student complaint has an empty action taken.
            TestDb.Run(@"insert into tbldisciplinaryactions (persontype, personid, cdate, complaintfrom, complaint, actiontaken) values
                ('S', 1, '2026-11-10', 'Librarian', 'Damaged a book', 'Fine'), ('S', 2, '2026-11-20', 'HOD', 'Skipped the lab exam', ''),
                ('E', 2, '2026-10-05', 'Principal', 'Late to duty', 'Memo'), ('E', 3, '2026-10-06', 'Principal', 'Left the hall', 'Warned')");
            TestDb.NewRequest();
        }

        [Fact]
        public void StudentsComplaintsAreReportedWithinTheDates()
        {
            var page = new Academics_rptdesciplinaryaction();
            // A 0 in the fourth argument ignores the empty date strings, so both student
            // complaints of the class appear. The stored ISO date comes back as day/month/year.
            string all = page.ShowDesciplinaryActionsReport("S", 1, 1, 0, 0, "", "");
            Assert.Contains("26CS001</td><td class='cellBorder' align='left'>Anil</td><td class='cellBorder' align='left'>I, CSE- A</td><td class='cellBorder' align='center'>10/11/2026", all);
            Assert.Contains("Skipped the lab exam", all);
            // With the fourth argument set to 1 the dd/MM/yyyy range applies, and it covers only
            // the second student's complaint.
            string range = page.ShowDesciplinaryActionsReport("S", 1, 1, 1, 0, "15/11/2026", "30/11/2026");
            Assert.DoesNotContain("Anil", range);
            Assert.Contains("Bala", range);
            // Changing the third argument to 2 matches no student, which gives the no-data
            // message.
            Assert.Contains("No data found", page.ShowDesciplinaryActionsReport("S", 1, 2, 0, 0, "", ""));
        }

        [Fact]
        public void StaffComplaintsAreReportedByDepartment()
        {
            // For staff the class arguments are 0 and the fifth argument picks the department.
            // Only the employee of department 2 is listed, with the department name after the
            // employee name.
            string report = new Academics_rptdesciplinaryaction().ShowDesciplinaryActionsReport("E", 0, 0, 0, 2, "", "");
            Assert.Contains("STAFF DESCIPLINARY", report);
            Assert.Contains("E201</td><td class='cellBorder' align='left'>Sita Devi</td><td class='cellBorder' align='left'>Electronics", report);
            Assert.DoesNotContain("Ravi Kumar", report);
        }
    }

    public class PreviousStudentsTests
    {
        public PreviousStudentsTests()
        {
            TestDb.Reset();
            // Two branch-1 students of opposite gender and one female branch-2 student, all in
            // semester 1 of the same archived year.
            TestDb.Run(@"insert into tblpreviousstudents (academicyear, studentid, rollno, studentname, courseid, branchid, semesterid, gender) values
                (2025, 11, '25CS001', 'Ganesh', 1, 1, 1, 'M'), (2025, 12, '25CS002', 'Hema', 1, 1, 1, 'F'), (2025, 13, '25EC001', 'Jaya', 1, 2, 1, 'F')");
            TestDb.NewRequest();
        }

        [Fact]
        public void StrengthOfAYearIsCountedByClassAndGender()
        {
            var page = new Academics_rptpreviousstudents();
            // The strength comes back as JSON, one object per branch and semester with male,
            // female and total counts. The lone female ECE student gives 0, 1 and 1.
            string strength = page.ShowCollegeStrength(2025);
            Assert.Contains("\"branch\":\"CSE\",\"semesterid\":1,\"semestername\":\"I\",\"male\":1,\"female\":1,\"total\":2", strength);
            Assert.Contains("\"branch\":\"ECE\",\"semesterid\":1,\"semestername\":\"I\",\"male\":0,\"female\":1,\"total\":1", strength);
            // A year with no archived students returns the string -1000 instead of JSON.
            Assert.Equal("-1000", page.ShowCollegeStrength(2020));
        }

        [Fact]
        public void StudentsAreListedBySemesterGenderAndBranch()
        {
            var page = new Academics_rptpreviousstudents();
            // With 0 in both numeric filters the list spans both branches, and gender F keeps only
            // the two female students.
            Assert.Equal("[{\"rollno\":\"25CS002\",\"studentname\":\"Hema\",\"gender\":\"F\"},{\"rollno\":\"25EC001\",\"studentname\":\"Jaya\",\"gender\":\"F\"}]",
                page.ShowStudentsList(2025, 0, "F", 0));
            // Gender T keeps both genders, and semester 1 with branch 1 narrows the list to the
            // two CSE students.
            Assert.Equal("[{\"rollno\":\"25CS001\",\"studentname\":\"Ganesh\",\"gender\":\"M\"},{\"rollno\":\"25CS002\",\"studentname\":\"Hema\",\"gender\":\"F\"}]",
                page.ShowStudentsList(2025, 1, "T", 1));
        }
    }

    public class TCIssuesTests
    {
        public TCIssuesTests()
        {
            TestDb.Reset();
            // The class section ties batch 2026 to course 1, branch 1 and semester 1, and a
            // transfer certificate is recorded only for student 2.
            TestDb.Run(@"insert into tblclasssections (courseid, branchid, semesterid, batch) values (1, 1, 1, 2026);
                insert into tbltcissues (studentid, issuedate) values (2, '2026-12-01')");
            TestDb.NewRequest();
        }

        [Fact]
        public void BatchIsReportedPerBranchByIssueStatus()
        {
            var page = new Academics_rpttcissues();
            // The two arrays pair branch ids with the headings printed for them. Status A lists
            // every student: a dash for a student without a certificate, and the issue date as
            // day/month/year for one with it.
            string all = page.ShowTCIssuesReport(1, 0, 2026, "A", new[] { 1, 2 }, new[] { "CSE", "ECE" });
            Assert.Contains("<td>26CS001</td><td>Anil</td><td>-</td>", all);
            Assert.Contains("<td>26CS002</td><td>Bala</td><td>01/12/2026</td>", all);
            // ECE has no students, so its heading row is followed by the no-data row rather than
            // being dropped.
            Assert.Contains("<td colspan='4'>ECE</td></tr><tr class='reportData1'><td colspan='4'>No data found !", all);
            string issued = page.ShowTCIssuesReport(1, 1, 2026, "I", new[] { 1 }, new[] { "CSE" });
            Assert.Contains("Bala", issued);
            Assert.DoesNotContain("Anil", issued);
            string notIssued = page.ShowTCIssuesReport(1, 1, 2026, "N", new[] { 1 }, new[] { "CSE" });
            Assert.Contains("Anil", notIssued);
            Assert.DoesNotContain("Bala", notIssued);
            // No class section has batch 2025, so nothing is found.
            Assert.Contains("No data found", page.ShowTCIssuesReport(1, 1, 2025, "A", new[] { 1 }, new[] { "CSE" }));
            // The name now holds markup, an ampersand and an apostrophe; the apostrophe is doubled
            // here for SQL.
            TestDb.Run("update tblstudents set studentname = 'Dev <b>Rao</b> & O''Neil' where studentid = 1");
            string named = page.ShowTCIssuesReport(1, 1, 2026, "N", new[] { 1 }, new[] { "CSE & IT" });
            // The branch heading taken from the argument and the student name from the database
            // are both HTML-encoded, with the apostrophe written as &#39;.
            Assert.Contains("<td colspan='4'>CSE &amp; IT</td>", named);
            Assert.Contains("<td>Dev &lt;b&gt;Rao&lt;/b&gt; &amp; O&#39;Neil</td>", named);
        }
    }

    public class ResourceVisitTests
    {
        [Fact]
        public void VisitIsSavedListedEditedAndDeleted()
        {
            TestDb.Reset();
            // Visits are saved under the employee whose id is in the session's UserId.
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_facultyresourcevisit();
            // Id 0 inserts, and the new visit's id comes back as the result. The visit date is
            // given as day/month/year.
            Assert.Equal("1", page.SaveFacultyResourceVisit(0, "Data Mining", "JNTU", "Kakinada", "05/12/2026", "inv.pdf", "perm.pdf"));
            Assert.Equal("2", page.SaveFacultyResourceVisit(0, "Cloud", "AU", "Vizag", "20/11/2026", "inv.pdf", "perm.pdf"));
            string list = page.FillFacultyResourceVisits(true, true, true);
            // Rows are not in saving order: the visit saved second, which has the earlier date, is
            // listed first.
            Assert.True(list.IndexOf("Cloud") < list.IndexOf("Data Mining"));
            Assert.Contains("<td align='left'>Kakinada</td><td align='left'>05/12/2026</td>", list);
            // With all three flags true the row carries edit and delete links, both keyed by the
            // visit's id.
            Assert.Contains("onShowVisitDialogClick(1,this)", list);
            Assert.Contains("onDeleteVisitClick(1)", list);

            // A non-zero id updates that visit and returns the id again. Empty file names are
            // accepted on update.
            Assert.Equal("1", page.SaveFacultyResourceVisit(1, "Data Mining", "JNTU", "Kakinada East", "06/12/2026", "", ""));
            Assert.Contains("Kakinada East</td><td align='left'>06/12/2026", page.FillFacultyResourceVisits(false, false, false));
            // A successful delete returns an empty string.
            Assert.Equal("", page.DeleteResourceVisit(2));
            Assert.DoesNotContain("Cloud", page.FillFacultyResourceVisits(true, true, true));
            // The deleted id is not reused, so the next insert gets 3. Its text fields hold markup
            // and an apostrophe so the list's encoding can be checked.
            Assert.Equal("3", page.SaveFacultyResourceVisit(0, "Data & <b>AI</b>", "O'Neil & Sons", "Vizag", "07/12/2026", "inv.pdf", "perm.pdf"));
            Assert.Contains("<td align='left'>Data &amp; &lt;b&gt;AI&lt;/b&gt;</td><td align='left'>O&#39;Neil &amp; Sons</td>", page.FillFacultyResourceVisits(false, false, false));

            // another employee's delete leaves the visit
            TestDb.NewRequest()["UserId"] = 3;
            // A page under another employee's session gets a non-empty result for this visit, and
            // the next check shows the visit still stored.
            Assert.NotEqual("", new Academics_facultyresourcevisit().DeleteResourceVisit(1));
            Assert.Contains("Kakinada East", page.FillFacultyResourceVisits(false, false, false));
        }

        [Fact]
        public void WithoutALoggedInUserNothingIsListedSavedOrDeleted()
        {
            TestDb.Reset();
            TestDb.NewRequest();
            var page = new Academics_facultyresourcevisit();
            // With no UserId in the session all three calls answer SE instead of a list, an id or
            // an empty string.
            Assert.Equal("SE", page.FillFacultyResourceVisits(true, true, true));
            Assert.Equal("SE", page.SaveFacultyResourceVisit(0, "a", "b", "c", "05/12/2026", "", ""));
            Assert.Equal("SE", page.DeleteResourceVisit(1));
        }
    }

    public class MBASpecializationTests
    {
        [Fact]
        public void SpecializationsAreAddedOrderedEditedAndDeleted()
        {
            TestDb.Reset();
            // Elective areas 1 and 2 exist, but specializations are saved under area 1 only.
            TestDb.Run("insert into tblmbaelectiveareas (electivearea) values ('Finance'), ('Marketing')");
            TestDb.NewRequest();
            var page = new Academics_mbaspecializations();
            // The arguments are the id (0 for new), the name, the elective area and the display
            // order. Success returns an empty string.
            Assert.Equal("", page.SaveSpecialization(0, "Banking", 1, 2));
            Assert.Equal("", page.SaveSpecialization(0, "Corporate Finance", 1, 1));
            // The list is sorted by the order argument. The specialization saved second, with
            // order 1, comes first with serial 1, and its delete link carries its id, 2.
            string list = page.ShowSpecializations(1);
            Assert.Contains("<tr><td>1</td><td align='left'>Corporate Finance</td><td><span class='spanLink' onclick='_onEditClick(1,this)' title='2'>Edit</span></td><td><span class='spanLink' onclick='_onDeleteClick(2)'>Delete</span>", list);
            Assert.True(list.IndexOf("Corporate Finance") < list.IndexOf("Banking"));
            // An area without specializations gives an empty string, not a message.
            Assert.Equal("", page.ShowSpecializations(2));

            // Editing id 1 with order 0 moves it ahead of the order-1 row.
            Assert.Equal("", page.SaveSpecialization(1, "Investment Banking", 1, 0));
            Assert.True(page.ShowSpecializations(1).IndexOf("Investment Banking") < page.ShowSpecializations(1).IndexOf("Corporate Finance"));
            Assert.Equal("", page.DeleteSpecialization(2));
            Assert.DoesNotContain("Corporate Finance", page.ShowSpecializations(1));
        }
    }
}
