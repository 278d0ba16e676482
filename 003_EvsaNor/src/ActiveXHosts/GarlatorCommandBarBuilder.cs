/*
 * Builds and maintains a Visio toolbar for the GARLATOR service client and routes its button
 * clicks to service actions. CreateCommandBar adds the toolbar, stores it in commandBar and fills
 * it through BuildMenu and BuildCommentMenu. RefreshButtonStates later re-reads the client's
 * links, services, subscription and licence state to set visibility, enabled flags and captions.
 * The click handlers either run a service action or, when the user lacks the "supportChoreography"
 * subscription, fall back to a ConfiguredClientAction. The public configuration and product fields
 * are read by the handlers and by the refresh, so they need values before those run.
 */
using ZenvoNia.API;
using ZenvoNia.Models;
using System;
using ZenvoNia.Interfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using System.Collections.Generic;
using System.Reflection;
using EvsaNor.Utils;
using Configuration;
using EvsaNor.Actions;
using EvsaNor.BpmnImportExport;
using App.Text;

namespace ActiveXHosts
{
    internal partial class GarlatorCommandBarBuilder
    {
        public ZenvoNia.Models.Configuration configuration;
        public Product product;

        private CommandBar commandBar;
        private CommonGARLATORServiceClient garlatorClient;
        List<object> macroSaveGuard;

        private Application app;

        /// <summary>
        /// Key of the save control in the toolbar's Controls collection; RefreshButtonStates shows
        /// or hides it by subscription expiry.
        /// </summary>
        private string saveMenuId = "BPISYS-SaveToBpm";

        /// <summary>
        /// Only stores the collaborators; no toolbar exists until CreateCommandBar runs.
        /// </summary>
        public GarlatorCommandBarBuilder(Application visioApp, CommonGARLATORServiceClient garlatorClient, List<object> macroSaveGuard)
        {
            this.app = visioApp;
            this.garlatorClient = garlatorClient;
            this.macroSaveGuard = macroSaveGuard;
        }

        public CommandBar CreateCommandBar(CommandBarsProvider provider)
        {
            try
            {
                CommandBars commandBars = provider.GetCommandBars();

                // create a tool bar
                CommandBar garlatorMacroToolbar = commandBars.Add("GARLATOR Businessmap Macro", MsoBarPosition.msoBarTop, Missing.Value, true);
                // The field is set before the menus are built, so RefreshButtonStates, which reads
                // commandBar, works on this same bar.
                this.commandBar = garlatorMacroToolbar;
                // && binds tighter than ||, so the bar shows when both links exist, or when user
                // info is present and has the "supportChoreography" subscription;
                // RefreshButtonStates repeats this rule.
                this.commandBar.Visible = garlatorClient.GetLinkById("openprocesswithpafflow") != null && garlatorClient.GetLinkById("usertasksstartables") != null || (garlatorClient.UserInfo != null && garlatorClient.UserInfo.HasSubscription("supportChoreography"));
                
                this.BuildMenu(app, macroSaveGuard, garlatorMacroToolbar);
                this.BuildCommentMenu(app, macroSaveGuard, garlatorMacroToolbar);
                return this.commandBar;
            }
            catch (Exception ex)
            {
                // Any failure while creating or filling the toolbar is only traced and yields
                // null, so callers must handle a missing bar.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                return null;
            }
        }

        void OnGarlatorServiceClick(CommandBarButton CommandBarButtonCtrl, ref bool Cancel)
        {
            // The button's Tag is the key that selects the service description.
            WebServiceInfo serviceInfo = WebServiceInfoContainer.GetWebServiceInfo(CommandBarButtonCtrl.Tag);
            ExecuteService(CommandBarButtonCtrl, serviceInfo);
        }

