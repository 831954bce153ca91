/*
 * A variant of the SelectBooks tree-and-buttons control for the advanced mode, differing only in
 * layout: the tree becomes 328×204, Browse and Remove are anchored top-right at x 334, and the
 * control is 409×204.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelriRia.ConsolidationManager {
    /// <summary>
    /// Класс выбора файлов и листов для расширенного режима
    /// </summary>
    public class AdvSelectBooks : SelectBooks {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Инициализация компонента
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // treeMain
            // 
            this.treeMain.LineColor = System.Drawing.Color.Black;
            this.treeMain.Size = new System.Drawing.Size(328, 204);

            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRemove.Location = new System.Drawing.Point(334, 29);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowse.Location = new System.Drawing.Point(334, 0);
            // 
            // SelectBooks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "AdvSelectBooks";
            this.Size = new System.Drawing.Size(409, 204);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public AdvSelectBooks()
        {
            // The base constructor has already created treeMain, btnRemove and btnBrowse, so these
            // layout values replace the base layout.
            InitializeComponent();
        }
	}
}
