/*
 * Stand-in for the Flash Player ActiveX wrapper (AxShockwaveFlashObjects). Flash Player is a
 * renderer that no package serves, so this control only keeps what it is given and plays nothing.
 * Replace this project with the real interop assembly on a Windows machine that has the player.
 */
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public delegate void _IShockwaveFlashEvents_FlashCallEventHandler(object sender, _IShockwaveFlashEvents_FlashCallEvent e);

    public class _IShockwaveFlashEvents_FlashCallEvent
    {
    }

    public class AxShockwaveFlash : Control
    {
#pragma warning disable 67 // nothing plays, so no movie ever calls out
        public event _IShockwaveFlashEvents_FlashCallEventHandler FlashCall;
#pragma warning restore 67

        public bool Menu { get; set; }

        public string FlashVars { get; set; }

        public string Movie { get; set; }

        public void BeginInit()
        {
        }

        public void Play()
        {
        }
    }
}
