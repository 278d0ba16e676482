/*
 * Builds a new flow record from a dragged link entirely through late-bound member access.
 * GetProperLinkJson starts from DynamicJsonDiagram.GetNewFlow and fills or copies each member by a
 * name supplied by StringDecoder. The three static helpers wrap C# runtime-binder call sites for
 * get, set and parameterless invoke, and InvokeOwnMethod calls a method of this class by name.
 * Every member is therefore resolved only at run time, so a wrong name or a null intermediate
 * object shows up as a RuntimeBinderException instead of a compile error.
 */
using EvsaNor.Models;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Text;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace EvsaNor.Accelerators
{
  [Obfuscation(Exclude = true)]
  internal partial class DropAccelerator
  {
    [Obfuscation(Exclude = true)]
    private object GetProperLinkJson(object link)
    {
      // The template must already contain the nested object that later receives the link's
      // reference, because that object is only read here and never created.
      object obj = DynamicJsonDiagram.GetNewFlow();
      // Appending Guid.NewGuid() gives each call a distinct value, and string concatenation
      // formats the Guid as 32 hex digits with four hyphens.
      DropAccelerator.SetMemberByName(obj, StringDecoder.DecodedString215(), StringDecoder.DecodedString184() + Guid.NewGuid());
      DropAccelerator.SetMemberByName(obj, StringDecoder.DecodedString266(), new JArray());
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString210()), StringDecoder.DecodedString209(), DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString284()));
      // Each container JObject is assigned before its child member is set. Reversing the order
      // would make the nested get return no usable object and the set would fail at run time.
      DropAccelerator.SetMemberByName(obj, StringDecoder.DecodedString239(), new JObject());
      // The result of the link member's parameterless method is handed to a method of this class
      // picked by name and by the argument's runtime type. The following pair repeats this for the
      // second member name.
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString239()), StringDecoder.DecodedString215(), this.InvokeOwnMethod(StringDecoder.DecodedString292(), DropAccelerator.InvokeMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString239()), StringDecoder.DecodedString283())));
      DropAccelerator.SetMemberByName(obj, StringDecoder.DecodedString240(), new JObject());
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString240()), StringDecoder.DecodedString215(), this.InvokeOwnMethod(StringDecoder.DecodedString292(), DropAccelerator.InvokeMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString240()), StringDecoder.DecodedString283())));
      // Builds two levels: one JObject holding two child JObjects. Each child receives the same
      // two member names, copied from a different member of the link.
      DropAccelerator.SetMemberByName(obj, StringDecoder.DecodedString214(), new JObject());
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString232(), new JObject());
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString233(), new JObject());
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString234(), DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString301()), StringDecoder.DecodedString234()));
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString235(), DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString301()), StringDecoder.DecodedString235()));
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString233()), StringDecoder.DecodedString234(), DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString302()), StringDecoder.DecodedString234()));
      DropAccelerator.SetMemberByName(DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(obj, StringDecoder.DecodedString214()), StringDecoder.DecodedString233()), StringDecoder.DecodedString235(), DropAccelerator.GetMemberByName(DropAccelerator.GetMemberByName(link, StringDecoder.DecodedString302()), StringDecoder.DecodedString235()));
      return obj;
    }

    /// <summary>
    /// A fresh call site is created on every call, so nothing is cached between lookups. Binding
    /// uses DropAccelerator as the access context, so any member visible from this class can be
    /// read.
    /// </summary>
    private static object GetMemberByName(object target, string name)
    {
      CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.GetMember(CSharpBinderFlags.None, name, typeof(DropAccelerator), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null) }));
      return site.Target(site, target);
    }

    /// <summary>
    /// Uses the same binder pattern as the getter, and the value the set returns is discarded.
    /// </summary>
    private static void SetMemberByName(object target, string name, object value)
    {
      CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(RuntimeBinder.SetMember(CSharpBinderFlags.None, name, typeof(DropAccelerator), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null) }));
      site.Target(site, target, value);
    }

    private static object InvokeMemberByName(object target, string name)
    {
      // The null type-argument list means the call supplies no generic arguments, and the only
      // argument info describes the receiver, so the invoked method must take no parameters.
      CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(DropAccelerator), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null) }));
      return site.Target(site, target);
    }

    private object InvokeOwnMethod(string name, object argument)
    {
      // InvokeSimpleName together with UseCompileTimeType on the receiver binds this like an
      // unqualified call written inside DropAccelerator. Private instance methods are found, and
      // the overload is chosen from the runtime type of argument.
      CallSite<Func<CallSite, DropAccelerator, object, object>> site = CallSite<Func<CallSite, DropAccelerator, object, object>>.Create(RuntimeBinder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, name, null, typeof(DropAccelerator), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, (string) null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, (string) null) }));
      return site.Target(site, this, argument);
    }
  }
}
