using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Academics.Tests
{
    /// <summary>The test cluster (scripts/test.sh) emptied and given one class with its staff and students.</summary>
    public static class TestDb
    {
        // Outside a request Mono reads App.config; inside one, the configuration of a web site at .appVPath
        // (its machine-wide part only here). So the connection strings are read before any request is set up.
        public static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["CAPConnection"].ConnectionString;

        public static void Run(string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                new NpgsqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public static void Reset()
        {
            HttpContext.Current = null;
            AppDomain.CurrentDomain.SetData(".appVPath", null);
            Run(@"do $$ begin execute (select 'truncate ' || string_agg(quote_ident(tablename), ', ') || ' restart identity cascade'
                    from pg_tables where schemaname = 'public'); end $$;
                insert into tbldepartments (departmentname) values ('Computer Science'), ('Electronics');
                insert into tblcourses (coursename) values ('B.Tech');
                insert into tblbranches (courseid, branch, departmentid) values (1, 'CSE', 1), (1, 'ECE', 2);
                insert into tblsemesters (courseid, semestername) values (1, 'I');
                insert into tblemployees (employeecode, employeename, departmentid) values ('admin', 'Principal', 1), ('E101', 'Ravi Kumar', 1), ('E201', 'Sita Devi', 2);
                insert into tblstudents (rollno, studentname, courseid, branchid, semesterid, sectionid)
                    values ('26CS001', 'Anil', 1, 1, 1, 1), ('26CS002', 'Bala', 1, 1, 1, 1), ('26CS003', 'Chitra', 1, 1, 1, 1);");
            new NsCAPDAL.CAPAdminDAL().GetCourses();
        }

        /// <summary>A request of its own with an empty session, as the site gives each page call.</summary>
        public static HttpSessionState NewRequest()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            HttpSessionStateContainer session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
            return context.Session;
        }
    }
}
