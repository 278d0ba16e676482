/*
 * Acts as the Office ribbon callback object for the Visio add-in. Office asks it for the ribbon
 * XML, then calls back per control for labels, pressed, visible and enabled states and dynamic
 * menu content, and to run button actions. Most handlers pass a command string to a
 * QueueMarkerEventAction; others build a dedicated action or call VisioMacroUtil on the active
 * window's selection. The three properties must already be set when Office calls GetCustomUI and
 * Ribbon_Load, which use them at once. Invalidate refreshes the cached user, makes Office re-query
 * every callback and attaches or detaches the shape-added handler according to the licence.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvsaNor.Actions;
using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Managers;
using EvsaNor.Utils;
using Microsoft.Office.Core;
using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;
using EvsaNor.BpmnImportExport;
using ZenvoNia.Models;
using ZenvoNia.Actions;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using App.Text;
using BrowserLinks;
using Configuration;

namespace EvsaNor.Toolbar
{
    /// <summary>
    /// Office calls these public methods through COM by the names written in the ribbon XML, so
    /// they have no callers in code, and their names and signatures must match that XML.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [ComVisible(true)]
    [Obfuscation(Exclude = true)]
    public class VisioRibbon : IRibbonExtensibility
    {
        #region local_variables
        //local variables.
        UserInfo _userInfo = null;
        /// <summary>
        /// Supplies user, product, licence, service and link state for nearly every callback, and
        /// raises the login-cache event that Ribbon_Load subscribes to.
        /// </summary>
        VisioGarlatorServiceClient _client = null;
        Microsoft.Office.Interop.Visio.Application _visioApplication = null;
        /// <summary>
        /// Null until Ribbon_Load runs; Invalidate checks for null, so it can be called before the
        /// ribbon has loaded.
        /// </summary>
        IRibbonUI _ribbon = null;
        /// <summary>
        /// Source of the app values formatted into the ribbon XML and used as the tab id, and of
        /// the user value checked by OpenBpSimEditor.
        /// </summary>
        ZenvoNia.Models.Configuration _configuration;
        #endregion local_variables

        #region properties
        public ZenvoNia.Models.Configuration ConfigurationProp
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public VisioGarlatorServiceClient Client
        {
            get { return _client; }
            set { _client = value; }
        }

        public Microsoft.Office.Interop.Visio.Application VisioApplication
        {
            get { return _visioApplication; }
            set { _visioApplication = value; }
        }
        #endregion properties

        #region public_methods

        /// <summary>
        /// Set the XML needed to define the Ribbon.
        /// </summary>
        /// <param name="ribbonId"></param>
        /// <returns></returns>
        public string GetCustomUI(string ribbonId)
        {

            // The ribbon XML is joined from decoded fragments in a fixed order, and some fragments
            // (Qw, qA) are appended more than once, so both the order and the repeats are part of
            // the markup.
            string ribbonString = StringDecoder.Qr();
            ribbonString += StringDecoder.QS();
            ribbonString += StringDecoder.Qs();
            ribbonString += StringDecoder.QT();
            ribbonString += StringDecoder.Qt();
            ribbonString += StringDecoder.QU();
            ribbonString += StringDecoder.Qu();
            ribbonString += StringDecoder.QV();
            ribbonString += StringDecoder.Qv();
            ribbonString += StringDecoder.QW();
            ribbonString += StringDecoder.Qw();
            ribbonString += StringDecoder.QX();
            ribbonString += StringDecoder.Qx();
            ribbonString += StringDecoder.QY();
            ribbonString += StringDecoder.Qw();
            ribbonString += StringDecoder.Qy();
            ribbonString += StringDecoder.QZ();
            ribbonString += StringDecoder.Qz();
            ribbonString += StringDecoder.qA();
            ribbonString += StringDecoder.qa();
            ribbonString += StringDecoder.qB();
            ribbonString += StringDecoder.qb();
            ribbonString += StringDecoder.qA();
            ribbonString += StringDecoder.qC();
            ribbonString += StringDecoder.qc();
            ribbonString += StringDecoder.qA();
            ribbonString += StringDecoder.qD();
            ribbonString += StringDecoder.Qw();
            ribbonString += StringDecoder.qd();
            ribbonString += StringDecoder.qE();

            // string.Format replaces {0} and {1} in the joined XML with two app configuration
            // values; any literal brace in the fragments must be doubled, or Format throws a
            // FormatException.
            return string.Format(ribbonString, _configuration.GetAppValue(StringDecoder.qe()),
                                                _configuration.GetAppValue(StringDecoder.hF()));
        }

        /// <summary>
        /// After loading set the Visio Ribbon reference,
        /// also register to when the login cache is cleared so that
        /// the Ribbon can re-populate itself.
        /// </summary>
        /// <param name="ribbon"></param>
        public void Ribbon_Load(IRibbonUI ribbon)
        {
            // Kept so that Invalidate can later ask Office to refresh the ribbon.
            _ribbon = ribbon;
            // register to when login is cleared, so we can update the ribbon.
            _client.OnLoginCacheCleared += OnLoginCacheCleared;

            // Only when Visio's command line contains a particular switch is the add-in's tab
            // activated on load, by a configured id and a fixed namespace string.
            if (_visioApplication.CommandLine.Contains(StringDecoder.Hy())) 
            {
                ribbon.ActivateTabQ(_configuration.GetAppValue(StringDecoder.qe()), StringDecoder.qF());
            }
        }

        /// <summary>
        /// Used to determine the "PRESSED" state of the toggle buttons in the Ribbon.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool GetPressed(Microsoft.Office.Core.IRibbonControl control)
        {
            // Each toggle id is matched against control.Id in turn. The first three also require
            // an active document, because their lookups are made on that document.
            if (StringDecoder.qf().Equals(control.Id) && null != _visioApplication.ActiveDocument)
            {
                return CommentsWindow.HasCommentsWindow(_visioApplication.ActiveDocument);
            }
            else if (StringDecoder.qG().Equals(control.Id) && null != _visioApplication.ActiveDocument)
            {
                // Creation mode is read from the comment manager singleton, not from the active
                // document.
                return VisioCommentManager.Instance.IsInCreationMode;
            }
            else if (StringDecoder.qg().Equals(control.Id) && null != _visioApplication.ActiveDocument)
            {
                return PafEditorWindow.HasPafWindow(_visioApplication.ActiveDocument);
            }
            else if (StringDecoder.qH().Equals(control.Id))
            {
                // This branch has no active-document check and passes ActiveDocument as it stands.
                return AcceleratorsWindow.HasAcceleratorWindow(_visioApplication.ActiveDocument);
            }
            else
            {
                // Any id not matched above is reported as not pressed.
                return false;
            }
        }

        /// <summary>
        /// Used to display labels in the ribbon for the User Information.
        /// If the user has not logged in yet, it will display a message,
        /// if we are currently logging in, it'll display another message.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetLabel(Microsoft.Office.Core.IRibbonControl control)
        {
            // Both texts start from the same default, which is also what an unmatched control id
            // receives at the end.
            string mode = StringDecoder.DecodedString110();
            string userName = StringDecoder.DecodedString110();
            // These labels read the cached _userInfo, so they show the user as of the last
            // Invalidate. While the client is initializing, the cached display name is kept if
            // there is one.
            if (_client.Initializing)
            {
                userName = (null != _userInfo) ? _userInfo.DisplayName : StringDecoder.DecodedString110();
                mode = StringDecoder.RD();
            }
            else
            {
                // With a cached user the mode text depends on _userInfo.Online. With no user it
                // uses the same text as an offline user.
                if (null != _userInfo)
                {
                    userName = _userInfo.DisplayName;
                    mode = (_userInfo.Online) ? StringDecoder.Rd() : StringDecoder.Jc();
                }
                else
                {
                    userName = StringDecoder.DecodedString110();
                    mode = StringDecoder.Jc();
                }
            }
            // Both texts are computed on every call, and control.Id picks which one is returned.
            if (StringDecoder.RE().Equals(control.Id))
            {
                return userName;
            }
            if (StringDecoder.Re().Equals(control.Id))
            {
                return mode;
            }
            // The product subscription label shows one of two texts. The second is used only when
            // a cached user holds a subscription for the product's SKU.
            if (StringDecoder.qK().Equals(control.Id))
            {
                return (null == _userInfo || !_userInfo.HasSubscription(_client.Product.GetProductSKU())) ?
                            StringDecoder.dr() : StringDecoder.EA();

            }
            // Same choice as above, for a fixed SKU instead of the product's own.
            if (StringDecoder.qJ().Equals(control.Id))
            {
                return (null == _userInfo || !_userInfo.HasSubscription(StringDecoder.dt())) ?
                           StringDecoder.RF() : StringDecoder.Rf();

            }
            return StringDecoder.DecodedString110();
        }

        /// <summary>
        /// Opens the about dialog.
        /// </summary>
        /// <param name="control"></param>
        public void ShowAboutDialog(Microsoft.Office.Core.IRibbonControl control)
        {
            // Like most handlers here, this only passes a command string to
            // QueueMarkerEventAction, and the string alone decides what runs.
            QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.Ik());
            action.Run();
        }

        public void ShowAboutSimulation(IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.IL());
            action.Run();
        }

        /// <summary>
        /// Either creates a new comments window or destroys it.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="isPressed"></param>
        public void ShowComments(Microsoft.Office.Core.IRibbonControl control, bool isPressed)
        {
            // isPressed is the toggle's new state, so pressing and releasing send two different
            // command strings.
            if (isPressed)
            {
                QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.If());
                action.Run();
            }
            else
            {
                QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.IG());
                action.Run();
            }
        }

        /// <summary>
        /// Attempts to login with current Username and Password.
        /// </summary>
        /// <param name="control"></param>
        public void ActivateModeler(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.Ij());
            action.Run();
        }
        /// <summary>
        /// Opens the BP Website.
        /// </summary>
        /// <param name="control"></param>
        public void BuySubscription(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.hv());
            action.Run();
            // Invalidate runs after the action so that labels and visibility pick up any change to
            // the user's subscriptions.
            Invalidate();
        }
        /// <summary>
        /// Creates a new diagram, based on a template, and a prompted name.
        /// </summary>
        /// <param name="control"></param>
        public void CreateNewDiagram(Microsoft.Office.Core.IRibbonControl control)
        {
            // LogMessage gets two arrays of equal length. Every log call in this class passes the
            // same first array, and the second array varies in its first item; only
            // OpenBpSimEditor's no-subscription branch also changes its second item.
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.RG(), StringDecoder.Eb() });
            CreateNewDiagramAction action = new CreateNewDiagramAction(_client);
            action.Run();
        }



        /// <summary>
        /// Displays the Help Window
        /// </summary>
        /// <param name="control"></param>
        public void ShowHelp(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.Im());
            action.Run();
        }
        /// <summary>
        /// Displays the Feedback Window
        /// </summary>
        /// <param name="control"></param>
        public void ShowFeedback(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.qQ(), StringDecoder.Eb() });
            ShowFeedbackAction action = new ShowFeedbackAction(_client);
            action.Run();
        }
        /// <summary>
        /// Displays the BPMN Quick Reference Sheet, if available.
        /// </summary>
        /// <param name="control"></param>
        public void ShowBpmnQuickReference(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.Rg(), StringDecoder.Eb() });
            LinkBrowserAction action = new LinkBrowserAction(_client);
            action.Run();
        }
        /// <summary>
        /// Displays or hides the Accelerators Window
        /// </summary>
        /// <param name="control"></param>
        public void ShowAccelerators(Microsoft.Office.Core.IRibbonControl control, bool isPressed)
        {
            // Opening and closing the accelerators window use separate command strings, chosen by
            // the toggle's new state.
            if (isPressed)
            {
                QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.Iq());
                action.Run();
            }
            else
            {
                QueueMarkerEventAction action = new QueueMarkerEventAction(_client.VisioApplication, StringDecoder.Ir());
                action.Run();
            }
        }

        public void ShowUserPreferences(Microsoft.Office.Core.IRibbonControl control)
        {
            // Unlike the earlier handlers, this one gives the action _visioApplication instead of
            // _client.VisioApplication; the remaining marker handlers do the same.
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.IM());
            action.Run();
        }

        public void CreateNewSubProcess(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.RH(), StringDecoder.Eb() });
            // Visio selection indexes start at 1, so Selection[1] is the first selected shape;
            // with an empty selection this access fails.
            if (VisioMacroUtil.IsExpandedSubProcess(_visioApplication.ActiveWindow.Selection[1]))
            {
                List<Microsoft.Office.Interop.Visio.Shape> shapes = null;
                Microsoft.Office.Interop.Visio.Shape selectedShape = _visioApplication.ActiveWindow.Selection[1];
                shapes = VisioMacroUtil.GetShapesWithin(selectedShape);
                // The expanded shape is added after the shapes it contains, and it is also passed
                // as the source shape, so the new sub-process is built from both.
                shapes.Add(selectedShape);
                VisioMacroUtil.CreateSubProcessFromShapes(_visioApplication, selectedShape, shapes);
                // The original shape is deleted only after CreateSubProcessFromShapes returns,
                // because that call receives the shape as an argument.
                selectedShape.Delete();
            }
            else
            {
                VisioMacroUtil.CreateNewSubProcess(_visioApplication.ActiveWindow.Selection[1]);
            }
        }

        public void CreateSubProcessFromSelection(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.Rh(), StringDecoder.Eb() });
            // ToShapes fills the list from the whole selection. The null source shape sets this
            // apart from the expanded-shape path in CreateNewSubProcess.
            List<Microsoft.Office.Interop.Visio.Shape> shapes = new List<Microsoft.Office.Interop.Visio.Shape>();
            VisioMacroUtil.ToShapes(_visioApplication.ActiveWindow.Selection, shapes);
            VisioMacroUtil.CreateSubProcessFromShapes(_visioApplication, null, shapes);
        }

        public void UnlinkSubProcess(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.RI(), StringDecoder.Eb() });
            VisioMacroUtil.UnlinkSubProcess(_visioApplication.ActiveWindow.Selection[1]);
        }

        public void LinkToAnotherPage(Microsoft.Office.Core.IRibbonControl control)
        {
            // The using block disposes the dialog. The link is made only on OK, from the file and
            // page names the picker returns.
            using (PagePicker picker = new PagePicker(_client))
            {
                if (picker.ShowDialog() == DialogResult.OK)
                {
                    VisioMacroUtil.LinkToAnotherFile(_visioApplication.ActiveWindow.Selection[1], picker.FileName, picker.PageName);
                }
            }
        }

        public void LinkToExistingSubProcess(Microsoft.Office.Core.IRibbonControl control)
        {
            _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.Ri(), StringDecoder.Eb() });
            // The target sub-process is carried in control.Tag of the clicked menu item.
            VisioMacroUtil.LinkToExistingSubProcess(_visioApplication.ActiveWindow.Selection[1], control.Tag);
        }


        public void OpenBpSimEditor(Microsoft.Office.Core.IRibbonControl control, bool isPressed)
        {
            // Access is granted by a cached subscription for a fixed SKU, or by a user
            // configuration value equal to a fixed string. With no cached user, only the
            // configuration path can grant it.
            bool hasSubscription = (null != _userInfo && _userInfo.HasSubscription(StringDecoder.dt())) || StringDecoder.DecodedString96().Equals(_configuration.GetUserValue(StringDecoder.Ec(), StringDecoder.DecodedString99()));
            //open up the editor OR show a prompt to buy subscription
            if (hasSubscription)
            {
                _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                               new string[] { StringDecoder.ED(), StringDecoder.Eb() });
                OpenPafEditorAction action = new OpenPafEditorAction(_visioApplication, _client, StringDecoder.Ed());
                action.Run();
            }
            else
            {
                // This log entry differs from the others in its second value, which marks the
                // no-subscription branch.
                _client.LogMessage(new string[] { StringDecoder.Ea(), StringDecoder.DecodedString92() },
                           new string[] { StringDecoder.ED(), StringDecoder.RJ() });
                // The false flag here and the true flag in BuyBpSimSubscription are the only
                // difference between these two ConfiguredClientAction calls; Invalidate follows
                // each one.
                ConfiguredClientAction action = new ConfiguredClientAction(_client, _configuration, false);
                action.Run();
                Invalidate();
            }

        }

        public void AddComment(Microsoft.Office.Core.IRibbonControl control, bool isPressed)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.IN());
            action.Run();
        }

        public void ExecuteService(Microsoft.Office.Core.IRibbonControl control)
        {
            // The command is a fixed prefix followed by control.Tag, so one callback serves every
            // service button whose tag names a service.
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.Rj() + control.Tag);
            action.Run();
        }

        public void ExportToBpmn(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.IT());
            action.Run();
        }

        public void TestBpmnImportExport(Microsoft.Office.Core.IRibbonControl control)
        {
            TestBpmnImportExportAction action = new TestBpmnImportExportAction(_client);
            action.Run();
        }

        public void SaveAsImage(Microsoft.Office.Core.IRibbonControl control)
        {
            // The clicked control's Tag is passed unchanged to the action.
            SaveAsImageAction action = new SaveAsImageAction(_client, control.Tag);
            action.Run();
        }

        public void BuyBpSimSubscription(Microsoft.Office.Core.IRibbonControl control)
        {
            ConfiguredClientAction action = new ConfiguredClientAction(_client, _configuration, true);
            action.Run();
            Invalidate();
        }

        public void DownloadFromCloudRespository(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.Ie());
            action.Run();
        }

        public void SaveToCloudRespository(Microsoft.Office.Core.IRibbonControl control)
        {
            QueueMarkerEventAction action = new QueueMarkerEventAction(_visioApplication, StringDecoder.IF());
            action.Run();
        }

        /// <summary>
        /// Subscribed in Ribbon_Load, so each cleared login cache refreshes the cached user and the
        /// whole ribbon.
        /// </summary>
        private void OnLoginCacheCleared()
        {
            Invalidate();
        }

        public bool GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            // Visibility is decided first by control.Tag. Tags the switch does not match, and null
            // tags, fall through to the checks on control.Id, and a control matched by neither is
            // hidden.
            string id = control.Tag;
            if (id != null)
            {
                switch (id)
                {
                    case VisioAPIConstants.SERVICE_JUMP_INCOMING:
                    case VisioAPIConstants.SERVICE_JUMP_INTERMEDIATE:
                    case VisioAPIConstants.SERVICE_JUMP_OUTGOING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_ERROR_INCOMING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_ERROR_OUTGOING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_ESCALATION_INCOMING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_ESCALATION_OUTGOING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_CANCEL_INCOMING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_CANCEL_OUTGOING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_COMPENSATION_IN_OUT:
                    case VisioAPIConstants.SERVICE_BOUNDARY_TIMER_COMBO:
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_INCOMING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_INCOMING_OUTGOING:
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_OUTGOING:
                        // Each single-service tag is shown only if the client reports the service
                        // named by that same tag.
                        return _client.ServiceExists(control.Tag);

                    // The combined menu needs at least one of five services and a document that
                    // IsPeldabexDocument accepts.
                    case VisioAPIConstants.SERVICE_JUMP_MULTIPLE:
                        return (_client.ServiceExists(VisioAPIConstants.SERVICE_JUMP_INCOMING) || _client.ServiceExists(VisioAPIConstants.SERVICE_JUMP_INTERMEDIATE) || _client.ServiceExists(VisioAPIConstants.SERVICE_JUMP_OUTGOING) || _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_ERROR_INCOMING) || _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_ERROR_OUTGOING))
                            && VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument);
                    case VisioAPIConstants.SERVICE_BOUNDARY_ESCALATION_MULTIPLE:
                        return _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_ESCALATION_INCOMING) || _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_ESCALATION_OUTGOING);
                    case VisioAPIConstants.SERVICE_BOUNDARY_CANCEL_MULTIPLE:
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_MULTIPLE:
                        // Both multiple tags use the same test: any cancel service or the
                        // compensation service.
                        return _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_CANCEL_INCOMING) || _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_CANCEL_OUTGOING) || _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_COMPENSATION_IN_OUT);
                    case VisioAPIConstants.SERVICE_BOUNDARY_TIMER_MULTIPLE:
                        // && binds tighter than ||, so this is (timer service and a user
                        // subscribed to the simulation SKU) or (both simulation links exist). For
                        // example, with no user but both links present, the result is true.
                        return _client.ServiceExists(VisioAPIConstants.SERVICE_BOUNDARY_TIMER_COMBO) && _client.UserInfo != null && _client.UserInfo.HasSubscription(ConfigurationValuesConstants.SKU_SIMULATION) || _client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_SIMULATION_DATA) != null && _client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_DISTRIBUTIONS) != null;
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNALAND:
                        // Always the opposite of the buy-BpSim group's visibility.
                        return !_client.GetBuyBpSimGroupVisible();
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_COMBO:
                        return (_client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_SIMULATION_DATA) != null && _client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_DISTRIBUTIONS) != null) || (_client.UserInfo != null && _client.UserInfo.HasSubscription(ConfigurationValuesConstants.SKU_SIMULATION));
                    case VisioAPIConstants.SERVICE_BOUNDARY_SIGNAL_MULTIPLE2:
                        return (_client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_WIZARD_DATA) != null) || (_client.UserInfo != null && _client.UserInfo.HasSubscription(ConfigurationValuesConstants.SKU_WIZARD));
                    case VisioAPIConstants.SERVICE_COMMENTS_REPLY:
                    case VisioAPIConstants.SERVICE_COMMENTS_EDIT:
                    case VisioAPIConstants.SERVICE_COMMENTS_RESOLVE:
                        // The comment tags in this case and the next, and the cost summary below,
                        // depend only on IsPeldabexDocument for the active document.
                        return VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument);
                    case VisioAPIConstants.SERVICE_COMMENTS_GROUP:
                    case VisioAPIConstants.SERVICE_COMMENTS_MEMBER:
                    case VisioAPIConstants.SERVICE_COMMENTS_ALL:
                    case VisioAPIConstants.SERVICE_COMMENTS_DELETE:
                        return VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument);
                    case VisioAPIConstants.SERVICE_COMMENTS_CLEAR:
                        // Clear is shown if any one of reply, edit, resolve or delete exists as a
                        // service.
                        return _client.ServiceExists(VisioAPIConstants.SERVICE_COMMENTS_REPLY)
                            || _client.ServiceExists(VisioAPIConstants.SERVICE_COMMENTS_EDIT)
                            || _client.ServiceExists(VisioAPIConstants.SERVICE_COMMENTS_RESOLVE)
                            || _client.ServiceExists(VisioAPIConstants.SERVICE_COMMENTS_DELETE);
                    case VisioAPIConstants.SERVICE_EST_COST_SUMMARY:
                        return VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument);
                    case VisioAPIConstants.SERVICE_EST_COST_DETAIL:
                        // A services-group link keyed with the product's SKU appended, or the
                        // generic key, is enough to show the cost detail.
                        return _client.GetLinkById(ConfigurationValuesConstants.SERVICE_GROUP_SERVICES + _client.Product.GetProductSKU()) != null || _client.GetLinkById(VisioAPIConstants.SERVICE_GROUP_SERVICES) != null;
                    case VisioAPIConstants.SERVICE_IMAGE_EXPORT:
                    case VisioAPIConstants.SERVICE_IMAGE_PAGE:
                    // These tags are always visible, regardless of licence or services.
                    case "GroupExport":
                    case "MenuImageExport":
                    case "MenuPageExport":
                        return true;
                }
            }

            if (ConfigurationValuesConstants.BUTTON_IMPORT_ONLY.Equals(control.Id))
            {
                // The import-only button needs an open document that IsPeldabexDocument rejects, a
                // licensed product and the service named by the tag.
                return !VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) &&
                    _visioApplication.ActiveDocument != null &&
                    _client.Product.Licensed &&
                    _client.ServiceExists(control.Tag);
            }

            if (ConfigurationValuesConstants.BUTTON_IMAGE_EXPORT.Equals(control.Id))
            {
                return _client.Product.Licensed &&
                    _client.ServiceExists(control.Tag.Replace(VisioAPIConstants.SERVICE_HIDDEN_GROUP, ""));
            }

            if (VisioAPIConstants.TOGGLE_ACCELERATORS.Equals(control.Id) ||
                       VisioAPIConstants.TOGGLE_COMMENTS.Equals(control.Id) ||
                       VisioAPIConstants.TOGGLE_USER_NAME.Equals(control.Id) ||
                       VisioAPIConstants.TOGGLE_PREFERENCES.Equals(control.Id) ||
                       VisioAPIConstants.TOGGLE_USER_STATUS.Equals(control.Id))
            {
                // Account and window toggles follow only the licence.
                return _client.Product.Licensed;
            }

            if (ConfigurationValuesConstants.BUTTON_USER_SUBSCRIPTION.Equals(control.Id))
            {
                // When both simulation links exist, the subscription button is hidden regardless
                // of the user.
                if (null != _client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_SIMULATION_DATA)
                    && null != _client.GetLinkById(ConfigurationValuesConstants.LINK_KEY_DISTRIBUTIONS))
                {
                    return false;
                }

                if (null == _client.UserInfo)
                {
                    return true;
                }
                // Expiry is read before HasSubscription is checked, but it is used only when the
                // user is subscribed.
                DateTime? expireDate = _client.UserInfo.GetSubscriptionExpiration(_client.Product.GetProductSKU());
                if (_client.UserInfo.HasSubscription(_client.Product.GetProductSKU()))
                {
                    // A subscription with no expiry date never needs renewing, so the button stays
                    // hidden.
                    if (!expireDate.HasValue)
                    {
                        return false;
                    }
                    var timeLeft = expireDate.Value.Subtract(DateTime.Now).TotalDays;
                    // Days left are floored, so the button appears within the last 30 days: 30.9
                    // days gives 30 and shows it, 31.2 gives 31 and hides it, and an already
                    // expired date gives a negative value and shows it.
                    return Math.Floor(timeLeft) <= 30;
                }
                // A signed-in user without this product's subscription always sees the button.
                return true;
            }


            if (ConfigurationValuesConstants.BUTTON_USER_SIMULATION_SUBSCRIPTION.Equals(control.Id))
            {
                return _client.GetBuyBpSimGroupVisible();
            }

            if (ConfigurationValuesConstants.MENU_SAVE_AS.Equals(control.Id))
            {
                // GetVisible reads _client.UserInfo directly rather than the cached _userInfo, so
                // this menu depends on the client's current login.
                return (_client.UserInfo != null);
            }

            if (ConfigurationValuesConstants.GROUP_ABOUT_COMMENTS.Equals(control.Id))
            {
                // The about/comments group is shown when there is no user or the product is
                // unlicensed.
                return (_client.UserInfo == null || !_client.Product.Licensed);
            }
            else
            {
                return false;
            }
        }

        public bool GetEnabled(Microsoft.Office.Core.IRibbonControl control)
        {
            //logic that determines whether CREATE is enabled.
            bool enableCreate = false;
            // Three flags are computed from the active document and selection before control.Id is
            // examined. The create and sub-process flags apply only when exactly one shape is
            // selected.
            if (_visioApplication.ActiveDocument != null && _visioApplication.ActiveWindow.Selection.Count == 1)
            {
                Microsoft.Office.Interop.Visio.Shape selected = _visioApplication.ActiveWindow.Selection[1];
                string id = CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BPELEMENT);

                // True when the shape is neither a milestone nor a process whose master name lacks
                // the editor marker, and its element property is empty.
                enableCreate = (!(CustomPropertiesConstants.BP_ELEMENT_MILESTONE.Equals(CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BPELEMENT)) ||
                              (CustomPropertiesConstants.BP_ELEMENT_PROCESS.Equals(CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BP_TYPE)) &&
                               !selected.Master.NameU.Contains(CustomPropertiesConstants.BUSINESS_PROCESS_TYPE_EDITOR))) &&
                              string.Empty.Equals(id));
            }

            //logic that determines whether comments are enabled..
            bool enableComments = _visioApplication.ActiveDocument != null &&
                                  VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) &&
                                  _visioApplication.ActiveWindow.Selection.Count > 0;
            if (_visioApplication.ActiveDocument != null && _visioApplication.ActiveWindow.Selection.Count == 1)
            {
                Microsoft.Office.Interop.Visio.Shape selected = _visioApplication.ActiveWindow.Selection[1];
                // With exactly one shape selected, comments are also disabled when that shape's
                // comment status equals the closed value. A multi-shape selection skips this
                // check.
                enableComments &= !CustomPropertiesConstants.VALUE_CLOSED.Equals(CustomPropertiesManager.GetCustomProperyValue(selected,
                    CustomPropertiesConstants.CUST_PROP_COMMENT_STATUS));
            }

            //logic that determines whether sub process can be created.
            bool enableNewSubProcess = false;
            if (_visioApplication.ActiveDocument != null && _visioApplication.ActiveWindow.Selection.Count == 1)
            {
                Microsoft.Office.Interop.Visio.Shape selected = _visioApplication.ActiveWindow.Selection[1];
                string id = CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BPELEMENT);

                // The same milestone-or-process test as enableCreate, without the negation, and
                // still requiring an empty element property.
                enableNewSubProcess = (CustomPropertiesConstants.BP_ELEMENT_MILESTONE.Equals(CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BPELEMENT)) ||
                              (CustomPropertiesConstants.BP_ELEMENT_PROCESS.Equals(CustomPropertiesManager.GetCustomProperyValue(selected, CustomPropertiesConstants.CUST_PROP_BP_TYPE)) &&
                               !selected.Master.NameU.Contains(CustomPropertiesConstants.BUSINESS_PROCESS_TYPE_EDITOR))) &&
                              string.Empty.Equals(id);
            }

            if (ConfigurationValuesConstants.BUTTON_COMMENTS.Equals(control.Id))
            {
                // The comments button needs enableComments and a licence.
                return (enableComments && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.BUTTON_ADD_COMMENT.Equals(control.Id))
            {
                // The add-comment button follows enableNewSubProcess together with the licence.
                return (enableNewSubProcess && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.BUTTON_EXPORT.Equals(control.Id))
            {
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.TOGGLE_NEW_SUBPROCESS.Equals(control.Id))
            {
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.BUTTON_NEW_EXPANDED_SUBPROCESS.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_NEW_SUBPROCESS_FROM_SELECTION.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_LINK_TO_ANOTHER_PAGE.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_REMOVE_SUBPROCESS.Equals(control.Id))
            {
                // These four sub-process buttons also need the server and a document the comment
                // manager accepts as a valid target.
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed && _client.ServerIsAvailable && VisioCommentManager.Instance.IsValidTargetDocument(_visioApplication.ActiveDocument));
            }
            else if (ConfigurationValuesConstants.GROUP_SERVICES.Equals(control.Id))
            {
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.BUTTON_EXPAND_SUBPROCESS.Equals(control.Id) ||
                     ConfigurationValuesConstants.BUTTON_CREATE_SUBPROCESS_FROM_SELECTION.Equals(control.Id) ||
                     ConfigurationValuesConstants.BUTTON_LINK_TO_NEW_PAGE.Equals(control.Id) ||
                     ConfigurationValuesConstants.BUTTON_UNLINK_SUBPROCESS.Equals(control.Id))
            {
                // This second set of sub-process buttons has the same checks as above, except
                // server availability.
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed && VisioCommentManager.Instance.IsValidTargetDocument(_visioApplication.ActiveDocument));
            }
            else if (ConfigurationValuesConstants.GROUP_COMMENTS.Equals(control.Id) ||
                    ConfigurationValuesConstants.COMBO_COMMENTS.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_COMMENTS_REPLY.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_COMMENTS_EDIT.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_COMMENTS_RESOLVE.Equals(control.Id) ||
                    ConfigurationValuesConstants.BUTTON_COMMENTS_CLEAR.Equals(control.Id))
            {
                // The comment controls need the server but do not check the comment manager's
                // target document.
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed && _client.ServerIsAvailable);
            }
            else if (ConfigurationValuesConstants.GROUP_SUBPROCESSES.Equals(control.Id))
            {
                return (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed);
            }
            else if (ConfigurationValuesConstants.BUTTON_SAVE.Equals(control.Id))
            {
                // Save is the reverse case: it is enabled only for a document that
                // IsPeldabexDocument rejects.
                return (!VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument) && _client.Product.Licensed && _client.ServerIsAvailable);
            }
            else if (VisioAPIConstants.MENU_STENCIL_SERVICES.Equals(control.Id))
            {
                return (_client.Product.Licensed && (VisioMacroUtil.IsPeldabexDocument(_visioApplication.ActiveDocument)) &&
                     _client.ServerIsAvailable);
            }
            else if (control.Id.StartsWith(VisioAPIConstants.BUTTON_PALETTE_DROP_DOWN))
            {
                return _visioApplication.ActiveDocument != null && _client.Product.Licensed && _client.ServerIsAvailable;
            }
            else
            {
                // Any other control is enabled whenever a document is open and the product is
                // licensed.
                return _visioApplication.ActiveDocument != null && _client.Product.Licensed;
            }
        }

        public void Invalidate()
        {
            // The cache is refreshed before the ribbon is invalidated, so the callbacks Office
            // then makes read the new user.
            _userInfo = _client.UserInfo;
            if (null != _ribbon)
            {
                // Invalidating the ribbon makes Office call every get callback again the next time
                // it draws the ribbon.
                _ribbon.Invalidate();
            }
            // The shape-added handler is attached while unlicensed and detached while licensed.
            // This runs on every Invalidate, even when the licence has not changed.
            if (!_client.Product.Licensed)
            {
                ApplicationEventManager.Instance.AttachShapeAdded();
            }
            else
            {
                ApplicationEventManager.Instance.DettachShapeAdded();
            }
        }

        public string GetContent(Microsoft.Office.Core.IRibbonControl control)
        {
            // Dynamic menu XML is joined from fragments. This method and the image, page and XPDL
            // variants start with the same two fragments, and all five content methods end with
            // Rz.
            string xml = StringDecoder.Rw();
            xml += StringDecoder.RX();
            xml += StringDecoder.Rx();
            xml += StringDecoder.RY();
            xml += StringDecoder.Ry();
            xml += StringDecoder.RZ();
            xml += StringDecoder.Rz();
            return xml;
        }

        public string GetSimpleSimulationContent(Microsoft.Office.Core.IRibbonControl control)
        {
            string xml = StringDecoder.rA();
            xml += StringDecoder.ra();
            xml += StringDecoder.rB();
            xml += StringDecoder.rb();
            xml += StringDecoder.Rz();
            return xml;
        }

        public string GetXpdlContent(Microsoft.Office.Core.IRibbonControl control)
        {
            string xml = StringDecoder.Rw();
            xml += StringDecoder.RX();
            xml += StringDecoder.rC();
            xml += StringDecoder.rc();
            xml += StringDecoder.rD();
            xml += StringDecoder.Rz();
            return xml;
        }

        public string GetImageContent(Microsoft.Office.Core.IRibbonControl control)
        {
            string xml = StringDecoder.Rw();
            xml += StringDecoder.RX();
            xml += StringDecoder.rd();
            xml += StringDecoder.rE();
            xml += StringDecoder.re();
            xml += StringDecoder.Rz();
            return xml;
        }

        public string GetPageContent(Microsoft.Office.Core.IRibbonControl control)
        {
            string xml = StringDecoder.Rw();
            xml += StringDecoder.RX();
            // i counts only linkable pages, so items are numbered without gaps: pages A
            // (linkable), B (not), C (linkable) give 0 for A and 1 for C.
            int i = 0;
            foreach (Microsoft.Office.Interop.Visio.Page page in _visioApplication.ActiveDocument.Pages)
            {
                if (VisioMacroUtil.IsLinkableSubProcessPage(page))
                {
                    // The page name is XML-escaped so that characters such as & or < cannot break
                    // the menu markup; i++ + "" formats the current index, then advances it.
                    xml += string.Format(StringDecoder.rF(), i++ + "", System.Security.SecurityElement.Escape(page.Name));
                }
            }
            xml += StringDecoder.rf();
            xml += StringDecoder.rG();
            xml += StringDecoder.Rz();
            return xml;
        }

        #endregion public_methods

    }
}
