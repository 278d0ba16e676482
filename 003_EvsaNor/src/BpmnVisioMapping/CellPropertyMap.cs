/*
 * Moves values between BPMN shape objects, reached only through late-bound calls, and Visio
 * shapes, in both directions, through two IPropertyMap implementations. CellPropertyMap ties a
 * BPMN name to one Visio cell and a fixed formula. Its SetCellValue writes that formula into the
 * cell when the value read for the name is non-null and agrees with ShapeContext. Its
 * SetBpmnShapeProp reads the cell back and, when the cell holds that formula, updates the BPMN
 * object through static members of ZenvoNia.Utils.DynamicJson. JsonPropertyMap has no cell, and
 * its SetBpmnShapeProp always hands ShapeContext to DynamicJson for its name. Each class fills
 * static call-site caches on first use and shares them across all its instances, so the setters
 * must run before either mapping method.
 */
namespace BpmnVisioMapping
{
    using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Links one BPMN member name to one Visio cell, so a single formula value can drive the
    /// mapping both ways.
    /// </summary>
    internal class CellPropertyMap : IPropertyMap
    {
        /// <summary>
        /// Name passed to each DynamicJson member that reads or writes the BPMN object, so it
        /// selects which part of bpmnShape is involved.
        /// </summary>
        private string bpmnName;
        /// <summary>
        /// Value the BPMN side is compared against when writing the cell, and the value stored into
        /// the BPMN object when reading it back, depending on the check in SetBpmnShapeProp.
        /// </summary>
        private object shapeContext;
        /// <summary>
        /// Name resolved on the Visio shape through Ext_GetCell and Ext_IfCellExist.
        /// </summary>
        private string cellName;
        /// <summary>
        /// Formula written into the cell by SetCellValue and matched against the cell's formula by
        /// SetBpmnShapeProp.
        /// </summary>
        private string expectedValue;

        public string GetBpmnName()
        {
            return this.bpmnName;
        }

        public void SetBpmnName(string c)
        {
            this.bpmnName = c;
        }

        /// <summary>
        /// Untyped, so every use of it goes through the dynamic binder and is resolved against
        /// whatever runtime type it holds.
        /// </summary>
        public object ShapeContext
        {
            get
            {
                return this.shapeContext;
            }
            set
            {
                this.shapeContext = value;
            }
        }

        public string GetCellName()
        {
            return this.cellName;
        }

        public void SetCellName(string c)
        {
            this.cellName = c;
        }

        public string GetExpectedValue()
        {
            return this.expectedValue;
        }

        public void SetExpectedValue(string c)
        {
            this.expectedValue = c;
        }

