using System;

namespace ZenvoNia.Models
{
    /// <summary>
    /// Marks a method of a browser window's scripting object that the page's JavaScript may call;
    /// CefBrowserUtils lists the methods that carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class JavaScriptCallableAttribute : Attribute
    {
    }
}
