/*
 * Hosts a browser page that lists accelerators loaded from a server and lets the user drag one
 * onto the Visio drawing. The page calls the JavaScript-callable methods. StartDrag records the
 * payload, picks icons and starts a 10 ms timer; once 300 ms have passed, that timer shows the
 * floating drag window and keeps it centred on the cursor. A low-level mouse-up hook sets
 * _mouseUp, and Visio's own MouseUp then calls Drop, which places the item and refreshes the
 * used-frameworks highlight. getUsedFrameworks sets _isSelfMade before it replaces the selection,
 * so the SelectionChanged event this raises is skipped once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using ActiveXHosts;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using EvsaNor.API;
using EvsaNor.CefGlue;
using EvsaNor.Models;
using EvsaNor.Properties;
using EvsaNor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using EvsaNor.Comments;

using Microsoft.Office.Interop.Visio;

using Application = Microsoft.Office.Interop.Visio.Application;
using CommandBar = Microsoft.Office.Core.CommandBar;
using CommandBars = Microsoft.Office.Core.CommandBars;
using MsoBarPosition = Microsoft.Office.Core.MsoBarPosition;
using Cursor = System.Windows.Forms.Cursor;
using DockStyle = System.Windows.Forms.DockStyle;
using Point = System.Drawing.Point;
using DialogResult = System.Windows.Forms.DialogResult;
using Size = System.Drawing.Size;

namespace EvsaNor.Accelerators {
  public partial class AcceleratorsWrapper : InlineCefBrowserHooked {
    private readonly Application _visioApp = VisioGarlatorServiceClient.Instance.VisioApplication;
    private System.Timers.Timer _aTimer;
    /// <summary>
    /// Holds the payload parsed in StartDrag until Drop passes it to DropAccelerator.
    /// </summary>
    private dynamic _jsonObject;
    private string _title;
    private bool _isDragging;
    /// <summary>
    /// Set by the mouse-up hook; a drop happens only when this and _isDragging are both true at
    /// Visio's MouseUp.
    /// </summary>
    private bool _mouseUp;
    private DateTime _dragStartedTime;
    private readonly string _frameworksJson;
    private bool _highlightOff;
    public NewDragWindow DragWindow { get; private set; }

    private readonly Document _mydoc;
    /// <summary>
    /// One-shot flag: the next SelectionChanged event comes from this class's own selection
    /// assignment and must not reset the page.
    /// </summary>
    private bool _isSelfMade;
    private IContainer components;

    /// <summary>
    /// Shapes left out of the next getUsedFrameworks listing; filled and cleared by shapesSelected.
    /// </summary>
    private List<Shape> _selectedShapes = new List<Shape>();
    /// <summary>
    /// Starts true, so RefreshUsedFrameworks does nothing until getUsedFrameworks has run once.
    /// </summary>
    private bool _selectionHighlightOff = true;

    public AcceleratorsWrapper(Document document) {
      _mydoc = document;
      
      // If the server reports no accelerator, the window closes before the browser, the layout and
      // the Visio event handlers are set up.
      try {
      _frameworksJson = AcceleratorsHelper.GetFrameworksFromServer();
      } catch (NoAcceleratorAvailable) {
        GARLATORMessageBox.Show(Resources.NoAccelerator, false);
        Close();
        return;
      }

      // Exposing this instance to the page is what lets it call the JavaScriptCallable methods.
      this.browser.ObjectForScripting = this;


      this.Url = Resources.urlAccelerators;

      InitializeComponent();
      Go();

      // The drag window belongs to Visio's active window and starts with the same icons StartDrag
      // uses for Standards.
      DragWindow = new EvsaNor.Comments.NewDragWindow(new IntPtr(_visioApp.ActiveWindow.WindowHandle32), ImageResources.Image25(), ImageResources.Image26());
      ConfigProxy();
      _visioApp.MouseUp += visioMouseUp;
      _visioApp.SelectionChanged += selectionChanged;
      Closing += Close;
    }

    [JavaScriptCallable]
    // Shows the frameworks that are used in the current view
    public string getUsedFrameworks() {
      // Starts as an empty selection on the active page; matching shapes are added to it below and
      // then applied in one assignment.
      Selection my_selection = _visioApp.ActivePage.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, 1);
      // Turns on RefreshUsedFrameworks until highlightOff or a user selection change turns it off
      // again.
      _selectionHighlightOff = false;

      var result = new JArray();
      foreach (Page page in _visioApp.ActiveDocument.Pages) {
        foreach (Shape shape in page.Shapes) {
          // Shapes listed in _selectedShapes are skipped, so their frameworks are left out of this
          // result.
          if (!_selectedShapes.Any(s => s.ID == shape.ID)) {
            var jsonObject = shape.Ext_GetJsonShape();
            JArray aggregate = GetAggregate(jsonObject);
            if (aggregate != null && aggregate.Count > 0) {
                foreach (JToken framework in aggregate) {
                  result.Add(framework);
                  // Do not select metadata and rollup
                  string metadata = shape.Ext_GetCellValue(Resources.PropName_Metadata);
                  // Only shapes on the active page are selected, because the selection belongs to
                  // that page; shapes with a metadata value are listed but not selected.
                  if (string.IsNullOrWhiteSpace(metadata) && page.ID == _visioApp.ActivePage.ID) {
                    my_selection.@Select(shape, (short)VisSelectArgs.visSelect);
                  }
                }
            }
          }
        }
      }

      _visioApp.ActiveWindow.DeselectAll();

      // The flag must be set before the assignment below, which raises SelectionChanged.
      _isSelfMade = true;
      _visioApp.ActiveWindow.Selection = my_selection;
      // Returns one JSON array of framework items; a framework used by several shapes appears once
      // per shape.
      return JsonConvert.SerializeObject(result);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
      // CloseAccelerator also runs from the Closing handler, so it can be called twice.
      CloseAccelerator();
    }

    [JavaScriptCallable]
    public string getFrameworks() {
      return _frameworksJson;
    }

    [JavaScriptCallable]
    public void highlightOff(){
      _visioApp.ActiveWindow.DeselectAll();
      _selectionHighlightOff = true;
    }

    [JavaScriptCallable]
    public void StartDrag(string text, string title) {
      // Empty or placeholder text is ignored and leaves any earlier drag state unchanged.
      if (string.IsNullOrWhiteSpace(text) || Resources.Placeholder.Equals(text.Trim())) {
        return;
      }
      _isDragging = true;
      _jsonObject = JObject.Parse(text);
      _title = title;

      // The type comes from Id, or from title when Id is null or empty.
      string acceleratorType = _jsonObject.Id;
      if (string.IsNullOrEmpty(acceleratorType)) {
        acceleratorType = _jsonObject.title;
      }

      // decide the icon based on the type of the accelerator
      if (acceleratorType == Resources.Standards) {
        DragWindow.Icon = ImageResources.Image25();
        DragWindow.DisabledIcon = ImageResources.Image26();
      } else if (acceleratorType == Resources.Scope) {
        DragWindow.Icon = ImageResources.Image72();
        DragWindow.DisabledIcon = ImageResources.Image73();
      } else if (acceleratorType == Resources.Category) {
        DragWindow.Icon = ImageResources.Image46();
        DragWindow.DisabledIcon = ImageResources.Image47();
      } else if (acceleratorType == Resources.Controls) {
        DragWindow.Icon = ImageResources.Image27();
        DragWindow.DisabledIcon = ImageResources.Image28();
      } else if (acceleratorType == Resources.Metadata) {
        DragWindow.Icon = ImageResources.Image29();
        DragWindow.DisabledIcon = ImageResources.Image30();
      }
      // Shows the icon that matches the window's current enabled state.
      DragWindow.BackgroundImage = DragWindow.Disabled
                                     ? DragWindow.DisabledIcon
                                     : DragWindow.Icon;
      CheckFocus();
    }

    /// <summary>
    /// Refreshes the frameworks display unless the highlighting is off
    /// </summary>
    public void RefreshUsedFrameworks() {
      if (_selectionHighlightOff) return;
      
      // Recomputes the list, which also reselects the shapes, and pushes it to the page.
      browser.InvokeScript(Resources.js_UpdateFeature, getUsedFrameworks(), true);
    }

    // Drops the accelerator when the mouse is released during a drag
    private void visioMouseUp(int button, int keyButtonState, double x, double y, ref bool cancelDefault) {
      // Visio's mouse-up drops only when the hook has also seen the release during a drag;
      // otherwise the drag window is hidden.
      if (_isDragging && _mouseUp) {
        _isDragging = false;
        _mouseUp = false;
        Drop(x, y);
        return;
      }
      if (!_isDragging) {
        DragWindow.Hide();
      }
    }

    // Closes the dragwindow
    private void Close(object sendr, CancelEventArgs e) {
      _visioApp.MouseUp -= visioMouseUp;
      _visioApp.SelectionChanged -= selectionChanged;
      CloseAccelerator();
      highlightOff();
    }

    // Reactivates the browser view unless the selection was made by this window
    private void selectionChanged(Window window) {
      // Consumes the flag set by getUsedFrameworks and ignores this one event.
      if (_isSelfMade) {
        _isSelfMade = false;
        return;    
      }
      
      // Any other selection change tells the page and stops automatic refreshes.
      browser.InvokeScript(Resources.js_active, null);
      _selectionHighlightOff = true;
     }

    // Aborts the drag operation
    protected override void HookedEscapeClicked(int nCode, IntPtr wParam, IntPtr lParam) {
      try {
        if (_isDragging) {
          Cancel(true);
        }
      } catch (Exception e) {
        GARLATORMessageBox.Show(e, false);
      }
    }

    protected override void HookedMouseUp(int nCode, IntPtr wParam, IntPtr lParam) {
      _mouseUp = true;
    }

    protected override void HookedMouseMoved(int nCode, IntPtr wParam, IntPtr lParam) {
      // Handling Drag & Drop with mouse move hook
      if (!MouseDragged && _isDragging) {
        Cancel(true);
      }
    }

    private void Drop(double x, double y) {

      // Passing false stops the timer and hides the window but skips HideDragWindow(false);
      // HideDragWindow(true) is called below instead.
      Cancel(false);
      // The offset corrects the difference between the point of insertion and the actual mouse point depending on the icon size
      double hOffsetCorrection = (DragWindow.Icon.Width - 10) / 2.0 / 92.0;
      double vOffsetCorrection = (DragWindow.Icon.Height - 10) / 2.0 / 92.0;
      
      new DropAccelerator(_jsonObject, _title, x - hOffsetCorrection, y + vOffsetCorrection).Drop();


      RefreshUsedFrameworks();
      StartupInitializer.HideDragWindow(true);
      DragWindow.Hide();
    }

    /// <summary>
    /// The timer is closed and set to null, so CheckFocus builds a new one for the next drag.
    /// </summary>
    private void Cancel(bool restoreStartTime = true) {
      _mouseUp = false;
      _isDragging = false;
      if (_aTimer != null) {
        _aTimer.Stop();
        _aTimer.Close();
        _aTimer = null;
      }
      
      if (DragWindow != null) {
        Trace.WriteLine(@"Drag Aborted: Hide Mouse Window ####################");
        DragWindow.Hide();
        DragWindow.Visible = false;
      }
      if (restoreStartTime) {
        StartupInitializer.HideDragWindow(false);
      }


    }

    private void CheckFocus() {
      // The timer runs on this window's thread through SynchronizingObject.
      if (_aTimer == null) {
        _aTimer = new System.Timers.Timer(10);
        // ticks on the window's thread: they show and move the drag window
        _aTimer.SynchronizingObject = this;
        _aTimer.Elapsed += OnFocusTimerEvent;
      }
      // This start time drives the 300 ms delay in OnFocusTimerEvent.
      _dragStartedTime = DateTime.Now;
      _aTimer.Start();
    }

    // Checks if the application is minimized and hide or show the dragging window depending on that
    // It also moves the dragging window to stay next to the mouse pointer
    private void OnFocusTimerEvent(object source, ElapsedEventArgs e) {
      // For the first 300 ms after StartDrag, each tick returns early and shows nothing.
      if (DateTime.Now.Subtract(_dragStartedTime).TotalMilliseconds < 300) {
        return;
      }

      // The window is shown once per drag; later ticks only move it or change its state.
      if (!DragWindow.Visible) {
        DragWindow.setStyle();
        DragWindow.Show();
        Trace.WriteLine(@"Drag Start: Show Mouse Window ####################");
        StartupInitializer.UpdateDragState(false);
      }

      try {
        var window = _visioApp.ActiveWindow;
        if (window == null || (Window)_visioApp.Window == null) {
          return;
        }

        int x, y, width, height;
        _visioApp.Window.GetWindowRect(out x, out y, out width, out height);
        // The window stays visible only while the cursor is strictly inside Visio's main window.
        DragWindow.Visible = Cursor.Position.X > x && Cursor.Position.X < x + width && Cursor.Position.Y > y && Cursor.Position.Y < y + height;

        if (!DragWindow.Visible) {
          DragWindow.Disabled = true;
        } else {
          DragWindow.Disabled = false;

          // Compute the offset of the active window from the containing window
          int activeWindowOffsetX, activeWindowOffsetY, activeWindowWidth, activeWindowHeight;
          _visioApp.ActiveWindow.GetWindowRect(out activeWindowOffsetX, out activeWindowOffsetY, out activeWindowWidth, out activeWindowHeight);


          // Compute the top of the available window area
          // Visio 2007 compatibility corrections
          CommandBars commandBars = (CommandBars) _visioApp.CommandBars;
          int offsetCorrection = 0;
          int visibleBars = 0;
          int visibleBarsHeigh = 0;
    
          // The version string is parsed with the invariant culture, so "12.0" gives 12 and
          // selects the command-bar path below.
          if (double.Parse(_visioApp.Version, CultureInfo.InvariantCulture) < 14) {
            // Visio 2007
            offsetCorrection = 20;
            // The largest Top and the largest Height of the docked visible bars are tracked
            // separately.
            foreach (CommandBar cbar in commandBars) {
              if (cbar.Visible && cbar.Position != MsoBarPosition.msoBarFloating) {
                if (cbar.Top > visibleBars)
                {
                  visibleBars = cbar.Top;
                }
                if (cbar.Height > visibleBarsHeigh) {
                  visibleBarsHeigh = cbar.Height;
                }
              }
            }

          } else {
            // Visio Standard
            offsetCorrection = -5;
            visibleBars = commandBars[@"RibbonRoot"].Top;
            visibleBarsHeigh = commandBars[@"RibbonRoot"].Height;
          }

          // Example: rect top 0, correction -5, ribbon Top 0 and Height 140 give a usable top of
          // 135.
          activeWindowOffsetY = activeWindowOffsetY + offsetCorrection + visibleBars + visibleBarsHeigh;

          // The icon is disabled while the cursor is outside the active drawing area, even when it
          // is inside Visio's main window.
          DragWindow.Disabled = !(Cursor.Position.X > x + activeWindowOffsetX && Cursor.Position.X < x + activeWindowOffsetX + activeWindowWidth &&
                                  Cursor.Position.Y > activeWindowOffsetY + y && Cursor.Position.Y < activeWindowOffsetY + y + activeWindowHeight);

          // Centres the drag window on the cursor.
          DragWindow.Location = new Point(Cursor.Position.X - DragWindow.Width / 2, Cursor.Position.Y - DragWindow.Height / 2);
        }
      } catch (Exception err) {
        GARLATORMessageBox.Show(err, false);
      }
    }

    // Gets the frameworks application aggregates
    private JArray GetAggregate(dynamic jsonObject) {
      JArray result = new JArray();
      // Never returns null; missing data or items gives an empty array.
      if (jsonObject != null && jsonObject.data != null && jsonObject.data.items != null) {
        foreach (dynamic framework in DynamicJson.Create(jsonObject.data.items)) {
          // Keeps only the entries that apply to business processes and adds their item.
          if ((string)framework.appliesTo == Resources.Noun_BusinesssProcess) {
            result.Add(framework.item);
          }
        }
      }
      return result;
    }

    // Refreshes the used frameworks leaving out the selected shapes
    private void shapesSelected(Selection selection) {
      if (_selectionHighlightOff) {
        return;
      }
      // The exclusion lasts for one refresh only; the list is replaced with an empty one right
      // after.
      foreach (Shape shape in selection) {
        _selectedShapes.Add(shape);
      }
      RefreshUsedFrameworks();
      _selectedShapes = new List<Shape>();
    }

    /// <summary>
    /// Name and Text both take the localized accelerators title.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // AcceleratorsWrapper
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(756, 463);
      this.Name = Resources.Ttl_Accelerators;
      this.Text = Resources.Ttl_Accelerators;
      this.ResumeLayout(false);
    }
  }
}
