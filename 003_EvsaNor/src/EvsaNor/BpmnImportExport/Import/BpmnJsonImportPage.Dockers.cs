/*
 * Walks every element of the page held in JsonPage and, for flow elements, shifts the first and
 * last dockers by coordinates read from the shapes their two links point to. TotalXyDockers drives
 * the loop, every property read goes through GetMember, and every shift goes through AddToMember,
 * which reads, adds and writes back one member. Members are named only by StringDecoder results,
 * so the expected JSON layout is fixed by those strings. Objects in JsonPage are changed in place,
 * so a second run would shift the points again.
 */
namespace EvsaNor.BpmnImportExport.Import
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using App.Text;
    using EvsaNor.Utils;
    using Microsoft.CSharp.RuntimeBinder;

    internal partial class BpmnJsonImportPage
    {
        /// <summary>
        /// JsonPage must already hold the parsed page, since every lookup starts from it.
        /// </summary>
        private void TotalXyDockers()
        { 
            foreach (var task in (IEnumerable)GetMember((object)JsonPage, StringDecoder.DecodedString216()))
            {
                string[] arr = BpmnJsonHelper.BpmnFlowElements;
                // Only elements whose nested type value (DecodedString209 under DecodedString210)
                // is listed in BpmnFlowElements are adjusted; all others pass through untouched.
                if (arr.Contains((string)(dynamic)GetMember(GetMember(task, StringDecoder.DecodedString210()), StringDecoder.DecodedString209())))
                {
                    // When the start-side link (DecodedString239) is absent, the first docker
                    // keeps its value.
                    if ((dynamic)GetMember(task, StringDecoder.DecodedString239()) != null)
                    {
                        // The linked shape is found by handing the link's nested value to
                        // BpmnJsonHelper.GetValue; a null result leaves the first docker
                        // unchanged.
                        object data = BpmnJsonHelper.GetShapeByResourceId(JsonPage, (dynamic)GetMember(GetMember(GetMember(task, StringDecoder.DecodedString239()), StringDecoder.DecodedString215()), StringDecoder.DecodedString226()));
                        if ((dynamic)data != null)
                        {
                            // With fewer than two dockers, continue skips the rest of this
                            // element, so the end-side block below is not reached either.
                            if ((dynamic)GetMember(GetMember(task, StringDecoder.DecodedString266()), StringDecoder.DecodedString702()) < 2)
                            {
                                continue;
                            }

                            // Each axis of the first docker gets the matching coordinate nested in
                            // data; for example, docker x 10 and shape x 100 gives 110.
                            object firstDocker = ((dynamic)GetMember(task, StringDecoder.DecodedString266()))[0];
                            object firstX = GetMember(GetMember(GetMember(GetMember(data, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString234()), StringDecoder.DecodedString226());
                            AddToMember(firstDocker, StringDecoder.DecodedString234(), firstX);

                            // The same first docker is read again from the list before its y is
                            // shifted; x was already written back.
                            firstDocker = ((dynamic)GetMember(task, StringDecoder.DecodedString266()))[0];
                            object firstY = GetMember(GetMember(GetMember(GetMember(data, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString235()), StringDecoder.DecodedString226());
                            AddToMember(firstDocker, StringDecoder.DecodedString235(), firstY);
                        }
                    }

                    // The end side repeats the lookup through the DecodedString240 link and shifts
                    // the last docker instead.
                    if ((dynamic)GetMember(task, StringDecoder.DecodedString240()) != null)
                    {
                        object assocData = BpmnJsonHelper.GetShapeByResourceId(JsonPage, (dynamic)GetMember(GetMember(GetMember(task, StringDecoder.DecodedString240()), StringDecoder.DecodedString215()), StringDecoder.DecodedString226()));
                        if ((dynamic)assocData != null)
                        {
                            // The last docker sits at count minus one, so with three dockers it is
                            // index 2.
                            object lastDocker = ((dynamic)GetMember(task, StringDecoder.DecodedString266()))[(dynamic)GetMember(GetMember(task, StringDecoder.DecodedString266()), StringDecoder.DecodedString702()) - 1];
                            object lastX = GetMember(GetMember(GetMember(GetMember(assocData, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString234()), StringDecoder.DecodedString226());
                            AddToMember(lastDocker, StringDecoder.DecodedString234(), lastX);

                            lastDocker = ((dynamic)GetMember(task, StringDecoder.DecodedString266()))[(dynamic)GetMember(GetMember(task, StringDecoder.DecodedString266()), StringDecoder.DecodedString702()) - 1];
                            object lastY = GetMember(GetMember(GetMember(GetMember(assocData, StringDecoder.DecodedString214()), StringDecoder.DecodedString232()), StringDecoder.DecodedString235()), StringDecoder.DecodedString226());
                            AddToMember(lastDocker, StringDecoder.DecodedString235(), lastY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh call site bound with BpmnJsonImportPage as the access context,
        /// so the lookup is resolved at run time from the target's actual type.
        /// </summary>
        private static object GetMember(object target, string name)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(BpmnJsonImportPage),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private static void AddToMember(object target, string name, object value)
        {
            // The + is also bound at run time from the operand types, so numeric members are added
            // numerically.
            dynamic sum = (dynamic)GetMember(target, name) + value;
            var site = CallSite<Func<CallSite, object, object, object>>.Create(
                Binder.SetMember(CSharpBinderFlags.None, name, typeof(BpmnJsonImportPage),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            // The sum is written back under the same member name, so the change is visible through
            // every reference to target.
            site.Target(site, target, (object)sum);
        }
    }
}
