/*
 * Drives the lesson-plan, teaching-plan and report pages against a reset database and a throwaway
 * site folder on disk. The constructor seeds two subjects and their faculty and creates the
 * folders the pages read and write files in. It then builds a second HttpContext over that folder,
 * with its own in-process session holding user 2. Page<T> creates a page inside the request from
 * TestDb.NewRequest and then makes the site context current, so later calls read that session and
 * map paths into the temp folder. Tests set siteRequest.Session["UserId"] to act as another user
 * or as none, and Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Xunit;

namespace Academics.Tests
{
    /// <summary>Subjects 1 (4 units, 10 sessions) and 2 of class 1/1/1: Ravi Kumar (2) teaches both to section 1, Sita Devi (3) subject 1 to section 2.</summary>
    public class LessonPlanTests : IDisposable
    {
        /// <summary>
        /// This is the subject value GetEmployeeSubjects returns for subject 1 taught to section 1,
        /// as the first test checks. The pages take it as their subject argument.
        /// </summary>
        const string DataStructures = "1~10~4~1";
        /// <summary>
        /// Each test instance gets a new folder name, so tests do not share uploaded or moved
        /// files.
        /// </summary>
        readonly string site = Path.Combine(Path.GetTempPath(), "i8-site-" + Guid.NewGuid().ToString("N"));

        public LessonPlanTests()
        {
            TestDb.Reset();
            TestDb.Run(@"insert into tblsubjects (courseid, branchid, semesterid, subjectcode, subjectname, shortform, noofunits, noofsessions)
                    values (1, 1, 1, 'CS201', 'Data Structures', 'DS', 4, 10), (1, 1, 1, 'CS202', 'Operating Systems', 'OS', 3, 8);
                insert into tblfacultyassigning (subjectid, employeeid, sectionid) values (1, 2, 1), (2, 2, 1), (1, 3, 2);
                update tblemployees set joindate = '2019-07-01' where employeeid = 3");
            // In the tests below, TempCont holds uploads before a save, LessonPlan receives them
            // after it, and TeachingPlans holds teaching plan documents.
            foreach (string folder in new[] { "TempCont", "LessonPlan", "TeachingPlans" })
                Directory.CreateDirectory(Path.Combine(site, folder));
            TestDb.NewRequest();
            request = HttpContext.Current;
            // the pages are created in that request; their calls run in a request of a page of the site in the folder site,
            // so that Server.MapPath finds its folders
            siteRequest = new HttpContext(new SiteRequest(site));
            // The site context gets an in-process session through SessionStateUtility so that
            // Session works in it. The session has a 20-minute timeout and is flagged as new, and
            // user 2 is Ravi Kumar.
            SessionStateUtility.AddHttpSessionStateToContext(siteRequest, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            siteRequest.Session["UserId"] = 2;
        }

        readonly HttpContext request, siteRequest;

        /// <summary>
        /// Order matters here. The page is constructed under the request, then the site context is
        /// made current and left current, so every call that follows runs there.
        /// </summary>
        T Page<T>() where T : new()
        {
            HttpContext.Current = request;
            T page = new T();
            HttpContext.Current = siteRequest;
            return page;
        }

        class SiteRequest : SimpleWorkerRequest
        {
            readonly string site;
            public SiteRequest(string site) : base("/", site, "Academics/Page.aspx", "", new StringWriter()) { this.site = site; }
            /// <summary>
            /// The page path sits one folder below the root '/', which is the temp folder, so
            /// relative links such as '../TeachingPlans' lead back to the root.
            /// </summary>
            public override string GetFilePath() { return "/Academics/Page.aspx"; }
            public override string GetUriPath() { return "/Academics/Page.aspx"; }
            /// <summary>
            /// Leading slashes are trimmed before joining, so '/LessonPlan/x.txt' becomes the temp
            /// folder joined with 'LessonPlan/x.txt'.
            /// </summary>
            public override string MapPath(string path) { return Path.Combine(site, path.TrimStart('/')); }
        }

        public void Dispose()
        {
            // Deletes the folder together with everything the pages wrote into it.
            Directory.Delete(site, true);
        }

        [Fact]
        public void SubjectsOfTheFacultyCarryTheirSessionsUnitsAndSection()
        {
            string err = "";
            // Ravi Kumar has two subjects. The first is labelled with its name plus branch and
            // section, as in 'Data Structures - CSE A', and semester 1 is shown as 'I'.
            var subjects = new NsCAPDAL.CAPEmpDAL().GetEmployeeSubjects(2, ref err);
            Assert.Equal(2, subjects.Rows.Count);
            Assert.Equal("Data Structures - CSE A", subjects.Rows[0]["Subject"]);
            Assert.Equal(DataStructures, subjects.Rows[0]["SubjectValue"]);
            Assert.Equal("I", subjects.Rows[0]["SemesterName"]);
        }

        [Fact]
        public void UnitsOfTheSubjectAreListed()
        {
            // Subject 1 has 4 units, so the options run to Unit - 4 and no fifth appears.
            string units = Page<Academics_LessonPlan>().FillUnits(DataStructures);
            Assert.Contains("<option value='4'>Unit - 4</option>", units);
            Assert.DoesNotContain("value='5'", units);
        }

        [Fact]
        public void ChaptersAndPartsAreAddedListedAndDeleted()
        {
            var page = Page<Academics_LessonPlan>();
            // Chapters are added under unit 2 and get ids 1 and 2. Parts go under chapter 1, also
            // with ids 1 and 2, and each call returns an empty string on success.
            Assert.Equal("", page.InsertChapter(DataStructures, 2, "Linked lists"));
            Assert.Equal("", page.InsertChapter(DataStructures, 2, "Stacks"));
            Assert.Equal("", page.InsertDeletePart(DataStructures, 2, 1, "Singly linked"));
            Assert.Equal("", page.InsertDeletePart(DataStructures, 2, 1, "Doubly linked"));
            Assert.Contains("<option value='2'>Stacks</option>", page.FillChapters(DataStructures, 2));
            Assert.DoesNotContain("Stacks", page.FillChapters(DataStructures, 1));
            // Deleting part 2 leaves part 1 under chapter 1.
            Assert.Equal("", page.DeletePart(2));
            string parts = page.FillParts(DataStructures, 2, 1);
            Assert.Contains("<option value='1'>Singly linked</option>", parts);
            Assert.DoesNotContain("Doubly", parts);

            // Deleting chapter 1 also takes its parts out of the listing.
            Assert.Equal("", page.DeleteChapter(1));
            Assert.DoesNotContain("Linked lists", page.FillChapters(DataStructures, 2));
            Assert.DoesNotContain("Singly", page.FillParts(DataStructures, 2, 1));

            // names are shown as text
            page.InsertChapter(DataStructures, 2, "Lists & <b>stacks</b>");
            page.InsertDeletePart(DataStructures, 2, 2, "O'Neil's <b>push</b>");
            // Ids keep rising after deletes: the chapter added above is 3, and so is the part
            // under chapter 2. The characters &, <, > and ' are all encoded in option text.
            Assert.Contains("<option value='3'>Lists &amp; &lt;b&gt;stacks&lt;/b&gt;</option>", page.FillChapters(DataStructures, 2));
            Assert.Contains("<option value='3'>O&#39;Neil&#39;s &lt;b&gt;push&lt;/b&gt;</option>", page.FillParts(DataStructures, 2, 2));
        }

        [Fact]
        public void OnlyTheLoggedInFacultyDeletesItsChaptersAndParts()
        {
            var page = Page<Academics_LessonPlan>();
            page.InsertChapter(DataStructures, 2, "Linked lists");
            page.InsertDeletePart(DataStructures, 2, 1, "Singly linked");
            siteRequest.Session["UserId"] = null;
            // With no user id, both deletes answer 'Session expired. Please login again.'.
            Assert.Equal("Session expired. Please login again.", page.DeletePart(1));
            Assert.Equal("Session expired. Please login again.", page.DeleteChapter(1));
            siteRequest.Session["UserId"] = 3;
            // As user 3 the deletes run with no result asserted.
            page.DeletePart(1);
            page.DeleteChapter(1);
            siteRequest.Session["UserId"] = 2;
            // User 2's chapter and part are still listed after user 3's deletes.
            Assert.Contains("Linked lists", page.FillChapters(DataStructures, 2));
            Assert.Contains("Singly linked", page.FillParts(DataStructures, 2, 1));
        }

        [Fact]
        public void UnitChapterPartPlanShowsNoDataAndItsSaveOnlyMovesTheAttachments()
        {
            var page = Page<Academics_LessonPlan>();
            // The unit, chapter and part form has no stored plan to show.
            Assert.Contains("Sorry! No data found.", page.ShowLessonPlan(DataStructures, 2, 1, 1, true, true, true));
            // getFiles finds this temp upload by the prefix HO_2_1_1.
            File.WriteAllText(Path.Combine(site, "TempCont", "HO_2_1_1_2_1_1_notes.txt"), "x");
            Assert.Equal("HO_2_1_1_2_1_1_notes.txt", page.getFiles("HO_2_1_1"));
            // faculty 12's file of the same subject, section, unit, chapter and part stays
            File.WriteAllText(Path.Combine(site, "TempCont", "HO_12_1_1_2_1_1_notes.txt"), "x");
            // The unit form's save returns an empty string even with every text field empty.
            Assert.Equal("", page.SaveLessonPlan(DataStructures, 2, 1, 1, Fields("")));
            Assert.True(File.Exists(Path.Combine(site, "LessonPlan", "HO_2_1_1_2_1_1_notes.txt")));
            Assert.True(File.Exists(Path.Combine(site, "TempCont", "HO_12_1_1_2_1_1_notes.txt")));
        }

        static string[] Fields(string intro)
        {
            // The form has forty-four fields, all empty except the introduction at index 0 and
            // index 41. Index 41 names the handout HO_1_3_notes.txt, which the session-plan form
            // later shows in divHO.
            string[] fields = new string[44];
            for (int i = 0; i < 44; i++) fields[i] = "";
            fields[0] = intro;
            fields[41] = "HO_1_3_notes.txt";
            return fields;
        }

        [Fact]
        public void SessionPlanIsSavedShownAndItsAttachmentsMoved()
        {
            var page = Page<Academics_lpnew>();
            // With nothing saved yet for (1, 3, 1), the form offers Save.
            Assert.Contains("value='Save'", page.ShowSubjectSessionLessonPlan(1, 3, 1));
            File.WriteAllText(Path.Combine(site, "TempCont", "HO_1_3_notes.txt"), "x");
            Assert.Equal("HO_1_3_notes.txt", page.getFiles("HO_1_3"));

            // A first argument of 0 saves the plan as the session user, whose id 2 the form then
            // carries in hdnFacultyId. The save moves the handout out of TempCont, so getFiles
            // finds nothing left.
            Assert.Equal("", page.SaveLessonPlan(0, 1, 3, "Trees", "Binary trees", Fields("Why <trees>"), 1));
            Assert.True(File.Exists(Path.Combine(site, "LessonPlan", "HO_1_3_notes.txt")));
            Assert.Equal("", page.getFiles("HO_1_3"));
            string form = page.ShowSubjectSessionLessonPlan(1, 3, 1);
            Assert.Contains("id='hdnFacultyId' value='2'", form);
            Assert.Contains("value='Trees'", form);
            // The introduction is shown encoded inside its textarea.
            Assert.Contains(">Why &lt;trees&gt;</textarea>", form);
            Assert.Contains("<div id='divHO'>HO_1_3_notes.txt</div>", form);
            Assert.Contains("value='Update'", form);
            // A different last argument has no plan, so Save is offered again.
            Assert.Contains("value='Save'", page.ShowSubjectSessionLessonPlan(1, 3, 2));
            // an attachment uploaded again under its name replaces the one moved before
            File.WriteAllText(Path.Combine(site, "TempCont", "HO_1_3_notes.txt"), "y");
            Assert.Equal("", page.SaveLessonPlan(0, 1, 3, "Trees", "Binary trees", Fields("Why <trees>"), 1));
            // The file moved the first time held 'x'; after the second save the LessonPlan copy
            // holds 'y'.
            Assert.Equal("y", File.ReadAllText(Path.Combine(site, "LessonPlan", "HO_1_3_notes.txt")));
        }

        [Fact]
        public void AReviewerSavesThePlanForItsOwnerAndIsRecordedAsUpdater()
        {
            var page = Page<Academics_lpnew>();
            // Faculty 2 saves first, then user 1 saves with 2 as the first argument.
            page.SaveLessonPlan(0, 1, 3, "Trees", "", Fields("first"), 1);
            siteRequest.Session["UserId"] = 1;
            Assert.Equal("", page.SaveLessonPlan(2, 1, 3, "Trees", "", Fields("reviewed"), 1));
            // A single row remains. It is still owned by faculty 2, has user 1 in updatedby and
            // holds the reviewer's introduction.
            var plan = new NsCAPDAL.CAPEmpDAL().GetLessonPlan(1, 3, 1);
            Assert.Equal(1, plan.Rows.Count);
            Assert.Equal(2, plan.Rows[0]["facultyid"]);
            Assert.Equal(1, plan.Rows[0]["updatedby"]);
            Assert.Equal("reviewed", plan.Rows[0]["introduction"]);
            siteRequest.Session["UserId"] = null;
            // Without a user id the save is refused and the stored introduction is left unchanged.
            Assert.Equal("Session expired. Please login again.", page.SaveLessonPlan(2, 1, 3, "Trees", "", Fields("unsigned"), 1));
            Assert.Equal("reviewed", new NsCAPDAL.CAPEmpDAL().GetLessonPlan(1, 3, 1).Rows[0]["introduction"]);
        }

        [Fact]
        public void TeachingPlanIsSavedUnitWiseAndShownWithItsDocument()
        {
            var page = Page<Academics_TeachingPlan>();
            // each unit's date is followed by '~', as the page's script sends them
            Assert.Equal("", page.saveTeachingData(DataStructures, "15/12/2026~~~10/03/2027~", "20/12/2026~~~~", "first~~~o'clock~"));
            // The document is written after the save and before getData, which links it under
            // ../TeachingPlans.
            File.WriteAllText(Path.Combine(site, "TeachingPlans", "TP_2_1_1.pdf"), "x");
            string data = page.getData(DataStructures, true, true, true);
            Assert.Contains("href='../TeachingPlans/TP_2_1_1.pdf'", data);
            Assert.Contains("id='txtPDate1' name='txtPDate1'  style='width: 50%' value='15/12/2026'", data);
            Assert.Contains("value='20/12/2026'", data);
            // The apostrophe is encoded in the value. An empty description, such as unit 3's, gets
            // no value attribute.
            Assert.Contains("id='txtDesc4'  value='o&#39;clock'", data);
            Assert.Contains("id='txtDesc3' />", data);
            Assert.Contains("value='Update'", data);
            // After these calls the site session holds subject id 1.
            Assert.Equal(1, siteRequest.Session["SubjectId"]);
        }

        [Fact]
        public void UnitsCoveredAreRecordedEditedListedAndDeletedByDate()
        {
            var page = Page<Academics_TeachingPlan>();
            // Rows are kept per date. The third save on 06/01/2027 replaces the second, so 'Lists'
            // alone is no longer listed and the row shows 2, 2, 3 and the encoded text.
            Assert.Equal("", page.saveUnitsData(DataStructures, "05/01/2027", "1", "1,2", "Arrays", 1));
            Assert.Equal("", page.saveUnitsData(DataStructures, "06/01/2027", "1", "3", "Lists", 2));
            Assert.Equal("", page.saveUnitsData(DataStructures, "06/01/2027", "2", "3", "Lists <and> stacks", 2));
            string list = page.getUnitData("1", 1, true, true);
            Assert.Contains("<td>06/01/2027</td><td>2</td><td>2</td><td>3</td><td>Lists &lt;and&gt; stacks</td>", list);
            Assert.DoesNotContain(">Lists<", list);

            // Deleting by date removes only the 05/01/2027 row. getUnitData with "2" finds nothing
            // and answers 'No data !'.
            Assert.Equal("", page.deleteUnitData(DataStructures, "05/01/2027"));
            list = page.getUnitData("1", 1, true, true);
            Assert.DoesNotContain("Arrays", list);
            Assert.Contains("Lists", list);
            Assert.Contains("No data !", page.getUnitData("2", 1, true, true));
        }

        [Fact]
        public void UnitsCoveredNeedALoggedInFaculty()
        {
            siteRequest.Session["UserId"] = null;
            var page = Page<Academics_TeachingPlan>();
            // Both calls refuse without a user id, and their messages differ in wording.
            Assert.Equal("User Id not found.so, Action Aborted", page.saveUnitsData(DataStructures, "05/01/2027", "1", "1", "Arrays", 1));
            Assert.Equal("User Id not found. Action Aborted", page.deleteUnitData(DataStructures, "05/01/2027"));
        }

        [Fact]
        public void FacultyWithoutALessonPlanAreReportedForTheClass()
        {
            // Only a plan for subject 2 exists, so with -1 as the second argument both Ravi Kumar
            // (E101) and Sita Devi are reported. Her join date is shown as dd/MM/yyyy.
            Page<Academics_lpnew>().SaveLessonPlan(0, 2, 1, "Processes", "", Fields(""), 1);
            string json = Page<Academics_rptlplannotuploaded>().GetNotUploadedFaculty(1, -1, 1);
            Assert.Contains("\"fromsem\": \"B.Tech I\"", json);
            Assert.Contains("\"empid\": \"E101\"", json);
            Assert.Contains("\"Faculty\": \"Sita Devi\"", json);
            Assert.Contains("\"joindate\": \"01/07/2019\"", json);

            // Once a plan for subject 1 exists too, E101 drops out of the report for 1 while Sita
            // Devi, who saved none, stays. With 2 the report is the empty JSON array.
            Page<Academics_lpnew>().SaveLessonPlan(0, 1, 1, "Arrays", "", Fields(""), 1);
            json = Page<Academics_rptlplannotuploaded>().GetNotUploadedFaculty(1, 1, 1);
            Assert.DoesNotContain("E101", json);
            Assert.Contains("Sita Devi", json);
            Assert.Equal("[]", Page<Academics_rptlplannotuploaded>().GetNotUploadedFaculty(1, 2, 1));
        }
    }
}
