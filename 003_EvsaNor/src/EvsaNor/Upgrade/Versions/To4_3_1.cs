/*
 * Rewrites the ShapeSheet of shapes in a Visio drawing in place: it deletes obsolete
 * custom-property and action rows, adds new action rows, adds a JsonObject property and patches a
 * few formulas. The methods are overrides named for kinds of shape, plus a document hook and two
 * general hooks that receive the master name. UpgradeToVersionBase decides which override runs for
 * a given shape and when. Several overrides delegate to others: sub-process to task, every
 * connector kind to sequence flow, and both sub-choreographies to choreography task, so a change
 * in the callee reaches all of them. Except for the Attachment and DefinePerformers rows, each
 * action row added here also gets an "Actions.<row name>" entry in the inherited NeedToTrigger
 * list. RemoveAllRowsExcept is the one private helper; it keeps only a whitelist of custom
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;

namespace EvsaNor.Upgrade.Versions
{
    /// <summary>
    /// Declares no fields of its own. The only state it touches is the Shape passed to each
    /// override and the inherited NeedToTrigger list, which it only appends to. Every override
    /// returns void and changes the shape in place through the Ext_* extension helpers and
    /// get_CellsSRC. A failure therefore shows up only as an exception from one of those calls or
    /// from the Visio COM interop, after any earlier changes to the same shape have already been
    /// applied. Nothing is rolled back.
    /// </summary>
    class To4_3_1 : UpgradeToVersionBase
    {

        /// <summary>
        /// Removes the task's DefinePerformer and DefineStructure action rows and adds three rows
        /// at "Y2", "Y3" and "Y4": Attachment, DefinePerformers and DefineMessage. Only
        /// DefineMessage is registered in NeedToTrigger. Upgrade_SubProcess runs this whole method
        /// before its own changes. Anything added or removed here therefore also happens to
        /// sub-processes, and the DefineMessage expression below has to give a sensible result for
        /// them as well.
        /// </summary>
        protected override void Upgrade_Task(Shape shape)
        {
            // Ext_DeleteRow takes the section index as a short, hence the cast from the
            // VisSectionIndices enum. The row is named rather than numbered, so the call does not
            // depend on where DefinePerformer sits in the Action section or on earlier deletions
            // having shifted it.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefinePerformer");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // The action formula builds its event text when Visio evaluates it. For a shape whose
            // ID() is 12, the queued marker string is "Attribute-extensionElements.attachment-12".
            // The fifth argument is the constant FALSE, and this row gets no NeedToTrigger entry.
            // GeneralShapePreUpgrade adds an Attachment row with identical arguments for most
            // masters, so a task shape can receive this call twice. What a repeated row name does
            // is decided inside Ext_AddActionRow, and both calls must keep the same arguments to
            // agree.
            shape.Ext_AddActionRow("Attachment",
                                    "QUEUEMARKEREVENT(\"Attribute-extensionElements.attachment-\"&ID())", "Attachments",
                                     "Y2", "FALSE", true);
            // Added under the plural name DefinePerformers after the singular DefinePerformer row
            // is deleted above. The two names differ, so the deletion does not remove this row.
            // Its marker prefix is "Attribute-resourceRoles-", so a shape with ID 7 queues
            // "Attribute-resourceRoles-7".
            shape.Ext_AddActionRow("DefinePerformers", "QUEUEMARKEREVENT(\"Attribute-resourceRoles-\"&ID())",
                                    "Define Performers", "Y3", "FALSE", true);

            // The expression is FALSE only when User.isSubProcess is FALSE and User.taskType is 1
            // or 2. For example, taskType 2 and isSubProcess FALSE give NOT(TRUE) = FALSE and then
            // OR(FALSE,FALSE) = FALSE; taskType 3 gives TRUE. When User.isSubProcess is TRUE, the
            // result is TRUE whatever taskType holds. That is the branch a shape reaches when
            // Upgrade_SubProcess calls this method, provided its User.isSubProcess cell is set.
            shape.Ext_AddActionRow("DefineMessage",
                "QUEUEMARKEREVENT(\"Attribute-messageRef-\"&ID())", "Define Message",
                        "Y4", "OR(User.isSubProcess,NOT(OR(User.taskType=1,User.taskType=2)))", true);
            // CellName must be "Actions." followed by the exact row name passed to
            // Ext_AddActionRow. Renaming the row without changing this string leaves the entry
            // naming a cell that does not exist. Column is the FlipX transform index; every entry
            // this class adds uses that same column, so any consumer of the list sees one uniform
            // column.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineMessage", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Runs the full task upgrade first, so a sub-process gets the same three action rows and
        /// the DefineMessage trigger entry. It then rewrites column 3 of the toggleAdhoc and
        /// toggleTransaction action rows. The rows are found by name and their numeric index is
        /// read from the returned cell, because get_CellsSRC addresses a cell by section, row and
        /// column numbers rather than by name.
        /// </summary>
        protected override void Upgrade_SubProcess(Shape shape)
        {
            this.Upgrade_Task(shape);
            // Unlike Upgrade_EndEvent, there is no Ext_IfCellExist guard here, so the shape is
            // expected to already carry an Actions.toggleAdhoc row. The Row property gives that
            // row's current index within the Action section. Rows added just before by
            // Upgrade_Task are accounted for, because the index is read after they exist.
            short toggleAdhoc = shape.Ext_GetCell("Actions.toggleAdhoc").Row;
            // Writes NOT(User.isAdhoc) into Prop.SubProcess_IsAdhoc. When User.isAdhoc is
            // currently FALSE and User.isTransaction is TRUE, it also writes FALSE into
            // Prop.SubProcess_IsTransaction. The + only joins the two SETF calls into one
            // expression. Example: isAdhoc FALSE and isTransaction TRUE yield IsAdhoc TRUE and
            // IsTransaction FALSE. With isAdhoc TRUE, the IF takes its FALSE branch, so IsAdhoc
            // becomes FALSE and IsTransaction is left alone. Turning ad hoc on therefore turns
            // transaction off.
            shape.get_CellsSRC((short)VisSectionIndices.visSectionAction, toggleAdhoc, 3).FormulaU =
                    "SETF(GetRef(Prop.SubProcess_IsAdhoc),NOT(User.isAdhoc))+IF(AND(NOT(User.isAdhoc),User.isTransaction),SETF(GetRef(Prop.SubProcess_IsTransaction),FALSE),FALSE)";
            // Same lookup for the transaction toggle, again without an existence check. The row
            // index is read again rather than reused, because it is a different row of the same
            // section.
            short toggleTransaction = shape.Ext_GetCell("Actions.toggleTransaction").Row;
            // Mirror image of the ad hoc formula. Turning transaction on also writes FALSE into
            // Prop.SubProcess_IsAdhoc when User.isAdhoc is TRUE, and turning it off leaves ad hoc
            // as it is. Upgrade_ExpandedSubProcess writes the same two formula strings character
            // for character, so the copies have to be edited together or the two shape kinds will
            // toggle differently.
            shape.get_CellsSRC((short)VisSectionIndices.visSectionAction, toggleTransaction, 3).FormulaU =
                    "SETF(GetRef(Prop.SubProcess_IsTransaction),NOT(User.isTransaction))+IF(AND(NOT(User.isTransaction),User.isAdhoc),SETF(GetRef(Prop.SubProcess_IsAdhoc),FALSE),FALSE)";
        }

        /// <summary>
        /// Public, unlike the per-shape hooks, and called with the shape the caller passes as
        /// documentShape. It only adds the JsonObject custom property, the same property
        /// GeneralShapePreUpgrade adds to each shape. Every Ext_AddPropRow call in this class
        /// passes true as its second argument.
        /// </summary>
        public override void UpgradeDocument(Shape documentShape)
        {
            documentShape.Ext_AddPropRow("JsonObject", true);
        }

        /// <summary>
        /// Only two gateway-specific properties are named here. The long shared deletion list lives
        /// in GeneralShapePreUpgrade, so a property common to many kinds of shape belongs there
        /// rather than in this method.
        /// </summary>
        protected override void Upgrade_Gateway(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexGateway_ActivationCondition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EventBasedGateway_Instantiate");
        }

        /// <summary>
        /// Moves the Documentation action to "Y1" if the shape has one, drops DefineStructure and
        /// adds five event-definition actions that share the "Y3" argument. Each new row's
        /// expression compares User.result with a different number, so at most one of the five
        /// evaluates to FALSE for a given value of User.result.
        /// </summary>
        protected override void Upgrade_EndEvent(Shape shape)
        {
            // The guard lets end events without a Documentation action pass through without an
            // error. Column 16 of that row is then set to the quoted text "Y1". The inner quotes
            // make the formula a string literal, so the cell evaluates to the text Y1 rather than
            // Visio parsing Y1 as an expression.
            if (shape.Ext_IfCellExist("Actions.Documentation"))
                 shape.get_CellsSRC((short)VisSectionIndices.visSectionAction, shape.Ext_GetCell("Actions.Documentation").Row, 16).FormulaU = "\"Y1\"";

            // DefineStructure is removed from the Action section here. Upgrade_Task, the event
            // hooks, the data hooks and Upgrade_SequenceFlow also remove it from their shapes.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // Each of the five rows uses an expression of the form User.result<>N, which is FALSE
            // only when User.result equals that row's N. DefineMessageEvent compares with 1,
            // DefineErrorEvent with 2, DefineCompensationEvent with 4, DefineSignalEvent with 5
            // and DefineEscalationEvent with 8. With User.result = 5, only the signal row gets
            // FALSE. With User.result = 3, all five stay TRUE.
            shape.Ext_AddActionRow("DefineMessageEvent",
                "QUEUEMARKEREVENT(\"Attribute-messageEventDefinition-\"&ID())", "Define Message Event", "Y3", "User.result<>1", true);
            shape.Ext_AddActionRow("DefineSignalEvent", "QUEUEMARKEREVENT(\"Attribute-signalEventDefinition-\"&ID())",
                        "Define Signal Event", "Y3", "User.result<>5", true);
            shape.Ext_AddActionRow("DefineErrorEvent", "QUEUEMARKEREVENT(\"Attribute-errorEventDefinition-\"&ID())",
                        "Define Error Event", "Y3", "User.result<>2", true);
            shape.Ext_AddActionRow("DefineEscalationEvent", "QUEUEMARKEREVENT(\"Attribute-escalationEventDefinition-\"&ID())",
                        "Define Escalation Event", "Y3", "User.result<>8", true);
            shape.Ext_AddActionRow("DefineCompensationEvent", "QUEUEMARKEREVENT(\"Attribute-compensateEventDefinition-\"&ID())",
                        "Define Compensation Event", "Y3", "User.result<>4", true);

            // One entry for each row added above, in the same order. Each CellName is "Actions."
            // plus the row name, and any rename of a row must be repeated here.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineMessageEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineSignalEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineErrorEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineEscalationEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineCompensationEvent", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Applies the changes that are not tied to one kind of shape: a JsonObject property for
        /// every shape, an Attachment action for most masters, and removal of a long fixed list of
        /// custom-property rows. The list mixes task, event, data, resource and extension
        /// properties, so most names will be absent from any single shape. The method relies on
        /// Ext_DeleteRow coping with a name that has no row; that behaviour belongs to the helper.
        /// </summary>
        protected override void GeneralShapePreUpgrade(Shape shape, string masterName)
        {
            // Added before the deletions and never named in them, so the JsonObject row survives
            // this method. GeneralShapePostUpgrade later marks it invisible along with every other
            // custom property.
            shape.Ext_AddPropRow("JsonObject", true);

            // The string comparisons are ordinal and case-sensitive, so only the exact spellings
            // "Page", "attachment" and "Comment" are excluded; a master named "Attachment" would
            // still get the row. The if has no braces and governs only the Ext_AddActionRow call.
            // All the deletions below run for every master, including the three excluded ones.
            if (masterName != "Page" && masterName != "attachment" && masterName != "Comment")
            shape.Ext_AddActionRow("Attachment",
                                      "QUEUEMARKEREVENT(\"Attribute-extensionElements.attachment-\"&ID())", "Attachments",
                                       "Y2", "FALSE", true);

            // All deletions go by name, and none depends on a row index, so their order has no
            // effect on the result even though each removal renumbers the rows after it. This
            // first run passes names without the "Prop." prefix.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "AdhocSubProcess_CompletionCondition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "AdhocSubprocess_Ordering");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_LoopCardinality");
            // CompletionQuantity and StartQuantity are removed separately, with ad hoc, loop and
            // multi-instance settings around them. They are independent calls, so any one of them
            // can be dropped or moved without affecting the others.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "CompletionQuantity");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ComplexBehaviorDefinition_Condition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "InputSets");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "StandardLoopCharacteristics_LoopCondition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "StandardLoopCharacteristics_LoopMaximum");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_ComplexBehaviorDefinition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_Behavior");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "OutputSets");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "properties");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "StartQuantity");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "StandardLoopCharacteristics_TestBefore");
            // ScriptTask_Script here and ScriptTask_ScriptFormat a few calls later are separate
            // rows; removing one name does not remove the other.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ScriptTask_Script");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_IsSequential");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_CompletionCondition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_OneBehaviorEventRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_NoneBehaviorEventRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_InputDataItem");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_OutputDataItem");
            // UserTask_Renderings and the Transaction rows that follow are removed by bare name.
            // Upgrade_SubProcess and Upgrade_ExpandedSubProcess still write formulas that use
            // Prop.SubProcess_IsAdhoc and Prop.SubProcess_IsTransaction, and neither of those
            // names appears in this list.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "UserTask_Renderings");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ScriptTask_ScriptFormat");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Transaction_Protocol");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Transaction_Method");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "AdhocSubProcess_CancelRemainingInstances");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "CallActivity_CalledElement");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_LoopDataInput");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "MultiInstanceLoopCharacteristics_LoopDataOutput");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Task_Implementation");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Task_ImplementationURI");
            // This Documentation is a row in the Prop section. The Actions.Documentation row that
            // Upgrade_EndEvent edits lives in the Action section and is not affected by this call,
            // which names the Prop section.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Documentation");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Documentation_Format");
            // Service-task operation references are removed field by field: the operation itself,
            // its message, then the in-message, out-message and error references and each of their
            // item, import and structure leaves. Every leaf is its own row and needs its own call;
            // removing a parent name does not remove its children.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_InMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_IsCollection");
            // The error reference keeps its own StructureRef chain with ItemKind, Import and
            // IsCollection leaves, then Name and ErrorCode, matching the shape of the message
            // references above.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ErrorRef_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "ServiceTask_OperationRef_ImplementationRef");
            // The send-task message reference follows the same item and import layout as the
            // service-task message references above.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SendTask_MessageRef_Message_ItemRef_Import_Namespace");
            // From this call onward, almost every name carries the "Prop." prefix, while the calls
            // above pass bare names. Both forms go to Ext_DeleteRow unchanged, so how a name is
            // matched against a row is up to that helper. A maintainer adding names should copy
            // the form used by neighbouring calls.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_MessageRef_Message_ItemRef_IsCollection");
            // The send-task operation reference repeats the service-task layout: the operation,
            // its in-message and out-message with item and import leaves, the error reference, and
            // the implementation reference.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ImplementationRef");
            // The receive-task message and operation references mirror the send-task groups above,
            // leaf for leaf.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ImplementationRef");
            // Removes the resource assignment data: the resource reference, its parameters with
            // type leaves, the assignment expression and the parameter bindings with their own
            // type leaves.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_Type_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameters_IsRequired");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceAssignmentExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsRequired");
            // The ExtensionDefinitions, ExtensionValues and CategoryValueRef names in this run are
            // passed again later in this method. Editing one copy alone leaves the other still
            // naming the row.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_IsReference");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_Value");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ValueRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_IsReference");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category_CategoryValue");

            // Identifier rows of the nested references are removed in a separate run after the
            // references themselves. Since every call goes by name, this split has no effect on
            // which rows remain.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_InMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_InMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_OutMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_OutMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_ErrorRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ServiceTask_OperationRef_ErrorRef_StructureRef_Id");

            // Send-task and receive-task identifier rows, followed by the category-value
            // identifier.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_MessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_MessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_InMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_OutMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SendTask_OperationRef_ErrorRef_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_MessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_InMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_OutMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ReceiveTask_OperationRef_ErrorRef_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Id");
            // The multi-instance input data item with its input-set reference variants is removed
            // here, and the output data item with its output-set variants follows. The three Input
            // variants each carry the same four child names.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetRefs_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetRefs_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetRefs_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetRefs_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithOptional");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithOptional_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithOptional_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithOptional_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithOptional_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithWhileExecuting");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithWhileExecuting_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithWhileExecuting_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithWhileExecuting_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_InputSetWithWhileExecuting_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InputDataItem_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetRefs_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetRefs_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetRefs_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetRefs_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithOptional");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithOptional_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithOptional_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithOptional_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithOptional_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithWhileExecuting");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithWhileExecuting_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithWhileExecuting_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithWhileExecuting_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_OutputSetWithWhileExecuting_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OutputDataItem_IsCollection");
            // The complex behaviour definition's condition, evaluated type reference with import
            // leaves, event and identifier rows.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_Condition_Language");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_Condition_Body");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_EvaluateToTypeRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_Event");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ComplexBehaviorDefinition_Id");
            // Miscellaneous single rows: the transaction method URI, the resource binding
            // expression, the activity reference, the error structure reference, the compensation
            // wait flag and the prefixed documentation rows. Prop.Documentation here and the bare
            // Documentation name earlier are separate calls.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Transaction_Method_URI");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Resources_ResourceRef_ResourceParameterBindings_Expression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ActivityRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Compensation_WaitForCompletion");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Documentation");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Common_Documentation_Format");
            // Unqualified MessageRef and OperationRef groups follow, without a task prefix. They
            // have the same leaf layout as the service, send and receive task groups.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ImplementationRef");
            // Signal, escalation and error references. Each carries a structure reference with the
            // usual ItemKind, Import and IsCollection leaves, plus name and code rows where the
            // names show them.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SignalRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SignalRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SignalRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_EscalationCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionDefinitions_ExtensionAttributeDefinitions_IsReference");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_Value");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ValueRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ExtensionValues_ExtensionAttributeDefinition_IsReference");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.CategoryValueRef_Value_Category_CategoryValue");
            // Identifier rows of the unqualified message, operation, signal, escalation, error and
            // activity references, removed after their parents as in the earlier runs.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.MessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_InMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_OutMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.OperationRef_ErrorRef_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SignalRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EscalationRef_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Error_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ActivityRef_Id");
            // Timer values and the condition expression with its evaluated type reference, then
            // the identifiers of those type references.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeDate");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeCycle");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeDuration");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_Language");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_Body");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeDate_EvaluatesToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeCycle_EvaluatesToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.TimeDuration_EvaluatesToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Condition_EvaluatesToTypeRef_Id");
            // The final deletion. It is a single row that is not part of any group above.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SignalEventDefinition_SignalRef");
        }

        /// <summary>
        /// Deletes only; nothing is added or rewritten for a lane. The names cover the Process
        /// property family: its flags, correlation subscriptions, collaboration reference and
        /// resources, followed by their identifier rows.
        /// </summary>
        protected override void Upgrade_Lane(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_ProcessType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_IsExecutable");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Auditing");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_IsClosed");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Supports");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Properties");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions");
            // Correlation subscriptions carry a key reference and a property binding. Each has a
            // correlation property reference with its own name, type and retrieval expression
            // rows, so both branches need their own set of calls.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_CorrelationPropertyRetrievalExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_CorrelationPropertuRetrievalExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_ChoreographyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_CorrelationKeys");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_Participants");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_ParticipantAssociations");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_IsClosed");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_ParticipantAssociations_InnerParticipantRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_ParticipantAssociations_OuterParticipantRef");
            // Process resources repeat the resource layout deleted for activities in
            // GeneralShapePreUpgrade, under the Process_ prefix.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_Type_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameters_IsRequired");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceAssignmentExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsRequired");
            // The binding's data path expression and evaluated type reference, removed after the
            // binding itself.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath_Language");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath_Body");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_IsCollection");
            // Identifier rows for the process, its resources, correlation entries and
            // collaboration reference. They sit at the end, as in the other deletion lists.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_DefinitionCollaborationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.Process_Resources_ResourceRef_ResourceParameterBindings_Expression");
        }

        /// <summary>
        /// Deletes only. The ProcessRef names mirror the Process names in Upgrade_Lane under a
        /// different prefix, so a property dropped from one family usually has a counterpart in the
        /// other.
        /// </summary>
        protected override void Upgrade_Pool(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_ProcessType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_IsExecutable");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Auditing");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_IsClosed");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Supports");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Properties");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_CorrelationPropertyRetrievalExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_CorrelationPropertuRetrievalExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_ChoreographyRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_CorrelationKeys");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_Participants");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_ParticipantAssociations");

            // Participant role and entity references, each with a name and participant reference
            // row. The names are passed exactly as they stand, and any edit must keep them
            // identical to the rows they target.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterRole_Ref");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterRoleRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterRoleRef_ParticipantRef");

            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterEntityRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterEntityRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterEntityRef_ParticipantRef");

            // The interface reference and its operations, with in-message, out-message and error
            // references broken down into item, import and structure leaves.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_ErrorCode");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ImplementationRef");
            // Leftover ProcessRef rows not covered by the first run: participant associations,
            // then the participantMultiplicity row and the process resources.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_ParticipantAssociations_InnerParticipantRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_ParticipantAssociations_OuterParticipantRef");
            // The lowercase initial letter in participantMultiplicity is part of the name passed
            // to the helper, unlike the capitalised names around it.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.participantMultiplicity");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_Type_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameters_IsRequired");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceAssignmentExpression");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Type");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_IsRequired");
            // Data path, evaluated type reference and closed flag of the process reference,
            // followed by every identifier row in the Pool families.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath_Language");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_DataPath_Body");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_IsClosed");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_ParameterRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationKeyRef_CorrelationPropertyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_EvaluatesToTypeRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_CorrelationSubscriptions_CorrelationPropertyBinding_CorrelationPropertyRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_DefinitionCollaborationRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterRole_Ref_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ParterEntityRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_InMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_OutMessageRef_Message_ItemRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.InterfaceRef_Operations_ErrorRef_StructureRef_Id");
            // EndPointRefs and the resource binding expression close the list.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.EndPointRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ProcessRef_Resources_ResourceRef_ResourceParameterBindings_Expression");
        }

        /// <summary>
        /// Removes DefineStructure and the data store's structure and item-subject properties, then
        /// adds a single EditData action. Its fifth argument is the constant FALSE, like
        /// Attachment. Unlike Attachment, it is still registered in NeedToTrigger.
        /// </summary>
        protected override void Upgrade_DataStore(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // Prop.isCollection starts with a lowercase letter, while
            // Prop.ItemSubjectRef_IsCollection below does not. Each is passed exactly as written.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.isCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataState_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataStore_Capacity");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataStore_IsUnlimited");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataStore_DataStoreRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_StructureRef_Id");
            // The marker prefix is "Attribute-dataStoreReference-", so a data store with ID 30
            // queues "Attribute-dataStoreReference-30". Data objects use
            // "Attribute-dataObjectReference-" for their EditData row with the same row name, so
            // the two kinds share the "Actions.EditData" trigger name.
            shape.Ext_AddActionRow(
                "EditData", "QUEUEMARKEREVENT(\"Attribute-dataStoreReference-\"&ID())", "Edit Data", "Y3", "FALSE", true);
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.EditData", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Removes the data input and output set references and the item-subject properties, then
        /// replaces DefineStructure with three actions at "Y3", "Y4" and "Y5". Each action's
        /// expression compares User.type with a different value.
        /// </summary>
        protected override void Upgrade_DataObject(Shape shape)
        {

            // Prop.DataState_Name and the ItemSubjectRef rows are also removed in
            // Upgrade_DataStore. The two methods keep separate copies of those names.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataState_Name");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetRefs_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetRefs_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetRefs_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetRefs_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithOptional");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithOptional_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithOptional_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithOptional_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithOptional_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithWhileExecuting");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithWhileExecuting_DataInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithWhileExecuting_OptionalInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithWhileExecuting_WhileExecutingInputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataInput_InputSetWithWhileExecuting_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetRefs_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetRefs_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetRefs_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetRefs_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithOptional");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithOptional_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithOptional_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithOptional_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithOptional_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithWhileExecuting");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithWhileExecuting_DataOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithWhileExecuting_OptionalOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithWhileExecuting_WhileExecutingOutputRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataOutput_OutputSetWithWhileExecuting_InputSetRefs");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_ItemKind");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_StructureRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_ImportType");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_Location");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_Import_Namespace");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_IsCollection");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.DataObjectRef");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.ItemSubjectRef_StructureRef_Id");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // EditData compares User.type with 0, DataInput with 1 and DataOutput with 2, so each
            // expression is FALSE only for its own value. With User.type = 1, only DataInput gets
            // FALSE. With User.type = 3, all three are TRUE.
            shape.Ext_AddActionRow("EditData",
               "QUEUEMARKEREVENT(\"Attribute-dataObjectReference-\"&ID())", "Edit Data", "Y3", "User.type<>0", true);
            shape.Ext_AddActionRow("DataInput", "QUEUEMARKEREVENT(\"Attribute-dataInput-\"&ID())",
                        "Edit Data Input", "Y4", "User.type<>1", true);
            shape.Ext_AddActionRow("DataOutput", "QUEUEMARKEREVENT(\"Attribute-dataOutput-\"&ID())",
                        "Edit Data Output", "Y5", "User.type<>2", true);

            // Three entries, one for each row just added. Their names must match "Actions." plus
            // the row names exactly.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.EditData", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DataInput", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DataOutput", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Keeps only the listed custom properties on the choreography shape and deletes every
        /// other Prop row. It then adds JsonObject and Id properties to the participant-band
        /// sub-shapes it recognises. Upgrade_SubChoreography and Upgrade_ExpandedSubChoreography
        /// both run this method unchanged.
        /// </summary>
        protected override void Upgrade_ChoreographyTask(Shape shape)
        {
            // These are bare row names, with no "Prop." prefix, because RemoveAllRowsExcept
            // compares them with RowNameU. Matching is exact and case-sensitive, so each entry
            // must be spelled as the row is named. A property missing from this list is deleted,
            // including any added earlier for this shape, such as JsonObject if it is already
            // present on the parent shape.
            string[] remainingProps = new string[]{
                "ChoreographyActivity_BottomParticipantNumber",
                "ChoreographyActivity_LoopType",
                "ChoreographyActivity_ActivityType",
                "ChoreographyActivity_CAllActivity",
                "Documentation_Text",
                "StencilVersion",
                "Id",
                "ChoreographyActivity_TopParticipantNumber",
                "TargetPage",
                "StencilMaster",
                "OldId"
            };

            // Acts only on the parent shape's Prop section. Custom properties on the participant
            // sub-shapes are not filtered.
            this.RemoveAllRowsExcept(remainingProps, shape);

            // Ten exact sub-shape names, five bottom and five top bands. A band whose Name differs
            // in any character, including case, is not matched below.
            string[] participants = new string[]{
                "participant_band_bottom_1",
                "participant_band_bottom_2",
                "participant_band_bottom_3",
                "participant_band_bottom_4",
                "participant_band_bottom_5",
                "participant_band_top_1",
                "participant_band_top_2",
                "participant_band_top_3",
                "participant_band_top_4",
                "participant_band_top_5"
            };

            // shape.Shapes enumerates the direct sub-shapes only. A shape with no sub-shapes gives
            // an empty collection, and the loop does nothing. Nested groups below the bands are
            // not visited.
            foreach (Shape subShape in shape.Shapes)
            {
                // string[].Contains uses the default ordinal string equality, so
                // "Participant_Band_Top_1" would not match.
                if (participants.Contains(subShape.Name))
                {
                    // Both properties are added to the band sub-shape, not to the parent. The
                    // parent was filtered just above, and its keep list already names Id.
                    subShape.Ext_AddPropRow("JsonObject", true);
                    subShape.Ext_AddPropRow("Id", true);
                }
            }
        }

        /// <summary>
        /// Identical to a choreography task: same keep list, same participant bands.
        /// </summary>
        protected override void Upgrade_SubChoreography(Shape shape)
        {
            this.Upgrade_ChoreographyTask(shape);
        }

        /// <summary>
        /// Identical to a choreography task. A change to Upgrade_ChoreographyTask applies to all
        /// three shape kinds at once.
        /// </summary>
        protected override void Upgrade_ExpandedSubChoreography(Shape shape)
        {
            this.Upgrade_ChoreographyTask(shape);
        }

        /// <summary>
        /// Keeps six properties and deletes the rest. Nothing is added, so no action row or
        /// NeedToTrigger entry comes from this method.
        /// </summary>
        protected override void Upgrade_Conversation(Shape shape)
        {
            // The same six names appear in Upgrade_SubConversation as a separate array, so a name
            // kept for one kind must be added to both arrays if both kinds need it.
            string[] remainingProps = new string[]{
                "Conversation_Type",
                "Documentation_Text",
                "StencilVersion",
                "Id", "StencilMaster", "OldId"};
            this.RemoveAllRowsExcept(remainingProps, shape);
        }

        /// <summary>
        /// Same whitelist as Upgrade_Conversation, repeated rather than shared.
        /// </summary>
        protected override void Upgrade_SubConversation(Shape shape)
        {
            string[] remainingProps = new string[]{
                "Conversation_Type",
                "Documentation_Text",
                "StencilVersion",
                "Id", "StencilMaster", "OldId"
            };
            this.RemoveAllRowsExcept(remainingProps, shape);
        }

        /// <summary>
        /// Keeps only the listed properties, then replaces DefineStructure with a DefineMessage
        /// action whose expression depends on User.linkType. Five other connector hooks call this
        /// method unchanged, so every connector kind ends up with the same whitelist and the same
        /// action.
        /// </summary>
        protected override void Upgrade_SequenceFlow(Shape shape)
        {
            // OldId and OldID are both listed because the match in RemoveAllRowsExcept is
            // case-sensitive; listing one spelling would delete a row named with the other. The
            // list holds eleven entries, and any row named otherwise is deleted.
            string[] remainingProps = new string[]{"Documentation_Text", "Sequence_Condition", 
                                                        "StencilVersion", "Id",
                                                        "StencilMaster",
                                                        "OldId", "OldID",
                                                        "Link_Type", "Association_Direction",
                                                         "MessageVisibleKind", "IsConnectedToGateway"
                                                    };
            // Runs before the action-row changes. It touches only the Prop section, so the Action
            // section is unaffected by the whitelist.
            this.RemoveAllRowsExcept(remainingProps, shape);

            // DefineStructure is removed from the Action section by name. A connector without that
            // row still goes on to receive the DefineMessage row below.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // The expression is FALSE only when User.linkType equals 1. Example: with linkType 1
            // the row gets FALSE, and with 0 or 2 it gets TRUE. The marker prefix is the same
            // "Attribute-messageRef-" that Upgrade_Task uses, and the row name is also
            // DefineMessage.
            shape.Ext_AddActionRow("DefineMessage",
                "QUEUEMARKEREVENT(\"Attribute-messageRef-\"&ID())", "Define Message",
                        "Y4", "User.linkType<>1", true);
            // Same trigger name as the task's DefineMessage entry, since the row names match.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineMessage", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Message flows are upgraded exactly like sequence flows, with the same whitelist and the
        /// same DefineMessage action.
        /// </summary>
        protected override void Upgrade_MessageFlow(Shape shape)
        {
            this.Upgrade_SequenceFlow(shape);
        }

        /// <summary>
        /// Delegates unchanged to Upgrade_SequenceFlow.
        /// </summary>
        protected override void Upgrade_ConversationLink(Shape shape)
        {
            this.Upgrade_SequenceFlow(shape);
        }

        /// <summary>
        /// Delegates unchanged to Upgrade_SequenceFlow.
        /// </summary>
        protected override void Upgrade_Association(Shape shape)
        {
            this.Upgrade_SequenceFlow(shape);
        }

        /// <summary>
        /// Delegates unchanged to Upgrade_SequenceFlow.
        /// </summary>
        protected override void Upgrade_DataAssociation(Shape shape)
        {
            this.Upgrade_SequenceFlow(shape);
        }

        /// <summary>
        /// The name is spelled Dynamicconnector with a lowercase c, as the base class method it
        /// overrides is named. The body delegates unchanged to Upgrade_SequenceFlow.
        /// </summary>
        protected override void Upgrade_Dynamicconnector(Shape shape)
        {
            this.Upgrade_SequenceFlow(shape);
        }

        /// <summary>
        /// Replaces DefineStructure with six event-definition actions, all at "Y3". Each is keyed
        /// on a different User.triggerType value. DefineMessageEvent compares with 1,
        /// DefineTimerEvent with 2, DefineConditionalEvent with 3, DefineSignalEvent with 4,
        /// DefineErrorMessage with 7 and DefineEscalationEvent with 8. Upgrade_IntermediateEvent
        /// uses different numbers for rows with the same names, so values must not be copied
        /// between the two methods.
        /// </summary>
        protected override void Upgrade_StartEvent(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // With User.triggerType = 1, only this row's expression is FALSE. With triggerType =
            // 5, none of the six is FALSE, because no row here compares with 5.
            shape.Ext_AddActionRow("DefineMessageEvent", 
                "QUEUEMARKEREVENT(\"Attribute-messageEventDefinition-\"&ID())", "Define Message Event",
                "Y3", "User.triggerType<>1", true);
            shape.Ext_AddActionRow("DefineSignalEvent", "QUEUEMARKEREVENT(\"Attribute-signalEventDefinition-\"&ID())",
                       "Define Signal Event", "Y3", "User.triggerType<>4", true);
            shape.Ext_AddActionRow("DefineConditionalEvent", "QUEUEMARKEREVENT(\"Attribute-conditionalEventDefinition-\"&ID())",
                        "Define Conditional Event", "Y3", "User.triggerType<>3", true);
            // The row is named DefineErrorMessage but shows the text "Define Error Event". The
            // trigger entry below uses the row name, not the text.
            shape.Ext_AddActionRow("DefineErrorMessage", "QUEUEMARKEREVENT(\"Attribute-errorEventDefinition-\"&ID())",
                        "Define Error Event", "Y3", "User.triggerType<>7", true);
            shape.Ext_AddActionRow("DefineEscalationEvent", "QUEUEMARKEREVENT(\"Attribute-escalationEventDefinition-\"&ID())",
                        "Define Escalation Event", "Y3", "User.triggerType<>8", true);
            shape.Ext_AddActionRow("DefineTimerEvent", "QUEUEMARKEREVENT(\"Attribute-timerEventDefinition-\"&ID())",
                        "Define Timer Event", "Y3", "User.triggerType<>2", true);

            // Six entries, matching the six rows above by their exact row names.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineMessageEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineSignalEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineConditionalEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineErrorMessage", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineEscalationEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineTimerEvent", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Replaces DefineStructure with eight event-definition actions at "Y3". DefineTimerEvent
        /// compares User.triggerType with 2, DefineErrorMessage with 3, DefineConditionalEvent with
        /// 6, DefineLinkEvent with 7, DefineSignalEvent with 8 and DefineEscalationEvent with 10.
        /// DefineCompensationEvent also tests User.triggerDirection.
        /// </summary>
        protected override void Upgrade_IntermediateEvent(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "DefineStructure");
            // Only DefineMessageEvent and DefineTimerEvent compare with the same numbers here as
            // in Upgrade_StartEvent, 1 and 2. Every other shared row name compares with a
            // different value.
            shape.Ext_AddActionRow("DefineMessageEvent", 
                "QUEUEMARKEREVENT(\"Attribute-messageEventDefinition-\"&ID())", "Define Message Event", "Y3", "User.triggerType<>1", true);
            shape.Ext_AddActionRow("DefineSignalEvent", "QUEUEMARKEREVENT(\"Attribute-signalEventDefinition-\"&ID())",
                         "Define Signal Event", "Y3", "User.triggerType<>8", true);
            shape.Ext_AddActionRow("DefineConditionalEvent", "QUEUEMARKEREVENT(\"Attribute-conditionalEventDefinition-\"&ID())",
                        "Define Conditional Event", "Y3", "User.triggerType<>6", true);
            shape.Ext_AddActionRow("DefineErrorMessage", "QUEUEMARKEREVENT(\"Attribute-errorEventDefinition-\"&ID())",
                        "Define Error Event", "Y3", "User.triggerType<>3", true);
            // OR(User.triggerType<>5,User.triggerDirection<>1) is FALSE only when triggerType is 5
            // and triggerDirection is 1. Example: triggerType 5 with triggerDirection 0 gives
            // OR(FALSE,TRUE) = TRUE. triggerType 5 with triggerDirection 1 gives OR(FALSE,FALSE) =
            // FALSE.
            shape.Ext_AddActionRow("DefineCompensationEvent", "QUEUEMARKEREVENT(\"Attribute-compensateEventDefinition-\"&ID())",
                        "Define Compensation Event", "Y3", "OR(User.triggerType<>5,User.triggerDirection<>1)", true);
            shape.Ext_AddActionRow("DefineLinkEvent", "QUEUEMARKEREVENT(\"Attribute-linkEventDefinition-\"&ID())",
                        "Define Link Event", "Y3", "User.triggerType<>7", true);
            shape.Ext_AddActionRow("DefineTimerEvent", "QUEUEMARKEREVENT(\"Attribute-timerEventDefinition-\"&ID())",
                        "Define Timer Event", "Y3", "User.triggerType<>2", true);
            shape.Ext_AddActionRow("DefineEscalationEvent", "QUEUEMARKEREVENT(\"Attribute-escalationEventDefinition-\"&ID())",
                        "Define Escalation Event", "Y3", "User.triggerType<>10", true);

            // Eight entries, one for each row added above, named "Actions." plus the row name.
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineMessageEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineSignalEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineConditionalEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineErrorMessage", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineCompensationEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineLinkEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineTimerEvent", Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress { CellName = "Actions.DefineEscalationEvent", Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// "override protected" is the same as "protected override"; the modifier order has no
        /// effect. Sets every custom-property row of the shape to invisible, including JsonObject
        /// and any row that survived the deletions. The masterName argument does not change what
        /// this method does.
        /// </summary>
        override protected void GeneralShapePostUpgrade(Shape shape, string masterName)
        {
            // The row count is read once. The loop only sets formulas and never adds or deletes
            // rows, so the count stays valid throughout. A shape with no Prop rows gets 0, and the
            // loop body never runs.
            short rowCount = shape.get_RowCount((short)VisSectionIndices.visSectionProp);
            // Writing the formula "TRUE" into each row's Invisible cell hides that property from
            // the Shape Data window while keeping its value. Example: with three Prop rows, rows
            // 0, 1 and 2 are set.
            for (short i = 0; i < rowCount; i++)
                shape.get_CellsSRC((short)VisSectionIndices.visSectionProp, i, (short)VisCellIndices.visCustPropsInvis).FormulaU =
                    "TRUE";
        }

        /// <summary>
        /// Pins the current height and width inside BOUND formulas with fixed lower and upper
        /// limits. It then rewrites the two toggle formulas exactly as Upgrade_SubProcess does. It
        /// does not call Upgrade_Task, so none of the task action rows or the DefineMessage trigger
        /// entry are added to expanded sub-processes here.
        /// </summary>
        protected override void Upgrade_ExpandedSubProcess(Shape shape)
        {
            // The cell indexer with visInches returns the evaluated height as a double in inches,
            // whatever units the cell's formula uses.
            double alto = shape.Ext_GetCell("Height")[VisUnitCodes.visInches];
            // InvariantCulture keeps the decimal point a dot. Under a culture that uses a comma,
            // 2.5 would otherwise become "2,5" and break the formula. A height of 2.5 gives
            // "BOUND(2.5IN,0,FALSE,1.086956IN,1000IN)", which keeps the height between 1.086956
            // and 1000 inches. The current value is baked in as a constant, so whatever formula
            // the Height cell held before is replaced.
            shape.Ext_GetCell("Height").FormulaU = "BOUND(" + alto.ToString(CultureInfo.InvariantCulture) + "IN,0,FALSE,1.086956IN,1000IN)";

            // Same treatment for the width, read in inches before its formula is replaced.
            double ancho = shape.Ext_GetCell("Width")[VisUnitCodes.visInches];
            // A width of 3 gives "BOUND(3IN,0,FALSE,1.30434782IN,1000IN)". The lower limit differs
            // from the height's, and the upper limit is the same 1000 inches.
            shape.Ext_GetCell("Width").FormulaU = "BOUND(" + ancho.ToString(CultureInfo.InvariantCulture) + "IN,0,FALSE,1.30434782IN,1000IN)";

            // Same lookup and formula as in Upgrade_SubProcess, with no existence check. The shape
            // must already have both toggle action rows, or the lookups fail before the formulas
            // are written.
            short toggleAdhoc = shape.Ext_GetCell("Actions.toggleAdhoc").Row;
            shape.get_CellsSRC((short)VisSectionIndices.visSectionAction, toggleAdhoc, 3).FormulaU =
                    "SETF(GetRef(Prop.SubProcess_IsAdhoc),NOT(User.isAdhoc))+IF(AND(NOT(User.isAdhoc),User.isTransaction),SETF(GetRef(Prop.SubProcess_IsTransaction),FALSE),FALSE)";
            short toggleTransaction = shape.Ext_GetCell("Actions.toggleTransaction").Row;
            shape.get_CellsSRC((short)VisSectionIndices.visSectionAction, toggleTransaction, 3).FormulaU =
                    "SETF(GetRef(Prop.SubProcess_IsTransaction),NOT(User.isTransaction))+IF(AND(NOT(User.isTransaction),User.isAdhoc),SETF(GetRef(Prop.SubProcess_IsAdhoc),FALSE),FALSE)";
        }

        /// <summary>
        /// Deletes every row of the Prop section whose name is not in remainingProps, and leaves
        /// the Action and other sections alone. An empty remainingProps array deletes every custom
        /// property. A name in remainingProps with no matching row has no effect.
        /// </summary>
        private void RemoveAllRowsExcept(string[] remainingProps, Shape shape)
        {
            // Counted once before the loop. This is safe because the loop only reads names;
            // deletion happens after it.
            short numberRows = shape.get_RowCount((short)VisSectionIndices.visSectionProp);
            // Collecting names first and deleting afterwards avoids renumbering during the scan.
            // Deleting row 2 of five inside the loop would shift the old row 3 to index 2, so the
            // scan would skip it and run past the end at index 4.
            List<string> rowsToDelete = new List<string>();

            // First, list the rows to delete
            for (short rowNumber = 0; rowNumber < numberRows; rowNumber++)
            {
                // Any cell in a row reports the same row name, and the prompt cell is used only as
                // a handle to reach RowNameU. RowNameU gives the bare row name, for example "Id"
                // for the row Prop.Id, which is why the keep lists omit the prefix.
                string propName = shape.get_CellsSRC((short)VisSectionIndices.visSectionProp,
                    rowNumber, (short)VisCellIndices.visCustPropsPrompt).RowNameU;

                // The array Contains uses ordinal, case-sensitive equality. "OldID" and "OldId"
                // count as different names, which is why Upgrade_SequenceFlow lists both.
                if (!remainingProps.Contains(propName))
                {
                    // Row names are unique within a section, so each name is added at most once
                    // and each deletion below removes a different row.
                    rowsToDelete.Add(propName);
                }
            }

            // Then delete the rows
            rowsToDelete.ForEach(prop => shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, prop));
        }

    }
}
