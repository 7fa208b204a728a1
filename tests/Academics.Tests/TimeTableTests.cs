/*
 * Tests the timetable pages: assigning faculty to subjects and generating a class timetable,
 * showing and editing that timetable, staff timetables and work orders, and lab batches with their
 * own periods. TimeTableData holds the seed SQL, either subjects and periods alone or a full
 * timetable already in force, plus a helper that counts literal occurrences in the returned HTML.
 * Counts of subject codes are the main check, because generated timetables place theory periods at
 * random and only the weekly totals stay fixed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Academics.Tests
{
    /// <summary>Class 1/1/1 with two theory subjects and a lab, four periods a day and two lab batches.</summary>
    static class TimeTableData
    {
        /// <summary>
        /// Three subjects needing 6, 6 and 3 sessions a week, four periods per day, and one lab
        /// batches row for the class.
        /// </summary>
        public const string Subjects = @"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype, sessionsperweek)
                values (1, 1, 1, 'CS101', 'Programming', 'PRG', 'T', 6), (1, 1, 1, 'CS102', 'Mathematics', 'MAT', 'T', 6), (1, 1, 1, 'CS103', 'Programming Lab', 'PLAB', 'L', 3);
            insert into tblperiods values (1, 1, 1, '09:00', '09:50'), (1, 1, 2, '09:50', '10:40'), (1, 1, 3, '11:00', '11:50'), (1, 1, 4, '11:50', '12:40');
            insert into tbllabbatches values (1, 1, 1, 1, 2);";

        // in force for ten days: periods 1-2 CS101, 3-4 CS102 (Ravi Kumar), Monday 3-4 the lab (Sita Devi)
        public const string TimeTable = Subjects + @"
            insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (1, 2, 1), (2, 2, 1), (3, 3, 1);
            insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef) values (1, 1, 1, 1, current_date - 10);
            insert into tbltimetable (selectionid, dayid, period, subjectid, employeeid)
                select 1, d, p, case when d = 1 and p > 2 then 3 when p < 3 then 1 else 2 end, case when d = 1 and p > 2 then 3 else 2 end
                from generate_series(1, 6) d, generate_series(1, 4) p;";

        /// <summary>
        /// Regex.Escape makes the part match literally, so characters such as parentheses or dots
        /// count as plain text. Matches do not overlap.
        /// </summary>
        public static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }
    }

    public class SubjectsAssigningTests
    {
        /// <summary>
        /// xUnit constructs the class anew for each test, so every test gets a fresh page made
        /// under employee 2's session.
        /// </summary>
        readonly SubjectsAssigning page;

        public SubjectsAssigningTests()
        {
            TestDb.Reset();
            // Only subjects and periods are seeded: no faculty assignment or timetable exists yet.
            TestDb.Run(TimeTableData.Subjects);
            TestDb.NewRequest()["UserId"] = 2;
            page = new SubjectsAssigning();
        }

        [Fact]
        public void FacultyAssignedToTheSubjectsMakeTheTimetable()
        {
            // With nothing assigned yet, the subject list offers the assign-new button.
            Assert.Contains("OnAssignNewClick()", page.FillSubjects(1, 1, 1, 1, true, true));
            string faculty = page.FillEmployees(1, 1, 1, "1", 1);
            Assert.Contains("<option value='2'>Ravi Kumar</option>", faculty);
            Assert.DoesNotContain("Sita Devi", faculty);

            // The pipe-separated lists run in parallel: subject ids 1, 2, 3 with employee ids 2,
            // 2, 3 and 6, 6, 3 sessions a week.
            Assert.Equal("", page.SaveData("1|2|3", "2|2|3", 1, "6|6|3", 1, 1, 1, ""));
            // The generated table has 6 + 6 + 3 = 15 rows, three of them for the lab.
            Assert.Equal("", page.GenerateTimeTable(1, 1, 1, 1, "CS101|CS102|CS103", "2|2|3"));
            int id = 0;
            var rows = new NsCAPDAL.CAPAdminDAL().GetTimeTable(1, 1, 1, 1, ref id).Tables[0].Rows.Cast<System.Data.DataRow>();
            Assert.Equal(15, rows.Count());
            Assert.Equal(3, rows.Count(r => (string)r["SubjectCode"] == "CS103"));
            // Once the subjects are assigned, the subject list shows an Update button instead.
            Assert.Contains("value='Update'", page.FillSubjects(1, 1, 1, 1, true, true));
        }

        [Fact]
        public void GeneratedTimetablesKeepEachSubjectsSessionsPerWeek()
        {
            page.SaveData("1|2|3", "2|2|3", 1, "6|6|3", 1, 1, 1, "");
            var dal = new NsCAPDAL.CAPAdminDAL();
            // the theory periods are shuffled at random: every timetable of several keeps the counts
            for (int run = 0; run < 10; run++)
            {
                // If a run added to the previous table the counts would double, so each generation
                // must replace the last one.
                Assert.Equal("", page.GenerateTimeTable(1, 1, 1, 1, "CS101|CS102|CS103", "2|2|3"));
                int id = 0;
                var codes = dal.GetTimeTable(1, 1, 1, 1, ref id).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["SubjectCode"]).ToList();
                Assert.Equal(new[] { 6, 6, 3 }, new[] { "CS101", "CS102", "CS103" }.Select(code => codes.Count(c => c == code)));
            }
        }

        [Fact]
        public void AssignmentsAreListedChangedDeletedAndPushedIntoTheTimetable()
        {
            page.SaveData("1|2|3", "2|2|3", 1, "6|6|3", 1, 1, 1, "");
            page.GenerateTimeTable(1, 1, 1, 1, "CS101|CS102|CS103", "2|2|3");
            Assert.Contains("onDeleteClick(1,1,2)", page.GetAssignedFaculty(1, 1, 1, 1));

            // the list of a subject's faculty as the page sends it: the old one and a new one
            Assert.Equal("", page.SaveData("1", "2|1", 1, "", 1, 1, 1, ""));
            Assert.Contains("onDeleteClick(2,1,2)", page.GetAssignedFaculty(1, 1, 1, 1));
            // Deleting that assignment removes only the new link.
            Assert.Equal("", page.DeleteAssignedEmployee(1, 2, 1));
            Assert.DoesNotContain("onDeleteClick(2,1,2)", page.GetAssignedFaculty(1, 1, 1, 1));

            // UpdateTimeTable writes employee 1 into the CS101 periods, so the first employee's
            // own timetable has exactly as many rows as CS101 has periods.
            Assert.Equal("", page.UpdateTimeTable(1, 1, 1, 1, "CS101", "1"));
            int id = 0;
            var dal = new NsCAPDAL.CAPAdminDAL();
            Assert.Equal(dal.GetTimeTable(1, 1, 1, 1, ref id).Tables[0].Select("SubjectCode='CS101'").Length, dal.GetTimeTable("admin").Tables[0].Rows.Count);
        }

        [Fact]
        public void AssignmentsAreNotWrittenWithoutALogin()
        {
            // This save runs under employee 2's session and succeeds.
            page.SaveData("1", "2", 1, "6", 1, 1, 1, "");
            TestDb.NewRequest();
            var stranger = new SubjectsAssigning();
            // Pages made under a session without UserId refuse to write and return the expiry
            // message.
            Assert.Equal("Sorry, your session has expired", stranger.SaveData("2", "3", 1, "6", 1, 1, 1, ""));
            Assert.Equal("Sorry, your session has expired", stranger.DeleteAssignedEmployee(1, 2, 1));
            // The earlier page can still read: the first assignment is present and the refused one
            // is not.
            string html = page.GetAssignedFaculty(1, 1, 1, 1);
            Assert.Contains("onDeleteClick(1,1,2)", html);
            Assert.DoesNotContain("onDeleteClick(1,2,3)", html);
        }

        [Fact]
        public void ClassWithoutSubjectsOrPeriodsIsReported()
        {
            // Branch 2 has no subjects.
            Assert.StartsWith("<span class='style24'>No subjects", page.FillSubjects(1, 2, 1, 1, true, true));
            TestDb.Run("delete from tblperiods");
            // With every period deleted, generation returns a message instead of an empty string.
            Assert.Equal("Enter periods for the selected semester and branch", page.GenerateTimeTable(1, 1, 1, 1, "CS101", "2"));
        }
    }

    public class ClassTimeTableTests
    {
        public ClassTimeTableTests()
        {
            TestDb.Reset();
            // A full timetable is in force: 24 periods over six days, with CS101 in 12, CS102 in
            // 10 and the lab in 2.
            TestDb.Run(TimeTableData.TimeTable);
        }

        [Fact]
        public void ClassTimetableIsShownAndItsPeriodsChanged()
        {
            TestDb.NewRequest();
            var page = new TimeTable();
            string html = page.GetTimeTable(1, 1, 1, 1, true, true);
            // The hidden field carries the timetable selection id, which is 1 here.
            Assert.Contains("id='hdnId' value='1'", html);
            Assert.Contains("<option selected>CS101<", html);
            // CS102 fills periods 3 and 4 on the five days other than Monday, giving 10 spans.
            Assert.Equal(10, TimeTableData.Count(html, ">CS102</span>"));

            // the codes of the table's rows as the page sends them: Monday becomes all CS102
            string days = "+CS102~CS102~CS102~CS102~+" + string.Concat(Enumerable.Repeat("CS101~CS101~CS102~CS102~+", 5)) + "+";
            // Days are separated by + and periods by ~. The string turns Monday's two CS101 and
            // two lab periods into four CS102, so the count rises from 10 to 14.
            Assert.Equal("", page.UpdateTimeTable(1, days));
            Assert.Equal(14, TimeTableData.Count(page.GetTimeTable(1, 1, 1, 1, true, true), ">CS102</span>"));

            // a day without its period 2 still shows its periods 3 and 4
            TestDb.Run("delete from tbltimetable where dayid = 2 and period = 2");
            Assert.Equal(14, TimeTableData.Count(page.GetTimeTable(1, 1, 1, 1, true, true), ">CS102</span>"));
        }

        [Fact]
        public void ClassWithoutTimetableIsSentToSubjectAssigning()
        {
            TestDb.NewRequest();
            // Section 2 has no timetable, so the page links to subject assigning instead.
            Assert.Contains("href='SubjectsAssigning.aspx'", new TimeTable().GetTimeTable(1, 1, 1, 2, true, true));
        }

        [Fact]
        public void OwnTimetableIsShownToTheLoggedInEmployee()
        {
            var session = TestDb.NewRequest();
            var page = new Academics_TimeTableReport();
            // Without UserCode the report answers with a message.
            Assert.Equal("Session expired", page.getTimeTableReport());
            session["UserCode"] = "E201";
            string html = page.getTimeTableReport();
            // Employee E201 teaches only the two Monday lab periods, and each is labelled with its
            // class.
            Assert.Equal(2, TimeTableData.Count(html, "PLAB<br/><small>I CSE A</small>"));
            Assert.DoesNotContain("PRG", html);
        }

        [Fact]
        public void WorkOrdersShowTheTimetableAndWorkloadOfTheChosenFaculty()
        {
            TestDb.NewRequest();
            var page = new Academics_workorder();
            // Option values are employee codes, and only department 1 staff are listed.
            string employees = page.FillEmployees(1);
            Assert.Contains("<option value='E101'>Ravi Kumar</option>", employees);
            Assert.DoesNotContain("E201", employees);
            Assert.Contains("No employees found", page.FillEmployees(5));

            // The codes and names are parallel arrays, and workload counts each employee's periods
            // in the week. The first gets 12 CS101 plus 10 CS102, which is 22; the second gets the
            // two lab periods, which is 2.
            string report = page.ShowWorkOrder("Computer Science", new[] { "E101", "E201" }, new[] { "Ravi Kumar", "Sita Devi" });
            Assert.Contains("WORK ORDER FOR DEPARTMENT- Computer Science", report);
            Assert.Contains("Total workload</td><td class='cellBorder' align='right'>22<", report);
            Assert.Contains("Total workload</td><td class='cellBorder' align='right'>2<", report);
        }
    }

    public class LabTests
    {
        public LabTests()
        {
            TestDb.Reset();
            TestDb.Run(TimeTableData.TimeTable);
            TestDb.NewRequest();
        }

        static string BatchList(string html)
        {
            // Cuts the HTML at the batch's own list so that students shown in the other list are
            // not matched. If the marker were missing, IndexOf would give -1 and Substring would
            // throw.
            return html.Substring(html.IndexOf("ddlBatchStudents"));
        }

        [Fact]
        public void StudentsAreSplitIntoBatchesAndMovedBetweenThem()
        {
            // The third student's name gets an apostrophe, an ampersand and markup so the encoding
            // of the option text can be checked.
            TestDb.Run("update tblstudents set studentname = 'O''Neil & <b>Sons</b>' where studentid = 3");
            var page = new Academics_batches();
            Assert.Contains("<option value='2'>Batch2</option>", page.FillLabBatches(1, 1, 1, 1));
            // Student ids are each followed by ~.
            Assert.Equal("", page.SaveBatchStudents(1, "1~2~"));
            // Putting student 2 into batch 2 takes that student out of batch 1.
            Assert.Equal("", page.SaveBatchStudents(2, "2~3~"));
            string batch1 = BatchList(page.FillStudents(1, 1, 1, 1, 1, 2));
            Assert.Contains("26CS001", batch1);
            Assert.DoesNotContain("26CS002", batch1);
            // A batch that has students shows an Update button.
            Assert.Contains("value='Update'", page.FillStudents(1, 1, 1, 1, 1, 2));
            Assert.Contains("26CS003 - O&#39;Neil &amp; &lt;b&gt;Sons&lt;/b&gt;</option>", page.FillStudents(1, 1, 1, 1, 1, 2));

            // taking a student out of a batch
            Assert.Equal("", page.SaveBatchStudents(2, "3~"));
            Assert.DoesNotContain("26CS002", BatchList(page.FillStudents(1, 1, 1, 2, 1, 2)));
            // An empty student list is refused with a message.
            Assert.Equal("Select the students of the batch", page.SaveBatchStudents(1, ""));
        }

        [Fact]
        public void LabPeriodsOfABatchAreSavedFromTheWefDate()
        {
            var page = new Academics_timetable_lab();
            Assert.Contains("<option value='2'>Batch 2</option>", page.FillBatches(1, 1, 1, 1));
            // Serial number 1 is the seeded timetable, whose rows all have batch 0, so batch 1
            // shows no PLAB cell yet.
            string show = page.ShowTimeTable(1, 1, 1, 1, 1, true, true);
            Assert.Contains("<span id='spnSerialNo' style='display:none'>1</span>", show);
            Assert.DoesNotContain("<td>PLAB</td>", show);

            string today = DateTime.Today.ToString("dd/MM/yyyy");
            // Days are separated by | and periods by ~. -Theory- keeps a theory period, and 3 puts
            // subject 3 into Monday's periods 3 and 4 for the batch.
            string week = "-Theory-~-Theory-~3~3~|" + string.Concat(Enumerable.Repeat("-Theory-~-Theory-~-Theory-~-Theory-~|", 5));
            // The wef date is today's, so the returned message names it.
            Assert.Contains("saved w.e.f. " + today, page.SaveTimeTable(1, 1, 1, 1, week, 1, 1, today));
            Assert.Equal(2, TimeTableData.Count(page.ShowTimeTable(1, 1, 1, 1, 1, true, true), "<td>PLAB</td>"));
            // Batch 2 gets none of batch 1's lab periods.
            Assert.DoesNotContain("<td>PLAB</td>", page.ShowTimeTable(1, 1, 1, 2, 1, true, true));
            // the change starts a timetable of its own, in force from today with the batch's periods added
            Assert.Contains("<span id='spnSerialNo' style='display:none'>2</span>", page.ShowTimeTable(1, 1, 1, 1, 1, true, true));
            // The lab's employee now sees the two periods labelled with the batch.
            Assert.Equal(2, new NsCAPDAL.CAPAdminDAL().GetTimeTable("E201").Tables[0].Select("Subject='PLAB (B1)'").Length);
            // a lab period set back to -Select- leaves the batch
            page.SaveTimeTable(2, 1, 1, 1, week.Replace("3~3~", "3~-Select-~"), 1, 1, today);
            // After selection 2 is saved with period 4 set back to -Select-, one PLAB period is
            // left.
            Assert.Equal(1, TimeTableData.Count(page.ShowTimeTable(1, 1, 1, 1, 1, true, true), "<td>PLAB</td>"));
            // All 24 batch-0 rows of the six-day, four-period week remain after the batch edits.
            // The week and today variables are reused as the ref arguments the call takes.
            Assert.Equal(24, new NsCAPDAL.CAPAdminDAL().GetTimeTableDetails(1, 1, 1, 1, ref week, ref today).Tables[2].Select("BatchId=0").Length);
        }

        [Fact]
        public void LabTimetableNeedsTheTheoryTimetable()
        {
            // Section 2 has no theory timetable, so the lab page refuses to show one.
            Assert.Equal("<span class='style24'>Please set theory time table first</span>", new Academics_timetable_lab().ShowTimeTable(1, 1, 1, 1, 2, true, true));
        }
    }
}
