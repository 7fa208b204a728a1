#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///academics_assignments_aspx 的 __BuildControlTree 方法。
    ///</summary>
    ///<remarks>
    ///此函数的内容将随时被修改。不要对它进行修改。
    ///</remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class academics_assignments_aspx : global::Academics_Assignments, System.Web.IHttpHandler {
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public academics_assignments_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Academics/Assignments.aspx";
            if ((global::ASP.academics_assignments_aspx.@__initialized == false)) {
                global::ASP.academics_assignments_aspx.@__stringResource = null;
                dependencies = new string[4];
                dependencies[0] = "~/Academics/Assignments.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Academics/Assignments.aspx.cs";
                global::ASP.academics_assignments_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.academics_assignments_aspx.@__initialized = true;
            }
            this.Server.ScriptTimeout = 30000000;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlddlsessionals() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            this.ddlsessionals = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlsessionals";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(global::System.Web.UI.Control @__ctrl) {
            global::System.Web.UI.WebControls.DropDownList @__ctrl1 = this.@__BuildControlddlsessionals();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__RenderContent1));
        }
        private void @__RenderContent1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            @__w.Write(@"
<script type=""text/javascript"">
    var assignmentId = 0;
    $(function () {
        var res = Academics_Assignments.FillFacultySubjects();
        if (res.value == ""SE"") { window.location = ""../Default.aspx""; return; }
        $(""#spnsubject"").html(res.error == null ? res.value : res.error.Message);
    });

    // The section of the chosen subject.
    function sectionId() {
        return $(""#ddlsubject option:selected"").attr(""sectionid"");
    }

    function loadSubjectAssignments() {
        $(""#divassignments"").html("""");
        $(""#divassignedstudents"").html("""");
        if ($(""#ddlsubject"").prop(""selectedIndex"") > 0 && $(""#");
            __w.Write(ddlsessionals.ClientID);
            @__w.Write("\").prop(\"selectedIndex\") > 0) {\r\n            showProcessDialog(\"divprocess\", true);\r\n" +
                    "            setTimeout(function() {\r\n                try {\r\n                    var response = " +
                    "Academics_Assignments.FillAssignments($(\"#ddlsubject\").val(), $(\"#");
            __w.Write(ddlsessionals.ClientID);
            @__w.Write(@""").val(), sectionId(), true, true, true);
                    $(""#divassignments"").html(response.error == null ? response.value : response.error.Message);
                    $("".datePicker"").datepicker({ dateFormat: ""dd/mm/yy"" });
                } finally {
                    showProcessDialog(""divprocess"", false);
                    ResizeIFrame();
                }
            }, 10);
        }
    }

    // id 0: a new assignment; else the assignment to edit.
    function onShowAssignmentClick(id, element, noofsubmitted) {
        assignmentId = id;
        $(""#divassignedstudents"").html("""");
        $(""#txtdescription"").val("""");
        $(""#txtdate"").val("""");
        $(""#flattachment"").val("""");
        $(""#spnfile"").html("""");
        $(""#tblstudents input:checkbox"").prop(""checked"", false);
        if (id != 0) {
            var res = Academics_Assignments.ShowAssignmentDetails(id);
            if (res.error != null) { alert(res.error.Message); return; }
            var rows = res.value.Rows;
            if (rows.length > 0) {
                $(""#txtdescription"").val(rows[0].assignment);
                $(""#txtdate"").val(rows[0].duedate);
                $(""#spnfile"").text(rows[0].attachments);
            }
            for (var i = 0; i < rows.length; i++)
                $(""#tblstudents input:checkbox[value='"" + rows[i].studentid + ""']"").prop(""checked"", true);
        }
        $(""#divnew"").show();
        ResizeIFrame();
    }

    function onSubjectAssignmentSaveClick() {
        var description = $.trim($(""#txtdescription"").val());
        if (description == """") { alert(""Enter the description""); return; }
        if ($.trim($(""#txtdate"").val()) == """") { alert(""Enter the due date""); return; }
        var students = $(""#tblstudents tr:gt(0) input:checkbox:checked"").map(function () { return this.value; }).get();
        if (students.length == 0) { alert(""Select the students""); return; }
        var file = $(""#flattachment"").val().replace(/^.*[\\\/]/, """");
        if (file == """" && assignmentId != 0) file = ""update"";
        var res = Academics_Assignments.SaveSubjectAssignment(assignmentId, $(""#ddlsubject"").val(), $(""#");
            __w.Write(ddlsessionals.ClientID);
            @__w.Write(@""").val(), sectionId(), description, $(""#txtdate"").val(), file, students);
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == ""SE"") { window.location = ""../Default.aspx""; return; }
        if (res.value != """") { alert(res.value); return; }
        alert(""Assignment saved"");
        loadSubjectAssignments();
    }

    function onDeleteAssignmentClick(id) {
        if (!confirm(""Delete the assignment?"")) return;
        var res = Academics_Assignments.DeleteAssignment(id);
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == ""SE"") { window.location = ""../Default.aspx""; return; }
        if (res.value != """") { alert(res.value); return; }
        loadSubjectAssignments();
    }

    // The students who submitted the assignment, with their marks and remarks.
    function onStudentsShowClick(id, stype) {
        var res = Academics_Assignments.ShowAssignedStudents(id, stype);
        $(""#divassignedstudents"").html(res.error == null ? res.value : res.error.Message);
        ResizeIFrame();
    }

    function onMarksSaveClick(id) {
        var ids = [], marks = [], remarks = [];
        $(""#tblassignedstudents tr[name]"").each(function () {
            ids.push($(this).attr(""name""));
            marks.push($(this).find(""input[name='marks']"").val());
            remarks.push($(this).find(""input[name='remarks']"").val());
        });
        var res = Academics_Assignments.SaveAssignmentMarks(id, ids, marks, remarks);
        if (res.error != null) { alert(res.error.Message); return; }
        if (res.value == ""SE"") { window.location = ""../Default.aspx""; return; }
        if (res.value != """") { alert(res.value); return; }
        alert(""Marks saved"");
        onStudentsShowClick(id, 5);
    }
</script>
<center>
<table cellpadding=""3"" cellspacing=""0"">
<tr>
<td>Subject</td>
<td><span id=""spnsubject""></span></td>
<td>Sessional</td>
<td>");
            parameterContainer.Controls[0].RenderControl(__w);
            @__w.Write("</td>\r\n</tr>\r\n</table>\r\n<div id=\"divassignments\"></div>\r\n</center>\r\n<div id=\"" +
                    "divassignedstudents\"></div>\r\n<div id=\"divprocess\"></div>\r\n");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.academics_assignments_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.academics_assignments_aspx.@__stringResource, 0);
            @__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.academics_assignments_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 118261641;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
#pragma warning restore 1591
