// Stand-in for Office's command bars (Microsoft.Office.Core): toolbars with buttons and popups
// that the host program shows; Changed tells it when a bar is added or deleted.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4 }
	public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars : IEnumerable
	{
		internal readonly List<CommandBar> list = new List<CommandBar>();
		public event EventHandler Changed;
		public int Count => list.Count;
		public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			// The stub accepts a name that is already in use and adds a second bar with it,
			// whereas Office raises an error. MenuBar and Temporary are ignored here, while Office
			// uses them to make a menu bar or a bar deleted when the application closes.
			var bar = new CommandBar(this) { Name = Name as string, Position = Position is MsoBarPosition ? (MsoBarPosition)Position : MsoBarPosition.msoBarTop };
			list.Add(bar);
			OnChanged();
			return bar;
		}

		internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>A toolbar; like Office's, it is hidden until Visible is set.</summary>
	public class CommandBar
	{
		readonly CommandBars bars;
		internal CommandBar(CommandBars bars) { this.bars = bars; }
		public string Name { get; set; }
		public CommandBarControls Controls { get; } = new CommandBarControls();
		public int Top { get; set; }
		public int Left { get; set; }
		public MsoBarPosition Position { get; set; }
		public bool Visible { get; set; }
		public int RowIndex { get; set; }

		public void Delete()
		{
			bars.list.Remove(this);
			bars.OnChanged();
		}
	}

	public class CommandBarControls : IEnumerable
	{
		readonly List<CommandBarControl> list = new List<CommandBarControl>();
		public int Count => list.Count;
		public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();

		/// <summary>A CommandBarPopup for msoControlPopup, else a CommandBarButton; Before is 1-based.</summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl c = MsoControlType.msoControlPopup.Equals(Type) ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
			list.Insert(Before is int ? (int)Before - 1 : list.Count, c);
			return c;
		}
	}

	public class CommandBarControl
	{
		public string Caption { get; set; }
		public bool Visible { get; set; } = true;
	}

	public class CommandBarButton : CommandBarControl
	{
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>Raises Click, as a user's click does.</summary>
		public void Execute()
		{
			bool cancel = false;
			Click?.Invoke(this, ref cancel);
		}
	}

	public class CommandBarPopup : CommandBarControl
	{
		public CommandBarControls Controls { get; } = new CommandBarControls();
	}
}
