/*
 * Declares the user32 SendMessage entry point so that window messages can be sent to a native
 * window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace IrChat.Interface
{
    /// <summary>
    /// Fonctions natives de user32.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
    }
}
