/*
 * Holds the state of one drop request: the received payload, a title and an x/y position stored by
 * the constructor, plus the Visio application taken from the shared service client when the object
 * is created.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EvsaNor.API;
using EvsaNor.Helpers;
using EvsaNor.Logging;
using Microsoft.Office.Interop.Visio;
using System.Reflection;

namespace EvsaNor.Accelerators
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    partial class DropAccelerator
    {
        private readonly object _receivedJson;
        private readonly string _title;
        private readonly double _x;
        private readonly double _y;
        /// <summary>
        /// Read once from the singleton at construction, so later changes to the client's
        /// application are not seen here.
        /// </summary>
        private readonly VisioApplication2 _application = VisioGarlatorServiceClient.Instance.VisioApplication;

        /// <summary>
        /// Not set by the constructor, so these stay 0 until assigned.
        /// </summary>
        private double _pageWidth;
        private double _pageHeight;

        private readonly Dictionary<string, string> _resourceIdMap = new Dictionary<string, string>();

        public DropAccelerator(object receivedJson, string title, double x, double y)
        {
            _receivedJson = receivedJson;
            _title = title;
            _x = x;
            _y = y;
        }
    }
}
