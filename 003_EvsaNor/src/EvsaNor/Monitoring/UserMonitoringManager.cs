/*
 * Sends usage events to the service client's LogMessage when Visio opens, saves or closes a
 * document and when it quits, plus one startup message with environment details. Initialize must
 * be called exactly once: it creates the single instance, subscribes the handlers to the
 * application events, then logs startup. Instance throws until then, and a second Initialize
 * throws too. Open and save events count only for names that contain a dot and don't end in .svg,
 * .bmp, .png or .xls. A qualifying save may also send shape counts per type over the foreground
 * pages, on alternate saves as governed by the first flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Text;
using ZenvoNia.Models;
using EvsaNor.API;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Monitoring
{
    using Configuration = ZenvoNia.Models.Configuration;

    public class UserMonitoringManager
    {
        private static UserMonitoringManager _instance;
        private Application visioApplication;
        private VisioGarlatorServiceClient client;

        /// <summary>
        /// One flag shared by all documents, flipped on each qualifying save, so shape counts go
        /// out on saves 1, 3, 5 and so on, whichever document is saved.
        /// </summary>
        private bool first = true;

        private UserMonitoringManager(Application visioApplication, VisioGarlatorServiceClient client)
        {
            this.visioApplication = visioApplication;
            this.client = client;
        }

        public static UserMonitoringManager Initialize(Application application, VisioGarlatorServiceClient client)
        {
            if (_instance != null)
            {
                throw new Exception("Initialize has already been called");
            }

            _instance = new UserMonitoringManager(application, client);
            application.DocumentOpened += _instance.LogDocumentOpen;
            application.DocumentSaved += _instance.LogDocumentSaved;
            application.BeforeDocumentClose += _instance.LogDocumentClosed;
            application.BeforeQuit += _instance.LogApplicationClosed;
            // The startup message is sent only after all four handlers are attached.
            _instance.LogUserInformation();

            return Instance;
        }

        public static UserMonitoringManager Instance
        {
            get {
                if (_instance == null)
                {
                    throw new Exception("This class is expected to be initialized before getting an instance");
                }

                return _instance;
            }
        }

        /// <summary>
        /// Values come from the user configuration, with "Unknown" used when a persistent value is
        /// not stored, and go out under the VisioStartup tag.
        /// </summary>
        private void LogUserInformation()
        {
            // Register visio features
            string visioPlugins = "Visio Plugins: " + Configuration.Instance.GetUserValue("InstalledVisioPlugins", EvsaNor.Constants.Constants.TRUE);
            visioPlugins = "Microsoft Visio Version: " + Configuration.Instance.GetPersistentUserValue("VisioVersion", "Unknown");
            visioPlugins = "Operating System: " + Configuration.Instance.GetPersistentUserValue("OSVersion", "Unknown");

            //Log this information by default
            client.LogMessage(new string[] { "Keys: MicrosoftVisio" }, new string[] { "VisioStartup" }, visioPlugins);
        }

        private void LogDocumentOpen(Document activeDocument)
        {
            // A name with no dot anywhere, path included, is not logged; the extension checks
            // ignore case, so "PLAN.PNG" is skipped as well.
            if (activeDocument.FullName.Contains('.') && (!activeDocument.FullName.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
               && (!activeDocument.FullName.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
               && (!activeDocument.FullName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
               && (!activeDocument.FullName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase)))
            {
                //Log this information by default
                client.LogMessage(new string[] { "Keys: MicrosoftVisio" }, new string[] { "OpenDocument" });
            }
        }

        /// <summary>
        /// Logged for every close, with none of the name filtering used for open and save.
        /// </summary>
        private void LogDocumentClosed(Document activeDocument)
        {
            //Log this information by default
            client.LogMessage(new string[] { "Keys: MicrosoftVisio" }, new string[] { "CloseDocument" });
        }

        private void LogApplicationClosed(Application visioApplication)
        {
            //Log this information by default
            client.LogMessage(new string[] { "Keys: MicrosoftVisio" }, new string[] { "VisioShutdown" });
        }

        private void LogDocumentSaved(Document activeDocument)
        {
            if (activeDocument.FullName.Contains('.') && (!activeDocument.FullName.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
                && (!activeDocument.FullName.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
                && (!activeDocument.FullName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                && (!activeDocument.FullName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase)))
            {
                if (first)
                {
                    // Counting walks every shape of the document, so it runs only on the saves
                    // where first is true.
                    object[] pageResult = CalculatePagesAndShapesCount(activeDocument);
                    string[] pageNames = (string[])pageResult[0];
                    int[] shapeCount = (int[])pageResult[1];

                    string metricInfo = "";
                    // Builds one entry per key in dictionary order: two shapes keyed "Undefined"
                    // and one keyed "Box" give "Undefined -> 2;Box -> 1;".
                    for (int i = 0; i < shapeCount.Length; i++)
                    {
                        metricInfo = metricInfo + pageNames[i] + " -> " + shapeCount[i] + ";";
                    }

                    // Log visio :: Shape Counts
                    //Log this information by default
                    client.LogMessage(new string[] { "Keys: MicrosoftVisio" }, new string[] { "ShapeCounts" }, metricInfo);

                    first = false;
                }
                else
                {
                    first = true;
                }
            }
        }

        /// <summary>
        /// Returns a two-element array: the keys as string[] and their counts as int[], matched by
        /// index.
        /// </summary>
        private object[] CalculatePagesAndShapesCount(Document activeDocument)
        {
            Dictionary<string, int> pages = new Dictionary<string, int>();
            foreach (Page page in activeDocument.Pages)
            {
                // Background == 0 keeps foreground pages only; shapes on background pages are not
                // counted.
                if (page.Background == 0)
                {
                    foreach (Shape shape in page.Shapes)
                    {
                        // Shapes without a master start with the key "Undefined" before
                        // GetShapeType refines it.
                        string masterName = "Undefined";

                        if (shape.Master != null)
                        {
                            masterName = shape.Master.Name;
                        }

                        masterName = GetShapeType(shape, masterName);

                        if (!pages.ContainsKey(masterName))
                        {
                            pages[masterName] = 0;
                        }

                        pages[masterName] = pages[masterName] + 1;
                    }
                }

            }

            string[] names = new string[pages.Count];
            int[] shapeCounts = new int[pages.Count];
            int j = 0;
            foreach (KeyValuePair<string, int> entry in pages)
            {
                names[j] = entry.Key;
                shapeCounts[j] = entry.Value;
                j++;
            }

            return new object[] { names, shapeCounts };
        }

        /// <summary>
        /// Turns the master name into a counting key: for recognised masters it adds or substitutes
        /// custom property values, joined with Shapes.PROPERTY_SHAPE_WIDTH, and any other master
        /// name is returned unchanged.
        /// </summary>
        private string GetShapeType(Shape shape, string masterName)
        {
            //Basic Shape, Trapezoids, Triagles
            if (Shapes.TYPE_RECTANGLE.Equals(masterName) || Shapes.TYPE_TRIAGLE.Equals(masterName) || Shapes.TYPE_TRAPEZOID.Equals(masterName))
            {
                // For these three masters the key depends on the shape's type property; if that
                // names neither a rectangle nor a triangle, the checks below carry on with the
                // master name.
                string type = EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_SHAPE_TYPE);

                if (Shapes.TYPE_RECTANGLE.Equals(type))
                {
                    return type + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_RECTANGLE_WIDTH);
                }
                else if (Shapes.TYPE_TRIAGLE.Equals(type))
                {
                    string triagle = type + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_TRIAGLE_WIDTH);

                    // A trapezoid master whose type property says triangle gets the trapezoid
                    // prefix in front of the triangle key.
                    if (Shapes.TYPE_TRAPEZOID.Equals(masterName)) //trapezoid
                    {
                        triagle = Shapes.PROPERTY_SHAPE_TRAPEZOID_TYPE + triagle;
                    }

                    return triagle;
                }
            }

            if (Shapes.TYPE_ORGANIZATION.Equals(masterName))
            {
                return masterName + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_ORGANIZATION_NAME);
            }

            if (Shapes.TYPE_TEXTBOX.Equals(masterName))
            {
                return masterName + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_TEXTBOX_NAME);
            }

            if (Shapes.TYPE_STEP.Equals(masterName))
            {
                return masterName + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_STEP_NUMBER) + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_STEP_NAME);
            }

            if (Shapes.TYPE_CONTROLPOINT.Equals(masterName))
            {
                return masterName + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_CONTROLPOINT_NAME);
            }

            if (StringDecoder.DecodedString131().Equals(masterName))
            {
                return masterName + Shapes.PROPERTY_SHAPE_WIDTH + EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, StringDecoder.DecodedString132());
            }

            // Only the role property value is returned, so shapes from different masters with the
            // same role are counted together.
            if (Shapes.TYPE_POINTER.Equals(masterName) || StringDecoder.DecodedString133().Equals(masterName))
            {
                return EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_POINTER_ROLE_NAME);
            }

            // Same pattern as the rectangle branch: a property of the shape picks the key, and a
            // value matching neither case falls through to the later checks.
            if (StringDecoder.DecodedString135().Equals(masterName) || StringDecoder.DecodedString136().Equals(masterName) || StringDecoder.DecodedString137().Equals(masterName))
            {
                string kind = EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, StringDecoder.DecodedString138());

                if (Shapes.TYPE_RECTANGLE.Equals(kind))
                {
                    return StringDecoder.DecodedString135();
                }
                else if (StringDecoder.DecodedString136().Equals(kind))
                {
                    string result = StringDecoder.DecodedString136();

                    if (StringDecoder.DecodedString137().Equals(masterName))
                    {
                        result = StringDecoder.DecodedString139() + result;
                    }

                    return result;
                }
            }

            // Each of these arrow and connector masters is counted under its role property value
            // alone.
            if (Shapes.TYPE_TERTIARYARROW.Equals(masterName) || Shapes.TYPE_RIGHTANGLEARROW.Equals(masterName) || Shapes.TYPE_DECISIONARROW.Equals(masterName) || Shapes.TYPE_STARTARROW.Equals(masterName) || Shapes.TYPE_DYNAMICCONNECTOR.Equals(masterName) || Shapes.TYPE_INITIALARROW.Equals(masterName))
            {
                return EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, Shapes.PROPERTY_ARROW_ROLE_NAME);
            }

            return masterName;
        }

        /// <summary>
        /// True unless the stored BIStatisticsCollected value differs from Constants.TRUE; when
        /// nothing is stored the default keeps it enabled.
        /// </summary>
        public bool FeatureEnabled
        {
            get {
                return EvsaNor.Constants.Constants.TRUE.Equals(client.Configuration.GetUserValue("BIStatisticsCollected", EvsaNor.Constants.Constants.TRUE));
            }
        } 
    }
}
