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
    }
}
