/*
 * Static helpers for the embedded CefGlue browser forms. They hold a per-type registry of browser
 * instances and a lazily built list of methods marked JavaScriptCallable. They also provide string
 * helpers for exception text, local URL mapping, JavaScript literal escaping and query-string
 * appending. onWebException carries the attribute itself, so it is among the methods the scan
 * collects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xilium.CefGlue.WindowsForms;
using ZenvoNia.Models;
using ZenvoNia.Forms;
using Newtonsoft.Json.Linq;
using ZenvoNia.WebBrowser;
using ZenvoNia.API;
using System.Runtime.InteropServices;

namespace ZenvoNia.Utils
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class CefBrowserUtils
    {
        /// <summary>
        /// Created on first read of CurrentCustomCefBrowsers, keyed by Type.
        /// </summary>
        private static Dictionary<Type, CustomCefBrowser> currentCustomCefBrowsers;

        public static CommonGARLATORServiceClient Client { get; set; }

        public static Dictionary<Type, CustomCefBrowser> CurrentCustomCefBrowsers
        {
            get
            {
                if (currentCustomCefBrowsers == null)
                {
                    currentCustomCefBrowsers = new Dictionary<Type, CustomCefBrowser>();
                }
                return currentCustomCefBrowsers;
            }
        }

        private static List<MethodInfo> javascriptCallableMethods;
        /// <summary>
        /// Built once, on first access, from the public methods of every type in every assembly
        /// loaded at that moment; assemblies loaded afterwards are not scanned.
        /// </summary>
        public static List<MethodInfo> JavaScriptCallableMethods
        {
            get
            {
                if (javascriptCallableMethods == null)
                {
                    javascriptCallableMethods = new List<MethodInfo>();

                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        javascriptCallableMethods.AddRange(

                            assembly.GetTypes()
                                    .SelectMany(c => c.GetMethods())
                                    .Where(m => m.GetCustomAttributes(typeof(JavaScriptCallableAttribute), false).Length > 0)
                                    .ToList());
                    }

                    // Methods sharing a name are all kept; the warning names only the first
                    // duplicated name found.
                    List<IGrouping<string, MethodInfo>> duplicateMethodNames = javascriptCallableMethods
                                                                                .GroupBy(m => m.Name)
                                                                                .Where(m => m.Count() > 1)
                                                                                .ToList();

                    if (duplicateMethodNames.Count > 0)
                    {
                        GARLATORMessageBox.Show("Some Assemblies are Loaded Twice : " + duplicateMethodNames.First().Key);
                    }
                }

                return javascriptCallableMethods;
            }
        }

        /// <summary>
        /// Recurses through InnerException. An outer exception with one inner one gives
        /// "msg\r\ntrace\r\nInner Exception:\r\ninnerMsg\r\ninnerTrace".
        /// </summary>
        public static string FullMessage(Exception exception)
        {
            string message = exception.Message;
            message += "\r\n" + exception.StackTrace;
            if (exception.InnerException != null)
            {
                message += "\r\nInner Exception:\r\n" + FullMessage(exception.InnerException);
            }
            return message;
        }

        /// <summary>
        /// Strips "wwwroot:" and "~/", replaces "Office_HTML:" with the InstallPath value under
        /// HKLM SOFTWARE\ValriTro\Office\Settings, and turns "Customization:" into "Customization".
        /// For example "Office_HTML:a.html" becomes InstallPath followed by "a.html". The registry
        /// is read on every call.
        /// </summary>
        public static string ConvertLocalHtmlToPhysical(string URL)
        {
            URL = URL.Replace("wwwroot:", "");
            URL = URL.Replace("~/", "");
            using (Microsoft.Win32.RegistryKey officeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ValriTro\Office"))
            using (Microsoft.Win32.RegistryKey settingsKey = officeKey.OpenSubKey("Settings"))
                URL = URL.Replace("Office_HTML:", settingsKey.GetValue("InstallPath").ToString());
            URL = URL.Replace("Customization:", "Customization");
            return URL;
        }

        public static string EncodeJsString(string s)
        {
            //http://stackoverflow.com/questions/959371/what-characters-need-to-be-escaped-to-create-valid-javascript-literal-characters

            StringBuilder sb = new StringBuilder();

            foreach (char c in s)
            {
                switch (c)
                {
                    case '\"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\b':
                        sb.Append("\\b");
                        break;
                    case '\f':
                        sb.Append("\\f");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\'':
                        sb.Append("\\'");
                        break;
                    default:
                        int i = (int)c;
                        if (i < 32 || i > 127)
                        {
                            sb.AppendFormat("\\u{0:X04}", i);
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Leaves url unchanged when it is null, empty or already has a parameter with this exact,
        /// case-sensitive name. Otherwise it appends the parameter with '&amp;' or '?': "p?a=1"
        /// plus ("b","2") gives "p?a=1&amp;b=2", while ("a","9") leaves it as is.
        /// </summary>
        public static string AddQueryString(string url, string queryStringName, string queryStringValue)
        {
            if (!string.IsNullOrEmpty(url) && !(url.Contains('?') && url.Substring(url.IndexOf('?') + 1).Split('&').Any(p => p.Split('=')[0] == queryStringName)))
            {
                if (url.Contains('?'))
                    url += "&" + queryStringName + "=" + queryStringValue;
                else
                    url += "?" + queryStringName + "=" + queryStringValue;
            }
            return url;
        }

        /// <summary>
        /// Wraps the text in a new Exception so the message box can offer its details button.
        /// </summary>
        [JavaScriptCallable]
        public static void onWebException(string errorMessage)
        {
            GARLATORMessageBox.Show(new Exception(errorMessage), showDetailsButton: true);
        }
    }
}
