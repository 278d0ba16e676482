/*
 * Holds the inputs for one drop: a received JSON payload, a title and drop coordinates, plus the
 * Visio application. Page width and height are not readonly, so they can be set after
 * construction.
 */
using EvsaNor.API;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace EvsaNor.Accelerators
{
    [Obfuscation(Exclude = true)]
    partial class DropAccelerator
    {
        #region Variables
        #region Json data
        /// <summary>
        /// Declared dynamic, so member access on the payload is resolved at runtime, not checked at
        /// compile time.
        /// </summary>
        readonly dynamic _receivedJson;
        #endregion

        #region Visio variables
        /// <summary>
        /// Read from the service client's singleton once, during construction.
        /// </summary>
        readonly Microsoft.Office.Interop.Visio.Application _application = VisioGarlatorServiceClient.Instance.VisioApplication;
        readonly string _title;
        readonly double _x;
        readonly double _y;
        double _pageWidth;
        double _pageHeight;
        readonly Dictionary<string, string> _resourceIdMap = new Dictionary<string, string>();
        #endregion
        #endregion

        #region Constructors
        public DropAccelerator(object receivedJson, string title, double x, double y)
        {
            _receivedJson = receivedJson;
            _title = title;
            _x = x;
            _y = y;
        }
        #endregion
    }
}
