/*
 * Declares the types that the add-in's other code shares: COM interfaces for the embedded browser,
 * message filtering and add-in startup, the native structs they exchange, callback contracts for
 * attribute editing, login, cancellation and diagram mapping, and enums that select modes and
 * outcomes. None of it runs by itself; it only fixes shapes and values that implementations and
 * callers must agree on. Interfaces marked ComImport bind to native objects by GUID. For
 * IUnknown-based and dual interfaces, the order of declared members must follow the native slot
 * order, while IDispatch-only interfaces bind by DispId. Structs with sequential layout are copied
 * field by field to native memory, so their field order and types are part of the contract.
 */
using System;
using ActiveXHosts;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

#pragma warning disable 1634, 1691
#pragma warning disable 1574

namespace ActiveXHosts
{
	/// <summary>
	/// Normal is the first member and so has the value 0, which makes it the default for an unset
	/// field of this type.
	/// </summary>
	internal enum WindowState
	{
		Normal,
		Minimized,
		Maximized,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Uses the same GUID as IOleMessageFilter further down, so these are two managed names for one
	/// native interface. Because it derives from IUnknown, COM calls methods by their slot, so the
	/// three methods must stay in this order whatever they are called.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("00000016-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IComMessageFilter
	{
		/// <summary>
		/// PreserveSig hands the int return straight back to the COM caller as the result code,
		/// instead of turning failures into exceptions, so an implementation must return its code
		/// and not throw.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int HandleIncomingCall(int callType, System.IntPtr taskCaller, int tickCount, System.IntPtr interfaceInfo);
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int RetryRejectedCall(System.IntPtr taskCallee, int tickCount, int rejectType);
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int MessagePending(System.IntPtr taskCallee, int tickCount, int pendingType);
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Ascending is 0 and so is the default; Unsorted is last, with the value 2.
	/// </summary>
	internal enum SortDirection
	{
		Ascending,
		Descending,
		Unsorted,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Because every member is const, callers compile the literal values into their own code.
	/// Changing a value here therefore means rebuilding every assembly that uses it.
	/// </summary>
	internal static class MarkerConstants
	{
		public const uint Pattern0 = 808471376u;
		public const uint Pattern1 = 101075792u;
		public const uint Pattern2 = 117853008u;
		public const uint Pattern3 = 101010256u;
		public const int SignatureA = 67324752;
		public const int TagA = 134695760;
		/// <summary>
		/// TagB holds the same value as TagA, so a comparison with either constant gives the same
		/// result.
		/// </summary>
		public const int TagB = 134695760;
		public const int TagC = 33639248;
		/// <summary>
		/// MaxLength and BufferLength are separate constants, and BufferLength is the smaller of
		/// the two.
		/// </summary>
		public const int MaxLength = 192;
		public const int BufferLength = 128;
		/// <summary>
		/// CodeD, CodeE and CodeF are consecutive ushort values, each one greater than the last.
		/// </summary>
		public const ushort CodeD = 26126;
		public const ushort CodeE = 26127;
		public const ushort CodeF = 26128;
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// The members take the values 0 to 3 in order, and ReadOnly, being 0, is the default.
	/// </summary>
	internal enum ReadMode
	{
		ReadOnly,
		ReadWrite,
		Append,
		Truncate,
	}
}
namespace ActiveXHosts
{
	internal enum Alignment
	{
		Left,
		Center,
		Right,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Enum comparison uses the underlying value, which rises from Low (0) to Ultra (3), so a test
	/// such as quality &gt;= Quality.High matches both High and Ultra.
	/// </summary>
	internal enum Quality
	{
		Low,
		Medium,
		High,
		Ultra,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Each member carries its operator symbol in a DescriptionAttribute. Reading it needs
	/// reflection on the enum field: for NotEqual, typeof(CompareOp).GetField("NotEqual") leads to
	/// the attribute whose Description is "!=". ToString() alone returns only the member name.
	/// </summary>
	internal enum CompareOp
	{
		[System.ComponentModel.Description(">")]
		GreaterThan,
		[System.ComponentModel.Description(">=")]
		GreaterOrEqual,
		[System.ComponentModel.Description("<")]
		LessThan,
		[System.ComponentModel.Description("<=")]
		LessOrEqual,
		[System.ComponentModel.Description("=")]
		Equal,
		[System.ComponentModel.Description("!=")]
		NotEqual,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Hidden is 0 and Shown is 1, so a cast to int gives a flag that can be stored or compared as
	/// a number.
	/// </summary>
	internal enum Visibility
	{
		Hidden,
		Shown,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Off is 0 and On is 1, and an unset value is therefore Off.
	/// </summary>
	internal enum Toggle
	{
		Off,
		On,
	}
}
namespace ActiveXHosts
{
	internal enum Priority
	{
		Low,
		Normal,
		High,
	}
}
namespace ActiveXHosts
{
	/// <summary>
	/// Every member has an explicit value from 1950 to 1952, so default(StatusCode) is 0 and
	/// matches no named member. Casting any other int also gives a StatusCode that is none of the
	/// three, which code switching on this type has to allow for.
	/// </summary>
	internal enum StatusCode
	{
		Success = 1950,
		Warning = 1951,
		Failure = 1952,
	}
}
namespace ZenvoNia.API
{
	/// <summary>
	/// Picks the source that input comes from. BpmnAsInput is 0 and therefore the default when
	/// nothing is chosen.
	/// </summary>
	public enum ServiceInputType
	{
		BpmnAsInput,
		VisioAsInput,
		OpenFileDialog,
	}
}
namespace ZenvoNia.Forms
{
	/// <summary>
	/// These values go into DOCHOSTUIINFO.dwDoubleClick, cast to uint, and they must keep the
	/// numbering used by the MSHTML host interface.
	/// </summary>
	public enum DOCHOSTUIDBLCLK
	{
		DOCHOSTUIDBLCLK_DEFAULT = 0,
		DOCHOSTUIDBLCLK_SHOWPROPERTIES = 1,
		DOCHOSTUIDBLCLK_SHOWCODE = 2,
	}

	/// <summary>
	/// Bits are combined with | and cast to uint for DOCHOSTUIINFO.dwFlags. For example, DIALOG |
	/// NO3DBORDER gives 1 | 4 = 5, and a check such as (flags &amp; DOCHOSTUIFLAG_NO3DBORDER) != 0
	/// tests for one of them.
	/// </summary>
	[Flags]
	public enum DOCHOSTUIFLAG
	{
		DOCHOSTUIFLAG_DIALOG = 1,
		DOCHOSTUIFLAG_DISABLE_HELP_MENU = 2,
		DOCHOSTUIFLAG_NO3DBORDER = 4,
		DOCHOSTUIFLAG_SCROLL_NO = 8,
		DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE = 16,
		DOCHOSTUIFLAG_OPENNEWWIN = 32,
		DOCHOSTUIFLAG_DISABLE_OFFSCREEN = 64,
		DOCHOSTUIFLAG_FLAT_SCROLLBAR = 128,
		DOCHOSTUIFLAG_DIV_BLOCKDEFAULT = 256,
		DOCHOSTUIFLAG_ACTIVATE_CLIENTHIT_ONLY = 512,
		DOCHOSTUIFLAG_OVERRIDEBEHAVIORFACTORY = 1024,
		DOCHOSTUIFLAG_CODEPAGELINKEDFONTS = 2048,
		DOCHOSTUIFLAG_URL_ENCODING_DISABLE_UTF8 = 4096,
		DOCHOSTUIFLAG_URL_ENCODING_ENABLE_UTF8 = 8192,
		DOCHOSTUIFLAG_ENABLE_FORMS_AUTOCOMPLETE = 16384,
		DOCHOSTUIFLAG_ENABLE_INPLACE_NAVIGATION = 65536,
		DOCHOSTUIFLAG_IME_ENABLE_RECONVERSION = 131072,
		DOCHOSTUIFLAG_THEME = 262144,
		DOCHOSTUIFLAG_NOTHEME = 524288,
		DOCHOSTUIFLAG_NOPICS = 1048576,
		DOCHOSTUIFLAG_NO3DOUTERBORDER = 2097152,
		DOCHOSTUIFLAG_DISABLE_EDIT_NS_FIXUP = 4194304,
		DOCHOSTUIFLAG_LOCAL_MACHINE_ACCESS_CHECK = 8388608,
		/// <summary>
		/// This is the highest bit defined (2^24), so every combination still fits in a signed int
		/// without overflow.
		/// </summary>
		DOCHOSTUIFLAG_DISABLE_UNTRUSTEDPROTOCOL = 16777216,
	}

	/// <summary>
	/// Filled in by the host when the browser asks for UI options. The field order and types must
	/// match the native struct, because the marshaler copies the fields in sequence.
	/// </summary>
	public struct DOCHOSTUIINFO
	{
		/// <summary>
		/// By the MSHTML convention, this should hold the marshaled size of the struct, for example
		/// from Marshal.SizeOf(typeof(DOCHOSTUIINFO)).
		/// </summary>
		public uint cbSize;
		/// <summary>
		/// Holds a DOCHOSTUIFLAG combination cast to uint, for example 5 for DIALOG together with
		/// NO3DBORDER.
		/// </summary>
		public uint dwFlags;
		public uint dwDoubleClick;
		/// <summary>
		/// Marshaled as a BSTR, so the marshaler allocates a native string from the managed value;
		/// a null string becomes a null pointer.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public string pchHostCss;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public string pchHostNS;
	}

	/// <summary>
	/// BROWSE is 0 and AUTHOR is 1, the only two values defined.
	/// </summary>
	public enum DOCHOSTUITYPE
	{
		DOCHOSTUITYPE_BROWSE = 0,
		DOCHOSTUITYPE_AUTHOR = 1,
	}

	/// <summary>
	/// PreserveSig makes Authenticate return the raw result code. The three ref IntPtr arguments
	/// are native slots that the implementation writes: a window handle and pointers to the
	/// user-name and password strings.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.Runtime.InteropServices.Guid("79EAC9D0-BAF9-11CE-8C82-00AA004BA90B")]
	[System.Runtime.InteropServices.ComImport]
	public interface IAuthenticate
	{
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int Authenticate(ref System.IntPtr phwnd, ref System.IntPtr pszUsername, ref System.IntPtr pszPassword);
	}

	/// <summary>
	/// This interface has no PreserveSig, so a failing result code from a native call comes back to
	/// managed code as an exception. The six methods must stay in native slot order.
	/// </summary>
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.Runtime.InteropServices.Guid("00000118-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.ComImport]
	public interface IOleClientSite
	{
		void SaveObject();
		void GetMoniker(uint dwAssign, uint dwWhichMoniker, object ppmk);
		void GetContainer(out object ppContainer);
		void ShowObject();
		void OnShowWindow(bool fShow);
		void RequestNewObjectLayout();
	}

	/// <summary>
	/// This COM interface shares its name with System.IServiceProvider. Code inside this namespace
	/// resolves the short name to this declaration first, because the enclosing namespace takes
	/// precedence over the using System directive.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.Runtime.InteropServices.Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.Runtime.InteropServices.ComImport]
	public interface IServiceProvider
	{
		/// <summary>
		/// Returns the result code directly, and ppvObject receives a native interface pointer. A
		/// caller must check the code before it uses the pointer.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int QueryService(ref System.Guid guidService, ref System.Guid riid, out System.IntPtr ppvObject);
	}

	/// <summary>
	/// Mirrors the native message record in sequence. The point in pt is stored inline, so its
	/// layout is part of this struct's layout.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
	public struct tagMSG
	{
		public System.IntPtr hwnd;
		public uint message;
		public uint wParam;
		public int lParam;
		public uint time;
		public tagPOINT pt;
	}

	/// <summary>
	/// Pack = 4 aligns the fields on 4-byte boundaries; two ints give 8 bytes with no padding.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi, Pack = 4)]
	public struct tagPOINT
	{
		public int x;
		public int y;
	}

	/// <summary>
	/// Stores edges rather than a size, so width is right minus left: left 10 and right 110 give
	/// 100, and height is bottom minus top in the same way.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi, Pack = 4)]
	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
namespace ZenvoNia.Interfaces
{
	/// <summary>
	/// Every argument and result is a string, so elements, names, property sets and outcomes are
	/// all passed as text, and the two sides must agree on how they are formatted. childrenCount is
	/// the one method that returns a number.
	/// </summary>
	public interface AttributeEditor
	{
		/// <summary>
		/// Reads one named property of the element identified by bpmnElement and returns it as
		/// text.
		/// </summary>
		string getProperty(string bpmnElement, string propertyName);
		/// <summary>
		/// Writes the value and also returns a string, so the caller gets a text result back from
		/// the write.
		/// </summary>
		string setProperty(string bpmnElement, string propertyName, string value);
		string getChildren(string bpmnElement, string childName, string nameSpace);
		string listItems(string type, string containerId);
		string createItem(string type, string name, string containerId, string model);
		string isUseByWhat(string type, string name, string containerId);
		/// <summary>
		/// Takes the new child's properties as a single string, alongside the namespace it belongs
		/// to.
		/// </summary>
		string createChild(string bpmnElement, string childName, string properties, string namespace_);
		/// <summary>
		/// Returns an int count, which callers can use in place of parsing the string from
		/// getChildren.
		/// </summary>
		int childrenCount(string bpmnElement, string childName, string namespace_);
		string removeChild(string bpmnElement, string childName);
		string getFrameworksAtt();
		/// <summary>
		/// Matches the signature of FormClosedEventHandler, so it can be attached directly, for
		/// example form.FormClosed += editor.AttributeFormClosed.
		/// </summary>
		void AttributeFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e);
	}
}
namespace ZenvoNia.Interfaces
{
	public interface LoginCallback
	{
		/// <summary>
		/// One method reports both outcomes: the flag tells the receiver whether the login
		/// succeeded.
		/// </summary>
		void OnLoginComplete(bool loggedIn);
	}
}
namespace ZenvoNia.Interfaces
{
	/// <summary>
	/// Interface used by the DownloadFilesDialog
	/// to open the downloaded BPMN 2.0 diagrams
	/// from framework and draw them onto the canvas.
	/// </summary>
	public interface OpenDownloadedFileStrategy
	{
		/// <summary>
		/// The dialog is passed in with the file name, so an implementation can use the dialog's
		/// state while it opens the file.
		/// </summary>
		void Open(ZenvoNia.Forms.DownloadFilesDialog dialog, string fileName);
	}
}
namespace ZenvoNia.Interfaces
{
	/// <summary>
	/// Allows the API to check if the client cancelled the operation.
	/// Useful to stop export and import during execution.
	/// </summary>
	public interface ProgressMonitor
	{
		/// <summary>
		/// Takes no arguments and returns a flag, so the running operation asks for the cancel
		/// state rather than being told about it; each call should answer quickly.
		/// </summary>
		bool HasAborted();
	}
}
namespace ZenvoNia.Utils
{
	/// <summary>
	/// Store information related to a file or folder. The information includes the
	/// file icon, display name and the type of file.
	/// </summary>	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
	public struct SHFILEINFO
	{
		/// <summary>
		/// An icon handle filled in by native code.
		/// </summary>
		public System.IntPtr hIcon;
		public System.IntPtr iIcon;
		public uint dwAttributes;
		/// <summary>
		/// ByValTStr with SizeConst 260 stores the text inline as a fixed 260-character buffer.
		/// With CharSet.Ansi each character is one byte, which sets the size of the struct.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		/// <summary>
		/// This is an inline buffer of 80 characters, laid out the same way as szDisplayName.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}
}
namespace ZenvoNia.WebBrowser
{
	/// <summary>
	/// The signature for handlers of the ClientToHostWindow event, which receive the sender and an
	/// event-args object.
	/// </summary>
	public delegate void ClientToHostWindowHandler(object sender, ClientToHostWindowEventArgs e);

	/// <summary>
	/// An IDispatch-only event interface, so events are matched by DispId and not by the order of
	/// the members. The DispIds must match the numbers the browser raises.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
	public interface DWebBrowserEvents2
	{
		[System.Runtime.InteropServices.DispId(105)]
		void CommandStateChange([System.Runtime.InteropServices.In] long command, [System.Runtime.InteropServices.In] bool enable);
		[System.Runtime.InteropServices.DispId(259)]
		void DocumentComplete([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pDisp, [System.Runtime.InteropServices.In] ref object URL);
		[System.Runtime.InteropServices.DispId(273)]
		void NewWindow3([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] ref object pDisp, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool cancel, [System.Runtime.InteropServices.In] ref object flags, string urlContent, string url);
		[System.Runtime.InteropServices.DispId(268)]
		void ClientToHostWindow([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int CX, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int CY);
		[System.Runtime.InteropServices.DispId(271)]
		void NavigateError([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pDisp, [System.Runtime.InteropServices.In] ref object URL, [System.Runtime.InteropServices.In] ref object frame, [System.Runtime.InteropServices.In] ref object statusCode, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool cancel);
	}

	/// <summary>
	/// There is no InterfaceType attribute, so the interface is treated as dual: members are called
	/// both by slot order and by DispId, and both must match the native interface.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E")]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FOleAutomation)]
	public interface IWebBrowser2
	{
		[System.Runtime.InteropServices.DispId(100)]
		void GoBack();
		[System.Runtime.InteropServices.DispId(101)]
		void GoForward();
		[System.Runtime.InteropServices.DispId(102)]
		void GoHome();
		[System.Runtime.InteropServices.DispId(103)]
		void GoSearch();
		/// <summary>
		/// The optional arguments are passed as ref object variants, so a caller has to supply a
		/// variable for each one, even when it is unused.
		/// </summary>
		[System.Runtime.InteropServices.DispId(104)]
		void Navigate([System.Runtime.InteropServices.In] string Url, [System.Runtime.InteropServices.In] ref object flags, [System.Runtime.InteropServices.In] ref object targetFrameName, [System.Runtime.InteropServices.In] ref object postData, [System.Runtime.InteropServices.In] ref object headers);
		/// <summary>
		/// DispId -550 is a reserved standard dispatch ID, unlike the positive IDs that the other
		/// members use.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-550)]
		void Refresh();
		[System.Runtime.InteropServices.DispId(105)]
		void Refresh2([System.Runtime.InteropServices.In] ref object level);
		[System.Runtime.InteropServices.DispId(106)]
		void Stop();
		[System.Runtime.InteropServices.DispId(200)]
		object Application { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
		[System.Runtime.InteropServices.DispId(201)]
		object Parent { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
		[System.Runtime.InteropServices.DispId(202)]
		object Container { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
		[System.Runtime.InteropServices.DispId(203)]
		object Document { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
		[System.Runtime.InteropServices.DispId(204)]
		bool TopLevelContainer { get; }
		[System.Runtime.InteropServices.DispId(205)]
		string Type { get; }
		[System.Runtime.InteropServices.DispId(206)]
		int Left { get; set; }
		[System.Runtime.InteropServices.DispId(207)]
		int Top { get; set; }
		[System.Runtime.InteropServices.DispId(208)]
		int Width { get; set; }
		[System.Runtime.InteropServices.DispId(209)]
		int Height { get; set; }
		[System.Runtime.InteropServices.DispId(210)]
		string LocationName { get; }
		[System.Runtime.InteropServices.DispId(211)]
		string LocationURL { get; }
		[System.Runtime.InteropServices.DispId(212)]
		bool Busy { get; }
		[System.Runtime.InteropServices.DispId(300)]
		void Quit();
		[System.Runtime.InteropServices.DispId(301)]
		void ClientToWindow(out int pcx, out int pcy);
		[System.Runtime.InteropServices.DispId(302)]
		void PutProperty([System.Runtime.InteropServices.In] string property, [System.Runtime.InteropServices.In] object vtValue);
		[System.Runtime.InteropServices.DispId(303)]
		object GetProperty([System.Runtime.InteropServices.In] string property);
		[System.Runtime.InteropServices.DispId(0)]
		string Name { get; }
		/// <summary>
		/// Returns the window handle as an int, through the reserved DispId -515.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-515)]
		int HWND { get; }
		[System.Runtime.InteropServices.DispId(400)]
		string FullName { get; }
		[System.Runtime.InteropServices.DispId(401)]
		string Path { get; }
		[System.Runtime.InteropServices.DispId(402)]
		bool Visible { get; set; }
		[System.Runtime.InteropServices.DispId(403)]
		bool StatusBar { get; set; }
		[System.Runtime.InteropServices.DispId(404)]
		string StatusText { get; set; }
		[System.Runtime.InteropServices.DispId(405)]
		int ToolBar { get; set; }
		[System.Runtime.InteropServices.DispId(406)]
		bool MenuBar { get; set; }
		[System.Runtime.InteropServices.DispId(407)]
		bool FullScreen { get; set; }
		[System.Runtime.InteropServices.DispId(500)]
		void Navigate2([System.Runtime.InteropServices.In] ref object URL, [System.Runtime.InteropServices.In] ref object flags, [System.Runtime.InteropServices.In] ref object targetFrameName, [System.Runtime.InteropServices.In] ref object postData, [System.Runtime.InteropServices.In] ref object headers);
		[System.Runtime.InteropServices.DispId(501)]
		int QueryStatusWB([System.Runtime.InteropServices.In] int cmdID);
		[System.Runtime.InteropServices.DispId(502)]
		void ExecWB([System.Runtime.InteropServices.In] int cmdID, [System.Runtime.InteropServices.In] int cmdexecopt, [System.Runtime.InteropServices.In] ref object pvaIn, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref object pvaOut);
		[System.Runtime.InteropServices.DispId(503)]
		void ShowBrowserBar([System.Runtime.InteropServices.In] ref object pvaClsid, [System.Runtime.InteropServices.In] ref object pvarShow, [System.Runtime.InteropServices.In] ref object pvarSize);
		/// <summary>
		/// Uses the Windows Forms WebBrowserReadyState enum, whose values from Uninitialized (0) to
		/// Complete (4) follow the native ready-state numbering, so the value converts without any
		/// mapping.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-525)]
		System.Windows.Forms.WebBrowserReadyState ReadyState { get; }
		[System.Runtime.InteropServices.DispId(550)]
		bool Offline { get; set; }
		/// <summary>
		/// When true, the browser suppresses its own dialog boxes.
		/// </summary>
		[System.Runtime.InteropServices.DispId(551)]
		bool Silent { get; set; }
		[System.Runtime.InteropServices.DispId(552)]
		bool RegisterAsBrowser { get; set; }
		[System.Runtime.InteropServices.DispId(553)]
		bool RegisterAsDropTarget { get; set; }
		[System.Runtime.InteropServices.DispId(554)]
		bool TheaterMode { get; set; }
		[System.Runtime.InteropServices.DispId(555)]
		bool AddressBar { get; set; }
		[System.Runtime.InteropServices.DispId(556)]
		bool Resizable { get; set; }
	}

	/// <summary>
	/// The signature for handlers of the navigation-error event, which receive the sender and the
	/// error details.
	/// </summary>
	public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
namespace EvsaNor.BpmnImportExport.BpmnImportExport.Mapper
{
	/// <summary>
	/// The mapper maps bpmn (container) properties to visio.
	/// Each property is mapped by a class that implements 'IPropertyMap'.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal interface IPropertyMap
	{
		/// <summary>
		/// Writes one property from the diagram object into the Visio shape's cells. bpmnShape is
		/// typed as object, so each map casts it to the type it expects.
		/// </summary>
		void SetCellValue(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape);
		/// <summary>
		/// Runs the other way from SetCellValue, reading the Visio shape and setting the property
		/// on bpmnShape.
		/// </summary>
		void SetBpmnShapeProp(Microsoft.Office.Interop.Visio.Shape visioShape, object bpmnShape);
	}
}
namespace EvsaNor.BpmnImportExport.Container
{
	/// <summary>
	/// This service allows to get Visio perspectives from a given one.
	/// i.e.: Children, parent...
	/// </summary>
	public interface IContainerService
	{
		/// <summary>
		/// Return the related shapes found for the specific relation.
		/// </summary>
		System.Collections.Generic.List<EvsaNor.BpmnImportExport.BpmnImportExport.VisioShapeExportWrapper> GetRelatedShapes(EvsaNor.Models.ShapeCached visioShape, string pageName, EvsaNor.BpmnImportExport.Container.Relation relation);
	}

	/// <summary>
	/// BPMN related shapes.
	/// </summary>
	public enum Relation
	{
		/// <summary>
		/// Parent is 0 and so is the default relation when none is given.
		/// </summary>
		Parent,
		Child,
		/// <summary>
		/// Selects shapes that lie on a line, as distinct from the parent and child relations.
		/// </summary>
		OnTheLine,
	}
}
namespace EvsaNor.CefGlue
{
	/// <summary>
	/// Captures the keyboard input. When CefGlue panel is opened
	/// the CefGlue form is focused but the panel is not so hotkeys
	/// does not work. 
	/// </summary>
	public delegate int HookProc(int nCode, System.IntPtr wParam, System.IntPtr lParam);
}
namespace EvsaNor.CefGlue
{
	/// <summary>
	/// Laid out to match the record a low-level keyboard hook receives. A hook reads it from
	/// lParam, for example with Marshal.PtrToStructure, so the five fields must stay in this order.
	/// </summary>
	public struct KeyboardHookStruct
	{
		/// <summary>
		/// A virtual-key code, which can be cast to System.Windows.Forms.Keys for comparison, for
		/// example (Keys)VkCode == Keys.F5.
		/// </summary>
		public int VkCode;
		public int ScanCode;
		public int Flags;
		public int Time;
		public int DwExtraInfo;
	}
}
namespace EvsaNor.Models
{
	/// <summary>
	/// Has the same GUID as IComMessageFilter, so both declarations bind to one native interface.
	/// </summary>
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.Runtime.InteropServices.Guid("00000016-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.ComImport]
	internal interface IOleMessageFilter
	{
		/// <summary>
		/// Returns a server-call status. The Servercall enum below supplies the values: 0 means
		/// handled, 1 rejected and 2 retry later.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int HandleInComingCall(int dwCallType, System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr lpInterfaceInfo);
		/// <summary>
		/// Under the COM message-filter contract, returning -1 cancels the call, 0 to 99 retries it
		/// at once, and 100 or more waits that many milliseconds before trying again.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int RetryRejectedCall(System.IntPtr hTaskCallee, int dwTickCount, int dwRejectType);
		/// <summary>
		/// Returns a Pendingmsg value, cast to int, that tells COM what to do with the message that
		/// arrived during the call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int MessagePending(System.IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
	}

	/// <summary>
	/// The members take the values 0, 1 and 2 in order and are returned as ints, so their order
	/// must not change.
	/// </summary>
	internal enum Pendingmsg
	{
		PendingmsgCancelcall,
		PendingmsgWaitnoprocess,
		PendingmsgWaitdefprocess,
	}

	/// <summary>
	/// The values 0 to 2 are what HandleInComingCall returns, so the members must stay in this
	/// order.
	/// </summary>
	internal enum Servercall
	{
		ServercallIshandled,
		ServercallRejected,
		ServercallRetrylater,
	}
}
namespace Extensibility
{
	/// <summary>
	/// The main entry point of the add-in.
	/// </summary>
	[System.Runtime.InteropServices.Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.TypeIdentifier]
	public interface IDTExtensibility2
	{
		/// <summary>
		/// The first call an add-in receives. Application is the host's automation object, passed
		/// as IDispatch, and ConnectMode says when loading happened. OnStartupComplete follows when
		/// loading happened at startup, and at shutdown OnBeginShutdown comes before
		/// OnDisconnection.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1)]
		void OnConnection([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Application, [System.Runtime.InteropServices.In] Extensibility.ext_ConnectMode ConnectMode, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object AddInInst, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)] ref System.Array custom);
		/// <summary>
		/// RemoveMode tells the add-in why it is being unloaded. After this call the add-in should
		/// drop its references to the host.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2)]
		void OnDisconnection([System.Runtime.InteropServices.In] Extensibility.ext_DisconnectMode RemoveMode, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)] ref System.Array custom);
		[System.Runtime.InteropServices.DispId(3)]
		void OnAddInsUpdate([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)] ref System.Array custom);
		[System.Runtime.InteropServices.DispId(4)]
		void OnStartupComplete([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)] ref System.Array custom);
		[System.Runtime.InteropServices.DispId(5)]
		void OnBeginShutdown([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)] ref System.Array custom);
	}

	/// <summary>
	/// TypeIdentifier makes this enum type-equivalent to the one in the interop library, so values
	/// pass between them without conversion.
	/// </summary>
	[System.Runtime.InteropServices.Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
	[System.Runtime.InteropServices.TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
	public enum ext_ConnectMode
	{
		/// <summary>
		/// The members are numbered from 0, which must match the host's numbering, so none may be
		/// added or moved.
		/// </summary>
		ext_cm_AfterStartup,
		ext_cm_Startup,
		ext_cm_External,
		ext_cm_CommandLine,
		ext_cm_Solution,
		ext_cm_UISetup,
	}

	[System.Runtime.InteropServices.TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
	[System.Runtime.InteropServices.Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
	public enum ext_DisconnectMode
	{
		/// <summary>
		/// HostShutdown is 0, and the rest follow in the host's order.
		/// </summary>
		ext_dm_HostShutdown,
		ext_dm_UserClosed,
		ext_dm_UISetupComplete,
		ext_dm_SolutionClosed,
	}
}
