/*
 * Exposes CEF's Windows window-info struct to CefGlue. The parameterless constructor allocates a
 * native struct and owns it, and DisposeNativePointer frees it. The pointer constructor wraps an
 * existing struct without owning it and fails outside Windows. Every property except
 * SharedTextureEnabled checks ThrowIfDisposed and then reads or writes one field of that native
 * struct directly.
 */
using System;
using Xilium.CefGlue;
using Xilium.CefGlue.Interop;
using Xilium.CefGlue.Platform.Windows;

namespace BrowserLinks
{
	internal sealed class NativeWindowInfo : CefWindowInfo
	{
		/// <summary>
		/// The only state. It is set to null once the struct is freed.
		/// </summary>
		private unsafe cef_window_info_t_windows* _native;

		public unsafe NativeWindowInfo()
			: base(ownsInstance: true)
		{
			_native = cef_window_info_t_windows.Alloc();
		}

		public unsafe NativeWindowInfo(cef_window_info_t* native)
			: base(ownsInstance: false)
		{
			// The incoming pointer is reinterpreted with the Windows layout, which is only valid
			// on Windows, so the platform is checked before the cast.
			if (CefRuntime.Platform != CefRuntimePlatform.Windows)
			{
				throw new InvalidOperationException();
			}
			_native = (cef_window_info_t_windows*)native;
		}

		internal override unsafe cef_window_info_t* GetNativePointer()
		{
			return (cef_window_info_t*)_native;
		}

		/// <summary>
		/// Clearing the pointer after Free keeps the freed memory from being used again through
		/// this instance.
		/// </summary>
		protected internal override unsafe void DisposeNativePointer()
		{
			cef_window_info_t_windows.Free(_native);
			_native = null;
		}

		public override unsafe IntPtr ParentWindow
		{
			get
			{
				ThrowIfDisposed();
				return _native->parent_window;
			}
			set
			{
				ThrowIfDisposed();
				_native->parent_window = value;
			}
		}

		public override unsafe IntPtr Window
		{
			get
			{
				ThrowIfDisposed();
				return _native->window;
			}
			set
			{
				ThrowIfDisposed();
				_native->window = value;
			}
		}

		public override unsafe int X
		{
			get
			{
				ThrowIfDisposed();
				return _native->x;
			}
			set
			{
				ThrowIfDisposed();
				_native->x = value;
			}
		}

		public override unsafe int Y
		{
			get
			{
				ThrowIfDisposed();
				return _native->y;
			}
			set
			{
				ThrowIfDisposed();
				_native->y = value;
			}
		}

		public override unsafe int Width
		{
			get
			{
				ThrowIfDisposed();
				return _native->width;
			}
			set
			{
				ThrowIfDisposed();
				_native->width = value;
			}
		}

		public override unsafe int Height
		{
			get
			{
				ThrowIfDisposed();
				return _native->height;
			}
			set
			{
				ThrowIfDisposed();
				_native->height = value;
			}
		}

		public override unsafe WindowStyle Style
		{
			get
			{
				ThrowIfDisposed();
				// The native struct holds the style flags as uint. They are cast to and from the
				// enum without any check.
				return (WindowStyle)_native->style;
			}
			set
			{
				ThrowIfDisposed();
				_native->style = (uint)value;
			}
		}

		public override unsafe WindowStyleEx ExStyle
		{
			get
			{
				ThrowIfDisposed();
				return (WindowStyleEx)_native->ex_style;
			}
			set
			{
				ThrowIfDisposed();
				_native->ex_style = (uint)value;
			}
		}

		public override unsafe IntPtr Menu
		{
			get
			{
				ThrowIfDisposed();
				return _native->menu;
			}
			set
			{
				ThrowIfDisposed();
				_native->menu = value;
			}
		}

		/// <summary>
		/// Always reports false, and the setter discards its value without touching the native
		/// struct or checking disposal.
		/// </summary>
		public override bool SharedTextureEnabled
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public override unsafe bool WindowRenderingDisabled
		{
			get
			{
				ThrowIfDisposed();
				// The native field is an int. Any nonzero value reads as true, and writes store 1
				// or 0.
				return _native->window_rendering_disabled != 0;
			}
			set
			{
				ThrowIfDisposed();
				_native->window_rendering_disabled = (value ? 1 : 0);
			}
		}

		public override unsafe bool TransparentPainting
		{
			get
			{
				ThrowIfDisposed();
				return _native->transparent_painting != 0;
			}
			set
			{
				ThrowIfDisposed();
				_native->transparent_painting = (value ? 1 : 0);
			}
		}
	}
}
