/*
 * Tests for faculty adjustments, which substitute staff for theory, lab and elective periods on
 * one day, and for special duties assigned in free periods or a time slot. Each class seeds its
 * own data and builds one page object that every test uses. A test first renders the day, then
 * saves a change and renders again to see it. The later timetable selection begins after the test
 * Monday, so the earlier one is in force throughout.
 */
using Xunit;

namespace Academics.Tests
{
    /// <summary>Class 1/1/1 section 1 on Monday 14/12/2026: period 1 CN (Ravi), period 2 lab in two batches, period 3 the elective CC/IOT.</summary>
    public class FacultyAdjustmentTests
    {
        /// <summary>
        /// A Monday, so dayid 1 timetable rows apply to it.
        /// </summary>
        const string Monday = "14/12/2026";
        readonly Academics_FacultyAdjustment page;

        public FacultyAdjustmentTests()
        {
            TestDb.Reset();
            // The second timetable selection begins after the test Monday, so its period 1 row for
            // employee 3 never shows in these tests.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, subjecttype, electiveid) values
                    (1, 1, 1, 'CN', 'Networks', 'CN', 'T', null), (1, 1, 1, 'NL', 'Networks Lab', 'LAB', 'L', null),
                    (1, 1, 1, 'CC', 'Cloud', 'CC', 'Z', 1), (1, 1, 1, 'IOT', 'Things', 'IOT', 'Z', 1);
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (3, 2, 1), (4, 3, 1);
                insert into tblperiods (courseid, semesterid, period, starttime, endtime) values (1, 1, 1, '9', '10'), (1, 1, 2, '10', '11'), (1, 1, 3, '11', '12');
                insert into tbllabbatches values (1, 1, 1, 1, 2);
                insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef) values (1, 1, 1, 1, '2026-01-01'), (1, 1, 1, 1, '2026-12-20');
                insert into tbltimetable (selectionid, dayid, period, batchid, subjectid, employeeid) values
                    (1, 1, 1, 0, 1, 2), (1, 1, 2, 1, 2, 2), (1, 1, 2, 2, 2, 3), (1, 1, 3, 0, 3, 2), (2, 1, 1, 0, 1, 3)");
            TestDb.NewRequest();
            page = new Academics_FacultyAdjustment();
        }

        [Fact]
        public void PeriodsShowTheTimetableInForceAndSundayIsRefused()
        {
            // The theory period row shows its faculty, and the lab and elective periods are
            // expected to appear as hidden -1 and -2 markers.
            string html = page.ShowTimeTableDeails(1, 1, 1, 1, Monday, true);
            Assert.Contains("<td align='left'>Period1</td>", html);
            Assert.Contains("<td style='display:none'>1</td><td align='left'>Ravi Kumar</td>", html);
            Assert.Contains("<td style='display:none'>-1</td>", html);
            Assert.Contains("<td style='display:none'>-2</td>", html);
            Assert.Contains("value='Save'", html);
            // The day before the Monday is a Sunday and is refused with a message.
            Assert.Equal("<span class='style24'>Selected date is sunday, can't adjust</span>", page.ShowTimeTableDeails(1, 1, 1, 1, "13/12/2026", true));
        }

        [Fact]
        public void TheorySubstituteIsSavedShownAndDeleted()
        {
            // Comma-ended lists give period 1, subject 1 and employee 3 as the substitute.
            Assert.Equal("", page.SaveFacultyAdjustment(0, 1, 1, 1, Monday, "1,", "1,", "3,", new[] { "" }));
            string html = page.ShowTimeTableDeails(1, 1, 1, 1, Monday, true);
            Assert.Contains("<td style='display:none'>1</td><td align='left'>Sita Devi</td>", html);
            // The saved adjustment gets id 1 and type 'T', which the delete link passes back.
            Assert.Contains("onclick=\"_onDelete(1,'T')\"", html);
            Assert.Equal("", page.DeleteFacultyAdjustment(1, "T"));
            // Deleting restores the timetable's own faculty for period 1.
            Assert.Contains("<td align='left'>Ravi Kumar</td>", page.ShowTimeTableDeails(1, 1, 1, 1, Monday, true));
        }

