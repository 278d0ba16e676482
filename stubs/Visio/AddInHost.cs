// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Loads the add-in as Visio loads a COM add-in: creates EvsaNor.Connect (found by reflection in
// the EvsaNor assembly, which also holds the Visio and Office interfaces), calls
// IDTExtensibility2.OnConnection(application, ext_cm_Startup, null, custom), asks
// IRibbonExtensibility.GetCustomUI("Microsoft.Visio.Drawing") and calls the ribbon's onLoad
// callback, then OnAddInsUpdate and OnStartupComplete; at shutdown OnBeginShutdown and
// OnDisconnection(ext_dm_HostShutdown).
//
// Ribbon callbacks are looked up by name, as Office does through IDispatch: on the Connect object
// first, then on the objects it holds that implement IRibbonExtensibility (the add-in's ribbon
// class). Where the customUI XML can be read, a control is pressed by its id (onAction, tag,
// toggle state from getPressed, refused where getEnabled/getVisible say no); the add-in's XML is
// made of hidden strings, so callbacks are also called by name with a control of a given id and
// tag (CallRibbon).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace VisioStandIn
{
    /// <summary>
    /// Holds the add-in object in _connect from a successful Load until Unload or a failed
    /// OnConnection, and every later step goes through it. Call invokes the lifecycle methods
    /// through the IDTExtensibility2 type that Load found. Callback lookups walk CallbackTargets,
    /// which yields nothing while _connect is null, so ribbon calls then throw for lack of a
    /// callback. _ribbonXml stays null when the customUI text does not parse; PressRibbon then
    /// throws, while CallRibbon still works.
    /// </summary>
    internal sealed class AddInHost
    {
        private const string ConnectTypeName = "EvsaNor.Connect";
        private const string RibbonId = "Microsoft.Visio.Drawing";

        private readonly VisioApplication _application;
        private readonly RibbonUI _ribbonUI = new RibbonUI();
        private object _connect;
        private Type _extensibility;
        private XDocument _ribbonXml;

        public AddInHost(VisioApplication application)
        {
            _application = application;
        }

        public bool IsLoaded
        {
            get { return _connect != null; }
        }

        public void Load()
        {
            Assembly addIn = typeof(Microsoft.Office.Interop.Visio.Application).Assembly;
            Type connectType = addIn.GetType(ConnectTypeName);
            _extensibility = addIn.GetType("Extensibility.IDTExtensibility2");
            if (connectType == null || _extensibility == null || !_extensibility.IsAssignableFrom(connectType))
            {
                HostOutput.Line("no add-in: " + addIn.GetName().Name + " has no " + ConnectTypeName + " implementing Extensibility.IDTExtensibility2");
                return;
            }
            try
            {
                _connect = Activator.CreateInstance(connectType);
            }
            catch (TargetInvocationException error)
            {
                HostOutput.AddInError(ConnectTypeName + " constructor", error.InnerException ?? error);
                return;
            }
            HostOutput.Line("add-in " + ConnectTypeName + " created (" + addIn.Location + ")");
            Type connectMode = addIn.GetType("Extensibility.ext_ConnectMode");
            if (!Call("OnConnection", _application, Enum.ToObject(connectMode, 1), null, Custom()))
            {
                HostOutput.Line("the add-in failed to connect: Visio leaves it unloaded");
                _connect = null;
                return;
            }
            LoadRibbon();
            Call("OnAddInsUpdate", Custom());
            Call("OnStartupComplete", Custom());
        }

        public void Unload()
        {
            if (_connect == null)
            {
                return;
            }
            Call("OnBeginShutdown", Custom());
            Type disconnectMode = _extensibility.Assembly.GetType("Extensibility.ext_DisconnectMode");
            Call("OnDisconnection", Enum.ToObject(disconnectMode, 0), Custom());
            _connect = null;
            HostOutput.Line("add-in unloaded");
        }

        /// <summary>
        /// Presses the ribbon control with that id, as read from the customUI XML.
        /// </summary>
        public bool PressRibbon(string id)
        {
            if (_ribbonXml == null)
            {
                throw new InvalidOperationException("The add-in's ribbon XML cannot be read (hidden strings): call the control's callback by name with --ribbon-call.");
            }
            XElement control = _ribbonXml.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
            if (control == null)
            {
                throw new ArgumentException("The ribbon has no control with id " + id + ".");
            }
            RibbonControl ribbonControl = new RibbonControl(id, (string)control.Attribute("tag"));
            if (!IsOn(control, "visible", "getVisible", ribbonControl) || !IsOn(control, "enabled", "getEnabled", ribbonControl))
            {
                HostOutput.Line("ribbon control " + id + " cannot be pressed: it is hidden or disabled");
                return false;
            }
            string onAction = (string)control.Attribute("onAction");
            if (onAction == null)
            {
                throw new ArgumentException("The ribbon control " + id + " has no onAction.");
            }
            if (control.Name.LocalName == "toggleButton" || control.Name.LocalName == "checkBox")
            {
                string getPressed = (string)control.Attribute("getPressed");
                object pressed = getPressed == null ? null : Invoke(getPressed, ribbonControl);
                // With no getPressed, or a getPressed that fails, this stub passes true on every
                // press; Office keeps a toggle's state itself and passes the flipped state, so
                // there the value alternates between presses.
                return InvokeAction(onAction, ribbonControl, !(pressed is bool && (bool)pressed));
            }
            return InvokeAction(onAction, ribbonControl, null);
        }

        /// <summary>
        /// Calls a ribbon callback by name with a control of that id and tag (and, for a toggle's
        /// onAction, its new pressed state), and reports what a getter returns.
        /// </summary>
        public bool CallRibbon(string callback, string id, string tag, bool? pressed)
        {
            return InvokeAction(callback, new RibbonControl(id, tag), pressed);
        }

        private bool InvokeAction(string callback, RibbonControl control, bool? pressed)
        {
            object[] arguments = pressed.HasValue ? new object[] { control, pressed.Value } : new object[] { control };
            MethodInfo method;
            object target = FindCallback(callback, arguments.Length, out method);
            if (target == null)
            {
                throw new ArgumentException("The add-in has no ribbon callback " + callback + " taking " + arguments.Length + " argument(s).");
            }
            HostOutput.Line("ribbon " + callback + "(" + control.Id + (control.Tag.Length > 0 ? ", tag " + control.Tag : string.Empty)
                + (pressed.HasValue ? ", pressed " + pressed.Value : string.Empty) + ") on " + target.GetType().FullName);
            try
            {
                object result = method.Invoke(target, arguments);
                if (method.ReturnType != typeof(void))
                {
                    HostOutput.Line("ribbon " + callback + "(" + control.Id + ") = " + (result ?? "null"));
                }
                return true;
            }
            catch (TargetInvocationException error)
            {
                HostOutput.AddInError("ribbon callback " + callback, error.InnerException ?? error);
                return false;
            }
        }

        private object Invoke(string callback, RibbonControl control)
        {
            MethodInfo method;
            object target = FindCallback(callback, 1, out method);
            if (target == null)
            {
                throw new ArgumentException("The add-in has no ribbon callback " + callback + ".");
            }
            try
            {
                return method.Invoke(target, new object[] { control });
            }
            catch (TargetInvocationException error)
            {
                HostOutput.AddInError("ribbon callback " + callback, error.InnerException ?? error);
                return null;
            }
        }

        private bool IsOn(XElement control, string attribute, string getter, RibbonControl ribbonControl)
        {
            string fixedValue = (string)control.Attribute(attribute);
            if (fixedValue != null)
            {
                return !string.Equals(fixedValue, "false", StringComparison.OrdinalIgnoreCase);
            }
            string callback = (string)control.Attribute(getter);
            if (callback == null)
            {
                return true;
            }
            object value = Invoke(callback, ribbonControl);
            HostOutput.Line("ribbon " + callback + "(" + ribbonControl.Id + ") = " + (value ?? "null"));
            return !(value is bool) || (bool)value;
        }

        private void LoadRibbon()
        {
            IRibbonExtensibility extensibility = _connect as IRibbonExtensibility;
            if (extensibility == null)
            {
                HostOutput.Line("the add-in has no ribbon (no IRibbonExtensibility)");
                return;
            }
            string customUI;
            try
            {
                customUI = extensibility.GetCustomUI(RibbonId);
            }
            catch (Exception error)
            {
                HostOutput.AddInError("GetCustomUI", error);
                return;
            }
            HostOutput.Line("ribbon GetCustomUI(" + RibbonId + "): " + (customUI ?? string.Empty).Length + " characters");
            try
            {
                _ribbonXml = XDocument.Parse(customUI ?? string.Empty);
            }
            catch (XmlException)
            {
                _ribbonXml = null;
                HostOutput.Line("the ribbon XML is not readable XML (hidden strings): ribbon callbacks are called by name (--ribbon-call)");
            }
            string onLoad = _ribbonXml == null ? null : (string)_ribbonXml.Root.Attribute("onLoad");
            MethodInfo method = null;
            // Office calls only the method that the customUI root names in onLoad, and loads no
            // ribbon from XML it cannot parse; this stub instead falls back to the first public
            // method that takes just an IRibbonUI.
            object target = onLoad != null ? FindCallback(onLoad, 1, out method) : FindOnLoad(out method);
            if (target == null)
            {
                HostOutput.Line("the ribbon has no onLoad callback");
                return;
            }
            HostOutput.Line("ribbon onLoad " + method.Name + " on " + target.GetType().FullName);
            try
            {
                method.Invoke(target, new object[] { _ribbonUI });
            }
            catch (TargetInvocationException error)
            {
                HostOutput.AddInError("ribbon onLoad " + method.Name, error.InnerException ?? error);
            }
        }

        /// <summary>
        /// Without readable XML: the one public method taking just an IRibbonUI is the onLoad.
        /// </summary>
        private object FindOnLoad(out MethodInfo method)
        {
            foreach (object target in CallbackTargets())
            {
                method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(IRibbonUI));
                if (method != null)
                {
                    return target;
                }
            }
            method = null;
            return null;
        }

        private object FindCallback(string name, int parameterCount, out MethodInfo method)
        {
            foreach (object target in CallbackTargets())
            {
                method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                if (method != null)
                {
                    return target;
                }
            }
            method = null;
            return null;
        }

        /// <summary>
        /// The Connect object, then the ribbon objects (IRibbonExtensibility) it holds in fields
        /// or properties.
        /// </summary>
        private IEnumerable<object> CallbackTargets()
        {
            if (_connect == null)
            {
                yield break;
            }
            yield return _connect;
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type type = _connect.GetType();
            IEnumerable<object> held = type.GetFields(members).Select(f => f.GetValue(_connect))
                .Concat(type.GetProperties(members).Where(p => p.GetIndexParameters().Length == 0 && p.CanRead).Select(p => SafeGet(p)));
            foreach (object value in held.Distinct())
            {
                if (value != null && value != _connect && value is IRibbonExtensibility)
                {
                    yield return value;
                }
            }
        }

        private object SafeGet(PropertyInfo property)
        {
            try
            {
                return property.GetValue(_connect, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool Call(string method, params object[] arguments)
        {
            try
            {
                _extensibility.GetMethod(method).Invoke(_connect, arguments);
                HostOutput.Line("add-in " + method + " done");
                return true;
            }
            catch (TargetInvocationException error)
            {
                HostOutput.AddInError(method, error.InnerException ?? error);
                return false;
            }
        }

        private static Array Custom()
        {
            return new object[0];
        }
    }
}
