using Microsoft.Office.Interop.Visio;
using EvsaNor;
using ZenvoNia.Models;
using EvsaNor.Managers;
using EvsaNor.Monitoring;
using ZenvoNia.API;
using EvsaNor.API;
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
        static void Shutdown(Microsoft.Office.Interop.Visio.Application application)
        {
            _unloading = true;
        }
    }
}
