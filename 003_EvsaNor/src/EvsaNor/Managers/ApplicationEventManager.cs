/*
 * A single instance subscribes to Visio application events and reacts to them. When a tagged shape
 * is dropped, it checks the licence and login and may delete the shape. When a comment-reference
 * or import-dataset shape's text changes, it copies the parsed state into that shape's JSON and
 * into a list kept in the document sheet's JSON. Setup runs when a document is created or a page
 * is added, and the toolbar is refreshed on close and window events. Initialize must run before
 * Instance is read.
 */
using System;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.Models;
using ZenvoNia.Actions;
using System.Diagnostics;
using EvsaNor.Utils;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using ZenvoNia.Forms;
using EvsaNor.Forms;
using Newtonsoft.Json;
using EvsaNor.CustomProperties;
using EvsaNor.Models;

namespace EvsaNor.Managers
{
	using Configuration = ZenvoNia.Models.Configuration;

	public class ApplicationEventManager
	{
		private readonly Microsoft.Office.Interop.Visio.Application _app;
		private readonly Product _product;
		private readonly Connect _connect;
		private readonly AutoLoginAction _autoLoginAction;

		private bool _AllowCommentReference;
		private bool _AllowImportDataset;

		/// <summary>
		/// Holds the one instance; it is created only by Initialize and never replaced afterwards.
		/// </summary>
		private static ApplicationEventManager _Instance;
		/// <summary>
		/// The constructor hooks the page, document and window handlers for the life of the
		/// instance. Text-change tracking starts at once, but shape-added checking waits until
		/// AttachShapeAdded is called.
		/// </summary>
		private ApplicationEventManager(Microsoft.Office.Interop.Visio.Application app, Product product, Connect connect)
		{
			_app = app;
			_product = product;
			_connect = connect;
			_autoLoginAction = new AutoLoginAction(product.Client, false);

			_app.BeforePageDelete += Application_BeforePageDeleted;
			_app.DocumentCreated += Application_DocumentCreated;
			_app.PageAdded += Application_PageAdded;
			_app.BeforeDocumentClose += Application_DocumentBeforeClose;
			_app.WindowOpened += Application_WindowOpened;
			_app.WindowActivated += Application_WindowActivated;
			AttachTextChanged();
		}

		/// <summary>
		/// These flags keep each handler from being added twice, which would make it run twice per
		/// event.
		/// </summary>
		private bool _shapeAddedAttached;
		private bool _textChangedAttached;

		/// <summary>
		/// Starts checking dropped shapes against the licence; attaching twice has no further effect.
		/// </summary>
		public void AttachShapeAdded()
		{
			if (!_shapeAddedAttached)
			{
				_app.ShapeAdded += Application_ShapeAdded;
				_shapeAddedAttached = true;
			}
		}

		/// <summary>
		/// Calling this when the handler is not attached does nothing.
		/// </summary>
		public void DettachShapeAdded()
		{
			if (_shapeAddedAttached)
			{
				_app.ShapeAdded -= Application_ShapeAdded;
				_shapeAddedAttached = false;
			}
		}

		/// <summary>
		/// Starts following text changes of the comment-reference and import-dataset shapes.
		/// </summary>
		public void AttachTextChanged()
		{
			if (!_textChangedAttached)
			{
				_app.ShapeChanged += Application_ShapeChanged;
				_textChangedAttached = true;
			}
		}

		public void DettachTextChanged()
		{
			if (_textChangedAttached)
			{
				_app.ShapeChanged -= Application_ShapeChanged;
				_textChangedAttached = false;
			}
		}

		/// <summary>
		/// Only the first call builds the instance; later calls ignore their arguments and keep the
		/// existing one.
		/// </summary>
		public static void Initialize(Microsoft.Office.Interop.Visio.Application application, Product product, Connect connect)
		{
			if(_Instance == null)
			{
				_Instance = new ApplicationEventManager(application, product, connect);
			}
		}

		/// <summary>
		/// Reading this before Initialize throws instead of returning null.
		/// </summary>
		public static ApplicationEventManager Instance
		{
			get
			{
				if(_Instance == null)
				{
					throw new Exception("The ApplicationEventManager must first be initialized by calling the Initialize() method.");
				}
				return _Instance;
			}
		}


		private void Application_BeforePageDeleted(Microsoft.Office.Interop.Visio.Page Page)
		{
			Trace.WriteLine("GARLATOR Message: Inside ApplicationEventManager; Application_BeforePageDeleted");
			LogoManager.AssignOrUpdateWatermarkLogo(_app, false);
		}
		

		private bool Application_DocumentOpening(Microsoft.Office.Interop.Visio.Document Doc)
		{
			

			for (short cnt = 0; cnt < Doc.Application.Windows[1].Windows.Count; cnt++)
			{
				var window = Doc.Application.Windows[1].Windows[(short)(cnt + 1)];

				if(window.Type == (Int16)VisWinTypes.visAnchorBarAddon && window.WindowState == 201327617)
				{
					Configuration.Instance.SetPersistentUserValue(Configuration.WINDOW_STATE_NAME, window.Caption);
					break;
				}
			}

			return false;
		}


