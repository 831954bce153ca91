// Stand-in for Excel's window: loads the add-in as Excel does and shows its command bars, its
// ribbon and the cells of the active sheet.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using CMShimLib;
using Extensibility;
using PelriRia.ConsolidationManager;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace ExcelHost
{
	class RibbonControl : IRibbonControl
	{
		public string Id { get; set; }
		public string Tag { get; set; }
	}

	class RibbonUI : IRibbonUI { }

	class HostForm : Form
	{
		readonly Excel.Application app = new Excel.Application { Visible = true };
		readonly ToolStrip picker = new ToolStrip();
		readonly ToolStripComboBox books = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		readonly ToolStripComboBox sheets = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		/// <summary>
		/// The grid shows only columns A to O and rows 1 to 30 of the active sheet, where Excel
		/// shows the whole sheet.
		/// </summary>
		readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ColumnCount = 15, AllowUserToAddRows = false, RowCount = 30, RowHeadersWidth = 50 };
		Connect addIn = new Connect();
		XElement ribbon;
		bool filling;

		[STAThread]
		static void Main(string[] args)
		{
			// As Excel does, an error that an add-in's command or dialog lets out is reported and the window goes on.
			Application.ThreadException += (s, e) => MessageBox.Show((e.Exception is TargetInvocationException ? e.Exception.InnerException : e.Exception).Message, "Excel (stand-in)");
			Application.Run(new HostForm(args));
		}

		HostForm(string[] args)
		{
			Text = "Excel (stand-in)";
			Size = new Size(1000, 700);
			foreach (string f in args)
				app.Workbooks.Open(f, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
					Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			if (args.Length == 0)
				app.Workbooks.Add(Type.Missing);
			for (int c = 0; c < grid.ColumnCount; c++)
			{
				grid.Columns[c].HeaderText = ((char)('A' + c)).ToString();
				grid.Columns[c].Width = 64;
			}
			for (int r = 0; r < grid.RowCount; r++)
				grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
			grid.SelectionChanged += (s, e) => SelectCells();
			grid.CellEndEdit += (s, e) => CellEdited(e.RowIndex, e.ColumnIndex);
			books.SelectedIndexChanged += (s, e) => { if (!filling) { app.Workbooks[books.SelectedIndex + 1].Activate(); Fill(); } };
			sheets.SelectedIndexChanged += (s, e) => { if (!filling) { ((Excel.Worksheet)app.ActiveWorkbook.Worksheets[sheets.SelectedIndex + 1]).Activate(); Fill(); } };
			picker.Items.AddRange(new ToolStripItem[] { new ToolStripButton("Unload add-in", null, (s, e) => Unload()),
				new ToolStripSeparator(), new ToolStripLabel("Workbook:"), books, new ToolStripLabel("Sheet:"), sheets });
			Controls.Add(grid);
			Controls.Add(picker);
			app.CommandBars.Changed += (s, e) => Build();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Array custom = new object[0];
			addIn.OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			ribbon = XDocument.Parse(addIn.GetCustomUI("Microsoft.Excel.Workbook")).Root;
			Call((string)ribbon.Attribute("onLoad"), new RibbonUI());
			addIn.OnStartupComplete(ref custom);
			Build();
			Fill();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (addIn != null)
			{
				Array custom = new object[0];
				addIn.OnBeginShutdown(ref custom);
				addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			}
			base.OnFormClosed(e);
		}

		void Unload()
		{
			if (addIn == null)
				return;
			Array custom = new object[0];
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			addIn = null;
			Build();
		}

		object Call(string method, object arg)
		{
			return method == null ? null : addIn.GetType().GetMethod(method).Invoke(addIn, new[] { arg });
		}

		/// <summary>Lays out the command bars and the ribbon as tool strips, anew.</summary>
		void Build()
		{
			foreach (Control c in Controls.OfType<ToolStrip>().Where(t => t != picker).ToArray())
			{
				Controls.Remove(c);
				c.Dispose();
			}
			// Indexed by the bar's Position: a floating bar (4) is docked at the top here instead
			// of floating as in Excel.
			DockStyle[] docks = { DockStyle.Left, DockStyle.Top, DockStyle.Right, DockStyle.Bottom, DockStyle.Top };
			foreach (Office.CommandBar bar in app.CommandBars)
			{
				var ts = new ToolStrip { Tag = bar, Dock = docks[(int)bar.Position] };
				AddControls(ts.Items, bar.Controls, true);
				Controls.Add(ts);
			}
			if (addIn != null && ribbon != null)
			{
				var ts = new ToolStrip();
				foreach (XElement g in ribbon.Descendants(ribbon.Name.Namespace + "group"))
				{
					ts.Items.Add(new ToolStripLabel((string)g.Attribute("label") + ":"));
					AddRibbon(ts.Items, g, true);
					ts.Items.Add(new ToolStripSeparator());
				}
				Controls.Add(ts);
			}
			picker.SendToBack();
			grid.BringToFront();
			Sync();
		}

		static ToolStripDropDownItem DropDown(string text, bool top) => top ? new ToolStripDropDownButton(text) : (ToolStripDropDownItem)new ToolStripMenuItem(text);
		static ToolStripItem Item(string text, bool top) => top ? new ToolStripButton(text) : (ToolStripItem)new ToolStripMenuItem(text);

		void AddControls(ToolStripItemCollection items, Office.CommandBarControls controls, bool top)
		{
			foreach (Office.CommandBarControl c in controls)
			{
				var popup = c as Office.CommandBarPopup;
				var button = c as Office.CommandBarButton;
				ToolStripItem it;
				if (popup != null)
				{
					var m = DropDown(c.Caption, top);
					AddControls(m.DropDownItems, popup.Controls, false);
					it = m;
				}
				else
				{
					it = Item(c.Caption, top);
					it.Click += (s, e) => Clicked(button.Execute);
				}
				it.Tag = c;
				items.Add(it);
			}
		}

		void AddRibbon(ToolStripItemCollection items, XElement parent, bool top)
		{
			// Only group, menu and button elements of the custom UI become items; any other ribbon
			// control, which Excel would show, is skipped.
			foreach (XElement x in parent.Elements())
			{
				string label = (string)x.Attribute("label") ?? (string)x.Attribute("id");
				ToolStripItem it;
				if (x.Name.LocalName == "menu")
				{
					var m = DropDown(label, top);
					AddRibbon(m.DropDownItems, x, false);
					m.DropDownOpening += (s, e) => Sync(m.DropDownItems);
					it = m;
				}
				else if (x.Name.LocalName == "button")
				{
					it = Item(label, top);
					it.Click += (s, e) => Clicked(() => Call((string)x.Attribute("onAction"), new RibbonControl { Id = (string)x.Attribute("id"), Tag = (string)x.Attribute("tag") }));
				}
				else
					continue;
				it.Tag = x;
				items.Add(it);
			}
		}

		/// <summary>Runs a command, then shows its results now and whenever one of the add-in's forms hides.</summary>
		void Clicked(Action command)
		{
			// Unlike Excel, the grid isn't refreshed as cells change, but only after a command and
			// whenever one of the add-in's forms hides.
			command();
			foreach (Form f in Application.OpenForms)
				if (f != this)
				{
					f.VisibleChanged -= Renew;
					f.VisibleChanged += Renew;
				}
			Renew(this, EventArgs.Empty);
		}

		void Renew(object sender, EventArgs e)
		{
			Sync();
			Fill();
		}

		/// <summary>Shows or hides bars and items as the add-in wants them now.</summary>
		void Sync()
		{
			foreach (ToolStrip ts in Controls.OfType<ToolStrip>().Where(t => t != picker))
			{
				var bar = ts.Tag as Office.CommandBar;
				ts.Visible = bar == null || bar.Visible;
				Sync(ts.Items);
			}
		}

		void Sync(ToolStripItemCollection items)
		{
			foreach (ToolStripItem it in items)
			{
				var c = it.Tag as Office.CommandBarControl;
				var x = it.Tag as XElement;
				if (c != null)
					it.Available = c.Visible;
				else if (x != null)
					it.Available = (string)x.Attribute("visible") != "false" && !false.Equals(Call((string)x.Attribute("getVisible"), new RibbonControl { Id = (string)x.Attribute("id"), Tag = (string)x.Attribute("tag") }));
				if (it is ToolStripDropDownItem)
					Sync(((ToolStripDropDownItem)it).DropDownItems);
			}
		}

		/// <summary>Fills the pickers and the grid from the active workbook and sheet.</summary>
		void Fill()
		{
			filling = true;
			books.Items.Clear();
			sheets.Items.Clear();
			foreach (Excel.Workbook b in app.Workbooks)
				books.Items.Add(b.Name);
			var ws = app.ActiveSheet as Excel.Worksheet;
			if (ws != null)
			{
				books.SelectedItem = app.ActiveWorkbook.Name;
				foreach (Excel.Worksheet s in app.ActiveWorkbook.Worksheets)
					sheets.Items.Add(s.Name);
				sheets.SelectedItem = ws.Name;
			}
			Excel.Range a1 = ws?.get_Range("A1", Type.Missing);
			for (int r = 0; r < grid.RowCount; r++)
				for (int c = 0; c < grid.ColumnCount; c++)
					grid[c, r].Value = a1 == null ? null : ((Excel.Range)a1.get_Item(r + 1, c + 1)).Value;
			filling = false;
		}

		static string A1(int r, int c) => (char)('A' + c) + (r + 1).ToString();

		void SelectCells()
		{
			var ws = app.ActiveSheet as Excel.Worksheet;
			var cells = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
			if (!filling && ws != null && cells.Count > 0)
				ws.get_Range(A1(cells.Min(c => c.RowIndex), cells.Min(c => c.ColumnIndex)), A1(cells.Max(c => c.RowIndex), cells.Max(c => c.ColumnIndex))).Select();
		}

		void CellEdited(int r, int c)
		{
			var ws = app.ActiveSheet as Excel.Worksheet;
			object v = grid[c, r].Value;
			double d;
			// A typed number is parsed with the invariant culture only, unlike Excel, which reads
			// input by the user's locale.
			if (ws != null)
				ws.get_Range(A1(r, c), Type.Missing).Value = v is string && double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : v;
		}
	}
}
