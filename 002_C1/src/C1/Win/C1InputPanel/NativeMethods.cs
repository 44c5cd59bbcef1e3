#region

using System;
using System.Runtime.InteropServices;
using System.Security;

#endregion

namespace C1.Win.C1InputPanel {
    #region NativeMethods

    /// <summary>
    /// Skips the runtime stack walk for unmanaged code permission on every call, so callers must
    /// not pass untrusted input through to these functions.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods {
        #region Properties

        /// <summary>
        /// True under Mono, which has no user32 or gdi32: callers on the panel's common paths skip
        /// these functions there.
        /// </summary>
        internal static readonly bool NoNativeWindows = Type.GetType("Mono.Runtime") != null;

        #endregion

        #region Methods

        #region Native methods

        /// <summary>
        /// Overload for messages whose lParam is a handle or integer; the other overload marshals a
        /// string as a UTF-16 pointer.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The string is marshalled as a wide-character pointer that stays valid only for the
        /// duration of the call.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

        /// <summary>
        /// Returns a 32-bit value, so it must only be used for window styles and not for
        /// pointer-sized data on 64-bit processes.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern int GetWindowLongW(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Ends a mouse capture held by a window on the calling thread; returns false if this
        /// fails.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture", ExactSpelling = true)]
        private static extern bool ReleaseCaptureNative();

        /// <summary>Releases the mouse capture; does nothing under Mono, which has no user32.</summary>
        internal static bool ReleaseCapture()
        {
            return !NoNativeWindows && ReleaseCaptureNative();
        }

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetAncestor(IntPtr hWnd, uint gaFlags);

        /// <summary>
        /// The point is passed by value in screen coordinates, so NativePoint must match the native
        /// POINT layout.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true)]
        // ReSharper disable once IdentifierTypo
        internal static extern IntPtr WindowFromPoint(NativeTypes.NativePoint point);

        // ReSharper disable InconsistentNaming
        /// <summary>
        ///     Retrieves the window handle to the active window attached to the calling thread's message queue.
        /// </summary>
        /// <returns>
        ///     The return value is the handle to the active window attached to the calling thread's message queue.
        ///     Otherwise, the return value is NULL.
        /// </returns>
        [DllImport("user32.dll", ExactSpelling = true)]
        // ReSharper disable once InconsistentNaming
        internal static extern IntPtr GetFocus();

        /// <summary>
        /// Returns the previous parent, or zero on failure.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        // ReSharper restore InconsistentNaming

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern IntPtr CreateICW([MarshalAs(UnmanagedType.LPWStr)] string lpszDriverName,
                                                IntPtr lpszDeviceName,
                                                IntPtr lpszOutput,
                                                IntPtr lpInitData);

        /// <summary>
        /// Releases a context created by CreateICW; each created context must be deleted exactly
        /// once to avoid leaking GDI handles.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Returns zero when the index is not supported, so callers need to handle a zero result
        /// before dividing by it.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        #endregion
        #endregion
    }

    #endregion
}
