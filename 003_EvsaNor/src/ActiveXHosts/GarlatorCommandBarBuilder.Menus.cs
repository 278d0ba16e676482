using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;

namespace ActiveXHosts
{
    internal partial class GarlatorCommandBarBuilder
    {
        /// <summary>
        /// Adds the services popup (filled with a button per service, tagged with its SKU), the
        /// goal-link map and the save-to-repository upgrade, under the ids RefreshButtonStates
        /// looks up.
        /// </summary>
        private void BuildMenu(Application visioApp, List<object> guard, CommandBar toolbar)
        {
            CommandBarPopup services = (CommandBarPopup)AddControl(toolbar.Controls, MsoControlType.msoControlPopup, "BPISYS-LinkOption", "Services", guard);
            services.Enabled = false;
            CommandBarButton goalLinkMap = (CommandBarButton)AddControl(toolbar.Controls, MsoControlType.msoControlButton, "BPISYS-GoalLinkMap", "Goal-Link Map", guard);
            goalLinkMap.Click += C_OnOpenSvgMapClick;
            CommandBarButton save = (CommandBarButton)AddControl(toolbar.Controls, MsoControlType.msoControlButton, saveMenuId, "Save to Repository", guard);
            save.Click += C_VisioShowUpgrade_Click;
        }

        /// <summary>
        /// Adds the help menu of the collaboration services.
        /// </summary>
        private void BuildCommentMenu(Application visioApp, List<object> guard, CommandBar toolbar)
        {
            CommandBarButton help = (CommandBarButton)AddControl(toolbar.Controls, MsoControlType.msoControlButton, "BPISYS-HelpMenu", "Help", guard);
            help.Click += C_GarlatorShowServicesClick;
        }

        private static CommandBarControl AddControl(CommandBarControls controls, MsoControlType type, string id, string caption, List<object> guard)
        {
            CommandBarControl control = controls.Add(type, Missing.Value, Missing.Value, Missing.Value, true);
            control.Caption = id;
            control.Tag = id;
            control.TooltipText = caption;
            guard.Add(control);
            return control;
        }
    }
}
