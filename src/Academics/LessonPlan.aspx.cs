/*
 * Code-behind for a lesson-plan page where a signed-in faculty member picks a subject, then a
 * unit, chapter and part, and edits or prints a lesson plan for that selection. Page_Load fills
 * the subject list on first load. Every other step runs as an Ajax.NET method that the browser
 * calls and that returns an HTML fragment or a status string. The client passes the selected
 * subject as a '~'-separated value: index 0 is the subject id, index 2 the unit count and index 3
 * the section id. The faculty id always comes from Session["UserId"]. Attachments are matched by a
 * key built from all six ids, which moves files from TempCont into LessonPlan.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using NsCAPDAL;

public partial class Academics_LessonPlan : System.Web.UI.Page
{
    /// <summary>
    /// Subject selector whose item values carry the '~'-separated subject string that every Ajax
    /// method below splits. Its list items come from the data layer on first load only and are kept
    /// across postbacks by view state.
    /// </summary>
    protected DropDownList ddlSubjects;

    /// <summary>
    /// Runs on every request. The Ajax registration and the first onchange handler are applied each
    /// time, while data binding, the body onload hook and the session reset happen only on the
    /// first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with Ajax.NET so the client-side proxies for the
        // [Ajax.AjaxMethod] members below are emitted. It must run on every request, postbacks
        // included, or the browser loses those proxies.
        Ajax.Utility.RegisterTypeForAjax(typeof(Academics_LessonPlan));
        // This handler stays in effect only on postbacks. On the first load the later Add for the
        // same key replaces it, because AttributeCollection.Add overwrites an existing key.
        ddlSubjects.Attributes.Add("onchange", "showData(this.value)");
        // Binding only when not a postback keeps the list and its placeholder from being rebuilt
        // and duplicated on every round trip.
        if (!IsPostBack)
        {
            CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
            string strErrMsg = "";
            // With no UserId in session, the ?? fallback passes "0", so the data layer is asked
            // for faculty 0 instead of Convert throwing. Any error text returned through strErrMsg
            // is not inspected here.
            ddlSubjects.DataSource = objCAPEmpDAL.GetEmployeeSubjects(Convert.ToInt32(Session["UserId"] ?? "0"), ref strErrMsg);
            ddlSubjects.DataBind();
            // Inserted after DataBind so the placeholder survives binding. Its value "0" has no
            // '~' parts, so choosing it and calling the Ajax methods would fail at the index-3
            // lookup.
            ddlSubjects.Items.Insert(0, new ListItem("-Select Subject-", "0"));
            // Replaces the showData handler set above for this first response, so choosing a
            // subject calls FillUnits on the client.
            ddlSubjects.Attributes.Add("onchange", "FillUnits()");

            //Adding onload event to the body tag
            HtmlGenericControl objBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            // FindControl returns null if the master page has no control named "MasterBody", and
            // the cast would then lead to a NullReferenceException here. The master must expose
            // that body element as an HtmlGenericControl.
            objBody.Attributes.Add("onload", "_onBodyLoad()");

            // Clears these three session keys when the page is first opened, so no values from an
            // earlier visit remain in them for this page.
            Session["FacultyId"] = null;
            Session["SubjectId"] = null;
            Session["SectionId"] = null;
        }
    }

    /// <summary>
    /// Creates a chapter under the selected subject, section and unit for the current faculty and
    /// returns the data layer's string result to the browser unchanged. Session access is
    /// read-only, which is enough to read UserId.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string InsertChapter(string SubjetValue, int UnitId, string ChapterName)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        // Split must yield at least four parts, or the index-3 access below throws
        // IndexOutOfRangeException. For a value such as "21~x~5~3", the subject is 21 and the
        // section is 3.
        string[] strSubjectValue = SubjetValue.Split('~');
        // Convert.ToInt32 on a null object returns 0, so an expired session is sent to the data
        // layer as faculty 0 rather than raising an error here.
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        // Int32.Parse throws FormatException on a non-numeric part, and that exception ends the
        // Ajax call.
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);

        // The data layer takes the section id before the subject id, the reverse of their order in
        // the '~' string. Keep this order if either side changes.
        string strRes = objCAPEmpDAL.SaveDeleteLPChapter(intFacultyId, intSectionId, intSubjectId, UnitId, ChapterName);
        return strRes;
    }

    /// <summary>
    /// Deletes one chapter by id for the current faculty. Unlike the insert and fill methods, it
    /// checks the session first and returns a readable message instead of calling the data layer
    /// with faculty 0.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string DeleteChapter(int chapterId)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        // Returning a message string, not throwing, lets the client show it in the same place it
        // shows the data layer's result.
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";

        // The faculty id goes along with the chapter id, so the data layer receives both values
        // for the delete.
        return objCAPEmpDAL.DeleteLPChapter(chapterId, Convert.ToInt32(Session["UserId"]));
    }

    /// <summary>
    /// Builds the unit dropdown purely from the unit count carried in the subject value. No
    /// database lookup happens here.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillUnits(string SubjectValue)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        string[] strSubjectValue = SubjectValue.Split('~');
        // Index 2 holds the number of units. A value of 0 or any negative number makes the loop
        // below emit no options, leaving only the "-Select-" entry.
        int intNoUnits = int.Parse(strSubjectValue[2]);


        StringBuilder strvalue = new StringBuilder();
        // The id 'ddlUnits' and the FillChapters() handler are what the client script uses to
        // continue the unit, chapter, part chain. Renaming either breaks the next step.
        strvalue.Append("<select id='ddlUnits' style='width: 50%' onchange='FillChapters()'>");
        strvalue.Append("<option value='0'>-Select-</option>");
        // Option values run from 1 to the count. For example, a count of 3 produces values 1, 2
        // and 3 shown as "Unit - 1" to "Unit - 3", with 0 reserved for the placeholder.
        for (int i = 1; i <= intNoUnits; i++)
        {
            strvalue.Append("<option value='" + i.ToString() + "'>Unit - " + i.ToString() + "</option>");
        }
        strvalue.Append("</select>");
        return strvalue.ToString();
    }

    /// <summary>
    /// Returns a chapter dropdown for the selected subject, section and unit, filled from the data
    /// layer and always starting with a "-Select-" option of value 0.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillChapters(string SubjectValue, int UnitId)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        string[] strSubjectValue = SubjectValue.Split('~');
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);

        // Expects rows with ChapterId and ChapterName columns. A missing column would throw when
        // the rows are read below.
        DataTable dtbRes = objCAPEmpDAL.getLPChapter(intFacultyId, intSectionId, intSubjectId, UnitId);

        StringBuilder strvalue = new StringBuilder();
        strvalue.Append("<select id='ddlChapters' style='width: 100%' onchange='FillParts()'>");
        strvalue.Append("<option value='0'>-Select-</option>");

        // A null or empty result still yields a valid select holding only the placeholder, so the
        // client can replace its dropdown either way.
        if (dtbRes != null && dtbRes.Rows.Count > 0)
        {
            foreach (DataRow drw in dtbRes.Rows)
            {
                // Only the display name is HTML-encoded. The id is written into the value
                // attribute as the data layer returns it.
                strvalue.Append("<option value='" + drw["ChapterId"] + "'>" + HttpUtility.HtmlEncode(drw["ChapterName"].ToString()) + "</option>");

            }
        }
        strvalue.Append("</select>");
        return strvalue.ToString();
    }

    /// <summary>
    /// Saves a part under the given chapter and returns the data layer's string result. The text
    /// parameter named ChapterName is passed on as the part's name.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string InsertDeletePart(string SubjetValue, int UnitId, int ChapterId, string ChapterName)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        string[] strSubjectValue = SubjetValue.Split('~');
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);
        // As with chapters, the section id comes before the subject id, followed by unit, chapter
        // and the name.
        string strRes = objCAPEmpDAL.SaveDeleteLPPart(intFacultyId, intSectionId, intSubjectId, UnitId, ChapterId, ChapterName);
        return strRes;
    }

    /// <summary>
    /// Deletes one part by id. It has the same session guard as DeleteChapter, so a missing UserId
    /// returns the message without a data-layer call.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string DeletePart(int partId)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        if (Session["UserId"] == null)
            return "Session expired. Please login again.";

        // The faculty id is sent with the part id, just as in DeleteChapter.
        return objCAPEmpDAL.DeleteLPPart(partId, Convert.ToInt32(Session["UserId"]));
    }

    /// <summary>
    /// Last link of the dropdown chain. It returns the parts for a chapter, and the select it emits
    /// has no onchange handler.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillParts(string SubjectValue, int UnitId, int ChapterId)
    {
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        string[] strSubjectValue = SubjectValue.Split('~');
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);

        // Expects PartId and PartName columns in the returned table.
        DataTable dtbRes = objCAPEmpDAL.getLPPart(intFacultyId, intSectionId, intSubjectId, UnitId, ChapterId);

        StringBuilder strvalue = new StringBuilder();
        // The client reads the selected part from the element id 'ddlParts'.
        strvalue.Append("<select id='ddlParts' style='width: 100%'>");
        strvalue.Append("<option value='0'>-Select-</option>");

        if (dtbRes != null && dtbRes.Rows.Count > 0)
        {
            foreach (DataRow drw in dtbRes.Rows)
            {
                // Same encoding rule as chapters: the name is encoded, the id is written as given.
                strvalue.Append("<option value='" + drw["PartId"] + "'>" + HttpUtility.HtmlEncode(drw["PartName"].ToString()) + "</option>");

            }
        }
        strvalue.Append("</select>");
        return strvalue.ToString();
    }


    /// <summary>
    /// Lays out one lesson-plan record in a single-row DataTable from the positional _arrParms
    /// array, then moves any attachments staged in TempCont for this selection into LessonPlan. It
    /// returns strRes, which is an empty string on this path.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveLessonPlan(string SubjectValue, int UnitId, int ChapterId, int PartId, string[] _arrParms)
    {
        // Subject and section come from indexes 0 and 3 of the '~' string, as in the other
        // methods, so it needs at least four parts.
        string[] strSubjectValue = SubjectValue.Split('~');
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);
        // The attachment key joins faculty, subject, section, unit, chapter and part with
        // underscores. For example, 12, 7, 3, 2, 15 and 4 give "12_7_3_2_15_4". ShowLessonPlan
        // builds the identical key for its Attach links, so the two formats must stay in step.
        string strExt = intFacultyId + "_" + intSubjectId
           + "_" + intSectionId + "_" + UnitId
           + "_" + ChapterId + "_" + PartId;
        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        // The six id columns are Int32 and every content column is a string. The column names
        // match the names ShowLessonPlan reads back from its row.
        DataTable dtbTemp = new DataTable();
        dtbTemp.Columns.Add("FacultyId", typeof(System.Int32));
        dtbTemp.Columns.Add("SectionId", typeof(System.Int32));
        dtbTemp.Columns.Add("SubjectId", typeof(System.Int32));
        dtbTemp.Columns.Add("Unit", typeof(System.Int32));
        dtbTemp.Columns.Add("ChapterId", typeof(System.Int32));
        dtbTemp.Columns.Add("PartId", typeof(System.Int32));
        dtbTemp.Columns.Add("Introduction", typeof(string));
        dtbTemp.Columns.Add("KA", typeof(string));
        dtbTemp.Columns.Add("KB", typeof(string));
        dtbTemp.Columns.Add("KC", typeof(string));
        dtbTemp.Columns.Add("KD", typeof(string));
        dtbTemp.Columns.Add("KE", typeof(string));
        dtbTemp.Columns.Add("KF", typeof(string));
        dtbTemp.Columns.Add("HO", typeof(string));
        dtbTemp.Columns.Add("VA", typeof(string));
        dtbTemp.Columns.Add("PP", typeof(string));
        dtbTemp.Columns.Add("BL1_Sec1", typeof(string));
        dtbTemp.Columns.Add("BL1_Sec2", typeof(string));
        dtbTemp.Columns.Add("BL1_Sec3", typeof(string));
        dtbTemp.Columns.Add("BL1Pages", typeof(string));
        dtbTemp.Columns.Add("BL2_Sec1", typeof(string));
        dtbTemp.Columns.Add("BL2_Sec2", typeof(string));
        dtbTemp.Columns.Add("BL2_Sec3", typeof(string));
        dtbTemp.Columns.Add("BL2Pages", typeof(string));
        dtbTemp.Columns.Add("JL1_Sec1", typeof(string));
        dtbTemp.Columns.Add("JL1_Sec2", typeof(string));
        dtbTemp.Columns.Add("JL1_Sec3", typeof(string));
        dtbTemp.Columns.Add("JL1Pages", typeof(string));
        dtbTemp.Columns.Add("JL2_Sec1", typeof(string));
        dtbTemp.Columns.Add("JL2_Sec2", typeof(string));
        dtbTemp.Columns.Add("JL2_Sec3", typeof(string));
        dtbTemp.Columns.Add("JL2Pages", typeof(string));
        dtbTemp.Columns.Add("IL1_Sec1", typeof(string));
        dtbTemp.Columns.Add("IL1_Sec2", typeof(string));
        dtbTemp.Columns.Add("IL1_Sec3", typeof(string));
        dtbTemp.Columns.Add("IL1Pages", typeof(string));
        dtbTemp.Columns.Add("IL2_Sec1", typeof(string));
        dtbTemp.Columns.Add("IL2_Sec2", typeof(string));
        dtbTemp.Columns.Add("IL2_Sec3", typeof(string));
        dtbTemp.Columns.Add("IL2Pages", typeof(string));
        dtbTemp.Columns.Add("HomeWork", typeof(string));
        dtbTemp.Columns.Add("CRQA", typeof(string));
        dtbTemp.Columns.Add("CRQB", typeof(string));
        dtbTemp.Columns.Add("CRQC", typeof(string));
        dtbTemp.Columns.Add("CRQD", typeof(string));
        dtbTemp.Columns.Add("CRQE", typeof(string));
        dtbTemp.Columns.Add("CRQF", typeof(string));
        dtbTemp.Columns.Add("CRQG", typeof(string));
        dtbTemp.Columns.Add("CRQH", typeof(string));
        dtbTemp.Columns.Add("CRQI", typeof(string));

        // Assigning an int to an Int32 column and a string to a string column needs no conversion.
        // A null array element is also accepted because these columns allow nulls by default.
        DataRow drwTemp = dtbTemp.NewRow();
        drwTemp["FacultyId"] = intFacultyId;
        drwTemp["SectionId"] = intSectionId;
        drwTemp["SubjectId"] = intSubjectId;
        drwTemp["Unit"] = UnitId;
        drwTemp["ChapterId"] = ChapterId;
        drwTemp["PartId"] = PartId;
        // _arrParms is positional. Index 0 is the introduction, 1 to 6 the key concepts, 7 to 30
        // the book, journal and internet leads, 31 the homework and 32 to 40 the quiz items. The
        // client must send them in exactly this order.
        drwTemp["Introduction"] = _arrParms[0];
        drwTemp["KA"] = _arrParms[1];
        drwTemp["KB"] = _arrParms[2];
        drwTemp["KC"] = _arrParms[3];
        drwTemp["KD"] = _arrParms[4];
        drwTemp["KE"] = _arrParms[5];
        drwTemp["KF"] = _arrParms[6];
        // Handouts, visual aid and PowerPoint sit at the end, at indexes 41 to 43. The array
        // therefore needs at least 44 elements, or the lookup throws IndexOutOfRangeException.
        drwTemp["HO"] = _arrParms[41];
        drwTemp["VA"] = _arrParms[42];
        drwTemp["PP"] = _arrParms[43];
        // Each lead group takes four consecutive slots: three text sections followed by the pages
        // value. Book lead 1 uses 7 to 10, book lead 2 uses 11 to 14, and so on up to internet
        // lead 2 at 27 to 30.
        drwTemp["BL1_Sec1"] = _arrParms[7];
        drwTemp["BL1_Sec2"] = _arrParms[8];
        drwTemp["BL1_Sec3"] = _arrParms[9];
        drwTemp["BL1Pages"] = _arrParms[10];
        drwTemp["BL2_Sec1"] = _arrParms[11];
        drwTemp["BL2_Sec2"] = _arrParms[12];
        drwTemp["BL2_Sec3"] = _arrParms[13];
        drwTemp["BL2Pages"] = _arrParms[14];
        drwTemp["JL1_Sec1"] = _arrParms[15];
        drwTemp["JL1_Sec2"] = _arrParms[16];
        drwTemp["JL1_Sec3"] = _arrParms[17];
        drwTemp["JL1Pages"] = _arrParms[18];
        drwTemp["JL2_Sec1"] = _arrParms[19];
        drwTemp["JL2_Sec2"] = _arrParms[20];
        drwTemp["JL2_Sec3"] = _arrParms[21];
        drwTemp["JL2Pages"] = _arrParms[22];
        drwTemp["IL1_Sec1"] = _arrParms[23];
        drwTemp["IL1_Sec2"] = _arrParms[24];
        drwTemp["IL1_Sec3"] = _arrParms[25];
        drwTemp["IL1Pages"] = _arrParms[26];
        drwTemp["IL2_Sec1"] = _arrParms[27];
        drwTemp["IL2_Sec2"] = _arrParms[28];
        drwTemp["IL2_Sec3"] = _arrParms[29];
        drwTemp["IL2Pages"] = _arrParms[30];
        drwTemp["HomeWork"] = _arrParms[31];
        drwTemp["CRQA"] = _arrParms[32];
        drwTemp["CRQB"] = _arrParms[33];
        drwTemp["CRQC"] = _arrParms[34];
        drwTemp["CRQD"] = _arrParms[35];
        drwTemp["CRQE"] = _arrParms[36];
        drwTemp["CRQF"] = _arrParms[37];
        drwTemp["CRQG"] = _arrParms[38];
        drwTemp["CRQH"] = _arrParms[39];
        drwTemp["CRQI"] = _arrParms[40];
        dtbTemp.Rows.Add(drwTemp);
        // AcceptChanges changes the new row's state from Added to Unchanged. A DataAdapter-style
        // update that looks for added rows would then skip it.
        dtbTemp.AcceptChanges();
        string strRes = String.Empty;
        // strRes was just set to String.Empty, so the file move below runs each time this method
        // completes.
        if (strRes == "")
        {
            //Move files
            DirectoryInfo dir = new DirectoryInfo(Server.MapPath("~/TempCont").Replace("\\ajax", "\\"));
            // The same "\ajax" segment removal is applied to the destination as to the source, so
            // both folders are resolved the same way.
            DirectoryInfo dirDest = new DirectoryInfo(Server.MapPath("~/LessonPlan").Replace("\\ajax", "\\"));
            // The pattern needs underscores on both sides of the key. With key "12_7_3_2_15_4", a
            // file such as "HO_12_7_3_2_15_4_notes.doc" matches, but a name ending right after the
            // key does not.
            FileInfo[] files = dir.GetFiles("*_" + strExt + "_*");
            foreach (FileInfo file in files)
            {
                // CopyTo without the overwrite flag throws IOException if LessonPlan already has a
                // file of that name. That exception ends the method, and the source file stays in
                // TempCont.
                file.CopyTo(Path.Combine(dirDest.FullName, file.Name));
                // The delete runs only after a successful copy, so a failed copy never loses the
                // staged file.
                file.Delete();
            }
        }
        // The client receives the empty string, because strRes is not changed after its
        // initialisation.
        return strRes;
    }

    /// <summary>
    /// Builds the lesson-plan editor as HTML. When dtbLP holds data, this is an editable form
    /// followed by a hidden printable copy of the same fields; otherwise it is a "no data" message.
    /// The Allow flags come from the client.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string ShowLessonPlan(string SubjectValue, int UnitId, int ChapterId, int PartId, bool AllowNew, bool AllowEdit, bool AllowDelete)
    {

        CAPEmpDAL objCAPEmpDAL = new CAPEmpDAL();
        string[] strSubjectValue = SubjectValue.Split('~');
        int intFacultyId = Convert.ToInt32(Session["UserId"]);
        int intSubjectId = System.Int32.Parse(strSubjectValue[0]);
        int intSectionId = System.Int32.Parse(strSubjectValue[3]);
        // Same six-part underscore key as in SaveLessonPlan. It is embedded in each Attach link so
        // the upload window stores files under a name SaveLessonPlan can later match.
        string strExt = intFacultyId + "_" + intSubjectId
           + "_" + intSectionId + "_" + UnitId
           + "_" + ChapterId + "_" + PartId;
        // The rendering branch below depends on this table. Only its first row is read, and it
        // must carry every column listed in the assignments, including Unit, ChapterName and
        // PartName.
        DataTable dtbLP = null;
        StringBuilder strvalue = new StringBuilder();
        // bFlg records whether a saved row was found. It decides between an Update-plus-Print
        // button row and a plain Save button.
        bool bFlg = false;
        if (dtbLP != null)
        {
            // Every field starts as an empty string, so an empty table still renders a blank form
            // with empty inputs instead of failing on nulls.
            string strUnit = "";
            string strChapter = "";
            string strPart = "";
            string strIntroduction = "";
            string strKeyConceptsA = "";
            string strKeyConceptsB = "";
            string strKeyConceptsC = "";
            string strKeyConceptsD = "";
            string strKeyConceptsE = "";
            string strKeyConceptsF = "";
            string strHandouts = "";
            string strVisualAid = "";
            string strPowerPoint = "";
            string strBookLeads1 = "";
            string strBookLeads2 = "";
            string strBookLeads3 = "";
            string strBookLeads4 = "";
            string strBookLeads5 = "";
            string strBookLeads6 = "";
            string strBookLeads7 = "";
            string strBookLeads8 = "";
            string strJournalLeads1 = "";
            string strJournalLeads2 = "";
            string strJournalLeads3 = "";
            string strJournalLeads4 = "";
            string strJournalLeads5 = "";
            string strJournalLeads6 = "";
            string strJournalLeads7 = "";
            string strJournalLeads8 = "";
            string strInternetLeads1 = "";
            string strInternetLeads2 = "";
            string strInternetLeads3 = "";
            string strInternetLeads4 = "";
            string strInternetLeads5 = "";
            string strInternetLeads6 = "";
            string strInternetLeads7 = "";
            string strInternetLeads8 = "";
            string strHomeWork = "";
            string strClassRoomQuizA = "";
            string strClassRoomQuizB = "";
            string strClassRoomQuizC = "";
            string strClassRoomQuizD = "";
            string strClassRoomQuizE = "";
            string strClassRoomQuizF = "";
            string strClassRoomQuizG = "";
            string strClassRoomQuizH = "";
            string strClassRoomQuizI = "";

            // Only the first row is used. Any further rows for the same key are ignored.
            if (dtbLP.Rows.Count > 0)
            {
                bFlg = true;
                // ToString on a DBNull value yields an empty string, so null database fields
                // appear as empty inputs.
                DataRow drwLP = dtbLP.Rows[0];
                strUnit = drwLP["Unit"].ToString();
                strChapter = drwLP["ChapterName"].ToString();
                strPart = drwLP["PartName"].ToString();
                strIntroduction = drwLP["Introduction"].ToString();
                strKeyConceptsA = drwLP["KA"].ToString();
                strKeyConceptsB = drwLP["KB"].ToString();
                strKeyConceptsC = drwLP["KC"].ToString();
                strKeyConceptsD = drwLP["KD"].ToString();
                strKeyConceptsE = drwLP["KE"].ToString();
                strKeyConceptsF = drwLP["KF"].ToString();
                strHandouts = drwLP["HO"].ToString();
                strVisualAid = drwLP["VA"].ToString();
                strPowerPoint = drwLP["PP"].ToString();
                strBookLeads1 = drwLP["BL1_Sec1"].ToString();
                strBookLeads2 = drwLP["BL1_Sec2"].ToString();
                strBookLeads3 = drwLP["BL1_Sec3"].ToString();
                strBookLeads4 = drwLP["BL1Pages"].ToString();
                strBookLeads5 = drwLP["BL2_Sec1"].ToString();
                strBookLeads6 = drwLP["BL2_Sec2"].ToString();
                strBookLeads7 = drwLP["BL2_Sec3"].ToString();
                strBookLeads8 = drwLP["BL2Pages"].ToString();
                strJournalLeads1 = drwLP["JL1_Sec1"].ToString();
                strJournalLeads2 = drwLP["JL1_Sec2"].ToString();
                strJournalLeads3 = drwLP["JL1_Sec3"].ToString();
                strJournalLeads4 = drwLP["JL1Pages"].ToString();
                strJournalLeads5 = drwLP["JL2_Sec1"].ToString();
                strJournalLeads6 = drwLP["JL2_Sec2"].ToString();
                strJournalLeads7 = drwLP["JL2_Sec3"].ToString();
                strJournalLeads8 = drwLP["JL2Pages"].ToString();
                strInternetLeads1 = drwLP["IL1_Sec1"].ToString();
                strInternetLeads2 = drwLP["IL1_Sec2"].ToString();
                strInternetLeads3 = drwLP["IL1_Sec3"].ToString();
                strInternetLeads4 = drwLP["IL1Pages"].ToString();
                strInternetLeads5 = drwLP["IL2_Sec1"].ToString();
                strInternetLeads6 = drwLP["IL2_Sec2"].ToString();
                strInternetLeads7 = drwLP["IL2_Sec3"].ToString();
                strInternetLeads8 = drwLP["IL2Pages"].ToString();
                strHomeWork = drwLP["HomeWork"].ToString();
                strClassRoomQuizA = drwLP["CRQA"].ToString();
                strClassRoomQuizB = drwLP["CRQB"].ToString();
                strClassRoomQuizC = drwLP["CRQC"].ToString();
                strClassRoomQuizD = drwLP["CRQD"].ToString();
                strClassRoomQuizE = drwLP["CRQE"].ToString();
                strClassRoomQuizF = drwLP["CRQF"].ToString();
                strClassRoomQuizG = drwLP["CRQG"].ToString();
                strClassRoomQuizH = drwLP["CRQH"].ToString();
                strClassRoomQuizI = drwLP["CRQI"].ToString();
            }
            // The editable form numbers its sections from 4 to 13. Sections 1 to 3 (unit, chapter,
            // part) appear only in the print copy, because the dropdowns already show them here.
            strvalue.Append("<table width='100%' border='0' cellspacing='0' cellpadding='0' >");
            strvalue.Append("<tr>");
            strvalue.Append("<td><table width='100%' border='0' cellspacing='0' cellpadding='3'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td colspan='4' align='center'><strong>LESSON PLAN</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='5%'>&nbsp;</td>");
            strvalue.Append("<td width='17%'>&nbsp;</td>");
            strvalue.Append("<td  width='78%'colspan='2'>&nbsp;</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>4</td>");
            strvalue.Append("<td colspan='3'  align='left'><strong>Introduction, need and benefits of this session </strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>&nbsp;</td>");
            strvalue.Append("<td colspan='3'  align='left'>");
            // The introduction is placed directly between the textarea tags, so any markup
            // characters in it are passed to the browser as they are.
            strvalue.Append("<textarea name='txtIntro' cols='80' rows='5'  id='txtIntro'>" + strIntroduction + "</textarea>");
            strvalue.Append("</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>5</td>");
            strvalue.Append("<td colspan='3' align='left'> <strong>Key Concepts</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>&nbsp;</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='3%' align='center'><strong>A</strong></td>");
            // Key concept values go into single-quoted value attributes. The input ids such as
            // txtKC_A are what the client reads when it collects _arrParms for saving.
            strvalue.Append("<td width='97%' align='left'><input name='txtKC_A' type='text'  id='txtKC_A' size='100' maxlength='150' value='" + strKeyConceptsA + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>B</strong></td>");
            strvalue.Append("<td  align='left'><input name='txtKC_B' type='text' id='txtKC_B' size='100' maxlength='150' value='" + strKeyConceptsB + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>C</strong></td>");
            strvalue.Append("<td align='left'><input name='txtKC_C' type='text' id='txtKC_C' size='100' maxlength='150' value='" + strKeyConceptsC + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>D</strong></td>");
            strvalue.Append("<td align='left'><input name='txtKC_D' type='text' id='txtKC_D' size='100' maxlength='150' value='" + strKeyConceptsD + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>E</strong></td>");
            strvalue.Append("<td align='left'><input name='txtKC_E' type='text' id='txtKC_E' size='100' maxlength='150' value='" + strKeyConceptsE + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>F</strong></td>");
            strvalue.Append("<td align='left'><input name='txtKC_F' type='text' id='txtKC_F' size='100' maxlength='150' value='" + strKeyConceptsF + "'  /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>6</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Handouts prepared</strong></td>");
            // The first argument tags the attachment type and the second is the selection key.
            // Together they let the upload window name the file so that SaveLessonPlan's "*_key_*"
            // pattern and getFiles can find it.
            strvalue.Append("<td width='16%'><a href='#' onclick=\"OpenPhotoWindow('HO','" + strExt + "')\" class='spanLink' alt='Click Here To Upload'>Attach..</a></td>");
            // divHO shows the stored handouts text and can be refreshed by the client after an
            // upload.
            strvalue.Append("<td><div id='divHO'>" + strHandouts + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>7</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Visual Aid Prepared</strong></td>");
            strvalue.Append("<td width='16%'> <a href='#' onclick=\"OpenPhotoWindow('VA','" + strExt + "')\" class='spanLink' alt='Click Here To Upload'>Attach..</a></td>");
            strvalue.Append("<td><div id='divVA'>" + strVisualAid + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>8</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Power Point Presentation</strong></td>");
            // The PowerPoint link passes 'PPT' and targets divPPT, while the saved column is named
            // PP.
            strvalue.Append("<td width='16%'> <a href='#' onclick=\"OpenPhotoWindow('PPT','" + strExt + "')\" class='spanLink' alt='Click Here To Upload'>Attach..</a></td>");
            strvalue.Append("<td><div id='divPPT'>" + strPowerPoint + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>9</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Book Leads</strong></td>");
            strvalue.Append("<td width='16%'>&nbsp;</td>");
            strvalue.Append("<td width='26%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            // Each lead row has three section inputs and a pages input. The ids follow the
            // XLn_SecN / XLn_Pages pattern that lines up with the four-slot groups in
            // SaveLessonPlan's array.
            strvalue.Append("<td><input type='text' id='txtBL1_Sec1' size='30'  value='" + strBookLeads1 + "'  /></td>");
            strvalue.Append("<td align='center' ><input type='text' id='txtBL1_Sec2' size='20'   value='" + strBookLeads2 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtBL1_Sec3' size='25'  value='" + strBookLeads3 + "'  /></td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td><input type='text' id='txtBL1_Pages' size='15'   value='" + strBookLeads4 + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td><input type='text' id='txtBL2_Sec1' size='30'   value='" + strBookLeads5 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtBL2_Sec2' size='20'   value='" + strBookLeads6 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtBL2_Sec3' size='25'   value='" + strBookLeads7 + "' /></td>");
            strvalue.Append("<td align='right'>Pages </td>");
            strvalue.Append("<td><input type='text' id='txtBL2_Pages' size='15'  value='" + strBookLeads8 + "'  /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");

            // Same layout as the book leads, with ids prefixed txtJL.
            strvalue.Append("<td valign='top'>10</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Jounal Leads</strong></td>");
            strvalue.Append("<td width='16%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='26%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td><input type='text' id='txtJL1_Sec1' size='30'  value='" + strJournalLeads1 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtJL1_Sec2' size='20'  value='" + strJournalLeads2 + "'  /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtJL1_Sec3' size='25'  value='" + strJournalLeads3 + "' /></td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td><input type='text' id='txtJL1_Pages' size='15'  value='" + strJournalLeads4 + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td><input type='text' id='txtJL2_Sec1' size='30'  value='" + strJournalLeads5 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtJL2_Sec2' size='20' value='" + strJournalLeads6 + "'  /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtJL2_Sec3' size='25'  value='" + strJournalLeads7 + "' /></td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td><input type='text' id='txtJL2_Pages' size='15'  value='" + strJournalLeads8 + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>11</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Internet  Leads</strong></td>");
            strvalue.Append("<td width='16%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='26%'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            // Same four-input layout for internet leads, ids prefixed txtIL.
            strvalue.Append("<td align='left'><input type='text' id='txtIL1_Sec1' size='30' value='" + strInternetLeads1 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtIL1_Sec2' size='20'  value='" + strInternetLeads2 + "' /></td>");
            strvalue.Append("<td><input type='text' id='txtIL1_Sec3' size='25' value='" + strInternetLeads3 + "'  /></td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td><input type='text' id='txtIL1_Pages' size='15' value='" + strInternetLeads4 + "'  /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td><input type='text' id='txtIL2_Sec1' size='30' value='" + strInternetLeads5 + "' /></td>");
            strvalue.Append("<td align='center'><input type='text' id='txtIL2_Sec2' size='20' value='" + strInternetLeads6 + "' /></td>");
            strvalue.Append("<td><input type='text' id='txtIL2_Sec3' size='25' value='" + strInternetLeads7 + "' /></td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td><input type='text' id='txtIL2_Pages' size='15'  value='" + strInternetLeads8 + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>12</td>");
            strvalue.Append("<td colspan='3'align='left'><strong>Home Work/Unit Assignments</strong></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            // Homework is the second textarea and feeds index 31 of the save array.
            strvalue.Append("<td colspan='3' align='left'><textarea name='txtHomeWork' cols='80' rows='5'  id='txtHomeWork'>" + strHomeWork + "</textarea></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            strvalue.Append("<td colspan='3' align='center'>&nbsp;</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>13</td>");
            strvalue.Append("<td colspan='3'  align='left'><strong>Class Room Quiz to reinforce concepts</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            strvalue.Append("<td colspan='3' align='center'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='3%' align='center'><strong>a</strong></td>");
            // Nine quiz inputs, lettered a to i, each limited to 150 characters by maxlength,
            // matching the key-concept inputs.
            strvalue.Append("<td width='97%' align='left'><input name='txtCRQ_A' type='text' maxlength='150' id='txtCRQ_A' size='100' value='" + strClassRoomQuizA + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>b</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_B' type='text' maxlength='150' id='txtCRQ_B' size='100' value='" + strClassRoomQuizB + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>c</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_C' type='text' maxlength='150' id='txtCRQ_C' size='100' value='" + strClassRoomQuizC + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>d</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_D' type='text' maxlength='150' id='txtCRQ_D' size='100' value='" + strClassRoomQuizD + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>e</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_E' type='text' maxlength='150' id='txtCRQ_E' size='100' value='" + strClassRoomQuizE + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>f</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_F' type='text' maxlength='150' id='txtCRQ_F' size='100' value='" + strClassRoomQuizF + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>g</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_G' type='text' maxlength='150' id='txtCRQ_G' size='100' value='" + strClassRoomQuizG + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>h</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_H' type='text' maxlength='150' id='txtCRQ_H' size='100' value='" + strClassRoomQuizH + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>i</strong></td>");
            strvalue.Append("<td align='left'><input name='txtCRQ_I' type='text' maxlength='150' id='txtCRQ_I' size='100' value='" + strClassRoomQuizI + "' /></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top' height='35'>&nbsp;</td>");
            strvalue.Append("<td align='center'>&nbsp;</td>");
            strvalue.Append("<td align='center'>");
            // Buttons are written only when AllowNew is true, so a caller passing false gets a
            // read-only form with no way to save or print.
            if (AllowNew)
            {
                if (bFlg)
                {
                    // An existing plan gets an Update button and a Print button. OnSaveData
                    // receives the button's caption, so the client can tell "Update" from "Save".
                    strvalue.Append("<tr><td align='center' colspan='4'><input type='button' id='btnSave' class='buttonStyle' value='Update' onclick='OnSaveData(this.value)' /><input type='button' id='btnPrint' class='buttonStyle' value='Print' onclick='PrintReport()' /></td></tr></table>");
                }
                else
                {
                    // A new plan gets only a Save button. Print is offered after a saved row
                    // exists.
                    strvalue.Append("<tr><td align='center' colspan='4'><input type='button' id='btnSave' class='buttonStyle' value='Save' onclick='OnSaveData(this.value)' /></td></tr></table>");
                }
            }
            strvalue.Append(" </td>");
            strvalue.Append("<td align='center'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table>");
            /**************************Report Print Code *****************************/

            strvalue.Append("<div id='tblReport' style='display:none'>");
            // The block below sits inside the div tblReport, which is hidden with display:none. It
            // repeats every field as plain text with borders so PrintReport can show or copy it
            // for printing, and it adds the unit, chapter and part headings that the editor leaves
            // out.
            strvalue.Append("<table width='100%' cellspacing='0' cellpadding='3' border='1' >");
            strvalue.Append("<tr>");
            strvalue.Append("<td colspan='4' align='center'><strong>LESSON PLAN</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='5%'>&nbsp;</td>");
            strvalue.Append("<td width='17%'>&nbsp;</td>");
            strvalue.Append("<td  width='78%'colspan='2'>&nbsp;</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            // strUnit holds the unit number from the row, shown after "Unit - " to match the
            // wording of the unit dropdown.
            strvalue.Append("<td>1</td>");
            strvalue.Append("<td><strong>Unit</strong></td>");
            strvalue.Append("<td colspan='2'  align='left'><strong>Unit - " + strUnit + "</strong></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<td>2</td>");
            strvalue.Append("<td><strong>Chapter</strong></td>");
            strvalue.Append("<td colspan='2'  align='left'><strong>" + strChapter + "</strong></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<td>3</td>");
            strvalue.Append("<td><strong>Part</strong></td>");
            strvalue.Append("<td colspan='2'  align='left'><strong> " + strPart + "</strong></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<td>4</td>");
            strvalue.Append("<td colspan='3'  align='left'><strong>Introduction, need and benefits of this session </strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>&nbsp;</td>");
            strvalue.Append("<td colspan='3'  align='left'>");
            // In the print copy the introduction is written as plain cell content rather than
            // inside a textarea.
            strvalue.Append(strIntroduction);
            strvalue.Append("</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>5</td>");
            strvalue.Append("<td colspan='3' align='left'> <strong>Key Concepts</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>&nbsp;</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='3%' align='center'><strong>A</strong></td>");
            strvalue.Append("<td width='97%' align='left'>" + strKeyConceptsA + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>B</strong></td>");
            strvalue.Append("<td  align='left'>" + strKeyConceptsB + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>C</strong></td>");
            strvalue.Append("<td align='left'>" + strKeyConceptsC + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>D</strong></td>");
            strvalue.Append("<td align='left'>" + strKeyConceptsD + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>E</strong></td>");
            strvalue.Append("<td align='left'>" + strKeyConceptsE + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>F</strong></td>");
            strvalue.Append("<td align='left'>" + strKeyConceptsF + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>6</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Handouts prepared</strong></td>");
            strvalue.Append("<td width='16%'></td>");
            // The print copy reuses the ids divHO, divVA and divPPT that the editor above already
            // used.
            strvalue.Append("<td><div id='divHO'>" + strHandouts + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>7</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Visual Aid Prepared</strong></td>");
            strvalue.Append("<td width='16%'>&nbsp; </td>");
            strvalue.Append("<td><div id='divVA'>" + strVisualAid + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td>8</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='0' cellspacing='0' cellpadding='0'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Power Point Presentation</strong></td>");
            strvalue.Append("<td width='16%'> &nbsp;</td>");
            strvalue.Append("<td><div id='divPPT'>" + strPowerPoint + "</div></td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>9</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='1' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Book Leads</strong></td>");
            strvalue.Append("<td width='16%'>&nbsp;</td>");
            strvalue.Append("<td width='26%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            // Lead values are printed in the same five-column grid as the editor, with the inputs
            // replaced by their text.
            strvalue.Append("<td>" + strBookLeads1 + "</td>");
            strvalue.Append("<td align='center' >" + strBookLeads2 + "</td>");
            strvalue.Append("<td align='center'>" + strBookLeads3 + "</td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td>" + strBookLeads4 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>" + strBookLeads5 + "</td>");
            strvalue.Append("<td align='center'>" + strBookLeads6 + "</td>");
            strvalue.Append("<td align='center'>" + strBookLeads7 + "</td>");
            strvalue.Append("<td align='right'>Pages </td>");
            strvalue.Append("<td>" + strBookLeads8 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>10</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='1' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Jounal Leads</strong></td>");
            strvalue.Append("<td width='16%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='26%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>" + strJournalLeads1 + "</td>");
            strvalue.Append("<td align='center'>" + strJournalLeads2 + "</td>");
            strvalue.Append("<td align='center'>" + strJournalLeads3 + "</td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td>" + strJournalLeads4 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>" + strJournalLeads5 + "</td>");
            strvalue.Append("<td align='center'>" + strJournalLeads6 + "</td>");
            strvalue.Append("<td align='center'>" + strJournalLeads7 + "</td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td>" + strJournalLeads8 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>11</td>");
            strvalue.Append("<td colspan='3'><table width='100%' border='1' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='29%' align='left'><strong>Internet  Leads</strong></td>");
            strvalue.Append("<td width='16%' align='center'>&nbsp;</td>");
            strvalue.Append("<td width='26%'>&nbsp;</td>");
            strvalue.Append("<td width='15%' align='right'>&nbsp;</td>");
            strvalue.Append("<td width='14%'>&nbsp;</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>" + strInternetLeads1 + "</td>");
            strvalue.Append("<td align='center'>" + strInternetLeads2 + "</td>");
            strvalue.Append("<td>" + strInternetLeads3 + "</td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td>" + strInternetLeads4 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td>" + strInternetLeads5 + "</td>");
            strvalue.Append("<td align='center'>" + strInternetLeads6 + "</td>");
            strvalue.Append("<td>" + strInternetLeads7 + "</td>");
            strvalue.Append("<td align='right'>Pages</td>");
            strvalue.Append("<td>" + strInternetLeads8 + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>12</td>");
            strvalue.Append("<td colspan='3'align='left'><strong>Home Work/Unit Assignments</strong></td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            strvalue.Append("<td colspan='3' align='left'>" + strHomeWork + "</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            strvalue.Append("<td colspan='3' align='center'>&nbsp;</td>");
            strvalue.Append("</tr>");

            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>13</td>");
            strvalue.Append("<td colspan='3'  align='left'><strong>Class Room Quiz to reinforce concepts</strong></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td valign='top'>&nbsp;</td>");
            strvalue.Append("<td colspan='3' align='center'><table width='100%' border='1' cellspacing='0' cellpadding='2'>");
            strvalue.Append("<tr>");
            strvalue.Append("<td width='3%' align='center'><strong>a</strong></td>");
            strvalue.Append("<td width='97%' align='left'>" + strClassRoomQuizA + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>b</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizB + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>c</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizC + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>d</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizD + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>e</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizE + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>f</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizF + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>g</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizG + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>h</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizH + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'><strong>i</strong></td>");
            strvalue.Append("<td align='left'>" + strClassRoomQuizI + "</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table>");
            strvalue.Append("<table width='100%' border='0' cellspacing='0' cellpadding='0' border='1' >");
            strvalue.Append("<tr>");
            strvalue.Append("<td align='center'>&nbsp;</td>");
            strvalue.Append("<td align='center'></td>");
            strvalue.Append("<td align='center'></td>");
            strvalue.Append("</tr>");
            strvalue.Append("<tr>");
            // Signature row for preparation date, HOD and Dean. These three cells are static
            // labels.
            strvalue.Append("<td align='center' width='33%'>Date of Preparation</td>");
            strvalue.Append("<td align='center' width='34%'>HOD</td>");
            strvalue.Append("<td align='center' width='33%'>Dean</td>");
            strvalue.Append("</tr>");
            strvalue.Append("</table>");
            strvalue.Append("</div>");
        }
        else
        {
            // This message is returned whenever dtbLP is null, so the caller gets a small table
            // instead of the form.
            strvalue.Append("<table><tr><td>Sorry! No data found.</td></tr></table>");
        }
        // The whole fragment is returned as one string for the client to insert into the page.
        return strvalue.ToString();
    }

    /// <summary>
     /// check file exist
     /// </summary>
    [Ajax.AjaxMethod]
    public string getFiles(string strFileName)
    {
        // Lists the names of files in TempCont whose names start with the given prefix, joined by
        // ", ". It returns an empty string when nothing matches. This method declares no session
        // requirement.
        string strReturn = "";
        DirectoryInfo dir = new DirectoryInfo(Server.MapPath("~/TempCont").Replace("\\ajax", "\\"));

        // The prefix goes straight into the search pattern, so an empty prefix matches every file
        // in the folder. The order of the names follows whatever GetFiles returns.
        FileInfo[] files = dir.GetFiles(strFileName + "*");
        foreach (FileInfo file in files)
        {
            // The first match is written without a separator and later ones are prefixed with ",
            // ". For example, "HO_a.doc" and "HO_b.pdf" give "HO_a.doc, HO_b.pdf".
            if (strReturn != "")
                strReturn = strReturn + ", " + Path.GetFileName(file.FullName);
            else
                strReturn = Path.GetFileName(file.FullName);
        }

        // The client can treat an empty result as "no attachment found" for that prefix.
        return strReturn;
    }
}