        [Fact]
        public void LabBatchesGetTheirLabAndFaculty()
        {
            Assert.Contains("<td align='center'>Batch - 2</td>", page.ShowTimeTableDeailsToLab(1, 1, 1, 1, Monday, true));
            // For batch 2's lab in period 2, "2,1|2,3|" pairs subject 2 with employees 1 and 3.
            Assert.Equal("", page.SaveLabFacultyAdjustment(0, 1, 1, 1, Monday, new[] { 2 }, 2, new[] { "2,1|2,3|" }));
            string html = page.ShowTimeTableDeailsToLab(1, 1, 1, 1, Monday, true);
            // Each pair is shown as the lab's short form with the employee's name, and the pair
            // stays in the title.
            Assert.Contains("id='div2_4' style='font-weight:bold' title='2,1'>LAB, Principal</div>", html);
            Assert.Contains("id='div2_5' style='font-weight:bold' title='2,3'>LAB, Sita Devi</div>", html);
            Assert.Contains("onclick=\"_onDelete(1,'L')\"", html);
        }

        [Fact]
        public void ElectiveSubjectsHeldInAPeriodAreSavedAndOnlyTheirRowsDeleted()
        {
            string html = page.ShowTimeTableDeailsToElective(1, 1, 1, 1, Monday, true);
            Assert.Contains("Ravi Kumar(CC)<br/>Sita Devi(IOT)", html);
            // Subject 4 is assigned to employee 3 in section 1, so its box is checked and locked.
            Assert.Contains("<input type='checkbox' value='4'  name='3' checked='checked' disabled='disabled' title='1' />", html);
            Assert.Equal("", page.SaveFacultyAdjustment(0, 1, 1, 1, Monday, "1,", "1,", "3,", new[] { "" }));
            // Substitutes employee 1 for subject 4 in period 3, after a theory substitute has been
            // saved for period 1.
            Assert.Equal("", page.SaveElectiveFacultyAdjustment(1, 1, 1, 1, Monday, new[] { 3 }, new[] { "4," }, new[] { "3," }, new[] { "1," }));
            html = page.ShowTimeTableDeailsToElective(1, 1, 1, 1, Monday, true);
            Assert.Contains("<input type='checkbox' value='3' name='2' disabled='disabled' title='1'/>", html);
            // Subject 4 is now marked as adjusted, and subject 3 stays unchecked.
            Assert.Contains("<input type='checkbox' value='4' checked='checked' name='3'  disabled='disabled' title='1'/>", html);

            // Type 'Z' deletes only the elective rows, so the theory substitute saved earlier
            // remains.
            Assert.Equal("", page.DeleteFacultyAdjustment(1, "Z"));
            Assert.Contains("Ravi Kumar(CC)<br/>Sita Devi(IOT)", page.ShowTimeTableDeailsToElective(1, 1, 1, 1, Monday, true));
            Assert.Contains("<td align='left'>Sita Devi</td>", page.ShowTimeTableDeails(1, 1, 1, 1, Monday, true));
        }

