using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PelriRia.ConsolidationManager;
using PelriRia.Controls.Wizard;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ConsolidationManager.Tests
{
	/// <summary>The Simple wizard driven from the toolbar's Simple button through its pages to Finish.</summary>
	public class SimpleWizardTests : IDisposable
	{
		static readonly string AllOK = Res("AllOK");

		/// <summary>Excel's option back to three sheets in a new workbook, as the other tests' books expect.</summary>
		public void Dispose()
		{
			new Excel.ApplicationClass().SheetsInNewWorkbook = 3;
		}

		/// <summary>Do_File into a new file, with one sheet in a new workbook: every chosen sheet, at its place, under Sheet1_1 … Sheet3_2.</summary>
		[Fact]
		public void FileJoinsSheetsIntoNewFile()
		{
			string d = Harness.TempDir(), o = Path.Combine(d, "out.xls");
			Excel.Application app;
			SimpleForm f = Start(out app, "btnFile", Two(d));
			app.SheetsInNewWorkbook = 1;
			Next(f);
			Set(f, "btnInNew");
			Harness.Field<TextBox>(f, "txtInNew").Text = o;
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			Excel.Workbook b = Read(o);
			Assert.Equal(new[] { "Sheet1_1", "Sheet2_1", "Sheet3_1", "Sheet1_2", "Sheet2_2", "Sheet3_2" }, Names(b));
			Assert.Equal("a1", V(b, "Sheet1_1", "A1"));
			Assert.Equal(2.0, V(b, "Sheet1_1", "B2"));
			Assert.Equal("b1", V(b, "Sheet1_2", "A1"));
			Assert.Equal("x", V(b, "Sheet2_2", "B1"));
			Assert.Null(V(b, "Sheet2_2", "A1"));
		}

		/// <summary>Do_Sheet down on a new sheet of the active workbook: each block under the last, from column A.</summary>
		[Fact]
		public void SheetStacksDownOnNewSheet()
		{
			Excel.Application app;
			SimpleForm f = Start(out app, "btnSheet", Two(Harness.TempDir()));
			Next(f, 2);
			Assert.Equal(AllOK, Finish(f));
			Excel.Workbook b = app.ActiveWorkbook;
			Assert.Equal("b.xls", b.Name);
			Assert.Equal(new[] { "Sheet1", "Sheet2", "Sheet3", "Sheet4" }, Names(b));
			Assert.Equal("a1", V(b, "Sheet4", "A1"));
			Assert.Equal(2.0, V(b, "Sheet4", "B2"));
			Assert.Equal("b1", V(b, "Sheet4", "A3"));
			Assert.Equal("x", V(b, "Sheet4", "A4"));
			Assert.Null(V(b, "Sheet4", "B4"));
		}

		/// <summary>Do_ManyFiles by sheet name, with one sheet in a new workbook: &lt;folder&gt;\&lt;sheet&gt;.xls holds that sheet of every book.</summary>
		[Fact]
		public void ManyFilesWritesOneFilePerSheetName()
		{
			string d = Harness.TempDir(), o = Harness.TempDir();
			Excel.Application app;
			SimpleForm f = Start(out app, "btnManyFiles", Two(d));
			app.SheetsInNewWorkbook = 1;
			Next(f);
			Harness.Field<TextBox>(f, "txtWhereSave").Text = o;
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			Assert.Equal(new[] { "Sheet1.xls", "Sheet2.xls", "Sheet3.xls" }, Directory.GetFiles(o).Select(Path.GetFileName).OrderBy(n => n));
			Excel.Workbook b = Read(Path.Combine(o, "Sheet1.xls"));
			Assert.Equal(new[] { "Sheet1_1", "Sheet1_2" }, Names(b));
			Assert.Equal("a1", V(b, "Sheet1_1", "A1"));
			Assert.Equal("b1", V(b, "Sheet1_2", "A1"));
			Assert.Equal("x", V(Read(Path.Combine(o, "Sheet2.xls")), "Sheet2_2", "B1"));
		}

		/// <summary>Each mode's pages in order; Back steps back; reopening the form starts again at the start page.</summary>
		[Fact]
		public void PagesFollowTheMode()
		{
			Excel.Application app;
			Connect c = Harness.Load(out app, Two(Harness.TempDir()));
			foreach (string[] m in new[] { new[] { "btnFile", "pageRenameRule", "pageFile" },
				new[] { "btnSheet", "pageSheet1", "pageSheet2" }, new[] { "btnManyFiles", "pageRenameRule", "pageManyFiles" } })
			{
				SimpleForm f = Open(c);
				Assert.Equal("pageStart", Page(f).Name);
				Set(f, m[0]);
				string[] seen = new string[4];
				for (int i = 0; i < 4; i++)
				{
					Next(f);
					seen[i] = Page(f).Name;
				}
				Assert.Equal(new[] { "pageChoose", m[1], m[2], "pageFinish" }, seen);
				Harness.Click(f.SimpleWizard, "btnBack");
				Assert.Equal(m[2], Page(f).Name);
				f.Close();
				Assert.False(f.Visible);
			}
		}

		/// <summary>Rename rules: book-name suffix (into the active workbook) and Excel's own new-sheet names.</summary>
		[Fact]
		public void RenameRules()
		{
			string d = Harness.TempDir(), o = Path.Combine(d, "keep.xls");
			Excel.Application app;
			SimpleForm f = Start(out app, "btnFile", Two(d));
			Set(f, "btnName");
			Next(f, 2);
			Assert.Equal(AllOK, Finish(f));
			Excel.Workbook b = app.ActiveWorkbook;
			Assert.Equal(new[] { "Sheet1_b", "Sheet2_b", "Sheet3_b", "Sheet1_a", "Sheet2_a", "Sheet3_a" }, Names(b));
			Assert.Equal("a1", V(b, "Sheet1_a", "A1"));
			Assert.Equal("b1", V(b, "Sheet1_b", "A1"));

			f = Start(out app, "btnFile", Two(d));
			Set(f, "btnNewPage");
			Next(f);
			Set(f, "btnInNew");
			Harness.Field<TextBox>(f, "txtInNew").Text = o;
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			b = Read(o);
			Assert.Equal(new[] { "Sheet1", "Sheet2", "Sheet3", "Sheet4", "Sheet5", "Sheet6" }, Names(b));
			Assert.Equal("b1", V(b, "Sheet4", "A1"));
		}

		/// <summary>
		/// Do_Sheet from the selected cell with an empty row between blocks; across puts blocks side by side;
		/// data above the selected cell leaves the blocks right under each other.
		/// </summary>
		[Fact]
		public void SheetFromSelectedCellWithGapAndAcross()
		{
			string d = Harness.TempDir();
			Excel.Application app;
			Connect c = Harness.Load(out app, Two(d));
			Excel.Worksheet t = (Excel.Worksheet)app.ActiveWorkbook.Worksheets[3];
			t.get_Range("C5", Type.Missing).Select();
			SimpleForm f = Open(c);
			Set(f, "btnSheet");
			Next(f, 2);
			Harness.Field<CheckBox>(f, "checkEmptyRow").Checked = true;
			Next(f);
			Set(f, "btnCurrentCell");
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			Assert.Equal(3, app.ActiveWorkbook.Worksheets.Count);
			Assert.Equal(new object[] { null, "a1", 2.0, null, "b1", null, "x" }, new[] { "C4", "C5", "D6", "C7", "C8", "C9", "C10" }.Select(a => t.get_Range(a, Type.Missing).Value));

			f = Start(out app, "btnSheet", Two(d));
			Set(f, "btnLeftRight");
			Next(f, 2);
			Assert.Equal(AllOK, Finish(f));
			Excel.Workbook b = app.ActiveWorkbook;
			Assert.Equal(new object[] { "a1", 2.0, "b1", "x", null }, new[] { "A1", "B2", "C1", "D1", "A3" }.Select(a => V(b, "Sheet4", a)));

			f = Start(out app, "btnSheet", Two(d));
			t = (Excel.Worksheet)app.ActiveWorkbook.Worksheets[3];
			t.get_Range("A1", Type.Missing).Value = "top";
			t.get_Range("C5", Type.Missing).Select();
			Next(f);
			Set(f, "btnCurrentCell");
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			Assert.Equal(new object[] { "top", "a1", 2.0, "b1", "x", "top" }, new[] { "A1", "C5", "D6", "C7", "C8", "C9" }.Select(a => t.get_Range(a, Type.Missing).Value));
		}

		/// <summary>A new file needs a path: Next is off without one, and a Next anyway shows ReqName and keeps the page.</summary>
		[Fact]
		public void NewFileNeedsPath()
		{
			Excel.Application app;
			SimpleForm f = Start(out app, "btnFile", Two(Harness.TempDir()));
			Next(f);
			Set(f, "btnInNew");
			Assert.False(f.SimpleWizard.NextEnabled);
			Harness.Field<TextBox>(f, "txtInNew").Text = "x.xls";
			Assert.True(f.SimpleWizard.NextEnabled);
			Harness.Field<TextBox>(f, "txtInNew").Text = "";
			Assert.False(f.SimpleWizard.NextEnabled);
			f.SimpleWizard.NextEnabled = true;
			string msg = null;
			Harness.CloseMessage(t => msg = t);
			Next(f);
			Assert.Equal(Res("ReqName"), msg);
			Assert.Equal("pageFile", Page(f).Name);
		}

		/// <summary>By order: Next is off until a keyword is given; the files are then named keyword_N.xls.</summary>
		[Fact]
		public void ManyFilesByKeyword()
		{
			string d = Harness.TempDir(), o = Harness.TempDir();
			Excel.Application app;
			SimpleForm f = Start(out app, "btnManyFiles", Two(d));
			Next(f);
			Harness.Field<TextBox>(f, "txtWhereSave").Text = o;
			Set(f, "btnByOrder");
			Assert.False(f.SimpleWizard.NextEnabled);
			Harness.Field<TextBox>(f, "txtMainWord").Text = "Report";
			Assert.True(f.SimpleWizard.NextEnabled);
			Next(f);
			Assert.Equal(AllOK, Finish(f));
			Assert.Equal(new[] { "Report_1.xls", "Report_2.xls", "Report_3.xls" }, Directory.GetFiles(o).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal(new[] { "Sheet1_1", "Sheet1_2" }, Names(Read(Path.Combine(o, "Report_1.xls"))));
			Assert.Equal("x", V(Read(Path.Combine(o, "Report_2.xls")), "Sheet2_2", "B1"));
		}

		/// <summary>
		/// A rename that gives a duplicate name (book-name suffix on data.xls and data.xlsx), or a book closed
		/// before Finish, shows SimpleCFailed with the reason and turns Excel's screen updating back on.
		/// </summary>
		[Fact]
		public void FailuresShowReasonAndTurnScreenBackOn()
		{
			string d = Harness.TempDir(), o = Path.Combine(d, "out.xls");
			object[][] s = { new object[] { 1.0 } };
			Excel.Application app;
			SimpleForm f = Start(out app, "btnFile", Harness.Book(d, "data.xls", s), Harness.Book(d, "data.xlsx", s));
			Set(f, "btnName");
			Next(f);
			Set(f, "btnInNew");
			Harness.Field<TextBox>(f, "txtInNew").Text = o;
			Next(f);
			string msg = Finish(f);
			Assert.Equal(string.Format(Res("SimpleCFailed"), "Cannot rename a sheet to 'Sheet1_data'."), msg);
			Assert.False(File.Exists(o));
			Assert.False(f.Visible);
			Assert.True(app.ScreenUpdating);

			f = Start(out app, "btnSheet", Two(d));
			app.Workbooks["a.xls"].Close(false, "", false);
			Next(f, 2);
			Assert.StartsWith("Simple Consolidation Manager failed.", Finish(f));
			Assert.True(app.ScreenUpdating);
		}

		/// <summary>Two books: a.xls (a1 at A1, 2 at B2) and b.xls (b1 at A1; x at B1 of Sheet2); b.xls is active.</summary>
		static string[] Two(string d)
		{
			return new[] { Harness.Book(d, "a.xls", new[] { new object[] { "a1" }, new object[] { null, 2.0 } }),
				Harness.Book(d, "b.xls", new[] { new object[] { "b1" } }, new[] { new object[] { null, "x" } }) };
		}

		/// <summary>Loads the books, opens the wizard, picks the mode and goes to the mode's first page.</summary>
		static SimpleForm Start(out Excel.Application app, string mode, params string[] books)
		{
			SimpleForm f = Open(Harness.Load(out app, books));
			Set(f, mode);
			Next(f, 2);
			return f;
		}

		static SimpleForm Open(Connect c)
		{
			Harness.Field<CommandBarButton>(c, "SimpleBtn").Execute();
			return Harness.Field<SimpleForm>(c, "SimForm");
		}

		static void Set(SimpleForm f, string radio)
		{
			Harness.Field<RadioButton>(f, radio).PerformClick();
		}

		static void Next(SimpleForm f, int n = 1)
		{
			for (int i = 0; i < n; i++)
				Harness.Click(f.SimpleWizard, "btnNext");
		}

		/// <summary>Presses Finish and returns the message it shows.</summary>
		static string Finish(SimpleForm f)
		{
			string msg = null;
			Harness.CloseMessage(t => msg = t);
			Next(f);
			return msg;
		}

		static WizardPage Page(SimpleForm f)
		{
			return f.SimpleWizard.Controls.OfType<WizardPage>().Single(p => p.Visible);
		}

		static Excel.Workbook Read(string path)
		{
			return new Excel.ApplicationClass().Workbooks.Open(path, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
		}

		static string[] Names(Excel.Workbook b)
		{
			return b.Worksheets.Cast<Excel.Worksheet>().Select(s => s.Name).ToArray();
		}

		static object V(Excel.Workbook b, string sheet, string cell)
		{
			return ((Excel.Worksheet)b.Worksheets[sheet]).get_Range(cell, Type.Missing).Value;
		}

		static string Res(string name)
		{
			return new ResourceManager("PelriRia.ConsolidationManager.Resources.ConsolidationManager", typeof(Connect).Assembly).GetString(name);
		}
	}
}