		private void Application_ShapeAdded(Microsoft.Office.Interop.Visio.Shape Shape)
		{
			Trace.WriteLine("GARLATOR Message: Inside ApplicationEventManager; Application_ShapeAdded");
			// Shapes put back by undo or redo are skipped, so they are not checked, deleted or
			// given a new id a second time.
			if (_app.IsUndoingOrRedoing)
			{
				return;
			}

			string strCustomerPropValue = CustomPropertiesManager.GetCustomProperyValue(Shape, Configuration.CUST_PROPERTY_NAME);


			// Shapes whose custom property lacks the unique-id prefix are left alone.
			if(strCustomerPropValue.Contains(VisioMacroUtil.SHAPE_UNIQUE_ID_PREFIX))
			{
				// With no user info, one automatic login is tried first; if the product is still
				// not licensed afterwards, the dropped shape is removed.
				if(_product.Client.UserInfo == null)
				{
					_autoLoginAction.Run();

					if(!_product.Licensed)
					{
						Shape.Delete();
						GARLATORMessageBox.Show("You have not logged in yet.  Please log in and try again.", false);
						return;
					}
				}
				else if(!_product.Licensed)
				{
					Shape.Delete();
					GARLATORMessageBox.Show("Thank you for using " + _product.ProductName + "! Please fill out the contact us form on our website if you need additional users.", false);
					return;
				}
				else
				{
					// Comment markers are not given a new unique id.
					if(!VisioCommentManager.Instance.IsCommentMarkerShape(Shape))
					{
						VisioMacroUtil.AssignUniqueId(Shape);
					}

					if(Shape.Parent is Page)
					{
						Page page = (Page)Shape.Parent;

						// Any exception while reading the page sheet is swallowed, and the shape
						// stays on the page.
						try
						{
							if(page.PageSheet.CellExistsU[VisioMacroUtil.TAGS_ATTRIBUTE_CODE, 0] == -1)
							{
								Shape.Delete();
								GARLATORMessageBox.Show("You must first add the 'tags' or 'events' attribute code.  Please add this attribute code to the page and try again.", false);
							}
						}
						catch
						{
							// ignore
						}

					}
				}
			}
		}

		

		private void Application_WindowDeactivated(Microsoft.Office.Interop.Visio.Window Window)
		{
			if(Window.Caption.Equals(LogWindow.CAPTION))
			{
				// the user has just clicked on the Logs window; we must remove any validation markers in 
				// the document

				Microsoft.Office.Interop.Visio.Document document = LogWindow.GetDocument(Window);
				if(document != null)
				{
					Utils.ValidationMarkersUtil.RemoveMarkers(document);
				}
			}
		}


		private void Application_DocumentCreated(Microsoft.Office.Interop.Visio.Document Doc)
		{
			// Only documents that pass this check get the page cells, the watermark logo, the undo
			// purge and the stencil windows.
			if(VisioMacroUtil.IsPeldabexDocument(Doc))
			{
				foreach(Page page in _app.ActiveDocument.Pages)
				{
					VisioMacroUtil.AddPageCells(page);
				}

				LogoManager.AssignOrUpdateWatermarkLogo(_app, false);

				// Clearing the undo history stops the user from undoing the cells and logo that
				// were just added.
				_app.PurgeUndo();

				// hide the Custom Property Sets window
				VisioMacroUtil.HideCustomProperySetsWindow();
				VisioMacroUtil.OpenStencilWindows20(_app, Configuration.Instance);
				
			}

			{
				// Validation runs only when the command line holds the validation argument and the
				// user setting is ON. The setting counts as ON when it is unset.
				bool bPerformValidation = _app.CommandLine.Contains(VisioMacroUtil.ARGUMENT_VALIDATION_ENABLED);

				if(bPerformValidation && Configuration.Instance.GetUserValue(Configuration.ENABLE_VALIDATION, Configuration.ON).Equals(Configuration.ON))
				{
					ActiveXHosts.DocumentUpgrader.GetInstance().UpgradeOpenDocuments();
				}
			}

		}


		private void Application_PageAdded(Microsoft.Office.Interop.Visio.Page Page)
		{
			Trace.WriteLine("GARLATOR Message: Inside ApplicationEventManager; Application_PageAdded");
			if (VisioMacroUtil.IsPeldabexDocument(Page.Document))
			{
				// A new page gets the same cells and logo as pages of a newly created document.
				VisioMacroUtil.AddPageCells(Page);
				LogoManager.AssignOrUpdateWatermarkLogo(_app, false);

				Page.Application.ActiveWindow.ViewFit = (short)VisWindowFit.visFitPage;
				// The view scrolls to the page centre, at half the width and half the height; for
				// example, a page 11 by 8.5 gives 5.5 and 4.25.
				Page.Application.ActiveWindow.ScrollViewTo(Page.PageSheet.CellsU[VisioMacroUtil.PAGE_WIDTH_CODE][0] / 2, Page.PageSheet.CellsU[VisioMacroUtil.PAGE_HEIGHT_CODE][0] / 2);
			}
		}

