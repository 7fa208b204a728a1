/*
 * Runs a lesson-plan page for a faculty member. Page_Load either fills a subject list from the
 * current user's subjects or, when a subject id is passed in the query string, stores that id and
 * the session id on lblHead. The page's client script then calls the three Ajax methods to show a
 * plan, save a plan, and list uploaded files. SaveLessonPlan packs the posted values into a
 * one-row DataTable for CAPEmpDAL.saveLPDetails. Only when that save succeeds does it move the
 * matching files from the TempCont folder to the LessonPlan folder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.IO;

public partial class Academics_lpnew : System.Web.UI.Page
{
    private CAPEmpDAL objEmp;
    protected Label lblHead;
    protected DropDownList ddlSubject;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page with the Ajax library so the client script can call the methods
        // marked AjaxMethod below.
        Utility.RegisterTypeForAjax(typeof(Academics_lpnew));

        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "_onBodyLoad()");
            // With no subid in the query string, the page offers a subject picker; otherwise the
            // subject and session come from the query string.
            if (Request.QueryString["subid"] == null)
            {
                int facultyId = 0;
                // Without a session user the faculty id stays 0, and the subjects are still
                // requested for that id.
                if (Session["UserId"] != null)
                    facultyId = Convert.ToInt32(Session["UserId"]);
                objEmp = new CAPEmpDAL();
                string err = "";
                DataTable dt = objEmp.GetEmployeeSubjects(facultyId, ref err);
                ddlSubject.Items.Add(new ListItem("-Select Subject-", "0"));
                // The placeholder sits at index 0, so data row k becomes item k+1; i follows that
                // offset so each title lands on the item just added.
                int i = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    ddlSubject.Items.Add(new ListItem(dr["Subject"].ToString(), dr["SubjectValue"].ToString()));
                    // The tooltip shows the course and semester, for example "CourseName,
                    // SemesterName".
                    ddlSubject.Items[i].Attributes.Add("title", dr["CourseName"].ToString() + ", " + dr["SemesterName"].ToString());
                    i++;
                }
                ddlSubject.Attributes.Add("onchange", "_fillSessions()");
                lblHead.Attributes.Add("name", "");
            }
            else
            {
                lblHead.Attributes.Add("name", Request.QueryString["subid"]);
                lblHead.Attributes.Add("title", Request.QueryString["sessionid"]);
            }
        }
    }

    /// <summary>
    /// Builds and returns the plan for one subject, session and section through
    /// General.ShowLessonPlan; it does not read session state.
    /// </summary>
    [AjaxMethod]
    public string ShowSubjectSessionLessonPlan(int subjectid, int sessionId, int sectionid)
    {
        General grl = new General();
        return grl.ShowLessonPlan(subjectid, sessionId, sectionid);
    }

    /// <summary>
    /// Requests read access to session state, which lets this method check Session["UserId"]; it
    /// returns the DAL's error text, or an empty string on success.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveLessonPlan(int facultyId, int subjectId, int sessionId, string chapter, string part, string[] _arrParms, int sectionid)
    {
        int updatedbyId = 0;
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";
        // A facultyId of 0 means the user is saving their own plan; any other value means the user
        // is saving another faculty's plan and is recorded as UpdatedBy.
        if (facultyId == 0)
            facultyId = Convert.ToInt32(Session["UserId"]);
        else
            updatedbyId = Convert.ToInt32(Session["UserId"]);
        string sbjcUnit = subjectId + "_" + sessionId;
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // The column names and order make up the table shape that saveLPDetails receives.
        DataTable dtLP = new DataTable();
        dtLP.Columns.Add(new DataColumn("FacultyId", typeof(int)));
        dtLP.Columns.Add(new DataColumn("SectionId", typeof(int)));
        dtLP.Columns.Add(new DataColumn("SubjectId", typeof(int)));
        dtLP.Columns.Add(new DataColumn("Unit", typeof(int)));
        dtLP.Columns.Add(new DataColumn("ChapterId", typeof(int)));
        dtLP.Columns.Add(new DataColumn("PartId", typeof(int)));
        dtLP.Columns.Add(new DataColumn("Introduction"));
        dtLP.Columns.Add(new DataColumn("KA"));
        dtLP.Columns.Add(new DataColumn("KB"));
        dtLP.Columns.Add(new DataColumn("KC"));
        dtLP.Columns.Add(new DataColumn("KD"));
        dtLP.Columns.Add(new DataColumn("KE"));
        dtLP.Columns.Add(new DataColumn("KF"));
        dtLP.Columns.Add(new DataColumn("HO"));
        dtLP.Columns.Add(new DataColumn("VA"));
        dtLP.Columns.Add(new DataColumn("PP"));
        dtLP.Columns.Add(new DataColumn("BL1_Sec1"));
        dtLP.Columns.Add(new DataColumn("BL1_Sec2"));
        dtLP.Columns.Add(new DataColumn("BL1_Sec3"));
        dtLP.Columns.Add(new DataColumn("BL1Pages"));
        dtLP.Columns.Add(new DataColumn("BL2_Sec1"));
        dtLP.Columns.Add(new DataColumn("BL2_Sec2"));
        dtLP.Columns.Add(new DataColumn("BL2_Sec3"));
        dtLP.Columns.Add(new DataColumn("BL2Pages"));
        dtLP.Columns.Add(new DataColumn("JL1_Sec1"));
        dtLP.Columns.Add(new DataColumn("JL1_Sec2"));
        dtLP.Columns.Add(new DataColumn("JL1_Sec3"));
        dtLP.Columns.Add(new DataColumn("JL1Pages"));
        dtLP.Columns.Add(new DataColumn("JL2_Sec1"));
        dtLP.Columns.Add(new DataColumn("JL2_Sec2"));
        dtLP.Columns.Add(new DataColumn("JL2_Sec3"));
        dtLP.Columns.Add(new DataColumn("JL2Pages"));
        dtLP.Columns.Add(new DataColumn("IL1_Sec1"));
        dtLP.Columns.Add(new DataColumn("IL1_Sec2"));
        dtLP.Columns.Add(new DataColumn("IL1_Sec3"));
        dtLP.Columns.Add(new DataColumn("IL1Pages"));
        dtLP.Columns.Add(new DataColumn("IL2_Sec1"));
        dtLP.Columns.Add(new DataColumn("IL2_Sec2"));
        dtLP.Columns.Add(new DataColumn("IL2_Sec3"));
        dtLP.Columns.Add(new DataColumn("IL2Pages"));
        dtLP.Columns.Add(new DataColumn("HomeWork"));
        dtLP.Columns.Add(new DataColumn("CRQA"));
        dtLP.Columns.Add(new DataColumn("CRQB"));
        dtLP.Columns.Add(new DataColumn("CRQC"));
        dtLP.Columns.Add(new DataColumn("CRQD"));
        dtLP.Columns.Add(new DataColumn("CRQE"));
        dtLP.Columns.Add(new DataColumn("CRQF"));
        dtLP.Columns.Add(new DataColumn("CRQG"));
        dtLP.Columns.Add(new DataColumn("CRQH"));
        dtLP.Columns.Add(new DataColumn("CRQI"));
        dtLP.Columns.Add(new DataColumn("Chapter"));
        dtLP.Columns.Add(new DataColumn("Part"));
        dtLP.Columns.Add(new DataColumn("UpdatedBy", typeof(int)));
        DataRow dr;
        dr = dtLP.NewRow();
        dr["FacultyId"] = facultyId;
        dr["SectionId"] = sectionid; 
        dr["SubjectId"] = subjectId;
        dr["Unit"] = sessionId;
        // ChapterId and PartId are always 0 here, and the chapter and part travel as text in the
        // Chapter and Part columns.
        dr["ChapterId"] = 0;
        dr["PartId"] = 0;
        // _arrParms needs at least 44 entries. Index 0 is the introduction, 1–6 fill KA–KF, 7–30
        // fill six groups of three sections plus pages, 31 is homework, 32–40 fill CRQA–CRQI, and
        // 41–43 fill HO, VA and PP. A shorter array throws IndexOutOfRangeException before
        // anything is saved.
        dr["Introduction"] = _arrParms[0];
        dr["KA"] = _arrParms[1];
        dr["KB"] = _arrParms[2];
        dr["KC"] = _arrParms[3];
        dr["KD"] = _arrParms[4];
        dr["KE"] = _arrParms[5];
        dr["KF"] = _arrParms[6];
        dr["HO"] = _arrParms[41];
        dr["VA"] = _arrParms[42];
        dr["PP"] = _arrParms[43];
        dr["BL1_Sec1"] = _arrParms[7];
        dr["BL1_Sec2"] = _arrParms[8];
        dr["BL1_Sec3"] = _arrParms[9];
        dr["BL1Pages"] = _arrParms[10];
        dr["BL2_Sec1"] = _arrParms[11];
        dr["BL2_Sec2"] = _arrParms[12];
        dr["BL2_Sec3"] = _arrParms[13];
        dr["BL2Pages"] = _arrParms[14];
        dr["JL1_Sec1"] = _arrParms[15];
        dr["JL1_Sec2"] = _arrParms[16];
        dr["JL1_Sec3"] = _arrParms[17];
        dr["JL1Pages"] = _arrParms[18];
        dr["JL2_Sec1"] = _arrParms[19];
        dr["JL2_Sec2"] = _arrParms[20];
        dr["JL2_Sec3"] = _arrParms[21];
        dr["JL2Pages"] = _arrParms[22];
        dr["IL1_Sec1"] = _arrParms[23];
        dr["IL1_Sec2"] = _arrParms[24];
        dr["IL1_Sec3"] = _arrParms[25];
        dr["IL1Pages"] = _arrParms[26];
        dr["IL2_Sec1"] = _arrParms[27];
        dr["IL2_Sec2"] = _arrParms[28];
        dr["IL2_Sec3"] = _arrParms[29];
        dr["IL2Pages"] = _arrParms[30];
        dr["HomeWork"] = _arrParms[31];
        dr["CRQA"] = _arrParms[32];
        dr["CRQB"] = _arrParms[33];
        dr["CRQC"] = _arrParms[34];
        dr["CRQD"] = _arrParms[35];
        dr["CRQE"] = _arrParms[36];
        dr["CRQF"] = _arrParms[37];
        dr["CRQG"] = _arrParms[38];
        dr["CRQH"] = _arrParms[39];
        dr["CRQI"] = _arrParms[40];
        dr["Chapter"] = chapter;
        dr["Part"] = part;
        // When the user saves their own plan, UpdatedBy stays DBNull.
        if (updatedbyId>0)
        {
            dr["UpdatedBy"] = updatedbyId;
        }
        dtLP.Rows.Add(dr);
        // Marks the row Unchanged before it goes to the DAL.
        dtLP.AcceptChanges();
        string err = objEmp.saveLPDetails(subjectId, sessionId, dtLP,sectionid);
        // Files move only after a successful save, so a failed save leaves them in TempCont.
        if (err == "")
        {
            // Removes any "\ajax" segment from the mapped path, so the folder resolves the same
            // whether or not the request path contains that segment.
            DirectoryInfo tempDir = new DirectoryInfo(Server.MapPath("~/TempCont").Replace(@"\ajax", @"\"));
            DirectoryInfo originalDir = new DirectoryInfo(Server.MapPath("~/LessonPlan").Replace(@"\ajax", @"\"));

            FileInfo[] fi = tempDir.GetFiles("*_"+sbjcUnit+"_*");
            foreach (FileInfo fInfo in fi)
            {
                // Copying with overwrite and then deleting the source moves each file, so a file
                // with the same name in LessonPlan is replaced.
                fInfo.CopyTo(Path.Combine(originalDir.FullName, fInfo.Name), true);
                fInfo.Delete();
            }
        }
        return err;
    }

    /// <summary>
    /// Returns the names of TempCont files that start with strFileName, joined by ", ", or an empty
    /// string if none match.
    /// </summary>
    [AjaxMethod]
    public string getFiles(string strFileName)
    {
        string returnFiles = "";
        DirectoryInfo tempDir = new DirectoryInfo(Server.MapPath("~/TempCont").Replace(@"\ajax", @"\"));
        FileInfo[] fi = tempDir.GetFiles(strFileName + "*");
        foreach (FileInfo fInfo in fi)
        {
            if (returnFiles != "")
                returnFiles = returnFiles + ", " + Path.GetFileName(fInfo.FullName);
            else
                returnFiles = Path.GetFileName(fInfo.FullName);
        }
        return returnFiles;
    }
}