        void ExecuteService(CommandBarButton CommandBarButtonCtrl, WebServiceInfo serviceInfo)
        {
            garlatorClient.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.EB() + CommandBarButtonCtrl.Tag, StringDecoder.Eb() });
            // The setting counts as on only when it is stored exactly as lowercase "true"; a
            // missing value defaults to on.
            bool userSetting = configuration.GetUserValue(StringDecoder.EC(), "true").Equals("true");
            var action = new VisioExecuteServiceAction(garlatorClient, serviceInfo, userSetting);
            action.Run();
        }

        void C_OnOpenSvgMapClick(CommandBarButton CommandBarButtonCtrl, ref bool Cancel)
        {
            // The editor opens for subscribers or when the user setting "skipTenantCheck" is
            // exactly "true"; otherwise the ConfiguredClientAction with false runs instead.
            if (garlatorClient.UserInfo.HasSubscription("supportChoreography") || "true".Equals(configuration.GetUserValue("skipTenantCheck", "false")))
            {
                garlatorClient.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() }, new string[] { StringDecoder.ED(), StringDecoder.Eb() });
                var action = new EvsaNor.BpmnImportExport.OpenPafEditorAction(app, garlatorClient, "goallinksmap");
                action.Run();
            }
            else
            {
                new ConfiguredClientAction(garlatorClient, configuration, false).Run();
            }
        }

        void C_GarlatorShowServicesClick(CommandBarButton CommandBarButtonCtrl, ref bool Cancel)
        {
            var tenantCheck = garlatorClient.UserInfo.HasSubscription("supportChoreography");
            if (tenantCheck)
            {
                OnGarlatorServiceClick(CommandBarButtonCtrl, ref Cancel);
            }
            else
            {
                new ConfiguredClientAction(garlatorClient, configuration, false).Run();
            }
        }

        void C_VisioShowUpgrade_Click(CommandBarButton CommandBarButtonCtrl, ref bool Cancel)
        {
            // Runs the configured action with true, then refreshes the toolbar so it reflects the
            // state after the action.
            new ConfiguredClientAction(garlatorClient, configuration, true).Run();
            RefreshButtonStates();
        }

        void OnVisioBpmUpdateService_Click()
        {
            RefreshButtonStates();
        }

        public void RefreshButtonStates()
        {
            this.commandBar.Visible = garlatorClient.GetLinkById("openprocesswithpafflow") != null && garlatorClient.GetLinkById("usertasksstartables") != null || (garlatorClient.UserInfo != null && garlatorClient.UserInfo.HasSubscription("supportChoreography"));

            CommandBarPopup popup = (CommandBarPopup)this.commandBar.Controls["BPISYS-LinkOption"];
            
            // The popup is enabled only for a licensed product with an open document.
            popup.Enabled = product.Licensed && app.ActiveDocument != null;
            try
            {
                // Office control collections are 1-based, so the loop runs from 1 to Count
                // inclusive.
                for (int j = 1; j <= popup.Controls.Count; j++)
                {
                    CommandBarControl CommandBarButton = popup.Controls[j];
                    // Each item's Tag is a service key; items whose service the client lacks are
                    // hidden, and only visible items get an enabled state, caption and tooltip
                    // from the client.
                    CommandBarButton.Visible = garlatorClient.ServiceExists(CommandBarButton.Tag);

                    if (CommandBarButton.Visible)
                    {
                        // Enabling also requires that the active document pass IsPeldabexDocument.
                        CommandBarButton.Enabled = product.Licensed && app.ActiveDocument != null && VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument);
                        CommandBarButton.Caption = garlatorClient.getServiceName(CommandBarButton.Tag);
                        CommandBarButton.TooltipText = garlatorClient.getServiceName(CommandBarButton.Tag);
                    }
                }

                // This sits in the same try as the popup loop, so an exception on any popup item
                // skips this update, and the empty catch leaves the earlier state.
                CommandBarControl goalLinkMapButton = this.commandBar.Controls["BPISYS-GoalLinkMap"];
                goalLinkMapButton.Visible = garlatorClient.ServiceExists("openvisiogoalmap");
                goalLinkMapButton.Enabled = goalLinkMapButton.Visible && product.Licensed && app.ActiveDocument != null && VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument);
            }
            catch (Exception)
            {
            }
            // This is outside the try, so failures here reach the caller.
            this.commandBar.Controls["BPISYS-HelpMenu"].Enabled = VisioMacroUtil.IsPeldabexDocument(app.ActiveDocument) && product.Licensed && garlatorClient.ServerIsAvailable;
            CommandBarControl controlById = this.commandBar.Controls[this.saveMenuId];
            // Non-subscribers always see the save control; subscribers see it only when an
            // expiration is known and at most 30 whole days away.
            bool visible = true;
            if (garlatorClient.UserInfo != null && garlatorClient.UserInfo.HasSubscription("supportChoreography"))
            {
                DateTime? subscriptionExpiration = garlatorClient.UserInfo.GetSubscriptionExpiration("supportChoreography");
                // Math.Floor truncates the remaining days: 30.7 days left gives 30 and shows the
                // control, while 31.2 gives 31 and hides it. Past dates give negative values and
                // show it, and a null expiration hides it.
                visible = (subscriptionExpiration != null && Math.Floor((subscriptionExpiration.Value.Subtract(DateTime.Now)).TotalDays) <= 30);
            }

            controlById.Visible = visible;
        }
    }
}
