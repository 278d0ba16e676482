/*
 * Drives the add-in's Visio toolbar: every control's enabled and visible state is worked out again
 * from the licence, whether the server can be reached, which named services the client reports,
 * and whether the active document passes VisioMacroUtil.IsPeldabexDocument. Invalidate is the
 * single refresh path. It runs when the client clears its login cache and after the upgrade and
 * test commands, and it also switches the shape-added handler on or off to match the licence.
 * Click handlers send most commands through QueueMarkerEventAction with a command string.
 * Services, image export and new diagrams use their own action classes. The bar, product, client
 * and _application fields are shared with CommonCommandBar.
 */
using ZenvoNia;
using ZenvoNia.API;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using EvsaNor.API;
using EvsaNor.Actions;
using EvsaNor.Forms;
using EvsaNor.Managers;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace EvsaNor
{
	using Configuration = ZenvoNia.Models.Configuration;

	public class ModelerCommandBar : CommonCommandBar
	{
		/// <summary>
		/// Subscribing here ties toolbar refreshes to the client's login cache. referenceHolder may
		/// be null, and then Invalidate skips the sub-process, import and export refresh.
		/// </summary>
		public ModelerCommandBar(Application application, CommonGARLATORServiceClient client, List<object> referenceHolder) : base()
		{
			_application = application;
			this.client = client;
			this.referenceHolder = referenceHolder;
			this.client.OnLoginCacheCleared += OnLoginCacheCleared;
		}

		private void OnLoginCacheCleared()
		{
			Invalidate();
		}

		/// <summary>
		/// True whenever Visio has any active document, whatever kind it is.
		/// </summary>
		protected override bool IsDocumentActive()
		{
			return _application.ActiveDocument != null;
		}

		/// <summary>
		/// Runs the base refresh first and then overrides the named controls. Controls are found by
		/// caption, so these strings must match the captions the bar was built with.
		/// </summary>
		public override void Invalidate()
		{
			base.Invalidate();

			bar.Controls["BPMN 2.0 Guide"].Enabled = client.ServerIsAvailable && product.Licensed && VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && product.Licensed;
			// Validate has separate visible and enabled rules. For example, with the server up,
			// the service present and no licence, the button shows but is greyed out.
			bar.Controls["Validate"].Enabled = client.ServiceExists("web-service-200") && VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && product.Licensed;
			bar.Controls["Validate"].Visible = client.ServerIsAvailable && client.ServiceExists("web-service-200");
			// Convert and Accelerators exclude each other. An open document that fails
			// IsPeldabexDocument shows Convert, a passing one shows Accelerators, and with no
			// document or no licence neither shows.
			bar.Controls["Convert"].Visible = !VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && _application.ActiveDocument != null && product.Licensed;
			bar.Controls["Accelerators"].Visible = VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && _application.ActiveDocument != null && product.Licensed;
			bar.Controls["Create"].Enabled = product.Licensed;

			if (referenceHolder != null)
			{
				RefreshSubProcessToolbarState(_application, referenceHolder);
				RefreshImportToolbarState(bar, _application);
				RefreshExportToolbarState(bar, _application);
			}

			// The shape-added handler is attached only while unlicensed and detached once
			// licensed, so each refresh follows the current licence state.
			if (!client.Product.Licensed)
			{
				ApplicationEventManager.Instance.AttachShapeAdded();
			}
			else
			{
				ApplicationEventManager.Instance.DettachShapeAdded();
			}
		}

		/// <summary>
		/// The popup shows if either service 301 or 45 exists, and most items also require the
		/// popup to be visible. If only 301 exists, XPDL shows and Project hides. Visio and Disco
		/// stay hidden when neither 301 nor 45 exists, even if their own services do. BPMN depends
		/// only on the licence, and every item's enabled state is the licence alone.
		/// </summary>
		private void RefreshImportToolbarState(CommandBar bar, Application application)
		{
			var processImport = (CommandBarPopup)bar.Controls["Import"];
			processImport.Visible = client.ServiceExists("web-service-301") || client.ServiceExists("web-service-45");
			processImport.Controls["XPDL"].Visible = processImport.Visible && client.ServiceExists("web-service-301");
			processImport.Controls["XPDL"].Enabled = product.Licensed;
			processImport.Controls["BPMN"].Visible = product.Licensed;
			processImport.Controls["BPMN"].Enabled = product.Licensed;
			processImport.Controls["Project"].Visible = processImport.Visible && client.ServiceExists("web-service-45");
			processImport.Controls["Project"].Enabled = product.Licensed;
			processImport.Controls["Visio"].Visible = processImport.Visible && client.ServiceExists("OpenFileAndThenCAll_web-service-116");
			processImport.Controls["Visio"].Enabled = product.Licensed;
			processImport.Controls["Disco"].Visible = processImport.Visible && client.ServiceExists("web-service-303");
			processImport.Controls["Disco"].Enabled = product.Licensed;
		}

		/// <summary>
		/// When the server is unavailable this whole block is skipped, so the export controls keep
		/// whatever state they last had.
		/// </summary>
		private void RefreshExportToolbarState(CommandBar bar, Application application)
		{
			var processExports = (CommandBarPopup)bar.Controls["Export"];
			if (client.ServerIsAvailable)
			{
				processExports.Visible = (client.ServiceExists("web-service-27") || // XPDL
				  client.ServiceExists("web-service-26") ||
				  client.ServiceExists("web-service-101") ||
				  client.ServiceExists("web-service-190") || // BPEL
				  client.ServiceExists("web-service-287")) &&
				  VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument);
				processExports.Controls["Image"].Visible = VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument);
				processExports.Controls["Image"].Enabled = product.Licensed && application.ActiveDocument != null;
				// The XPDL submenu shows if any of its three services exists, and each version
				// item is tied to exactly one of them.
				processExports.Controls["XPDL"].Visible = client.ServiceExists("web-service-27")
				  || client.ServiceExists("web-service-26") || client.ServiceExists("web-service-101");
				processExports.Controls["XPDL"].Enabled = product.Licensed && application.ActiveDocument != null;
				((CommandBarPopup)processExports.Controls["XPDL"]).Controls["XPDL 2.1"].Visible = client.ServiceExists("web-service-27");
				((CommandBarPopup)processExports.Controls["XPDL"]).Controls["XPDL 2.2"].Visible = client.ServiceExists("web-service-26");
				((CommandBarPopup)processExports.Controls["XPDL"]).Controls["XPDL 3.0"].Visible = client.ServiceExists("web-service-101");
				// BPMN export ignores the service list and needs only a licence and an open
				// document.
				processExports.Controls["BPMN"].Visible = product.Licensed && application.ActiveDocument != null;
				processExports.Controls["BPMN"].Enabled = product.Licensed && application.ActiveDocument != null;
				processExports.Controls["BPEL"].Visible = client.ServiceExists("web-service-190");
				processExports.Controls["BPEL"].Enabled = product.Licensed && application.ActiveDocument != null;
				processExports.Controls["SharePoint Workflow"].Visible = client.ServiceExists("web-service-287");
				processExports.Controls["SharePoint Workflow"].Enabled = product.Licensed && application.ActiveDocument != null;
			}
		}

		/// <summary>
		/// The clicked button's Parameter is the key used to look up the service description.
		/// </summary>
		private void executeService_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			WebServiceInfo webServiceInfo = WebServiceInfoContainer.GetWebServiceInfo(ctrl.Parameter);
			ExecuteService(ctrl, webServiceInfo);
		}

		private void executeExportToBPMN_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			QueueMarkerEventAction action = new QueueMarkerEventAction(_application, "BpmnExport");
			action.Run();
		}

		/// <summary>
		/// Works as a toggle. It checks whether the active document already has an accelerator
		/// window, queues the show or close command, and sets the button's pressed state to match.
		/// </summary>
		private void showAcceleratorsButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			bool isOpen = AcceleratorsWindow.HasAcceleratorWindow(_application.ActiveDocument);
			if (!isOpen)
			{	// Show Accelerators
				QueueMarkerEventAction action = new QueueMarkerEventAction(_application, "ShowAccelerators");
				action.Run();
				((CommandBarButton)bar.Controls["Accelerators"]).State = MsoButtonState.msoButtonDown;

			}
			else
			{	// Hide Accelerators
				QueueMarkerEventAction action = new QueueMarkerEventAction(_application, "CloseAccelerators");
				action.Run();
				((CommandBarButton)bar.Controls["Accelerators"]).State = MsoButtonState.msoButtonUp;
			}
		}

		/// <summary>
		/// Logs the click, then reads the user setting EnableGZIPCompression, which defaults to
		/// "1". Any value other than exactly "1" turns gzip handling off.
		/// </summary>
		private void ExecuteService(CommandBarButton ctrl, WebServiceInfo webServiceInfo)
		{
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Execute Service " + ctrl.Parameter, "Clicked" });
			bool enableGZippedMessageProcessing = Configuration.GetUserValue("EnableGZIPCompression", "1").Equals("1");
			VisioExecuteServiceAction action = new VisioExecuteServiceAction(client, webServiceInfo, enableGZippedMessageProcessing);
			action.Run();
		}

		private void executeSaveAsImage_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			// The cast throws InvalidCastException if client is not a VisioGarlatorServiceClient.
			SaveAsImageAction action = new SaveAsImageAction((VisioGarlatorServiceClient)client, ctrl.Parameter);
			action.Run();
		}

		protected override void preferences_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "ShowUserPreferences");
			action.Run();
		}

		protected override void doc_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "ShowHelp");
			action.Run();
		}

		protected override void about_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "ShowAbout");
			action.Run();
		}

		/// <summary>
		/// Unlike the other marker commands, upgrade and test recompute the button states straight
		/// after queuing their command.
		/// </summary>
		protected override void upgrade_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "UpgradeMembership");
			action.Run();
			Invalidate();
		}

		protected override void test_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "TestBpmnImportExport");
			action.Run();
			Invalidate();
		}

		private void bpmnGuideButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			var action = new QueueMarkerEventAction(_application, "ShowQuickReferenceGuide");
			action.Run();
		}

		private void linkToAnotherFileButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			// Needs the client to be a VisioGarlatorServiceClient, since the cast throws otherwise.
			using (PagePicker pagePicker = new PagePicker((VisioGarlatorServiceClient)client))
			{
				// Only an OK result links anything. The first selected shape (Visio selections are
				// 1-based) is linked to the chosen file and page.
				if (pagePicker.ShowDialog() == DialogResult.OK)
				{
					VisioMacroUtil.LinkToAnotherFile(_application.ActiveWindow.Selection[1], pagePicker.FileName, pagePicker.PageName);
				}
			}

		}

		private void unlinkButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Unlink Sub-Process", "Clicked" });
			// Acts only on the first selected shape.
			VisioMacroUtil.UnlinkSubProcess(_application.ActiveWindow.Selection[1]);

		}

		private void createSubProcessFromSelectionButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Create Sub-Process From Selection", "Clicked" });

			// Every selected shape is gathered into the list, and null is passed as the container
			// because no existing container is replaced.
			var shapes = new List<Shape>();
			VisioMacroUtil.ToShapes(_application.ActiveWindow.Selection, shapes);

			VisioMacroUtil.CreateSubProcessFromShapes(_application, null, shapes);
		}

		private void createNewSubProcessButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Create Sub-Process", "Clicked" });
			// An expanded sub-process is turned into one built from its contents plus the
			// container itself, and the container is then deleted. The return keeps the
			// single-shape path below from also running.
			if (VisioMacroUtil.IsExpandedSubProcess(_application.ActiveWindow.Selection[1]))
			{
				// Get shapes in containter
				var shapesWithin = new List<Shape>();
				var container = _application.ActiveWindow.Selection[1];
				shapesWithin = VisioMacroUtil.GetShapesWithin(container);
				shapesWithin.Add(container);
				VisioMacroUtil.CreateSubProcessFromShapes(_application, container, shapesWithin);
				container.Delete();
				return;
			}
			VisioMacroUtil.CreateNewSubProcess(_application.ActiveWindow.Selection[1]);
		}

		private void RefreshSubProcessToolbarState(Application application, List<object> referenceHolder)
		{
			// The toolbar is found through Application.CommandBars by the configured product name.
			var button = ((CommandBars)application.CommandBars)[Configuration.GetAppValue("ProductName")];

			var subProcess = (CommandBarPopup)button.Controls["Sub-Process"];
			var createContent = (CommandBarButton)subProcess.Controls["Create Content in a Blank Page"];
			var linkToExisting = (CommandBarPopup)subProcess.Controls["Link to Existing Page"];
			var unlinkButton = (CommandBarButton)subProcess.Controls["Unlink Page"];
			var createFromSelectionButton = (CommandBarButton)subProcess.Controls["Create From Selection"];


			//Fix for SP-1054 on null
			if (application.ActiveWindow != null && application.ActiveWindow.Type != (int)VisWinTypes.visStencil)
			{
				//stand alone shape
				if (application.ActiveWindow.Selection.Count == 1)
				{
					// With exactly one shape selected, RefreshSubProcessSubButtons decides the
					// per-shape buttons. Zero or several selected shapes disable them all.
					RefreshSubProcessSubButtons(application,
												referenceHolder,
												createContent,
												linkToExisting,
												unlinkButton);
				}
				else
				{
					createContent.Enabled = false;
					linkToExisting.Enabled = false;
					linkToExisting.Enabled = false;
					unlinkButton.Enabled = false;
				}

				// Needs a document that passes IsPeldabexDocument and at least one selected shape.
				createFromSelectionButton.Enabled = application.ActiveDocument != null && VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument) && application.ActiveWindow.Selection.Count > 0;

				//SP-1032 | Disable 'Create From Selection' for Comment shapes
				if (application.ActiveDocument != null && application.ActiveWindow.Selection.Count == 1)
				{
					Shape selectedShape = application.ActiveWindow.Selection[1];
					// For a single selection the button is also turned off when the shape's
					// StencilMaster custom property is "Comment". For example, selecting one
					// Comment shape leaves it disabled even in a valid document.
					createFromSelectionButton.Enabled = (createFromSelectionButton.Enabled == true && ! "Comment".Equals(CustomProperties.CustomPropertiesManager.GetCustomProperyValue(selectedShape, "StencilMaster")));
				}
			}
			else
			{
				// With no active window, or when a stencil window is active, every sub-process
				// action is disabled.
				createContent.Enabled = false;
				linkToExisting.Enabled = false;
				linkToExisting.Enabled = false;
				unlinkButton.Enabled = false;
				createFromSelectionButton.Enabled = false;
			}

			// The popup is enabled if any child is. Its visibility depends only on the document
			// type, so it can show greyed out.
			subProcess.Enabled = createContent.Enabled || linkToExisting.Enabled || unlinkButton.Enabled || createFromSelectionButton.Enabled;
			subProcess.Visible = VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument);
		}

		private void button_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Link To Existing Sub-Process", "Clicked" });
			// The button's Tag carries the target that the shape is linked to.
			VisioMacroUtil.LinkToExistingSubProcess(_application.ActiveWindow.Selection[1], ctrl.Tag);
		}

		private void createNewDiagramButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			// Trace lines before and after the action show whether CreateNewDiagramAction.Run
			// returned.
			Configuration.Instance.Trace("modeler command bar new doc clicked");
			client.LogMessage(new string[] { "button", "message" }, new string[] { "Create New Diagram", "Clicked" });
			new CreateNewDiagramAction(client).Run();
			Configuration.Instance.Trace("modeler command bar new doc clicked after CreateNewDiagramAction");
		}

		protected override string GetProductName()
		{
			return Configuration.Instance.GetAppValue("ProductName");
		}

		protected override string getProductSKU()
		{
			return product.GetProductSKU();
		}

		protected override void activate_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			QueueMarkerEventAction action = new QueueMarkerEventAction(_application, "ActivateModeler");
			action.Run();
		}

		/// <summary>
		/// Adds the modelling controls under the captions that Invalidate looks up, each wired to
		/// its click handler. Service buttons carry the service key in Parameter.
		/// </summary>
		protected override void ContributeCommandBar()
		{
			AddButton(bar.Controls, "Create", createNewDiagramButton_Click);
			AddButton(bar.Controls, "BPMN 2.0 Guide", bpmnGuideButton_Click);
			AddServiceButton(bar.Controls, "Validate", "web-service-200");
			AddServiceButton(bar.Controls, "Convert", "OpenFileAndThenCAll_web-service-116");
			AddButton(bar.Controls, "Accelerators", showAcceleratorsButton_Click);

			CommandBarPopup import = AddPopup(bar.Controls, "Import");
			AddServiceButton(import.Controls, "XPDL", "web-service-301");
			AddButton(import.Controls, "BPMN", importBpmnButton_Click);
			AddServiceButton(import.Controls, "Project", "web-service-45");
			AddServiceButton(import.Controls, "Visio", "OpenFileAndThenCAll_web-service-116");
			AddServiceButton(import.Controls, "Disco", "web-service-303");

			CommandBarPopup export = AddPopup(bar.Controls, "Export");
			AddButton(export.Controls, "Image", executeSaveAsImage_Click).Parameter = "png";
			CommandBarPopup xpdl = AddPopup(export.Controls, "XPDL");
			AddServiceButton(xpdl.Controls, "XPDL 2.1", "web-service-27");
			AddServiceButton(xpdl.Controls, "XPDL 2.2", "web-service-26");
			AddServiceButton(xpdl.Controls, "XPDL 3.0", "web-service-101");
			AddButton(export.Controls, "BPMN", executeExportToBPMN_Click);
			AddServiceButton(export.Controls, "BPEL", "web-service-190");
			AddServiceButton(export.Controls, "SharePoint Workflow", "web-service-287");

			CommandBarPopup subProcess = AddPopup(bar.Controls, "Sub-Process");
			AddButton(subProcess.Controls, "Create Content in a Blank Page", createNewSubProcessButton_Click);
			AddPopup(subProcess.Controls, "Link to Existing Page");
			AddButton(subProcess.Controls, "Link to Another File", linkToAnotherFileButton_Click);
			AddButton(subProcess.Controls, "Unlink Page", unlinkButton_Click);
			AddButton(subProcess.Controls, "Create From Selection", createSubProcessFromSelectionButton_Click);
		}

		private void AddServiceButton(CommandBarControls controls, string caption, string serviceKey)
		{
			AddButton(controls, caption, executeService_Click).Parameter = serviceKey;
		}

		/// <summary>
		/// For the one selected shape: a linked shape can be unlinked, an unlinked one gets new
		/// content or a link to one of the document's other foreground pages, listed in the popup.
		/// </summary>
		private void RefreshSubProcessSubButtons(Application application, List<object> referenceHolder, CommandBarButton createContent, CommandBarPopup linkToExisting, CommandBarButton unlinkButton)
		{
			Shape shape = application.ActiveWindow.Selection[1];
			string target = CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, App.Text.StringDecoder.DecodedString898());
			bool linked = !App.Text.StringDecoder.DecodedString110().Equals(target);

			while (linkToExisting.Controls.Count > 0)
			{
				linkToExisting.Controls[1].Delete(true);
			}
			foreach (Page page in application.ActiveDocument.Pages)
			{
				if (VisioMacroUtil.IsLinkableSubProcessPage(page) && page.ID != application.ActivePage.ID)
				{
					AddButton(linkToExisting.Controls, page.Name, button_Click);
				}
			}

			createContent.Enabled = !linked;
			linkToExisting.Enabled = !linked && linkToExisting.Controls.Count > 0;
			unlinkButton.Enabled = linked;
		}

		private void importBpmnButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			QueueMarkerEventAction action = new QueueMarkerEventAction(_application, "DownloadFromCloudRespository");
			action.Run();
		}
	}
}
