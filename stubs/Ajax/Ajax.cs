// Stand-in for the Ajax library (Ajax.dll) that the pages were written against; no package registry
// serves it. Written from its callers in src/: Utility.RegisterTypeForAjax, AjaxMethodAttribute,
// HttpSessionStateRequirement, the handler under ajax/ that serves a registered type's client proxy
// and invokes its [AjaxMethod] methods, and the "<page>.aspx/<Method>" form that the timetable pages post.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using System.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ajax
{
    public enum HttpSessionStateRequirement { None, Read, ReadWrite }

    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.None) { }
        public AjaxMethodAttribute(HttpSessionStateRequirement requirement) { SessionState = requirement; }
        public HttpSessionStateRequirement SessionState { get; private set; }
    }

    public static class Utility
    {
        /// <summary>Adds the client script and the proxy of the type to the page being built.</summary>
        public static void RegisterTypeForAjax(Type type)
        {
            Page page = HttpContext.Current.CurrentHandler as Page;
            string root = VirtualPathUtility.ToAbsolute("~/ajax/");
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), "common", root + "common.ashx");
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), type.FullName,
                root + HttpUtility.UrlPathEncode(type.FullName + "," + type.Assembly.GetName().Name) + ".ashx");
        }

        internal static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(ToPlain(value));
        }

        // DataSet and DataTable go to the client as { Tables: [...] } and { Columns: [...], Rows: [{column: value}] }.
        static object ToPlain(object value)
        {
            DataSet ds = value as DataSet;
            if (ds != null)
                return new { Tables = ds.Tables.Cast<DataTable>().Select(t => ToPlain(t)).ToArray() };
            DataTable dt = value as DataTable;
            if (dt == null)
                return value;
            return new
            {
                Columns = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray(),
                Rows = dt.Rows.Cast<DataRow>().Select(r => dt.Columns.Cast<DataColumn>()
                    .ToDictionary(c => c.ColumnName, c => r[c] == DBNull.Value ? null : r[c])).ToArray()
            };
        }
    }

    /// <summary>Registered in web.config for ajax/*.ashx: common.ashx is the client script,
    /// Type,Assembly.ashx is the proxy of that type, and with ?m=Method it invokes the method.</summary>
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string name = HttpUtility.UrlDecode(Path.GetFileNameWithoutExtension(context.Request.FilePath));
            if (name == "common")
                return new ScriptHandler(null);
            bool pageForm = name == "page";
            Type type = pageForm ? BuildManager.GetCompiledType(context.Request.QueryString["path"]) : Type.GetType(name, true, true);
            string methodName = context.Request.QueryString["m"];
            if (methodName == null)
                return new ScriptHandler(type);
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            AjaxMethodAttribute attribute = method == null ? null : (AjaxMethodAttribute)Attribute.GetCustomAttribute(method, typeof(AjaxMethodAttribute));
            if (attribute == null)
                throw new HttpException(404, methodName + " is not an Ajax method of " + type.Name);
            switch (attribute.SessionState)
            {
                case HttpSessionStateRequirement.Read: return new ReadOnlySessionMethodHandler(type, method, pageForm);
                case HttpSessionStateRequirement.ReadWrite: return new SessionMethodHandler(type, method, pageForm);
                default: return new MethodHandler(type, method, pageForm);
            }
        }

        public void ReleaseHandler(IHttpHandler handler) { }
    }

    /// <summary>Turns a post to "page.aspx/Method" into a call of that page's Ajax method.</summary>
    public class AjaxModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += delegate
            {
                HttpContext context = application.Context;
                string pathInfo = context.Request.PathInfo;
                if (pathInfo.Length > 1 && context.Request.FilePath.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
                    context.RewritePath("~/ajax/page.ashx", "", "path=" + HttpUtility.UrlEncode(context.Request.FilePath) + "&m=" + pathInfo.Substring(1), false);
            };
        }

        public void Dispose() { }
    }

    class ScriptHandler : IHttpHandler
    {
        readonly Type type;
        public ScriptHandler(Type type) { this.type = type; }
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "application/x-javascript";
            if (type == null)
            {
                using (Stream stream = typeof(ScriptHandler).Assembly.GetManifestResourceStream("Ajax.ajax.js"))
                    context.Response.Write(new StreamReader(stream).ReadToEnd());
                return;
            }
            string url = context.Request.FilePath + "?m=";
            StringBuilder script = new StringBuilder("var " + type.Name + " = {};\n");
            foreach (MethodInfo method in type.GetMethods().Where(m => m.IsDefined(typeof(AjaxMethodAttribute), true)))
                script.AppendFormat("{0}.{1} = function() {{ return AjaxInvoke({2}, arguments, {3}); }};\n", type.Name, method.Name,
                    JsonConvert.ToString(url + method.Name), method.GetParameters().Length);
            context.Response.Write(script.ToString());
        }
    }

    class MethodHandler : IHttpHandler
    {
        readonly Type type;
        readonly MethodInfo method;
        readonly bool pageForm;

        public MethodHandler(Type type, MethodInfo method, bool pageForm)
        {
            this.type = type;
            this.method = method;
            this.pageForm = pageForm;
        }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            object value = null;
            string error = null;
            try
            {
                JToken posted = body.Trim().Length == 0 ? new JArray() : JToken.Parse(body);
                for (int i = 0; i < parameters.Length; i++)
                {
                    JToken arg = posted is JArray ? (i < posted.Count() ? posted[i] : null) : ((JObject)posted).GetValue(parameters[i].Name, StringComparison.OrdinalIgnoreCase);
                    args[i] = arg == null || arg.Type == JTokenType.Null ? null : arg.ToObject(parameters[i].ParameterType);
                    if (args[i] == null && parameters[i].ParameterType.IsValueType)
                        args[i] = Activator.CreateInstance(parameters[i].ParameterType);
                }
                object target = method.IsStatic ? null : Activator.CreateInstance(type);
                value = method.Invoke(target, args);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                error = e.Message;
            }
            if (pageForm)
            {
                context.Response.ContentType = "text/xml";
                context.Response.StatusCode = error == null ? 200 : 500;
                context.Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?><string>"
                    + HttpUtility.HtmlEncode(error ?? Convert.ToString(value)) + "</string>");
                return;
            }
            context.Response.ContentType = "application/json";
            context.Response.Write("{\"value\":" + (error == null ? Utility.Serialize(value) : "null")
                + ",\"error\":" + (error == null ? "null" : JsonConvert.SerializeObject(new { Message = error })) + "}");
        }
    }

    class ReadOnlySessionMethodHandler : MethodHandler, IReadOnlySessionState
    {
        public ReadOnlySessionMethodHandler(Type type, MethodInfo method, bool pageForm) : base(type, method, pageForm) { }
    }

    class SessionMethodHandler : MethodHandler, IRequiresSessionState
    {
        public SessionMethodHandler(Type type, MethodInfo method, bool pageForm) : base(type, method, pageForm) { }
    }
}
