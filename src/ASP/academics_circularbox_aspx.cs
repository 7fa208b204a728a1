/*
 * Builds the circular box page. The constructor sets the page's virtual path. Once per application
 * domain it also records the files the page depends on: the page markup, the master page and the
 * code-behind files. FrameworkInitialize then builds the control tree, attaches those dependencies
 * and turns on request validation. The tree is one content template for the master's
 * CapPlaceHolder, holding static layout and a script reference, with no server controls.
 * ProcessRequest hands each request straight to the base page.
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
    public class academics_circularbox_aspx : Academics_circularbox, System.Web.IHttpHandler {
        
        /// <summary>
        /// Flips to true after the first constructor run, so the dependency list is built once and
        /// reused by every later instance.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Stays null; it is passed to SetStringResourcePointer in FrameworkInitialize.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// Wrapped dependency list shared by all instances and attached to each one in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public academics_circularbox_aspx() {
            string[] dependencies;
            // The virtual path is instance state, so it is set on every construction, outside the
            // one-time block.
            this.AppRelativeVirtualPath = "~/Academics/circularbox.aspx";
            if ((academics_circularbox_aspx.@__initialized == false)) {
                academics_circularbox_aspx.@__stringResource = null;
                // Four entries: this page's markup and code file, plus CAPMaster.master and its
                // code file, because the rendered page is built from all of them.
                dependencies = new string[4];
                dependencies[0] = "~/Academics/circularbox.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Academics/circularbox.aspx.cs";
                academics_circularbox_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                academics_circularbox_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds and is set again on each construction, so every request
            // gets the same limit.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Static layout for the content area: a three-column table whose middle cell holds the
            // title and the divbody element, which starts out holding only the text Loading....
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <div class=\"style24\" style=\"text-align:left\">\r\n        <table cellspacing=\"0\" border=\"0\" style=\"border-collapse:collapse;width:100%\">\r\n	        <tr>\r\n		        <td style=\"width:5%\">&nbsp;</td>\r\n		        <td style=\"width:90%\">\r\n		        <div class=\'style18\' style=\"text-align:center\">Circular Box</div>\r\n		        <hr />\r\n		        <div id=\"divbody\">\r\n		        Loading...\r\n		        </div>\r\n                <hr />\r\n                </div>\r\n		        </td>\r\n		        <td style=\"width:5%\">&nbsp;</td>\r\n	        </tr>\r\n        </table>\r\n    </div>   \r\n"));
            // The script tag follows the layout markup, so the browser has already parsed divbody
            // when circularbox.js loads.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<script type=\"text/javascript\" src=\"../Scripts/Academic/circularbox.js\"></script>\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(academics_circularbox_aspx @__ctrl) {
            // The master page must be chosen this early; the page framework rejects a
            // MasterPageFile change after PreInit.
            @__ctrl.Title = "";
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            this.InitializeCulture();
            // The content is registered as a template under CapPlaceHolder and is only
            // instantiated when the master builds that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(@__BuildControlContent1));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Only whitespace sits at page level, because all visible markup lives inside the
            // content template.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base setup runs first, so the page's collections exist before the tree is added.
            base.FrameworkInitialize();
            this.SetStringResourcePointer(academics_circularbox_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(academics_circularbox_aspx.@__fileDependencies);
            // Turns on validation of Form, QueryString and Cookies; values are checked when a
            // collection is first read, and markup-like input throws at that point.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns the same constant for every instance.
            return -1005266328;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Runs the standard page life cycle unchanged.
            base.ProcessRequest(context);
        }
    }
}
