/*
 * Builds a cascading course, branch, semester and section picker whose lower lists are filled in
 * the browser, not on the server. On first load only the course list is bound from the database.
 * At pre-render, the branch, semester and section tables for course id 0 are serialized, together
 * with the per-level script hooks, into a CBS_init call. Render then registers each of those ids
 * for event validation, so values added by the browser can post back. The ASP subclass creates the
 * four selects and four hidden fields in code and lays them out in a table.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using NsCAPDAL;

/// <summary>
/// The course / branch / semester / section picker that the pages place as a user control. The
/// selects cascade in the browser (Scripts/CourseBranchSemester.js); the hdn*Id fields hold the
/// chosen ids, and each *Methods script runs when its select changes.
/// </summary>
public class CourseBranchSemester : System.Web.UI.UserControl
{
    protected DropDownList courseList, branchList, semesterList, sectionList;
    protected HtmlInputHidden hdnCourseId, hdnBranchId, hdnSemesterId, hdnSectionId;
    protected LiteralControl sectionLabel;
    /// <summary>
    /// Loaded in OnPreRender and read again in Render, so Render depends on pre-render having run
    /// first.
    /// </summary>
    DataSet classes;

    /// <summary>
    /// The hook scripts are stored in view state, so a page that sets them only on first load still
    /// sends them after a postback; a hook that was never set reads as an empty string.
    /// </summary>
    public string CourseMethods { get { return (string)ViewState["CourseMethods"] ?? ""; } set { ViewState["CourseMethods"] = value; } }
    public string BranchMethods { get { return (string)ViewState["BranchMethods"] ?? ""; } set { ViewState["BranchMethods"] = value; } }
    public string SemesterMethods { get { return (string)ViewState["SemesterMethods"] ?? ""; } set { ViewState["SemesterMethods"] = value; } }
    public string SectionMethods { get { return (string)ViewState["SectionMethods"] ?? ""; } set { ViewState["SectionMethods"] = value; } }
    /// <summary>
    /// Reads true when it was never set, so sections are shown by default.
    /// </summary>
    public bool IsShowSection { get { return (bool?)ViewState["IsShowSection"] ?? true; } set { ViewState["IsShowSection"] = value; } }
    public string GroupName { get; set; }

    public DropDownList ddlCourseId { get { return courseList; } }
    public DropDownList ddlBranchId { get { return branchList; } }
    public DropDownList ddlSemesterId { get { return semesterList; } }
    public DropDownList ddlSection { get { return sectionList; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The course list is bound only on first load; after a postback its items come back from
        // view state.
        if (!IsPostBack)
        {
            courseList.DataSource = new CAPAdminDAL().GetCourses();
            courseList.DataTextField = "coursename";
            courseList.DataValueField = "courseid";
            courseList.DataBind();
            // The -1 placeholder matches the -1 that the hidden fields start with, so both mean
            // that no course is chosen.
            courseList.Items.Insert(0, new ListItem("-Select-", "-1"));
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Hides the section select and its label together when sections are not wanted.
        sectionList.Visible = sectionLabel.Visible = IsShowSection;
        classes = new CAPAdminDAL().GetBranchesAndSemestersByCourseId(0);
        // Rows are serialized as positional arrays rather than named objects, e.g. a section row
        // becomes [courseid, branchid, semesterid, noofsections].
        var data = new
        {
            branches = classes.Tables[0].Rows.Cast<DataRow>().Select(r => new object[] { r["courseid"], r["branchid"], r["branch"] }),
            semesters = classes.Tables[1].Rows.Cast<DataRow>().Select(r => new object[] { r["courseid"], r["semesterid"], r["semestername"] }),
            sections = classes.Tables[2].Rows.Cast<DataRow>().Select(r => new object[] { r["courseid"], r["branchid"], r["semesterid"], r["noofsections"] }),
            methods = new { Course = CourseMethods, Branch = BranchMethods, Semester = SemesterMethods, Section = SectionMethods }
        };
        // The include is keyed by type and a fixed name, so several pickers on one page load the
        // script once. The startup call is keyed by ClientID, so it runs once for each picker.
        Page.ClientScript.RegisterClientScriptInclude(typeof(CourseBranchSemester), "cbs", Page.ResolveClientUrl("~/Scripts/CourseBranchSemester.js"));
        Page.ClientScript.RegisterStartupScript(typeof(CourseBranchSemester), ClientID,
            "CBS_init('" + ClientID + "', " + JsonConvert.SerializeObject(data) + ");", true);
    }

    protected override void Render(HtmlTextWriter writer)
    {
        // the selects are filled in the browser, so every id they may post back is valid
        foreach (DataRow row in classes.Tables[0].Rows)
            Page.ClientScript.RegisterForEventValidation(branchList.UniqueID, row["branchid"].ToString());
        // Registering every id from the loaded tables lets a post back any branch or semester the
        // browser could have offered.
        foreach (DataRow row in classes.Tables[1].Rows)
            Page.ClientScript.RegisterForEventValidation(semesterList.UniqueID, row["semesterid"].ToString());
        // Every section value from -1 through 26 is accepted, whatever number of sections a class
        // actually has.
        for (int section = -1; section <= 26; section++)
            Page.ClientScript.RegisterForEventValidation(sectionList.UniqueID, section.ToString());
        base.Render(writer);
    }
}

namespace ASP
{
    /// <summary>The control as the pages declare it; builds its children in code as the classes in ASP/ do.</summary>
    public class coursebranchsemester_ascx : CourseBranchSemester
    {
        /// <summary>
        /// The children are created after the base initialization and in this order, because the
        /// literal markup and the controls together form one table; the hidden fields sit in its
        /// last cell.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            courseList = Select("ddlCourse", "Course");
            branchList = Select("ddlBranch", "Branch");
            semesterList = Select("ddlSem", "Semester");
            sectionList = Select("ddlSection", "Section");
            hdnCourseId = Hidden("hdnCourseId");
            hdnBranchId = Hidden("hdnBranchId");
            hdnSemesterId = Hidden("hdnSemesterId");
            hdnSectionId = Hidden("hdnSectionId");
            Controls.Add(new LiteralControl("<table cellpadding='2' cellspacing='0'><tr><td>Course</td><td>"));
            Controls.Add(courseList);
            Controls.Add(new LiteralControl("</td><td>Branch</td><td>"));
            Controls.Add(branchList);
            Controls.Add(new LiteralControl("</td><td>Semester</td><td>"));
            Controls.Add(semesterList);
            Controls.Add(new LiteralControl("</td><td>"));
            sectionLabel = new LiteralControl("Section ");
            Controls.Add(sectionLabel);
            Controls.Add(sectionList);
            Controls.Add(hdnCourseId);
            Controls.Add(hdnBranchId);
            Controls.Add(hdnSemesterId);
            Controls.Add(hdnSectionId);
            Controls.Add(new LiteralControl("</td></tr></table>"));
        }

        DropDownList Select(string id, string level)
        {
            // Predictable client ids derive each select's rendered id from this control's client
            // id and its own ID.
            DropDownList ddl = new DropDownList { ID = id, ClientIDMode = ClientIDMode.Predictable };
            // On each change, the select passes itself and its level name, such as 'Branch', to
            // the browser handler.
            ddl.Attributes["onchange"] = "CBS_onChange(this, '" + level + "')";
            return ddl;
        }

        HtmlInputHidden Hidden(string id)
        {
            // Hidden fields start at -1, the same no-selection value as the course placeholder.
            return new HtmlInputHidden { ID = id, ClientIDMode = ClientIDMode.Predictable, Value = "-1" };
        }
    }
}
