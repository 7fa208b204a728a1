/*
 * Tests for the academic attendance reports, the daily absentee pages and the syllabus coverage
 * dates, run against a database seeded by SQL. Each test calls page methods directly and checks
 * fragments of the HTML or text they return. AttendanceReportTests.Seed builds one small class
 * that DailyAttendanceReportTests reuses. CoverageDateTests starts from TestDb.Reset alone. xUnit
 * makes a new instance for every Fact, so each constructor sets up the data again before each
 * test.
 */
using Xunit;

namespace Academics.Tests
{
    // Class 1/1/1 section 1: DS (theory, subject 1) held on 07/12 and 08/12, the lab DSL (subject 2) held for batch 1
    // (students 1, 2; student 3 is in batch 2) over periods 2-3 on 08/12. Bala (2, a hosteller) missed both DS periods,
    // Anil (1) the lab.
    public class AttendanceReportTests
    {
        /// <summary>
        /// Seeds first and then opens a request, so every report below runs against the class
        /// described above with no session values set.
        /// </summary>
        public AttendanceReportTests()
        {
            Seed();
            TestDb.NewRequest();
        }

        /// <summary>
        /// Shared with DailyAttendanceReportTests. It starts from TestDb.Reset, so calling it again
        /// gives the same data and does not add duplicate rows.
        /// </summary>
        internal static void Seed()
        {
            TestDb.Reset();
            // Attendance rows have batchid 0 for whole-class theory and 1 for batch 1's lab, and
            // the lab counts noofperiods 2. Absentee rows list date, period, student and subject,
            // as the queries in AttendanceTests read them back.
            TestDb.Run(@"insert into tblclasssections (courseid, branchid, semesterid, batch, noofsections) values (1, 1, 1, 2026, 1);
                insert into tblperiods values (1, 1, 1, '09:00', '09:50'), (1, 1, 2, '09:50', '10:40'), (1, 1, 3, '11:00', '11:50'), (1, 1, 4, '11:50', '12:40');
                insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype)
                    values (1, 1, 1, 'CS1', 'Data Structures', 'DS', 'T'), (1, 1, 1, 'CS2', 'DS Lab', 'DSL', 'L');
                insert into tbllabbatches values (1, 1, 1, 1, 2);
                insert into tblbatchstudents values (1, 1), (2, 1), (3, 2);
                insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid, noofperiods)
                    values ('2026-12-07', 1, 1, 1, 1, 1, 0, 1, 1), ('2026-12-08', 1, 1, 1, 1, 1, 0, 1, 1), ('2026-12-08', 1, 1, 1, 1, 2, 1, 2, 2);
                insert into tblabsentees values ('2026-12-07', 1, 2, 1), ('2026-12-08', 1, 2, 1), ('2026-12-08', 2, 1, 2);
                update tblstudents set mobilenumber = '9000000002', mothermobilenumber = '9100000002', ishosteller = true where studentid = 2;");
        }

        [Fact]
        public void ClassAttendanceCountsTheoryAndEachBatchsLabs()
        {
            // With the final argument true the report spans the whole month. Batch 1 holds 2
            // theory plus 2 lab periods, 4 in all, while batch 2 holds 2 theory and no lab.
            string report = new Academics_StudentsAttendance().ShowClassAttendance(1, 1, 1, 1, "01/12/2026", "31/12/2026", "B.Tech", "CSE", "I", true);
            Assert.Contains("Classes Held (Batch-1)</td><td>2</td><td>2</td><td>4</td>", report);
            Assert.Contains("Classes Held (Batch-2)</td><td>2</td><td>0</td><td>2</td>", report);
            // Student 1 attended both DS periods and missed the two-period lab, so 2 of 4 gives
            // 50.00.
            Assert.Contains("Anil</td><td>2</td><td>0</td><td>2</td><td>50.00</td>", report);
            // Student 3 is in batch 2, which had no lab, so the lab cell is blank and 2 of 2 gives
            // 100.00.
            Assert.Contains("Chitra</td><td>2</td><td>&nbsp;</td><td>2</td><td>100.00</td>", report);
        }

        [Fact]
        public void SubjectListCarriesTypeAndShortForm()
        {
            // The option carries the subject type and short form as attributes next to the id, for
            // the page's script to read.
            Assert.Contains("<option value='1' subjecttype='T' shortform='DS'>Data Structures</option>", new Academics_attendancerpt_subject().FillSubjects(1, 1, 1));
        }

