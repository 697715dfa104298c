/*
 * Replacement for the mouse activity monitor library's WinApi part: installs and removes a
 * system-wide low-level mouse hook (user32 WH_MOUSE_LL) on the calling thread, which must run a
 * message loop for the hook to be called.
 */
using System;
using System.Runtime.InteropServices;

namespace MouseKeyboardActivityMonitor.WinApi
{
    public delegate IntPtr HookProcedure(int nCode, IntPtr wParam, IntPtr lParam);

    public class GlobalHooker
    {
        private const int WH_MOUSE_LL = 14;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProcedure lpfn, IntPtr hMod, int dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        internal IntPtr Subscribe(HookProcedure procedure)
        {
            return SetWindowsHookEx(WH_MOUSE_LL, procedure, GetModuleHandle(null), 0);
        }

        internal void Unsubscribe(IntPtr hook)
        {
            UnhookWindowsHookEx(hook);
        }

        internal IntPtr CallNext(IntPtr hook, int nCode, IntPtr wParam, IntPtr lParam)
        {
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