        /// <summary>
        /// Writes the expected formula into the named cell only when the BPMN object's value for
        /// bpmnName is not null and, after a parameterless member is called on both it and
        /// ShapeContext, the two results are equal; otherwise the shape is left unchanged.
        /// </summary>
        [Obfuscation(Exclude=true)]
        public void SetCellValue(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape)
        {
            // Each call site is built once on first use and then reused by every instance, which
            // avoids rebuilding the binder on each call.
            if (CellValueCallSites.SetJsonMemberSite == null)
            {
                CellValueCallSites.SetJsonMemberSite = CallSite<Func<CallSite, Type, object, string, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, App.Text.StringDecoder.DecodedString1664(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
            }
            // Calls a static DynamicJson member with bpmnShape and the BPMN name. Its result is
            // the value every later test in this method works on.
            object jsonValue = CellValueCallSites.SetJsonMemberSite.Target(CellValueCallSites.SetJsonMemberSite, typeof(ZenvoNia.Utils.DynamicJson), bpmnShape, this.GetBpmnName());
            // The IsTrue site and its target are kept in locals, which the final test uses on
            // whichever skip value comes out of the branch below.
            if (CellValueCallSites.IsTrueSite == null)
            {
                CellValueCallSites.IsTrueSite = CallSite<Func<CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
            }
            Func<CallSite, object, bool> isTrue = CellValueCallSites.IsTrueSite.Target;
            CallSite<Func<CallSite, object, bool>> isTrueSite = CellValueCallSites.IsTrueSite;
            if (CellValueCallSites.EqualsNullSite == null)
            {
                CellValueCallSites.EqualsNullSite = CallSite<Func<CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, ExpressionType.Equal, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.Constant, null) }));
            }
            // skip starts as the dynamic result of jsonValue == null, so a missing BPMN value
            // already decides the outcome.
            object skip = CellValueCallSites.EqualsNullSite.Target(CellValueCallSites.EqualsNullSite, jsonValue, null);
            if (CellValueCallSites.IsTrueResultSite == null)
            {
                CellValueCallSites.IsTrueResultSite = CallSite<Func<CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
            }
            // Short-circuit OR. The comparison below runs only when skip is false, so the
            // parameterless member is never called on a null jsonValue.
            if (!CellValueCallSites.IsTrueResultSite.Target(CellValueCallSites.IsTrueResultSite, skip))
            {
                if (CellValueCallSites.LogicalOrSite == null)
                {
                    CellValueCallSites.LogicalOrSite = CallSite<Func<CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                Func<CallSite, object, object, object> logicalOr = CellValueCallSites.LogicalOrSite.Target;
                CallSite<Func<CallSite, object, object, object>> logicalOrSite = CellValueCallSites.LogicalOrSite;
                object left = skip;
                if (CellValueCallSites.NotEqualSite == null)
                {
                    CellValueCallSites.NotEqualSite = CallSite<Func<CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, ExpressionType.NotEqual, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                Func<CallSite, object, object, object> notEqual = CellValueCallSites.NotEqualSite.Target;
                CallSite<Func<CallSite, object, object, object>> notEqualSite = CellValueCallSites.NotEqualSite;
                if (CellValueCallSites.GetMemberSite == null)
                {
                    CellValueCallSites.GetMemberSite = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, App.Text.StringDecoder.DecodedString283(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                // The same parameterless member, by name, is invoked on the BPMN value here and on
                // ShapeContext below, so both sides must expose it at run time.
                object currentValue = CellValueCallSites.GetMemberSite.Target(CellValueCallSites.GetMemberSite, jsonValue);
                if (CellValueCallSites.GetValueMemberSite == null)
                {
                    CellValueCallSites.GetValueMemberSite = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, App.Text.StringDecoder.DecodedString283(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                // skip becomes true when the two results differ. The cell is written only when the
                // value is non-null and both results are equal.
                skip = logicalOr(logicalOrSite, left, notEqual(notEqualSite, currentValue, CellValueCallSites.GetValueMemberSite.Target(CellValueCallSites.GetValueMemberSite, this.ShapeContext)));
            }
            // Returns before touching the shape, so a null or non-matching value leaves the cell's
            // existing formula in place.
            if (isTrue(isTrueSite, skip))
            {
                return;
            }
            // Sets FormulaU, the universal-syntax formula, to the stored text as given, so any
            // quoting in expectedValue is written into the cell as well.
            EvsaNor.Utils.VisioExtensionMethods.Ext_GetCell(visioShape, this.GetCellName()).FormulaU = this.GetExpectedValue();
        }

        /// <summary>
        /// Reverse direction: reads the Visio cell and, when it holds the expected formula, updates
        /// bpmnShape. A missing cell or any other formula leaves bpmnShape untouched.
        /// </summary>
        [Obfuscation(Exclude=true)]
        public void SetBpmnShapeProp(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape)
        {
            // Double quotes are trimmed from both ends on both sides before the comparison, so a
            // cell formula "A" in quotes matches an expectedValue of A, while inner quotes still
            // count. Ext_IfCellExist is checked first, so Ext_GetCell is only reached for a cell
            // that exists. expectedValue must be set here, or Trim throws on null.
            if (EvsaNor.Utils.VisioExtensionMethods.Ext_IfCellExist(visioShape, this.GetCellName()) && (EvsaNor.Utils.VisioExtensionMethods.Ext_GetCell(visioShape, this.GetCellName()).FormulaU.Trim(new char[] { '"' }) == this.GetExpectedValue().Trim(new char[] { '"' })))
            {
                if (ShapeMatchCallSites.IsMatchSite == null)
                {
                    ShapeMatchCallSites.IsMatchSite = CallSite<Func<CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                Func<CallSite, object, bool> isMatch = ShapeMatchCallSites.IsMatchSite.Target;
                CallSite<Func<CallSite, object, bool>> isMatchSite = ShapeMatchCallSites.IsMatchSite;
                if (ShapeMatchCallSites.GetJsonValueSite == null)
                {
                    ShapeMatchCallSites.GetJsonValueSite = CallSite<Func<CallSite, string, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, App.Text.StringDecoder.DecodedString294(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.Constant, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                }
                // Invokes a member on a fixed string constant with ShapeContext as its argument.
                // Its truth decides whether the BPMN object gets the two-argument call or the call
                // that also carries ShapeContext.
                if (isMatch(isMatchSite, ShapeMatchCallSites.GetJsonValueSite.Target(ShapeMatchCallSites.GetJsonValueSite, App.Text.StringDecoder.DecodedString110(), this.ShapeContext)))
                {
                    if (ShapeMatchCallSites.InvokeSetJsonSite == null)
                    {
                        ShapeMatchCallSites.InvokeSetJsonSite = CallSite<Action<CallSite, Type, object, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ResultDiscarded, App.Text.StringDecoder.DecodedString1666(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
                    }
                    // Two-argument static call on DynamicJson with only bpmnShape and the BPMN
                    // name, so ShapeContext is not passed on this branch. Its result is discarded.
                    ShapeMatchCallSites.InvokeSetJsonSite.Target(ShapeMatchCallSites.InvokeSetJsonSite, typeof(ZenvoNia.Utils.DynamicJson), bpmnShape, this.GetBpmnName());
                }
                else
                {
                    if (ShapeMatchCallSites.SetJsonValueSite == null)
                    {
                        ShapeMatchCallSites.SetJsonValueSite = CallSite<Action<CallSite, Type, object, string, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ResultDiscarded, App.Text.StringDecoder.DecodedString1665(), null, typeof(CellPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
                    }
                    // Static call on DynamicJson with bpmnShape, the BPMN name and ShapeContext as
                    // the value. JsonPropertyMap makes the same call unconditionally.
                    ShapeMatchCallSites.SetJsonValueSite.Target(ShapeMatchCallSites.SetJsonValueSite, typeof(ZenvoNia.Utils.DynamicJson), bpmnShape, this.GetBpmnName(), this.ShapeContext);
                }
            }
        }

        /// <summary>
        /// Lazily built call sites for SetCellValue, shared by all CellPropertyMap instances.
        /// IsTrueSite and IsTrueResultSite are separate sites even though they bind the same
        /// operation.
        /// </summary>
        private static class CellValueCallSites
        {
            public static CallSite<Func<CallSite, Type, object, string, object>> SetJsonMemberSite;
            public static CallSite<Func<CallSite, object, bool>> IsTrueSite;
            public static CallSite<Func<CallSite, object, object, object>> EqualsNullSite;
            public static CallSite<Func<CallSite, object, bool>> IsTrueResultSite;
            public static CallSite<Func<CallSite, object, object, object>> LogicalOrSite;
            public static CallSite<Func<CallSite, object, object, object>> NotEqualSite;
            public static CallSite<Func<CallSite, object, object>> GetMemberSite;
            public static CallSite<Func<CallSite, object, object>> GetValueMemberSite;
        }

        /// <summary>
        /// Lazily built call sites for CellPropertyMap.SetBpmnShapeProp, kept apart from the
        /// SetCellValue caches.
        /// </summary>
        private static class ShapeMatchCallSites
        {
            public static CallSite<Func<CallSite, object, bool>> IsMatchSite;
            public static CallSite<Func<CallSite, string, object, object>> GetJsonValueSite;
            public static CallSite<Action<CallSite, Type, object, string>> InvokeSetJsonSite;
            public static CallSite<Action<CallSite, Type, object, string, object>> SetJsonValueSite;
        }
    }

    /// <summary>
    /// Maps a BPMN member straight from ShapeContext without reading any Visio cell, so only the
    /// shape-to-BPMN direction changes anything.
    /// </summary>
    internal class JsonPropertyMap : IPropertyMap
    {
        /// <summary>
        /// Name handed to DynamicJson to pick which part of bpmnShape receives ShapeContext.
        /// </summary>
        private string bpmnName;
        private object shapeContext;

        public string GetBpmnName()
        {
            return this.bpmnName;
        }

        public void SetBpmnName(string c)
        {
            this.bpmnName = c;
        }

        public object ShapeContext
        {
            get
            {
                return this.shapeContext;
            }
            set
            {
                this.shapeContext = value;
            }
        }

        [Obfuscation(Exclude=true)]
        public void SetCellValue(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape)
        {
        }

        /// <summary>
        /// Always stores ShapeContext into bpmnShape under the BPMN name, whatever the Visio shape
        /// contains. The visioShape argument is not read.
        /// </summary>
        [Obfuscation(Exclude=true)]
        public void SetBpmnShapeProp(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape)
        {
            // Built on first use and shared by every JsonPropertyMap instance. It binds the same
            // static DynamicJson member as the else branch of CellPropertyMap.SetBpmnShapeProp,
            // but through its own cache.
            if (JsonPropertyCallSites.SetJsonPropertySite == null)
            {
                JsonPropertyCallSites.SetJsonPropertySite = CallSite<Action<CallSite, Type, object, string, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ResultDiscarded, App.Text.StringDecoder.DecodedString1665(), null, typeof(JsonPropertyMap), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null), Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) }));
            }
            // bpmnShape, the name and ShapeContext are bound at run time against their actual
            // types, so a mismatch with DynamicJson's signature surfaces only here, as a binder
            // exception.
            JsonPropertyCallSites.SetJsonPropertySite.Target(JsonPropertyCallSites.SetJsonPropertySite, typeof(ZenvoNia.Utils.DynamicJson), bpmnShape, this.GetBpmnName(), this.ShapeContext);
        }

        /// <summary>
        /// Holds the one lazily created call site used by SetBpmnShapeProp.
        /// </summary>
        private static class JsonPropertyCallSites
        {
            public static CallSite<Action<CallSite, Type, object, string, object>> SetJsonPropertySite;
        }
    }
}
