// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): workbooks live in memory
// and are read and written as .xls/.xlsx files through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }
	public enum XlPlatform { xlWindows = 2 }
	public enum XlFileFormat { xlWorkbookNormal = -4143 }
	public enum XlSaveAsAccessMode { xlNoChange = 1 }
	public enum XlSheetType { xlWorksheet = -4167 }
	public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

	public class Application
	{
		internal int bookNo;
		public Application() { Workbooks = new Workbooks(this); ScreenUpdating = true; }
		public Workbooks Workbooks { get; }
		public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();
		/// <summary>
		/// A fixed version string; Excel reports the version that is installed.
		/// </summary>
		public string Version => "12.0";
		/// <summary>
		/// Visible is only stored and no window appears, unlike Excel, which shows or hides its
		/// window.
		/// </summary>
		public bool Visible { get; set; }
		public bool ScreenUpdating { get; set; }
		public Workbook ActiveWorkbook { get; internal set; }
		/// <summary>An option of Excel's: one value for every instance, as Excel keeps it in the user's settings.</summary>
		public int SheetsInNewWorkbook { get { return sheetsInNewWorkbook; } set { sheetsInNewWorkbook = value; } }
		static int sheetsInNewWorkbook = 3;
		public object ActiveSheet => ActiveWorkbook?.ActiveSheet;
		public object Selection => ActiveWorkbook?.active.selection;
		/// <summary>Raised by Range.Select with the range's sheet and the range.</summary>
		public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
		internal void Selected(Worksheet sheet, Range target) { SheetSelectionChange?.Invoke(sheet, target); }

		public void Quit()
		{
			// Every workbook is dropped without asking to save, while Excel prompts for unsaved
			// books unless alerts are off.
			Workbooks.list.Clear();
			ActiveWorkbook = null;
		}

		/// <summary>Only R1C1 to absolute A1: "R15C3" gives "$C$15".</summary>
		public object ConvertFormula(object Formula, XlReferenceStyle FromReferenceStyle, object ToReferenceStyle, object ToAbsolute, object RelativeTo)
		{
			return Regex.Replace((string)Formula, @"R(\d+)C(\d+)", m => "$" + Range.ColName(int.Parse(m.Groups[2].Value)) + "$" + m.Groups[1].Value);
		}

		/// <summary>Type 8 only: the typed address as a Range of the active sheet, false on Cancel.</summary>
		public object InputBox(string Prompt, object Title, object Default, object Left, object Top, object HelpFile, object HelpContextID, object Type)
		{
			Range sel = Selection as Range;
			var box = new TextBox { Left = 10, Top = 30, Width = 280, Text = sel?.get_Address(false, false, XlReferenceStyle.xlA1, null, null) };
			var ok = new Button { Text = "OK", Left = 130, Top = 60, DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", Left = 215, Top = 60, DialogResult = DialogResult.Cancel };
			using (var f = new Form { Text = Title as string, ClientSize = new System.Drawing.Size(300, 95), FormBorderStyle = FormBorderStyle.FixedDialog,
				StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, AcceptButton = ok, CancelButton = cancel })
			{
				f.Controls.AddRange(new Control[] { new Label { Text = Prompt, Left = 10, Top = 8, Width = 280 }, box, ok, cancel });
				if (f.ShowDialog() != DialogResult.OK)
					return false;
			}
			try { return ((Worksheet)ActiveSheet).get_Range(box.Text, System.Type.Missing); }
			catch (COMException) { return false; }
		}
	}

	/// <summary>A new hidden instance with its own workbooks.</summary>
	public class ApplicationClass : Application { }

	public class Workbooks : IEnumerable
	{
		readonly Application app;
		internal readonly List<Workbook> list = new List<Workbook>();
		internal Workbooks(Application app) { this.app = app; }
		public int Count => list.Count;
		/// <summary>
		/// A name that matches no workbook gives null here; Excel throws instead.
		/// </summary>
		public Workbook this[object Index] => Index is int ? list[(int)Index - 1] : list.Find(b => string.Equals(b.Name, (string)Index, StringComparison.OrdinalIgnoreCase));
		public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();

		public Workbook Add(object Template)
		{
			var b = new Workbook(app, "Book" + ++app.bookNo, false);
			for (int i = 1; i <= app.SheetsInNewWorkbook; i++)
				b.sheets.Add(new Worksheet(b, "Sheet" + i));
			return Opened(b);
		}

		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
			object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru)
		{
			// Every argument but Filename is ignored, so ReadOnly, Password and the rest have no
			// effect.
			return Opened(new Workbook(app, Filename, true));
		}

		Workbook Opened(Workbook b)
		{
			list.Add(b);
			b.active = b.sheets[0];
			b.Activate();
			return b;
		}
	}

	public class Workbook
	{
		internal readonly Application app;
		internal readonly List<Worksheet> sheets = new List<Worksheet>();
		internal Worksheet active;

		/// <summary>With read set, loads the cell values of the file at path through NPOI.</summary>
		internal Workbook(Application app, string path, bool read)
		{
			this.app = app;
			Worksheets = new Sheets(this);
			SetPath(path);
			if (!read)
				return;
			IWorkbook wb;
			using (var fs = File.OpenRead(path))
				wb = WorkbookFactory.Create(fs);
			for (int i = 0; i < wb.NumberOfSheets; i++)
			{
				ISheet s = wb.GetSheetAt(i);
				var ws = new Worksheet(this, s.SheetName);
				sheets.Add(ws);
				foreach (IRow row in s)
					foreach (ICell c in row)
						ws.Set(c.RowIndex + 1, c.ColumnIndex + 1, Read(c, c.CellType));
			}
		}

		static object Read(ICell c, CellType t)
		{
			switch (t)
			{
				case CellType.Numeric: return c.NumericCellValue;
				case CellType.String: return c.StringCellValue;
				case CellType.Boolean: return c.BooleanCellValue;
				// Only values are kept: a formula cell holds its cached result, so its formula is
				// lost, unlike Excel, which keeps formulas.
				case CellType.Formula: return Read(c, c.CachedFormulaResultType);
				default: return null;
			}
		}

		void SetPath(string path)
		{
			FullName = path;
			Name = path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
		}

		public string Name { get; private set; }
		public string FullName { get; private set; }
		public Sheets Worksheets { get; }
		public Sheets Sheets => Worksheets;
		public object ActiveSheet => active;
		public void Activate() { app.ActiveWorkbook = this; }

		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			// SaveChanges and Filename are ignored: the book is closed without saving or asking.
			List<Workbook> list = app.Workbooks.list;
			list.Remove(this);
			if (app.ActiveWorkbook == this)
				app.ActiveWorkbook = list.Count > 0 ? list[list.Count - 1] : null;
		}

		/// <summary>Writes the values as .xlsx (by extension) or else .xls.</summary>
		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
			object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
		{
			string path = (string)Filename;
			// FileFormat is ignored; the extension alone picks the format, and only values are
			// written, without formulas or formatting.
			IWorkbook wb = path.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? new XSSFWorkbook() : (IWorkbook)new HSSFWorkbook();
			foreach (Worksheet ws in sheets)
			{
				ISheet s = wb.CreateSheet(ws.Name);
				foreach (var kv in ws.cells)
				{
					int r = (int)(kv.Key >> 16) - 1;
					ICell c = (s.GetRow(r) ?? s.CreateRow(r)).CreateCell((int)(kv.Key & 0xFFFF) - 1);
					if (kv.Value is bool)
						c.SetCellValue((bool)kv.Value);
					else if (kv.Value is string)
						c.SetCellValue((string)kv.Value);
					else
						c.SetCellValue(Convert.ToDouble(kv.Value));
				}
			}
			using (var fs = File.Create(path))
				wb.Write(fs);
			SetPath(path);
		}
	}

	/// <summary>The sheets of a workbook; an index is a name or a 1-based number.</summary>
	public class Sheets : IEnumerable
	{
		readonly Workbook book;
		internal Sheets(Workbook book) { this.book = book; }
		public int Count => book.sheets.Count;
		/// <summary>
		/// A name that matches no sheet gives null here, where Excel throws; Add relies on this to
		/// find a free "SheetN" name.
		/// </summary>
		public object this[object Index] => Index is int ? book.sheets[(int)Index - 1] : book.sheets.Find(s => string.Equals(s.Name, (string)Index, StringComparison.OrdinalIgnoreCase));
		public IEnumerator GetEnumerator() => book.sheets.ToArray().GetEnumerator();

		/// <summary>Adds one new active sheet after After, or else before Before or the active sheet.</summary>
		public object Add(object Before, object After, object Count, object Type)
		{
			int n = book.sheets.Count + 1;
			while (this["Sheet" + n] != null)
				n++;
			var ws = new Worksheet(book, "Sheet" + n);
			book.sheets.Insert(After is Worksheet ? book.sheets.IndexOf((Worksheet)After) + 1 : book.sheets.IndexOf(Before as Worksheet ?? book.active), ws);
			ws.Activate();
			return ws;
		}
	}

	public class Worksheet
	{
		internal readonly Workbook book;
		/// <summary>Values by key row &lt;&lt; 16 | column (both 1-based); no entry for an empty cell.</summary>
		internal readonly Dictionary<long, object> cells = new Dictionary<long, object>();
		internal Range selection;
		string name;

		internal Worksheet(Workbook book, string name)
		{
			this.book = book;
			this.name = name;
			selection = new Range(this, 1, 1, 1, 1);
		}

		public string Name
		{
			get { return name; }
			set
			{
				if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(@":\/?*[]".ToCharArray()) >= 0
					|| book.sheets.Exists(s => s != this && string.Equals(s.name, value, StringComparison.OrdinalIgnoreCase)))
					throw new COMException("Cannot rename a sheet to '" + value + "'.");
				name = value;
			}
		}

		public void Activate()
		{
			book.active = this;
			book.Activate();
		}

		public void Delete()
		{
			// There is no check that another sheet remains, whereas Excel refuses to delete a
			// workbook's only sheet.
			book.sheets.Remove(this);
			if (book.active == this)
				book.active = book.sheets[0];
		}

		/// <summary>The box around the non-empty cells; A1 on an empty sheet.</summary>
		public Range UsedRange
		{
			get
			{
				if (cells.Count == 0)
					return new Range(this, 1, 1, 1, 1);
				int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
				foreach (long k in cells.Keys)
				{
					int r = (int)(k >> 16), c = (int)(k & 0xFFFF);
					r1 = Math.Min(r1, r); c1 = Math.Min(c1, c); r2 = Math.Max(r2, r); c2 = Math.Max(c2, c);
				}
				return new Range(this, r1, c1, r2, c2);
			}
		}

		/// <summary>Cell1 is an A1 (with or without $) or R1C1 cell or "X:Y" box; a string Cell2 widens it.</summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			int[] a = Box((string)Cell1), b = Cell2 is string ? Box((string)Cell2) : a;
			return new Range(this, Math.Min(a[0], b[0]), Math.Min(a[1], b[1]), Math.Max(a[2], b[2]), Math.Max(a[3], b[3]));
		}

		/// <summary>Writes the values of the last copied range from Destination's top-left cell.</summary>
		public void Paste(object Destination, object Link)
		{
			// Only values are pasted and Link is ignored; Excel also pastes the copied formulas
			// and formats.
			Range d = (Range)Destination;
			object[,] v = Range.copied;
			for (int i = 0; i < v.GetLength(0); i++)
				for (int j = 0; j < v.GetLength(1); j++)
					Set(d.Row + i, d.Column + j, v[i, j]);
		}

		/// <summary>Row and column bounds {r1, c1, r2, c2} of an address.</summary>
		internal static int[] Box(string address)
		{
			string[] p = address.Split(':');
			int[] a = Cell(p[0]), b = Cell(p[p.Length - 1]);
			return new[] { Math.Min(a[0], b[0]), Math.Min(a[1], b[1]), Math.Max(a[0], b[0]), Math.Max(a[1], b[1]) };
		}

		static int[] Cell(string s)
		{
			Match m = Regex.Match(s.Trim(), @"^\$?([A-Za-z]{1,3})\$?([1-9]\d*)$|^[Rr]([1-9]\d*)[Cc]([1-9]\d*)$");
			if (!m.Success)
				throw new COMException("Invalid reference '" + s + "'.");
			if (m.Groups[3].Success)
				return new[] { int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value) };
			int c = 0;
			foreach (char ch in m.Groups[1].Value.ToUpperInvariant())
				c = c * 26 + ch - 'A' + 1;
			return new[] { int.Parse(m.Groups[2].Value), c };
		}

		static long Key(int r, int c)
		{
			return (long)r << 16 | (uint)c;
		}

		internal object Get(int r, int c)
		{
			object v;
			cells.TryGetValue(Key(r, c), out v);
			return v;
		}

		internal void Set(int r, int c, object v)
		{
			if (v == null || "".Equals(v))
				cells.Remove(Key(r, c));
			else
				cells[Key(r, c)] = v;
		}
	}

	public partial class Range
	{
		/// <summary>The values taken by the last Copy.</summary>
		internal static object[,] copied;
		readonly Worksheet sheet;
		readonly int r1, c1, r2, c2, kind;

		/// <summary>kind: 0 cells, 1 rows, 2 columns (what Count counts).</summary>
		internal Range(Worksheet sheet, int r1, int c1, int r2, int c2, int kind = 0)
		{
			this.sheet = sheet;
			this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; this.kind = kind;
		}

		public int Row => r1;
		public int Column => c1;
		public int Count => kind == 1 ? r2 - r1 + 1 : kind == 2 ? c2 - c1 + 1 : (r2 - r1 + 1) * (c2 - c1 + 1);
		public Range Rows => new Range(sheet, r1, c1, r2, c2, 1);
		public Range Columns => new Range(sheet, r1, c1, r2, c2, 2);

		/// <summary>One cell's value, or a 0-based array for more cells; setting fills every cell.</summary>
		public object Value
		{
			get { return r1 == r2 && c1 == c2 ? sheet.Get(r1, c1) : Block(); }
			set
			{
				for (int r = r1; r <= r2; r++)
					for (int c = c1; c <= c2; c++)
						sheet.Set(r, c, value);
			}
		}

		internal object[,] Block()
		{
			// The array is 0-based in both dimensions, where Excel's Value array for several cells
			// is 1-based.
			var v = new object[r2 - r1 + 1, c2 - c1 + 1];
			for (int i = 0; i < v.GetLength(0); i++)
				for (int j = 0; j < v.GetLength(1); j++)
					v[i, j] = sheet.Get(r1 + i, c1 + j);
			return v;
		}

		public object get_Item(object RowIndex, object ColumnIndex)
		{
			int r = r1 + Convert.ToInt32(RowIndex) - 1, c = c1 + Convert.ToInt32(ColumnIndex) - 1;
			return new Range(sheet, r, c, r, c);
		}

		public object Copy(object Destination)
		{
			// Destination is ignored: the values are only stored for Paste, while Excel copies
			// straight to a given Destination.
			copied = Block();
			return true;
		}

		/// <summary>Makes this the selection of its sheet, activates the sheet and raises SheetSelectionChange.</summary>
		public object Select()
		{
			// Excel fails to select a range on a sheet that is not active; here the sheet is
			// activated first.
			sheet.selection = this;
			sheet.Activate();
			sheet.book.app.Selected(sheet, this);
			return true;
		}

		/// <summary>A1 ("B2:C5", "$B$2:$C$5") or absolute R1C1 ("R2C2:R5C3"); one cell has no colon.</summary>
		public string get_Address(bool RowAbsolute, bool ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
		{
			Func<int, int, string> one = (r, c) => ReferenceStyle == XlReferenceStyle.xlR1C1 ? "R" + r + "C" + c
				: (ColumnAbsolute ? "$" : "") + ColName(c) + (RowAbsolute ? "$" : "") + r;
			return one(r1, c1) + (r1 == r2 && c1 == c2 ? "" : ":" + one(r2, c2));
		}

		internal static string ColName(int c)
		{
			string s = "";
			for (; c > 0; c = (c - 1) / 26)
				s = (char)('A' + (c - 1) % 26) + s;
			return s;
		}
	}
}
