/*
 * Runs a round-trip check over a folder of BPMN JSON files: each file is converted and drawn into
 * a new Visio document, which is then exported back to JSON, and the two JSON texts are compared.
 * ImportJson and Export write their output beside the source as .Import and .Export files, and
 * CompareSourceExport reads those files, so the three steps must run in that order for each file.
 * Results go row by row to a non-modal test window, and Visio screen updates stay off for the
 * whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ActiveXHosts;
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Utils;
using EvsaNor.API;
using EvsaNor.BpmnImportExport.Import;
using EvsaNor.Forms;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;

namespace EvsaNor.Actions
{
    public class TestBpmnImportExportAction : AbstractClientAction
    {
        public TestBpmnImportExportAction(CommonGARLATORServiceClient client)
            : base(client)
        {
        }

        protected override void InternalRun()
        {

            ((VisioGarlatorServiceClient)Client).VisioApplication.ShowChanges = false;
            // The finally block turns screen updates back on even when the folder dialog is
            // cancelled or a step throws.
            try
            {
                VisioGarlatorServiceClient client = ((VisioGarlatorServiceClient)this.Client);

                FolderBrowserDialog dir = new FolderBrowserDialog();
                dir.SelectedPath = @"C:\Users\tester\Desktop\bpmn_model_test";
                if (dir.ShowDialog() == DialogResult.OK)
                {
                    var subFiles = GetSubFiles(dir.SelectedPath);
                    TestBpmnImportExportWindow win = new TestBpmnImportExportWindow();
                    win.Show();
                    win.FormClosed += win_FormClosed;

                    foreach (var subFile in subFiles)
                    {
                        // The search pattern matches case-insensitively, but this check is
                        // case-sensitive, so a file such as A.JSON is listed and then skipped.
                        if (subFile.Substring(subFile.Length - 5) != @".json")
                            continue;
                        // Slots: 1 is the file path, 2 the import result, 3 the export result, 4
                        // is set to F only when the comparison finds a difference, and 5 holds the
                        // last error or difference text.
                        string[] logs = new string[6];
                        logs[1] = subFile;
                        Microsoft.Office.Interop.Visio.Document vdoc = null;
                        try
                        {
                            vdoc = ImportJson(subFile);
                            logs[2] = "T";
                        }
                        catch (Exception ex)
                        {
                            logs[2] = "F";
                            logs[5] = ex.Message + "\n" + ex.StackTrace;
                        }

                        try
                        {
                            // Export runs only after a successful import, so after a failed import
                            // slot 3 stays null and the comparison below is skipped.
                            if (logs[2] == "T")
                            {
                                Export(subFile, vdoc);
                                logs[3] = "T";
                            }
                        }
                        catch (Exception ex)
                        {
                            logs[3] = "F";
                            logs[5] = ex.Message + "\n" + ex.StackTrace;
                        }
                        if (logs[2] != "F" && logs[3] != "F")
                        {
                            string cmpRst = CompareSourceExport(subFile);
                            // A non-empty result from the comparer is taken as a difference
                            // between the imported and exported JSON.
                            if (cmpRst != string.Empty)
                            {
                                logs[4] = "F";
                                logs[5] = cmpRst;
                            }
                        }
                        win.LogTest(logs);
                    }
                }
            }
            finally
            {
                ((VisioGarlatorServiceClient)this.Client).VisioApplication.ShowChanges = true;
            }
               
        }

        private string CompareSourceExport(string sourceFile)
        {
            string exportContent = File.ReadAllText(sourceFile + ".Export");
            string importContent = File.ReadAllText(sourceFile + ".Import");
            string result = JsonCompare.DoCompare(importContent, exportContent);
            return result;
        }

        void win_FormClosed(object sender, FormClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// Walks the tree depth first and shares one list through the recursion, so a folder's own
        /// files come before those of its subfolders; only the array from the outermost call is
        /// used.
        /// </summary>
        private string[] GetSubFiles(string dir, List<string> files = null)
        {
            if (files == null)
                files = new List<string>();
            files.AddRange(Directory.GetFiles(dir, "*.json"));
            foreach (string subDir in Directory.GetDirectories(dir))
            {
                GetSubFiles(subDir, files);
            }
            return files.ToArray();
        }
        private void Export(string sourceFileName, Microsoft.Office.Interop.Visio.Document vDoc)
        {

            var doc = new BpmnDocumentExporter(vDoc);
            var result = JsonConvert.SerializeObject(doc.ExportDocument());
            File.WriteAllText(sourceFileName + ".Export", result);
            // Marking the document saved lets Close discard it without a save prompt.
            vDoc.Saved = true;
            vDoc.Close();
        }

        private Microsoft.Office.Interop.Visio.Document ImportJson(string sourceFileName)
        {
            string bpmn = File.ReadAllText(sourceFileName);
            FormatConverter f = new FormatConverter(this.Client, string.Empty, bpmn, true);
            // The converter runs as a modal dialog, and its ConvertedFile text is read only after
            // the dialog returns.
            f.ShowDialog();
            BpmnJsonImportDoc doc = new BpmnJsonImportDoc(f.ConvertedFile);
            File.WriteAllText(sourceFileName + ".Import", f.ConvertedFile);
            f.Close();

            string templatePath = ZenvoNia.Models.Configuration.Instance.GetAppValue("DefaultTemplatePath");
            var vDoc = ((VisioGarlatorServiceClient)Client).VisioApplication.Documents.Add(Path.Combine(templatePath, "BPMN.vst"));
            
            EvsaNor.Utils.VisioMacroUtil.OpenStencilWindows20(vDoc.Application,
                    ZenvoNia.Models.Configuration.Instance);
            // Pumps window messages until Visio reports an active document, so the conversion
            // below does not start before the new document is ready.
            while (((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument == null)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            doc.ConvertToVisioDocument(vDoc);

            return vDoc;
        }
    }
}
