/*
 * Builds the postgraduate specializations page. The constructor sets the virtual path and records
 * the page, master and code-behind files as dependencies once per application domain.
 * FrameworkInitialize builds a content template for the master's CapPlaceHolder. The template is
 * mostly fixed markup: three course links that call _ShowData, and five hidden course panels. The
 * only server control is the ddlElective drop-down, created by its own builder and stored in the
 * base class field so code there can fill it. The page's script file is referenced last, after all
 * the markup. Requests are handed straight to the base page.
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
    public class academics_mbaspecializations_aspx : Academics_mbaspecializations, System.Web.IHttpHandler {
        
        /// <summary>
        /// False until the first instance finishes building the shared dependency list; later
        /// instances skip that block.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Kept null and handed to SetStringResourcePointer on each FrameworkInitialize call.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// Holds the wrapped dependency list shared by all instances; it is only read after the
        /// first constructor run has set it.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public academics_mbaspecializations_aspx() {
            string[] dependencies;
            // Set per instance before the static check, because each page object needs its own
            // path regardless of the shared setup.
            this.AppRelativeVirtualPath = "~/Academics/mbaspecializations.aspx";
            if ((academics_mbaspecializations_aspx.@__initialized == false)) {
                academics_mbaspecializations_aspx.@__stringResource = null;
                // Four entries: the page markup and its code file, and CAPMaster.master with its
                // code file.
                dependencies = new string[4];
                dependencies[0] = "~/Academics/mbaspecializations.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Academics/mbaspecializations.aspx.cs";
                // The list is wrapped once and cached in the static field, then
                // AddWrappedFileDependencies reuses it on every later request.
                academics_mbaspecializations_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                academics_mbaspecializations_aspx.@__initialized = true;
            }
            // Seconds, applied on every construction, so each request runs under the same script
            // timeout.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlElective() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.ddlElective = @__ctrl;
            // Links the control to this page as its template owner before skins are applied.
            @__ctrl.TemplateControl = this;
            // Applies the theme's DropDownList skin, if any; the ID set afterwards is not affected
            // by the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The client script can reach this element by this ID, since it is placed outside any
            // naming container other than the content placeholder.
            @__ctrl.ID = "ddlElective";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            // The markup pieces and the drop-down are appended in render order, so the opening and
            // closing tags in separate literals only match up if this sequence is kept.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.WebControls.DropDownList @__ctrl1;
            // First fragment. A header row holds three links that call _ShowData with 'MTECH',
            // 'MBA' or 'MCA'. Below it is the divCourse table with four hidden panels: BEdiv and
            // BIOdiv, each listing HR, Human Resources, Sales & Marketing, Finance and Operations;
            // TECHdiv, listing eight M.Tech specializations in a scrolling box; and CStdiv, with a
            // single MCA row. All four start with display:none, so nothing below the links shows
            // until script changes their style.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
    <div>
    
        <table cellspacing=""0"" border=""0"" style=""border-collapse:collapse;width:100%"">
	        <tr>
		        <td style=""width:5%"">&nbsp;</td>
		        <td style=""width:90%"">
		            <div class=""style18"" style=""text-align:center"">
                                <a title="" M.Tech "" href=""#"" onclick=""_ShowData('MTECH')"">M.Tech </a><span>&nbsp;&nbsp;
                                </span><a title="" M.B.A "" href=""#"" onclick=""_ShowData('MBA')"">M.B.A </a><span>&nbsp;&nbsp;
                                </span><a title="" M.C.A "" href=""#"" onclick=""_ShowData('MCA')"">M.C.A </a><span>&nbsp;&nbsp;
                                </span>&nbsp;<span>
                                </span>
                            </div>
                            <hr/>
                            <br/>
		        </td>
		        <td style=""width:5%"">&nbsp</td>
	        </tr>
	        <tr>
		        <td style=""width:5%"">&nbsp</td>
		        <td style=""width:90%"">
                    <div id=""divCourse"">
                     <table>
                        <tr>
                            <td valign = ""top"">
                                <div id=""BEdiv"" style=""display:none"">
                                <span style=""color: red;font-weight:bold;"" >MBA</span>
				                <div style=""margin: 10px;width:800px;height:300px;overflow:auto;border:solid 1px #f9f9f9"">
				                <table width=""700px"" cellpadding=""1"" cellspacing=""1"" align=""center"" border=""0"" class=""style18"" style=""width:100%;text-align: center"">
				                <tr style=""background-color:#f0f0f0""><td><b><p><span>HR</span></p></b></tr></td><tr style=""background-color:#DCE6FD"">
				                <td>
				                <p><span>Human Resources</span></p></tr></td><tr style=""background-color:#EDF2FF""><td>
				                <p><span style=""background-color: white;"">Sales &amp; Marketing</span></p></td></tr><tr style=""background-color:#DCE6FD""><td>
				                <p><span style=""background-color: white;"">Finance </span></p></td></tr><tr style=""background-color:#EDF2FF""><td>
				                <p><span>Operations</span></p></tr></td></table></div></div>
                                <div id=""TECHdiv"" style=""display:none ;width:600px;"">
                                <span style=""color: red;font-weight:bold;"" >M.Tech.</span><br /><br />
                                <div style=""height:120px;width:600px;overflow:auto;"">
                                <table style="" width:100%"" >
                                            <tr style=""background-color:#cccccb"" >
                                                <td>
                                                        <p><span><b>Structural Engineering </b></span></p>
                                                    </td></tr>
                                                    <tr style=""background-color:#e1e2e1"">
                                                    <td>
                                                        <p><span >Enviornmental Engineering </span></p>
                                                    </td></tr><tr style=""background-color:#cccccb"" >
                                                    <td>
                                                        <p><span > Communiations &amp; Radar systems </span></p>
                                                    </td></tr><tr style=""background-color:#e1e2e1 "" >
                                                    <td>
                                                        <p><span > Instrumentation &amp; control systems </span></p>
                                                    </td></tr><tr style=""background-color: #cccccb;"">
                                                    <td>
                                                        <p><span > Computer Technology</span></p>
                                                    </td></tr><tr style=""background-color: #e1e2e1;"">
                                                    <td>
                                                        <p><span > Thermal Engg &amp; Refrigeration </span></p>
                                                    </td></tr><tr style=""background-color: #cccccb;"">
                                                    <td>
                                                        <p><span > EMBEDDED SYSTEMS</span></p>
                                                    </td></tr><tr style=""background-color: #e1e2e1;"">
                                                    <td>
                                                        <p><span >Power Electronics</span></p>
                                                    </td></tr></table>
                            </div></div>
                            </div>
				            </td>
				            <td valign = ""top"">
                                <div id=""CStdiv"" style=""display:none"">
                                 <span style=""color: red;font-weight:bold;"">MCA</span>
				                    <div style=""position:relative;height:300px;width:600px;"">
                                        <div style=""height:290px;width:600px;"" >
                                            <table cellpadding=""0"" cellspacing=""0"" style=""width: 100%""><tr style=""background-color: #f0f0f0"">
                                                <td>
                                                    <p><span >MCA</span></p>
                                                </td></tr></table>
                                    </div></div>
                                </div>
				            </td>
			                <td valign = ""top"">
				                <div id=""BIOdiv"" style=""display:none ;width:50px;"">
                                <span style=""color: red;font-weight:bold;"" >MBA</span>
				                <div style="" margin: 10px;width:800px;height:300px;overflow:auto;border:solid 1px #f9f9f9"">
				                <table width=""700px"" cellpadding=""1"" cellspacing=""1"" align=""center"" border=""0"" class=""style18"" style=""width:100%;text-align: center"">
				                <tr style=""background-color:#f0f0f0""><td><b><p><span>HR</span></p></b></tr></td><tr style=""background-color:#DCE6FD"">
				                <td>
				                <p><span>Human Resources</span></p></tr></td><tr style=""background-color:#EDF2FF""><td>
				                <p><span style=""background-color: white;"">Sales &amp; Marketing</span></p></td></tr><tr style=""background-color:#DCE6FD""><td>
				                <p><span style=""background-color: white;"">Finance </span></p></td></tr><tr style=""background-color:#EDF2FF""><td>
				                <p><span>Operations</span></p></tr></td></table></div></div></div>
				            </td>"));
            // Opens a fifth table cell and the hidden MBAdiv panel. The drop-down is inserted
            // right after its heading.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                            <td valign = \"top\">\r\n                                <div id=\"MBAdiv\" style=\"display:none ;width:350px;\">\r\n                                <span style=\"color: red;font-weight:bold;\">MBA</span><br /><br />\r\n                                   "));
            // The drop-down sits inside MBAdiv, so it is only visible when that panel is shown.
            System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlddlElective();
            @__parser.AddParsedSubObject(@__ctrl2);
            // Adds the empty divSpecializations container and the hidden tblEntry form. The form
            // holds a sequence-number box, a hidden hdnSerialNo starting at 0, a specialization
            // text box capped at 200 characters, and Save/Cancel buttons wired to _onSaveClick()
            // and _onCancelClick().
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n<br /><br /><div id=\"divSpecializations\"></div>\r\n<table id=\"tblEntry\" cellpadding=\"2\" cellspacing=\"0\" style=\"display:none\">\r\n<tr><td align=\"left\">Seq.No</td><td align=\"left\"><input type=\"text\" id=\"txtSequenceId\" size=\"4\" /><input type=\"hidden\" id=\"hdnSerialNo\" value=\"0\" /></td></tr>\r\n<tr><td align=\"left\">Specialization</td><td align=\"left\"><input type=\"text\" id=\"txtSpecialization\" maxlength=\"200\" size=\"30\" /></td></tr>\r\n<tr><td></td><td align=\"left\"><input type=\"button\" class=\"buttonStyle\" value=\"Save\" onclick=\"_onSaveClick()\" /> <input type=\"button\" class=\"buttonStyle\" value=\"Cancel\" onclick=\"_onCancelClick()\" /></td></tr>\r\n</table>\r\n"));
            // Closes MBAdiv, its cell, the divCourse table, the outer row and table, then pads the
            // page with line breaks.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(@"
                                </div>
                            </td>
                        </tr>
                    </table>
                    </div>
                    <br />
				    <br /><br /><br /><br /><br /><br /><br /><br /><br /><br /><br />
		        </td>
		        <td style=""width:5%"">&nbsp</td>
	        </tr>
	        
        </table>
    
    </div>
    "));
            // The script reference comes after all the markup, so every element ID above already
            // exists in the document when mbaspecializations.js loads.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<script type=\"text/javascript\" src=\"../Scripts/Academic/mbaspecializations.js\"></script>\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(academics_mbaspecializations_aspx @__ctrl) {
            // The master page has to be set before PreInit ends, which this early build step
            // satisfies.
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            // The literal title applies unless other code replaces it later.
            @__ctrl.Title = "Untitled Page";
            // Culture is initialized before any content controls are created.
            this.InitializeCulture();
            // Registers the content under CapPlaceHolder; __BuildControlContent1 runs only when
            // the master instantiates that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(@__BuildControlContent1));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Only whitespace is added at page level; all visible output comes from the content
            // template.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // Base initialization runs before the control tree is built on top of it.
            base.FrameworkInitialize();
            this.SetStringResourcePointer(academics_mbaspecializations_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            // Uses the list cached by the first constructor run.
            this.AddWrappedFileDependencies(academics_mbaspecializations_aspx.@__fileDependencies);
            // Turns on request validation: Form, QueryString and Cookies are checked when first
            // read, and markup-like values throw then.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns the same constant for every instance.
            return -827712073;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // No extra handling; the base page runs its normal life cycle.
            base.ProcessRequest(context);
        }
    }
}