        [Fact]
        public void FacultyOfTheDepartmentAreOffered()
        {
            // Only employee 3 is listed for department 2.
            Assert.Equal("<select id='ddlFaculty'><option value='0'>-Select Faculty-</option><option value='3'>Sita Devi</option></select>", page.FillFaculty(2));
        }
    }

    public class SpecialAssignmentsTests
    {
        readonly Academics_FacultySpecialAssignments page;

        public SpecialAssignmentsTests()
        {
            TestDb.Reset();
            // A non-teaching employee ('N') is added to department 2 so that type filters can be
            // checked.
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform) values (1, 1, 1, 'CN', 'Networks', 'CN');
                insert into tblperiods (courseid, semesterid, period, starttime, endtime) values (1, 1, 1, '9', '10'), (1, 1, 2, '10', '11');
                insert into tbltimetableselection (courseid, branchid, semesterid, sectionid, wef) values (1, 1, 1, 1, '2026-01-01');
                insert into tbltimetable (selectionid, dayid, period, subjectid, employeeid) values (1, 1, 1, 1, 2);
                insert into tblemployees (employeecode, employeename, departmentid, employeetype) values ('N1', 'Clerk', 2, 'N')");
            TestDb.NewRequest();
            page = new Academics_FacultySpecialAssignments();
        }

        [Fact]
        public void EmployeesOfTheDepartmentAndTypeAreListed()
        {
            // Mode "A" gives a single select of department 1's teaching staff.
            Assert.Equal("<select id='SelEmps' onchange = 'empChange()'><option value='1'>Principal</option><option value='2'>Ravi Kumar</option></select>", page.getEmps(1, "T", "A"));
            // Mode "R" gives a multiple select. With department 0 it is not limited to one
            // department.
            Assert.Contains("multiple='multiple'", page.getEmps(0, "T", "R"));
            // The report list starts with an "-All-" option of value 0.
            Assert.Contains("<option value='0'>-All-</option><option value='4'>Clerk</option>", page.getEmps(0, "N", "R"));
            // Department 1 has no non-teaching staff.
            Assert.Contains("No Employees Found", page.getEmps(1, "N", "A"));
        }

        [Fact]
        public void DutiesInFreePeriodsAndATimeSlotAreSavedAndShownAgain()
        {
            // Employee 2 teaches CN in period 1, so that row has no checkbox and names the class.
            // Period 2 is free and can take a duty.
            string html = page.getSavTable(2, "14/12/2026", true);
            Assert.Contains("<tr><td>Period 1</td><td></td><td>CN (CSE-I-1)</td></tr>", html);
            Assert.Contains("<tr><td>Period 2</td><td align='left'><input type='checkbox'  onclick='statusClick(this)' ></td>", html);

            // "2,Other," assigns duties to period 2 and to the time slot. The texts are split on
            // "~" in the same order, and the times apply to the slot.
            Assert.Equal("", page.InsFacSpAssigns(2, "14/12/2026", "2,Other,", "Invigilation~Seminar~", "3:05 PM", "4:30 PM"));
            html = page.getSavTable(2, "14/12/2026", true);
            Assert.Contains("<input type='checkbox' checked='checked' onclick='statusClick(this)' ></td><td align='left'><textarea rows='2' cols='20' >Invigilation</textarea>", html);
            // The selected hour 3 and minute 30 come from the saved start and end times of the
            // slot.
            Assert.Contains("<option  selected='selected' value='3'>3</option>", html);
            Assert.Contains("<option  selected='selected' value='30'>30</option>", html);
            Assert.Contains(">Seminar</textarea>", html);
        }

        [Fact]
        public void ReportListsTheDutiesByDepartment()
        {
            // Empty times are fine when no "Other" slot is given.
            page.InsFacSpAssigns(2, "14/12/2026", "2,", "Invigilation~", "", "");
            page.InsFacSpAssigns(3, "14/12/2026", "Other,", "Seminar~", "3:05 PM", "4:30 PM");
            // Departments 1 and 2 are paired with their names and with employees 2 and 3, each
            // listed under their department.
            string html = page.SpecialAssignmentReport(0, 0, "14/12/2026", new[] { 1, 2 }, new[] { "Computer Science", "Electronics" }, new[] { 2, 3 });
            Assert.Contains("Computer Science</td></tr><tr><td class='cellBorder' align='center'>1</td><td class='cellBorder' align='left'>E101</td>", html);
            Assert.Contains("Electronics</td></tr><tr><td class='cellBorder' align='center'>2</td><td class='cellBorder' align='left'>E201</td>", html);
            // A slot duty prints its start and end times after its text.
            Assert.Contains("Seminar(3:05 PM - 4:30 PM)", html);
            // A date with no duties yields the plain no-data span.
            Assert.Equal("<span >No data found</span>", page.SpecialAssignmentReport(0, 0, "15/12/2026", new[] { 1 }, new[] { "Computer Science" }, new[] { 0 }));
        }

        [Fact]
        public void OwnDutiesNeedALoggedInEmployee()
        {
            // Employee 0 with no session is refused by both the view and the save.
            Assert.Equal("Sorry, your session has expired", page.getSavTable(0, "14/12/2026", true));
            Assert.Equal("Sorry, your session has expired", page.InsFacSpAssigns(0, "14/12/2026", "", "", "", ""));
        }
    }
}
