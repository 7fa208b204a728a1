using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;

namespace NsCAPDAL
{
    /// <summary>Special duties given to faculty in their free periods or a free time slot on a date.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>Fills the list with the departments after "-All-" (0).</summary>
        public void FillDepartments(DropDownList ddl)
        {
            ddl.DataSource = GetDepartments(0);
            ddl.DataTextField = "DepartmentName";
            ddl.DataValueField = "DepartmentId";
            ddl.DataBind();
            ddl.Items.Insert(0, new ListItem("-All-", "0"));
        }

        /// <summary>
        /// A row per period of the day: Status false where the employee teaches then by a timetable in force
        /// (AssignmentDescription tells what), else true with the duty saved for it; last the "Other" row, period 0,
        /// with its times ("9:05 AM").
        /// </summary>
        public DataTable GetSpecialAssignmentsByDateAndEmployee(int employeeId, string date)
        {
            return DbHelper.Table(@"with busy as (select t.period, min(s.shortform || ' (' || b.branch || '-' || sm.semestername || '-' || t0.sectionid || ')') as what
                    from tbltimetableselection t0 join tbltimetable t on t.selectionid = t0.selectionid
                    join tblsubjects s on s.subjectid = t.subjectid join tblbranches b on b.branchid = t0.branchid join tblsemesters sm on sm.semesterid = t0.semesterid
                    where t.employeeid = @employeeId and t.dayid = extract(isodow from cast(@date as date)) and t0.selectionid =
                        (select selectionid from tbltimetableselection x where x.courseid = t0.courseid and x.branchid = t0.branchid and x.semesterid = t0.semesterid
                            and x.sectionid = t0.sectionid and x.wef <= cast(@date as date) order by x.wef desc, x.selectionid desc limit 1)
                    group by t.period)
                select * from (select p.period as ""Period"", busy.period is null as ""Status"", coalesce(busy.what, f.assignmentdescription, '') as ""AssignmentDescription"",
                        '' as ""FromTime"", '' as ""ToTime""
                    from (select distinct period from tblperiods) p left join busy on busy.period = p.period
                    left join tblfacultyspecialassignments f on f.employeeid = @employeeId and f.assignmentdate = cast(@date as date) and f.period = p.period
                union all
                select 0, true, coalesce(max(assignmentdescription), ''), coalesce(max(fromtime), ''), coalesce(max(totime), '') from tblfacultyspecialassignments
                    where employeeid = @employeeId and assignmentdate = cast(@date as date) and period = 0
                ) a order by ""Period"" = 0, ""Period""", "employeeId", employeeId, "date", date);
        }

        /// <summary>Makes the table's rows the employee's special duties on the date. "" = saved.</summary>
        public string InsertFacultySpecialAssignments(int employeeId, string assignmentDate, DataTable assignments)
        {
            DataRow[] rows = assignments.Rows.Cast<DataRow>().ToArray();
            try
            {
                DbHelper.Execute(@"delete from tblfacultyspecialassignments where employeeid = @employeeId and assignmentdate = cast(@date as date);
                    insert into tblfacultyspecialassignments (employeeid, assignmentdate, period, assignmentdescription, fromtime, totime)
                        select @employeeId, cast(@date as date), x.* from unnest(@periods, @descriptions, @fromTimes, @toTimes) as x",
                    "employeeId", employeeId, "date", assignmentDate, "periods", rows.Select(r => Convert.ToInt32(r["Period"])).ToArray(),
                    "descriptions", rows.Select(r => (string)r["AssignmentDescription"]).ToArray(),
                    "fromTimes", rows.Select(r => (string)r["FromTime"]).ToArray(), "toTimes", rows.Select(r => (string)r["ToTime"]).ToArray());
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>The special duties on the date of a department's employees (0 = all) or of one employee (0 = any); null on error.</summary>
        public DataTable GetSpecialAssignments(int departmentId, int employeeId, string assignmentDate)
        {
            try
            {
                return DbHelper.Table(@"select e.employeeid, e.employeecode, e.employeename, e.departmentid, f.period, f.assignmentdescription, f.fromtime, f.totime
                    from tblfacultyspecialassignments f join tblemployees e on e.employeeid = f.employeeid
                    where f.assignmentdate = cast(@date as date) and @departmentId in (0, e.departmentid) and @employeeId in (0, e.employeeid)
                    order by e.employeename, f.period", "departmentId", departmentId, "employeeId", employeeId, "date", assignmentDate);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
