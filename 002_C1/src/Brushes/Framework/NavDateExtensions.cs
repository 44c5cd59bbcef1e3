// Method forms of framework members that the data navigator and the date picker call.
namespace Brushes.Framework
{
	using System;

	internal static class NavDateExtensions
	{
		/// <summary>Subscribes a handler to the button's Activated event (a click, or a repeat while held).</summary>
		public static void AddActivated(this ButtonItem o, EventHandler handler) { o.Activated += handler; }
	}
}
