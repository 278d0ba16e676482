// The add-in's own EvsaNor.Utils.VisioConstant (missing from the tree), written from its callers (DocumentUpgrader, VisioExecuteServiceAction).
namespace EvsaNor.Utils
{
    /// <summary>
    /// Constants of the Visio side of the services: Visio versions and file extensions, the SKUs that a
    /// service action treats apart and the namespace of the service log.
    /// </summary>
    public static class VisioConstant
    {
        /// <summary>
        /// Version prefix of the Visio that saves .vsdx and gets the 2013 filters (the callers treat it as Visio 2013, version 15, as VisioGarlatorServiceClient does with "15").
        /// </summary>
        public const string VISIO_14 = "15";

        /// <summary>
        /// Extension of a drawing saved by Visio 2013.
        /// </summary>
        public const string VISIO_2013_EXTENSION = ".vsdx";

        /// <summary>
        /// Extension of a drawing saved by the older Visio versions.
        /// </summary>
        public const string OLD_VISIO_EXTENSION = ".vsd";

        /// <summary>
        /// Extension of a downloaded file that is imported rather than opened.
        /// </summary>
        public const string XML_EXTENSION = ".xml";

        /// <summary>
        /// SKU of the service that starts the validation of a Visio file.
        /// </summary>
        public const string BPMN_BEGIN_FILE_VALIDATION_SKU = "BPMN_BEGIN_FILE_VALIDATION_SKU";

        /// <summary>
        /// SKU of the service that ends the validation of a Visio file.
        /// </summary>
        public const string BPMN_END_FILE_VALIDATION_SKU = "BPMN_END_FILE_VALIDATION_SKU";

        /// <summary>
        /// SKU of the service that imports a Visio file.
        /// </summary>
        public const string BPMN_IMPORT_SKU = "BPMN_IMPORT_SKU";

        /// <summary>
        /// Prefix of the service log namespace (as ValidationMarkersUtil uses it).
        /// </summary>
        public const string NS_PREFIX = "log";

        /// <summary>
        /// Namespace of the service log entries (as ValidationMarkersUtil uses it).
        /// </summary>
        public const string NS_URI = "http://log.webservice.peldabex.com";
    }
}
