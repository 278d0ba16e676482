using Microsoft.Office.Interop.Visio;
using EvsaNor;
using ZenvoNia.Models;
using EvsaNor.Managers;
using EvsaNor.Monitoring;
using ZenvoNia.API;
using EvsaNor.API;
using Connect = EvsaNor.Connect;
#pragma warning disable All
namespace ActiveXHosts
{
    class StartupInitializer
    {
        static Product _product;
        static Microsoft.Office.Interop.Visio.Application _application;
        static Connect _connect;
        static bool _ready;
        static bool _unloading;
        /// <summary>
        /// Performs initialization before Visio is ready.
        /// </summary>
        /// <param name="application"></param>
        /// 
        public static void Initialize(Microsoft.Office.Interop.Visio.Application application, Product product, Connect connect, VisioGarlatorServiceClient client)
        {
            _product = product;
            _application = application;
            _connect = connect;
            _ready = false;
            VisioCommentManager.Initialize(application, client);
            ApplicationEventManager.Initialize(application, product, connect);
            VisioPafManager.Initialize(application, product);
            UserMonitoringManager.Initialize(application, client);
            MacroDispatcher.Initialize(application, product, connect, client);
            RepositoryManager.Initialize(application);
        }
        /// <summary>
        /// Performs misc cleanup when the add-in is being unloaded.
        /// </summary>
        /// <param name="application"></param>
        /// 
        internal static void Shutdown(Microsoft.Office.Interop.Visio.Application application)
        {
            _unloading = true;
        }

        // Undo scope of the accelerator drag under way (0: none).
        static int _dragUndoScope;

        /// <summary>
        /// Called when the accelerators palette shows its drag window over the drawing (nothing
        /// dropped yet): what the drop will change is gathered into one undo scope, so that the
        /// user undoes a dropped accelerator in one step.
        /// </summary>
        public static void UpdateDragState(bool dropped)
        {
            if (!dropped && _dragUndoScope == 0)
            {
                _dragUndoScope = _application.BeginUndoScope("Drop Accelerator");
            }
        }

        /// <summary>
        /// Called when the accelerators palette hides its drag window: the undo scope of the drag
        /// is kept when the accelerator was dropped and dropped when the drag was cancelled.
        /// </summary>
        public static void HideDragWindow(bool dropped)
        {
            if (_dragUndoScope != 0)
            {
                _application.EndUndoScope(_dragUndoScope, dropped);
                _dragUndoScope = 0;
            }
        }
    }
}
