using System;
using System.Collections.Generic;
using EvsaNor.Actions;
using EvsaNor.Utils;

namespace ZenvoNia.API
{
    /// <summary>
    /// Knows how to run each remote service that the toolbars, the ribbon and the marker events
    /// name by its SKU. A service it does not list takes the BPMN of the open drawing and answers
    /// with files to download (the export services); a SKU that starts with
    /// <see cref="OPEN_FILE_PREFIX"/> takes a file that the user picks.
    /// </summary>
    public static class WebServiceInfoContainer
    {
        /// <summary>
        /// Prefix of the SKU of a service that is called with a file picked by the user.
        /// </summary>
        public const string OPEN_FILE_PREFIX = "OpenFileAndThenCAll_";

        /// <summary>
        /// SKU of the validation of the open drawing.
        /// </summary>
        public const string VALIDATION_SKU = "web-service-200";

        private static readonly Dictionary<string, WebServiceInfo> _services = new Dictionary<string, WebServiceInfo>();

        static WebServiceInfoContainer()
        {
            // The validations: a saved copy of the drawing goes to the service, which answers with a log.
            Register(new WebServiceInfo(VALIDATION_SKU, ServiceInputType.VisioAsInput, false, true));
            Register(new WebServiceInfo(VisioConstant.BPMN_END_FILE_VALIDATION_SKU, ServiceInputType.VisioAsInput, false, true));
            Register(new WebServiceInfo(VisioConstant.BPMN_BEGIN_FILE_VALIDATION_SKU, ServiceInputType.OpenFileDialog, false, true));

            // The imports: a file picked by the user goes to the service, which answers with the model to import.
            Register(new WebServiceInfo(VisioConstant.BPMN_IMPORT_SKU, ServiceInputType.OpenFileDialog, true, false));
            Register(new WebServiceInfo(BpmnServices.BpmnImport, ServiceInputType.OpenFileDialog, true, false));
            Register(new WebServiceInfo(BpmnServices.PublishServiceSku, ServiceInputType.OpenFileDialog, true, false));
            Register(new WebServiceInfo("web-service-301", ServiceInputType.OpenFileDialog, true, false));
            Register(new WebServiceInfo("web-service-45", ServiceInputType.OpenFileDialog, true, false));
            Register(new WebServiceInfo("web-service-303", ServiceInputType.OpenFileDialog, true, false));
        }

        private static void Register(WebServiceInfo info)
        {
            _services[info.ServiceSku] = info;
        }

        /// <summary>
        /// How to run the service of SKU <paramref name="serviceSku"/>.
        /// </summary>
        public static WebServiceInfo GetWebServiceInfo(string serviceSku)
        {
            WebServiceInfo info;
            if (_services.TryGetValue(serviceSku, out info))
            {
                return info;
            }

            if (serviceSku.StartsWith(OPEN_FILE_PREFIX, StringComparison.Ordinal))
            {
                return new WebServiceInfo(serviceSku, ServiceInputType.OpenFileDialog, true, false);
            }

            return new WebServiceInfo(serviceSku, ServiceInputType.BpmnAsInput, true, false);
        }
    }
}
