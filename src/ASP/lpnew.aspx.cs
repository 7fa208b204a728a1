/*
 * Builds the lesson plan page for the Academics_lpnew code-behind. The constructor records the
 * page's virtual path and, on the first construction only, the files the page depends on;
 * FrameworkInitialize then assembles the control tree. The tree binds the page to CAPMaster.master
 * and fills its CapPlaceHolder with a script include, a heading label, the server-side subject
 * list, a plain session select that calls _onSessionChange, and an empty divLP container. The
 * lblHead and ddlSubject fields are set while the tree is built, so they stay null until
 * FrameworkInitialize has run.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///lpnew_aspx 的 __BuildControlTree 方法。
    ///</summary>
    ///<remarks>
    ///此函数的内容将随时被修改。不要对它进行修改。
    ///</remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class academics_lpnew_aspx : global::Academics_lpnew, System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState {
        /// <summary>
        /// Static, so the first instance builds the dependency list and every later request for
        /// this page type reuses it.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        /// <summary>
        /// Kept so that FrameworkInitialize can attach the same wrapped list to each instance
        /// through AddWrappedFileDependencies.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public academics_lpnew_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Academics/lpnew.aspx";
            if ((global::ASP.academics_lpnew_aspx.@__initialized == false)) {
                global::ASP.academics_lpnew_aspx.@__stringResource = null;
                dependencies = new string[4];
                dependencies[0] = "~/Academics/lpnew.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Academics/lpnew.aspx.cs";
                global::ASP.academics_lpnew_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.academics_lpnew_aspx.@__initialized = true;
            }
            this.Server.ScriptTimeout = 30000000;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label @__BuildControllblHead() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Label();
            // The code-behind reaches the label through the lblHead field. TemplateControl and
            // ApplyStyleSheetSkin attach the label to this page before its ID is set.
            this.lblHead = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "lblHead";
            @__ctrl.Text = "Lesson Plan";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList @__BuildControlddlSubject() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // Assigned to ddlSubject before it is added to the content, so the code-behind works
            // on the same instance that is rendered.
            this.ddlSubject = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlSubject";
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(global::System.Web.UI.Control @__ctrl) {
            // Runs when the master page instantiates the CapPlaceHolder template. Children are
            // added in markup order, so the literals and controls render in the sequence shown.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n<script type=\"text/javascript\" src=\"../Scripts/Academic/lpnew.js\"></script>\r\n<div class=\"style18\" style=\"text-align:center\">"));
            global::System.Web.UI.WebControls.Label @__ctrl1 = this.@__BuildControllblHead();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</div>\r\n<table id=\"tblSelect\" cellpadding=\"3\"><tr><td>Subject</td><td>"));
            global::System.Web.UI.WebControls.DropDownList @__ctrl3 = this.@__BuildControlddlSubject();
            @__parser.AddParsedSubObject(@__ctrl3);
            // The session list is plain HTML rather than a server control. Its options exist only
            // on the client and never reach the code-behind as a control.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td><td>Session</td><td><select id=\"ddlSession\" onchange=\"_onSessionChange()\"></select></td></tr></table>\r\n<div id=\"divLP\"></div>\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.academics_lpnew_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // The content is keyed to the CapPlaceHolder name of the master set above, and it
            // renders only through that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The steps run in a fixed order: base setup first, then the control tree, and only
            // after that the dependency list and request input validation.
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.academics_lpnew_aspx.@__stringResource, 0);
            @__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.academics_lpnew_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1721563046;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
#pragma warning restore 1591
