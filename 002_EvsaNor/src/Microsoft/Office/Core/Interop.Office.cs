/*
 * Declares, for embedding, a subset of the Office command bar and ribbon COM interfaces, delegates
 * and enums. A bar exposes its controls through a collection that adds, counts, indexes and
 * enumerates control items, and a popup control holds its own nested collection. The ribbon side
 * lets the host request custom UI markup and lets the add-in refresh or activate ribbon elements.
 * Each DispId ties a member to the dispatch ID the host uses.
 */
namespace Microsoft.Office.Core
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only the controls, size, position and visibility of a bar are declared; Position takes one
    /// of the MsoBarPosition values.
    /// </summary>
    [ComVisible(true)]
    [Guid("000C0304-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBar : _IMsoOleAccDispObj, IAccessible
    {
        [DispId(1610874883)]
        CommandBarControls Controls { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1610874883)] get; }

        [DispId(1610874888)]
        int Height { [DispId(1610874888)] get; [DispId(1610874888)] [param: In] set; }

        [DispId(1610874899)]
        MsoBarPosition Position { [DispId(1610874899)] get; [DispId(1610874899)] [param: In] set; }

        [DispId(1610874907)]
        int Top { [DispId(1610874907)] get; [DispId(1610874907)] [param: In] set; }

        [DispId(1610874910)]
        bool Visible { [DispId(1610874910)] get; [DispId(1610874910)] [param: In] set; }
    }

    [ComVisible(true)]
    [Guid("000C0396-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonExtensibility
    {
        /// <summary>
        /// The host passes the ID of the ribbon being loaded and reads the returned BSTR as that
        /// ribbon's customization markup.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomUI([In] [MarshalAs(UnmanagedType.BStr)] string RibbonID);
    }

    /// <summary>
    /// Handed to ribbon callbacks; the read-only Id and Tag let one shared callback tell the
    /// raising controls apart.
    /// </summary>
    [ComVisible(true)]
    [Guid("000C0395-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonControl
    {
        [DispId(1)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        string Tag { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComVisible(true)]
    [Guid("000C0308-0000-0000-C000-000000000046")]
    [ComImport]
    public interface CommandBarControl : _IMsoOleAccDispObj, IAccessible
    {
        [DispId(1610874883)]
        string Caption { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874883)] get; [DispId(1610874883)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874887)]
        void Delete([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Temporary);

        [DispId(1610874890)]
        bool Enabled { [DispId(1610874890)] get; [DispId(1610874890)] [param: In] set; }

        [DispId(1610874915)]
        string Tag { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874915)] get; [DispId(1610874915)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874917)]
        string TooltipText { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874917)] get; [DispId(1610874917)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874921)]
        bool Visible { [DispId(1610874921)] get; [DispId(1610874921)] [param: In] set; }
    }

    [Guid("000C0306-0000-0000-C000-000000000046")]
    [ComVisible(true)]
    [ComImport]
    public interface CommandBarControls : _IMsoDispObj, System.Collections.IEnumerable
    {
        /// <summary>
        /// Every argument is optional and marshaled as a VARIANT, so a caller can pass only the
        /// values it needs and leave the rest for the host to default.
        /// </summary>
        [DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CommandBarControl Add([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Type, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Id, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Parameter, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Before, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Temporary);

        [DispId(1610809345)]
        int Count { get; }

        /// <summary>
        /// DispId 0 makes this the collection's default member; Index is marshaled as a VARIANT, so
        /// the host decides which kinds of key it accepts.
        /// </summary>
        [DispId(0)]
        CommandBarControl this[[In] [MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }

        /// <summary>
        /// DispId -4 is the standard enumerator ID, and the custom marshaler wraps the host's
        /// enumerator so a foreach over the collection works in managed code.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Redeclares the control members under the same DispIds as CommandBarControl and adds
    /// BeginGroup plus a nested Controls collection holding the popup's own items.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [Guid("000C030A-0000-0000-C000-000000000046")]
    public interface CommandBarPopup : CommandBarControl, _IMsoOleAccDispObj, IAccessible
    {
        [DispId(1610874880)]
        bool BeginGroup { [DispId(1610874880)] get; [DispId(1610874880)] [param: In] set; }

        [DispId(1610874883)]
        string Caption { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874883)] get; [DispId(1610874883)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874890)]
        bool Enabled { [DispId(1610874890)] get; [DispId(1610874890)] [param: In] set; }

        [DispId(1610874915)]
        string Tag { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874915)] get; [DispId(1610874915)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874917)]
        string TooltipText { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610874917)] get; [DispId(1610874917)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874921)]
        bool Visible { [DispId(1610874921)] get; [DispId(1610874921)] [param: In] set; }

        [DispId(1610940417)]
        CommandBarControls Controls
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610940417)]
            get;
        }
    }

    /// <summary>
    /// A click handler can set CancelDefault to true to stop the host's built-in action for that
    /// button.
    /// </summary>
    [ComVisible(true)]
    public delegate void _CommandBarButtonEvents_ClickEventHandler([In] [MarshalAs(UnmanagedType.Interface)] CommandBarButton Ctrl, [In] [Out] ref bool CancelDefault);

    [ComVisible(true)]
    [Guid("000C03A7-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonUI
    {
        /// <summary>
        /// Invalidate makes the host query every callback of the custom UI again; ActivateTabQ
        /// selects a tab given its ID and the namespace it was declared in.
        /// </summary>
        [DispId(1)]
        void Invalidate();

        [DispId(6)]
        void ActivateTabQ([In] [MarshalAs(UnmanagedType.BStr)] string ControlID, [In] [MarshalAs(UnmanagedType.BStr)] string Namespace);
    }

    [ComVisible(true)]
    public enum MsoBarPosition
    {
        msoBarLeft = 0,
        msoBarTop = 1,
        msoBarRight = 2,
        msoBarBottom = 3,
        msoBarFloating = 4,
        msoBarPopup = 5,
        msoBarMenuBar = 6,
    }

    /// <summary>
    /// Values are not sequential: pressed is -1, so code converting from an int must compare
    /// against these members rather than assume 0, 1, 2.
    /// </summary>
    [ComVisible(true)]
    public enum MsoButtonState
    {
        msoButtonUp = 0,
        msoButtonDown = -1,
        msoButtonMixed = 2,
    }
}
