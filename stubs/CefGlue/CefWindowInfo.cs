// Stands in for Xilium.CefGlue's CefWindowInfo (the embedded Chromium is a renderer, not rebuilt).
using System;
using Xilium.CefGlue.Interop;
using Xilium.CefGlue.Platform.Windows;

namespace Xilium.CefGlue
{
    /// <summary>
    /// The window a browser is made in, over a native cef_window_info_t that a subclass owns or
    /// borrows. Disposing frees the native struct when this instance owns it.
    /// </summary>
    public abstract unsafe class CefWindowInfo : IDisposable
    {
        private readonly bool _ownsInstance;
        private bool _disposed;

        protected CefWindowInfo(bool ownsInstance)
        {
            _ownsInstance = ownsInstance;
        }

        public abstract IntPtr ParentWindow { get; set; }

        public abstract IntPtr Window { get; set; }

        public abstract int X { get; set; }

        public abstract int Y { get; set; }

        public abstract int Width { get; set; }

        public abstract int Height { get; set; }

        public abstract WindowStyle Style { get; set; }

        public abstract WindowStyleEx ExStyle { get; set; }

        public abstract IntPtr Menu { get; set; }

        public abstract bool SharedTextureEnabled { get; set; }

        public abstract bool WindowRenderingDisabled { get; set; }

        public abstract bool TransparentPainting { get; set; }

        public void Dispose()
        {
            if (!_disposed && _ownsInstance)
            {
                DisposeNativePointer();
            }
            _disposed = true;
        }

        internal abstract cef_window_info_t* GetNativePointer();

        protected internal abstract void DisposeNativePointer();

        protected void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
