/*
 * Builds lookup tables from embedded CSV text into a map keyed by category name, with several
 * names sharing one table, and hooks three Visio application events. The marker, selection-changed
 * and document-opened handlers each pass a document to RunMacro. When a wait handle is registered
 * under that document's name, RunMacro adds an entry to the error map and blocks until the handle
 * is signalled. InError reports a document whose completion counter is nonzero and records a
 * message for it once. DoEvents switches a fixed set of Visio events on or off by event code, and
 * two static helpers write and read shape custom properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Com.StellmanGreene.CSVReader;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.Forms;
using EvsaNor.API;
using EvsaNor.Utils;
using System.Runtime.InteropServices;
using ActiveXHosts;
using App.Text;

namespace EvsaNor.CustomProperties
{
    public class CustomPropertiesManager
    {
        /// <summary>
        /// Visio event codes that DoEvents compares against each EventList entry.
        /// </summary>
        private const short CellChangedEventCode = 10240;
        private const short NoEventsPendingEventCode = 12288;
        private const short WindowActivatedEventCode = 4608;
        private const short BeforeModalEventCode = 200;
        private const short AfterModalEventCode = 201;
        private const short SelectionChangedEventCode = 701;

        /// <summary>
        /// Several keys point at the same DataTable instance, so a change made through one key is
        /// seen through its aliases.
        /// </summary>
        private Dictionary<string, DataTable> customPropTables = new Dictionary<string, DataTable>();
        /// <summary>
        /// Per-document counter keyed by document name; any nonzero value makes InError return
        /// true.
        /// </summary>
        private Dictionary<string, int> customPropTableCompleted = new Dictionary<string, int>();
        /// <summary>
        /// Error message per document name; Dictionary.Add throws when the name already has an
        /// entry.
        /// </summary>
        private Dictionary<string, string> inError = new Dictionary<string, string>();
        /// <summary>
        /// Wait handles keyed by document name that RunMacro blocks on.
        /// </summary>
        private Dictionary<string, ManualResetEvent> resets = new Dictionary<string, ManualResetEvent>();

        private Microsoft.Office.Interop.Visio.Application VisioApplication;
        private VisioGarlatorServiceClient visioGarlatorServiceClient;

        public CustomPropertiesManager(Microsoft.Office.Interop.Visio.Application application, VisioGarlatorServiceClient client)
        {
            VisioApplication = application;
            visioGarlatorServiceClient = client;

            CSVReader reader;

            // Vendors and Software share this table; ApplicationServices and Applications share
            // the next but one; Technology, Hardware and Environments share the last.
            reader = new CSVReader(ImageResources.String05());
            this.customPropTables["Vendors"] = reader.CreateDataTable(true);
            this.customPropTables["Software"] = this.customPropTables["Vendors"];

            reader = new CSVReader(ImageResources.String03());
            this.customPropTables["Manufacturers"] = reader.CreateDataTable(true);

            reader = new CSVReader(ImageResources.String02());
            this.customPropTables["ApplicationServices"] = reader.CreateDataTable(true);
            this.customPropTables["Applications"] = this.customPropTables["ApplicationServices"];

            reader = new CSVReader(ImageResources.String01());
            this.customPropTables["Technology"] = reader.CreateDataTable(true);
            this.customPropTables["Hardware"] = this.customPropTables["Technology"];
            this.customPropTables["Environments"] = this.customPropTables["Technology"];

            // All three handlers end in RunMacro.
            VisioApplication.MarkerEvent += Application_MarkerEvent;
            VisioApplication.SelectionChanged += Window_SelectionChanged;
            VisioApplication.DocumentOpened += OpenDocument;
        }

        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr child, IntPtr parent);


        void Windows_WindowTurnedToIcon(Microsoft.Office.Interop.Visio.Window pWindow)
        {
            Microsoft.Office.Interop.Visio.Window VisioWindow = VisioApplication.ActiveWindow.Windows.get_ItemFromID(1658);
            for (short i = 0; i < VisioWindow.EventList.Count; i++)
            {
            }
        }

        void Application_MarkerEvent(Microsoft.Office.Interop.Visio.Application application, int sequenceNum, string context)
        {
            // Only this one marker sequence number triggers a run; every other marker is ignored.
            if (sequenceNum == 1021)
            {
                this.RunMacro(application.ActiveDocument);
            }
        }

        void Window_SelectionChanged(Microsoft.Office.Interop.Visio.Window window)
        {
            // An exception is shown in a message box instead of propagating into Visio's event
            // dispatch.
            try
            {
                this.RunMacro(window.Document);
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
        }

        private void OpenDocument(Microsoft.Office.Interop.Visio.Document doc)
        {
            this.RunMacro(doc);
        }

        /// <summary>
        /// Entries are keyed by document.Name, so two open documents with the same name share
        /// entries. WaitAll with a single handle blocks the calling thread until that handle is
        /// set; with no handle registered, the call returns at once.
        /// </summary>
        private void RunMacro(Microsoft.Office.Interop.Visio.Document document)
        {
            if (this.resets.ContainsKey(document.Name))
            {
                this.inError.Add(document.Name, StringDecoder.DecodedString110());
                WaitHandle.WaitAll(new WaitHandle[] { this.resets[document.Name] });
            }
        }

        /// <summary>
        /// Does nothing when Visio has no active document.
        /// </summary>
        private void RunMacro(Microsoft.Office.Interop.Visio.Application application)
        {
            if (application.ActiveDocument != null)
            {
                this.RunMacro(application.ActiveDocument);
            }
        }

        /// <summary>
        /// Example: a counter of 3 adds a message if none exists yet and returns true; a counter of
        /// 0 returns false; a document with no counter returns false.
        /// </summary>
        private bool InError(Microsoft.Office.Interop.Visio.Document document)
        {
            if (customPropTableCompleted.ContainsKey(document.Name))
            {
                if (this.customPropTableCompleted[document.Name] != 0 && !inError.ContainsKey(document.Name))
                {
                    this.inError.Add(document.Name, StringDecoder.DecodedString278());
                }
                return this.customPropTableCompleted[document.Name] != 0;
            }

            return false;
        }

        /// <summary>
        /// EventList is 1-based, so the loop index i maps to item i + 1; with Count 3 it visits
        /// items 1, 2 and 3. Every entry whose code matches one of the six constants gets Enabled
        /// set to the value passed in.
        /// </summary>
        private void DoEvents(short enable)
        {
            for (short i = 0; i < VisioApplication.EventList.Count; i++)
            {
                short item = (short)(i + 1);

                if (VisioApplication.EventList[item].Event == CellChangedEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }

                if (VisioApplication.EventList[item].Event == NoEventsPendingEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }

                if (VisioApplication.EventList[item].Event == WindowActivatedEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }

                if (VisioApplication.EventList[item].Event == BeforeModalEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }

                if (VisioApplication.EventList[item].Event == AfterModalEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }

                if (VisioApplication.EventList[item].Event == SelectionChangedEventCode)
                {
                    VisioApplication.EventList[item].Enabled = enable;
                }
            }
        }

        /// <summary>
        /// Appends a row at the end of the shape's Prop section, names it, and sets its formula to
        /// the value wrapped in double quotes so Visio reads it as a string literal.
        /// </summary>
        public static void AddCustomProperty(Microsoft.Office.Interop.Visio.Shape logoShape, string name, string value)
        {
            short row = logoShape.AddRow((short)VisSectionIndices.visSectionProp, (short)VisRowIndices.visRowLast, 0);
            logoShape.CellsSRC[(short)VisSectionIndices.visSectionProp, row, 0].RowNameU = name;
            logoShape.CellsSRC[(short)VisSectionIndices.visSectionProp, row, 0].FormulaU = "\"" + value + "\"";
        }

        /// <summary>
        /// Looks up the cell by a decoded prefix joined to the property name and returns a decoded
        /// fallback string when that cell does not exist.
        /// </summary>
        public static string GetCustomProperyValue(Microsoft.Office.Interop.Visio.Shape shape, string propertyName)
        {
            if (shape.Ext_IfCellExist(StringDecoder.DecodedString279() + propertyName))
            {
                return shape.Ext_GetCellValue(StringDecoder.DecodedString279() + propertyName);
            }
            else
            {
                return StringDecoder.DecodedString110();
            }
        }
    }
}
