/*
 * Tests for the daily attendance entry pages: online attendance in two page variants, elective
 * attendance by faculty, and attendance exceptions. Each test seeds one class with two timetables
 * in force at different times, a two-batch lab and an elective pair. It then checks the HTML a
 * page renders and, after a save, the rows written. Query reads those rows back as one sorted
 * string, so each save is checked against exact table contents.
 */
using Npgsql;
using Xunit;

namespace Academics.Tests
{
    /// <summary>
    /// The daily attendance pages on one class: periods 1-3; on Mondays from 1 December DS, then a lab (batch 1
    /// students 1 and 2, batch 2 student 3), then the elective AI/ML of Ravi Kumar; before it, period 1 was ML.
    /// Students 1 and 3 take AI, student 2 ML. 14/12/2026 is a Monday.
    /// </summary>
    public class AttendanceTests
    {
        /// <summary>
        /// dayid 1 is Monday in these rows. Selection 1, in force from November, puts ML (an
        /// elective subject) in period 1. Selection 2, in force from December, has DS, the lab
        /// split over batches 1 and 2, and then AI.
        /// </summary>
        public AttendanceTests()
        {
            TestDb.Reset();
            TestDb.Run(@"insert into tblperiods values (1, 1, 1, '09:00', '09:50'), (1, 1, 2, '10:00', '10:50'), (1, 1, 3, '11:00', '11:50');
                insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype, electiveid) values
                    (1, 1, 1, 'CS1', 'Data Structures', 'DS', 'T', null), (1, 1, 1, 'CS1L', 'Data Structures Lab', 'DSLAB', 'L', null),
                    (1, 1, 1, 'CS2', 'Artificial Intelligence', 'AI', 'Z', 1), (1, 1, 1, 'CS3', 'Machine Learning', 'ML', 'Z', 1);
                insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef) values (1, 1, 1, 1, '2026-11-01'), (1, 1, 1, 1, '2026-12-01');
                insert into tbltimetable values (1, 1, 1, 0, 4, 2), (2, 1, 1, 0, 1, 2), (2, 1, 2, 1, 2, 2), (2, 1, 2, 2, 2, 3), (2, 1, 3, 0, 3, 2);
                insert into tblbatchstudents values (1, 1), (2, 1), (3, 2);
                insert into tblstudentelectives values (1, 3), (2, 4), (3, 3);");
        }

