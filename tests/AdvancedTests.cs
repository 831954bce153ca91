/*
 * Drives the add-in's book picker and its Advanced consolidation dialog through their real
 * controls, then checks the tree, the messages and the cells they produce. Helpers load the add-in
 * with books open, press a toolbar button by caption and read private forms and controls through
 * Harness.Field. Modal dialogs are answered by handlers armed with Harness.Answer or
 * Harness.CloseMessage before the click that shows them, because that click does not return until
 * the dialog closes. Tree turns the picker into one string, so a single comparison covers every
 * file, sheet and check mark.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PelriRia.ConsolidationManager;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ConsolidationManager.Tests
{
	public class AdvancedTests
	{
		/// <summary>
		/// One sheet whose only value is 1.0 at A1, for books whose content does not matter to the
		/// test.
		/// </summary>
		static readonly object[][] One = { new object[] { 1.0 } };

		static void Press(Excel.Application app, string caption)
		{
			// Single() on both the bars and the caption makes the test fail if the add-in built a
			// second bar or two top-level buttons share a caption; popups are skipped by OfType.
			app.CommandBars.Cast<CommandBar>().Single().Controls.OfType<CommandBarButton>().Single(b => b.Caption == caption).Execute();
		}

		/// <summary>Loads the add-in, opens the Simple dialog and goes on to its picker page.</summary>
		static SelectBooks Picker(params string[] books)
		{
			Excel.Application app;
			Connect c = Harness.Load(out app, books);
			Press(app, "Simple");
			SimpleForm f = Harness.Field<SimpleForm>(c, "SimForm");
			// One Next from the start page reaches the page that holds the picker. The form stays
			// open, and the picker is returned as a control inside it.
			Harness.Click(f.SimpleWizard, "btnNext");
			return f.selectBooksControl;
		}

		/// <summary>Loads the add-in, selects the range on the active sheet and opens the Advanced dialog.</summary>
		static AdvancedForm Advanced(out Excel.Application app, string select, params string[] books)
		{
			// Load resets the user and opens the books in order, so the last book is the active
			// one and the selection lands on its active sheet.
			Connect c = Harness.Load(out app, books);
			((Excel.Worksheet)app.ActiveSheet).get_Range(select, Type.Missing).Select();
			// The range must be selected before Advanced is pressed, because the tests expect the
			// dialog's range box to start with that selection.
			Press(app, "Advanced");
			return Harness.Field<AdvancedForm>(c, "AdvForm");
		}

		/// <summary>Presses Browse and picks the files in the open dialog.</summary>
		static void Browse(SelectBooks p, params string[] files)
		{
			// Armed before the Browse click, since that click blocks in the file dialog's modal
			// loop, where the timer handler runs.
			Harness.Answer(f =>
			{
				// The add-in's own open forms are passed over until the file dialog itself
				// appears.
				if (f.GetType().Name != "DialogForm")
					return false;
				// The editable combo is the file-name box. Each path is quoted and the paths are
				// joined by spaces, so several files, including paths with spaces, come back as
				// one multi-selection.
				f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", files.Select(x => "\"" + x + "\""));
				((Button)f.AcceptButton).PerformClick();
				return true;
			});
			Harness.Click(p, "btnBrowse");
		}

		static string MessageOf(Action act)
		{
			// m stays null if act shows no message box.
			string m = null;
			Harness.CloseMessage(t => m = t);
			act();
			return m;
		}

		static string Tree(SelectBooks p)
		{
			// Files are separated by spaces, each written as "name:" and then its sheets, joined
			// by commas and marked + if checked and - if not. Only the file name is kept, so the
			// temp folder never appears, e.g. "a.xls:Sheet1+,Sheet2+,Sheet3+".
			return string.Join(" ", p.treeMain.Nodes.Cast<TreeNode>().Select(n => Path.GetFileName(n.Text) + ":"
				+ string.Join(",", n.Nodes.Cast<TreeNode>().Select(s => s.Text + (s.Checked ? "+" : "-")))));
		}

		static object Cells(object sheet, string address)
		{
			// A multi-cell range comes back as a 2-D array in which empty cells are null, as the
			// expected arrays show.
			return ((Excel.Worksheet)sheet).get_Range(address, Type.Missing).Value;
		}

		[Fact]
		public void PickerListsBrowsesRemovesAndChecksSheets()
		{
			string d = Harness.TempDir();
			string a = Harness.Book(d, "a.xls", One), b = Harness.Book(d, "b.xls", One), c = Harness.Book(d, "c.xlsx", One);
			SelectBooks p = Picker(a);
			Assert.Equal("a.xls:Sheet1+,Sheet2+,Sheet3+", Tree(p));

			Browse(p, b, c);
			Assert.Equal("a.xls:Sheet1+,Sheet2+,Sheet3+ b.xls:Sheet1+,Sheet2+,Sheet3+ c.xlsx:Sheet1+,Sheet2+,Sheet3+", Tree(p));

			// Node 1 is b.xls. After Remove, c.xlsx moves up to index 1.
			p.treeMain.SelectedNode = p.treeMain.Nodes[1];
			Harness.Click(p, "btnRemove");
			TreeNode n = p.treeMain.Nodes[1];
			n.Checked = false;
			// Setting Checked by itself raises AfterCheck with TreeViewAction.Unknown. The
			// protected OnAfterCheck is invoked by reflection with ByMouse so the event looks like
			// a user's click, and after it all of the file's sheets are expected unchecked.
			typeof(TreeView).GetMethod("OnAfterCheck", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(p.treeMain, new object[] { new TreeViewEventArgs(n, TreeViewAction.ByMouse) });
			Assert.Equal("a.xls:Sheet1+,Sheet2+,Sheet3+ c.xlsx:Sheet1-,Sheet2-,Sheet3-", Tree(p));
		}

		[Fact]
		public void PickerReportsRepeatsAndBadFilesAndStopsTrialAtThreeFiles()
		{
			string d = Harness.TempDir();
			// Four books, a.xls to d.xls, named from the letters.
			string[] f = "abcd".Select(x => Harness.Book(d, x + ".xls", One)).ToArray();
			SelectBooks p = Picker(f[0]);

			Browse(p, f[1]);
			string bad = Path.Combine(d, "bad.xls");
			File.WriteAllText(bad, "not a workbook");
			// Adding b.xls a second time together with a file that is not a workbook gives one
			// message listing both paths, each ending in CRLF.
			Assert.Equal("Unable to open the following files:\r\n" + f[1] + "\r\n" + bad + "\r\n", MessageOf(() => Browse(p, f[1], bad)));
			Assert.StartsWith("Open no more than two sheets", MessageOf(() => Browse(p, f[2], f[3])));
			Assert.Equal("a.xls b.xls c.xls", string.Join(" ", p.treeMain.Nodes.Cast<TreeNode>().Select(n => Path.GetFileName(n.Text))));
		}

		[Fact]
		public void AdvancedSumsSelectionOntoNewSheet()
		{
			string d = Harness.TempDir();
			// a has 9.0 at C1 and b has 9.0 at A3, both outside A1:B2. The empty third row and
			// column of the result show that only the selection is summed: 1+10=11, 2+20=22,
			// 3+30=33, 4+40=44.
			string a = Harness.Book(d, "a 1.xls", new[] { new object[] { 1.0, 2.0, 9.0 }, new object[] { 3.0, 4.0 } });
			string b = Harness.Book(d, "b.xls", new[] { new object[] { 10.0, 20.0 }, new object[] { 30.0, 40.0 }, new object[] { 9.0 } });
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1:B2", a, b);
			Assert.Equal("A1:B2", Harness.Field<TextBox>(f, "txtRange").Text);

			Harness.Click(f, "btnConsolidate");
			// The result goes onto a new sheet of the active book b.xls, which now has four sheets
			// instead of three.
			Excel.Workbook wb = app.ActiveWorkbook;
			Assert.Equal("b.xls", wb.Name);
			Assert.Equal(4, wb.Worksheets.Count);
			Assert.Equal(new object[,] { { 11.0, 22.0, null }, { 33.0, 44.0, null }, { null, null, null } }, Cells(wb.Worksheets[4], "A1:C3"));
		}

		[Fact]
		public void AdvancedByLabelsAveragesOpenAndClosedBooksAtPosition()
		{
			string d = Harness.TempDir();
			// q1.xls only enters through Browse. Both books have label q under column y: (4+10)/2
			// gives 7, while cells found in one book keep their value (3 under x, 20 under z, 5
			// and 6 for r).
			string a = Harness.Book(d, "a.xls", new[] { new object[] { null, "x", "y" }, new object[] { "p", 1.0, 2.0 }, new object[] { "q", 3.0, 4.0 } });
			string q = Harness.Book(d, "q1.xls", new[] { new object[] { null, "y", "z" }, new object[] { "q", 10.0, 20.0 }, new object[] { "r", 5.0, 6.0 } });
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1:C3", a);
			Browse(Harness.Field<SelectBooks>(f, "selectBooks"), q);
			// Index 2 of the function list averages, as the 7 in the expected result shows.
			Harness.Field<ComboBox>(f, "comboFunction").SelectedIndex = 2;
			Harness.Field<CheckBox>(f, "checkTopRow").Checked = true;
			Harness.Field<CheckBox>(f, "checkLeftColumn").Checked = true;
			Harness.Field<RadioButton>(f, "btnAtPosition").PerformClick();
			Harness.Field<TextBox>(f, "txtPosition").Text = "E1";

			Harness.Click(f, "btnConsolidate");
			Assert.Equal(new object[,] { { null, "x", "y", "z" }, { "p", 1.0, 2.0, null }, { "q", 3.0, 7.0, 20.0 }, { "r", null, 5.0, 6.0 } },
				Cells(app.ActiveSheet, "E1:H4"));
			// At position, the result is written onto the active sheet, so no sheet is added.
			Assert.Equal(3, app.ActiveWorkbook.Worksheets.Count);
		}

		[Fact]
		public void AdvancedReportsEmptyFieldsAndFailure()
		{
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1", Harness.Book(Harness.TempDir(), "a.xls", One));
			TextBox range = Harness.Field<TextBox>(f, "txtRange"), pos = Harness.Field<TextBox>(f, "txtPosition");
			range.Text = "";
			// An empty range box is refused before anything runs.
			Assert.Equal("Reference to the range cannot be empty. Try again.", MessageOf(() => Harness.Click(f, "btnConsolidate")));
			range.Text = "A1";
			Harness.Field<RadioButton>(f, "btnAtPosition").PerformClick();
			// An empty position is refused too, and the dialog stays open for another try.
			Assert.StartsWith("Row/Column field cannot be empty.", MessageOf(() => Harness.Click(f, "btnConsolidate")));
			Assert.True(f.Visible);
			pos.Text = "here";
			// "here" passes the empty check but fails during consolidation. The message starts
			// with the failure header and ends with the reason, and the dialog is hidden
			// afterwards.
			string failed = MessageOf(() => Harness.Click(f, "btnConsolidate"));
			Assert.StartsWith("Advanced Consolidation Manager failed.", failed);
			Assert.EndsWith("Reason: Invalid reference 'here'.", failed);
			Assert.False(f.Visible);
		}

		[Fact]
		public void AdvancedTakesReferenceFromInputBox()
		{
			string d = Harness.TempDir();
			string a = Harness.Book(d, "a.xls", new[] { new object[] { 1.0, 2.0, 3.0 }, new object[] { 4.0, 5.0, 6.0 }, new object[] { 7.0, 8.0, 9.0 } });
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1", a);
			TextBox range = Harness.Field<TextBox>(f, "txtRange");
			// OK on the input box replaces the range; Cancel on the next call leaves B2:C3 in
			// place.
			InputBox(f, "B2:C3", true);
			Assert.Equal("B2:C3", range.Text);
			InputBox(f, "A1", false);
			Assert.Equal("B2:C3", range.Text);

			Harness.Click(f, "btnConsolidate");
			// B2:C3 of the 1 to 9 grid is 5, 6, 8, 9, written at A1 of a new fourth sheet.
			Assert.Equal(new object[,] { { 5.0, 6.0, null }, { 8.0, 9.0, null } }, Cells(app.ActiveWorkbook.Worksheets[4], "A1:C2"));
		}

		[Fact]
		public void SheetSelectionFillsFocusedReferenceOrPosition()
		{
			string a = Harness.Book(Harness.TempDir(), "a.xls", new[] { new object[] { 1.0, 2.0, 3.0 }, new object[] { 4.0, 5.0, 6.0 }, new object[] { 7.0, 8.0, 9.0 } });
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1", a);
			Excel.Worksheet ws = (Excel.Worksheet)app.ActiveSheet;
			TextBox range = Harness.Field<TextBox>(f, "txtRange"), pos = Harness.Field<TextBox>(f, "txtPosition");
			// Selecting cells on the sheet fills whichever box has focus.
			range.Select();
			ws.get_Range("B2", "C3").Select();
			Assert.Equal("B2:C3", range.Text);

			Harness.Field<RadioButton>(f, "btnAtPosition").PerformClick();
			pos.Select();
			ws.get_Range("E1", "F2").Select();
			// The position box takes only the top-left cell of E1:F2, and the range box keeps
			// B2:C3.
			Assert.Equal("E1", pos.Text);
			Assert.Equal("B2:C3", range.Text);

			Harness.Click(f, "btnConsolidate");
			Assert.Equal(new object[,] { { 5.0, 6.0 }, { 8.0, 9.0 } }, Cells(ws, "E1:F2"));
		}

		static void InputBox(AdvancedForm f, string address, bool ok)
		{
			Harness.Answer(x =>
			{
				// The input box is an instance of Form itself, so the add-in's own forms, whose
				// types derive from Form, are passed over.
				if (x.GetType() != typeof(Form))
					return false;
				x.Controls.OfType<TextBox>().Single().Text = address;
				((Button)(ok ? x.AcceptButton : x.CancelButton)).PerformClick();
				return true;
			});
			Harness.Click(f, "btnSelectRange");
		}

		[Fact]
		public void AltTextArrowMenuOpensRegistration()
		{
			Excel.Application app;
			AdvancedForm f = Advanced(out app, "A1", Harness.Book(Harness.TempDir(), "a.xls", One));
			Button btn = Harness.Field<Button>(f, "altTextBtn");
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (int m in new[] { 0x201, 0x202 })
				wndProc.Invoke(btn, new object[] { Message.Create(btn.Handle, m, (IntPtr)(0x202 - m), (IntPtr)(5 << 16 | btn.Width - 5)) });
			ContextMenuStrip menu = Harness.Field<ContextMenuStrip>(f, "cntxMenuAltTextButton");
			Assert.True(menu.Visible);

			bool shown = false;
			// Register shows the registration form modally. The handler notes that it appeared and
			// closes it so PerformClick can return.
			Harness.Answer(x =>
			{
				if (x.GetType().Name != "MyRegistration")
					return false;
				shown = true;
				x.Close();
				return true;
			});
			menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Register").PerformClick();
			Assert.True(shown);
		}
	}
}
