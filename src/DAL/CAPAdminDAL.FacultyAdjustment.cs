/*
 * Reads and saves the faculty adjustments of one class section on one date. The read sends seven
 * queries in one batch. The timetable in force is the selection with the latest wef on or before
 * the date, and its rows for that weekday are widened so that an elective period lists every
 * subject of its group with the section's assigned faculty. The overload with noOfBatches reads
 * the lab batch count first and then calls the plain overload. Saving replaces the detail rows of
 * the listed periods under the date's header row. Deleting removes only the rows whose collection
 * flag matches.
 */
using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    /// <summary>Faculty adjustments: who takes a class's periods on a date in place of its timetable.</summary>
    public partial class CAPAdminDAL
    {
        /// <summary>
        /// For a class on a date: T0 the class's subjects, T1 the departments, T2 who teaches each period by the
        /// timetable in force (an elective period brings every subject of its elective group), T3 the adjustment
        /// saved for the date, T4 the periods, T5 the elective groups, T6 the faculty of the elective subjects.
        /// </summary>
        public DataSet GetDetailsToFacultyAdjustments(int courseId, int branchId, int semesterId, int section, string doa)
        {
            // The CTE tt keeps the rows for the date's ISO weekday (Monday 1 to Sunday 7) from the
            // selection with the greatest wef not after the date, with ties going to the higher
            // selectionid; for example, selections with wef in June and in August give the June
            // one for a date in July. If no selection qualifies, the subquery yields null and T2
            // is empty. The union's second part joins each period's subject to the other subjects
            // of its elective group; a subject without a group matches none, since null never
            // equals null. not exists drops subjects that tt already has for that period, and
            // union removes exact duplicate rows.
            return DbHelper.Set(@"select subjectid as ""SubjectId"", shortform as ""ShortForm"", subjecttype as ""SubjectType"", electiveid as ""ElectiveId""
                    from tblsubjects where courseid = @courseId and branchid = @branchId and semesterid = @semesterId order by subjectid;
                select departmentid as ""DepartmentId"", departmentname as ""DepartmentName"" from tbldepartments order by departmentname;
                with tt as (select t.* from tbltimetable t where t.dayid = extract(isodow from cast(@doa as date)) and t.selectionid =
                        (select selectionid from tbltimetableselection where courseid = @courseId and branchid = @branchId and semesterid = @semesterId
                            and sectionid = @section and wef <= cast(@doa as date) order by wef desc, selectionid desc limit 1))
                select tt.period as ""Period"", tt.batchid as ""BatchId"", tt.subjectid as ""SubjectId"", tt.employeeid as ""EmployeeId"", e.employeename as ""EmployeeName""
                    from tt left join tblemployees e on e.employeeid = tt.employeeid
                union
                select tt.period, tt.batchid, s.subjectid, fa.employeeid, e.employeename from tt
                    join tblsubjects g on g.subjectid = tt.subjectid join tblsubjects s on s.electiveid = g.electiveid
                    left join tblfacultyassigning fa on fa.subjectid = s.subjectid and fa.sectionid = @section
                    left join tblemployees e on e.employeeid = fa.employeeid
                    where not exists (select 1 from tt t2 where t2.period = tt.period and t2.subjectid = s.subjectid)
                order by 1, 2, 3;
                select d.periodid as ""PeriodId"", d.batchid as ""BatchId"", d.subjectid as ""SubjectId"", d.employeeid as ""EmployeeId"",
                        e.employeename as ""EmployeeName"", a.serialno as ""SerialNo""
                    from tblfacultyadjustments a join tblfacultyadjustmentdetails d on d.serialno = a.serialno
                    left join tblemployees e on e.employeeid = d.employeeid
                    where a.branchid = @branchId and a.semesterid = @semesterId and a.sectionid = @section and a.doa = cast(@doa as date)
                    order by d.periodid, d.batchid, d.subjectid;
                select period as ""Period"" from tblperiods where courseid = @courseId and semesterid = @semesterId order by period;
                select distinct electiveid as ""ElectiveId"", 'Elective ' || electiveid as ""ElectiveArea"" from tblsubjects
                    where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and electiveid is not null order by 1;
                select fa.subjectid, fa.employeeid from tblfacultyassigning fa join tblsubjects s on s.subjectid = fa.subjectid
                    where s.courseid = @courseId and s.branchid = @branchId and s.semesterid = @semesterId and fa.sectionid = @section and s.electiveid is not null",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section, "doa", doa);
        }

        /// <summary>As above; noOfBatches becomes the class's number of lab batches.</summary>
        public DataSet GetDetailsToFacultyAdjustments(int courseId, int branchId, int semesterId, int section, string doa, ref int noOfBatches)
        {
            // coalesce(max(...), 0) gives 0 when the section has no lab batch row, so Convert
            // never sees null; when there are several rows, the largest count wins.
            noOfBatches = Convert.ToInt32(DbHelper.Scalar(@"select coalesce(max(noofbatches), 0) from tbllabbatches
                where courseid = @courseId and branchid = @branchId and semesterid = @semesterId and sectionid = @section",
                "courseId", courseId, "branchId", branchId, "semesterId", semesterId, "section", section));
            // The batch count comes from its own statement, run before the data set is read.
            return GetDetailsToFacultyAdjustments(courseId, branchId, semesterId, section, doa);
        }

        /// <summary>
        /// Saves the class's adjustment on the date: the rows of the table replace what was saved for the periods
        /// listed ("p,p,...,0"); collection marks the lab and elective rows. "" = saved.
        /// </summary>
        public string SaveFacultyAdjustment(int serialNo, int branchId, int semesterId, int section, string doa, DataTable adjustments, string periods, bool collection)
        {
            // The rows are fixed in one array so every column array below follows the same order;
            // index i of each array describes row i, which unnest relies on to rebuild the rows.
            DataRow[] rows = adjustments.Rows.Cast<DataRow>().ToArray();
            // Reads a column as ints with DBNull turned into 0; for example, a row without an
            // ElectiveId is stored with electiveid 0, not null. A missing column throws when the
            // arrays are built inside the try.
            Func<string, int[]> column = name => rows.Select(r => r[name] == DBNull.Value ? 0 : Convert.ToInt32(r[name])).ToArray();
            try
            {
                // The steps run in this order. First the header for the branch, semester, section
                // and date is inserted unless it conflicts. Then that header's detail rows for the
                // listed periods are deleted. Then the table's rows are inserted under the
                // header's serialno, each with the same collection flag. unnest zips the arrays by
                // position: periods {2, 3} with subjects {10, 11} become rows (2, 10) and (3, 11).
                // A listed period that has no row in the table ends up with no details. For
                // example, "2,3,0" parses to {2, 3, 0}; a blank or non-numeric entry makes
                // int.Parse throw.
                DbHelper.Execute(@"insert into tblfacultyadjustments (branchid, semesterid, sectionid, doa)
                        values (@branchId, @semesterId, @section, cast(@doa as date)) on conflict do nothing;
                    delete from tblfacultyadjustmentdetails d using tblfacultyadjustments a where d.serialno = a.serialno and a.branchid = @branchId
                        and a.semesterid = @semesterId and a.sectionid = @section and a.doa = cast(@doa as date) and d.periodid = any(@periods);
                    insert into tblfacultyadjustmentdetails (serialno, periodid, subjectid, employeeid, batchid, electiveid, remarks, collection)
                        select a.serialno, x.periodid, x.subjectid, x.employeeid, x.batchid, x.electiveid, x.remarks, @collection
                        from tblfacultyadjustments a, unnest(@periodIds, @subjectIds, @employeeIds, @batchIds, @electiveIds, @remarks)
                            as x(periodid, subjectid, employeeid, batchid, electiveid, remarks)
                        where a.branchid = @branchId and a.semesterid = @semesterId and a.sectionid = @section and a.doa = cast(@doa as date)",
                    "branchId", branchId, "semesterId", semesterId, "section", section, "doa", doa, "collection", collection,
                    "periods", periods.Split(',').Select(int.Parse).ToArray(), "periodIds", column("PeriodId"), "subjectIds", column("SubjectId"),
                    "employeeIds", column("EmployeeId"), "batchIds", column("BatchId"), "electiveIds", column("ElectiveId"),
                    "remarks", rows.Select(r => r["Remarks"] == DBNull.Value ? "" : (string)r["Remarks"]).ToArray());
                // Reached only when the whole batch ran without an exception.
                return "";
            }
            catch (Exception ex)
            {
                // Any failure, whether a bad period list, a missing column or a database error, is
                // returned as the exception text instead of being thrown.
                return ex.Message;
            }
        }

        /// <summary>Deletes the adjustment's theory rows, or with collectionTable its lab and elective rows. "" = deleted.</summary>
        public string DeleteFacultyAdjustment(int serialNo, bool collectionTable)
        {
            // Rows are matched by serial number and flag, so deleting the theory rows leaves the
            // lab and elective rows under the same serial, and the reverse.
            DbHelper.Execute("delete from tblfacultyadjustmentdetails where serialno = @serialNo and collection = @collection",
                "serialNo", serialNo, "collection", collectionTable);
            // "" is returned whenever Execute returns; an exception from it is not caught here and
            // reaches the caller.
            return "";
        }
    }
}
