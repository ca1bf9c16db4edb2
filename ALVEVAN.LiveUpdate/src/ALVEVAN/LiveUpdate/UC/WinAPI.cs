/*
 * The Windows API calls of the skinned controls (FormEx here, TextBoxEx in the error reporter).
 * Under Mono they reach stubs/winapi (libuser32.so), see README.
 */
using System;
using System.Runtime.InteropServices;

namespace ALVEVAN.LiveUpdate.UC
{
    public static class WinAPI
    {
        [DllImport("gdi32.dll")]
        public static extern int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int width, int height);

        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, int hRgn, bool redraw);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
