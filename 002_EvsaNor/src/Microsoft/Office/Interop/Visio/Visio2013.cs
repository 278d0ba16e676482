/*
 * Declares the managed signatures for Visio application events, so handlers receive the host's
 * documents, pages, shapes, windows or the application itself as COM interfaces. Most handlers
 * only observe; the key and mouse handlers can veto the default action through CancelDefault, and
 * the query handler returns whether to cancel a close.
 */
namespace Microsoft.Office.Interop.Visio
{
    using System.Runtime.InteropServices;
    using System.Security;
    using Microsoft.Office.Core;

    [ComVisible(true)]
    public delegate void EApplication_AppDeactivatedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app);


    [ComVisible(true)]
    public delegate void EApplication_BeforeDocumentCloseEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    [ComVisible(true)]
    public delegate void EApplication_BeforeDocumentSaveAsEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    [ComVisible(true)]
    public delegate void EApplication_BeforeDocumentSaveEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    [ComVisible(true)]
    public delegate void EApplication_BeforeModalEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app);


    [ComVisible(true)]
    public delegate void EApplication_BeforePageDeleteEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Page Page);


    [ComVisible(true)]
    public delegate void EApplication_BeforeQuitEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app);


    [ComVisible(true)]
    public delegate void EApplication_BeforeShapeDeleteEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Shape Shape);


    [ComVisible(true)]
    public delegate void EApplication_BeforeWindowClosedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Window Window);


    [ComVisible(true)]
    public delegate void EApplication_DocumentCreatedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    [ComVisible(true)]
    public delegate void EApplication_DocumentOpenedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    /// <summary>
    /// Receives an integer scope ID and a description string identifying the operation that is
    /// starting.
    /// </summary>
    [ComVisible(true)]
    public delegate void EApplication_EnterScopeEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app, [In] int nScopeID, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDescription);


    /// <summary>
    /// Setting CancelDefault to true keeps Visio from handling the key itself; KeyButtonState
    /// carries the modifier and mouse-button state at that moment.
    /// </summary>
    [ComVisible(true)]
    public delegate void EApplication_KeyUpEventHandler([In] int KeyCode, [In] int KeyButtonState, [In] [Out] ref bool CancelDefault);


    /// <summary>
    /// Carries the sequence number and context string a marker was queued with, so a handler can
    /// tell its own markers apart.
    /// </summary>
    [ComVisible(true)]
    public delegate void EApplication_MarkerEventEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app, [In] int SequenceNum, [In] [MarshalAs(UnmanagedType.BStr)] string ContextString);


    /// <summary>
    /// Button identifies which mouse button, x and y give the position as doubles, and
    /// CancelDefault suppresses Visio's own handling as for key events.
    /// </summary>
    [ComVisible(true)]
    public delegate void EApplication_MouseDownEventHandler([In] int Button, [In] int KeyButtonState, [In] double x, [In] double y, [In] [Out] ref bool CancelDefault);


    [ComVisible(true)]
    public delegate void EApplication_MouseMoveEventHandler([In] int Button, [In] int KeyButtonState, [In] double x, [In] double y, [In] [Out] ref bool CancelDefault);


    /// <summary>
    /// Fires once queued events have drained, a point where deferred work can run without
    /// interleaving with further events.
    /// </summary>
    [ComVisible(true)]
    public delegate void EApplication_NoEventsPendingEventHandler([In] [MarshalAs(UnmanagedType.Interface)] VisioApplication2 app);


    [ComVisible(true)]
    public delegate void EApplication_PageAddedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Page Page);


    [ComVisible(true)]
    public delegate void EApplication_PageChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Page Page);


    /// <summary>
    /// Returning true cancels the document close; this is the only delegate here that returns a
    /// value.
    /// </summary>
    [ComVisible(true)]
    public delegate bool EApplication_QueryCancelDocumentCloseEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Document doc);


    [ComVisible(true)]
    public delegate void EApplication_SelectionChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Window Window);


    [ComVisible(true)]
    public delegate void EApplication_ShapeAddedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Shape Shape);


    [ComVisible(true)]
    public delegate void EApplication_ShapeParentChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Shape Shape);
}
