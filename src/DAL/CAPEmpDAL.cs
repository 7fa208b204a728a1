using System.Data;

namespace NsCAPDAL
{
    /// <summary>
    /// Data access for employees and their teaching work. Each page area adds its members in a file
    /// of its own beside this one.
    /// </summary>
    public partial class CAPEmpDAL
    {
        /// <summary>Faculty of the department that the branch belongs to.</summary>
        public DataTable GetEmployeesByBranch(int branchId)
        {
            return DbHelper.Table(@"select e.employeeid as ""EmployeeId"", e.employeename as ""EmployeeName"" from tblemployees e
                join tblbranches b on b.departmentid = e.departmentid where b.branchid = @branchId order by e.employeename",
                "branchId", branchId);
        }

        /// <summary>The employees of a department (0 = every department) of a type: 'T' teaching, 'N' non-teaching.</summary>
        public DataTable GetEmployeeList(int departmentId, char employeeType)
        {
            return DbHelper.Table(@"select e.employeeid as ""EmployeeId"", e.employeecode as ""EmployeeCode"", e.employeename as ""EmployeeName"",
                    e.departmentid as ""DepartmentId"", d.departmentname as ""DepartmentName"", e.designation as ""Designation""
                from tblemployees e left join tbldepartments d on d.departmentid = e.departmentid
                where @departmentId in (0, e.departmentid) and e.employeetype = @type order by e.employeename",
                "departmentId", departmentId, "type", employeeType.ToString());
        }
    }
}