        [Fact]
        public void MonthlySubjectAttendance()
        {
            // Only DS is reported for the month. It was held on two days, one period each.
            string report = new Academics_attendancerpt_subject().ShowMonthlySubjectAttendance(1, 1, "December 2026", "B.Tech", "CSE", "I", "DS", true);
            Assert.Contains("Classes Held</td><td>:</td><td align='left'>2</td>", report);
            // Student 1 attended both DS periods (2 of 2, 100.00), and student 2 missed both (0 of
            // 2, 0.00).
            Assert.Contains("Anil</td><td>2</td><td>100.00</td>", report);
            Assert.Contains("Bala</td><td>0</td><td>0.00</td>", report);
        }

        [Fact]
        public void DateRangeLabAttendanceIsByBatch()
        {
            // The lab is reported per batch. Batch 1's two-period lab gives 2 held, and student 2
            // was present for both. The second "Classes Held" of 0 belongs to batch 2, which had
            // no lab.
            string report = new Academics_attendancerpt_subject().ShowPeriodSubjectAttendance(1, 1, 1, 2, 1, "01/12/2026", "31/12/2026", "B.Tech", "CSE", "I", "DSL", true);
            Assert.Contains("Classes Held</td><td>2</td>", report);
            Assert.Contains("Bala</td><td>2</td><td>100.00</td>", report);
            Assert.Contains("Classes Held</td><td>0</td>", report);
        }

        [Fact]
        public void DayByDayRegisterCountsUpAndMarksAbsences()
        {
            var page = new Academics_attendancerpt_subject();
            // The arguments 0, 0 are the month and year. They go unused here because explicit
            // start and end dates are given.
            string report = page.ShowAttendanceByDay(1, 1, 1, 1, 1, "01/12/2026", "10/12/2026", "T", "DS", 0, 0);
            // Each present day shows the running count of periods attended (1, then 2), not a
            // tick.
            Assert.Contains("Anil</td><td class='cellBorder'>1</td><td class='cellBorder'>2</td>", report);
            // An absent day prints a red A in place of the count.
            Assert.Contains("Bala</td><td class='cellBorder' style='color:Red'>A</td><td class='cellBorder' style='color:Red'>A</td>", report);
            // without dates the month chosen
            Assert.Contains("Anil</td><td class='cellBorder'>1</td><td class='cellBorder'>2</td>", page.ShowAttendanceByDay(1, 1, 1, 1, 1, "", "", "T", "DS", 12, 2026));
        }

        [Fact]
        public void DayByDayLabRegisterOfWholeClassPeriods()
        {
            // Adds a whole-class lab (batchid 0) of two periods on a later day, so the lab now has
            // a batch 1 session and a class-wide one.
            TestDb.Run("insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid, noofperiods) values ('2026-12-09', 1, 1, 1, 1, 2, 0, 2, 2)");
            var page = new Academics_attendancerpt_subject();
            // alone, the whole class's lab lists every student
            string alone = page.ShowAttendanceByDay(1, 1, 1, 1, 2, "09/12/2026", "09/12/2026", "L", "DSL", 0, 0);
            // The class-wide lab has no batch, so all three students appear with no batch heading.
            Assert.Contains("Chitra", alone);
            Assert.DoesNotContain("Batch-", alone);
            // with batch 1's lab, batch 1 once, counting both
            string both = page.ShowAttendanceByDay(1, 1, 1, 1, 2, "01/12/2026", "10/12/2026", "L", "DSL", 0, 0);
            // Student 2 attended the batch 1 lab (2) and then the class-wide lab (4), so both
            // sessions add to one running total.
            Assert.Contains("Bala</td><td class='cellBorder'>2</td><td class='cellBorder'>4</td>", both);
            // IndexOf equal to LastIndexOf means "Batch-1" occurs at most once, so batch 1's
            // heading is not repeated for the class-wide session.
            Assert.Equal(both.IndexOf("Batch-1"), both.LastIndexOf("Batch-1"));
        }

