/*
 * Reads the cursor position from user32 GetCursorPos in screen pixels, then converts it to
 * coordinates relative to the given visual with PointFromScreen.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace WPF.ObneTia.Controls.Utilities
{
	public class MouseUtilities
	{
		[DllImport("user32.dll")]
		static extern bool GetCursorPos(ref Win32Point pt);

		[DllImport("user32.dll")]
		static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

		public static Point GetMousePosition(System.Windows.Media.Visual relativeTo)
		{
			Win32Point mouse = new Win32Point();
			GetCursorPos(ref mouse);
			// PointFromScreen throws an InvalidOperationException when relativeTo is not connected
			// to a PresentationSource.
			return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
		}

		/// <summary>
		/// Sequential layout of two 32-bit integers matches the POINT structure that user32 fills
		/// in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct Win32Point
		{
			public Int32 X;
			public Int32 Y;
		};
	}
}
