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
                global::ASP.academics_assignments_aspx.@__stringResource = this.ReadStringResource();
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
            this.WriteUTF8ResourceString(@__w, 107012, 866, true);
            __w.Write(ddlsessionals.ClientID);
            @__w.Write("\").attr(\"selectedIndex\") > 0) {\r\n            showProcessDialog(\"divprocess\", true);\r\n" +
                    "            setTimeout(function() {\r\n                try {\r\n                    var response = " +
                    "Academics_Assignments.FillAssignments($(\"#ddlsubject\").val(), $(\"#");
            __w.Write(ddlsessionals.ClientID);
            this.WriteUTF8ResourceString(@__w, 107878, 3278, true);
            __w.Write(ddlsessionals.ClientID);
            this.WriteUTF8ResourceString(@__w, 111156, 4779, true);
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
