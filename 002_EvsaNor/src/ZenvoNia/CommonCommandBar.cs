/*
 * Builds a product toolbar inside the host whose application field is typed as Visio, leaving
 * product-specific buttons and click behaviour to subclasses. CreateCommandBar adds the bar and
 * its fixed buttons around whatever ContributeCommandBar inserts, then calls Invalidate.
 * Invalidate reads client and product, so both public fields must be set before the bar is
 * created. Invalidate finds buttons again by the captions AddButton was given, and AddButton also
 * keeps each button in referenceHolder when that list exists.
 */
using System.Collections.Generic;
using ZenvoNia.API;
using ZenvoNia.Models;
using ZenvoNia.Forms;
using stdole;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.Utils;
using ZenvoNia.Interfaces;
using Microsoft.Office.Core;
using System.Reflection;

namespace ZenvoNia
{
    using Configuration = ZenvoNia.Models.Configuration;

    [ComVisible(true)]
    public abstract class CommonCommandBar
    {
        public CommonGARLATORServiceClient client;
        public Product product;
        /// <summary>
        /// Holds each button AddButton creates, so the managed wrapper carrying its Click handler
        /// stays reachable; while this is null, buttons are not held anywhere here.
        /// </summary>
        protected List<object> referenceHolder;
        protected Microsoft.Office.Interop.Visio.Application _application;
        protected CommandBar bar;

        #region Implemented by Host Programs

        protected abstract string GetProductName();
        protected abstract string getProductSKU();
        protected abstract void ContributeCommandBar();
        protected abstract bool IsDocumentActive();
        protected abstract void activate_Click(CommandBarButton ctrl, ref bool cancelDefault);
        protected abstract void preferences_Click(CommandBarButton ctrl, ref bool cancelDefault);
        protected abstract void doc_Click(CommandBarButton ctrl, ref bool cancelDefault);
        protected abstract void about_Click(CommandBarButton ctrl, ref bool cancelDefault);
        protected abstract void upgrade_Click(CommandBarButton ctrl, ref bool cancelDefault);
        protected abstract void test_Click(CommandBarButton ctrl, ref bool cancelDefault);
        #endregion

        protected Configuration Configuration
        {
            get { return Configuration.Instance; }
        }

        /// <summary>
        /// Builds the product's toolbar: sign-in first, then what the host program contributes,
        /// then preferences, help, about, membership and the import/export test.
        /// </summary>
        public CommandBar CreateCommandBar(CommandBarsProvider provider)
        {
            // The last argument makes the bar temporary, so it is not saved with the host's
            // settings and is built again each time this runs.
            bar = provider.GetCommandBars().Add(GetProductName(), MsoBarPosition.msoBarTop, Missing.Value, true);
            bar.Visible = true;
            AddButton(bar.Controls, "Sign In", activate_Click);
            // Subclass buttons land between Sign In and Preferences because ContributeCommandBar
            // runs at exactly this point.
            ContributeCommandBar();
            AddButton(bar.Controls, "Preferences", preferences_Click);
            AddButton(bar.Controls, "Help", doc_Click);
            AddButton(bar.Controls, "About", about_Click);
            AddButton(bar.Controls, "Upgrade Membership", upgrade_Click);
            AddButton(bar.Controls, "Test Import/Export", test_Click);
            Invalidate();
            return bar;
        }

        /// <summary>
        /// Works out the common buttons' state again: sign-in shows while nobody is signed in,
        /// membership needs the server, the test needs a licence and an open document.
        /// </summary>
        public virtual void Invalidate()
        {
            // These indexers look buttons up by caption, so a caption renamed in CreateCommandBar
            // without the same change here breaks the lookup.
            bar.Controls["Sign In"].Visible = client.UserInfo == null;
            bar.Controls["Upgrade Membership"].Enabled = client.ServerIsAvailable;
            bar.Controls["Test Import/Export"].Enabled = product.Licensed && IsDocumentActive();
        }

        protected CommandBarButton AddButton(CommandBarControls controls, string caption, _CommandBarButtonEvents_ClickEventHandler handler)
        {
            // Temporary is true here too, and the Missing arguments take the host defaults for id,
            // parameter and position, so the control is appended at the end.
            CommandBarButton button = (CommandBarButton)controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
            button.Caption = caption;
            button.Tag = caption;
            button.Click += handler;
            if (referenceHolder != null)
            {
                referenceHolder.Add(button);
            }
            return button;
        }

        protected CommandBarPopup AddPopup(CommandBarControls controls, string caption)
        {
            // Popups are not added to referenceHolder; only buttons made by AddButton are held
            // there.
            CommandBarPopup popup = (CommandBarPopup)controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true);
            popup.Caption = caption;
            popup.Tag = caption;
            return popup;
        }
    }
}
