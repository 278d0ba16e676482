/*
 * Declares, for embedding, the COM add-in connection interface and its two mode enums, through
 * which a host notifies the add-in as it connects, finishes starting, sees add-ins change, begins
 * shutting down and disconnects. Each type carries a fixed GUID, and TypeIdentifier lets the
 * runtime treat these local copies as equivalent to the same types declared in another assembly.
 */
namespace Extensibility
{
    using System;
    using System.Runtime.InteropServices;

    #region IDTExtensibility2 Interface

    /// <summary>
    /// Each DispId must stay as declared, since late-bound callers dispatch on it; every method
    /// receives the host's custom data as a by-reference SAFEARRAY of VARIANTs.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [ComVisible(true)]
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    public interface IDTExtensibility2
    {
        [DispId(1)]
        void OnConnection([MarshalAs(UnmanagedType.IDispatch), In] object Application, [In] ext_ConnectMode ConnectMode, [MarshalAs(UnmanagedType.IDispatch), In] object AddInInst, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] ref Array custom);

        [DispId(2)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] ref Array custom);

        [DispId(3)]
        void OnAddInsUpdate([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] ref Array custom);
        
        [DispId(4)]
        void OnStartupComplete([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] ref Array custom);
        
        [DispId(5)]
        void OnBeginShutdown([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] ref Array custom);
    }

    #endregion

    #region ext_ConnectMode Enum

    /// <summary>
    /// The numbers are the host's mode codes, so renumbering a member changes which mode it
    /// receives.
    /// </summary>
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    [ComVisible(true)]
    [TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_Startup = 1,
        ext_cm_External = 2,
        ext_cm_CommandLine = 3,
        ext_cm_Solution = 4,
        ext_cm_UISetup = 5,
    }

    #endregion

    #region ext_DisconnectMode Enum

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    [ComVisible(true)]
    [TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_UserClosed = 1,
        ext_dm_UISetupComplete = 2,
        ext_dm_SolutionClosed = 3,
    }

    #endregion
}
