/*
 * Turns failed service calls into one exception whose Message combines the service's user message
 * with any further errors. fromWebException reads the error response body as XML with an Errors
 * root. The first child error becomes the exception, with its user message as the base message,
 * and each later error is appended through AddError. A body that is not XML, or a WebException
 * with no response, falls back to the exception's own message, and fromException sends any other
 * exception type through a generic text.
 */
using System;
using System.Xml;
using System.Net;

namespace ZenvoNia.API
{
    /// <summary>
    /// Encapsulates an exception return from the BPI Service.
    /// </summary>
    public class ValriTroServiceException: Exception
    {

        private string code;
        private string actualMessage;
        private string errorMessage;

        /// <summary>
        /// Collects the second and later errors; it starts empty, so Message adds nothing when
        /// there is only one error.
        /// </summary>
        private string userMessage = "";


        public ValriTroServiceException(string code, 
				string systemMessage, string userMessage, Exception e):base(userMessage, e)
        {
            this.code = code;
            this.actualMessage = systemMessage;
            this.errorMessage = userMessage;
        }
        

        private void AddError(string code, string exMessage, string userMessage)
        {
            // For example, code "E2", message "bad id" and user message "Not found" append "E2:
            // bad id: Not found. "; null parts appear as empty text.
            this.userMessage += code + ": " + exMessage + ": " + userMessage + ". ";
        }

        public static ValriTroServiceException fromException(Exception ex)
        {
            if (ex is WebException)
            {
                return fromWebException((WebException)ex);
            } 
            else
            {
                return new ValriTroServiceException("Error", ex.Message, "Unknown Exception", ex);
            }

        }

        public static ValriTroServiceException fromWebException(WebException ex)
        {
            ValriTroServiceException bpiException = null;

            // A WebException with no response skips parsing and uses the fallback below.
            if (ex != null && ex.Response != null)
            {
                XmlDocument errorXML = new XmlDocument();
                try
                {

                    WebResponse er = ex.Response;
                    // A body that is not XML makes Load throw, and the catch below turns that into
                    // a "Web Error" exception.
                    try
                    {
                        errorXML.Load(er.GetResponseStream());
                    }
                    finally
                    {
                        er.Close();
                    }

                    // Any other root name leaves bpiException null, so the generic fallback
                    // applies.
                    if (errorXML.DocumentElement.Name == "Errors")
                    {
                        XmlNodeList errors = errorXML.DocumentElement.ChildNodes;
                        foreach (XmlNode err in errors)
                        {
                            string code = null;
                            string exMessage = null;
                            string userMessage = null;

                            // Values are first taken from child elements named Code, Message and
                            // UserMessage.
                            foreach (XmlNode child in err.ChildNodes)
                            {
                                switch (child.Name)
                                {
                                    case ("Code"):
                                        code = child.InnerText;
                                        break;
                                    case ("Message"):
                                        exMessage = child.InnerText;
                                        break;
                                    case ("UserMessage"):
                                        userMessage = child.InnerText;
                                        break;
                                }
                            }

                            // Lowercase attributes with the same names then override them, so
                            // <Error code="A"><Code>B</Code></Error> gives code A.
                            foreach (XmlAttribute attr in err.Attributes)
                            {
                                switch (attr.Name)
                                {
                                    case ("code"):
                                        code = attr.Value;
                                        break;
                                    case ("message"):
                                        exMessage = attr.Value;
                                        break;
                                    case ("userMessage"):
                                        userMessage = attr.Value;
                                        break;
                                }
                            }


                            // For two errors (A, m1, u1) and (B, m2, u2), Message becomes "u1
                            // \nExtra Information:\n  B: m2: u2. ".
                            if (bpiException == null)
                            {
                                bpiException = new ValriTroServiceException(code, exMessage, userMessage, ex);
                            }
                            else
                            {
                                bpiException.AddError(code, exMessage, userMessage);
                            }
                        }
                    }
                }
                catch (Exception parseException)
                {
                    // In this case the inner exception is the parse error, not the WebException.
                    bpiException = new ValriTroServiceException("Error", parseException.Message, "Web Error: " + ex.Message, parseException);
                }
            }

            // Fall back on not being able to parse the error xml from the web service
            if (bpiException == null && ex != null)
            {
                // Reached when parsing produced nothing; a null ex returns null.
                bpiException = new ValriTroServiceException("Error", ex.Message, "Web Error: " + ex.Message, ex);
            }

            return bpiException;
        }


        public override string Message
        {                        
            get
            {
                // The base message is the first error's user message.
                string resultMessage = base.Message;
                if (this.userMessage != "")
                {
                    resultMessage += " \nExtra Information:\n  " + userMessage;
                }
                return resultMessage;

            }
        }


        public string Code
        {
            get { return code; }
            set { code = value; }
        }
    }
}
