/*
 * Builds Excel consolidation references from the workbooks and sheets checked in a tree, then runs
 * Range.Consolidate with the chosen function and label options. The host creates the form with the
 * Excel application and calls InitTree and InitRanges before showing it. InitTree records the
 * active workbook and sheet, which later receive the output. The source range is kept twice:
 * txtRange shows it in relative A1 form, while CurrentRange holds an absolute R1C1 copy that is
 * appended to every sheet reference. RangeFocused and PositionFocused are set by the text boxes'
 * Enter and Leave events and decide which box SetRangeText fills. Closing only hides the form, so
 * its state survives reopening.
 */
namespace PelriRia.ConsolidationManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;
    using PelriRia.ConsolidationManager.Resources;

    public class AdvancedForm : System.Windows.Forms.Form
    {
        public Excel.Application ExcelApplication;
        private IContainer components;
        private TextBox txtRange;
        private Label lblFunction;
        private ComboBox comboFunction;
        private CheckBox checkTopRow;
        private GroupBox groupLabels;
        private CheckBox checkLeftColumn;
        private CheckBox checkLinks;
        private RadioButton btnNewSheet;
        private RadioButton btnAtPosition;
        private TextBox txtPosition;
        private Button btnConsolidate;
        private Button btnClose;
        private Button btnSelect;
        private Button btnSelectRange;
        /// <summary>
        /// Public so code outside the form can read them. At most one is true at a time, because
        /// focus sits in only one text box.
        /// </summary>
        public bool RangeFocused = false;
        public bool PositionFocused = false;

        /// <summary>
        /// Indexed by comboFunction.SelectedIndex, so its order must match the eleven resource
        /// items loaded into the combo box. Index 0, set in the constructor, picks xlSum.
        /// </summary>
        private Excel.XlConsolidationFunction[] functions = new Excel.XlConsolidationFunction[]
        {
            Excel.XlConsolidationFunction.xlSum,
            Excel.XlConsolidationFunction.xlCount,
            Excel.XlConsolidationFunction.xlAverage,
            Excel.XlConsolidationFunction.xlMax,
            Excel.XlConsolidationFunction.xlMin,
            Excel.XlConsolidationFunction.xlProduct,
            Excel.XlConsolidationFunction.xlCountNums,
            Excel.XlConsolidationFunction.xlStDev,
            Excel.XlConsolidationFunction.xlStDevP,
            Excel.XlConsolidationFunction.xlVar,
            Excel.XlConsolidationFunction.xlVarP
        };
        /// <summary>
        /// Absolute R1C1 address appended to each source reference. Only InitRanges, SetRangeText
        /// and btnSelectRange_Click change it. References are built from this value, not from
        /// txtRange.Text.
        /// </summary>
        private string CurrentRange = "R1C1:R1C1";
        public List<string> arrNRange = new List<string>();
        private Label lblReference;
        /// <summary>
        /// Lets InitRanges seed the range from the selection once per form instance. The form is
        /// hidden rather than closed, so the flag stays false across reopenings.
        /// </summary>
        public bool FirstStart = true;
        private Label lblFilesSheets;
        /// <summary>
        /// Both fields stay null until InitTree runs. Consolidation writes into this workbook or
        /// sheet even if the user activates another one afterwards.
        /// </summary>
        private Excel.Worksheet active_ws;
        private Excel.Workbook active_wb;
        private GroupBox groupWhereConsolidate;
        private Button btnHelp;
        private PelriRia.Controls.AltTextButton altTextBtn;
        private AdvSelectBooks selectBooks;
        private ContextMenuStrip cntxMenuAltTextButton;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutProgramToolStripMenuItem;
        private ToolStripMenuItem registrationToolStripMenuItem;
        private ToolStripMenuItem licenseAgreementToolStripMenuItem;
        private ToolStripMenuItem internetHomepageToolStripMenuItem;
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem russianToolStripMenuItem;

        /// <summary>
        /// selectBooks exists only after InitializeComponent, which also sets its ExcelApplication
        /// to null, so the application is assigned afterwards. Selecting index 0 keeps the
        /// functions lookup in range from the start.
        /// </summary>
        public AdvancedForm(Excel.Application app)
        {
            this.ExcelApplication = app;
            this.InitializeComponent();
            selectBooks.ExcelApplication = app;
            comboFunction.SelectedIndex = 0;
            SetButtonText();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run before btnConsolidate_Click, since active_wb and active_ws are read there
        /// without a null check.
        /// </summary>
        public void InitTree()
        {
            selectBooks.InitTree();
            active_ws = (Excel.Worksheet)ExcelApplication.ActiveSheet;
            active_wb = ExcelApplication.ActiveWorkbook;
        }

        /// <summary>
        /// Closing by the user is cancelled and the form only hidden, so the same instance, with its
        /// tree and FirstStart state, is reused on the next opening. Any other closing, such as
        /// Windows shutting down, goes ahead.
        /// </summary>
        private void AdvancedForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// The position box and its picker are usable only while "at position" is chosen. Moving
        /// focus fires txtPosition_Enter, which sets PositionFocused.
        /// </summary>
        private void btnAtPosition_CheckedChanged(object sender, System.EventArgs e)
        {
            if (btnAtPosition.Checked)
            {
                txtPosition.Enabled = true;
                btnSelect.Enabled = true;
                txtPosition.Focus();
            }
            else
            {
                txtPosition.Enabled = false;
                btnSelect.Enabled = false;
            }
        }

        /// <summary>
        /// Wraps the file name part of a full path in brackets, as external references need. For
        /// example, "C:\Data\Q1.xlsx" becomes "C:\Data\[Q1.xlsx]". A path with no backslash, or one
        /// only at index 0, is returned unchanged.
        /// </summary>
        private string FormatClosedBookName(string path)
        {
            int index = path.LastIndexOf('\\');
            string bookName = path;
            if (index > 0)
            {
                bookName = bookName.Insert(index + 1, "[");
                bookName += "]";
            }
            return bookName;
        }
        /// <summary>
        /// Checks run in order: the tree is not empty, a reference is given, and a position is
        /// given when one is required. Only checked sheets under checked books become sources. A
        /// checked sheet under an unchecked book is skipped, so sources can still be empty. The
        /// form hides after both success and failure.
        /// </summary>
        private void btnConsolidate_Click(object sender, System.EventArgs e)
        {
            if (selectBooks.treeMain.Nodes.Count == 0)
            {
                // The culture is set on this thread first so that the ConsolidationManager
                // resource strings load in the user's language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                MessageBox.Show(ConsolidationManager.ReqNode, "Advanced Consolidation Manager");
                return;
            }
            List<string> sources = new List<string>();
            if (txtRange.Text == "")
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                MessageBox.Show(ConsolidationManager.EmptyReference, "Advanced Consolidation Manager");
                txtRange.Focus();
                return;
            }
            if (txtPosition.Text == "" && btnAtPosition.Checked)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                MessageBox.Show(ConsolidationManager.EmptyPosition, "Advanced Consolidation Manager");
                txtPosition.Focus();
                return;
            }
            try
            {
                foreach (TreeNode bookNode in selectBooks.treeMain.Nodes)
                {
                    if (bookNode.Checked)
                    {
                        foreach (TreeNode sheetNode in bookNode.Nodes)
                        {
                            if (sheetNode.Checked)
                            {
                                string item;
                                // This tag marks a closed workbook, whose node text is a full
                                // path. The result looks like 'C:\Data\[Q1.xlsx]Sheet1'!R1C1:R3C4.
                                if ((string)bookNode.Tag == "_____Closed")
                                {
                                    item = "'" + FormatClosedBookName(bookNode.Text) + sheetNode.Text + "'!" + this.CurrentRange;
                                }
                                else
                                {
                                    // For an open workbook, Tag holds the workbook name. The
                                    // reference is quoted too, as a name may hold spaces, giving
                                    // for example '[Book 1.xlsx]Sheet1'!R2C2:R5C3.
                                    item = "'[" + bookNode.Tag + "]" + sheetNode.Text + "'!" + CurrentRange;
                                }
                                sources.Add(item);
                            }
                        }
                    }
                }
                Excel.Range range;
                if (btnNewSheet.Checked)
                {
                    // The new sheet is added after the last worksheet (Before is missing, After is
                    // lastSheet, Count is 1), and output starts at its A1.
                    Excel.Worksheet lastSheet = (Excel.Worksheet)active_wb.Worksheets[active_wb.Worksheets.Count];
                    Excel.Worksheet worksheet = (Excel.Worksheet)active_wb.Worksheets.Add(Type.Missing, lastSheet, 1, Excel.XlSheetType.xlWorksheet);
                    range = worksheet.get_Range("A1", "A1");
                }
                else
                {
                    // The same address is passed as both corners, so a single cell such as "B2"
                    // gives that cell. Text that is not a valid address throws, and the catch
                    // below reports it.
                    range = active_ws.get_Range(this.txtPosition.Text, this.txtPosition.Text);
                }
                // The arguments, in order, are the references, the function, use of top-row
                // labels, use of left-column labels, and whether to create links to the source
                // data.
                range.Consolidate(sources.ToArray(), this.functions[this.comboFunction.SelectedIndex], this.checkTopRow.Checked, this.checkLeftColumn.Checked, this.checkLinks.Checked);
            }
            catch (Exception ex)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                MessageBox.Show(string.Format(ConsolidationManager.AdvCFailed, ex.Message), "Advanced Consolidation Manager");
            }
            this.Hide();
        }

        /// <summary>
        /// RangeFocused takes precedence. Selecting B2:D5 for the range shows "B2:D5" and stores
        /// "R2C2:R5C4". For the position, only the top-left cell is kept, so the same selection
        /// gives "B2". When neither box has focus, nothing changes.
        /// </summary>
        public void SetRangeText(Excel.Range Target)
        {
            if (this.RangeFocused)
            {
                this.txtRange.Text = Target.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
                this.CurrentRange = Target.get_Address(true, true, Excel.XlReferenceStyle.xlR1C1, null, null);
                this.txtRange.Focus();
                return;
            }
            if (this.PositionFocused)
            {
                Excel.Range range = (Excel.Range)Target.get_Item(1, 1);
                this.txtPosition.Text = range.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
                this.txtPosition.Focus();
            }
        }

        private void txtRange_Enter(object sender, System.EventArgs e)
        {
            RangeFocused = true;
        }

        private void txtRange_Leave(object sender, System.EventArgs e)
        {
            this.RangeFocused = false;
        }

        private void txtPosition_Leave(object sender, System.EventArgs e)
        {
            this.PositionFocused = false;
        }

        private void txtPosition_Enter(object sender, System.EventArgs e)
        {
            PositionFocused = true;
        }

        /// <summary>
        /// The form is hidden so the user can click on the sheet. Type 8 asks Excel's InputBox for
        /// a cell reference. Cancel returns false rather than a Range, so the "as" cast yields null
        /// and the position is left as it was.
        /// </summary>
        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            object result = this.ExcelApplication.InputBox(ConsolidationManager.SelectCell, "Advanced Consolidation Manager", System.Type.Missing, 1, 1, System.Type.Missing, System.Type.Missing, 8);
            this.Show();
            Excel.Range range = result as Excel.Range;
            if (range != null)
            {
                Excel.Range topLeft = (Excel.Range)range.get_Item(1, 1);
                this.txtPosition.Text = topLeft.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
                this.txtPosition.Focus();
            }
        }

        /// <summary>
        /// Same flow as btnSelect_Click, but the whole range is kept and both the A1 and R1C1 forms
        /// are updated together.
        /// </summary>
        private void btnSelectRange_Click(object sender, EventArgs e)
        {
            Hide();
            object result = ExcelApplication.InputBox(ConsolidationManager.SelectRange, "Advanced Consolidation Manager", Type.Missing, 20, 1, Type.Missing, Type.Missing, 8);
            Show();
            if (result is Excel.Range)
            {
                Excel.Range range = result as Excel.Range;
                txtRange.Text = range.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
                CurrentRange = range.get_Address(true, true, Excel.XlReferenceStyle.xlR1C1, null, null);
                txtRange.Focus();
            }
        }

        /// <summary>
        /// Selection may be a chart or shape rather than a Range. In that case the cast yields
        /// null, and the defaults stay in place, while FirstStart is still cleared.
        /// </summary>
        public void InitRanges()
        {
            if (this.FirstStart)
            {
                this.FirstStart = false;
                Excel.Range range = ExcelApplication.Selection as Excel.Range;
                if (range != null)
                {
                    this.txtRange.Text = range.get_Address(false, false, Excel.XlReferenceStyle.xlA1, null, null);
                    this.CurrentRange = range.get_Address(true, true, Excel.XlReferenceStyle.xlR1C1, null, null);
                }
            }
        }

        /// <summary>
        /// When registered, the registration entry is dropped from the menu. Calling this again
        /// after DoRegister refreshes the button to match the current state.
        /// </summary>
        private void SetButtonText()
        {
            if (Connect.IsRegistered)
            {
                altTextBtn.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.Check;
                cntxMenuAltTextButton.Items.Remove(registrationToolStripMenuItem);
            }
            else
            {
                altTextBtn.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.Registration;
            }
        }

        /// <summary>
        /// The y offset equal to the button's height opens the menu just below the button.
        /// </summary>
        private void altTextButtonReg_ArrowClick(object sender, EventArgs e)
        {
            PelriRia.Controls.AltTextButton btn = (PelriRia.Controls.AltTextButton)sender;
            cntxMenuAltTextButton.Show(btn, 0, btn.Height);
        }

        private void altTextButtonReg_Click(object sender, EventArgs e)
        {
            Connect.DoRegister();
            SetButtonText();
        }

