// The add-in's own EvsaNor.API.VisioGarlatorUtils (missing from the tree), written from its callers (VisioGarlatorServiceClient).
namespace EvsaNor.API
{
    /// <summary>
    /// Constants of the Visio service client: its singleton messages, link ids and SKUs, user-value keys and
    /// the pieces of the multipart request that posts a Visio file to a service.
    /// </summary>
    public static class VisioGarlatorUtils
    {
        /// <summary>
        /// Message of the exception thrown when the client is used before it is initialized.
        /// </summary>
        public const string SERVICE_NO_INIT = "The Visio service client is not initialized.";

        /// <summary>
        /// Message of the exception thrown when the client is initialized twice.
        /// </summary>
        public const string SERVICE_ALREADY_INIT = "The Visio service client is already initialized.";

        /// <summary>
        /// Navigation link id of the simulation (BPSim) purchase.
        /// </summary>
        public const string GET_BP_SIM_ID = "GET_BP_SIM_ID";

        /// <summary>
        /// Navigation link id of the resource optimisation purchase.
        /// </summary>
        public const string GET_RES_OPT_ID = "GET_RES_OPT_ID";

        /// <summary>
        /// SKU of the simulation (BPSim) subscription; the same SKU as ConfigurationValuesConstants.SKU_SIMULATION.
        /// </summary>
        public const string BPSIM_SKU = "BPSIM";

        /// <summary>
        /// Extension of a drawing saved by Visio 2013 (version 15).
        /// </summary>
        public const string VISIO2013_EXTENSION = ".vsdx";

        /// <summary>
        /// Extension of a drawing saved by the older Visio versions.
        /// </summary>
        public const string DEFAULT_EXTENSION = ".vsd";

        /// <summary>
        /// Name of the signed request parameter that tells the service which client posts.
        /// </summary>
        public const string CLIENT_TYPE_HEADER = "CLIENT_TYPE_HEADER";

        /// <summary>
        /// Value of the client type parameter.
        /// </summary>
        public const string CLIENT_TYPE_HEADER_VALUE = "CLIENT_TYPE_HEADER_VALUE";

        /// <summary>
        /// User-value key: whether a posted drawing is formatted first (YES or NO).
        /// </summary>
        public const string AUTO_FORMAT_DIAGRAM = "AUTO_FORMAT_DIAGRAM";

        /// <summary>
        /// User-value key: whether a posted drawing is gzip-compressed (YES or NO).
        /// </summary>
        public const string COMPRESSION = "COMPRESSION";

        /// <summary>
        /// User value that switches an option on; the add-in keeps its yes/no user values as "1"/"0"
        /// (as GlobalConstants.YES).
        /// </summary>
        public const string YES = "1";

        /// <summary>
        /// User value that switches an option off.
        /// </summary>
        public const string NO = "0";

        /// <summary>
        /// Header that names the encoding of the request body.
        /// </summary>
        public const string CONTENT_ENCODING = "Content-Encoding";

        /// <summary>
        /// Encoding of a gzip-compressed body.
        /// </summary>
        public const string ENCODING_GZIP = "gzip";

        /// <summary>
        /// HTTP method of the upload.
        /// </summary>
        public const string POST_METHOD = "POST";

        /// <summary>
        /// Content type that the upload accepts as answer.
        /// </summary>
        public const string CONTENT_TYPE_APPLICATION_XML = "application/xml";

        /// <summary>
        /// Start of the multipart boundary; the current ticks in hexadecimal follow it.
        /// </summary>
        public const string BOUNDARY_PREFIX = "---------------------------";

        /// <summary>
        /// Content type of the upload; the boundary follows it.
        /// </summary>
        public const string MULTIPART_FORM_DATA = "multipart/form-data; boundary=";

        /// <summary>
        /// Line break put before a boundary.
        /// </summary>
        public const string NEW_LINE = "\r\n";

        /// <summary>
        /// One dash of a boundary delimiter.
        /// </summary>
        public const string DASH = "-";

        /// <summary>
        /// Line break of the multipart headers.
        /// </summary>
        public const string RETURN = "\r\n";

        /// <summary>
        /// Disposition of a form field.
        /// </summary>
        public const string FORM_DATA = "Content-Disposition: form-data";

        /// <summary>
        /// Separator of the parts of a disposition.
        /// </summary>
        public const string SEMI_COLON_SPC = "; ";

        /// <summary>
        /// Name attribute of a disposition.
        /// </summary>
        public const string NAME = "name";

        /// <summary>
        /// Equal sign between an attribute and its value.
        /// </summary>
        public const string EQUAL = "=";

        /// <summary>
        /// Quote put on both sides of an attribute value.
        /// </summary>
        public const string QUOTES = "\"";

        /// <summary>
        /// Name of the form field that carries the parameters of the service.
        /// </summary>
        public const string PARAMETERS_PARAMETER_NAME = "parameters";

        /// <summary>
        /// Place of the parameters in the field template, which String.Format fills with (name, parameters).
        /// </summary>
        public const string PARAMETER_FORMAT = "{1}";
    }
}