		private void Application_DocumentBeforeClose(Microsoft.Office.Interop.Visio.Document Doc)
		{
			// Closing a document and opening or activating a window all refresh the toolbar, so
			// its buttons follow the current document state.
			_connect.RefreshToolbarState();
		}

		private void Application_WindowOpened(Microsoft.Office.Interop.Visio.Window Window)
		{
			_connect.RefreshToolbarState();
		}


		private void Application_WindowActivated(Microsoft.Office.Interop.Visio.Window Window)
		{
			_connect.RefreshToolbarState();
		}


		

		private void Application_ShapeChanged(Microsoft.Office.Interop.Visio.Shape Shape)
		{
			// Only shapes from the two named masters are handled; every other shape change is
			// ignored.
			var shapeName = Shape.Ext_GetMasterName();
			if (shapeName == Configuration.COMMENT_REFERENCE || shapeName == Configuration.IMPORT_DATA)//"Comment Reference", "Import Dataset"
			{
				// The master name selects two keys: the shape's link key, and the key of the
				// matching list in the document JSON.
				string subType = shapeName == Configuration.COMMENT_REFERENCE ? Configuration.CommentReference : Configuration.ImportDataset;
				string CommentImportDatasetDef = shapeName == Configuration.COMMENT_REFERENCE ? Configuration.COMMENT_DEF : Configuration.IMPORT_DATASET_DEF;

				// The shape text is parsed into two parts, the state at index 0 and the column
				// codes at index 1.
				string[] action = AttributeEditorUtil.GetDataObjectStateFromText(Shape.Text);

				string state = action[0];
				string colCodes = action[1];
				var objJson = Shape.Ext_GetJsonShape();
				// col_codes is replaced by a new object that holds only the state, so any earlier
				// content is lost.
				if (!String.IsNullOrWhiteSpace(colCodes) && objJson.data != null)
				{
					objJson.data.col_codes = new JObject();

					objJson.data.col_codes.state = colCodes;

					Shape.Ext_UpdateJsonShape((JObject)objJson);
				}
				var customPropDiagram = Shape.Document.Ext_getJsonShape();
				// Nothing more is done when the shape has no data section or the parsed state is
				// blank.
				if (objJson.data != null && !String.IsNullOrWhiteSpace(state))
				{
					// When the shape is already linked to an id, every list entry with that id
					// gets the new state, and the document sheet is rewritten after each match.
					if (objJson.data[subType] != null)
					{
						var dataObjectId = objJson.data[subType].Value;
						if (customPropDiagram.data[CommentImportDatasetDef] != null && customPropDiagram.data[CommentImportDatasetDef].GetType() == typeof(JArray))
						{
							foreach (var openDerivedDefId in customPropDiagram.data[CommentImportDatasetDef])
							{
								if (openDerivedDefId.id == dataObjectId)
								{
									openDerivedDefId.state = state;
									Shape.Document.DocumentSheet.Ext_UpdateJsonShape((JObject)customPropDiagram);
								}
							}
						}
					}
					else
					{
						// When the shape is not linked, an entry whose state equals the trimmed
						// text is reused. If several entries match, the last one wins.
						dynamic dataObject = null;
						if (customPropDiagram.data[CommentImportDatasetDef] != null && customPropDiagram.data[CommentImportDatasetDef].GetType() == typeof(JArray))
						{
							foreach (var existingDataObject in customPropDiagram.data[CommentImportDatasetDef])
							{
								if (existingDataObject.state.Value.ToString() == state.Trim())
								{
									dataObject = existingDataObject;
								}
							}
						}

						// If no entry matches, a new one is built from the state and added to the
						// list. The list is created first when it is missing, and then the
						// document JSON is saved.
						if (dataObject == null)
						{
							if (customPropDiagram.data[CommentImportDatasetDef] == null)
							{
								customPropDiagram.data[CommentImportDatasetDef] = new JArray();
							}

							dataObject = DynamicJsonDiagram.GetNewDataObject(state);
							customPropDiagram.data[CommentImportDatasetDef].Add(dataObject);
							Shape.Document.DocumentSheet.Ext_UpdateJsonShape((JObject)customPropDiagram);
						}

						// The shape keeps only the entry's id, which links it to the document list
						// on later changes.
						objJson.data[subType] = dataObject.id;
						Shape.Ext_UpdateJsonShape((JObject)objJson);
					}
				}


			}
		}
	}
}
