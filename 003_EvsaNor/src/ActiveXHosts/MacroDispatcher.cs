/*
 * Turns Visio marker events into add-in commands. Initialize builds the one instance and hooks
 * OnMarkerEvent to the application's MarkerEvent, and GetInstance returns that instance afterward;
 * each throws if called in the wrong order. OnMarkerEvent tests each context string against
 * decoded command strings, either as an exact match or as a prefix. A matching branch runs an
 * action object, rewrites shape cells through the private helpers, or edits the document JSON.
 * Prefixed commands carry a shape id that VisioMacroUtil.ParseId extracts and that is looked up on
 * the active page. The static helpers at the end use the C# runtime binder to read, set and call
 * members on JSON values held as object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Text;
using EvsaNor.Utils;
using EvsaNor.CustomProperties;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;

namespace ActiveXHosts
{
	/// <summary>
	/// Keeps the Visio application, product, connect object and service client given to Initialize
	/// and reuses them for every marker event it handles.
	/// </summary>
	internal class MacroDispatcher
	{
		/// <summary>
		/// Null until Initialize runs. Nothing in this class clears it, so a second Initialize call
		/// fails for as long as the first instance exists.
		/// </summary>
		private static MacroDispatcher instance;

		private readonly Microsoft.Office.Interop.Visio.Application _vApp;
		private readonly ZenvoNia.Models.Product _Product;
		private readonly EvsaNor.Connect _connect;
		/// <summary>
		/// The comments-window and accelerators-window branches cast this client to
		/// EvsaNor.API.VisioGarlatorServiceClient. If it is another type, the cast throws and only
		/// the trace in the outer catch records it.
		/// </summary>
		private readonly ZenvoNia.API.CommonGARLATORServiceClient _serviceClient;

		private MacroDispatcher(Microsoft.Office.Interop.Visio.Application vApp, ZenvoNia.Models.Product _Product, EvsaNor.Connect connect, ZenvoNia.API.CommonGARLATORServiceClient serviceClient)
		{
			this._vApp = vApp;
			this._Product = _Product;
			this._connect = connect;
			this._serviceClient = serviceClient;
			// The handler is attached once per constructed instance. The guard in Initialize stops
			// a second instance from attaching it again and dispatching every event twice.
			vApp.MarkerEvent += OnMarkerEvent;
		}

		public static MacroDispatcher Initialize(Microsoft.Office.Interop.Visio.Application vApp, ZenvoNia.Models.Product _Product,
			EvsaNor.Connect connect, ZenvoNia.API.CommonGARLATORServiceClient serviceClient)
		{
			// A second call throws instead of replacing the instance and its event subscription.
			if (instance != null) throw new Exception(StringDecoder.DecodedString846());

			instance = new MacroDispatcher(vApp, _Product, connect, serviceClient);
			// Goes through GetInstance, which cannot throw here because instance was just
			// assigned.
			return GetInstance();
		}

		public static MacroDispatcher GetInstance()
		{
			// Callers that run before Initialize get an exception instead of a null reference.
			if (instance == null) throw new Exception(StringDecoder.DecodedString847());

			return instance;
		}

		/// <summary>
		/// Invokes action by action id
		/// </summary>
		/// <param name="application"> Visio application </param>
		/// <param name="sequenceNumber"> Event sequence number </param>
		/// <param name="contextString"> Action Identifier </param>
		private void OnMarkerEvent(Microsoft.Office.Interop.Visio.Application application, int sequenceNumber, string contextString)
		{
			// Every event is traced, including those that are ignored below or match no command.
			ZenvoNia.Models.Configuration.Instance.Trace(StringDecoder.DecodedString849() + sequenceNumber + StringDecoder.DecodedString850() + contextString);
			try {
				// The null check lets every later Equals and StartsWith call assume a string.
				// Events that arrive while Visio reports an undo or redo in progress are dropped.
				if (contextString == null || application.IsUndoingOrRedoing) {
					return;
				}
				// Exact commands call Equals on the decoded constant, so contextString is the
				// argument. Checks run top to bottom, and most branches return on their first
				// match.
				if (StringDecoder.DecodedString851().Equals(contextString)) {
					// Two parallel two-element arrays are logged. The same first array and the
					// same last value recur in the later logging branches; only the first entry of
					// the second array changes.
					_serviceClient.LogMessage(new string[] { StringDecoder.DecodedString417(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.DecodedString852(), StringDecoder.DecodedString419() });
					new ZenvoNia.Actions.AutoLoginAction(_serviceClient, true).Run();
					return;
				}
				if (StringDecoder.DecodedString853().Equals(contextString)) {
					new ZenvoNia.Actions.ShowAboutBoxAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString854().Equals(contextString)) {
					new ZenvoNia.Actions.ShowAboutSimulationAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString855().Equals(contextString)) {
					new global::BrowserLinks.LinkBrowserAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString856().Equals(contextString)) {
					new EvsaNor.Actions.ShowUserPreferencesAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString857().Equals(contextString)) {
					new ZenvoNia.Actions.ShowHelpAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString823().Equals(contextString)) {
					new ZenvoNia.Actions.UpgradeMembershipAction(_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString858().Equals(contextString)) {
					new EvsaNor.Actions.InitiateCreateCommentAction(_serviceClient).Run();
					return;
				}
				// This branch and the next two do not return, so after they run the rest of the
				// comparisons below are still evaluated for the same context string.
				if (StringDecoder.DecodedString841().Equals(contextString)) {
					new global::BrowserLinks.RepositoryDialogAction(_serviceClient).Run();
				}
				if (StringDecoder.DecodedString842().Equals(contextString)) {
					new global::BrowserLinks.BrowserLinkAction(_serviceClient).Run();
				}
				if (StringDecoder.DecodedString859().Equals(contextString)) {
					new EvsaNor.Actions.CreateMissingCommentShapesAction(application, application.ActiveDocument).Run();
				}
				if (StringDecoder.DecodedString860().Equals(contextString)) {
					new EvsaNor.Actions.TestBpmnImportExportAction(_serviceClient).Run();
					return;
				}
				// A missing shape id or a lookup failure is swallowed silently here, without
				// reaching the outer trace, and the method returns either way.
				if (contextString.StartsWith(StringDecoder.DecodedString861())) {
					try {
						int shapeId = VisioMacroUtil.ParseId(contextString);
						Shape commentShape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
						new CommentPinner(_vApp, commentShape, null, true).PinOrOpenComment();
					} catch (Exception) {
					}
					return;
				}
				if (StringDecoder.DecodedString843().Equals(contextString)) {
					_serviceClient.LogMessage(new string[] { StringDecoder.DecodedString417(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.DecodedString862(), StringDecoder.DecodedString419() });
					new EvsaNor.Actions.OpenCommentsAction(_vApp, StringDecoder.DecodedString863(), (EvsaNor.API.VisioGarlatorServiceClient)_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString844().Equals(contextString)) {
					_serviceClient.LogMessage(new string[] { StringDecoder.DecodedString417(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.DecodedString864(), StringDecoder.DecodedString419() });
					EvsaNor.Forms.CommentsWindow.CloseCommentsWindow(_vApp.ActiveDocument);
					return;
				}
				if (StringDecoder.DecodedString865().Equals(contextString)) {
					_serviceClient.LogMessage(new string[] { StringDecoder.DecodedString417(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.DecodedString866(), StringDecoder.DecodedString419() });
					new global::BrowserLinks.AcceleratorsWindowAction((EvsaNor.API.VisioGarlatorServiceClient)_serviceClient).Run();
					return;
				}
				if (StringDecoder.DecodedString867().Equals(contextString)) {
					_serviceClient.LogMessage(new string[] { StringDecoder.DecodedString417(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.DecodedString868(), StringDecoder.DecodedString419() });
					EvsaNor.Forms.AcceleratorsWindow.CloseWindow(_vApp.ActiveDocument);
					return;
				}
				// serviceName is everything after the first '-'. For "prefix-Name" it is "Name".
				// If there is no '-', IndexOf gives -1 and Substring(0) returns the whole context
				// string.
				if (contextString.StartsWith(StringDecoder.DecodedString869())) {
					string serviceName = contextString.Substring(contextString.IndexOf('-') + 1);
					ZenvoNia.API.WebServiceInfo serviceInfo = ZenvoNia.API.WebServiceInfoContainer.GetWebServiceInfo(serviceName);
					// True only when the stored user value for the key DecodedString420 equals
					// DecodedString96, the same string passed as the second argument.
					bool userValueSet = ZenvoNia.Models.Configuration.Instance.GetUserValue(StringDecoder.DecodedString420(), StringDecoder.DecodedString96()).Equals(StringDecoder.DecodedString96());
					new EvsaNor.Actions.VisioExecuteServiceAction(_serviceClient, serviceInfo, userValueSet).Run();
					return;
				}
				if (StringDecoder.DecodedString870().Equals(contextString)) {
					try {
						// Only UpgradedDocsSupportsOnly is swallowed here. Any other exception
						// from the export reaches the outer catch and is traced.
						new EvsaNor.BpmnImportExport.Export.BpmnExportAction().Run();
					} catch (EvsaNor.Models.UpgradedDocsSupportsOnly) {
					}
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString871())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					ResetCellFormulas(shape);
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString872())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					UpdateLabelVisibility(shape);
					return;
				}
				// This command also carries a page name, so the shape is looked up on that named
				// page of the active document, not on the active page. A bad name or id is ignored
				// silently.
				if (contextString.StartsWith(StringDecoder.DecodedString873())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					string pageName = VisioMacroUtil.ParsePageName(contextString);
					try {
						Shape shape = application.ActiveDocument.Pages[pageName].Shapes.get_ItemFromID(shapeId);
						UpdateSymbolCell(shape);
					} catch (Exception) {
					}
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString874())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					PickFillColor(shape);
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString875())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					// For a shape inside a group, the group's text is passed on instead of the
					// sub-shape's own text. OpenLinkedPage uses it only when no page identifier is
					// stored.
					string shapeText = shape.Text;
					if (shape.Parent is Shape) {
						shapeText = ((Shape)shape.Parent).Text;
					}
					OpenLinkedPage(shape, shapeText);
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString876())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					UpdateContainerFormulas(shape);
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString877())) {
					// The entry is the text that follows the first occurrence of the separator
					// DecodedString387. The +1 skips exactly one character at the position where
					// the separator starts.
					string logEntry = contextString.Substring(contextString.IndexOf(StringDecoder.DecodedString387()) + 1);
					EvsaNor.Forms.LogWindow logWindow = EvsaNor.Forms.LogWindow.GetLogWindow(StringDecoder.DecodedString878(), _vApp.ActiveDocument);
					logWindow.Select(logEntry);
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString879())) {
					_connect.RefreshToolbarState();
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString880())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					new global::BrowserLinks.ShapeNotesAction(_serviceClient, shape).Run();
					return;
				}
				if (contextString.StartsWith(StringDecoder.DecodedString881())) {
					try {
						int shapeId = VisioMacroUtil.ParseId(contextString);
						Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
						// The attribute name lies between the first and last separators. With
						// separators at indexes 5 and 12, start is 6 and length is 12 - 1 - 5 = 6,
						// giving characters 6 to 11. With a single separator the length is -1, so
						// Substring throws and the message box below shows the error.
						string attributeName = contextString.Substring(contextString.IndexOf(StringDecoder.DecodedString387()) + 1, contextString.LastIndexOf(StringDecoder.DecodedString387()) - 1 - contextString.IndexOf(StringDecoder.DecodedString387()));
						new EvsaNor.Actions.AttributeEditorAction(_serviceClient, shape, attributeName).Run();
					} catch (Exception ex) {
						ZenvoNia.Forms.GARLATORMessageBox.Show(ex, false);
					}
					return;
				}
				// This branch does not return. After the JSON update it falls through to the
				// prefix checks below.
				if (contextString.StartsWith(StringDecoder.DecodedString882())) {
					// The command prefix is removed and the rest lowercased. The next line then
					// deletes every occurrence of the tail that starts at the first separator,
					// leaving only the name. Without a separator, Substring(-1) throws into the
					// outer catch.
					string attributeName = contextString.Replace(StringDecoder.DecodedString882(), StringDecoder.DecodedString110()).ToLower();
					attributeName = attributeName.Replace(attributeName.Substring(attributeName.IndexOf(StringDecoder.DecodedString387())), StringDecoder.DecodedString110());
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					// The JSON is handled as object, and each nested step is read by name through
					// GetDynamicMember. The editor is invoked only when both nested levels are
					// non-null.
					object shapeJson = VisioExtensionMethods.Ext_GetJsonShape(shape);
					if (GetDynamicMember(shapeJson, StringDecoder.DecodedString213()) != null
						&& GetDynamicMember(GetDynamicMember(shapeJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString291()) != null) {
						InvokeAttributeEditor(StringDecoder.DecodedString883(),
							GetDynamicMember(GetDynamicMember(GetDynamicMember(shapeJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString291()), StringDecoder.DecodedString226()),
							attributeName, shape);
					}
					object documentJson = VisioExtensionMethods.Ext_getJsonShape(_vApp.ActiveDocument);
					if (GetDynamicMember(documentJson, StringDecoder.DecodedString213()) != null
						&& GetDynamicMember(GetDynamicMember(documentJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString288()) != null
						&& Equals(InvokeDynamicMember(GetDynamicMember(GetDynamicMember(documentJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString288()), StringDecoder.DecodedString289()), typeof(JArray))) {
						foreach (object item in (IEnumerable)GetDynamicMember(GetDynamicMember(documentJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString288())) {
							object itemValue = GetDynamicMember(GetDynamicMember(item, StringDecoder.DecodedString209()), StringDecoder.DecodedString226());
							object shapeValue = GetDynamicMember(GetDynamicMember(GetDynamicMember(shapeJson, StringDecoder.DecodedString213()), StringDecoder.DecodedString291()), StringDecoder.DecodedString226());
							// Items match when their nested value equals the shape's value under
							// OrdinalIgnoreCase. Every matching item gets the attribute name, not
							// only the first one.
							if (InvokeStringComparison(StringDecoder.DecodedString294(), itemValue, shapeValue)) {
								SetDynamicMember(item, StringDecoder.DecodedString293(), attributeName);
							}
						}
					}
					// The document JSON is written back even when no item matched or the array
					// check failed.
					VisioExtensionMethods.Ext_UpdateJsonShape(_vApp.ActiveDocument.DocumentSheet, (JObject)documentJson);
				}
				// All steps below share one undo scope. AlertResponse is set to 1 so Visio answers
				// alerts itself during the ungroup. The finally block restores the previous
				// setting and commits the scope even when a step throws. That exception then
				// reaches the outer catch, so the deselect below is skipped.
				if (contextString.StartsWith(StringDecoder.DecodedString797())) {
					int undoScopeId = _vApp.BeginUndoScope(StringDecoder.DecodedString884());
					short alertResponse = _vApp.AlertResponse;
					try {
						_vApp.AlertResponse = 1;
						int shapeId = VisioMacroUtil.ParseId(contextString);
						Shape groupShape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
						UpdateInnerConnectors(groupShape);
						// Connectors are fixed and reconnected before Ungroup, while the group and
						// its FromConnects still exist. Unique ids are assigned to the members
						// before the group dissolves.
						ReconnectToGroupMembers(groupShape);
						foreach (Shape innerShape in groupShape.Shapes) {
							VisioMacroUtil.AssignUniqueId(innerShape);
						}
						groupShape.Ungroup();
					} finally {
						_vApp.AlertResponse = alertResponse;
						_vApp.EndUndoScope(undoScopeId, true);
					}
					_vApp.ActiveWindow.DeselectAll();
					return;
				}
				// These last branches do not return either. Each prefix is still tested after an
				// earlier one matched.
				if (contextString.StartsWith(StringDecoder.DecodedString885())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape markerShape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					ValidationMarkersUtil.DeleteMarkerShape(markerShape);
				}
				if (contextString.StartsWith(StringDecoder.DecodedString886())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					shape.Delete();
				}
				if (StringDecoder.DecodedString887().Equals(contextString)) {
					ValidationMarkersUtil.RemoveMarkers(application.ActiveDocument);
				}
				if (contextString.StartsWith(StringDecoder.DecodedString888())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					new global::Configuration.ShapePropertyBinding(_serviceClient, shape).Run();
				}
				if (contextString.StartsWith(StringDecoder.DecodedString889())) {
					int shapeId = VisioMacroUtil.ParseId(contextString);
					Shape shape = application.ActivePage.Shapes.get_ItemFromID(shapeId);
					new global::Configuration.ResourceSyncAction(_serviceClient, shape, _Product).Run();
				}
			} catch (Exception ex) {
				ZenvoNia.Models.Configuration.Instance.Trace(StringDecoder.DecodedString890() + ex.Message);
			}
		}

		/// <summary>
		/// Visio reports true as -1 on OneD, so only the group's 1D members get the new formula. 2D
		/// members are left unchanged.
		/// </summary>
		private void UpdateInnerConnectors(Shape vsoShape)
		{
			foreach (Shape containedShape in vsoShape.Shapes) {
				if (containedShape.OneD == -1) {
					//   only 1D  
					VisioExtensionMethods.Ext_GetCell(containedShape, StringDecoder.DecodedString186()).FormulaU = StringDecoder.DecodedString891();
				}
			}
		}

		/// <summary>
		/// Runs only when exactly one connection arrives at the group and it is glued to the group
		/// itself. The 1-based index 1 is then that connection, and its FromSheet is the connector
		/// to replace.
		/// </summary>
		private void ReconnectToGroupMembers(Shape vsoShape)
		{
			if (vsoShape.FromConnects.Count == 1 && vsoShape.FromConnects[1].ToSheet == vsoShape) {
				Shape formerDestinationShape = vsoShape.FromConnects[1].FromSheet;
				// The position is read before the connector is deleted below. Once it is deleted,
				// its cells and its far-end shape can no longer be read.
				double connectorX = VisioExtensionMethods.Ext_GetCell(formerDestinationShape, StringDecoder.DecodedString177())[0];
				double connectorY = VisioExtensionMethods.Ext_GetCell(formerDestinationShape, StringDecoder.DecodedString179())[0];

				//   Get the new destination shape.
				Shape newDestinationShape = formerDestinationShape.Connects[1].ToSheet;

				//   Delete the old connector.
				formerDestinationShape.Delete();

				//   Create the connectorand connect it to the parent, and hook it up to the new destination shape.
				foreach (Shape containedShape in vsoShape.Shapes) {
					// Each 2D member with no matching incoming glue gets its own new connector,
					// dropped at the old connector's saved position. The member becomes one end
					// and the old far-end shape the other.
					if (IsUnconnectedShape(containedShape)) {
						Shape newConnector = null;
						try {
							// If dropping the first master throws, the second master is used. An
							// exception from that fallback reaches the outer catch in
							// OnMarkerEvent.
							newConnector = _vApp.ActiveWindow.PageAsObj.Drop(_vApp.ActiveDocument.Masters[StringDecoder.DecodedString141()], connectorX, connectorY);
						}
						catch {
							newConnector = _vApp.ActiveWindow.PageAsObj.Drop(_vApp.ActiveDocument.Masters[StringDecoder.DecodedString140()], connectorX, connectorY);
						}

						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString172()).FormulaU = StringDecoder.DecodedString727() + newDestinationShape.NameID + StringDecoder.DecodedString728();
						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString173()).FormulaU = StringDecoder.DecodedString727() + containedShape.NameID + StringDecoder.DecodedString728();
						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString176()).FormulaU = StringDecoder.DecodedString729();
						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString178()).FormulaU = StringDecoder.DecodedString729();
						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString177()).FormulaU = StringDecoder.DecodedString730();
						VisioExtensionMethods.Ext_GetCell(newConnector, StringDecoder.DecodedString179()).FormulaU = StringDecoder.DecodedString730();
					}
				}
			}
		}

		/// <summary>
		/// Returns false for 1D shapes. A 2D shape counts as connected only if some incoming
		/// connection comes from a 1D shape with FromPart equal to 12; otherwise it returns true,
		/// including when it has no connections.
		/// </summary>
		private bool IsUnconnectedShape(Shape vsoShape)
		{
			if (vsoShape.OneD == 0) {
				foreach (Microsoft.Office.Interop.Visio.Connect vsoConnect in vsoShape.FromConnects) {
					//   Find out if the shape being added to the parent is already hooked up to an Assocation object shape.
					if ((vsoConnect.ToSheet == vsoShape) && vsoConnect.FromSheet.OneD == -1 && vsoConnect.FromPart == 12) {
						return false;
					}
				}
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Each of the two cells is reset on its own. It is cleared only when its integer result is
		/// 1 and its formula differs from DecodedString892. FormulaForceU writes even if the cell
		/// is guarded.
		/// </summary>
		private void ResetCellFormulas(Shape vsoShape)
		{
			if ((vsoShape.get_CellsU(StringDecoder.DecodedString172()).get_ResultInt(0, 0) == 1) && (!StringDecoder.DecodedString892().Equals(vsoShape.get_CellsU(StringDecoder.DecodedString172()).Formula))) {
				vsoShape.get_CellsU(StringDecoder.DecodedString172()).FormulaForceU = StringDecoder.DecodedString110();
			}
			if ((vsoShape.get_CellsU(StringDecoder.DecodedString173()).get_ResultInt(0, 0) == 1) && (!StringDecoder.DecodedString892().Equals(vsoShape.get_CellsU(StringDecoder.DecodedString173()).Formula))) {
				vsoShape.get_CellsU(StringDecoder.DecodedString173()).FormulaForceU = StringDecoder.DecodedString110();
			}
		}

		/// <summary>
		/// The color dialog is modal. Cancel leaves the shape untouched. On OK, the fill formula in
		/// cell (1, 3, 0) is built from the channels. For example, R=255, G=128, B=0 gives prefix +
		/// "255" + separator + "128" + separator + "0" + suffix.
		/// </summary>
		private void PickFillColor(Shape vsoShape)
		{
			System.Windows.Forms.ColorDialog vsoColorDialog = new System.Windows.Forms.ColorDialog();
			if ((vsoColorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
				vsoShape.get_CellsSRC(1, 3, 0).FormulaForceU = StringDecoder.DecodedString893() + vsoColorDialog.Color.R + StringDecoder.DecodedString676() + vsoColorDialog.Color.G + StringDecoder.DecodedString676() + vsoColorDialog.Color.B + StringDecoder.DecodedString894();
			}
		}

		/// <summary>
		/// Clears the second cell's formula only when the first cell's string result equals
		/// DecodedString551; otherwise it does nothing.
		/// </summary>
		private void UpdateSymbolCell(Shape vsoShape)
		{
			if ((vsoShape.get_CellsU(StringDecoder.DecodedString895()).get_ResultStr(0).Equals(StringDecoder.DecodedString551()))) {
				vsoShape.get_CellsU(StringDecoder.DecodedString896()).FormulaU = StringDecoder.DecodedString110();
			}
		}

		/// <summary>
		/// Looks only at connections the shape itself starts, through the cell named
		/// DecodedString176, and only when cell DecodedString537 reads DecodedString140. The first
		/// target that has cell DecodedString508 sets the label formula and ends the method. A
		/// target without that cell resets the formula to DecodedString551. Any exception is
		/// swallowed.
		/// </summary>
		private void UpdateLabelVisibility(Shape vsoShape)
		{
			try {
				if (vsoShape.get_CellsU(StringDecoder.DecodedString537()).get_ResultStr(0).Equals(StringDecoder.DecodedString140()) && vsoShape.Connects.Count > 0) {
					foreach (Microsoft.Office.Interop.Visio.Connect vsoConnect in vsoShape.Connects) {
						if (vsoConnect.FromSheet == vsoShape) {
							if ((vsoConnect.ToSheet.get_CellExistsU(StringDecoder.DecodedString508(), 0) == -1) && vsoConnect.FromCell.LocalName.Equals(StringDecoder.DecodedString176())) {
								if ((vsoShape.get_CellsU(StringDecoder.DecodedString897()).FormulaU.Equals(StringDecoder.DecodedString453()))) {
									// A target that already holds the value is skipped, so a later
									// connection can still apply the other rule.
									continue;
								}
								vsoShape.get_CellsU(StringDecoder.DecodedString897()).FormulaU = StringDecoder.DecodedString453();
								return;
							}
							if ((vsoConnect.ToSheet.get_CellExistsU(StringDecoder.DecodedString508(), 0) == 0) && vsoConnect.FromCell.LocalName.Equals(StringDecoder.DecodedString176()) && (!vsoShape.get_CellsU(StringDecoder.DecodedString897()).FormulaU.Equals(StringDecoder.DecodedString551()))) {
								vsoShape.get_CellsU(StringDecoder.DecodedString897()).FormulaU = StringDecoder.DecodedString551();
							}
						}
					}
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Does nothing unless the container has cell DecodedString170. Every inner shape gets
		/// emptyBulletFormula in that cell. The container's own cell gets the list of member
		/// NameIDs, but only when the container type equals DecodedString115; otherwise both
		/// formulas stay DecodedString110.
		/// </summary>
		private void UpdateContainerFormulas(Shape vsoShape)
		{
			List<Shape> shapesWithinSpecificContainer = VisioMacroUtil.GetShapesWithin(vsoShape);
			String ContainerType = vsoShape.get_CellsU(StringDecoder.DecodedString447()).get_ResultStr(0);
			if ((vsoShape.get_CellExistsU(StringDecoder.DecodedString170(), 0) == -1)) {
				String emptyBulletFormula = StringDecoder.DecodedString110();
				String bulletFormula = StringDecoder.DecodedString110();

				if (StringDecoder.DecodedString115().Equals(ContainerType)) {
					emptyBulletFormula = StringDecoder.DecodedString714() + vsoShape.NameID + StringDecoder.DecodedString707();
				}

				foreach (Shape innerShape in shapesWithinSpecificContainer) {
					innerShape.get_CellsU(StringDecoder.DecodedString170()).FormulaForceU = emptyBulletFormula;

					if (StringDecoder.DecodedString115().Equals(ContainerType)) {
						bulletFormula = bulletFormula + innerShape.NameID + StringDecoder.DecodedString718();
					}
				}

				// Remove cuts from the last occurrence of DecodedString676 to the end. What is
				// left is wrapped between DecodedString715 and DecodedString894 before being
				// written to the container.
				if (bulletFormula.Contains(StringDecoder.DecodedString676())) {
					bulletFormula = StringDecoder.DecodedString715() + bulletFormula.Remove(bulletFormula.LastIndexOf(StringDecoder.DecodedString676())) + StringDecoder.DecodedString894();
				}

				vsoShape.get_CellsU(StringDecoder.DecodedString170()).FormulaForceU = bulletFormula;
			}
		}

		private void OpenLinkedPage(Shape vsoShape, string docIdentifier)
		{
			// A sub-shape takes the property from its parent group, replacing whatever the shape
			// itself holds.
			String pageIdentifier = CustomPropertiesManager.GetCustomProperyValue(vsoShape, StringDecoder.DecodedString898());

			if ((vsoShape.Parent is Shape)) {
				pageIdentifier = CustomPropertiesManager.GetCustomProperyValue((Shape)vsoShape.Parent, StringDecoder.DecodedString898());
			}

			if (!(StringDecoder.DecodedString110().Equals(pageIdentifier))) {
				try {
					// A numeric identifier is taken as a page ID in the active document and
					// truncated, so "3.7" opens the page with ID 3. Non-numeric text throws and
					// falls to the file-and-page form.
					_vApp.ActiveWindow.Page = _vApp.ActiveDocument.Pages.get_ItemFromID((int)(double.Parse(pageIdentifier)));
				} catch (Exception) {
					//   Try with the page's name
					try {
						// The fallback format is "file,page": text before the first comma is a
						// file path and text after it is a page name. Text without a comma fails
						// at index 1 and shows the second message.
						String nameFile = pageIdentifier.Split(',')[0];
						String namePage = pageIdentifier.Split(',')[1];
						//   Here we are using the namePage
						if (System.IO.File.Exists(nameFile)) {
							Document vsoDocument = _vApp.Documents.Open(nameFile);
							_vApp.ActiveWindow.Page = vsoDocument.Pages[namePage];
						} else {
							System.Windows.Forms.MessageBox.Show(StringDecoder.DecodedString899() + nameFile, ZenvoNia.Models.Configuration.Instance.GetAppValue(StringDecoder.DecodedString790()));
						}
					} catch (Exception) {
						System.Windows.Forms.MessageBox.Show(StringDecoder.DecodedString900(), ZenvoNia.Models.Configuration.Instance.GetAppValue(StringDecoder.DecodedString790()));
					}
				}
				// Any stored identifier ends here, whether navigation worked or not. Only an
				// identifier equal to DecodedString110 reaches the sub-process call below.
				return;
			}
			VisioMacroUtil.GlobalCreateOrShowSubProcessContent(vsoShape, docIdentifier, false);
		}

		/// <summary>
		/// Works like reading target.memberName on a dynamic value. The call site is created anew
		/// on each call, and a failed bind throws RuntimeBinderException.
		/// </summary>
		private static object GetDynamicMember(object target, string memberName)
		{
			CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
				Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(MacroDispatcher),
					new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
			return site.Target(site, target);
		}

		/// <summary>
		/// Calls a method named memberName with no arguments on target, binding at run time, and
		/// returns its result.
		/// </summary>
		private static object InvokeDynamicMember(object target, string memberName)
		{
			CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
				Binder.InvokeMember(CSharpBinderFlags.None, memberName, null, typeof(MacroDispatcher),
					new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
			return site.Target(site, target);
		}

		/// <summary>
		/// value is bound as a string at compile time, while target is resolved by its runtime
		/// type.
		/// </summary>
		private static void SetDynamicMember(object target, string memberName, string value)
		{
			CallSite<Func<CallSite, object, string, object>> site = CallSite<Func<CallSite, object, string, object>>.Create(
				Binder.SetMember(CSharpBinderFlags.None, memberName, typeof(MacroDispatcher),
					new[] {
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
					}));
			site.Target(site, target, value);
		}

		/// <summary>
		/// Calls the static AttributeEditorUtil method named methodName. value is bound by its
		/// runtime type and the other two arguments by their declared types. The result is
		/// discarded.
		/// </summary>
		private static void InvokeAttributeEditor(string methodName, object value, string attributeName, Shape shape)
		{
			CallSite<Action<CallSite, Type, object, string, Shape>> site = CallSite<Action<CallSite, Type, object, string, Shape>>.Create(
				Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, methodName, null, typeof(MacroDispatcher),
					new[] {
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
					}));
			site.Target(site, typeof(AttributeEditorUtil), value, attributeName, shape);
		}

		/// <summary>
		/// Calls a static string method named methodName with both operands bound at run time and
		/// OrdinalIgnoreCase as a constant third argument. The result is cast to bool, so a
		/// non-bool result throws.
		/// </summary>
		private static bool InvokeStringComparison(string methodName, object first, object second)
		{
			CallSite<Func<CallSite, Type, object, object, StringComparison, object>> site = CallSite<Func<CallSite, Type, object, object, StringComparison, object>>.Create(
				Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(MacroDispatcher),
					new[] {
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
					}));
			return (bool)site.Target(site, typeof(string), first, second, StringComparison.OrdinalIgnoreCase);
		}
	}
}
