namespace ZenvoNia.API
{
    /// <summary>
    /// What the add-in needs to know to run one remote service: the service's SKU, what the
    /// service takes as input, whether its answer may hold files to download and whether its log
    /// is shown whatever the user's preference.
    /// </summary>
    public class WebServiceInfo
    {
        private readonly string _serviceSku;
        private readonly ServiceInputType _inputType;
        private readonly bool _mayHasFileResponse;
        private readonly bool _forceShowLog;

        public WebServiceInfo(string serviceSku, ServiceInputType inputType, bool mayHasFileResponse, bool forceShowLog)
        {
            _serviceSku = serviceSku;
            _inputType = inputType;
            _mayHasFileResponse = mayHasFileResponse;
            _forceShowLog = forceShowLog;
        }

        /// <summary>
        /// The SKU the service is posted to (CommonGARLATORServiceClient.PostFileToService).
        /// </summary>
        public string ServiceSku
        {
            get { return _serviceSku; }
        }

        /// <summary>
        /// Where the file posted to the service comes from.
        /// </summary>
        public ServiceInputType InputType
        {
            get { return _inputType; }
        }

        /// <summary>
        /// True when the service's answer may list files to download.
        /// </summary>
        public bool MayHasFileResponse
        {
            get { return _mayHasFileResponse; }
        }

        /// <summary>
        /// True when the service's log is shown even if the user asked not to see it.
        /// </summary>
        public bool ForceShowLog
        {
            get { return _forceShowLog; }
        }
    }
}
