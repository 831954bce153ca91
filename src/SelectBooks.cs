/*
 * A user control that shows Excel workbooks and their worksheets as a two-level checked tree, for
 * picking which sheets to work with. InitTree fills the tree from the workbooks open in
 * ExcelApplication, so that property must be set first. Browse adds files from disk by opening
 * each one in a separate hidden Excel instance only long enough to read its sheet names. Checking
 * a workbook node copies the state to its sheets, collapsing is blocked, and Remove deletes the
 * selected workbook node. After Browse and Remove finish, the control raises btnBrowse_Click_Event
 * or btnRemove_Click_Event for the host.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace PelriRia.ConsolidationManager
{
    /// <summary>
    /// Класс для выбора файлов и листов
    /// </summary>
    public class SelectBooks : UserControl
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These controls are public, and AdvSelectBooks resizes and moves them in its own layout.
        /// </summary>
        public System.Windows.Forms.TreeView treeMain;
        public System.Windows.Forms.Button btnRemove;
        public System.Windows.Forms.Button btnBrowse;
        /// <summary>
        /// Only InitTree reads this field; btnBrowse_Click uses Connect.ExcelApp for the version
        /// check and its own Excel instance for opening files.
        /// </summary>
        Excel.Application _ExcelApplication;
        /// <summary>
        /// Приложение Excel
        /// </summary>
        public Excel.Application ExcelApplication
        {
            get
            {
                return _ExcelApplication;
            }
            set
            {
                _ExcelApplication = value;
            }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public SelectBooks()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectBooks));
            this.treeMain = new System.Windows.Forms.TreeView();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeMain
            // 
            resources.ApplyResources(this.treeMain, "treeMain");
            this.treeMain.CheckBoxes = true;
            this.treeMain.FullRowSelect = true;
            this.treeMain.HideSelection = false;
            this.treeMain.Name = "treeMain";
            this.treeMain.ShowLines = false;
            this.treeMain.ShowPlusMinus = false;
            this.treeMain.ShowRootLines = false;
            this.treeMain.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeMain_AfterCheck);
            this.treeMain.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeMain_BeforeCollapse);
            this.treeMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMain_AfterSelect);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // SelectBooks
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeMain);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnBrowse);
            this.Name = "SelectBooks";
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Событие открытия файла
        /// </summary>
        public event EventHandler btnBrowse_Click_Event;
        /// <summary>
        /// Метод открытия файла
        /// </summary>
        /// <param name="sender">Объект-источник</param>
        /// <param name="e">Параметры события</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog(); // вызываем окно открытия файла Excel
            fileDialog.Multiselect = true;
            if ((Connect.ExcelApp.Version.StartsWith("10")) || Connect.ExcelApp.Version.StartsWith("11"))
            {
                fileDialog.Filter = Resources.ConsolidationManager.ExcelFilter;
            }
            else
            {
                fileDialog.Filter = Resources.ConsolidationManager.ExcelFilter2007;
            }
            int countNotOpened = 0;
            List<String> NotOpened = new List<String>();
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // Handles pending window messages so the form repaints after the dialog closes,
                // before the slow file opening starts.
                Application.DoEvents();
                treeMain.BeginUpdate();
                // A separate hidden Excel instance, not the user's one, so files read here never
                // appear among the user's open workbooks; it is quit and released after the loop.
                Excel.Application excel = new Excel.ApplicationClass();
                excel.Visible = false;
                // countNodes counts top-level nodes and grows only when a file is added. For an
                // unregistered product, with an empty tree and five files picked, files 1–3 are
                // added (countNodes 0, 1, 2 pass), then file 4 sees 3 > 2, shows the trial message
                // and stops the loop. So at most three top-level nodes remain.
                int countNodes = this.treeMain.Nodes.Count;
                TreeNode[] foundNodes;
                foreach (String fileName in fileDialog.FileNames)
                {
                    if (countNodes > 2 && !Connect.IsRegistered)
                    {
                        Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                        MessageBox.Show(Resources.ConsolidationManager.strTrialLimitation, "Advanced Consolidation Manager");
                        break;
                    }
                    // Find searches all levels by node Name, which is the full path for file nodes
                    // and for InitTree's workbook nodes. A file already open in Excel therefore
                    // also counts as a repeat.
                    foundNodes = this.treeMain.Nodes.Find(fileName, true);
                    if (foundNodes.Length == 0)
                    {
                        TreeNode fileNode = new TreeNode(fileName);
                        // This tag marks a file read from disk. InitTree's workbook nodes carry
                        // the workbook name instead, and sheet nodes carry "Sheet".
                        fileNode.Tag = "_____Closed";
                        fileNode.Name = fileName;
                        fileNode.Checked = true;
                        fileNode.NodeFont = new Font(this.Font, FontStyle.Bold);
                        this.treeMain.Nodes.Add(fileNode);
                        // Opened read-only, without updating links, without read-only prompts and
                        // without an entry in the recent files list. A file that cannot be opened
                        // (damaged, locked or with a password) loses its node and is reported
                        // below with the repeats.
                        Excel.Workbook wb;
                        try
                        {
                            wb = excel.Workbooks.Open(fileName, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
                        }
                        catch (Exception)
                        {
                            fileNode.Remove();
                            countNotOpened++;
                            NotOpened.Add(fileName);
                            continue;
                        }
                        // Each worksheet becomes a checked child node in workbook order.
                        foreach (Excel.Worksheet ws in wb.Worksheets)
                        {
                            TreeNode wsNode = fileNode.Nodes.Add(ws.Name);
                            wsNode.Tag = "Sheet";
                            wsNode.Checked = true;
                        }
                        // The count grows only after a successful open, so files that fail or
                        // repeat do not use up the trial limit.
                        countNodes++;
                        // The workbook is closed without saving, and its COM reference is released
                        // straight away rather than left to the garbage collector.
                        wb.Close(false, "", false);
                        if (Marshal.IsComObject(wb))
                            Marshal.ReleaseComObject(wb);
                        wb = null;
                    }
                    else
                    {
                        countNotOpened++;
                        NotOpened.Add(fileName);
                    }
                }

                // The tree is expanded here and stays that way, because treeMain_BeforeCollapse
                // cancels every collapse.
                treeMain.ExpandAll();
                // Nodes[0] exists here unless the tree was empty and no picked file could be
                // opened: a file was added, the limit was hit with three nodes, or every file was
                // already listed.
                if (treeMain.Nodes.Count > 0)
                    treeMain.SelectedNode = treeMain.Nodes[0];
                treeMain.EndUpdate();
                // After quitting the hidden instance, the wrapper is released and a collection
                // plus a wait for finalizers clears any remaining COM wrappers left by the loop.
                excel.Quit();
                if (excel != null && Marshal.IsComObject(excel))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(excel);
                excel = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Remove stays enabled only while the tree has nodes; with nodes present, the
                // selection set above has already run AfterSelect.
                btnRemove.Enabled = treeMain.Nodes.Count > 0;
            }
            // This runs even when the dialog was cancelled, but the count is then zero. Each
            // failed or repeated path goes on its own line after the NotOpenedMessage text.
            if (countNotOpened > 0)
            {
                Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
                String StringForMsg = Resources.ConsolidationManager.NotOpenedMessage + "\r\n";
                foreach (String str in NotOpened)
                {
                    StringForMsg += str + "\r\n";
                }
                MessageBox.Show(StringForMsg, "Advanced Consolidation Manager");
            }
            // The event is raised after every click, including a cancelled dialog.
            if (btnBrowse_Click_Event != null)
                btnBrowse_Click_Event.Invoke(sender, e);
        }
        /// <summary>
        /// Событие закрытия файла
        /// </summary>
        public event EventHandler btnRemove_Click_Event;
        /// <summary>
        /// Метод закрытия файла
        /// </summary>
        /// <param name="sender">Объект-источник</param>
        /// <param name="e">Параметры события</param>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // AfterSelect disables Remove while a sheet is selected, so the removed node is a
            // workbook node, taking its sheet nodes with it.
            treeMain.SelectedNode.Remove();
            if (treeMain.Nodes.Count == 0)
            {
                btnRemove.Enabled = false;
            }
            if (btnRemove_Click_Event != null)
                btnRemove_Click_Event.Invoke(sender, e);
        }
        /// <summary>
        /// Событие выбора листа
        /// </summary>
        /// <param name="sender">Объект-источник</param>
        /// <param name="e">Параметры события</param>
        private void treeMain_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Action is Unknown when Checked is set from code. Skipping that case keeps the loop
            // below from re-entering for each sheet, and keeps InitTree and Browse from cascading.
            // The state cascades only one level, because sheets have no children.
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    foreach (TreeNode cnode in e.Node.Nodes)
                    {
                        cnode.Checked = e.Node.Checked;
                    }
                }
            }
        }
        /// <summary>
        /// Ограничение на выбор листа
        /// </summary>
        /// <param name="sender">Объект-источник</param>
        /// <param name="e">Параметры события</param>
        private void treeMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Workbook nodes, with either a workbook name or "_____Closed" as their tag, can be
            // removed; sheet nodes cannot.
            if ((String)(treeMain.SelectedNode.Tag) == "Sheet")
            {
                btnRemove.Enabled = false;
            }
            else
            {
                btnRemove.Enabled = true;
            }
        }
        /// <summary>
        /// Запрет на сворачивание папки
        /// </summary>
        /// <param name="sender">Объект-источник</param>
        /// <param name="e">Параметры сообытия</param>
        private void treeMain_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Every collapse is cancelled, so the sheets stay visible; ShowPlusMinus is off as
            // well.
            e.Cancel = true;
        }
        /// <summary>
        /// Форматирование названия закрытого файла
        /// </summary>
        /// <param name="path">Полный путь к файлу</param>
        /// <returns>Возвращает действительное имя</returns>
        String FormatClosedBookName(String path)
        {
            // The name part of the path is wrapped in brackets after the last backslash. For
            // example, "C:\Data\a.xls" becomes "C:\Data\[a.xls]". A path with no backslash, or
            // with one only at index 0, comes back unchanged.
            int index = path.LastIndexOf('\\');
            String ReturnVal = path;
            if (index > 0)
            {
                ReturnVal = ReturnVal.Insert(index + 1, "[");
                ReturnVal += "]";
            }
            return ReturnVal;
        }
        /// <summary>
        /// Инициализация дерева окон/листов
        /// </summary>
        public void InitTree()
        {
            this.treeMain.BeginUpdate();
            // Clearing also drops any files that were added through Browse.
            this.treeMain.Nodes.Clear();
            foreach (Excel.Workbook current in _ExcelApplication.Workbooks)
            {
                // Name holds the full path so that Browse can detect this workbook as a repeat;
                // Tag holds the short workbook name.
                TreeNode workbookNode = new TreeNode(current.FullName);
                workbookNode.Name = current.FullName;
                workbookNode.Tag = current.Name;
                workbookNode.Checked = true;
                workbookNode.NodeFont = new Font(this.Font, FontStyle.Bold);
                this.treeMain.Nodes.Add(workbookNode);
                foreach (Excel.Worksheet ws in current.Worksheets)
                {
                    TreeNode worksheetNode = workbookNode.Nodes.Add(ws.Name);
                    worksheetNode.Tag = "Sheet";
                    worksheetNode.Checked = true;
                }
            }
            this.treeMain.EndUpdate();
            // Selecting the first workbook fires AfterSelect, which enables Remove. An empty tree
            // leaves the button state as it was.
            if (this.treeMain.Nodes.Count > 0)
            {
                this.treeMain.ExpandAll();
                this.treeMain.SelectedNode = this.treeMain.Nodes[0];
            }
        }
    }
}
