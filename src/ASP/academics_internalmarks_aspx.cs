/*
 * Builds the internal marks page. As on the other academic pages, the constructor fixes the
 * virtual path and registers the file dependencies once. Here those also include the
 * CourseBranchSemester user control and its code file. The content template places the
 * course/branch/semester selector, an exam span with a Show button, the lblError label and the
 * divload container into the master's CapPlaceHolder. Building the selector and the label stores
 * them in the base class's CourseBranchSemester1 and lblError fields.
 * Academics_internalmarks.Page_Load then configures those fields.
 */
namespace ASP {
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using System.Runtime.CompilerServices;
    
    
    [CompilerGlobalScopeAttribute()]
    public class academics_internalmarks_aspx : Academics_internalmarks, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time dependency setup shared by all instances.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        /// <summary>
        /// Shared dependency list, attached to each instance in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public academics_internalmarks_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Academics/internalmarks.aspx";
            if ((academics_internalmarks_aspx.@__initialized == false)) {
                academics_internalmarks_aspx.@__stringResource = null;
                // Six entries: this page's markup and code file, plus the master page and the
                // CourseBranchSemester user control, each with its code file.
                dependencies = new string[6];
                dependencies[0] = "~/Academics/internalmarks.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Academics/internalmarks.aspx.cs";
                dependencies[4] = "~/CourseBranchSemester.ascx";
                dependencies[5] = "~/CourseBranchSemester.ascx.cs";
                academics_internalmarks_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                academics_internalmarks_aspx.@__initialized = true;
            }
            // Applied on every construction, in seconds, so each request gets the same script
            // timeout.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private coursebranchsemester_ascx @__BuildControlCourseBranchSemester1() {
            coursebranchsemester_ascx @__ctrl;
            @__ctrl = new coursebranchsemester_ascx();
            this.CourseBranchSemester1 = @__ctrl;
            // Binds the user control to the hosting page so its own markup and controls are built
            // under this page.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "CourseBranchSemester1";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControllblError() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.lblError = @__ctrl;
            @__ctrl.TemplateControl = this;
            // Applies any theme skin for Label before the explicit properties below, so the ID and
            // CssClass set here take effect over the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "lblError";
            @__ctrl.CssClass = "style24";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            coursebranchsemester_ascx @__ctrl1;
            // Controls are added in render order, so the literal fragments and controls below must
            // keep this sequence for the nested table tags to open and close correctly.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
        <div class=""style24"" style=""text-align:left"">
         <table cellspacing=""0"" border=""0"" style=""border-collapse:collapse;width:100%"">
	        <tr>
		        <td style=""width:5%"">&nbsp;</td>
		        <td style=""width:90%"">
		        <div class='style18' style=""text-align:center; height: 16px;"">Internal Marks</div>
		        <hr />
                <table width=""40%"">
                <tr>
                        <td>
                            <table cellpadding=""3"" cellspacing=""0"" width=""100%"">
	                            <tr>
		                            <td style=""width:18%;"" >
		                            "));
            // The selector is placed inside the first cell of the inner form table, between the
            // two literal fragments that open and close that cell.
            coursebranchsemester_ascx @__ctrl2 = this.@__BuildControlCourseBranchSemester1();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
                </td>
            </tr>
            <tr>
                <td colspan=""4"">
                    "));
            // Loads internalmarks.js and emits the Exam label, the empty spnExam span and the Show
            // button wired to _onShowClick().
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<script type=\"text/javascript\" src=\"../Scripts/Academic/internalmarks.js\"></script>\r\nExam <span id=\"spnExam\"></span> <input type=\"button\" class=\"buttonStyle\" value=\"Show\" onclick=\"_onShowClick()\"/><br/>\r\n"));
            // lblError follows the Show button in the same cell, so any setup error appears next
            // to the controls.
            System.Web.UI.WebControls.Label @__ctrl3 = this.@__BuildControllblError();
            @__parser.AddParsedSubObject(@__ctrl3);
            // Closes the form tables and adds the empty divload container below them.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
                </td>
             </tr>
        </table>
        </td>
        </tr>
        <tr><td>
        <div id=""divload"" class=""style24""></div>
        </td></tr>
        </table>
        </div>
    "));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(academics_internalmarks_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            // Title and master page are fixed before the content template is registered.
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // The content goes into the master's CapPlaceHolder and is built only when the master
            // instantiates that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(@__BuildControlContent1));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(academics_internalmarks_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            // Dependencies are attached after the tree is built, using the list prepared in the
            // constructor.
            this.AddWrappedFileDependencies(academics_internalmarks_aspx.@__fileDependencies);
            // From here on, Form, QueryString and Cookies are validated when first read.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns the same constant for every instance.
            return 993139134;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Passes the request to the base page's standard life cycle.
            base.ProcessRequest(context);
        }
    }
}
