/*
 * Upgrades Visio BPMN shapes to the 5.0.2 layout of their Actions, Prop and User sections. The
 * constructor builds three tables of action rows keyed by master name: rows to delete, heading
 * rows to add, and rows whose Menu, SortKey, BeginGroup, FlyoutChild or ReadOnly cells are
 * rewritten. GeneralShapePostUpgrade applies the subset that matches a shape through
 * UpgradeActions. Per-master overrides replace older action rows and fold separate flags into new
 * properties: SubProcess_SecondType for activities and isConversationCall for conversations.
 * ShapeInPageUpGrade copies each placed shape's old values into those new cells, so it relies on
 * the rows the overrides add.
 */
using System.Collections.Generic;
using System.Linq;
using EvsaNor.Models;
using EvsaNor.Utils;
using IVisio = Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade.Versions
{
    /// <summary>
    /// Steps that need to run to make shapes compatible with version 5.0.2
    /// </summary>
    class To5_0_2 : UpgradeToVersionBase
    {
        /// <summary>
        /// Heading rows to add. Both entries leave MasterName null, so UpgradeActions adds them to
        /// every master. GeneralShapePostUpgrade then deletes them again from Page shapes.
        /// </summary>
        readonly List<Action> _actionsToAdd;
        /// <summary>
        /// Existing rows whose cells are rewritten. A null property means that cell is left as it
        /// is, and a Name with no matching row on the shape is skipped. The same Name can carry
        /// different values per master: Actions.DefineData gets BeginGroup FALSE for Data Store and
        /// TRUE for Data Object. The Choreography Task entries keyed Y and Z have FlyoutChild
        /// FALSE, so they act as parents for the Y1–Y6 and Z1–Z6 participant rows.
        /// </summary>
        readonly List<Action> _actionsToEdit;
        /// <summary>
        /// Rows deleted from the Actions section. Every entry names a master, so Page shapes and
        /// masters not listed here lose nothing through this table.
        /// </summary>
        readonly List<Action> _actionsToRemove;

        /// <summary>
        /// Fills the three tables once per instance and touches no shape. Afterwards the lists are
        /// only read, through Where filters in UpgradeActions, so every shape the instance
        /// processes sees the same entries.
        /// </summary>
        public To5_0_2()
        {
            // Actions to edit
            _actionsToEdit = new List<Action>
            {
                new Action
                {
                    // Entries without MasterName, like the four A-keyed ones, match every master,
                    // Page included. Visio orders menu rows by comparing SortKey as text, so "A04"
                    // < "B" < "B01" < "B11" < "C" < "D11" < "E11". The A rows therefore lead the
                    // menu, and FlyoutChild FALSE keeps them as top-level commands.
                    Name = "Actions.Documentation",
                    Menu = "Documentation...",
                    SortKey = "A01",
                    BeginGroup = "TRUE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    Name = "Actions.attachment",
                    Menu = "Attachments...",
                    SortKey = "A02",
                    BeginGroup = "FALSE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    Name = "Actions.AddComment",
                    Menu = "Comments...",
                    SortKey = "A03",
                    BeginGroup = "FALSE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    Name = "Actions.SemanticLink",
                    Menu = "Semantic Link...",
                    SortKey = "A04",
                    BeginGroup = "FALSE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.Task",
                    SortKey = "B01",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.subprocess",
                    SortKey = "B02",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleEvent",
                    Menu = "Event Sub-Process",
                    SortKey = "B03",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.togglerNone",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleReceive",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleSend",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleUser",
                    SortKey = "B14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleScript",
                    SortKey = "B15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleManual",
                    SortKey = "B16",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleBusinessRule",
                    SortKey = "B17",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleService",
                    SortKey = "B18",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.SecondTypeNone",
                    Menu = "Regular",
                    SortKey = "B41",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleAdhoc",
                    SortKey = "B42",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleTransaction",
                    SortKey = "B43",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleSubProcessActivity",
                    SortKey = "B44",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.DefinePerformers",
                    Menu = "Performers...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.DefineMessage",
                    Menu = "Message...",
                    SortKey = "E12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleReceiveTaskInstantiate",
                    SortKey = "D11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleCompensation",
                    SortKey = "D12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toogleIsCallActivity",
                    SortKey = "D13",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleStartEventInterrupting",
                    SortKey = "D14"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.loopNone",
                    Menu = "No Loop",
                    SortKey = "D21",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.loopStandard",
                    Menu = "Standard Loop",
                    SortKey = "D22",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.loopMultipleInstance",
                    Menu = "MI Parallel Loop",
                    SortKey = "D23",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleLoopSequential",
                    Menu = "MI Sequential Loop",
                    SortKey = "D24",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.toggleStartEventTimer",
                    SortKey = "B61",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeMessage",
                    SortKey = "B62"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeError",
                    SortKey = "B63"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeEscalation",
                    SortKey = "B64"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeCompensation",
                    SortKey = "B65"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeConditional",
                    SortKey = "B66"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeSignal",
                    SortKey = "B67"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeMultiple",
                    SortKey = "B68"
                },
                new Action
                {
                    MasterName = "Task",
                    Name = "Actions.startEventTriggerTypeParallelMultiple",
                    SortKey = "B69"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.exclusive",
                    SortKey = "B11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.inclusive",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.parallel",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.complex",
                    SortKey = "B14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.event",
                    SortKey = "B15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.eventGatewayTypeExclusive",
                    SortKey = "B16",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.eventGatewatTypeParallel",
                    SortKey = "B17",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Gateway",
                    Name = "Actions.toogleExclusiveGatewayMarkerVisible",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultNone",
                    SortKey = "B11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultMessage",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultEscalation",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultError",
                    SortKey = "B14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultCancel",
                    SortKey = "B15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultCompensation",
                    SortKey = "B16",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultSignal",
                    SortKey = "B17",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultMultiple",
                    SortKey = "B18",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.resultTerminate",
                    SortKey = "B19",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.DefineMessageEvent",
                    Menu = "Message Event...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action{
                    MasterName = "End Event",
                    Name = "Actions.DefineSignalEvent",
                    Menu = "Signal Event...",
                    SortKey = "E12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.DefineErrorEvent",
                    Menu = "Error Event...",
                    SortKey = "E13",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.DefineEscalationEvent",
                    Menu = "Escalation Event...",
                    SortKey = "E14",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "End Event",
                    Name = "Actions.DefineCompensationEvent",
                    Menu = "Compensation Event...",
                    SortKey = "E15",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerNone",
                    SortKey = "B11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerMessage",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerTimer",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerEscalation",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerConditional",
                    SortKey = "B14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerLink",
                    SortKey = "B15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerError",
                    SortKey = "B16",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerCancel",
                    SortKey = "B17",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerCompensation",
                    SortKey = "B18",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerSignal",
                    SortKey = "B19",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.triggerMultiple",
                    SortKey = "B20",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.parallelMultiple",
                    SortKey = "B22",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.toggleCatching",
                    SortKey = "B31",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.toggleThowing",
                    SortKey = "B32",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.toggleInterrupting",
                    SortKey = "D11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineMessageEvent",
                    Menu = "Message Event...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action{
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineSignalEvent",
                    Menu = "Signal Event...",
                    SortKey = "E12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineConditionalEvent",
                    Menu = "Conditional Event...",
                    SortKey = "E13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineErrorMessage",
                    Menu = "Error Message...",
                    SortKey = "E14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineCompensationEvent",
                    Menu = "Compensation Event...",
                    SortKey = "E15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineLinkEvent",
                    Menu = "Link Event...",
                    SortKey = "E16",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineTimerEvent",
                    Menu = "Timer Event...",
                    SortKey = "E17",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Intermediate Event",
                    Name = "Actions.DefineEscalationEvent",
                    Menu = "Escalation Event...",
                    SortKey = "E18",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Store",
                    Name = "Actions.DefineData",
                    Menu = "Data...",
                    SortKey = "E11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.DefineData",
                    Menu = "Data...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.typeNone",
                    Menu = "Data Object",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.typeInput",
                    Menu = "Data Input",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.typeOutput",
                    Menu = "Data Output",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.DefineDataInput",
                    Menu = "Data...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.DefineDataOutput",
                    Menu = "Data...",
                    SortKey = "E12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Data Object",
                    Name = "Actions.toggleCollection",
                    SortKey = "D11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Lane",
                    Name = "Actions.toggleHorizontal",
                    SortKey = "B11",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Lane",
                    Name = "Actions.toggleVertical",
                    SortKey = "B12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.normalSequenceFlow",
                    SortKey = "B21",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.conditional",
                    SortKey = "B22",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.default",
                    SortKey = "B23",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.linkSequenceFlow",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.linkMessageFlow",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.linkAssociation",
                    SortKey = "B13",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.linkDataAssociation",
                    SortKey = "B14",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.linkConversationLink",
                    SortKey = "B15",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.directionNone",
                    Menu = "No direction",
                    SortKey = "B31",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.directionOne",
                    Menu = "Directional",
                    SortKey = "B32",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.directionBoth",
                    Menu = "Bi-Directional",
                    SortKey = "B33",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.messageUnspecified",
                    Menu = "No Message",
                    SortKey = "B41",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.messageInitiating",
                    Menu = "Initiating Message",
                    SortKey = "B42",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.messageNonInitiating",
                    Menu = "Non-Initiating Message",
                    SortKey = "B43",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Sequence Flow",
                    Name = "Actions.DefineMessage",
                    Menu = "Message...",
                    SortKey = "E11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.activityTypeTask",
                    Menu = "Choreography Task",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.activityTypeSubProcess",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.choreographyActivityGlobal",
                    SortKey = "D11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.loopNone",
                    Menu = "No Loop",
                    SortKey = "D21",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.loopStandard",
                    Menu = "Standard Loop",
                    SortKey = "D21",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.loopMultiInstanceParallel",
                    Menu = "MI Parallel Loop",
                    SortKey = "D22",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.loopMultiInstanceSequential",
                    Menu = "MI Sequential Loop",
                    SortKey = "D23",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopTitle",
                    SortKey = "Y",
                    BeginGroup = "TRUE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopZero",
                    SortKey = "Y1",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopOne",
                    SortKey = "Y2",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopTwo",
                    SortKey = "Y3",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopThree",
                    SortKey = "Y4",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopFour",
                    SortKey = "Y5",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTopFive",
                    SortKey = "Y6",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantTitle",
                    SortKey = "Z",
                    BeginGroup = "FALSE",
                    FlyoutChild = "FALSE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomZero",
                    SortKey = "Z1",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomOne",
                    SortKey = "Z2",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomTwo",
                    SortKey = "Z3",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomThree",
                    SortKey = "Z4",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomFour",
                    SortKey = "Z5",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Choreography Task",
                    Name = "Actions.participantBottomFive",
                    SortKey = "Z6",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Conversation",
                    Name = "Actions.isConversation",
                    SortKey = "D11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Conversation",
                    Name = "Actions.Communication",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Conversation",
                    Name = "Actions.subconversation",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Pool",
                    Name = "Actions.toggleHorizontal",
                    SortKey = "B11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Pool",
                    Name = "Actions.toggleVertical",
                    SortKey = "B12",
                    BeginGroup = "FALSE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Pool",
                    Name = "Actions.toggleMainPool",
                    SortKey = "D11",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                },
                new Action
                {
                    MasterName = "Pool",
                    Name = "Actions.toggleMultiInstance",
                    Menu = "is Multi Instance Participant",
                    SortKey = "D12",
                    BeginGroup = "TRUE",
                    FlyoutChild = "TRUE"
                }
            };

            // Actions to remove
            _actionsToRemove = new List<Action>
            {
                new Action { MasterName = "Task", Name = "Actions.activityTypeTitle" },
                new Action { MasterName = "Task", Name = "Actions.taskTypeTitle" },
                new Action { MasterName = "Task", Name = "Actions.subProcessTypeTitle" },
                new Action { MasterName = "Task", Name = "Actions.loopTypeTitle" },
                new Action { MasterName = "Task", Name = "Actions.startEventAttributeTitle" },
                new Action { MasterName = "Task", Name = "Actions.startEventTypeTitle" },
                new Action { MasterName = "Task", Name = "Actions.activityAttributesTitle" },
                new Action { MasterName = "Task", Name = "Actions.startEventMultipleAttributesTitle" },
                new Action { MasterName = "Task", Name = "Actions.subProcessActionsTitle" },
                new Action { MasterName = "Task", Name = "Actions.taskAttributesTitle" },
                new Action { MasterName = "Task", Name = "Actions.subProcessAttributesTitle" },
                new Action { MasterName = "Gateway", Name = "Actions.gatewayTitle" },
                new Action { MasterName = "Gateway", Name = "Actions.exclusiveGatewayAttributes" },
                new Action { MasterName = "End Event", Name = "Actions.resultTypeTitle" },
                new Action { MasterName = "Intermediate Event", Name = "Actions.triggerTypeTitle" },
                new Action { MasterName = "Intermediate Event", Name = "Actions.triggerDirectionTitle" },
                new Action { MasterName = "Intermediate Event", Name = "Actions.intermediateEventAttributesTitle" },
                new Action { MasterName = "Intermediate Event", Name = "Actions.startEventAttributeTitle" },
                new Action { MasterName = "Lane", Name = "Actions.laneOrientationTitle" },
                new Action { MasterName = "Sequence Flow", Name = "Actions.messageVisibleKindtitle" },
                new Action { MasterName = "Sequence Flow", Name = "Actions.conditionTypeTitle" },
                new Action { MasterName = "Sequence Flow", Name = "Actions.linkTypeTitle" },
                new Action { MasterName = "Sequence Flow", Name = "Actions.associationDirection" },
                new Action { MasterName = "Choreography Task", Name = "Actions.activityAttributeTitle" },
                new Action { MasterName = "Choreography Task", Name = "Actions.choreographyActivityAttributesTtile" },
                new Action { MasterName = "Choreography Task", Name = "Actions.Row_129" },
                new Action { MasterName = "Choreography Task", Name = "Actions.loopTypeTitle" },
                new Action { MasterName = "Conversation", Name = "Actions.showProperties" },
                new Action { MasterName = "Data Object", Name = "Actions.dataObjectAttributes" },
                new Action { MasterName = "Data Object", Name = "Actions.dataObjectTypeTitle" },
                new Action { MasterName = "Pool", Name = "Actions.poolOrientationTitle" },
                new Action { MasterName = "Pool", Name = "Actions.poolTypeTitle" },
                new Action { MasterName = "Pool", Name = "Actions.poolAttributesTitle" }
            };

            // Actions to add
            _actionsToAdd = new List<Action>
            {
                new Action
                {
                    // Both headings match every master. As text, "B" sorts before every B-prefixed
                    // key, and "C" sorts before every D and E key. A row with FlyoutChild TRUE is
                    // shown in the submenu of the nearest earlier row, in that order, whose
                    // FlyoutChild is FALSE. For a Task, toggleReceive (B12) therefore opens under
                    // Change Shape, and DefinePerformers (E11) under Attributes. ReadOnly True
                    // keeps each heading from being chosen as a command.
                    Name = "Actions.elementTypeTitle",
                    Menu = "Change Shape",
                    SortKey = "B",
                    BeginGroup = "TRUE",
                    FlyoutChild = "FALSE",
                    ReadOnly = "True"
                },
                new Action
                {
                    Name = "Actions.bpmnAttributes",
                    Menu = "Attributes",
                    SortKey = "C",
                    BeginGroup = "TRUE",
                    FlyoutChild = "FALSE",
                    ReadOnly = "True"
                }
            };
        }

        /// <summary>
        /// Swaps the old EditData, DataInput and DataOutput rows for DefineData, DefineDataInput
        /// and DefineDataOutput rows whose actions queue a marker event. The Data Object entries
        /// for these names in the edit table can only restyle them if these rows exist when
        /// UpgradeActions runs.
        /// </summary>
        protected override void Upgrade_DataObject(IVisio.Shape shape)
        {
            // The old row is removed by its full Actions. name. The replacement row has a
            // different name, so both would coexist without this delete.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.EditData");
            // QUEUEMARKEREVENT posts the given string as a marker event on the application when
            // the menu item is chosen. ID() appends the shape's ID, so for shape 42 the string is
            // "Attribute-dataObjectReference-42", which tells the receiver both the attribute and
            // the shape. User.type<>0 sits in the slot where AddSubProcessType passes the formula
            // it also writes to an Invisible cell.
            shape.Ext_AddActionRow("DefineData", "QUEUEMARKEREVENT(\"Attribute-dataObjectReference-\"&ID())", "Data...", "", "User.type<>0");

            // Input data 
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.DataInput");
            // Same pattern for inputs. The condition differs only in the type number, so each of
            // the three rows pairs with one value of User.type (0, 1 or 2).
            shape.Ext_AddActionRow("DefineDataInput", "QUEUEMARKEREVENT(\"Attribute-dataInput-\"&ID())", "Data Input...", "", "User.type<>1");

            // Output data 
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.DataOutput");
            // Taken with the two rows above, exactly one of the three conditions is false for a
            // User.type of 0, 1 or 2. For example, type 2 makes User.type<>2 false and the other
            // two true.
            shape.Ext_AddActionRow("DefineDataOutput", "QUEUEMARKEREVENT(\"Attribute-dataOutput-\"&ID())", "Data Output...", "", "User.type<>2");

            // Drops the row named Row_4; the name follows Visio's automatic Row_n pattern for
            // unnamed rows.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.Row_4");
        }

        /// <summary>
        /// Data stores get only the single DefineData row, which reports dataStoreReference instead
        /// of dataObjectReference.
        /// </summary>
        protected override void Upgrade_DataStore(IVisio.Shape shape)
        {
            // The old EditData row goes first, so the shape does not end up holding both data
            // commands.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.EditData");
            // A constant 0 in the condition slot is false for every store, unlike the User.type
            // checks used for data objects.
            shape.Ext_AddActionRow("DefineData", "QUEUEMARKEREVENT(\"Attribute-dataStoreReference-\"&ID())", "Data...", "", "0");
        }

        /// <summary>
        /// Runs the table-driven action changes for every master, then takes the two heading rows
        /// off Page shapes.
        /// </summary>
        protected override void GeneralShapePostUpgrade(IVisio.Shape shape, string masterName)
        {
            // masterName is passed as received. UpgradeActions maps aliases such as "Expanded
            // Sub-Process" itself, so callers need not normalise it.
            UpgradeActions(shape, masterName);

            // UpgradeActions does not map "Page", and no table entry names it. A page therefore
            // receives only the null-master rows: the four A-keyed edits and the two headings.
            if(masterName == "Page")
            {
                // Row names are given without the Actions. prefix, the same form UpgradeActions
                // used when it added them.
                shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "elementTypeTitle");
                shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "bpmnAttributes");
            }
        }
        
        /// <summary>
        /// Conversations and sub-conversations share one conversion: the old four-value
        /// Conversation_Type becomes a two-value type plus a call flag.
        /// </summary>
        protected override void Upgrade_Conversation(IVisio.Shape shape)
        {
            SeperateCallConversation(shape);
        }

        /// <summary>
        /// Same conversion as Upgrade_Conversation. The helper reads only Prop.Conversation_Type
        /// and the hexagon child, so one routine serves both masters.
        /// </summary>
        protected override void Upgrade_SubConversation(IVisio.Shape shape)
        {
            SeperateCallConversation(shape);
        }

        /// <summary>
        /// Expanded sub-processes get the performer action under its plural name and the
        /// second-type property. They then lose every start-event trigger row and
        /// toggleStartEventInterrupting.
        /// </summary>
        protected override void Upgrade_ExpandedSubProcess(IVisio.Shape shape)
        {
            // The singular DefinePerformer row is replaced by a DefinePerformers row.
            // UpgradeActions maps Expanded Sub-Process to Task, so the Task edit entry
            // (Performers..., E11) matches this new row.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "Actions.DefinePerformer");
            // The marker event carries resourceRoles and the shape ID. The condition 0 is false
            // for every shape.
            shape.Ext_AddActionRow("DefinePerformers", "QUEUEMARKEREVENT(\"Attribute-resourceRoles-\"&ID())", "Performers...", "", "0");

            // This call must come before the deletions below. AddSubProcessType reads
            // toggleStartEventTimer, the startEventTriggerType rows and
            // toggleStartEventInterrupting by name to rewrite their Invisible, Menu and Checked
            // formulas.
            AddSubProcessType(shape);

            // From here on, the start-event rows that AddSubProcessType just configured are
            // dropped for this master; Task and Sub-Process shapes keep them.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "toggleStartEventTimer");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeMessage");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeError");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeEscalation");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeCompensation");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeConditional");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeSignal");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeMultiple");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "startEventTriggerTypeParallelMultiple");
            // The interrupting toggle goes too, after AddSubProcessType has set its Menu and
            // Checked formulas.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "toggleStartEventInterrupting");
        }

        /// <summary>
        /// Plain tasks get the same second-type property as sub-processes. Its action rows stay
        /// hidden while User.SubProcessType is not 1.
        /// </summary>
        protected override void Upgrade_Task(IVisio.Shape shape)
        {
            AddSubProcessType(shape);
        }

        /// <summary>
        /// Collapsed sub-processes get the same second-type conversion as tasks.
        /// </summary>
        protected override void Upgrade_SubProcess(IVisio.Shape shape)
        {
            AddSubProcessType(shape);
        }

        /// <summary>
        /// Adds the Prop.SubProcess_SecondType list and a User cell that holds its index. It then
        /// rewires the second-type, task/sub-process and event action rows to that index and to the
        /// index of Prop.Activity_Type. Last, it rewrites child-shape formulas that referred to
        /// User.isAdhoc, User.isTransaction and User.isSubProcess. Example: Activity_Type
        /// "Sub-Process" with second type "Transaction" gives User.SubProcessType 1 and
        /// User.SubProcess_SecondType 2, so the Transaction row is shown and checked.
        /// </summary>
        private void AddSubProcessType(IVisio.Shape shape)
        {
            // SubProcess" type
            var seceondTypeRowIndex = shape.Ext_AddPropRow("SubProcess_SecondType");
            // Invisible set to 1 hides the property from the Shape Data window; the action rows
            // below are what change it.
            shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionProp, seceondTypeRowIndex, (short)IVisio.VisCellIndices.visCustPropsInvisible].FormulaU = "1";
            // A semicolon list in the Format cell makes this a fixed-list property. LOOKUP counts
            // from 0, so None=0, Adhoc=1, Transaction=2 and CallActivity=3, while a value not in
            // the list gives -1.
            shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionProp, seceondTypeRowIndex, (short)IVisio.VisCellIndices.visCustPropsFormat].FormulaU = "\"None;Adhoc;Transaction;CallActivity\"";
            // The Value cell holds a formula, so the starting text None is written as a quoted
            // string.
            shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionProp, seceondTypeRowIndex, (short)IVisio.VisCellIndices.visCustPropsValue].FormulaU = "\"None\"";
            // User.SubProcess_SecondType holds the numeric index, so the Checked formulas compare
            // numbers. For example, "Adhoc" becomes 1 and checks toggleAdhoc.
            shape.Ext_AddUserRow("SubProcess_SecondType", "LOOKUP(Prop.SubProcess_SecondType,Prop.SubProcess_SecondType.Format)");

            // Adds the None row. Its action uses SETF, which takes a formula as text:
            // \"\"\"None\"\"\" reaches the cell as the formula "None", a quoted string. The next
            // argument matches the visibility formula given to toggleSubProcessActivity further
            // down. The row is checked when the index is 0.
            shape.Ext_AddActionRow("SecondTypeNone", "SETF(GetRef(Prop.SubProcess_SecondType),\"\"\"None\"\"\")", "None", null, "OR(User.isSubProcess=0,User.SubProcessType=1)", "User.SubProcess_SecondType=0", null, null, null);


            // The existing Adhoc, Transaction and call-activity rows are repointed from their
            // separate flags to the shared list property. The three choices become mutually
            // exclusive, because picking one overwrites the stored value.
            shape.Ext_GetCell("Actions.toggleAdhoc.Action").FormulaU = "SETF(GetRef(Prop.SubProcess_SecondType),\"\"\"Adhoc\"\"\")";
            // Checked follows index 1 rather than a separate adhoc flag, so only the row whose
            // index matches shows a check mark.
            shape.Ext_GetCell("Actions.toggleAdhoc.Checked").FormulaU = "User.SubProcess_SecondType=1";

            shape.Ext_GetCell("Actions.toggleTransaction.Action").FormulaU = "SETF(GetRef(Prop.SubProcess_SecondType),\"\"\"Transaction\"\"\")";
            // Transaction is index 2 in the Format list written above.
            shape.Ext_GetCell("Actions.toggleTransaction.Checked").FormulaU = "User.SubProcess_SecondType=2";

            shape.Ext_GetCell("Actions.toggleSubProcessActivity.Action").FormulaU = "SETF(GetRef(Prop.SubProcess_SecondType),\"\"\"CallActivity\"\"\")";
            // CallActivity is index 3; the same index feeds User.isCallActivity further down.
            shape.Ext_GetCell("Actions.toggleSubProcessActivity.Checked").FormulaU = "User.SubProcess_SecondType=3";
            shape.Ext_GetCell("Actions.toggleSubProcessActivity.Invisible").FormulaU = "OR(User.isSubProcess=0,User.SubProcessType=1)";

            // Trigger the action so that the mutually exclusive cells are updated
            shape.Ext_GetCell("Actions.SecondTypeNone").Trigger();
            // Each Trigger evaluates that row's Action formula and so runs its SETF. After this
            // group, Prop.SubProcess_SecondType holds CallActivity, the value from the last row
            // triggered.
            shape.Ext_GetCell("Actions.toggleAdhoc").Trigger();
            shape.Ext_GetCell("Actions.toggleTransaction").Trigger();
            shape.Ext_GetCell("Actions.toggleSubProcessActivity").Trigger();


            // The Menu cell holds a formula, so the label "Interrupting" is written as a quoted
            // string.
            shape.Ext_GetCell("Actions.toggleStartEventInterrupting.Menu").FormulaU = "\"Interrupting\"";
            shape.Ext_GetCell("Actions.toggleStartEventInterrupting.Checked").FormulaU = "NOT(User.isStartEventTypeInterrupting)";

            // Update Callee Pool to Call ACtivity circle
            shape.Ext_GetCell("User.isCallActivity.Value").FormulaU = "IF(User.isSubProcess,User.SubProcess_SecondType=3,Prop.CallActivity_IsCallActivity)";

            // Update Event Catch
            shape.Ext_GetCell("Prop.Activity_Type.Format").FormulaU = "\"Task;Sub-Process;EventSub-Process\"";
            // After the Format change, Activity_Type indices are Task=0, Sub-Process=1 and
            // EventSub-Process=2, so isTriggeredByEvent is true only for EventSub-Process. Before
            // this, User.isCallActivity became the index-3 test for sub-processes; for a task it
            // falls back to Prop.CallActivity_IsCallActivity.
            shape.Ext_GetCell("User.isTriggeredByEvent.Value").FormulaU = "LOOKUP(Prop.Activity_Type,Prop.Activity_Type.Format)=2";


            // Deletes toggleEmbedded; toggleEvent below selects EventSub-Process on Activity_Type.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "toggleEmbedded");

            // A later statement in this method replaces this action with one that also resets the
            // second type.
            shape.Ext_GetCell("Actions.toggleEvent.Action").FormulaU = "SETF(GetRef(Prop.Activity_Type),\"\"\"EventSub-Process\"\"\")";
            // Checked reads isTriggeredByEvent, which is true for Activity_Type index 2.
            shape.Ext_GetCell("Actions.toggleEvent.Checked").FormulaU = "User.isTriggeredByEvent.Value";
            // False makes the event sub-process entry visible for every activity, task included.
            shape.Ext_GetCell("Actions.toggleEvent.Invisible").FormulaU = "False";

            // Index 0 (Task) is the only non-sub-process case, so both Sub-Process (1) and
            // EventSub-Process (2) count as sub-processes.
            shape.Ext_GetCell("User.isSubProcess.Value").FormulaU = "LOOKUP(Prop.Activity_Type,Prop.Activity_Type.Format)<>0";
            // SubProcessType keeps the raw index: 0 task, 1 sub-process, 2 event sub-process, and
            // -1 for a value outside the list.
            shape.Ext_GetCell("User.SubProcessType.Value").FormulaU = "LOOKUP(Prop.Activity_Type,Prop.Activity_Type.Format)";
            // The Task and Sub-Process rows are checked by index. EventSub-Process (2) checks
            // neither; toggleEvent shows it instead.
            shape.Ext_GetCell("Actions.Task.Checked").FormulaU = "User.SubProcessType=0";
            shape.Ext_GetCell("Actions.subprocess.Checked").FormulaU = "User.SubProcessType=1";

            // The start-event trigger rows appear only for event sub-processes. For example, index
            // 1 makes isTriggeredByEvent false and hides all nine rows.
            shape.Ext_GetCell("Actions.toggleStartEventTimer.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeMessage.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeError.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeEscalation.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeCompensation.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeConditional.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeSignal.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeMultiple.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";
            shape.Ext_GetCell("Actions.startEventTriggerTypeParallelMultiple.Invisible").FormulaU = "NOT(User.isTriggeredByEvent)";


            // The + joins two SETF calls, so one menu click sets Activity_Type to EventSub-Process
            // and resets the second type to None. An event sub-process therefore never keeps
            // Adhoc, Transaction or CallActivity from before.
            shape.Ext_GetCell("Actions.toggleEvent.Action").FormulaU = "SETF(GetRef(Prop.Activity_Type),\"\"\"EventSub-Process\"\"\")+SETF(GetRef(Prop.SubProcess_SecondType),\"\"\"None\"\"\")";

            // The four second-type rows show only for index 1, a plain Sub-Process; tasks (0) and
            // event sub-processes (2) hide them. These formulas supersede the OR-based visibility
            // given to toggleSubProcessActivity and SecondTypeNone above.
            shape.Ext_GetCell("Actions.toggleAdhoc.Invisible").FormulaU = "User.SubProcessType<>1";
            shape.Ext_GetCell("Actions.toggleSubProcessActivity.Invisible").FormulaU = "User.SubProcessType<>1";
            shape.Ext_GetCell("Actions.SecondTypeNone.Invisible").FormulaU = "User.SubProcessType<>1";
            shape.Ext_GetCell("Actions.toggleTransaction.Invisible").FormulaU = "User.SubProcessType<>1";

            // Trigger the action so that the mutually exclusive cells are updated; None last, as each
            // one sets the second type and the last one stays
            shape.Ext_GetCell("Actions.toggleAdhoc").Trigger();
            shape.Ext_GetCell("Actions.toggleTransaction").Trigger();
            shape.Ext_GetCell("Actions.toggleSubProcessActivity").Trigger();
            // Running None last leaves every shape passing through here set to None.
            // ShapeInPageUpGrade maps a placed shape's old call-activity, transaction and adhoc
            // values back onto Prop.SubProcess_SecondType.
            shape.Ext_GetCell("Actions.SecondTypeNone").Trigger();


            // Only direct children are visited, matched by exact Name. Children not named AdHoc,
            // activity or start_event are left unchanged.
            foreach (IVisio.Shape child in shape.Shapes)
            {
                if (child.Name == "AdHoc")
                {
                    // FormulaForceU writes even into a GUARDed cell. Replace is plain text
                    // substitution, so a formula without User.isAdhoc is written back unchanged.
                    // For example, NOT(User.isAdhoc) becomes NOT(User.SubProcess_SecondType=1).
                    child.Ext_GetCell("Geometry1.NoFill").FormulaForceU = child.Ext_GetCell("Geometry1.NoFill").FormulaU.Replace("User.isAdhoc", "User.SubProcess_SecondType=1");
                    child.Ext_GetCell("Geometry1.NoLine").FormulaForceU = child.Ext_GetCell("Geometry1.NoLine").FormulaU.Replace("User.isAdhoc", "User.SubProcess_SecondType=1");
                    child.Ext_GetCell("Geometry1.NoShow").FormulaForceU = child.Ext_GetCell("Geometry1.NoShow").FormulaU.Replace("User.isAdhoc", "User.SubProcess_SecondType=1");
                }
                else if (child.Name == "activity")
                {
                    // The transaction geometry's visibility now keys on second-type index 2.
                    child.Ext_GetCell("Geometry2.NoShow").FormulaForceU = child.Ext_GetCell("Geometry2.NoShow").FormulaU.Replace("User.isTransaction", "User.SubProcess_SecondType=2");
                    // Replacing User.isSubProcess with User.SubProcessType=2 narrows the line
                    // pattern condition to event sub-processes.
                    child.Ext_GetCell("LinePattern").FormulaForceU = child.Ext_GetCell("LinePattern").FormulaU.Replace("User.isSubProcess", "User.SubProcessType=2");
                }
                else if (child.Name == "start_event")
                {
                    // Same narrowing for the start_event child's line visibility.
                    child.Ext_GetCell("Geometry1.NoLine").FormulaForceU = child.Ext_GetCell("Geometry1.NoLine").FormulaU.Replace("User.isSubProcess", "User.SubProcessType=2");
                }
            }
        }

        /// <summary>
        /// Maps masterName first. "Sub-Process" and "Expanded Sub-Process" become Task, and "Start
        /// Event" becomes Intermediate Event. Any name in BpmnJsonHelper.VisioFlowElements becomes
        /// Sequence Flow, and the sub-choreography names become Choreography Task. Names such as
        /// "End Event" or "Page" pass unchanged. The three tables are then applied in order:
        /// deletions, additions, edits. Edits run last, so they also reach rows that other hooks
        /// created before this call.
        /// </summary>
        private void UpgradeActions(IVisio.Shape shape, string masterName)
        {
            // Clean the master name
            if (masterName == "Sub-Process" || masterName == "Expanded Sub-Process")
                masterName = "Task";
            else if (masterName == "Start Event")
                masterName = "Intermediate Event";
            else if (BpmnJsonHelper.VisioFlowElements.Contains(masterName))
                masterName = "Sequence Flow";
            else if (masterName == "Sub-Choreography" || masterName == "Expanded Sub-Choreography" || masterName == "Choreography Task")
                masterName = "Choreography Task";
            else if (masterName == "Sub-Conversation")
                masterName = "Conversation";

            // Select the ones that match the master
            // Start, inter and end events have the same actions
            var actionsToRemove = _actionsToRemove.Where(a => a.MasterName == masterName || a.MasterName == null);
            // Where is deferred, but the tables are not modified after construction, so evaluating
            // it inside the loops gives the same rows as evaluating it here.
            var actionsToAdd = _actionsToAdd.Where(a => a.MasterName == masterName || a.MasterName == null);
            // Null-master entries join every selection. With the mapped name Task, the edit
            // selection is the four A-keyed rows plus every Task entry.
            var actionsToEdit = _actionsToEdit.Where(a => a.MasterName == masterName || a.MasterName == null);

            // Remove the required ones
            foreach (var actionToRemove in actionsToRemove)
            {
                // Ext_DeleteRow receives the row name without the Actions. prefix; for example,
                // "Actions.gatewayTitle" becomes "gatewayTitle".
                shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, actionToRemove.Name.Replace("Actions.", ""));
            }

            // Add the required ones
            foreach (var actionToAdd in actionsToAdd)
            {
                // The stripped name becomes the row name, and the full name goes in the second
                // slot. The two FALSE values fill the slots where AddSubProcessType passes its
                // visibility and Checked formulas. Menu, SortKey, BeginGroup, FlyoutChild and
                // ReadOnly come straight from the table.
                shape.Ext_AddActionRow(actionToAdd.Name.Replace("Actions.", ""), actionToAdd.Name, actionToAdd.Menu, actionToAdd.SortKey, "FALSE", "FALSE", actionToAdd.BeginGroup, actionToAdd.FlyoutChild, actionToAdd.ReadOnly);
            }

            // Change tthe ones that match the required
            foreach (var actionToEdit in actionsToEdit)
            {
                // The row is looked up by cell name with the prefix kept. A name this shape lacks
                // is skipped, and this method does nothing for it.
                if (shape.Ext_IfCellExist(actionToEdit.Name))
                {
                    // Usa el nombre del cell para conseguir la fila y poder editar Menu, ReadOnly, BeginGrpup...
                    short actionRowIndex = shape.Ext_GetCell(actionToEdit.Name).Row;

                    // Menu text is wrapped in quotes to form a string formula; for example,
                    // Performers... becomes the formula "Performers...". A null property leaves
                    // that cell as it was.
                    if (actionToEdit.Menu != null) shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionAction, actionRowIndex, (short)IVisio.VisCellIndices.visActionMenu].FormulaU = $"\"{actionToEdit.Menu}\"";
                    // BeginGroup and FlyoutChild hold TRUE or FALSE and are written as bare
                    // formulas. BeginGroup TRUE puts a separator above the item.
                    if (actionToEdit.BeginGroup != null) shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionAction, actionRowIndex, (short)IVisio.VisCellIndices.visActionBeginGroup].FormulaU = actionToEdit.BeginGroup;
                    if (actionToEdit.FlyoutChild != null) shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionAction, actionRowIndex, (short)IVisio.VisCellIndices.visActionFlyoutChild].FormulaU = actionToEdit.FlyoutChild;
                    // SortKey is text too, so "B43" is stored as the string formula "B43"; its
                    // text order decides the menu position.
                    if (actionToEdit.SortKey != null) shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionAction, actionRowIndex, (short)IVisio.VisCellIndices.visActionSortKey].FormulaU = $"\"{actionToEdit.SortKey}\"";
                    if (actionToEdit.ReadOnly != null) shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionAction, actionRowIndex, (short)IVisio.VisCellIndices.visActionReadOnly].FormulaU = actionToEdit.ReadOnly;
                }
            }
        }

        /// <summary>
        /// Splits the old four-value Conversation_Type into a two-value type plus a hidden
        /// isConversationCall flag. It then redraws the hexagon border from the flag and replaces
        /// the two old call actions with one toggle. Example: CallSubConversation becomes type
        /// SubConversation with the flag TRUE.
        /// </summary>
        private void SeperateCallConversation(IVisio.Shape shape)
        {
            // The returned row index is kept so the Invisible cell can be addressed directly by
            // section, row and cell.
            var isCallConversationRowIndex = shape.Ext_AddPropRow("isConversationCall");
            // A non-zero Invisible value hides the property, so 3 acts here like TRUE.
            shape.CellsSRC[(short)IVisio.VisSectionIndices.visSectionProp, isCallConversationRowIndex, (short)IVisio.VisCellIndices.visCustPropsInvisible].FormulaU = "3";
            // User.isConversationCall mirrors the property. The hexagon LineWeight and the new
            // action's Checked cell read the flag from the User section.
            shape.Ext_AddUserRow("isConversationCall", "Prop.isConversationCall");

            // Seperate Call conversation
            var conversationType = shape.Ext_GetCellValue("Prop.Conversation_Type");
            // Values outside the four cases, such as an empty string, match nothing, so this
            // method writes neither cell for them.
            switch (conversationType)
            {
                // Plain conversations and sub-conversations keep their type and are flagged as not
                // calls.
                case "Conversation":
                    shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "FALSE";
                    break;
                case "SubConversation":
                    shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "FALSE";
                    break;
                // Call variants fold into their plain type with the flag set, so the stored value
                // still appears in the narrowed Format list below.
                case "CallConversation":
                    shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "TRUE";
                    shape.Ext_GetCell("Prop.Conversation_Type.Value").FormulaU = "\"Conversation\"";
                    break;
                case "CallSubConversation":
                    shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "TRUE";
                    shape.Ext_GetCell("Prop.Conversation_Type.Value").FormulaU = "\"SubConversation\"";
                    break;
            }

            // Narrows the list to the two remaining types; LOOKUP now gives Conversation 0 and
            // SubConversation 1.
            shape.Ext_GetCell("Prop.Conversation_Type.Format").FormulaU = "\"Conversation;SubConversation\"";

            // Borde
            foreach (IVisio.Shape child in shape.Shapes)
            {
                // Only direct children named exactly hexagon are touched.
                if (child.Name == "hexagon")
                {
                    // The old border condition User.ConversationType>1 is swapped textually for
                    // the flag. A formula without that exact text is written back unchanged, and
                    // FormulaForceU writes even into a GUARDed cell.
                    child.Ext_GetCell("LineWeight").FormulaForceU = child.Ext_GetCell("LineWeight").FormulaU.Replace("User.ConversationType>1", "User.isConversationCall");
                    // Trigger re-evaluates LineWeight and the cells that depend on it, so the new
                    // border formula takes effect at once.
                    child.Ext_GetCell("LineWeight").Trigger();
                }
            }

            // The two old call actions are removed, and the single isConversation toggle added
            // below replaces them.
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "callConversation");
            shape.Ext_DeleteRow((short)IVisio.VisSectionIndices.visSectionAction, "callSubconversation");

            // Isconversation
            shape.Ext_AddActionRow("isConversation", "SETF(GetRef(Prop.isConversationCall),NOT(User.isConversationCall))", "Call Conversation", null, "FALSE", "User.isConversationCall", null, null, null);
        }

        /// <summary>
        /// Converts the stored values of a shape on a page to the new properties. It writes
        /// Prop.isConversationCall and Prop.SubProcess_SecondType, so SeperateCallConversation and
        /// AddSubProcessType must already have added those rows to the shape. masterName is
        /// compared exactly and is not mapped the way UpgradeActions maps it.
        /// </summary>
        public override void ShapeInPageUpGrade(string masterName, IVisio.Shape shape)
        {
            // Only the literal names Sub-Conversation and Conversation qualify. The mapping
            // repeats the one in SeperateCallConversation, so each placed shape's own
            // Conversation_Type is folded the same way.
            if (new[] { "Sub-Conversation", "Conversation" }.Contains(masterName))
            {
                // The value is read as text, and the cases compare it exactly and
                // case-sensitively.
                var conversationType = shape.Ext_GetCellValue("Prop.Conversation_Type");
                switch (conversationType)
                {
                    case "Conversation":
                        shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "FALSE";
                        break;
                    case "SubConversation":
                        shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "FALSE";
                        break;
                    // For example, a placed CallConversation becomes Conversation with
                    // isConversationCall TRUE.
                    case "CallConversation":
                        shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "TRUE";
                        shape.Ext_GetCell("Prop.Conversation_Type.Value").FormulaU = "\"Conversation\"";
                        break;
                    case "CallSubConversation":
                        shape.Ext_GetCell("Prop.isConversationCall").FormulaU = "TRUE";
                        shape.Ext_GetCell("Prop.Conversation_Type.Value").FormulaU = "\"SubConversation\"";
                        break;
                }
            }

            // Expanded Sub-Process is not in this list, so those shapes get no value mapping here.
            if (new[] { "Task", "Sub-Process" }.Contains(masterName))
            {
                // CallActivity in the older SubProcess_Type property maps to Activity_Type
                // Sub-Process, list index 1, with second type CallActivity, index 3.
                if (shape.Ext_GetCellValue("Prop.SubProcess_Type") == "CallActivity")
                {
                    // The formula is a quoted string, so the property's value becomes the text
                    // Sub-Process.
                    shape.Ext_GetCell("Prop.Activity_Type").FormulaU = "\"Sub-Process\"";
                    shape.Ext_GetCell("Prop.SubProcess_SecondType").FormulaU = "\"CallActivity\"";
                }
                else if (shape.Ext_GetCellValue("Prop.SubProcess_Type") == "Event")
                {
                    // Event maps to EventSub-Process, index 2, which makes the start-event trigger
                    // rows visible through isTriggeredByEvent.
                    shape.Ext_GetCell("Prop.Activity_Type").FormulaU = "\"EventSub-Process\"";
                }


                // These checks run after the SubProcess_Type mapping, and each one overwrites the
                // second type, so the last true one wins. A call activity flagged as a transaction
                // ends as Transaction, and a shape with both flags TRUE ends as Adhoc.
                if (shape.Ext_GetCellValue("Prop.SubProcess_IsTransaction") == "TRUE")
                {
                    shape.Ext_GetCell("Prop.SubProcess_SecondType").FormulaU = "\"Transaction\"";
                }
                // Compared against the exact text TRUE; any other text leaves the second type as
                // set above.
                if (shape.Ext_GetCellValue("Prop.SubProcess_IsAdhoc") == "TRUE")
                {
                    shape.Ext_GetCell("Prop.SubProcess_SecondType").FormulaU = "\"Adhoc\"";
                }
            }
        }
    }
}
