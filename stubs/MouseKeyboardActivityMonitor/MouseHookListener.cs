/*
 * Replacement for the mouse activity monitor library: raises MouseDown for a press of the left,
 * right or middle button anywhere on the desktop, through the hook that GlobalHooker installs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    public class MouseHookListener
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;

        private readonly GlobalHooker _hooker;
        // Kept referenced for as long as the hook is installed, so the collector leaves it alone.
        private readonly HookProcedure _procedure;
        private IntPtr _hook = IntPtr.Zero;

        public MouseHookListener(GlobalHooker hooker)
        {
            _hooker = hooker;
            _procedure = HookCallback;
        }

        public event MouseEventHandler MouseDown;

        public bool Enabled
        {
            get { return _hook != IntPtr.Zero; }
            set
            {
                if (value && _hook == IntPtr.Zero)
                {
                    _hook = _hooker.Subscribe(_procedure);
                }
                else if (!value && _hook != IntPtr.Zero)
                {
                    _hooker.Unsubscribe(_hook);
                    _hook = IntPtr.Zero;
                }
            }
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                MouseButtons button;
                switch (wParam.ToInt32())
                {
                    case WM_LBUTTONDOWN: button = MouseButtons.Left; break;
                    case WM_RBUTTONDOWN: button = MouseButtons.Right; break;
                    case WM_MBUTTONDOWN: button = MouseButtons.Middle; break;
                    default: button = MouseButtons.None; break;
                }

                // The hook's data (MSLLHOOKSTRUCT) starts with the screen position as two ints.
                var handler = MouseDown;
                if (button != MouseButtons.None && handler != null)
                {
                    handler(this, new MouseEventArgs(button, 1,
                        Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4), 0));
                }
            }

            return _hooker.CallNext(_hook, nCode, wParam, lParam);
        }
    }
}
