/*
 * The add-in's embedded browser control: a CefGlue browser made with the add-in's own client
 * (CustomCefWebClient), with an object whose [JavaScriptCallable] methods the page may call, and
 * a way for the host to call the page's script functions. No script engine runs here, so a call
 * into the page is recorded (the last one) and gives back nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using Xilium.CefGlue.WindowsForms;
using ZenvoNia.Models;
using ZenvoNia.Utils;

namespace ZenvoNia.WebBrowser
{
    public class CustomCefBrowser : CefWebBrowser
    {
        private object _objectForScripting;

        /// <summary>
        /// Raised when the page sends the host a message (<see cref="PostMessage"/>).
        /// </summary>
        public event Action<string> JavaScriptMessage;

        /// <summary>
        /// The object whose [JavaScriptCallable] methods the page may call. Setting it records this
        /// browser in <see cref="CefBrowserUtils.CurrentCustomCefBrowsers"/> under the object's type.
        /// </summary>
        public object ObjectForScripting
        {
            get { return _objectForScripting; }
            set
            {
                _objectForScripting = value;
                if (value != null)
                {
                    CefBrowserUtils.CurrentCustomCefBrowsers[value.GetType()] = this;
                }
            }
        }

        /// <summary>
        /// The name of the last script function invoked through <see cref="InvokeScript"/>.
        /// </summary>
        public string LastScript { get; private set; }

        /// <summary>
        /// The arguments of the last script function invoked through <see cref="InvokeScript"/>.
        /// </summary>
        public object[] LastScriptArguments { get; private set; }

        /// <summary>
        /// Calls the page's script function <paramref name="name"/> with <paramref name="args"/>.
        /// With no script engine the call is only recorded, and its result is null.
        /// </summary>
        public object InvokeScript(string name, params object[] args)
        {
            LastScript = name;
            LastScriptArguments = args;
            return null;
        }

        /// <summary>
        /// What the page calls to run the [JavaScriptCallable] method <paramref name="name"/> of
        /// <see cref="ObjectForScripting"/>; returns the method's result.
        /// </summary>
        public object CallFromPage(string name, params object[] args)
        {
            MethodInfo method = _objectForScripting == null
                ? null
                : _objectForScripting.GetType().GetMethods()
                      .FirstOrDefault(m => m.Name == name
                                           && m.GetCustomAttributes(typeof(JavaScriptCallableAttribute), false).Length > 0);
            if (method == null)
            {
                throw new MissingMethodException(name);
            }
            return method.Invoke(_objectForScripting, args);
        }

        /// <summary>
        /// What the page calls to send the host a message: raises <see cref="JavaScriptMessage"/>.
        /// </summary>
        public void PostMessage(string message)
        {
            var handler = JavaScriptMessage;
            if (handler != null)
            {
                handler(message);
            }
        }

        protected override CefWebClient CreateWebClient()
        {
            return new CustomCefWebClient(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _objectForScripting != null)
            {
                CustomCefBrowser registered;
                Type type = _objectForScripting.GetType();
                if (CefBrowserUtils.CurrentCustomCefBrowsers.TryGetValue(type, out registered) && registered == this)
                {
                    CefBrowserUtils.CurrentCustomCefBrowsers.Remove(type);
                }
            }
            base.Dispose(disposing);
        }
    }
}
