/*
 * Keeps a Visio command bar in step with the add-in's state: whether the server is up, which
 * services the client reports, the license, and whether the active document passes
 * IsPeldabexDocument. Invalidate is the central refresh. It sets the top-level buttons, then, when
 * a reference holder was supplied, refreshes the activation, gateway/workflow and drilldown
 * popups. Click handlers either queue a marker command through QueueMarkerEventAction or call
 * VisioMacroUtil on the current selection, and several log the click through the client first.
 * Clearing the client's login cache re-runs Invalidate, so the bar follows login changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;

using ZenvoNia;
using EvsaNor;
using EvsaNor.Managers;
using Microsoft.Win32;
using ZenvoNia.Models;

namespace EvsaNor
{
    [ComVisible(true)]
    public partial class ModelerCommandBar : CommonCommandBar
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModelerCommandBar(VisioApplication2 application, ZenvoNia.API.CommonBPIServiceClient client, List<object> referenceHolder)
        {
            // Invalidate and every click handler read these three fields, so they are set before
            // the event subscription below can call Invalidate.
            this.application = application;
            this.client = client;
            this.referenceHolder = referenceHolder;

            // Each time the client clears its login cache, the bar is recomputed through
            // LoginCacheCleared.
            client.OnLoginCacheCleared += LoginCacheCleared;
        }

        private void LoginCacheCleared()
        {
            Invalidate();
        }

        protected override bool IsDocumentActive()
        {
            // True for any active document, not only Peldabex ones; the base class decides what to
            // do with it.
            return application.ActiveDocument != null;
        }

        public override void Invalidate()
        {
            // The base refresh runs first, and the settings below then override it for this bar's
            // own controls.
            base.Invalidate();

            // Log in button:
            bar.Controls["_LOG_IN_"].Enabled = client.ServerIsAvailable && product.Licensed && EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument) && product.Licensed;

            // Open in analysis:
            bar.Controls["_OPEN_IN_ANALYSIS_"].Enabled = client.ServiceExists("OpenInAnalysisBtn") && EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument) && product.Licensed;
            // Visible needs only the server and the service, while Enabled above also needs a
            // Peldabex document and a license, so the button can show greyed out on a plain
            // diagram.
            bar.Controls["_OPEN_IN_ANALYSIS_"].Visible = client.ServerIsAvailable && client.ServiceExists("OpenInAnalysisBtn");

            // Save Button
            bar.Controls["_SAVE_TO_APP_"].Visible = !EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument) && application.ActiveDocument != null && product.Licensed;
            // With a licensed active document, exactly one of Save to app and Save As shows,
            // depending on IsPeldabexDocument. With no document or no license, neither shows.
            bar.Controls["_SAVE_AS_"].Visible = EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(application.ActiveDocument) && application.ActiveDocument != null && product.Licensed;

            // upgrade button:
            bar.Controls["_UPGRADE_"].Enabled = product.Licensed;

            // The three popups are refreshed only when a reference holder was passed in; a null
            // holder leaves them as they were.
            if (referenceHolder != null)
            {
                ActivationBar(application, referenceHolder);
                WorkflowBar((CommandBar)bar, application);
                SubprocessBar((CommandBar)bar, application);
            }

            // This reads the license through client.Product, not the product field used above.
            // Shape-added handling is attached while unlicensed and detached once licensed, and
            // the call repeats on every refresh.
            if (!client.Product.Licensed)
            {
                ApplicationEventManager.Instance.AttachShapeAdded();
            }
            else
            {
                ApplicationEventManager.Instance.DettachShapeAdded();
            }
        }

        private void WorkflowBar(CommandBar bar, VisioApplication2 app)
        {
            CommandBarPopup gw = (CommandBarPopup)bar.Controls["_GATEWAY_N_WORKFLOW_"];

            // The popup shows if either Scenarios or List exists. Child entries test gw.Visible,
            // so if only Search exists, both the popup and its Search entry stay hidden.
            gw.Visible = client.ServiceExists("Scenarios") || client.ServiceExists("List");
            gw.Controls["_OPEN_SCENARIO_"].Visible = gw.Visible && client.ServiceExists("Scenarios");

            gw.Controls["_OPEN_SCENARIO_"].Enabled = product.Licensed;
            // Unlike its siblings, the accelerator entry depends only on the license, not on any
            // service.
            gw.Controls["_OPEN_ACCELERATOR_"].Visible = product.Licensed;
            gw.Controls["_OPEN_ACCELERATOR_"].Enabled = product.Licensed;
            gw.Controls["_OPEN_APP_"].Visible = gw.Visible && client.ServiceExists("List");
            gw.Controls["_OPEN_APP_"].Enabled = product.Licensed;

            // RunWorkflow and Search can only appear when the popup itself is visible, even if
            // their own service exists.
            gw.Controls["_RUN_WORKFLOW_"].Visible = gw.Visible && client.ServiceExists("RunWorkflow");
            gw.Controls["_RUN_WORKFLOW_"].Enabled = product.Licensed;

            gw.Controls["_SEARCH_"].Visible = gw.Visible && client.ServiceExists("Search");
            gw.Controls["_SEARCH_"].Enabled = product.Licensed;

        }


        private void SubprocessBar(CommandBar bar, VisioApplication2 app)
        {
            CommandBarPopup gw = (CommandBarPopup)bar.Controls["_DRILLDOWN_CHART_"];

            // When the server is unavailable, nothing in this popup is touched, so it keeps
            // whatever state the last refresh left.
            if (client.ServerIsAvailable)
            {
                // The popup needs at least one of the five listed services and a Peldabex active
                // document.
                gw.Visible = (client.ServiceExists("CreatePage") || client.ServiceExists("LinkDiagram") || client.ServiceExists("NavigateToTarget") || client.ServiceExists("ListProcess") || client.ServiceExists("SearchResources")) && EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument);

                gw.Controls["_LINK_TO_FILE_"].Visible = EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument);
                gw.Controls["_LINK_TO_FILE_"].Enabled = product.Licensed && app.ActiveDocument != null;

                // This nested popup has one child per service (CreatePage, LinkDiagram,
                // NavigateToTarget). It shows if any of the three exists, and each child shows
                // only for its own service.
                gw.Controls["_OPEN_SCENARIO_"].Visible = client.ServiceExists("CreatePage") || client.ServiceExists("LinkDiagram") || client.ServiceExists("NavigateToTarget");
                gw.Controls["_OPEN_SCENARIO_"].Enabled = product.Licensed && app.ActiveDocument != null;

                ((CommandBarPopup)gw.Controls["_OPEN_SCENARIO_"]).Controls["_CREATE_SUBPROCESS_PAGE_"].Visible = client.ServiceExists("CreatePage");
                ((CommandBarPopup)gw.Controls["_OPEN_SCENARIO_"]).Controls["_LINK_DIAGRAM_"].Visible = client.ServiceExists("LinkDiagram");
                ((CommandBarPopup)gw.Controls["_OPEN_SCENARIO_"]).Controls["_OPEN_VIEW_"].Visible = client.ServiceExists("NavigateToTarget");

                // Both visibility and enablement need a license and an open document.
                gw.Controls["_OPEN_ACCELERATOR_"].Visible = product.Licensed && app.ActiveDocument != null;
                gw.Controls["_OPEN_ACCELERATOR_"].Enabled = product.Licensed && app.ActiveDocument != null;

                gw.Controls["_LIST_PROCESS_"].Visible = client.ServiceExists("ListProcess");
                gw.Controls["_LIST_PROCESS_"].Enabled = product.Licensed && app.ActiveDocument != null;

                gw.Controls["_SEARCH_RESOURCES_"].Visible = client.ServiceExists("SearchResources");
                gw.Controls["_SEARCH_RESOURCES_"].Enabled = product.Licensed && app.ActiveDocument != null;
            }
        }

        private void OnOpenBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // The button's Parameter is the key used to look up which web service this button
            // runs.
            ZenvoNia.API.WebServiceInfo activity = ZenvoNia.API.WebServiceInfoContainer.GetWebServiceInfo(ctrl.Parameter);
            OpenActivity(ctrl, activity);
        }

        private void OnAcceleratorButtonClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // The click is only queued as a marker command; the work happens wherever that command
            // is consumed.
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_ACCELERATOR_CLICK).Run();
        }


        private void OnAnalysisBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // The button toggles. With no accelerator window for the document, editing begins and
            // Save As is shown pressed; otherwise editing ends and the button is released.
            bool hasForm = EvsaNor.Forms.AcceleratorsWindow.HasAcceleratorWindow(application.ActiveDocument);

            if (!hasForm)
            {
                new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_EDIT_BEGIN).Run();
                ((CommandBarButton)bar.Controls["_SAVE_AS_"]).State = MsoButtonState.msoButtonDown;
            }
            else
            {
                new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_EDIT_END).Run();
                ((CommandBarButton)bar.Controls["_SAVE_AS_"]).State = MsoButtonState.msoButtonUp;
            }
        }

        private void OpenActivity(CommandBarButton ctrl, ZenvoNia.API.WebServiceInfo service)
        {
            // Logs the click, recording the button's Parameter so the service can be traced.
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE}, new string[]{ "Button Type: " + ctrl.Parameter, EvsaNor.Constants.CONTROL_CLICK_DETAIL});
            // Any time the Generic Menu and its sub buttons are executed, we want to see the login if required!
            bool noPrompt = Configuration.GetUserValue( EvsaNor.Constants.NO_PROMPT_SERVICE, EvsaNor.Constants.YES_STRING ).Equals( EvsaNor.Constants.YES_STRING);
            // noPrompt defaults to true: when the user setting is absent, the default YES_STRING
            // equals YES_STRING.
            new EvsaNor.Actions.VisioExecuteServiceAction(client, service, noPrompt).Run();
        }

        /// <summary>
        /// Save As Image...
        /// </summary>
        private void OnSaveAsImageBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Casts the client to the Visio-specific client; this throws if a different client
            // type was passed to the constructor.
            new EvsaNor.Actions.SaveAsImageAction((API.VisioBpiServiceClient)client, ctrl.Parameter).Run();
        }

        /// <summary>
        /// Handle preferences button click ...
        /// </summary>
        protected override void preferences_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_PREFERENCES).Run();
        }

        /// <summary>
        /// BPMN Reference ...
        /// </summary>
        protected override void doc_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_DOC_BPMN).Run();
        }

        /// <summary>
        /// About ...
        /// </summary>
        protected override void about_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_ABOUT).Run();
        }

        /// <summary>
        /// Refresh applications button clicked.
        /// </summary>
        protected override void upgrade_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Invalidate runs right after the reload command is queued, so the bar shows the
            // license and service state as it is at that moment.
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_RELOAD_RIBBON).Run();
            Invalidate();
        }

        /// <summary>
        /// Test button clicked.
        /// </summary>
        protected override void test_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_TEST).Run();
            Invalidate();
        }

        private void OnLinkBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Queues the command only; OnLinkToFileBtnClick below is the path that asks for the
            // file and page directly.
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_LINK_TO_FILE).Run();
        }

        private void OnLinkToFileBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            using (EvsaNor.Forms.PagePicker f = new EvsaNor.Forms.PagePicker((API.VisioBpiServiceClient)client))
            {
                // Only OK links the shape; cancelling does nothing, and the using block disposes
                // the picker either way.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Visio selections are 1-based, so this is the first selected shape; an empty
                    // selection would fail here.
                    EvsaNor.Utils.VisioMacroUtil.LinkToAnotherFile(application.ActiveWindow.Selection[1], f.FileName, f.PageName);
                }
            }
        }

        private void OnUnlinkSubProcessBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE }, new string[] { EvsaNor.Constants.UNLINK_SUBPROCESS_TAB, EvsaNor.Constants.CONTROL_CLICK_DETAIL });
            // Only the first selected shape is unlinked, even if several are selected.
            EvsaNor.Utils.VisioMacroUtil.UnlinkSubProcess(application.ActiveWindow.Selection[1]);
        }

        /// <summary>
        /// Handle create new sub-process button click event
        /// </summary>
        private void OnCreateNewSubProcessDiagramBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE }, new string[] { EvsaNor.Constants.CREATE_NEW_SUBPROCESS_TAB, EvsaNor.Constants.CONTROL_CLICK_DETAIL });
            List<Shape> shapes = new List<Shape>();
            // ToShapes copies the whole selection into the list. The null parent passed next marks
            // a fresh subprocess rather than an expansion.
            EvsaNor.Utils.VisioMacroUtil.ToShapes(application.ActiveWindow.Selection, shapes);
            EvsaNor.Utils.VisioMacroUtil.CreateSubProcessFromShapes(application, null, shapes);
        }

        private void OnExpandNewSubProcess(CommandBarButton ctrl, ref bool cancelDefault)
        {
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE }, new string[] { EvsaNor.Constants.EXPAND_SUBPROCESS_TAB, EvsaNor.Constants.CONTROL_CLICK_DETAIL });
            // An already expanded subprocess is rebuilt as a separate diagram; any other shape
            // gets a new subprocess created for it.
            if (EvsaNor.Utils.VisioMacroUtil.IsExpandedSubProcess(application.ActiveWindow.Selection[1]))
            {
                List<Shape> shapes = null;
                Shape parent = application.ActiveWindow.Selection[1];
                shapes = EvsaNor.Utils.VisioMacroUtil.GetShapesWithin(parent);
                // The parent is added so it is included when the subprocess is built. It is
                // deleted only afterwards, because CreateSubProcessFromShapes still reads it.
                shapes.Add(parent);
                EvsaNor.Utils.VisioMacroUtil.CreateSubProcessFromShapes(application, parent, shapes);
                parent.Delete();
            }
            else
            {
                // create a new shape
                EvsaNor.Utils.VisioMacroUtil.CreateNewSubProcess(application.ActiveWindow.Selection[1]);
            }
        }

        /// <summary>
        /// This method handles the logic of showing/hiding related to subprocess operations regarding the visibility of the menu items in the subprocess menu
        /// </summary>
        private void ActivationBar(VisioApplication2 app, List<Object> referenceHolder )
        {
            // The bar is fetched from Visio's CommandBars by the configured app name, the same key
            // GetProductName returns.
            CommandBar bar = ((CommandBars)app.CommandBars)[Configuration.GetAppValue( EvsaNor.Constants.CONFIG_APP_NAME)];
            CommandBarPopup activationBar = (CommandBarPopup)bar.Controls["_ACTIVATION_"];
            CommandBarButton expandButton = (CommandBarButton)activationBar.Controls["_EXPAND_SUB_PROCESS_"];
            CommandBarPopup subprocessBar = (CommandBarPopup)activationBar.Controls["_SUB_PROCESS_"];
            CommandBarButton linkToFile = (CommandBarButton)activationBar.Controls["_LINK_TO_FILE2_"];
            CommandBarButton closeActiveDiagram =  (CommandBarButton)activationBar.Controls["_CLOSE_ACTIVE_DIAGRAM_"];

            // With no active window, or a stencil window, everything in the activation popup is
            // disabled in the else branch.
            if (app.ActiveWindow != null && app.ActiveWindow.Type != (short)VisWinTypes.visStencil)
            {
                // Subprocess actions need exactly one selected shape; zero or several disable
                // them.
                if (app.ActiveWindow.Selection.Count != 1)
                {
                    expandButton.Enabled = false;
                    subprocessBar.Enabled = false;
                    subprocessBar.Enabled = false;
                    linkToFile.Enabled = false;
                }
                else
                {
                    ShowHideSubprocessManipulationMenu(app, referenceHolder, expandButton, subprocessBar, linkToFile );
                }

                // this is responsible for enabling and disabling close active diagram
                closeActiveDiagram.Enabled = app.ActiveDocument != null && EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument) && app.ActiveWindow.Selection.Count > 0;
                // With exactly one shape selected, a shape whose type override equals IGNORE_SHAPE
                // turns the close item off. The &= can only disable it, never enable it.
                if( app.ActiveDocument != null && app.ActiveWindow.Selection.Count == 1 )
                {
                    Shape shape = app.ActiveWindow.Selection[1];
                    closeActiveDiagram.Enabled &= !Constants.IGNORE_SHAPE.Equals( CustomProperties.CustomPropertiesManager.GetCustomProperyValue( shape, Constants.SHAPE_TYPE_OVERRIDE) );
                }

            }
            else
            {
                expandButton.Enabled = false;
                subprocessBar.Enabled = false;
                subprocessBar.Enabled = false;
                linkToFile.Enabled = false;
                closeActiveDiagram.Enabled = false;
            }

            // The popup is enabled when at least one of its four items is enabled.
            activationBar.Enabled = expandButton.Enabled || subprocessBar.Enabled || linkToFile.Enabled || closeActiveDiagram.Enabled;
            // Visibility is set separately from enablement, so on a Peldabex document the popup
            // can show while disabled.
            activationBar.Visible = EvsaNor.Utils.VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument);
        }

        /// <summary>
        /// Link to an existing page
        /// </summary>
        private void OnLinkExistingPageBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE }, new string[] { EvsaNor.Constants.LINK_EXISTING_SUBPROCESS_TAB, EvsaNor.Constants.CONTROL_CLICK_DETAIL });
            // The button's Tag tells LinkToExistingSubProcess which existing subprocess to link
            // the selected shape to.
            EvsaNor.Utils.VisioMacroUtil.LinkToExistingSubProcess(application.ActiveWindow.Selection[1], ctrl.Tag);
        }

        /// <summary>
        /// Create a new process
        /// </summary>
        private void OnNewDiagramBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // The start and complete traces bracket the action, so a missing complete trace means
            // it did not finish.
            ZenvoNia.Models.Configuration.Instance.Trace(VisioConstants.EVENT_ON_NEW_OPEN_TEMPLATE_CLICKED_START);
            client.LogMessage(new string[] { EvsaNor.Constants.USER_INTERFACE_TYPE, EvsaNor.Constants.CONTROL_CLICK_TYPE }, new string[] { EvsaNor.Constants.CREATE_NEW_BUTTON_TAB, EvsaNor.Constants.CONTROL_CLICK_DETAIL });
            new EvsaNor.Actions.CreateNewDiagramAction(client).Run();
            ZenvoNia.Models.Configuration.Instance.Trace(VisioConstants.EVENT_ON_NEW_OPEN_TEMPLATE_CLICKED_COMPLETE);
        }

        protected override string GetProductName()
        {
            return ZenvoNia.Models.Configuration.Instance.GetAppValue( EvsaNor.Constants.CONFIG_APP_NAME );
        }

        protected override string getProductSKU()
        {
            // Delegates to the product object that also drives the license checks above.
            return product.GetProductSKU();
        }

        /// <summary>
        /// Log In ...
        /// </summary>
        protected override void activate_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Log-in is only queued as a marker command; the Log in button's enabled state is set
            // in Invalidate.
            new EvsaNor.Actions.QueueMarkerEventAction(application, EvsaNor.Constants.CMD_ACTIVATE).Run();
        }

    }
}
