/*
 * Builds a JSON page model for a drop and hands it to a BpmnJsonImporter. Every JSON read, write
 * and call goes through the runtime-binder helpers at the end, each keyed by a member name from
 * StringTable. Drop records the page size, then either reuses the received item list or wraps one
 * received element into a new list. When it wraps, it may link that element to the document
 * sheet's JSON list, adding and saving an entry if none matches. Exceptions are shown rather than
 * thrown, so callers may receive a partly built model or null.
 */
using App.Text;
using EvsaNor.Models;
using EvsaNor.Utils;
using ZenvoNia.Forms;
using BpmnHelpers;
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Accelerators
{
    internal partial class DropAccelerator
    {
        /// <summary>
        /// Returns the model built in rtn; it stays null if anything fails before the page sheet
        /// JSON is read.
        /// </summary>
        public object Drop()
        {
            object rtn = null;
            try
            {
                // The value in inches is multiplied by 92, so an 8.5 inch width becomes 782 and an
                // 11 inch height becomes 1012; both are kept in fields and copied into the model
                // below.
                _pageWidth = _application.ActivePage.PageSheet.Ext_GetCell(StringTable.GetString610())[VisUnitCodes.visInches] * 92;
                _pageHeight = _application.ActivePage.PageSheet.Ext_GetCell(StringTable.GetString594())[VisUnitCodes.visInches] * 92;
                // The page sheet's own JSON is the base object that every later member is added
                // to.
                rtn = _application.ActivePage.PageSheet.Ext_GetJsonShape();
                SetMemberValue(rtn, StringTable.GetString631(), new JObject());
                SetMemberValue(rtn, StringTable.GetString630(), new JObject());
                // Each parent object is created before the chained GetMemberValue calls reach into
                // it; otherwise those calls would be binding against null. The GetString649 object
                // gets the page size and the GetString648 object gets two zero values.
                SetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString649(), new JObject());
                SetMemberValue(GetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString649()),
                    StringTable.GetString247(), _pageWidth);
                SetMemberValue(GetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString649()),
                    StringTable.GetString650(), _pageHeight);
                SetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString648(), new JObject());
                SetMemberValue(GetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString648()),
                    StringTable.GetString247(), 0);
                SetMemberValue(GetMemberValue(GetMemberValue(rtn, StringTable.GetString631()), StringTable.GetString648()),
                    StringTable.GetString650(), 0);
                SetMemberValue(rtn, StringTable.GetString628(), new JObject());
                SetMemberValue(GetMemberValue(rtn, StringTable.GetString628()), StringTable.GetString79(), StringTable.GetString629());
                // The string returned by the GetString73 call on the GetString692 value decides
                // whether the received list is reused wholesale or a single element is wrapped.
                if (CallMember(GetMemberValue(_receivedJson, StringTable.GetString692()), StringTable.GetString73()) ==
                    StringTable.GetString693())
                {
                    // In this branch the received list is taken as is, with no title, GetString631
                    // copy or linking applied.
                    SetMemberValue(rtn, StringTable.GetString633(), GetMemberValue(_receivedJson, StringTable.GetString633()));
                }
                else
                {
                    SetMemberValue(rtn, StringTable.GetString633(), new JArray());
                    // Uses the nested GetString694 object when it exists and its GetString692
                    // value is not GetString695; otherwise it uses the received JSON itself.
                    object shape = GetMemberValue(_receivedJson, StringTable.GetString694()) != null &&
                        GetMemberValue(GetMemberValue(_receivedJson, StringTable.GetString694()), StringTable.GetString692()) !=
                        StringTable.GetString695()
                        ? GetMemberValue(_receivedJson, StringTable.GetString694())
                        : _receivedJson;
                    // A missing GetString630 object is filled from DynamicJsonDiagram.GetNewShape
                    // so the title write on the next line has a target.
                    if (GetMemberValue(shape, StringTable.GetString630()) == null)
                    {
                        SetMemberValue(shape, StringTable.GetString630(),
                            GetMemberValue(DynamicJsonDiagram.GetNewShape(), StringTable.GetString630()));
                    }
                    SetMemberValue(GetMemberValue(shape, StringTable.GetString630()), StringTable.GetString272(), _title);
                    // Overwrites any GetString631 value the chosen object already had with the one
                    // from the received JSON.
                    SetMemberValue(shape, StringTable.GetString631(), GetMemberValue(_receivedJson, StringTable.GetString631()));
                    // Linking to the document-level list happens only when the nested GetString694
                    // object's GetString692 value equals GetString696.
                    if (GetMemberValue(_receivedJson, StringTable.GetString694()) != null &&
                        GetMemberValue(GetMemberValue(_receivedJson, StringTable.GetString694()), StringTable.GetString692()) ==
                        StringTable.GetString696())
                    {
                        bool addedToDisplayer = false;
                        // diagramData is the document sheet's JSON; it is saved back through
                        // Ext_UpdateJsonShape only when a new entry is added.
                        dynamic diagramData = _application.ActiveDocument.Ext_getJsonShape();
                        // The list is scanned only when it exists and the GetString75 call on it
                        // returns typeof(JArray).
                        if (GetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()), StringTable.GetString696()) != null &&
                            CallMember(GetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()), StringTable.GetString696()),
                            StringTable.GetString75()) == typeof(JArray))
                        {
                            // The loop never breaks, so if several entries match, the last match
                            // decides the values written to the shape.
                            foreach (object displayer in GetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()),
                                StringTable.GetString696()))
                            {
                                // The GetString697 value may be an array or a single object; for
                                // an array only its first element is compared.
                                object linked = CallMember(GetMemberValue(GetMemberValue(GetMemberValue(_receivedJson,
                                    StringTable.GetString694()), StringTable.GetString630()), StringTable.GetString697()),
                                    StringTable.GetString75()) == typeof(JArray)
                                    ? GetMemberValue(GetMemberValue(GetMemberValue(_receivedJson, StringTable.GetString694()),
                                        StringTable.GetString630()), StringTable.GetString697())[0]
                                    : GetMemberValue(GetMemberValue(GetMemberValue(_receivedJson, StringTable.GetString694()),
                                        StringTable.GetString630()), StringTable.GetString697());
                                // Entries are matched by comparing their GetString272 values with
                                // dynamic equality.
                                if (GetMemberValue(displayer, StringTable.GetString272()) == GetMemberValue(linked, StringTable.GetString272()))
                                {
                                    addedToDisplayer = true;
                                    // The shape's GetString698 value is produced by this class's
                                    // GetString699 member from the matched entry's
                                    // GetString79.GetString642 value.
                                    SetMemberValue(GetMemberValue(shape, StringTable.GetString630()), StringTable.GetString698(),
                                        CallMember(this, StringTable.GetString699(),
                                        GetMemberValue(GetMemberValue(displayer, StringTable.GetString79()), StringTable.GetString642())));
                                    // This is a static string call named by GetString701 with an
                                    // ordinal, case-insensitive comparison against GetString338;
                                    // the shape gets that value only when the comparison returns
                                    // true.
                                    if (GetMemberValue(displayer, StringTable.GetString700()) != null &&
                                        CallStringMethod(StringTable.GetString701(),
                                        GetMemberValue(GetMemberValue(displayer, StringTable.GetString700()), StringTable.GetString642()),
                                        StringTable.GetString338(), StringComparison.OrdinalIgnoreCase))
                                    {
                                        SetMemberValue(GetMemberValue(shape, StringTable.GetString630()), StringTable.GetString700(),
                                            StringTable.GetString338());
                                    }
                                }
                            }
                        }
                        // With no match, a new entry is built from the received element and
                        // appended to the document's list.
                        if (!addedToDisplayer)
                        {
                            object newDisplayer = new JObject();
                            SetMemberValue(newDisplayer, StringTable.GetString77(), StringTable.GetString696());
                            // Unlike the lookup above, this always takes element 0 of the
                            // GetString697 value.
                            SetMemberValue(newDisplayer, StringTable.GetString79(), CallMember(this, StringTable.GetString699(),
                                GetMemberValue(GetMemberValue(GetMemberValue(GetMemberValue(GetMemberValue(_receivedJson,
                                StringTable.GetString694()), StringTable.GetString630()), StringTable.GetString697())[0],
                                StringTable.GetString79()), StringTable.GetString642())));
                            SetMemberValue(newDisplayer, StringTable.GetString272(),
                                GetMemberValue(GetMemberValue(GetMemberValue(_receivedJson, StringTable.GetString694()),
                                StringTable.GetString630()), StringTable.GetString272()));
                            SetMemberValue(newDisplayer, StringTable.GetString700(), StringTable.GetString339());
                            // Creates the list when the document JSON has none, so the append
                            // below has a target.
                            if (GetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()), StringTable.GetString696()) == null)
                            {
                                SetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()), StringTable.GetString696(),
                                    new JArray());
                            }
                            CallMemberVoid(GetMemberValue(GetMemberValue(diagramData, StringTable.GetString630()),
                                StringTable.GetString696()), StringTable.GetString76(), newDisplayer);
                            Shape activeDocument = _application.ActiveDocument.DocumentSheet;
                            // Writes the changed document JSON back so the new entry persists; the
                            // cast requires diagramData to be a JObject.
                            activeDocument.Ext_UpdateJsonShape((JObject)diagramData);
                            // Points the shape at the new entry in the same way a match does.
                            SetMemberValue(GetMemberValue(shape, StringTable.GetString630()), StringTable.GetString698(),
                                CallMember(this, StringTable.GetString699(),
                                GetMemberValue(GetMemberValue(newDisplayer, StringTable.GetString79()), StringTable.GetString642())));
                        }
                    }
                    // The wrapped shape becomes the only item in the new list.
                    CallMemberVoid(GetMemberValue(rtn, StringTable.GetString633()), StringTable.GetString76(), shape);
                }
                // Every list item is passed, with true, to this class's GetString702 member,
                // whichever branch built the list.
                foreach (object item in GetMemberValue(rtn, StringTable.GetString633()))
                {
                    CallMemberVoid(this, StringTable.GetString702(), item, true);
                }
                if (GetMemberValue(_receivedJson, StringTable.GetString703()) != null)
                {
                    // Children are converted by GetString704 and appended after the loop above, so
                    // they never go through GetString702.
                    foreach (object child in GetMemberValue(_receivedJson, StringTable.GetString703()))
                    {
                        CallMemberVoid(GetMemberValue(rtn, StringTable.GetString633()), StringTable.GetString76(),
                            CallMember(this, StringTable.GetString704(), child));
                    }
                }
                // The importer receives the finished model; any exception from it is caught below
                // like the others.
                CallMemberVoid(new BpmnJsonImporter(), StringTable.GetString705(), rtn);
            }
            catch (Exception ex)
            {
                // The exception is displayed and swallowed, and rtn is returned in whatever state
                // it reached.
                GARLATORMessageBox.Show(ex, false);
            }
            return rtn;
        }

        /// <summary>
        /// Makes argument infos with no flags, so every argument, including the target counted in
        /// count, is bound by its runtime type.
        /// </summary>
        private static CSharpArgumentInfo[] CreateArgumentInfos(int count)
        {
            CSharpArgumentInfo[] infos = new CSharpArgumentInfo[count];
            for (int i = 0; i < count; i++)
            {
                infos[i] = CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null);
            }
            return infos;
        }

        /// <summary>
        /// Each call creates a new call site for a dynamic member read by name, resolved against
        /// the target's runtime type.
        /// </summary>
        private static dynamic GetMemberValue(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(DropAccelerator), CreateArgumentInfos(1)));
            return site.Target(site, target);
        }

        /// <summary>
        /// Uses two argument infos: one for the target and one for the assigned value.
        /// </summary>
        private static void SetMemberValue(object target, string name, object value)
        {
            CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(
                Binder.SetMember(CSharpBinderFlags.None, name, typeof(DropAccelerator), CreateArgumentInfos(2)));
            site.Target(site, target, value);
        }

        /// <summary>
        /// Binds a method call by name with either no argument or one argument; the argument-info
        /// count includes the target.
        /// </summary>
        private static dynamic CallMember(object target, string name, params object[] args)
        {
            CallSiteBinder binder = Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(DropAccelerator),
                CreateArgumentInfos(args.Length + 1));
            if (args.Length == 0)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(binder);
                return site.Target(site, target);
            }
            CallSite<Func<CallSite, object, object, object>> siteWithArgument =
                CallSite<Func<CallSite, object, object, object>>.Create(binder);
            return siteWithArgument.Target(siteWithArgument, target, args[0]);
        }

        /// <summary>
        /// ResultDiscarded lets methods that return void bind; the site takes one or two arguments
        /// after the target.
        /// </summary>
        private static void CallMemberVoid(object target, string name, params object[] args)
        {
            CallSiteBinder binder = Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, name, null, typeof(DropAccelerator),
                CreateArgumentInfos(args.Length + 1));
            if (args.Length == 1)
            {
                CallSite<Action<CallSite, object, object>> site = CallSite<Action<CallSite, object, object>>.Create(binder);
                site.Target(site, target, args[0]);
                return;
            }
            CallSite<Action<CallSite, object, object, object>> siteWithArguments =
                CallSite<Action<CallSite, object, object, object>>.Create(binder);
            siteWithArguments.Target(siteWithArguments, target, args[0], args[1]);
        }

        /// <summary>
        /// The first argument info marks typeof(string) as a static type, so this calls the named
        /// static string method with value, other and comparison. value is bound by its runtime
        /// type, while the last two keep their compile-time types, so the overload that takes a
        /// StringComparison is the one chosen.
        /// </summary>
        private static dynamic CallStringMethod(string name, object value, string other, StringComparison comparison)
        {
            CallSiteBinder binder = Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(DropAccelerator), new[]
            {
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
            });
            CallSite<Func<CallSite, Type, object, string, StringComparison, object>> site =
                CallSite<Func<CallSite, Type, object, string, StringComparison, object>>.Create(binder);
            return site.Target(site, typeof(string), value, other, comparison);
        }
    }
}
