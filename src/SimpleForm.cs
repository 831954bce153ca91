/*
 * Runs a wizard over the user's Excel that gathers checked worksheets from the workbooks listed in
 * selectBooksControl's tree and consolidates them in one of three modes: copy the sheets into one
 * workbook, stack their data on one sheet, or split them into new files grouped by sheet name. The
 * wizard's page list always holds two mode-specific pages at indexes 2 and 3, and
 * pageStart_CloseFromNext swaps them to match the chosen mode. The finish page runs Do_File,
 * Do_Sheet or Do_ManyFiles with a ProgressDlg whose bCancel flag is polled between sheets. Text,
 * radio and tree handlers keep the wizard's NextEnabled in step with the current page's inputs.
 * The alt button and its context menu pass registration, about, help and language requests to
 * Connect.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
using System.Resources;
using Excel = Microsoft.Office.Interop.Excel;
using PelriRia.ConsolidationManager.Resources;

namespace PelriRia.ConsolidationManager
{
	public class SimpleForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public PelriRia.Controls.Wizard.WizardPage pageFinish;
		public PelriRia.Controls.Wizard.WizardPage pageManyFiles;
		public PelriRia.Controls.Wizard.WizardPage pageSheet1;
		public PelriRia.Controls.Wizard.WizardPage pageRenameRule;
		public PelriRia.Controls.Wizard.WizardPage pageStart;
		/// <summary>
		/// Its Pages collection, not its Controls, sets which pages are shown and in what order;
		/// the constructor and pageStart_CloseFromNext edit it.
		/// </summary>
		public PelriRia.Controls.Wizard.Wizard SimpleWizard;
		public PelriRia.Controls.Wizard.InfoPage infoPageFinish;
		public PelriRia.Controls.Wizard.Header headerManyFiles;
		public PelriRia.Controls.Wizard.Header headerSheet1;
		public PelriRia.Controls.Wizard.Header headerRenameRule;
		private System.Windows.Forms.RadioButton btnManyFiles;
		private System.Windows.Forms.RadioButton btnSheet;
		private System.Windows.Forms.RadioButton btnFile;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.CheckBox checkEmptyRow;
		private System.Windows.Forms.RadioButton btnLeftRight;
		private System.Windows.Forms.RadioButton btnUpDown;
		private System.Windows.Forms.RadioButton btnSheetName;
		private System.Windows.Forms.Button btnWhereSave;
		private System.Windows.Forms.TextBox txtWhereSave;
		private System.Windows.Forms.Label lblWhereSave;
		private System.Windows.Forms.TextBox txtMainWord;
		private System.Windows.Forms.RadioButton btnByOrder;
		/// <summary>
		/// Top-level nodes of treeMain are workbooks and their children are sheet names. A node
		/// tagged "_____Closed" holds a file path in Text; any other node's Tag names a workbook
		/// open in ExcelApplication.
		/// </summary>
		public SelectBooks selectBooksControl;
		private PelriRia.Controls.Wizard.WizardPage pageChoose;
		private PelriRia.Controls.Wizard.Header headerSelectBooks;
		private PelriRia.Controls.Wizard.InfoContainer infoContainerStart;
		private PelriRia.Controls.Wizard.WizardPage pageSheet2;
		private PelriRia.Controls.Wizard.WizardPage pageFile;
		private System.Windows.Forms.RadioButton btnInNew;
		private System.Windows.Forms.RadioButton btnInOpen;
		private System.Windows.Forms.Button btnBrowseFile;
		private System.Windows.Forms.TextBox txtInNew;
		private System.Windows.Forms.RadioButton btnCurrentCell;
		private System.Windows.Forms.RadioButton btnNewSheet;
		private PelriRia.Controls.Wizard.Header headerFile;
		private PelriRia.Controls.Wizard.Header headerSheet2;
		private System.Windows.Forms.Label lblRenameRule;
		private System.Windows.Forms.RadioButton btnNewPage;
		private System.Windows.Forms.RadioButton btnName;
		private System.Windows.Forms.RadioButton btnIncrement;
		private System.Windows.Forms.Label lblNameNewFiles;
		private System.Windows.Forms.Label lblHowAddData;
		private System.Windows.Forms.Label lblWhereToSave;
		private System.Windows.Forms.Label lblDataSheet;
		private System.Windows.Forms.Label lblAddNumberDescr;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.Label lblSelectBooks;
		private System.Windows.Forms.Label lblAddNameDescr;
		private System.Windows.Forms.Label lblByOrder;
		private System.Windows.Forms.Label lblSheetName;
		private System.Windows.Forms.Label lblKeyWord;
		private System.Windows.Forms.ContextMenuStrip cntxMenuAltTextButton;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuAbout;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReg;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLic;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHome;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLang;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEnglish;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRussian;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBoxExplain;
		/// <summary>
		/// The user's own Excel instance, used for the active workbook, open workbooks, the
		/// selection, ScreenUpdating and address conversion.
		/// </summary>
		public Excel.Application ExcelApplication;

		/// <summary>
		/// The Excel instance must be stored before InitializeComponent, because handlers wired
		/// there read it.
		/// </summary>
		public SimpleForm(Excel.Application app)
		{
			this.ExcelApplication = app;
			InitializeComponent();
			
			// InitializeComponent sets the control's ExcelApplication to null, so it has to be
			// assigned again afterwards.
			this.selectBooksControl.ExcelApplication = app;
			
			//Clear Wizard pages. Init only one.
			this.SimpleWizard.Pages.Remove(this.pageManyFiles);
			// After these removals the list is start, choose, sheet1, sheet2, finish, which keeps
			// exactly two pages at indexes 2 and 3 for pageStart_CloseFromNext to replace.
			this.SimpleWizard.Pages.Remove(this.pageFile);
			this.SimpleWizard.Pages.Remove(this.pageRenameRule);

			//Default path to save files
			this.txtWhereSave.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			//Alt button text
			this.SimpleWizard.altTextBtn.AltText = PelriRia.ConsolidationManager.Resources.ConsolidationManager.strAbout;
			// Both texts have to be set before SetButtonText picks which one is active.
			this.SimpleWizard.altTextBtn.MainText = PelriRia.ConsolidationManager.Resources.ConsolidationManager.strReg;
			// Setting txtWhereSave above has already fired txtWhereSave_TextChanged, and so
			// CheckTexts, once during construction.
			SetButtonText();
		}

		/// <summary>
		/// Releases the designer's component container, which owns the context menu, then the
		/// form's own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout. It adds all eight pages in a fixed order and wires every handler
		/// below. The checked radio defaults are btnFile, btnIncrement, btnInOpen, btnUpDown,
		/// btnNewSheet and btnSheetName, so each group starts with exactly one option chosen.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleForm));
			this.lblText = new System.Windows.Forms.Label();
			this.cntxMenuAltTextButton = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemReg = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemLic = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemHome = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemLang = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemEnglish = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemRussian = new System.Windows.Forms.ToolStripMenuItem();
			this.SimpleWizard = new PelriRia.Controls.Wizard.Wizard();
			this.pageStart = new PelriRia.Controls.Wizard.WizardPage();
			this.infoContainerStart = new PelriRia.Controls.Wizard.InfoContainer();
			this.btnFile = new System.Windows.Forms.RadioButton();
			this.lblAction = new System.Windows.Forms.Label();
			this.btnManyFiles = new System.Windows.Forms.RadioButton();
			this.btnSheet = new System.Windows.Forms.RadioButton();
			this.pictureBoxExplain = new System.Windows.Forms.PictureBox();
			this.pageChoose = new PelriRia.Controls.Wizard.WizardPage();
			this.lblSelectBooks = new System.Windows.Forms.Label();
			this.headerSelectBooks = new PelriRia.Controls.Wizard.Header();
			this.selectBooksControl = new SelectBooks();
			this.pageRenameRule = new PelriRia.Controls.Wizard.WizardPage();
			this.lblAddNameDescr = new System.Windows.Forms.Label();
			this.lblAddNumberDescr = new System.Windows.Forms.Label();
			this.lblRenameRule = new System.Windows.Forms.Label();
			this.btnNewPage = new System.Windows.Forms.RadioButton();
			this.btnName = new System.Windows.Forms.RadioButton();
			this.btnIncrement = new System.Windows.Forms.RadioButton();
			this.headerRenameRule = new PelriRia.Controls.Wizard.Header();
			this.pageFile = new PelriRia.Controls.Wizard.WizardPage();
			this.lblWhereToSave = new System.Windows.Forms.Label();
			this.btnBrowseFile = new System.Windows.Forms.Button();
			this.txtInNew = new System.Windows.Forms.TextBox();
			this.btnInNew = new System.Windows.Forms.RadioButton();
			this.btnInOpen = new System.Windows.Forms.RadioButton();
			this.headerFile = new PelriRia.Controls.Wizard.Header();
			this.pageSheet1 = new PelriRia.Controls.Wizard.WizardPage();
			this.lblHowAddData = new System.Windows.Forms.Label();
			this.checkEmptyRow = new System.Windows.Forms.CheckBox();
			this.btnLeftRight = new System.Windows.Forms.RadioButton();
			this.btnUpDown = new System.Windows.Forms.RadioButton();
			this.headerSheet1 = new PelriRia.Controls.Wizard.Header();
			this.pageSheet2 = new PelriRia.Controls.Wizard.WizardPage();
			this.lblDataSheet = new System.Windows.Forms.Label();
			this.btnCurrentCell = new System.Windows.Forms.RadioButton();
			this.btnNewSheet = new System.Windows.Forms.RadioButton();
			this.headerSheet2 = new PelriRia.Controls.Wizard.Header();
			this.pageManyFiles = new PelriRia.Controls.Wizard.WizardPage();
			this.lblKeyWord = new System.Windows.Forms.Label();
			this.lblByOrder = new System.Windows.Forms.Label();
			this.lblSheetName = new System.Windows.Forms.Label();
			this.lblNameNewFiles = new System.Windows.Forms.Label();
			this.txtMainWord = new System.Windows.Forms.TextBox();
			this.btnByOrder = new System.Windows.Forms.RadioButton();
			this.btnWhereSave = new System.Windows.Forms.Button();
			this.btnSheetName = new System.Windows.Forms.RadioButton();
			this.txtWhereSave = new System.Windows.Forms.TextBox();
			this.lblWhereSave = new System.Windows.Forms.Label();
			this.headerManyFiles = new PelriRia.Controls.Wizard.Header();
			this.pageFinish = new PelriRia.Controls.Wizard.WizardPage();
			this.infoPageFinish = new PelriRia.Controls.Wizard.InfoPage();
			this.label1 = new System.Windows.Forms.Label();
			this.cntxMenuAltTextButton.SuspendLayout();
			this.SimpleWizard.SuspendLayout();
			this.pageStart.SuspendLayout();
			this.infoContainerStart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxExplain)).BeginInit();
			this.pageChoose.SuspendLayout();
			this.pageRenameRule.SuspendLayout();
			this.pageFile.SuspendLayout();
			this.pageSheet1.SuspendLayout();
			this.pageSheet2.SuspendLayout();
			this.pageManyFiles.SuspendLayout();
			this.pageFinish.SuspendLayout();
			this.infoPageFinish.SuspendLayout();
			this.SuspendLayout();

			resources.ApplyResources(this.lblText, "lblText");
			this.lblText.Name = "lblText";

			this.cntxMenuAltTextButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemHelp,
				this.toolStripMenuAbout,
				this.toolStripMenuItemReg,
				this.toolStripMenuItemLic,
				this.toolStripMenuItemHome,
				this.toolStripSeparator1,
				this.toolStripMenuItemLang});
			this.cntxMenuAltTextButton.Name = "cntxMenuAltTextButton";
			resources.ApplyResources(this.cntxMenuAltTextButton, "cntxMenuAltTextButton");

			this.toolStripMenuItemHelp.Image = PelriRia.ConsolidationManager.Properties.Resources.help_16;
			this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
			resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
			this.toolStripMenuItemHelp.Click += new System.EventHandler(this.toolStripMenuItemHelp_Click);

			this.toolStripMenuAbout.Name = "toolStripMenuAbout";
			resources.ApplyResources(this.toolStripMenuAbout, "toolStripMenuAbout");
			this.toolStripMenuAbout.Click += new System.EventHandler(this.toolStripMenuAbout_Click);

			this.toolStripMenuItemReg.Image = PelriRia.ConsolidationManager.Properties.Resources.key_16;
			this.toolStripMenuItemReg.Name = "toolStripMenuItemReg";
			resources.ApplyResources(this.toolStripMenuItemReg, "toolStripMenuItemReg");
			this.toolStripMenuItemReg.Click += new System.EventHandler(this.toolStripMenuItemReg_Click);

			this.toolStripMenuItemLic.Image = PelriRia.ConsolidationManager.Properties.Resources.license_agreement_16;
			this.toolStripMenuItemLic.Name = "toolStripMenuItemLic";
			resources.ApplyResources(this.toolStripMenuItemLic, "toolStripMenuItemLic");
			this.toolStripMenuItemLic.Click += new System.EventHandler(this.toolStripMenuItemLic_Click);

			this.toolStripMenuItemHome.Image = PelriRia.ConsolidationManager.Properties.Resources.web_page_16;
			this.toolStripMenuItemHome.Name = "toolStripMenuItemHome";
			resources.ApplyResources(this.toolStripMenuItemHome, "toolStripMenuItemHome");
			this.toolStripMenuItemHome.Click += new System.EventHandler(this.toolStripMenuItemHome_Click);

			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");

			this.toolStripMenuItemLang.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemEnglish,
				this.toolStripMenuItemRussian});
			this.toolStripMenuItemLang.Name = "toolStripMenuItemLang";
			resources.ApplyResources(this.toolStripMenuItemLang, "toolStripMenuItemLang");

			this.toolStripMenuItemEnglish.Image = PelriRia.ConsolidationManager.Properties.Resources.lang_16;
			this.toolStripMenuItemEnglish.Name = "toolStripMenuItemEnglish";
			resources.ApplyResources(this.toolStripMenuItemEnglish, "toolStripMenuItemEnglish");
			this.toolStripMenuItemEnglish.Click += new System.EventHandler(this.toolStripMenuItemEnglish_Click);

			this.toolStripMenuItemRussian.Image = PelriRia.ConsolidationManager.Properties.Resources.lang_16;
			this.toolStripMenuItemRussian.Name = "toolStripMenuItemRussian";
			resources.ApplyResources(this.toolStripMenuItemRussian, "toolStripMenuItemRussian");
			this.toolStripMenuItemRussian.Click += new System.EventHandler(this.toolStripMenuItemRussian_Click);

			this.SimpleWizard.AltTextButtonEnabled = true;
			this.SimpleWizard.AltTextButtonVisible = true;
			this.SimpleWizard.Controls.Add(this.pageStart);
			this.SimpleWizard.Controls.Add(this.pageFinish);
			this.SimpleWizard.Controls.Add(this.pageManyFiles);
			this.SimpleWizard.Controls.Add(this.pageSheet2);
			this.SimpleWizard.Controls.Add(this.pageSheet1);
			this.SimpleWizard.Controls.Add(this.pageFile);
			this.SimpleWizard.Controls.Add(this.pageRenameRule);
			this.SimpleWizard.Controls.Add(this.pageChoose);
			resources.ApplyResources(this.SimpleWizard, "SimpleWizard");
			this.SimpleWizard.Modified = false;
			this.SimpleWizard.Name = "SimpleWizard";
			this.SimpleWizard.Pages.AddRange(new PelriRia.Controls.Wizard.WizardPage[] {
				this.pageStart,
				this.pageChoose,
				this.pageRenameRule,
				this.pageFile,
				this.pageSheet1,
				this.pageSheet2,
				this.pageManyFiles,
				this.pageFinish});
			this.SimpleWizard.Load += new System.EventHandler(this.SimpleWizard_Load);
			this.SimpleWizard.altTextButton_ArrowClick += new System.EventHandler(this.SimpleWizard_altTextButton_ArrowClick);
			this.SimpleWizard.altTextButton_Click += new System.EventHandler(this.SimpleWizard_altTextButton_Click);

			this.pageStart.Controls.Add(this.infoContainerStart);
			resources.ApplyResources(this.pageStart, "pageStart");
			this.pageStart.IsFinishPage = false;
			this.pageStart.Name = "pageStart";
			this.pageStart.CloseFromNext += new PelriRia.Controls.Wizard.PageEventHandler(this.pageStart_CloseFromNext);
			this.pageStart.ShowHelp += new System.EventHandler(this.pageStart_ShowHelp);

			resources.ApplyResources(this.infoContainerStart, "infoContainerStart");
			this.infoContainerStart.BackColor = System.Drawing.Color.White;
			this.infoContainerStart.Controls.Add(this.btnFile);
			this.infoContainerStart.Controls.Add(this.lblAction);
			this.infoContainerStart.Controls.Add(this.btnManyFiles);
			this.infoContainerStart.Controls.Add(this.btnSheet);
			this.infoContainerStart.Controls.Add(this.pictureBoxExplain);
			this.infoContainerStart.Image = ((System.Drawing.Image)(resources.GetObject("infoContainerStart.Image")));
			this.infoContainerStart.Name = "infoContainerStart";

			this.btnFile.BackColor = System.Drawing.SystemColors.Window;
			this.btnFile.Checked = true;
			this.btnFile.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnFile, "btnFile");
			this.btnFile.Name = "btnFile";
			this.btnFile.TabStop = true;
			this.btnFile.UseVisualStyleBackColor = false;
			this.btnFile.CheckedChanged += new System.EventHandler(this.btnFile_CheckedChanged);

			resources.ApplyResources(this.lblAction, "lblAction");
			this.lblAction.Name = "lblAction";

			this.btnManyFiles.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnManyFiles, "btnManyFiles");
			this.btnManyFiles.Name = "btnManyFiles";
			this.btnManyFiles.UseVisualStyleBackColor = false;
			this.btnManyFiles.CheckedChanged += new System.EventHandler(this.btnManyFiles_CheckedChanged);

			this.btnSheet.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnSheet, "btnSheet");
			this.btnSheet.Name = "btnSheet";
			this.btnSheet.UseVisualStyleBackColor = false;
			this.btnSheet.CheckedChanged += new System.EventHandler(this.btnSheet_CheckedChanged);

			this.pictureBoxExplain.Image = PelriRia.ConsolidationManager.Properties.Resources.test;
			resources.ApplyResources(this.pictureBoxExplain, "pictureBoxExplain");
			this.pictureBoxExplain.InitialImage = null;
			this.pictureBoxExplain.Name = "pictureBoxExplain";
			this.pictureBoxExplain.TabStop = false;

			resources.ApplyResources(this.pageChoose, "pageChoose");
			this.pageChoose.Controls.Add(this.lblSelectBooks);
			this.pageChoose.Controls.Add(this.headerSelectBooks);
			this.pageChoose.Controls.Add(this.selectBooksControl);
			this.pageChoose.IsFinishPage = false;
			this.pageChoose.Name = "pageChoose";
			this.pageChoose.CloseFromNext += new PelriRia.Controls.Wizard.PageEventHandler(this.pageChoose_CloseFromNext);
			this.pageChoose.ShowHelp += new System.EventHandler(this.pageChoose_ShowHelp);

			resources.ApplyResources(this.lblSelectBooks, "lblSelectBooks");
			this.lblSelectBooks.Name = "lblSelectBooks";

			this.headerSelectBooks.BackColor = System.Drawing.SystemColors.Control;
			this.headerSelectBooks.CausesValidation = false;
			resources.ApplyResources(this.headerSelectBooks, "headerSelectBooks");
			this.headerSelectBooks.Image = ((System.Drawing.Image)(resources.GetObject("headerSelectBooks.Image")));
			this.headerSelectBooks.Name = "headerSelectBooks";

			this.selectBooksControl.ExcelApplication = null;
			resources.ApplyResources(this.selectBooksControl, "selectBooksControl");
			this.selectBooksControl.Name = "selectBooksControl";
			this.selectBooksControl.btnBrowse_Click_Event += new System.EventHandler(this.selectBooksControl_btnBrowse_Click_Event);
			this.selectBooksControl.btnRemove_Click_Event += new System.EventHandler(this.selectBooksControl_btnRemove_Click_Event);

			resources.ApplyResources(this.pageRenameRule, "pageRenameRule");
			this.pageRenameRule.Controls.Add(this.lblAddNameDescr);
			this.pageRenameRule.Controls.Add(this.lblAddNumberDescr);
			this.pageRenameRule.Controls.Add(this.lblRenameRule);
			this.pageRenameRule.Controls.Add(this.btnNewPage);
			this.pageRenameRule.Controls.Add(this.btnName);
			this.pageRenameRule.Controls.Add(this.btnIncrement);
			this.pageRenameRule.Controls.Add(this.headerRenameRule);
			this.pageRenameRule.IsFinishPage = false;
			this.pageRenameRule.Name = "pageRenameRule";
			this.pageRenameRule.ShowHelp += new System.EventHandler(this.pageRenameRule_ShowHelp);

			resources.ApplyResources(this.lblAddNameDescr, "lblAddNameDescr");
			this.lblAddNameDescr.Name = "lblAddNameDescr";

			resources.ApplyResources(this.lblAddNumberDescr, "lblAddNumberDescr");
			this.lblAddNumberDescr.Name = "lblAddNumberDescr";

			resources.ApplyResources(this.lblRenameRule, "lblRenameRule");
			this.lblRenameRule.Name = "lblRenameRule";

			resources.ApplyResources(this.btnNewPage, "btnNewPage");
			this.btnNewPage.Name = "btnNewPage";
			this.btnNewPage.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.btnName, "btnName");
			this.btnName.Name = "btnName";
			this.btnName.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.btnIncrement, "btnIncrement");
			this.btnIncrement.Checked = true;
			this.btnIncrement.Name = "btnIncrement";
			this.btnIncrement.TabStop = true;
			this.btnIncrement.UseVisualStyleBackColor = true;

			this.headerRenameRule.BackColor = System.Drawing.SystemColors.Control;
			this.headerRenameRule.CausesValidation = false;
			resources.ApplyResources(this.headerRenameRule, "headerRenameRule");
			this.headerRenameRule.Image = ((System.Drawing.Image)(resources.GetObject("headerRenameRule.Image")));
			this.headerRenameRule.Name = "headerRenameRule";

			resources.ApplyResources(this.pageFile, "pageFile");
			this.pageFile.Controls.Add(this.lblWhereToSave);
			this.pageFile.Controls.Add(this.btnBrowseFile);
			this.pageFile.Controls.Add(this.txtInNew);
			this.pageFile.Controls.Add(this.btnInNew);
			this.pageFile.Controls.Add(this.btnInOpen);
			this.pageFile.Controls.Add(this.headerFile);
			this.pageFile.IsFinishPage = false;
			this.pageFile.Name = "pageFile";
			this.pageFile.CloseFromNext += new PelriRia.Controls.Wizard.PageEventHandler(this.pageFile_CloseFromNext);
			this.pageFile.ShowHelp += new System.EventHandler(this.pageFile_ShowHelp);
			this.pageFile.ShowFromNext += new System.EventHandler(this.pageFile_ShowFromNext);

			resources.ApplyResources(this.lblWhereToSave, "lblWhereToSave");
			this.lblWhereToSave.Name = "lblWhereToSave";

			resources.ApplyResources(this.btnBrowseFile, "btnBrowseFile");
			this.btnBrowseFile.Name = "btnBrowseFile";
			this.btnBrowseFile.UseVisualStyleBackColor = true;
			this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);

			resources.ApplyResources(this.txtInNew, "txtInNew");
			this.txtInNew.Name = "txtInNew";
			this.txtInNew.TextChanged += new System.EventHandler(this.txtInNew_TextChanged);

			resources.ApplyResources(this.btnInNew, "btnInNew");
			this.btnInNew.Name = "btnInNew";
			this.btnInNew.UseVisualStyleBackColor = true;
			this.btnInNew.CheckedChanged += new System.EventHandler(this.btnInNew_CheckedChanged_1);

			resources.ApplyResources(this.btnInOpen, "btnInOpen");
			this.btnInOpen.Checked = true;
			this.btnInOpen.Name = "btnInOpen";
			this.btnInOpen.TabStop = true;
			this.btnInOpen.UseVisualStyleBackColor = true;
			this.btnInOpen.CheckedChanged += new System.EventHandler(this.btnInOpen_CheckedChanged);

			this.headerFile.BackColor = System.Drawing.SystemColors.Control;
			this.headerFile.CausesValidation = false;
			resources.ApplyResources(this.headerFile, "headerFile");
			this.headerFile.Image = ((System.Drawing.Image)(resources.GetObject("headerFile.Image")));
			this.headerFile.Name = "headerFile";

			resources.ApplyResources(this.pageSheet1, "pageSheet1");
			this.pageSheet1.Controls.Add(this.lblHowAddData);
			this.pageSheet1.Controls.Add(this.checkEmptyRow);
			this.pageSheet1.Controls.Add(this.btnLeftRight);
			this.pageSheet1.Controls.Add(this.btnUpDown);
			this.pageSheet1.Controls.Add(this.headerSheet1);
			this.pageSheet1.IsFinishPage = false;
			this.pageSheet1.Name = "pageSheet1";
			this.pageSheet1.ShowHelp += new System.EventHandler(this.pageSheet1_ShowHelp);

			resources.ApplyResources(this.lblHowAddData, "lblHowAddData");
			this.lblHowAddData.Name = "lblHowAddData";

			resources.ApplyResources(this.checkEmptyRow, "checkEmptyRow");
			this.checkEmptyRow.Name = "checkEmptyRow";
			this.checkEmptyRow.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.btnLeftRight, "btnLeftRight");
			this.btnLeftRight.Name = "btnLeftRight";
			this.btnLeftRight.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.btnUpDown, "btnUpDown");
			this.btnUpDown.Checked = true;
			this.btnUpDown.Name = "btnUpDown";
			this.btnUpDown.TabStop = true;
			this.btnUpDown.UseVisualStyleBackColor = true;

			this.headerSheet1.BackColor = System.Drawing.SystemColors.Control;
			this.headerSheet1.CausesValidation = false;
			resources.ApplyResources(this.headerSheet1, "headerSheet1");
			this.headerSheet1.Image = ((System.Drawing.Image)(resources.GetObject("headerSheet1.Image")));
			this.headerSheet1.Name = "headerSheet1";

			resources.ApplyResources(this.pageSheet2, "pageSheet2");
			this.pageSheet2.Controls.Add(this.lblDataSheet);
			this.pageSheet2.Controls.Add(this.btnCurrentCell);
			this.pageSheet2.Controls.Add(this.btnNewSheet);
			this.pageSheet2.Controls.Add(this.headerSheet2);
			this.pageSheet2.IsFinishPage = false;
			this.pageSheet2.Name = "pageSheet2";
			this.pageSheet2.ShowHelp += new System.EventHandler(this.pageSheet2_ShowHelp);

			resources.ApplyResources(this.lblDataSheet, "lblDataSheet");
			this.lblDataSheet.Name = "lblDataSheet";

			resources.ApplyResources(this.btnCurrentCell, "btnCurrentCell");
			this.btnCurrentCell.Name = "btnCurrentCell";
			this.btnCurrentCell.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.btnNewSheet, "btnNewSheet");
			this.btnNewSheet.Checked = true;
			this.btnNewSheet.Name = "btnNewSheet";
			this.btnNewSheet.TabStop = true;
			this.btnNewSheet.UseVisualStyleBackColor = true;

			this.headerSheet2.BackColor = System.Drawing.SystemColors.Control;
			this.headerSheet2.CausesValidation = false;
			resources.ApplyResources(this.headerSheet2, "headerSheet2");
			this.headerSheet2.Image = ((System.Drawing.Image)(resources.GetObject("headerSheet2.Image")));
			this.headerSheet2.Name = "headerSheet2";

			resources.ApplyResources(this.pageManyFiles, "pageManyFiles");
			this.pageManyFiles.Controls.Add(this.lblKeyWord);
			this.pageManyFiles.Controls.Add(this.lblByOrder);
			this.pageManyFiles.Controls.Add(this.lblSheetName);
			this.pageManyFiles.Controls.Add(this.lblNameNewFiles);
			this.pageManyFiles.Controls.Add(this.txtMainWord);
			this.pageManyFiles.Controls.Add(this.btnByOrder);
			this.pageManyFiles.Controls.Add(this.btnWhereSave);
			this.pageManyFiles.Controls.Add(this.btnSheetName);
			this.pageManyFiles.Controls.Add(this.txtWhereSave);
			this.pageManyFiles.Controls.Add(this.lblWhereSave);
			this.pageManyFiles.Controls.Add(this.headerManyFiles);
			this.pageManyFiles.IsFinishPage = false;
			this.pageManyFiles.Name = "pageManyFiles";
			this.pageManyFiles.CloseFromNext += new PelriRia.Controls.Wizard.PageEventHandler(this.pageManyFiles_CloseFromNext);
			this.pageManyFiles.ShowHelp += new System.EventHandler(this.pageManyFiles_ShowHelp);
			this.pageManyFiles.ShowFromNext += new System.EventHandler(this.pageManyFiles_ShowFromNext);

			resources.ApplyResources(this.lblKeyWord, "lblKeyWord");
			this.lblKeyWord.Name = "lblKeyWord";

			resources.ApplyResources(this.lblByOrder, "lblByOrder");
			this.lblByOrder.Name = "lblByOrder";

			resources.ApplyResources(this.lblSheetName, "lblSheetName");
			this.lblSheetName.Name = "lblSheetName";

			resources.ApplyResources(this.lblNameNewFiles, "lblNameNewFiles");
			this.lblNameNewFiles.Name = "lblNameNewFiles";

			resources.ApplyResources(this.txtMainWord, "txtMainWord");
			this.txtMainWord.Name = "txtMainWord";
			this.txtMainWord.TextChanged += new System.EventHandler(this.txtMainWord_TextChanged);

			resources.ApplyResources(this.btnByOrder, "btnByOrder");
			this.btnByOrder.Name = "btnByOrder";
			this.btnByOrder.UseVisualStyleBackColor = true;
			this.btnByOrder.CheckedChanged += new System.EventHandler(this.btnByOrder_CheckedChanged);

			resources.ApplyResources(this.btnWhereSave, "btnWhereSave");
			this.btnWhereSave.Name = "btnWhereSave";
			this.btnWhereSave.UseVisualStyleBackColor = true;
			this.btnWhereSave.Click += new System.EventHandler(this.btnWhereSave_Click);

			resources.ApplyResources(this.btnSheetName, "btnSheetName");
			this.btnSheetName.Checked = true;
			this.btnSheetName.Name = "btnSheetName";
			this.btnSheetName.TabStop = true;
			this.btnSheetName.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.txtWhereSave, "txtWhereSave");
			this.txtWhereSave.Name = "txtWhereSave";
			this.txtWhereSave.TextChanged += new System.EventHandler(this.txtWhereSave_TextChanged);

			resources.ApplyResources(this.lblWhereSave, "lblWhereSave");
			this.lblWhereSave.Name = "lblWhereSave";

			this.headerManyFiles.BackColor = System.Drawing.SystemColors.Control;
			this.headerManyFiles.CausesValidation = false;
			resources.ApplyResources(this.headerManyFiles, "headerManyFiles");
			this.headerManyFiles.Image = ((System.Drawing.Image)(resources.GetObject("headerManyFiles.Image")));
			this.headerManyFiles.Name = "headerManyFiles";

			this.pageFinish.Controls.Add(this.infoPageFinish);
			resources.ApplyResources(this.pageFinish, "pageFinish");
			this.pageFinish.IsFinishPage = true;
			this.pageFinish.Name = "pageFinish";
			this.pageFinish.CloseFromNext += new PelriRia.Controls.Wizard.PageEventHandler(this.pageFinish_CloseFromNext);
			this.pageFinish.ShowHelp += new System.EventHandler(this.pageFinish_ShowHelp);

			this.infoPageFinish.BackColor = System.Drawing.Color.White;
			this.infoPageFinish.Controls.Add(this.label1);
			this.infoPageFinish.Image = ((System.Drawing.Image)(resources.GetObject("infoPageFinish.Image")));
			resources.ApplyResources(this.infoPageFinish, "infoPageFinish");
			this.infoPageFinish.Name = "infoPageFinish";

			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";

			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.SimpleWizard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleForm";
			this.VisibleChanged += new System.EventHandler(this.SimpleForm_VisibleChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimpleForm_FormClosing);
			this.cntxMenuAltTextButton.ResumeLayout(false);
			this.SimpleWizard.ResumeLayout(false);
			this.pageStart.ResumeLayout(false);
			this.infoContainerStart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxExplain)).EndInit();
			this.pageChoose.ResumeLayout(false);
			this.pageRenameRule.ResumeLayout(false);
			this.pageRenameRule.PerformLayout();
			this.pageFile.ResumeLayout(false);
			this.pageFile.PerformLayout();
			this.pageSheet1.ResumeLayout(false);
			this.pageSheet1.PerformLayout();
			this.pageSheet2.ResumeLayout(false);
			this.pageSheet2.PerformLayout();
			this.pageManyFiles.ResumeLayout(false);
			this.pageManyFiles.PerformLayout();
			this.pageFinish.ResumeLayout(false);
			this.infoPageFinish.ResumeLayout(false);
			this.infoPageFinish.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Destructor
		/// <summary>
		/// Closing by the user only hides the form. The instance is kept and shown again, and
		/// VisibleChanged then refreshes the alt button. Any other closing goes ahead.
		/// </summary>
		private void SimpleForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			// Cancelling keeps the form and its wizard state alive for the next time it is shown.
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Cancels every collapse of a tree it handles, so its nodes stay expanded.
		/// </summary>
		private void treeMain_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = true;
		}
		#endregion
		#region Page_Start
		/// <summary>
		/// Enables the path box and browse button only while the new-file option is checked.
		/// </summary>
		private void btnInNew_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.btnInNew.Checked == true)
			{
				this.txtInNew.Enabled = true;
				this.btnBrowseFile.Enabled = true;
			}
			else
			{
				this.txtInNew.Enabled = false;
				this.btnBrowseFile.Enabled = false;
			}
		}

		/// <summary>
		/// The keyword box is used only with by-order file naming. CheckTexts then re-evaluates
		/// Next because the rule depends on this option.
		/// </summary>
		private void btnByOrder_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.btnByOrder.Checked == true)
			{
				this.txtMainWord.Enabled = true;
			}
			else
			{
				this.txtMainWord.Enabled = false;
			}
			this.CheckTexts();
		}
		#endregion
		#region Page_Events
		/// <summary>
		/// Removing index 2 twice drops the current pair of mode pages, whichever they are. This
		/// keeps the rebuild correct if the user goes back and picks a different mode. For example,
		/// with the many-files option the list becomes start, choose, renameRule, manyFiles,
		/// finish.
		/// </summary>
		private void pageStart_CloseFromNext(object sender, PelriRia.Controls.Wizard.PageEventArgs e)
		{
			this.SimpleWizard.Pages.RemoveAt(2);
			this.SimpleWizard.Pages.RemoveAt(2);
			
			if (this.btnFile.Checked == true)
			{
				this.SimpleWizard.Pages.Insert(2, this.pageRenameRule);
				this.SimpleWizard.Pages.Insert(3, this.pageFile);
			}
			else if (this.btnSheet.Checked == true)
			{
				this.SimpleWizard.Pages.Insert(2, this.pageSheet1);
				this.SimpleWizard.Pages.Insert(3, this.pageSheet2);
			}
			else if (this.btnManyFiles.Checked == true)
			{
				this.SimpleWizard.Pages.Insert(2, pageRenameRule);
				this.SimpleWizard.Pages.Insert(3, this.pageManyFiles);
			}
		}
		#endregion

		#region Finish Event
		/// <summary>
		/// Dispatches to the chosen mode and reports success or the exception message. The progress
		/// maximum is the number of top-level tree nodes, and each mode advances it once per
		/// checked workbook it finishes.
		/// </summary>
		private void pageFinish_CloseFromNext(object sender, PelriRia.Controls.Wizard.PageEventArgs e)
		{
            ProgressDlg prg = new ProgressDlg();
			prg.prgMain.Minimum = 0;
			prg.prgMain.Maximum = this.selectBooksControl.treeMain.Nodes.Count;
			prg.Show();
			// Update paints the dialog at once, before the long synchronous work starts on this
			// thread.
			prg.Update();
			
			try
			{
				if (this.btnFile.Checked == true)
				{
					Do_File(prg);
				}
				else if (this.btnSheet.Checked == true)
				{
					Do_Sheet(prg);
				}
				else if (this.btnManyFiles.Checked)
				{
					Do_ManyFiles(prg);
				}
				
				// When the user cancels, no success message is shown.
				if (!prg.bCancel)
				{
					prg.Close();

					// The UI culture is set from the user's settings before a resource string is
					// read, so the message appears in the chosen language.
					Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
					MessageBox.Show(PelriRia.ConsolidationManager.Resources.ConsolidationManager.AllOK, "Advanced Consolidation Manager");
				}
			}
			catch(Exception ex)
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				// Any exception from a mode method ends the whole run here, and work already done
				// in Excel is left as it is.
				MessageBox.Show(string.Format(PelriRia.ConsolidationManager.Resources.ConsolidationManager.SimpleCFailed, ex.Message), "Advanced Consolidation Manager");
			}
			finally
			{
				prg.Close();
			}
		}

		/// <summary>
		/// Copies every checked sheet into one workbook, either the active workbook or a new one
		/// saved to txtInNew's path. nameCount counts the sheets seen so far under each original
		/// sheet name across all books, and the rename option turns that count into a suffix.
		/// </summary>
		private void Do_File(ProgressDlg prg)
		{
			//		ADD SHEETS TO ONE FILE
			Dictionary<string, int> nameCount = new Dictionary<string, int>();
			// A separate hidden instance opens the closed files so they stay out of the user's
			// Excel. It is quit at the end, after an error too.
			Excel.Application newApp = new Excel.ApplicationClass();
			newApp.Visible = false;
			try
			{
				Excel.Workbook newBook;
				//Add new sheet or in opened workbook
				if (this.btnInOpen.Checked == true)
				{
					// In open-workbook mode the target is whatever workbook is active in the
					// user's Excel when Finish is pressed.
					newBook = this.ExcelApplication.ActiveWorkbook;
				}
				else 
				{
					newBook = newApp.Workbooks.Add(Type.Missing);
					// A new workbook has as many sheets as Excel's options give. All but the first are
					// deleted, from the last, which leaves exactly one, the first target.
					while (newBook.Worksheets.Count > 1)
						((Excel.Worksheet)newBook.Worksheets[newBook.Worksheets.Count]).Delete();
				}
				// Screen updating is turned off only in the user's instance, because that is where
				// pastes can land.
				this.ExcelApplication.ScreenUpdating = false;
			
				bool firstAdd = true;
				foreach (TreeNode nd in this.selectBooksControl.treeMain.Nodes)
				{
					if (nd.Checked == true)
					{
						Excel.Workbook aBook;
						if ((string)nd.Tag == "_____Closed")
						{
							// The file at nd.Text is opened read-only in the hidden instance, with
							// links not updated and no recent-files entry.
							aBook = newApp.Workbooks.Open(nd.Text, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
						}
						else
						{
							aBook = this.ExcelApplication.Workbooks[nd.Tag];
						}
					
						foreach (TreeNode childNd in nd.Nodes)
						{
							if (childNd.Checked == true)
							{
								// DoEvents lets the progress dialog handle a Cancel click. The
								// break only leaves the sheet loop; the check after the book is
								// closed ends the book loop.
								Application.DoEvents();
								if (prg.bCancel)
								{
									break;
								}
								Excel.Worksheet aSh = (Excel.Worksheet)aBook.Sheets[childNd.Text];
								string nameAdd = aSh.Name;

								//Need count sheets with this name SHEET
								if (nameCount.ContainsKey(nameAdd))
								{
									// For example, a second sheet named "Data" raises the count to
									// 2, and the increment rule names it "Data_2". The first one
									// becomes "Data_1".
									nameCount[nameAdd] = nameCount[nameAdd] + 1;
								}
								else
								{
									nameCount[nameAdd] = 1;
								}
							
								//SUFFIX -------------------
								if (this.btnIncrement.Checked == true) //Increment
								{
									nameAdd += "_" + nameCount[nameAdd].ToString();
								}
								else if (this.btnName.Checked == true) //Name Book
								{
									// For example, a sheet "Data" from "Report.xls" becomes
									// "Data_Report". Everything from the last ".xls" onward is
									// dropped, so "Report.xlsx" also gives "Report".
									string nameBook = aBook.Name;

									//Remove 'xls' from name
									int iXls = nameBook.LastIndexOf(".xls");
									if (iXls > -1)
									{
										nameBook = nameBook.Remove(iXls);
									}

									nameAdd += "_" + nameBook;
								}

								// A sheet that already lives in the target workbook is renamed in
								// place, not copied. With the keep-names option it is left
								// untouched.
								if (this.btnInOpen.Checked == true && aBook == this.ExcelApplication.ActiveWorkbook)
								{
									if (this.btnNewPage.Checked == false)
									{
										aSh.Name = nameAdd;
									}
								}
								else //File != Active (copy sheet)
								{
									// UsedRange may start below or right of A1. Its first cell is
									// found so the paste keeps the same position. For example,
									// "B3:F20" gives "B3", and a single-cell range such as "B3"
									// has no colon and is used as is.
									Excel.Range cell = aSh.UsedRange;
									Clipboard.Clear();

									//Address of start cell
									string addrStart = cell.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
									int iColon = addrStart.IndexOf(':');
									if (iColon > -1)
									{
										addrStart = addrStart.Substring(0, iColon);
									}
								

									//Copy page from aBook
									cell.Copy(Type.Missing);
									Excel.Worksheet newSh;
								
									//first sheet
									if (this.btnInNew.Checked == true && firstAdd)
									{
										// The new workbook's one remaining sheet takes the first
										// copied block, so no empty sheet is left behind. Every
										// later block, and every block in open-workbook mode, goes
										// onto an appended sheet.
										newSh = (Excel.Worksheet)newBook.Worksheets[1];
									}
									else //NewBook or created
									{
										// Passing the last sheet as After appends the new sheet at
										// the end of the workbook.
										newSh = (Excel.Worksheet)newBook.Worksheets.Add(
											Type.Missing,
											newBook.Worksheets[newBook.Worksheets.Count],
											Type.Missing,
											Type.Missing);
									}
									Excel.Range startCell = newSh.get_Range(addrStart, Type.Missing);
									newSh.Paste(startCell, Type.Missing);
									Clipboard.Clear();

									// The keep-names option leaves Excel's default sheet name. If
									// Excel rejects a name, the exception ends the run through
									// pageFinish_CloseFromNext.
									if (this.btnNewPage.Checked == false)
									{
										newSh.Name = nameAdd;
									}
									firstAdd = false;
								}
							}
						}

						// Books opened here are closed without saving and their COM reference is
						// released once all their sheets are done.
						if ((string)nd.Tag == "_____Closed")
						{
							aBook.Close(false, "", false);
							if (Marshal.IsComObject(aBook))
								Marshal.ReleaseComObject(aBook);
							aBook = null;
						}

						if (prg.bCancel)
						{
							break;
						}
						// The bar advances once per checked workbook, including one whose checked
						// sheets were all skipped.
						prg.prgMain.Increment(1);
					}
				}
			
				// The new workbook is saved only when the run was not cancelled. It is written in
				// the xlWorkbookNormal format to the path given on the file page.
				if (this.btnInNew.Checked == true && !prg.bCancel)
				{
					//		SAVE NEW FILE
					newBook.SaveAs(this.txtInNew.Text, 
						Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, 
						Type.Missing, Type.Missing, Type.Missing, 
						Excel.XlSaveAsAccessMode.xlNoChange, 
						Type.Missing, Type.Missing, Type.Missing, Type.Missing); 
				}
			}
			finally
			{
				//		QUIT
				newApp.Quit();
				// Releasing the reference and forcing a collection frees the remaining runtime
				// wrappers, so the hidden Excel process is not kept alive by them.
				if (newApp != null && Marshal.IsComObject(newApp))
					Marshal.ReleaseComObject(newApp);
				newApp = null;
				GC.Collect();
				GC.WaitForPendingFinalizers();
				// Screen updating is restored even after an error or a cancel.
				this.ExcelApplication.ScreenUpdating = true;
			}
		}

		/// <summary>
		/// Stacks the used data of every checked sheet onto one target sheet in the active
		/// workbook, either a new appended sheet or the active sheet. Blocks go downward or
		/// rightward, one after another, starting at A1 or at the selected cell.
		/// </summary>
		private void Do_Sheet(ProgressDlg prg)
		{
			Excel.Application newApp = new Excel.ApplicationClass();
			newApp.Visible = false;
			try
			{
				Excel.Workbook oldBook = this.ExcelApplication.ActiveWorkbook;
				this.ExcelApplication.ScreenUpdating = false;
				Excel.Worksheet newSh;
			
				//Add new sheet or in active
				if (this.btnNewSheet.Checked == true)
				{
					newSh = (Excel.Worksheet)oldBook.Worksheets.Add(
						Type.Missing,
						oldBook.Worksheets[oldBook.Worksheets.Count],
						Type.Missing,
						Type.Missing);
				}
				else
				{
					newSh = (Excel.Worksheet)oldBook.ActiveSheet;
				}
			
				bool firstAdd = true;
				// iStart is the row (up-down) or column (left-right) where the next block begins,
				// and the other axis stays fixed at iRow or iCol. Without the current-cell option
				// all three stay 1, so the first block lands at A1.
				int iStart = 1, iCol = 1, iRow = 1;
			
				Excel.Range targetData = null;
				bool isEmpty = false;
				if (btnCurrentCell.Checked)
				{
					// The selection's first row and column anchor the first block.
					Excel.Range cellActive = (Excel.Range)this.ExcelApplication.Selection;
					iCol = cellActive.Column;
					iRow = cellActive.Row;
			
					if (btnUpDown.Checked)
					{
						iStart = iRow;
					}
					else
					{
						iStart = iCol;
					}
					targetData = newSh.UsedRange;
					// An empty sheet reports a one-cell UsedRange with no value, which marks the
					// target as empty.
					if (targetData.Count == 1 && targetData.Value==null)
					{
						isEmpty = true;
					}
				}
			
				Clipboard.Clear();
				foreach (TreeNode nd in this.selectBooksControl.treeMain.Nodes)
				{
					if (nd.Checked == true)
					{
						Excel.Workbook aBook;
						if ((string)nd.Tag == "_____Closed")
						{
							aBook = newApp.Workbooks.Open(nd.Text, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
						}
						else
						{
							aBook = this.ExcelApplication.Workbooks[nd.Tag];
						}
					
						foreach (TreeNode childNd in nd.Nodes)
						{
							if (childNd.Checked == true)
							{
								Application.DoEvents();
								if (prg.bCancel)
								{
									break;
								}
								Excel.Worksheet aSh = (Excel.Worksheet)aBook.Sheets[childNd.Text];
								Excel.Range cell;
							
								// When the target sheet is itself a chosen source, its pre-paste data
								// (targetData) is copied rather than the range grown by earlier
								// pastes. An empty target is skipped.
								if ((aSh == newSh) && btnCurrentCell.Checked)
								{
									if (isEmpty)
										continue;
									else
										cell = targetData;
								}
								else
								{
									cell = aSh.UsedRange;
								}
								// Every branch above assigns cell, so this test passes for every
								// sheet that reaches it.
								if (cell != null)
								{
									Clipboard.Clear();
									cell.Copy(Type.Missing);
									// UsedRange is read after each earlier paste, so it already
									// includes every block added so far.
									Excel.Range usedRange = newSh.UsedRange;
									if (!firstAdd)
									{
										if (btnLeftRight.Checked)
										{
											// The next start is the column after the last one used.
											// The sheet's UsedRange grows with each paste, so blocks
											// line up side by side.
											iStart = usedRange.Column + usedRange.Columns.Count;
										}
										else
										{
											// Example: the selection is C5 and the target is empty. A
											// first block of 10 rows fills rows 5 to 14, so UsedRange
											// is rows 5 to 14 and the next block starts at row 15, or
											// 16 with the empty-row option. Data above the selection
											// only moves UsedRange's first row.
											iStart = usedRange.Row + usedRange.Rows.Count;
										}
									}
									// From the second block on, the empty-row option leaves one
									// row or column free between blocks.
									if (checkEmptyRow.Checked && !firstAdd)
									{
										iStart++;
									}
									// The first block uses the starting position unchanged,
									// whether that is A1 or the selection.
									if (firstAdd)
									{
										firstAdd = false;
									}

									//Need convert R1C1 in A1
									String addrR1C1;
									if (btnLeftRight.Checked)
									{
										// For example, row 5 with iStart 8 gives "R5C8", the cell
										// H5.
										addrR1C1 = "R" + iRow.ToString() + "C" + iStart.ToString();
									}
									else
									{
										// For example, iStart 15 with column 3 gives "R15C3",
										// which ConvertFormula turns into the A1 address of C15
										// for get_Range.
										addrR1C1 = "R" + iStart.ToString() + "C" + iCol.ToString();
									}
									string addrPaste = (string)this.ExcelApplication.ConvertFormula(
										addrR1C1, Excel.XlReferenceStyle.xlR1C1, Excel.XlReferenceStyle.xlA1, 
										Type.Missing, Type.Missing);

									Excel.Range startCell = newSh.get_Range(addrPaste, Type.Missing);
									newSh.Paste(startCell, Type.Missing);
									Clipboard.Clear();
								}
							}
						}

						if ((string)nd.Tag == "_____Closed")
						{
							// Books opened from disk are closed without saving once their sheets
							// are stacked.
							aBook.Close(false, "", false);
							if (Marshal.IsComObject(aBook))
								Marshal.ReleaseComObject(aBook);
							aBook = null;
						}

						if (prg.bCancel)
						{
							break;
						}
						// The bar advances once per checked workbook.
						prg.prgMain.Increment(1);
					}
				}
			}
			finally
			{
				// Also after an error, the screen is turned back on and the hidden instance quit.
				this.ExcelApplication.ScreenUpdating = true;
				newApp.Quit();
				if (newApp != null && Marshal.IsComObject(newApp))
					Marshal.ReleaseComObject(newApp);
				newApp = null;
				GC.Collect();
			}
		}
		
		/// <summary>
		/// Builds one new workbook for each distinct source sheet name. The first sheet with a name
		/// fills that book's only sheet, and later sheets with the same name are appended to it.
		/// The books are then saved to the chosen folder. addApp opens the closed source files and
		/// saveApp holds the new books, so both stay apart from the user's Excel.
		/// </summary>
		private void Do_ManyFiles(ProgressDlg prg)
		{
			Dictionary<string, int> NameCount = new Dictionary<string, int>();
			// Maps an original sheet name to the name saveApp gave the new workbook, such as
			// "Book1", so that later sheets with that name can find it.
			Dictionary<string, string> NewBooks = new Dictionary<string, string>();

			//Iterate and add new sheets
			Excel.Application addApp = new Excel.ApplicationClass();
			addApp.Visible = false;

			Excel.Application saveApp = new Excel.ApplicationClass();
			saveApp.Visible = false;

			try
			{
				foreach (TreeNode nd in this.selectBooksControl.treeMain.Nodes)
				{
					if (nd.Checked == true)
					{
						Excel.Workbook aBook;
						if ((string)nd.Tag == "_____Closed")
						{
							aBook = addApp.Workbooks.Open(nd.Text, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
						}
						else
						{
							aBook = this.ExcelApplication.Workbooks[nd.Tag];
						}

						foreach (TreeNode childNd in nd.Nodes)
						{
							// Cancel is checked for every child node, checked or not, before any
							// work on it.
							Application.DoEvents();
							if (prg.bCancel)
							{
								break;
							}
							if (childNd.Checked == true)
							{
								Excel.Worksheet aSh = (Excel.Worksheet)aBook.Sheets[childNd.Text];
							
								string nameAdd = aSh.Name;
								Excel.Workbook newBook;
								// Both dictionaries are keyed by the original sheet name, looked
								// up before any suffix is added below.
								if (NameCount.ContainsKey(nameAdd))
								{	
									NameCount[nameAdd] = NameCount[nameAdd] + 1;
									//Name book this name in Dictionary
									newBook = saveApp.Workbooks[NewBooks[nameAdd]];
								}
								else
								{
									newBook = saveApp.Workbooks.Add(Type.Missing);
									// A new workbook has as many sheets as Excel's options give; all but the
									// first are deleted, from the last.
									while (newBook.Worksheets.Count > 1)
										((Excel.Worksheet)newBook.Worksheets[newBook.Worksheets.Count]).Delete();
									NameCount[nameAdd] = 1;
									NewBooks[nameAdd] = newBook.Name;
								}

								Excel.Worksheet nSh;
								// A count of 1 means this book was just created, so its single
								// sheet receives the data.
								if (NameCount[nameAdd] == 1) //Add in this workbook
								{
									nSh = (Excel.Worksheet)newBook.Worksheets[1];
								}
								else //Make new Sheet
								{
									nSh = (Excel.Worksheet)newBook.Worksheets.Add(Type.Missing, 
										newBook.Worksheets[newBook.Worksheets.Count], Type.Missing, Type.Missing);
								}

								//SUFFIX -------------------
								if (this.btnIncrement.Checked == true) //Increment
								{
									// For example, the third sheet named "Data" is named "Data_3"
									// in the "Data" workbook.
									nameAdd += "_" + NameCount[nameAdd].ToString();
								}
								else if (this.btnName.Checked == true) //Name Book
								{
									string nameBook = aBook.Name;

									//Remove 'xls' from name
									int iXls = nameBook.LastIndexOf(".xls");
									if (iXls > -1)
									{
										nameBook = nameBook.Remove(iXls);
									}

									nameAdd += "_" + nameBook;
								}

								//Copy from have sheet (aSh)
								Excel.Range cell = aSh.UsedRange;
								Clipboard.Clear();

								// The paste starts at the source's first used cell, as in Do_File,
								// so layout offsets are kept.
								string addrStart = cell.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
								int iColon = addrStart.IndexOf(':');
								if (iColon > -1)
								{
									addrStart = addrStart.Substring(0, iColon);
								}

								cell.Copy(Type.Missing);
								Excel.Range startCell = nSh.get_Range(addrStart, Type.Missing);
								nSh.Paste(startCell, Type.Missing);
								Clipboard.Clear();
							
								// As in Do_File, the keep-names option leaves Excel's default
								// sheet name.
								if (this.btnNewPage.Checked == false)
								{
									nSh.Name = nameAdd;
								}
							}
						}

						if ((string)nd.Tag == "_____Closed")
						{
							aBook.Close(false, "", false);
							if (Marshal.IsComObject(aBook))
								Marshal.ReleaseComObject(aBook);
							aBook = null;
						}

						if (prg.bCancel)
						{
							break;
						}
						prg.prgMain.Increment(1);
					}
				}
				// The source instance is quit and set to null here, so the finally block does not
				// quit it a second time.
				addApp.Quit();
				if (addApp != null && Marshal.IsComObject(addApp))
					Marshal.ReleaseComObject(addApp);
				addApp = null;

				// On cancel nothing is saved, and the finally block quits saveApp together with
				// its unsaved books.
				if (prg.bCancel) return;

				//		SAVE NEW FILES
				int counter = 1;
				foreach (string sheetName in NewBooks.Keys)
				{
					Excel.Workbook aBook = saveApp.Workbooks[NewBooks[sheetName]];
					string fileName;
					if (btnSheetName.Checked)
					{
						// Named by sheet: the "Data" book goes to "<folder>\Data.xls".
						fileName = this.txtWhereSave.Text + "\\" + sheetName + ".xls";
					}
					else
					{
						// Named by order: keyword "Out" gives "<folder>\Out_1.xls", "Out_2.xls"
						// and so on, numbered in the order NewBooks.Keys yields the names.
						fileName = this.txtWhereSave.Text + "\\" + this.txtMainWord.Text + "_" + counter.ToString() + ".xls";
						counter++;
					}
				
					aBook.SaveAs(fileName, 
						Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, 
						Type.Missing, Type.Missing, Type.Missing, 
						Excel.XlSaveAsAccessMode.xlNoChange, 
						Type.Missing, Type.Missing, Type.Missing, Type.Missing); 
				
					// Each book is closed once it has been written.
					aBook.Close(false, "", false);

				}
			}
			finally
			{
				// After an error, and on cancel, the instances still running are quit too.
				if (addApp != null)
				{
					// addApp is still set only when an exception was thrown before it was quit in
					// the main path.
					addApp.Quit();
					if (Marshal.IsComObject(addApp))
						Marshal.ReleaseComObject(addApp);
				}
				saveApp.Quit();

				if (saveApp != null && Marshal.IsComObject(saveApp))
					Marshal.ReleaseComObject(saveApp);
				saveApp = null;
				// Forcing a collection frees leftover runtime wrappers so the hidden processes can
				// exit.
				GC.Collect();
			}
		}
		#endregion

		#region Browse buttons Click
		/// <summary>
		/// CheckFileExists is off, so a new file name can be typed. A chosen path also fires
		/// txtInNew_TextChanged, which sets Next again.
		/// </summary>
		private void btnBrowseFile_Click(object sender, System.EventArgs e)
		{
            SaveFileDialog dlg = new SaveFileDialog();

			dlg.CheckFileExists = false;
			dlg.Filter = PelriRia.ConsolidationManager.Resources.ConsolidationManager.ExcelFilter;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.txtInNew.Text = dlg.FileName;
				this.SimpleWizard.NextEnabled = true;
			}
		}

		private void btnWhereSave_Click(object sender, System.EventArgs e)
		{
            FolderBrowserDialog browseFolderDlg = new FolderBrowserDialog();
            browseFolderDlg.Description = PelriRia.ConsolidationManager.Resources.ConsolidationManager.SaveFiles;
			// The dialog opens at the current folder. Cancelling leaves the text unchanged.
			browseFolderDlg.SelectedPath = this.txtWhereSave.Text;
			if (browseFolderDlg.ShowDialog() == DialogResult.OK)
			{
				this.txtWhereSave.Text = browseFolderDlg.SelectedPath;
			}
		}
		#endregion

		#region In New CheckedChanged
		/// <summary>
		/// The path box and browse button follow the new-file option, and Next depends only on
		/// whether a path has been typed. pageFile_ShowFromNext and btnInOpen_CheckedChanged also
		/// set Next for this page.
		/// </summary>
		private void btnInNew_CheckedChanged_1(object sender, System.EventArgs e)
		{
			this.txtInNew.Enabled = btnInNew.Checked;
			this.btnBrowseFile.Enabled = btnInNew.Checked;

			if (this.txtInNew.Text == "")
			{
				SimpleWizard.NextEnabled = false;
			}
			else
			{
				SimpleWizard.NextEnabled = true;
			}
		}
		#endregion

		#region Close from Page Events
		/// <summary>
		/// With the new-file option and an empty path, it shows ReqName and sets e.Page to pageFile
		/// itself. pageChoose and pageManyFiles validate in the same way.
		/// </summary>
		private void pageFile_CloseFromNext(object sender, PelriRia.Controls.Wizard.PageEventArgs e)
		{
			if (txtInNew.Text == "" && btnInNew.Checked)
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				MessageBox.Show(PelriRia.ConsolidationManager.Resources.ConsolidationManager.ReqName, "Advanced Consolidation Manager");
				e.Page = this.pageFile;
			}
		}

		private void pageChoose_CloseFromNext(object sender, PelriRia.Controls.Wizard.PageEventArgs e)
		{
			// Counts only top-level workbook nodes, not whether any sheet is checked.
			if (this.selectBooksControl.treeMain.Nodes.Count == 0)
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				MessageBox.Show(PelriRia.ConsolidationManager.Resources.ConsolidationManager.ReqNode, "Advanced Consolidation Manager");
				e.Page = this.pageChoose;
			}
		}

		/// <summary>
		/// Both checks run. If both fail, the user sees two messages and focus ends on the keyword
		/// box.
		/// </summary>
		private void pageManyFiles_CloseFromNext(object sender, PelriRia.Controls.Wizard.PageEventArgs e)
		{
			if (this.txtWhereSave.Text == "")
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				MessageBox.Show(PelriRia.ConsolidationManager.Resources.ConsolidationManager.SaveFiles, "Advanced Consolidation Manager");
				this.txtWhereSave.Focus();
				e.Page = this.pageManyFiles;
			}

			if (this.txtMainWord.Text == "" && this.btnByOrder.Checked == true)
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				MessageBox.Show(PelriRia.ConsolidationManager.Resources.ConsolidationManager.KeywordName, "Advanced Consolidation Manager");
				this.txtMainWord.Focus();
				e.Page = this.pageManyFiles;
			}
		}
		#endregion
		#region MoreButton
		/// <summary>
		/// The button's active text decides the action. After registering, SetButtonText refreshes
		/// the button and menu.
		/// </summary>
		private void SimpleWizard_altTextButton_Click(object sender, EventArgs e)
		{
			PelriRia.Controls.AltTextButton but = (PelriRia.Controls.AltTextButton)sender;
			switch (but.ActiveText)
			{
				case PelriRia.Controls.AltTextButton.ActiveTextEnum.Reg:
					Connect.DoRegister();
					SetButtonText();
					break;
				case PelriRia.Controls.AltTextButton.ActiveTextEnum.About:
					Connect.ShowAbout();
					break;
			}
		}
		/// <summary>
		/// Called at construction, after each registration attempt, and whenever the form becomes
		/// visible. Once registered, the button shows About and the registration menu item is
		/// removed.
		/// </summary>
		private void SetButtonText()
		{
			if (Connect.IsRegistered)
			{
				this.SimpleWizard.altTextBtn.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.About;
				this.cntxMenuAltTextButton.Items.Remove(this.toolStripMenuItemReg);
			}
			else
			{
				this.SimpleWizard.altTextBtn.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.Reg;
			}
		}
		private void SimpleWizard_altTextButton_ArrowClick(object sender, EventArgs e)
		{
			PelriRia.Controls.AltTextButton but = (PelriRia.Controls.AltTextButton)sender;
			// The menu opens at the button's left edge, just below it.
			this.cntxMenuAltTextButton.Show(but, 0, but.Height);
		}

		private void toolStripMenuItemHelp_Click(object sender, EventArgs e)
		{
			Connect.ShowContents();
		}

		private void toolStripMenuAbout_Click(object sender, EventArgs e)
		{
			Connect.ShowAbout();
		}

		private void toolStripMenuItemReg_Click(object sender, EventArgs e)
		{
			Connect.DoRegister();
			SetButtonText();
		}

		private void toolStripMenuItemLic_Click(object sender, EventArgs e)
		{
			Connect.ShowLicense();
		}

		private void toolStripMenuItemHome_Click(object sender, EventArgs e)
		{
			Connect.GoHomepage();
		}

		private void toolStripMenuItemEnglish_Click(object sender, EventArgs e)
		{
			// The two language items pass the culture codes "en" and "ru" to
			// Connect.ChangeLanguage.
			Connect.ChangeLanguage("en");
		}

		private void toolStripMenuItemRussian_Click(object sender, EventArgs e)
		{
			Connect.ChangeLanguage("ru");
		}

		/// <summary>
		/// Because closing only hides the form, this refresh catches a registration made while it
		/// was hidden.
		/// </summary>
		private void SimpleForm_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				SetButtonText();
			}
		}
		#endregion
		#region Select/Remove events
		/// <summary>
		/// After the tree changes, Next is enabled exactly when at least one workbook node remains.
		/// Browse follows the same rule.
		/// </summary>
		private void selectBooksControl_btnRemove_Click_Event(object sender, EventArgs e)
		{
			if (this.selectBooksControl.treeMain.Nodes.Count == 0)
			{
				this.SimpleWizard.NextEnabled = false;
			}
			else
			{
				this.SimpleWizard.NextEnabled = true;
			}
		}

		private void selectBooksControl_btnBrowse_Click_Event(object sender, EventArgs e)
		{
			if (this.selectBooksControl.treeMain.Nodes.Count == 0)
			{
				this.SimpleWizard.NextEnabled = false;
			}
			else
			{
				this.SimpleWizard.NextEnabled = true;
			}
		}
		#endregion
		#region Text changed events
		/// <summary>
		/// On the file page, Next follows whether a path has been typed.
		/// </summary>
		private void txtInNew_TextChanged(object sender, System.EventArgs e)
		{
			if (this.txtInNew.Text == "")
			{
				SimpleWizard.NextEnabled = false;
			}
			else
			{
				SimpleWizard.NextEnabled = true;
			}
		}

		/// <summary>
		/// This also runs during construction, when the default Documents folder is filled in.
		/// </summary>
		private void txtWhereSave_TextChanged(object sender, System.EventArgs e)
		{
			this.CheckTexts();
		}

		private void txtMainWord_TextChanged(object sender, System.EventArgs e)
		{
			this.CheckTexts();
		}

		/// <summary>
		/// Next is off when the folder is empty, or when by-order naming is chosen with an empty
		/// keyword. For example, a folder with name-by-sheet enables Next even while the keyword is
		/// blank.
		/// </summary>
		private void CheckTexts()
		{
			if ((txtMainWord.Text == "" && btnByOrder.Checked)
				||	txtWhereSave.Text == "")
			{
				SimpleWizard.NextEnabled = false;
			}
			else
			{
				SimpleWizard.NextEnabled = true;
			}
		}
		#endregion
		#region Page Explain Checked Changed
		private void btnFile_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each of the three handlers sets its own explanation picture whenever its button
			// changes state, whether it is checked or unchecked.
			this.pictureBoxExplain.Image = PelriRia.ConsolidationManager.Resources.ConsolidationManager.C1;
        }

		private void btnSheet_CheckedChanged(object sender, System.EventArgs e)
		{
			this.pictureBoxExplain.Image = PelriRia.ConsolidationManager.Resources.ConsolidationManager.C2;
		}

		private void btnManyFiles_CheckedChanged(object sender, System.EventArgs e)
		{
			this.pictureBoxExplain.Image = PelriRia.ConsolidationManager.Resources.ConsolidationManager.C3;
		}
		#endregion
		#region Help Utilites

		private void SimpleWizard_Load(object sender, System.EventArgs e)
		{
			// Help is enabled only once the wizard has loaded.
			this.SimpleWizard.HelpEnabled = true;
		}

		private void pageStart_ShowHelp(object sender, System.EventArgs e)
		{
			// Every page's help handler opens the same help topic.
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageChoose_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageFile_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageFinish_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageManyFiles_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageRenameRule_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageSheet1_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}
		
		private void pageSheet2_ShowHelp(object sender, System.EventArgs e)
		{
			Connect.ShowHelp(@"/copy.htm");
		}


		private void btnInOpen_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeping the open workbook needs no path, so Next is always allowed.
			SimpleWizard.NextEnabled = true;
		}

		private void pageFile_ShowFromNext(object sender, System.EventArgs e)
		{
			// Applies the same Next rule as pageFile_CloseFromNext when the page is reached by
			// moving forward.
			if (this.btnInNew.Checked && this.txtInNew.Text == "")
			{
				SimpleWizard.NextEnabled = false;
			}
			else
			{
				SimpleWizard.NextEnabled = true;
			}		
		}

		private void pageManyFiles_ShowFromNext(object sender, System.EventArgs e)
		{
			// && binds tighter than ||, so this is the same rule as CheckTexts, applied on
			// arrival.
			if (txtMainWord.Text == "" && this.btnByOrder.Checked || txtWhereSave.Text == "")
			{
				SimpleWizard.NextEnabled = false;
			}
			else
			{
				SimpleWizard.NextEnabled = true;
			}
		}
		#endregion
	}
}
