/*
 * Declares the option enums for balloon tooltips, the user32 functions called through platform
 * invoke, and three callback delegate types that take a string, an integer or a boolean.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolvoZa
{
    public enum TooltipIcon
    {
        None,
        Info,
        Warning,
        Error,
    }

    public enum BalloonAlignment
    {
        TopLeft,
        TopMiddle,
        TopRight,
        MiddleLeft,
        MiddleRight,
        BottomLeft,
        BottomMiddle,
        BottomRight,
    }

    public enum BalloonPosition
    {
        Absolute,
        Track,
    }

    internal static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll")]
        internal static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);
        /// <summary>
        /// Win32 writes its left, top, right and bottom values into X, Y, Width and Height in that
        /// order; for a client rectangle left and top are 0, so Width and Height hold the size.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool GetClientRect(IntPtr hWnd, out Rectangle lpRect);
        [DllImport("user32.dll")]
        internal static extern bool ClientToScreen(IntPtr hWnd, ref Point lpRect);
    }

    internal delegate void StringCallback(String value);
    internal delegate void Int32Callback(Int32 value);
    internal delegate void BoolCallback(Boolean value);
}