#region Context Menu    
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.ShowContents();
        }

        private void aboutProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.ShowAbout();
        }

        private void registrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.DoRegister();
            SetButtonText();
        }

        private void licenseAgreementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.ShowLicense();
        }

        private void internetHomepageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.GoHomepage();
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.ChangeLanguage("en");
        }

        private void russianToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect.ChangeLanguage("ru");
        }
#endregion

        private void txtRange_TextChanged(object sender, EventArgs e)
        {

        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Connect.ShowHelp("/functions.htm");
        }

        #region Designer generated code

        /// <summary>
        /// Text and layout for each control come from the form's resources through ApplyResources.
        /// The eleven comboFunction items are loaded here, in the order the functions array relies
        /// on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedForm));
            this.txtRange = new System.Windows.Forms.TextBox();
            this.lblFunction = new System.Windows.Forms.Label();
            this.comboFunction = new System.Windows.Forms.ComboBox();
            this.checkTopRow = new System.Windows.Forms.CheckBox();
            this.groupLabels = new System.Windows.Forms.GroupBox();
            this.checkLeftColumn = new System.Windows.Forms.CheckBox();
            this.checkLinks = new System.Windows.Forms.CheckBox();
            this.btnNewSheet = new System.Windows.Forms.RadioButton();
            this.btnAtPosition = new System.Windows.Forms.RadioButton();
            this.txtPosition = new System.Windows.Forms.TextBox();
            this.btnConsolidate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnSelectRange = new System.Windows.Forms.Button();
            this.lblReference = new System.Windows.Forms.Label();
            this.lblFilesSheets = new System.Windows.Forms.Label();
            this.groupWhereConsolidate = new System.Windows.Forms.GroupBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.altTextBtn = new PelriRia.Controls.AltTextButton();
            this.cntxMenuAltTextButton = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseAgreementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.internetHomepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.russianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectBooks = new PelriRia.ConsolidationManager.AdvSelectBooks();
            this.groupLabels.SuspendLayout();
            this.groupWhereConsolidate.SuspendLayout();
            this.cntxMenuAltTextButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtRange
            // 
            resources.ApplyResources(this.txtRange, "txtRange");
            this.txtRange.Name = "txtRange";
            this.txtRange.Enter += new System.EventHandler(this.txtRange_Enter);
            this.txtRange.Leave += new System.EventHandler(this.txtRange_Leave);
            this.txtRange.TextChanged += new System.EventHandler(this.txtRange_TextChanged);
            // 
            // lblFunction
            // 
            resources.ApplyResources(this.lblFunction, "lblFunction");
            this.lblFunction.Name = "lblFunction";
            // 
            // comboFunction
            // 
            resources.ApplyResources(this.comboFunction, "comboFunction");
            this.comboFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFunction.FormattingEnabled = true;
            this.comboFunction.Items.AddRange(new object[] {
            resources.GetString("comboFunction.Items"),
            resources.GetString("comboFunction.Items1"),
            resources.GetString("comboFunction.Items2"),
            resources.GetString("comboFunction.Items3"),
            resources.GetString("comboFunction.Items4"),
            resources.GetString("comboFunction.Items5"),
            resources.GetString("comboFunction.Items6"),
            resources.GetString("comboFunction.Items7"),
            resources.GetString("comboFunction.Items8"),
            resources.GetString("comboFunction.Items9"),
            resources.GetString("comboFunction.Items10")});
            this.comboFunction.Name = "comboFunction";
            // 
            // checkTopRow
            // 
            resources.ApplyResources(this.checkTopRow, "checkTopRow");
            this.checkTopRow.Name = "checkTopRow";
            this.checkTopRow.UseVisualStyleBackColor = true;
            // 
            // groupLabels
            // 
            resources.ApplyResources(this.groupLabels, "groupLabels");
            this.groupLabels.Controls.Add(this.checkLeftColumn);
            this.groupLabels.Controls.Add(this.checkTopRow);
            this.groupLabels.Name = "groupLabels";
            this.groupLabels.TabStop = false;
            // 
            // checkLeftColumn
            // 
            resources.ApplyResources(this.checkLeftColumn, "checkLeftColumn");
            this.checkLeftColumn.Name = "checkLeftColumn";
            this.checkLeftColumn.UseVisualStyleBackColor = true;
            // 
            // checkLinks
            // 
            resources.ApplyResources(this.checkLinks, "checkLinks");
            this.checkLinks.Name = "checkLinks";
            this.checkLinks.UseVisualStyleBackColor = true;
            // 
            // btnNewSheet
            // 
            resources.ApplyResources(this.btnNewSheet, "btnNewSheet");
            this.btnNewSheet.Checked = true;
            this.btnNewSheet.Name = "btnNewSheet";
            this.btnNewSheet.TabStop = true;
            this.btnNewSheet.UseVisualStyleBackColor = true;
            // 
            // btnAtPosition
            // 
            resources.ApplyResources(this.btnAtPosition, "btnAtPosition");
            this.btnAtPosition.Name = "btnAtPosition";
            this.btnAtPosition.UseVisualStyleBackColor = true;
            this.btnAtPosition.CheckedChanged += new System.EventHandler(this.btnAtPosition_CheckedChanged);
            // 
            // txtPosition
            // 
            resources.ApplyResources(this.txtPosition, "txtPosition");
            this.txtPosition.Name = "txtPosition";
            this.txtPosition.Enter += new System.EventHandler(this.txtPosition_Enter);
            this.txtPosition.Leave += new System.EventHandler(this.txtPosition_Leave);
            // 
            // btnConsolidate
            // 
            resources.ApplyResources(this.btnConsolidate, "btnConsolidate");
            this.btnConsolidate.Name = "btnConsolidate";
            this.btnConsolidate.UseVisualStyleBackColor = true;
            this.btnConsolidate.Click += new System.EventHandler(this.btnConsolidate_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnSelectRange
            // 
            resources.ApplyResources(this.btnSelectRange, "btnSelectRange");
            this.btnSelectRange.Name = "btnSelectRange";
            this.btnSelectRange.UseVisualStyleBackColor = true;
            this.btnSelectRange.Click += new System.EventHandler(this.btnSelectRange_Click);
            // 
            // lblReference
            // 
            resources.ApplyResources(this.lblReference, "lblReference");
            this.lblReference.Name = "lblReference";
            // 
            // lblFilesSheets
            // 
            resources.ApplyResources(this.lblFilesSheets, "lblFilesSheets");
            this.lblFilesSheets.Name = "lblFilesSheets";
            // 
            // groupWhereConsolidate
            // 
            resources.ApplyResources(this.groupWhereConsolidate, "groupWhereConsolidate");
            this.groupWhereConsolidate.Controls.Add(this.btnNewSheet);
            this.groupWhereConsolidate.Controls.Add(this.btnAtPosition);
            this.groupWhereConsolidate.Controls.Add(this.txtPosition);
            this.groupWhereConsolidate.Controls.Add(this.btnSelect);
            this.groupWhereConsolidate.Name = "groupWhereConsolidate";
            this.groupWhereConsolidate.TabStop = false;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // altTextBtn
            // 
            this.altTextBtn.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.Registration;
            resources.ApplyResources(this.altTextBtn, "altTextBtn");
            this.altTextBtn.ArrowVisible = true;
            this.altTextBtn.Name = "altTextBtn";
            this.altTextBtn.UseVisualStyleBackColor = true;
            this.altTextBtn.ArrowClick += new System.EventHandler(this.altTextButtonReg_ArrowClick);
            this.altTextBtn.Click += new System.EventHandler(this.altTextButtonReg_Click);
            // 
            // cntxMenuAltTextButton
            // 
            resources.ApplyResources(this.cntxMenuAltTextButton, "cntxMenuAltTextButton");
            this.cntxMenuAltTextButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.aboutProgramToolStripMenuItem,
            this.registrationToolStripMenuItem,
            this.licenseAgreementToolStripMenuItem,
            this.internetHomepageToolStripMenuItem,
            this.languageToolStripMenuItem});
            this.cntxMenuAltTextButton.Name = "cntxMenuAltTextButton";
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // aboutProgramToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutProgramToolStripMenuItem, "aboutProgramToolStripMenuItem");
            this.aboutProgramToolStripMenuItem.Name = "aboutProgramToolStripMenuItem";
            this.aboutProgramToolStripMenuItem.Click += new System.EventHandler(this.aboutProgramToolStripMenuItem_Click);
            // 
            // registrationToolStripMenuItem
            // 
            resources.ApplyResources(this.registrationToolStripMenuItem, "registrationToolStripMenuItem");
            this.registrationToolStripMenuItem.Name = "registrationToolStripMenuItem";
            this.registrationToolStripMenuItem.Click += new System.EventHandler(this.registrationToolStripMenuItem_Click);
            // 
            // licenseAgreementToolStripMenuItem
            // 
            resources.ApplyResources(this.licenseAgreementToolStripMenuItem, "licenseAgreementToolStripMenuItem");
            this.licenseAgreementToolStripMenuItem.Name = "licenseAgreementToolStripMenuItem";
            this.licenseAgreementToolStripMenuItem.Click += new System.EventHandler(this.licenseAgreementToolStripMenuItem_Click);
            // 
            // internetHomepageToolStripMenuItem
            // 
            resources.ApplyResources(this.internetHomepageToolStripMenuItem, "internetHomepageToolStripMenuItem");
            this.internetHomepageToolStripMenuItem.Name = "internetHomepageToolStripMenuItem";
            this.internetHomepageToolStripMenuItem.Click += new System.EventHandler(this.internetHomepageToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.russianToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // russianToolStripMenuItem
            // 
            resources.ApplyResources(this.russianToolStripMenuItem, "russianToolStripMenuItem");
            this.russianToolStripMenuItem.Name = "russianToolStripMenuItem";
            this.russianToolStripMenuItem.Click += new System.EventHandler(this.russianToolStripMenuItem_Click);
            // 
            // selectBooks
            // 
            resources.ApplyResources(this.selectBooks, "selectBooks");
            this.selectBooks.ExcelApplication = null;
            this.selectBooks.Name = "selectBooks";
            // 
            // AdvancedForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selectBooks);
            this.Controls.Add(this.altTextBtn);
            this.Controls.Add(this.groupWhereConsolidate);
            this.Controls.Add(this.lblFilesSheets);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblReference);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSelectRange);
            this.Controls.Add(this.groupLabels);
            this.Controls.Add(this.btnConsolidate);
            this.Controls.Add(this.comboFunction);
            this.Controls.Add(this.lblFunction);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.checkLinks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AdvancedForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdvancedForm_FormClosing);
            this.groupLabels.ResumeLayout(false);
            this.groupLabels.PerformLayout();
            this.groupWhereConsolidate.ResumeLayout(false);
            this.groupWhereConsolidate.PerformLayout();
            this.cntxMenuAltTextButton.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();                                                                         
        }

        #endregion

    }
}
