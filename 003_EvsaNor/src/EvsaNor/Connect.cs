/*
 * Wires the add-in into Visio in a fixed order. On connection it builds the settings, the proxy,
 * the product and the service client, which refer to each other. It then starts the shared
 * services and builds three command bars, and only then calls the client's Init. The ribbon is
 * built lazily when Visio asks for its custom UI. RefreshToolbarState, reached both from Visio's
 * startup-complete call and from the product's ToolbarInvalidated event, invalidates the ribbon
 * and all three bars together. Each Register or Load made on connection is undone by its Revoke or
 * UnLoad on disconnection.
 */
using System;
using System.Collections.Generic;
using ActiveXHosts;
using EvsaNor.API;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using EvsaNor.Managers;
using EvsaNor.Models;
using EvsaNor.Toolbar;
using EvsaNor.Utils;
using Extensibility;
using Microsoft.Office.Core;
using ZenvoNia.WebBrowser;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace EvsaNor
{
    using Configuration = ZenvoNia.Models.Configuration;

    /// <summary>
    /// The add-in as Visio loads it: on connection it sets up the settings, the product, the
    /// service client, the embedded browser, the managers and the toolbars, then signs in; Visio
    /// asks it for its ribbon, which the product's VisioRibbon describes.
    /// </summary>
    public class Connect : IDTExtensibility2, IRibbonExtensibility
    {
        /// <summary>
        /// One list is shared by all three command bars and is held in this field for the add-in's
        /// lifetime.
        /// </summary>
        private readonly List<object> _referenceHolder = new List<object>();
        private Application _application;
        private BpmnModelerForVisioProduct _product;
        private VisioGarlatorServiceClient _client;
        private VisioRibbon _ribbon;
        private CustomPropertiesManager _customPropertiesManager;
        private CollaborationCommandBar _collaborationCommandBar;
        private GarlatorCommandBarBuilder _garlatorCommandBarBuilder;
        private ModelerCommandBar _modelerCommandBar;

        /// <summary>
        /// The object that answers the ribbon's callbacks.
        /// </summary>
        public VisioRibbon Ribbon
        {
            get { return _ribbon; }
        }

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            _application = (Application)Application;
            Configuration configuration = Configuration.Instance;
            ProxyManager.InitializeInstance(configuration);

            _product = BpmnModelerForVisioProduct.Initialize("Visio", _application.Version);
            _product.VisioApplication = _application;
            // The client and the product are set as each other's Client and Product before either
            // is handed to the services below.
            _client = VisioGarlatorServiceClient.Initialize(configuration.GetConnectedURL(), _application, configuration);
            _client.Product = _product;
            _product.Client = _client;
            // Any toolbar invalidation raised by the product ends in RefreshToolbarState.
            _product.ToolbarInvalidated += RefreshToolbarState;

            // Paired with Revoke in OnDisconnection.
            ZenvoNia.Models.MessageFilter.Register();
            // Paired with UnLoad in OnDisconnection.
            CefGlueInitializer.Load(_product);
            CacheManager.Initialize(_client);
            DocumentUpgrader.Create(_client);
            VisioCommentThreadForm.Initialize(_client);
            _customPropertiesManager = new CustomPropertiesManager(_application, _client);
            StartupInitializer.Initialize(_application, _product, this, _client);

            // A single provider is passed to all three command bars.
            VisioCommandBarsProvider provider = new VisioCommandBarsProvider(_application);
            _collaborationCommandBar = new CollaborationCommandBar(_application, _client, _referenceHolder);
            _collaborationCommandBar.BuildCommandBar(provider);
            _garlatorCommandBarBuilder = new GarlatorCommandBarBuilder(_application, _client, _referenceHolder);
            _garlatorCommandBarBuilder.configuration = configuration;
            _garlatorCommandBarBuilder.product = _product;
            _garlatorCommandBarBuilder.CreateCommandBar(provider);
            _modelerCommandBar = new ModelerCommandBar(_application, _client, _referenceHolder);
            _modelerCommandBar.product = _product;
            _modelerCommandBar.CreateCommandBar(provider);

            // Init runs last, once every part that was given the client has been built.
            _client.Init();
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
            // The first refresh of the ribbon and the bars happens after Visio reports that
            // startup is complete.
            RefreshToolbarState();
        }

        public void OnBeginShutdown(ref Array custom)
        {
            StartupInitializer.Shutdown(_application);
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            ZenvoNia.Models.MessageFilter.Revoke();
            CefGlueInitializer.UnLoad();
        }

        public string GetCustomUI(string RibbonID)
        {
            // Each call builds a new ribbon and replaces _ribbon, which is the object Visio's
            // ribbon callbacks reach through the Ribbon property.
            _ribbon = new VisioRibbon();
            _ribbon.ConfigurationProp = Configuration.Instance;
            _ribbon.Client = _client;
            _ribbon.VisioApplication = _application;
            return _ribbon.GetCustomUI(RibbonID);
        }

        /// <summary>
        /// Works out again which ribbon controls and toolbar buttons are enabled and visible.
        /// </summary>
        public void RefreshToolbarState()
        {
            // _ribbon stays null until Visio has called GetCustomUI, so the ribbon is skipped
            // until then.
            if (_ribbon != null)
            {
                _ribbon.Invalidate();
            }
            // The three command bars are used without a null check, because OnConnection assigns
            // them.
            _modelerCommandBar.Invalidate();
            _collaborationCommandBar.Invalidate();
            _garlatorCommandBarBuilder.RefreshButtonStates();
        }
    }
}
