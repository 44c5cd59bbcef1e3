/*
 * Holds integer constants for native window calls and a mutable two-int point struct that moves
 * coordinates to and from System.Drawing.Point without any scaling or offset.
 */
using System.Drawing;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Integer constants for native window calls, named as they stand.
	/// </summary>
	internal static class NativeTypes
	{
		/// <summary>
		/// Each value is a const, so it is fixed at compile time and copied into every place that
		/// uses it.
		/// </summary>
		internal const int ExtendedStyleFrame = 2048;
		internal const int MessageExtraBit = 131072;
		internal const int HitTestCaption = 2;
		internal const int ScrollWheelDelta = -20;
		internal const int ShowNormal = 1;
		internal const int ShowMaximized = 3;
		internal const int SysCommandMask = 61536;
		internal const int SysCommandFrame = 61696;
		internal const int KeyTabCode = 9;
		internal const int KeyBackCode = 7;
		internal const int KeyReturnCode = 15;
		internal const int KeyShiftCode = 31;
		internal const int KeyMenuCode = 33;
		internal const int MouseActivateCode = 123;
		internal const int NcMouseMoveCode = 132;
		internal const int NcLeftButtonDownCode = 134;
		internal const int NcRightButtonUpCode = 161;
		internal const int NcRightButtonDownCode = 163;
		internal const int KeyDownMessage = 256;
		internal const int KeyCommandMessage = 274;
		internal const int MouseLeftDownMessage = 513;
		internal const int MouseLeftUpMessage = 515;
		internal const int MouseRightDownMessage = 516;
		internal const int MouseMoveMessage = 768;
		internal const int MouseLeftButtonMessage = 769;
		internal const int MouseWheelMessage = 770;
		internal const int MouseHWheelMessage = 771;
		internal const int MouseHWheelExtraMessage = 794;
		internal const int WindowStyleChild = 1073741824;
		internal const int WindowStyleVisible = 67108864;
		internal const int WindowStyleBorder = 33554432;
		internal const int ExtendedFlagDropTarget = 8;
		internal const int ExtendedFlagClientEdge = 128;
		internal const int WindowStyleDisabled = 134217728;
		internal const int ClassStyleFlag = 90;
		internal const int NullValue = 0;

		/// <summary>
		/// Holds two ints, X then Y, and converts to and from a System.Drawing.Point field by
		/// field.
		/// </summary>
		internal struct NativePoint
		{
			/// <summary>
			/// Structs get sequential layout by default, so X comes before Y in memory, in
			/// declaration order.
			/// </summary>
			public int X;
			public int Y;

			public NativePoint(int x, int y)
			{
				X = x;
				Y = y;
			}

			public NativePoint(Point point)
			{
				X = point.X;
				Y = point.Y;
			}

			/// <summary>
			/// Both Assign overloads change this value in place; called on a copy, such as one
			/// returned by a property getter, the change is lost.
			/// </summary>
			public void Assign(Point point)
			{
				X = point.X;
				Y = point.Y;
			}

			public void Assign(NativePoint point)
			{
				X = point.X;
				Y = point.Y;
			}

			/// <summary>
			/// The Point is taken by ref so the caller's own variable is written; a NativePoint
			/// holding 3 and 4 sets it to (3, 4).
			/// </summary>
			public void CopyTo(ref Point point)
			{
				point.X = X;
				point.Y = Y;
			}
		}
	}
}
