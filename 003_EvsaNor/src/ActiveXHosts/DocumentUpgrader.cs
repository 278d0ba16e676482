/*
 * Upgrades Visio documents by running upgrade steps, found by reflection in one namespace, whose
 * target version is newer than the version stored in the document. A single instance, made by
 * Create and fetched by GetInstance, holds the service client, a stencil set handed to every step
 * and the documents the user chose not to upgrade. UpgradeDocument compares the newest step
 * version with the document's version and asks the user unless the silent-upgrade cell says true.
 * Documents below major version 4 go to the older upgrade script. Newer ones go to
 * UpgradeCurrentDocumentIfNeeded, which runs each step in ascending order over the document sheet,
 * the masters and the pages, and then writes that step's version into the document.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using ZenvoNia.Models;
using EvsaNor.Upgrade;
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Utils;
using System.Collections.Generic;
using EvsaNor.ActiveXControls.Editor;
using ZenvoNia.Utils;
using ZenvoNia.API;
using ZenvoNia.Forms;


[assembly: AssemblyVersion("5.0.0.0")]

namespace ActiveXHosts
{
    using Configuration = ZenvoNia.Models.Configuration;

    internal class DocumentUpgrader
    {
        #region Singleton Pattern
        /// <summary>
        /// Throws when Create has not yet run, so Create must be called once before any other
        /// caller asks for the instance.
        /// </summary>
        public static DocumentUpgrader GetInstance()
        {
            if (instance == null)
                throw new Exception(Resources.VisioModuleManagerIsNotInitialized);

            return instance;
        }

        /// <summary>
        /// Only one call can succeed. A second call throws, so the client given first is kept for
        /// the life of the process.
        /// </summary>
        public static DocumentUpgrader Create(CommonGARLATORServiceClient client)
        {
            if (instance != null)
                throw new Exception(Resources.VisioModuleManagerIsAlreadyInitialized);

            instance = new DocumentUpgrader(client);
            return GetInstance();
        }
        #endregion

        #region private Properties

        private CommonGARLATORServiceClient client;
        /// <summary>
        /// Built anew by UpgradeCurrentDocumentIfNeeded before UpgradeMasters runs, because
        /// UpgradeMasters reports to it and would fail if it had never been set.
        /// </summary>
        private ProgressForm progress;
        static DocumentUpgrader instance;
        /// <summary>
        /// Made once in the constructor and passed to every UpgradeToThisVersion call. It is
        /// disposed at the end of UpgradeDocument.
        /// </summary>
        private NewStencils stencils;

        /// <summary>
        /// Holds documents for which the user answered No. UpgradeOpenDocuments skips them, and
        /// this class only ever adds to the list.
        /// </summary>
        private List<Document> upgradeNotNeeded
        {
            get
            {
                return upgradeNotNeededInt;
            }
            set
            {
                upgradeNotNeededInt = value;
            }
        }

        List<Document> upgradeNotNeededInt;
        #endregion

        private DocumentUpgrader(CommonGARLATORServiceClient client)
        {
            this.client = client;
            upgradeNotNeeded = new List<Document>();
            this.stencils = new NewStencils();
        }

        public void UpgradeDocument(Document doc)
        {
            // The highest ToVersionId among all step types, or the initial version constant when
            // no step is higher.
            Version preferedVersion = this.GetLatestVersion();
            Version currentDiagramVersion = VisioMacroUtil.GetDocVersion(doc);
            // Silent only when the cell exists and its value equals the TRUE constant. A missing
            // cell means the user is asked.
            bool keepSilence = doc.DocumentSheet.Ext_IfCellExist(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE)
                && doc.DocumentSheet.Ext_GetCellValue(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE) == MasterName.TRUE;

            //Check if upgrade is needed
            if (preferedVersion.CompareTo(currentDiagramVersion) > 0)
            {
                bool doUpgrade = true;

                //before upgrade ask a question
                if (keepSilence == false)
                {
                    // The question names the document, its current version and the target version.
                    // Any answer other than Yes counts as No.
                    doUpgrade = System.Windows.Forms.MessageBox.Show(Resources.VisioUpgradeMessage1
                        + doc.Name
                        + Resources.VisioUpgradeMessage2
                        + currentDiagramVersion
                        + Resources.VisioUpgradeMessage3
                        + preferedVersion
                        + Resources.VisioUpgradeMessage4,
                        Configuration.Instance.GetAppValue(ApplicationConstant.APPLICATION_NAME),
                        MessageBoxButtons.YesNo) == DialogResult.Yes;

                    if (doUpgrade == false)
                    {
                        // Recording the refusal keeps UpgradeOpenDocuments from asking about this
                        // document again.
                        this.upgradeNotNeeded.Add(doc);
                    }
                }

                // When silent, doUpgrade was never changed from true, so either side of the test
                // lets the upgrade run.
                if (keepSilence || doUpgrade == true)
                {
                    // Documents at major version 3 or lower, for example 3.9, go through the older
                    // script instead of the reflection-based steps.
                    if (currentDiagramVersion.Major < 4)
                    {
                        //Check if this environment can't upgrade diagrams older than version 4
                        bool isSupportedVersion = doc.Application.Version.StartsWith(VisioConstant.VISIO_14);
                        if (isSupportedVersion)
                        {
                            GARLATORMessageBox.Show(Resources.UpgradesAreNotSupportedForThisEnvironment, false);
                            return;
                        }
                        else
                        {
                            //keep a row with keepSilentUpgrade
                            if (!doc.DocumentSheet.Ext_IfCellExist(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE))
                            {
                                // Before the older script runs, the document gets a silent-upgrade
                                // row whose formula is the FALSE constant, if it has none yet.
                                doc.DocumentSheet.AddNamedRow((short)VisSectionIndices.visSectionProp, MasterName.SILENT_UPGRADE, 0);
                                doc.DocumentSheet.Ext_GetCell(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE).FormulaU = MasterName.FALSE;
                            }


                            //Upgrade till version 4
                            OldUpgradeScript oldUpgrade = new OldUpgradeScript(client);
                            // The client is passed both to the constructor and to the call.
                            oldUpgrade.UpgradeTillVersion4(doc, client);
                        }
                    }
                    else
                    {
                        //Newer upgrades
                        this.UpgradeCurrentDocumentIfNeeded(doc);

                        //Clear SilentUpgrade cell, in case the drawing was getting saved with noPages or empty
                        if (doc.DocumentSheet.Ext_IfCellExist(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE))
                        {
                            // The row index is taken from the cell itself, so the row is removed
                            // wherever it sits in the property section.
                            doc.DocumentSheet.DeleteRow((short)VisSectionIndices.visSectionProp, doc.DocumentSheet.Ext_GetCell(PropertyValues.DocumentPropertyKeys.SILENT_UPGRADE).Row);
                        }
                    }
                }
            }

            //Dispose of the stencils
            stencils.Dispose();
        }

        /// <summary>
        /// This is the main Upgrade procesure
        /// it will go through masters and shapes in diagrams and will call "upgrade" method of IUpgradeToThisVersion interface implementations
        /// </summary>
        /// <param name="doc"></param>
        private void UpgradeCurrentDocumentIfNeeded(Document doc)
        {
            // Reads the document version again, then builds the list of steps newer than it. An
            // empty list returns before any progress form is shown.
            int totalCount = 0;
            Version currentDiagramVersion = VisioMacroUtil.GetDocVersion(doc);
            List<UpgradeToVersionBase> versionList = this.GetNeededUpgradeVersionList(currentDiagramVersion);

            if (versionList.Count == 0)
            {
                //no upgrade is nedded
                return;
            }

            //sort the upgrades based on their version
            versionList = versionList.OrderBy(u => u.ToVersionId).ToList();
            // Only masters drive the progress total. For example, 12 masters and 3 steps give 36
            // ticks; pages add none.
            totalCount += doc.Masters.Count * versionList.Count;

            //show progress form
            progress = new ProgressForm(totalCount, Resources.UpgradeingDocument + doc.Name);
            progress.Show();

            // Steps run in ascending ToVersionId order, each over the sheet, masters and pages,
            // and then record their version. For steps 5.1 and 5.2 the document ends at 5.2. If a
            // step throws, the version stays at the last step that finished.
            foreach (UpgradeToVersionBase versionUpgrade in versionList)
            {
                versionUpgrade.UpgradeDocument(doc.DocumentSheet);
                this.UpgradeMasters(doc, versionUpgrade);
                this.UpgradePages(doc, versionUpgrade);

                // We are going to set document version to the highest version of the upgrades passed
                this.SetDocumentVersion(doc.DocumentSheet, versionUpgrade.ToVersionId.ToString());
            }
        }

        /// <summary>
        /// Each master is opened as an editing copy and closed again, which the Visio API uses to
        /// commit edits. If the first shape's drop-event formula contains BEGIN_MASTERS_LIST, the
        /// master is treated as a bundle: every sub-shape is upgraded under the master name parsed
        /// from its NameU. Otherwise the first shape is upgraded under the master's own name.
        /// </summary>
        private void UpgradeMasters(Document doc, UpgradeToVersionBase versionUpgrade)
        {
            Masters masters = doc.Masters;
            foreach (Master master in masters)
            {
                // Notify progress bar
                progress.ProgressHappened(1, Resources.UpgradeingMaster + master.Ext_GetName());

                Master masterOpened = master.Open();
                // Visio collections are 1-based, so this is the first shape. The master must
                // contain at least one shape.
                Shape ganttMasterShape = masterOpened.Shapes[1];
                string shapeBundleName = ganttMasterShape.CellsSRC[(short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowEvent, (short)VisCellIndices.visEvtCellDrop].FormulaU;

                if (shapeBundleName.Contains(MasterName.BEGIN_MASTERS_LIST))
                {
                    // Run upgrades on the sub-shapes of the master shape
                    foreach (Shape shape in ganttMasterShape.Shapes)
                    {
                        var shapeMasterName = VisioMacroUtil.GetMasterNameFromName(shape.NameU);
                        versionUpgrade.UpgradeToThisVersion(shapeMasterName, shape, stencils);
                    }
                }
                else
                {
                    string mastername = master.Ext_GetName();
                    versionUpgrade.UpgradeToThisVersion(mastername, ganttMasterShape, stencils);
                }
                masterOpened.Close();
            }
        }

        /// <summary>
        /// Upgrade Shapes on Pages
        /// Get the Page Sheet of the current page
        /// Run the Upgrader to upgrade Page Sheet
        /// Iterate over shapes, upgrade shapes without a master and call ShapeInPageUpGrade for each shape
        /// </summary>
        private void UpgradePages(Document doc, UpgradeToVersionBase versionUpgrade)
        {

            foreach (Page page in doc.Pages)
            {
                //Upgrade Page Sheet
                versionUpgrade.UpgradeToThisVersion(GlobalConstants.PAGE_MASTER_NAME, page.PageSheet, stencils);
                foreach (Shape shape in page.Shapes)
                {
                    string mastername;

                    // Shapes based on a master take its name and are not passed to
                    // UpgradeToThisVersion here, since UpgradeMasters has already handled their
                    // master.
                    if (shape.Master != null)
                    {
                        mastername = shape.Ext_GetMasterName();
                    }
                    else
                    {
                        // Shapes without a master take a name parsed from Name, not NameU. A blank
                        // result skips UpgradeToThisVersion, but ShapeInPageUpGrade below still
                        // receives it.
                        mastername = VisioMacroUtil.GetMasterNameFromName(shape.Name);
                        if (!string.IsNullOrWhiteSpace(mastername))
                        {
                            versionUpgrade.UpgradeToThisVersion(mastername, shape, stencils);
                        }
                    }
                    //Upgrade shape, eg Add Rows or Property or other anything that shape needs.
                    versionUpgrade.ShapeInPageUpGrade(mastername, shape);
                }
            }
        }

        /// <summary>
        /// Upgrades every open document that the user has not declined to upgrade
        /// </summary>
        public void UpgradeOpenDocuments()
        {
            // The client must be a VisioGarlatorServiceClient, or the cast throws. Documents that
            // were not declined may still prompt inside UpgradeDocument.
            foreach (Document item in ((VisioGarlatorServiceClient)client).VisioApplication.Documents)
            {
                if (this.upgradeNotNeeded.Contains(item) == false)
                    this.UpgradeDocument(item);
            }
        }

        private List<UpgradeToVersionBase> GetNeededUpgradeVersionList(Version lastUpgradedVersion)
        {
            List<UpgradeToVersionBase> result = new List<UpgradeToVersionBase>();
            List<Type> versionTypes = this.GetUpgradeVersionsTypes();

            for (int i = 0; i < versionTypes.Count; i++)
            {
                // Every type in the namespace needs a parameterless constructor and must derive
                // from UpgradeToVersionBase, or creation or the cast throws.
                UpgradeToVersionBase version = (UpgradeToVersionBase)Activator.CreateInstance(versionTypes[i]);

                //Check the version
                if (version.ToVersionId.Major > lastUpgradedVersion.Major
                    || (version.ToVersionId.Major == lastUpgradedVersion.Major && version.ToVersionId.Minor > lastUpgradedVersion.Minor)
                    || (version.ToVersionId.Major == lastUpgradedVersion.Major && version.ToVersionId.Minor == lastUpgradedVersion.Minor && version.ToVersionId.Build > lastUpgradedVersion.Build))
                {
                    result.Add(version);
                }
            }

            result = result.OrderByDescending(u => u.ToVersionId.Major).ThenByDescending(u => u.ToVersionId.Minor).ThenByDescending(u => u.ToVersionId.Build).ToList();
            return result;
        }

        private Type[] GetTypesInNamespace(Assembly assembly, string nameSpace)
        {
            // Ordinal equality on the namespace, so types in nested namespaces are not included.
            return assembly.GetTypes().Where(t => String.Equals(t.Namespace, nameSpace, StringComparison.Ordinal)).ToArray();
        }

        /// <summary>
        /// Gets the latest available version using reflection
        /// </summary>
        public Version GetLatestVersion()
        {
            List<Type> versionTypes = this.GetUpgradeVersionsTypes();

            Version version = new Version(VersionConstant.INITIAL_UPGRADE_VERSION);
            foreach (var item in versionTypes)
            {
                UpgradeToVersionBase upgradeToVersion = (UpgradeToVersionBase)Activator.CreateInstance(item);
                if (upgradeToVersion.ToVersionId.CompareTo(version) > 0)
                {
                    version = upgradeToVersion.ToVersionId;
                }
            }

            return version;
        }

        /// <summary>
        /// Gets all types of the upgrade namespace that are not compiler generated
        /// </summary>
        private List<Type> GetUpgradeVersionsTypes()
        {
            // Searches only the assembly that contains this class. Compiler-generated types, such
            // as lambda closures, sit in the same namespace and are not upgrade steps, so they are
            // removed before the instances are created.
            List<Type> result = this.GetTypesInNamespace(Assembly.GetExecutingAssembly(), GlobalConstants.UPGRADE_NAMESPACE_NAME).ToList();
            result.RemoveAll(t => t.IsDefined(typeof(CompilerGeneratedAttribute), false));
            return result;
        }

        /// <summary>
        /// Makes sure the version cell exists, then resets it to the initial formula when its value
        /// is empty, equals the NULL constant or contains VERSION_SEPARATOR. It then splits the
        /// value on ';', replaces the second part with the new version and writes the parts back
        /// joined by ARRAY_SEPARATOR inside quotation marks. For example, "x;4.0" with "5.2" gives
        /// parts x and 5.2. A value without ';' has no second part, so the assignment throws.
        /// </summary>
        private void SetDocumentVersion(Shape documentSheet, string version)
        {
            if (!documentSheet.Ext_IfCellExist(GlobalConstants.DOCUMENT_VISIO_VERSION))
            {
                documentSheet.AddNamedRow((short)VisSectionIndices.visSectionProp, MasterName.DOCUMENT__VISIO_VERSION, 0);
                documentSheet.Ext_GetCell(GlobalConstants.DOCUMENT_VISIO_VERSION).FormulaU = string.Empty;
            }

            string currentVersion = documentSheet.Ext_GetCellValue(GlobalConstants.DOCUMENT_VISIO_VERSION);
            if (currentVersion.Contains(VersionConstant.VERSION_SEPARATOR) || currentVersion == GlobalConstants.EMPTY_STRING || currentVersion == GlobalConstants.NULL)
            {
                documentSheet.Ext_GetCell(GlobalConstants.DOCUMENT_VISIO_VERSION).FormulaU = VersionConstant.INITIAL_VERSION_FORMULA;
                currentVersion = documentSheet.Ext_GetCellValue(GlobalConstants.DOCUMENT_VISIO_VERSION);
            }

            string[] array = currentVersion.Split(new char[] { ';' });
            array[1] = version;
            documentSheet.Ext_GetCell(GlobalConstants.DOCUMENT_VISIO_VERSION).FormulaU = GlobalConstants.DOUBLE_QUOTATION_MARK + String.Join(GlobalConstants.ARRAY_SEPARATOR, array) + GlobalConstants.DOUBLE_QUOTATION_MARK;
        }
    }
}
