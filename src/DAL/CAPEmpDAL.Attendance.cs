using System;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    public partial class CAPEmpDAL
    {
        /// <summary>The units the employee covered in the subject for the section on the day (dd/MM/yyyy); noofperiods is text ("1,2").</summary>
        public DataTable GetUnitsCoveredForRemarksEntry(int employeeId, int subjectId, int sectionId, string dateOfTeach, bool forRemarks, int sessionNo)
        {
            return DbHelper.Table(@"select serialno, unit, noofperiods, topics, remarks from tblunitscovered
                where employeeid = @emp and subjectid = @su and sectionid = @sec and dateofteach = @day order by serialno",
                "emp", employeeId, "su", subjectId, "sec", sectionId, "day", DateTime.ParseExact(dateOfTeach, "dd/MM/yyyy", CultureInfo.InvariantCulture));
        }
    }
}