        /// <summary>
        /// Wraps any query as a subquery and joins its rows, sorted as text, with single spaces.
        /// Rows render as Postgres records, for example "(1,0,1)". Sorting is by text, so "(10,…)"
        /// would come before "(2,…)". With no rows string_agg returns null, ExecuteScalar gives
        /// DBNull and ToString gives "".
        /// </summary>
        static string Query(string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(TestDb.ConnectionString))
            {
                connection.Open();
                return new NpgsqlCommand("select string_agg(x::text, ' ' order by x::text) from (" + sql + ") x", connection).ExecuteScalar().ToString();
            }
        }

        [Fact]
        public void OnlineAttendanceSavesTheDayWithLabBatchesAndElectives()
        {
            // A name with a quote, an ampersand and tags checks that student names are
            // HTML-encoded in the output.
            TestDb.Run("update tblstudents set studentname = 'O''Neil & <b>Sons</b>' where studentid = 2");
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_onlineattendance();
            string html = page.ShowPeriodsAndStudents(1, 1, 1, 1, "14/12/2026", true, true, "A");
            Assert.Contains("name='1_1_1_1'", html);
            // The apostrophe becomes &#39;, & becomes &amp; and < becomes &lt;, while > is left as
            // is.
            Assert.Contains("<tr title='26CS002, O&#39;Neil &amp; &lt;b>Sons&lt;/b>' name='student'>", html);
            Assert.Contains("<option selected=\"selected\" value=\"1\" title=\"T\">DS</option>", html);
            // Student 3 is in batch 2, so that batch's lab box is checked for them.
            Assert.Contains("name='chklab_3'  checked='checked' title='Batch-2'", html);
            // Student 4's row name is not asserted. The check is that subject 3 (AI) comes
            // preselected for an elective chooser.
            Assert.Contains("name='chkelective_4' value='3' checked='checked'", html);

            // Periods 1-3 carry DS (1), the lab placeholder (-1) and the elective placeholder
            // (-1001). "1,2~2,2~" pairs each batch with the lab subject and "3,4," lists the
            // elective's subjects. Each status string belongs to one student, one letter per
            // period, and "S" means saved.
            Assert.Equal("S", page.SaveOnLineAttendance("2026-12-14", new[] { 1, 2, 3 }, new[] { 1, -1, -1001 }, new[] { "", "1,2~2,2~", "" }, new[] { 1, 1, 1 },
                new[] { 1, 2, 3 }, new[] { "A,P,P", "P,P,A", "P,A,P" }, "1_1_1_1", new[] { 1, 1, 2 }, new[] { "", "", "3,4," }, 1, 1, 1, 0, new[] { "T", "L", "Z" }, "Save"));
            // The lab yields one row per batch, and the elective one row per subject, all in
            // period 3.
            Assert.Equal("(1,0,1) (2,1,2) (2,2,2) (3,0,3) (3,0,4)", Query("select periodno, batchid, subjectid from tblattendance where doattendance = '2026-12-14'"));
            // Student 1 missed DS in period 1. Student 3's period 2 absence is booked to the lab
            // (subject 2). Student 2, who takes ML, is booked to subject 4 in period 3.
            Assert.Equal("(1,1,1) (2,3,2) (3,2,4)", Query("select periodno, studentid, subjectid from tblabsentees"));
        }

        [Fact]
        public void OnlineAttendanceNewSavesTheDayKeepsItsElectivesAndLocksHeldPeriodsAboveLevelOne()
        {
            // Period 3 (AI) is already held with student 3 absent, which lets the test show that
            // saving other periods leaves it in place.
            TestDb.Run(@"insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid) values ('2026-12-14', 1, 1, 1, 1, 3, 0, 3);
                insert into tblabsentees values ('2026-12-14', 3, 3, 3);
                update tblstudents set studentname = 'O''Neil & <b>Sons</b>' where studentid = 2");
            var session = TestDb.NewRequest();
            session["UserId"] = 2;
            session["LevelId"] = 1;
            var page = new Academics_onlineattendancenew();
            string html = page.ShowTimeTableAndStudents(1, 1, 1, 1, "14/12/2026", true, true, "A");
            // Student 3 is in lab batch 2, shown in the name attribute of the serial number cell.
            Assert.Contains("<tr class='dummy' name='3' title='26CS003, Chitra'><td name='2'>3</td><td>26CS003</td><td><input type='checkbox'/></td>", html);
            Assert.Contains("<tr class='dummy' name='2' title='26CS002, O&#39;Neil &amp; &lt;b>Sons&lt;/b>'>", html);

            // Only periods 1 and 3 are sent, yet student 3's status string still puts an A in the
            // second position.
            Assert.Equal("S", page.SaveOnLineAttendance("14/12/2026", new[] { 1, 2, 3 }, new[] { 1, -1, 0 }, new[] { "", "1,2~2,2~", "" }, new[] { 1, 1, 1 },
                new[] { 1, 3 }, new[] { "A,P,P", "P,A,P" }, "1_1_1_1", new[] { 1, 2 }, "Save"));
            // The posted period 3 absentee row (3,3,3) survives the save, next to the new period 1
            // and lab rows.
            Assert.Equal("(1,1,1) (2,3,2) (3,3,3)", Query("select periodno, studentid, subjectid from tblabsentees"));

            session["LevelId"] = 2;
            // At LevelId 2 an already-held period's box is rendered checked and disabled. At level
            // 1 it stayed editable.
            Assert.Contains("<td><input type='checkbox' checked='checked'  disabled='disabled'/></td>", page.ShowTimeTableAndStudents(1, 1, 1, 1, "14/12/2026", true, true, "A"));
        }

        [Fact]
        public void AttendanceExceptionShowsTheDayAndCorrectsIt()
        {
            // Period 2 is left unposted, and period 3 is held as AI only.
            TestDb.Run(@"insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid) values
                    ('2026-12-14', 1, 1, 1, 1, 1, 0, 1), ('2026-12-14', 1, 1, 1, 1, 3, 0, 3);
                insert into tblabsentees values ('2026-12-14', 1, 1, 1)");
            TestDb.NewRequest();
            var page = new Academics_attendanceexception();
            string html = page.GetDayAttendance(1, 1, 1, 1, "14/12/2026");
            // Period 2 shows "Not Held" between the held DS and AI periods.
            Assert.Contains("<td>DS</td><td>Not Held</td><td>AI</td>", html);
            // Student 1 is ticked absent for DS, locked for the unheld period and open for AI, the
            // elective they take.
            Assert.Contains("<td align='left'>Anil</td><td><input type='checkbox' checked='checked' /></td><td><input type='checkbox' disabled='disabled' /></td><td><input type='checkbox' /></td>", html);
            // Student 2 takes ML, so the AI period is locked for them as well.
            Assert.Contains("<td align='left'>Bala</td><td><input type='checkbox' /></td><td><input type='checkbox' disabled='disabled' /></td><td><input type='checkbox' disabled='disabled' /></td>", html);
            Assert.Contains("<span style='display:none' id='spnTable'>1_1_1_1</span>", html);

            // Each roll number's letters follow the three periods. Student 1 turns present in
            // period 1 and absent in AI, and student 2 turns absent in DS.
            Assert.Equal("", page.UpdateAttendance("1_1_1_1", "26CS001|26CS002|26CS003|", "P,N,A|A,N,N|P,N,P|", "14/12/2026", 3, 1, 1, 1, 1));
            // The old absence of student 1 in period 1 is replaced rather than kept.
            Assert.Equal("(1,2,1) (3,1,3)", Query("select periodno, studentid, subjectid from tblabsentees"));
        }

        [Fact]
        public void ElectiveAttendanceSavesPeriodsAbsenteesAndUnitsOfEachSection()
        {
            // Adds a section 2 student who takes AI, with section 2's own timetable that holds AI
            // in period 3.
            TestDb.Run(@"insert into tblstudents (rollno, studentname, courseid, branchid, semesterid, sectionid) values ('26CS004', 'Divya', 1, 1, 1, 2);
                insert into tblstudentelectives values (4, 3);
                insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef) values (1, 1, 1, 2, '2026-12-01');
                insert into tbltimetable values (3, 1, 3, 0, 3, 2)");
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_electiveattendance();
            // Gathers AI takers across sections for the faculty's period 3 and leaves out student
            // 2, who takes ML.
            string html = page.ShowFacultyElectiveSubjects(1, 1, 1, "14/12/2026");
            Assert.Contains("name='1_1_1_0'", html);
            Assert.Contains("Period-3</br>AI</br><input type='checkbox' value='3' name='3' onclick='enableUnitsCovered(this)'/>", html);
            Assert.Contains("<td align='left'>Anil</td>", html);
            Assert.DoesNotContain("Bala", html);
            Assert.Contains("<td name='2'>3</td><td align='left'>26CS004</td>", html);

            // The save covers period 3 for AI with statuses for students 1, 3 and 4. Unit 2 and
            // topic "Search" are recorded as covered.
            Assert.Equal("", page.SaveElectiveAttendanceByFaculty("2026-12-14", new[] { 3 }, new[] { 3 }, new[] { 1, 3, 4 }, new[] { "P", "A", "P" }, new[] { 1, 2 },
                new[] { 1, 1, 2 }, "1_1_1_0", new[] { 3 }, new[] { "3" }, new[] { "2" }, new[] { "Search" }));
            // One attendance row is written per section holding the period.
            Assert.Equal("(1,3,3) (2,3,3)", Query("select sectionid, periodno, subjectid from tblattendance"));
            Assert.Equal("(3,3,3)", Query("select periodno, studentid, subjectid from tblabsentees"));
            // Units covered are also stored per section, here with noofperiods 3 alongside unit 2.
            Assert.Equal("(1,2,Search,3) (2,2,Search,3)", Query("select sectionid, unit, topics, noofperiods from tblunitscovered"));

            html = page.ShowFacultyElectiveSubjects(1, 1, 1, "14/12/2026");
            // After saving, the period's box is disabled and the saved topics come back read-only.
            Assert.Contains("<input type='checkbox' value='3' disabled='disabled' name='3'", html);
            Assert.Contains("value='2'/></td><td align='left' ><textarea rows='2' cols='50' disabled='disabled'>Search</textarea >", html);
            // Saving the same period again with everyone present and unit 3 overwrites the earlier
            // result.
            Assert.Equal("", page.SaveElectiveAttendanceByFaculty("2026-12-14", new[] { 3 }, new[] { 3 }, new[] { 1, 3, 4 }, new[] { "P", "P", "P" }, new[] { 1, 2 },
                new[] { 1, 1, 2 }, "1_1_1_0", new[] { 3 }, new[] { "3" }, new[] { "3" }, new[] { "Search, games" }));
            // The absentee table is now empty, so Query returns "".
            Assert.Equal("", Query("select studentid from tblabsentees"));
            // Postgres quotes a record field that holds a comma or space, hence the quoted topics.
            Assert.Equal("(1,3,\"Search, games\",3) (2,3,\"Search, games\",3)", Query("select sectionid, unit, topics, noofperiods from tblunitscovered"));
        }

        [Fact]
        public void TheTimetableInForceIsTheLatestThatHasBegun()
        {
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_onlineattendance();
            // A Monday in November falls under selection 1, whose period 1 shows the elective
            // group's placeholder.
            Assert.Contains("<option selected=\"selected\" value=\"-1001\" name=\"1\" title=\"Z\">Elective-1</option>", page.ShowPeriodsAndStudents(1, 1, 1, 1, "16/11/2026", true, true, "A"));
            Assert.Contains("<option selected=\"selected\" value=\"1\" title=\"T\">DS</option>", page.ShowPeriodsAndStudents(1, 1, 1, 1, "14/12/2026", true, true, "A"));
            // The next day is a Tuesday with no timetable rows, so no subject is preselected.
            Assert.DoesNotContain("selected=\"selected\" value=\"1\"", new Academics_onlineattendancenew().ShowTimeTableAndStudents(1, 1, 1, 1, "15/12/2026", true, true, "A"));
        }

        [Fact]
        public void WithoutASessionOrAttendanceThePagesSaySo()
        {
            TestDb.NewRequest();
            // "SE" is the short session-expired answer, returned even though all arrays are empty.
            Assert.Equal("SE", new Academics_onlineattendance().SaveOnLineAttendance("2026-12-14", new int[0], new int[0], new string[0], new int[0], new int[0], new string[0],
                "1_1_1_1", new int[0], new string[0], 1, 1, 1, 0, new string[0], "Save"));
            Assert.Equal("Session has expired, please logout and login", new Academics_onlineattendancenew().ShowTimeTableAndStudents(1, 1, 1, 1, "14/12/2026", true, true, "A"));
            Assert.Equal("SE", new Academics_electiveattendance().ShowFacultyElectiveSubjects(1, 1, 1, "14/12/2026"));
            // This page does not check the session first. It reports that no attendance exists for
            // the day.
            Assert.Equal("<span class='style24'>No attendance on this day..</span>", new Academics_attendanceexception().GetDayAttendance(1, 1, 1, 1, "14/12/2026"));
        }
    }
}