        [Fact]
        public void AbsenteesOnADateOrForDaysRunningOrHostellersOnly()
        {
            var page = new Academics_AbsentiesReport();
            // The seed has four periods, so the period list reaches Period4.
            Assert.Contains("Period4", page.FillPeriods(1, 1));
            // The argument 1 before true asks for students absent on that date alone. "N" does not
            // limit the list to hostellers.
            string onDate = page.ShowAbsentiesReport(1, "B.Tech", new[] { 1 }, "CSE", new[] { 1 }, "I", "08/12/2026", "N", 0, "-All-", 1, true, new[] { 2026 }, -1);
            Assert.Contains("Anil", onDate);
            // Student 2's own and mother's mobile numbers, set by the seed update, are printed in
            // their own columns.
            Assert.Contains("Bala</td><td class='cellBorder' align='center'>9000000002</td><td class='cellBorder' align='center'>9100000002</td>", onDate);
            Assert.DoesNotContain("Chitra", onDate);
            // With 2, only students absent on both of the two days up to the date remain. Student
            // 2 missed DS on both days, while student 1 missed only the lab on the second day.
            string twoDays = page.ShowAbsentiesReport(1, "B.Tech", new[] { 1 }, "CSE", new[] { 1 }, "I", "08/12/2026", "N", 0, "-All-", 2, true, new[] { 2026 }, -1);
            Assert.Contains("Bala", twoDays);
            Assert.DoesNotContain("Anil", twoDays);
            // "Y" keeps only hostellers, and only student 2 is marked as one.
            Assert.DoesNotContain("Anil", page.ShowAbsentiesReport(1, "B.Tech", new[] { 1 }, "CSE", new[] { 1 }, "I", "08/12/2026", "Y", 0, "-All-", 1, true, new[] { 2026 }, -1));
            // The next day has no absentee rows, so the page reports no data.
            Assert.Contains("No Data Found", page.ShowAbsentiesReport(1, "B.Tech", new[] { 1 }, "CSE", new[] { 1 }, "I", "09/12/2026", "N", 0, "-All-", 1, true, new[] { 2026 }, -1));
        }
    }

    public class DailyAttendanceReportTests
    {
        public DailyAttendanceReportTests()
        {
            // Reuses the report seed so these tests see the same absences.
            AttendanceReportTests.Seed();
            TestDb.NewRequest();
        }

        [Fact]
        public void PeriodWiseAbsenteesWithTheirStudents()
        {
            // The index on the returned request object sets UserId. Without it these pages answer
            // with the session-expired message, as the next test shows.
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_DailyAttendanceReport();
            string report = page.showAbsentees("08/12/2026", 1);
            // The second day had one DS absentee (student 2) and one lab absentee (student 1), and
            // each count links to that period's absentee list.
            Assert.Contains("onclick = 'getAbsentees(1,1,1,1,1)'>1</span>", report);
            Assert.Contains("onclick = 'getAbsentees(1,1,1,3,1)'>1</span>", report);
            // A period with no attendance posted that day ends its row with a blue "Not Held".
            Assert.Contains("color:blue' align='center'>Not Held</td></tr>", report);
            Assert.Contains("Anil", page.showAbsentStudents("08/12/2026", 1, 1, 1, 3, 1));
            // The lab list holds only student 1, who missed the lab. Student 2 missed only DS that
            // day.
            Assert.DoesNotContain("Bala", page.showAbsentStudents("08/12/2026", 1, 1, 1, 3, 1));
        }

        [Fact]
        public void SundayOrNoSessionGiveTheirMessages()
        {
            // A fresh request with no UserId, so the first three calls fail on the session check
            // before any date handling.
            var session = TestDb.NewRequest();
            Assert.Contains("Your session expired", new Academics_DailyAttendanceReport().showAbsentees("08/12/2026", 1));
            Assert.Contains("Your session expired", new Academics_DailyAttendanceReport().showAbsentStudents("08/12/2026", 1, 1, 1, 3, 1));
            Assert.Contains("Your session expired", new Academics_DailyAttendanceReport().ShowAbsentees_Cumulative("08/12/2026", 1, 1));
            session["UserId"] = 2;
            // That date is the Sunday before the seeded Monday, and it is refused before any
            // lookup.
            Assert.Contains("is either holiday or sunday", new Academics_DailyAttendanceReport().showAbsentees("13/12/2026", 1));
            // No attendance is seeded for this weekday, which gives a separate message from the
            // holiday one.
            Assert.Contains("No attendance posted", new Academics_DailyAttendanceReport().showAbsentees("09/12/2026", 1));
        }

        [Fact]
        public void CumulativeCountsStudentsAbsentForTheGivenPeriods()
        {
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_DailyAttendanceReport();
            // The second argument is a number of periods. With 1, the report lists students absent
            // for at least that many periods on the day.
            string report = page.ShowAbsentees_Cumulative("08/12/2026", 1, 1);
            Assert.Contains("<td class='cellBorder' align='center'>3</td><td class='cellBorder' align='center'>1</td><td class='cellBorder' align='center'><span class='spanLink' onclick='getAbsentees(null,null,null,null,1,1)'>2</span>", report);
            // Each group's names sit in a hidden div that the count's link toggles.
            Assert.Contains("<div id='div_1' style='display:none'>", report);
            Assert.Contains(">Anil<", report);
            // Raising the threshold to 2 drops student 2, who missed only the single DS period
            // that day.
            Assert.DoesNotContain(">Bala<", page.ShowAbsentees_Cumulative("08/12/2026", 2, 1));
        }

        [Fact]
        public void ElectivePeriodOfTwoSubjectsCountsEachAbsenteeOnce()
        {
            // Two elective subjects with the same electiveid are posted in period 4, and student 1
            // is absent in only one of them.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype, electiveid)
                    values (1, 1, 1, 'CS3', 'AI', 'AI', 'Z', 5), (1, 1, 1, 'CS4', 'ML', 'ML', 'Z', 5);
                insert into tblattendance (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid)
                    values ('2026-12-09', 1, 1, 1, 1, 4, 0, 3), ('2026-12-09', 1, 1, 1, 1, 4, 0, 4);
                insert into tblabsentees values ('2026-12-09', 4, 1, 3);");
            TestDb.NewRequest()["UserId"] = 2;
            var page = new Academics_DailyAttendanceReport();
            // The shared period shows one absentee, not one per elective subject.
            Assert.Contains("onclick = 'getAbsentees(1,1,1,4,1)'>1</span>", page.showAbsentees("09/12/2026", 1));
            // The single missed elective period does not reach a threshold of 2, so the two
            // subject rows are not counted as two periods.
            Assert.DoesNotContain(">Anil<", page.ShowAbsentees_Cumulative("09/12/2026", 2, 1));
        }

        [Fact]
        public void SystemDateOptionIsToday()
        {
            // Option id 1 of that option table is expected to yield today's date in the Indian
            // date format.
            Assert.Equal(General.IndianDateFormat(General.ConvertUTCTimeToIndianTime()), new AjaxGeneral().Get_Option_From_Value("SEL_Option_CAP", "OptionName", "OptionValue", "OptionId", 1));
            // A lookup of the password column in the users table is expected to return an empty
            // string.
            Assert.Equal("", new AjaxGeneral().Get_Option_From_Value("tblusers", "usercode", "password", "userid", 1));
        }
    }

    public class CoverageDateTests
    {
        public CoverageDateTests()
        {
            // No class data is needed, because coverage dates are stored on their own.
            TestDb.Reset();
            TestDb.NewRequest();
        }

        [Fact]
        public void CoverageDateIsSetReplacedAndDeleted()
        {
            var page = new Academics_setsyllabuscoveragedate();
            // Branch 0 stands for all branches and "C" is the date type. The same type is read
            // back below.
            Assert.Equal("Date saved", page.SetCoverageDate(1, new[] { 1 }, new[] { 0 }, "15/12/2026", "C"));
            // Saving branch 0 again with branch 2 replaces the earlier branch 0 date, so the
            // earlier date no longer appears.
            Assert.Equal("Date saved", page.SetCoverageDate(1, new[] { 1 }, new[] { 0, 2 }, "20/12/2026", "C"));
            string dates = page.ShowCoverageDate(1, "C");
            Assert.Contains("<td align='left'>All Branches</td><td align='left'>20/12/2026</td>", dates);
            Assert.Contains("<td align='left'>ECE</td><td align='left'>20/12/2026</td>", dates);
            Assert.DoesNotContain("15/12/2026", dates);
            // Dates of type "V" are listed apart from those of type "C", and an empty list yields
            // an empty string.
            Assert.Equal("", page.ShowCoverageDate(1, "V"));
            // Deletes only course 1's branch 0 row of type "C", leaving the branch 2 row.
            Assert.Equal("Date deleted", page.DeleteCoverageDate(1, 1, 0, "C"));
            Assert.DoesNotContain("All Branches", page.ShowCoverageDate(1, "C"));
        }

        [Fact]
        public void VerifyDatesAreKeptApartAndCourseWideDeleteClearsThem()
        {
            var page = new Academics_setsyllabuscoveragedate();
            Assert.Equal("Date saved", page.SetCoverageDate(1, new[] { 1 }, new[] { 1 }, "18/12/2026", "V"));
            // The delete link passes the course and branch of the row.
            Assert.Contains("onDeleteSyllabusCoverageDate(1,1)", page.ShowCoverageDate(1, "V"));
            Assert.Equal("", page.ShowCoverageDate(1, "C"));
            // Branch -1 deletes every "V" date of the course.
            Assert.Equal("Date deleted", page.DeleteCoverageDate(1, -1, 0, "V"));
            Assert.Equal("", page.ShowCoverageDate(1, "V"));
        }
    }
}
